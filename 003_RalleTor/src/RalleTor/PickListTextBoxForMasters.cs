/*
 * A pick-list text box whose insert, change, delete, view and cancel permissions come from the
 * logged-in user's access entry for the master type held in MasterType; each time MasterType is
 * set, the permissions are worked out again.
 */
using System;
using System.Windows.Forms;
using System.Windows;
using System.ComponentModel;
using System.Drawing;
using BasicClasses;

namespace RalleTor
{
    [ToolboxBitmap(typeof(TextBox))]
    public class PickListTextBoxForMasters : PickListTextBox
    {
        int _Mastertype=0;
        [Description("Master Type Code of Master")]
        [DefaultValue(0)]
        [Category("My Properties")]
        public int MasterType
        {
            get { return _Mastertype; }
            set
            {
                _Mastertype = value;
                AssignDataoperationRights();
            }
        }

        /// <summary>
        /// All five flags are cleared first, so with no logged-in user or no entry matching
        /// MasterType everything stays denied; if several entries match, the last one in the list
        /// wins.
        /// </summary>
        void AssignDataoperationRights()
        {
            AllowInsert = false;
            AllowChange = false;
            AllowDelete = false;
            AllowView = false;
            AllowCancel = false;
            if (Login.LoggedUser != null)
            {
                foreach (MasterAccess ma in Login.LoggedUser.UserMasterAccess)
                {
                    if (ma.DocumentMasterCode == MasterType)
                    {
                        AllowInsert = ma.AllowInsert;
                        AllowChange = ma.AllowChange;
                        AllowDelete = ma.AllowDelete;
                        AllowView = ma.AllowView;
                        AllowCancel = ma.AllowCancel;

                    }
                }
            }
        }
    }
}
