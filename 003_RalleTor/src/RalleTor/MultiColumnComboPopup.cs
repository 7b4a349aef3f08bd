using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MysqlHelper;

namespace RalleTor
{
    /// <summary>
    /// Pick list that a PickListTextBox opens at its corner: the rows of the box's table (or its
    /// QueryString) in a SortedDataGridView, with find as you type and the box's Update form and
    /// rights for Insert, Ctrl+Enter and Alt+V. Enter or a double click takes the current row into
    /// the box (DisplayMember as text, ValueMember as SelectedValue); Escape closes without a pick.
    /// </summary>
    public class MultiColumnComboPopup : Form
    {
        readonly PickListTextBox box;
        readonly SortedDataGridView grid = new SortedDataGridView();
        readonly TracerTextBox tracer = new TracerTextBox();

        public MultiColumnComboPopup(PickListTextBox box)
        {
            this.box = box;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            Text = box.Description.Length > 0 ? box.Description : box.TableName;
            Size = new Size(Math.Max(box.Width, 380), 260);
            tracer.Dock = DockStyle.Top;
            grid.Dock = DockStyle.Fill;
            grid.UseAsPickList = true;
            grid.TextBoxForTracer = tracer;
            grid.AllowAllOperations(box.AllowDataOperations);
            grid.AllowInsert = box.AllowInsert;
            grid.AllowChange = box.AllowChange;
            grid.AllowDelete = box.AllowDelete;
            grid.AllowView = box.AllowView;
            grid.AllowCancel = box.AllowCancel;
            grid.UpdateFormName = box.UpdateFormName ?? "";
            grid.UpdateFormConstructorParam = box.UpdateFormConstructorParam;
            if (box.UpdateForm != null) grid.SetUpdateForm(box.UpdateForm);
            grid.CellDoubleClick += (sender, e) => { if (e.RowIndex >= 0) Pick(); };
            // The row that find-as-you-type selected becomes the current row, the one Enter takes.
            grid.KeyPress += (sender, e) =>
            {
                int row = grid.GetMatchRecordFromGrid();
                if (row < grid.Rows.Count && grid.Rows[row].Cells[grid.currentSortedColumnIndex].Selected)
                    grid.CurrentCell = grid.Rows[row].Cells[grid.currentSortedColumnIndex];
            };
            // After an insert or change through the Update form the list is read again.
            grid.PropertyChanged += (sender, e) => FillList();
            tracer.TextChanged += (sender, e) => { if (box.FillAfterTyping && tracer.Text.Length == box.LengthtoFill) FillList(); };
            Controls.Add(grid);
            Controls.Add(tracer);
            Load += (sender, e) => FillList();
        }

        /// <summary>
        /// With FillAfterTyping the list stays empty until LengthtoFill characters are typed, and
        /// then holds the rows whose DisplayMember starts with them.
        /// </summary>
        void FillList()
        {
            string query = box.QueryString;
            if (query.Length == 0)
            {
                string fields = box.DisplayMember + "," + box.ValueMember;
                if (box.AdditionalFields != null && box.AdditionalFields.Length > 0)
                    fields += "," + string.Join(",", box.AdditionalFields);
                query = "select " + fields + " from " + box.TableName + (box.Filter.Length > 0 ? " where " + box.Filter : "");
            }
            DataTable table;
            if (box.FillAfterTyping)
            {
                if (tracer.Text.Length < box.LengthtoFill) return;
                table = MySQL_Helper.GetDataSet(CommandType.Text, "select * from (" + query + ") A where " + box.DisplayMember + " like @Typed",
                    "PickList", new MySqlParameter("@Typed", tracer.Text.Substring(0, box.LengthtoFill) + "%")).Tables[0];
            }
            else table = MySQL_Helper.ReturnDatatable(query, "PickList");
            grid.DataSource = table;
            grid.UniqueColumnNo = grid.Columns[box.ValueMember].Index;
            grid.currentSortedColumnIndex = grid.Columns[box.DisplayMember].Index;
        }

        void Pick()
        {
            if (grid.CurrentRow == null) return;
            box.Text = Convert.ToString(grid.CurrentRow.Cells[box.DisplayMember].Value);
            box.SelectedValue = grid.CurrentRow.Cells[box.ValueMember].Value;
            DialogResult = DialogResult.OK;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                Pick();
                return true;
            }
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
