/*
 * A document grid that takes its operation permissions from the logged-in user's access entries
 * for its document code, and opens a history dialog for the selected record on Ctrl+H.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using BasicClasses;

namespace RalleTor
{
    [ToolboxBitmap(typeof(DataGridView))]
    [Designer(typeof(System.Windows.Forms.Design.ControlDesigner))]
    public class SortedDataGridViewForDocument : SortedDataGridView
    {
        public SortedDataGridViewForDocument()
        {
            
        }
        private int _DocumentMasterCode;
        /// <summary>
        /// Setting the code recomputes the permissions at once, using whichever user is logged in
        /// at that moment.
        /// </summary>
        public int DocumentMasterCode { get { return _DocumentMasterCode; } set { 
            _DocumentMasterCode = value;
            AssignDataoperationRights();
        } }
        /// <summary>
        /// Starts view-only, then copies all five flags from each access entry with a matching
        /// document code, so the last matching entry wins. With no logged-in user the grid stays
        /// view-only. AllowDataOperations is left unchanged.
        /// </summary>
        private void AssignDataoperationRights()
        {
            this.AllowInsert = false;
            this.AllowChange = false;
            this.AllowDelete = false;
            this.AllowView = true;
            this.AllowCancel = false;
            if (Login.LoggedUser != null)
            { 
                foreach (DocumentAccess ss in Login.LoggedUser.UserDocumentAccess)
                    {
                        if (ss.DocumentMasterCode == this.DocumentMasterCode)
                        {
                            this.AllowInsert = ss.AllowInsert;
                            this.AllowChange = ss.AllowChange;
                            this.AllowDelete = ss.AllowDelete;
                            this.AllowView = ss.AllowView;
                            this.AllowCancel = ss.AllowCancel;

                        }
                    }
            }
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            
            // Ctrl+H opens a modal history dialog for the record in the first selected cell's row.
            // Every key still reaches the base handler.
            if (e.KeyCode == Keys.H && e.Control && this.Rows.Count > 0 && SelectedCells.Count > 0)
            {
                ShowHistory showHistory = new ShowHistory(this.DocumentMasterCode, Convert.ToInt32(Rows[SelectedCells[0].RowIndex].Cells[this.UniqueColumnNo].Value));
                showHistory.ShowDialog();
            }
            base.OnKeyUp(e);
        }
    }
}
