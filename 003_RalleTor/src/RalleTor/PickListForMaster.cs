/*
 * A pick-list control whose insert, change, delete, view and cancel permissions are set from the
 * logged-in user's master access entries whenever MasterType is assigned.
 */
using System.Windows.Forms;
using System.Drawing;
using BasicClasses;


namespace RalleTor
{
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
    public class PickListForMaster : RalleTor.PickListBox 
    {

        #region User Defined Properties
        private int _Mastertype;
        [System.ComponentModel.CategoryAttribute("My Properties"),
        System.ComponentModel.DescriptionAttribute("Unique code for table or master for user level access")]
        public int MasterType
        {
            get
            {
                return this._Mastertype;
            }
            set
            {
                this._Mastertype = value;

                // Rights are read from Login.LoggedUser at the moment of assignment, so a later
                // change of user is not reflected until MasterType is set again.
                AssignDataoperationRights();
            }
        }

        #endregion


        private void AssignDataoperationRights()          //assing action abouts table operations
        {
            // Everything starts as allowed and stays that way when no user is logged in or no
            // entry matches.
            AllowInsert = true;
            AllowChange = true;
            AllowDelete = true;
            AllowView = true;
            AllowCancel = true;
            if (Login.LoggedUser != null)
            {
                // The loop does not stop at a match, so if several entries share the code, the
                // last one decides.
                foreach (MasterAccess u in Login.LoggedUser.UserMasterAccess)
                {
                    if (u.DocumentMasterCode == this.MasterType)
                    {
                        AllowInsert = u.AllowInsert;
                        AllowChange = u.AllowChange;
                        AllowDelete = u.AllowDelete;
                        AllowView = u.AllowView;
                        AllowCancel = u.AllowCancel;
                    }
                }
            }

        }
    }
}
