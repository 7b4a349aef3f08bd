/*
 * A read-only, full-row-select grid that sorts its own rows with a column comparer when it has no
 * data source. It lets the user jump to a row by typing a prefix, which is echoed in a tracer text
 * box. Insert, change, view, delete, cancel and restore requests go to an update form created by
 * reflection from a stored type name and assembly name. Each request sets the form's Request and
 * RecordID, then ProcessRequest runs the form. A completed response on anything but a plain view
 * sets ChangeGridData, which raises PropertyChanged, re-sorts the grid and reselects the touched
 * record by its UniqueColumnNo value.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;

namespace RalleTor
{
    [ToolboxBitmap(typeof(DataGridView))]
    [Designer(typeof(System.Windows.Forms.Design.ControlDesigner))]
    
    public class SortedDataGridView : MyBaseDataGridView

    {
  
        /// <summary>
        /// Comparer used by every manual sort. It keeps the sort column set by header clicks and
        /// MySort, and it also backs MaxSortColumns and SortOrderDescription.
        /// </summary>
        DataGridComparer _columnSorter ;
        /// <summary>
        /// Column used both for sorting and for type-ahead matching in GetMatchRecordFromGrid. It
        /// is set on each header click and starts at 0.
        /// </summary>
        public int currentSortedColumnIndex;
        /// <summary>
        /// True only until the first SortAndSelectUpdatedRecord call. That call passes it to MySort
        /// so the comparer's column gets set, selects the first row and clears the flag. Later
        /// calls re-sort with the existing comparer setting and reselect the updated or
        /// neighbouring row.
        /// </summary>
        private bool ChangeSortOrder = true;
        /// <summary>
        /// Row to select after a delete, cancel or restore, computed before the request runs.
        /// SortAndSelectUpdatedRecord reads it back only when the request was a delete.
        /// </summary>
        int DeletedRecordIndex;        
        /// <summary>
        /// RecordID the update form held after its dialog closed; it is used to find and select the
        /// saved row after re-sorting.
        /// </summary>
        int UniqueID ;
        /// <summary>
        /// Scroll position saved just before the PropertyChanged handlers run and restored when the
        /// updated row is reselected. When the grid is scrolled to the top it keeps its previous
        /// value.
        /// </summary>
        int FirstVisibleIndex;
        private System.Windows.Forms.ImageList imageList1;
        #region "Properties"
        /// <summary>
        /// Name of Update form with full namespace
        /// </summary>
        [Category("My Properties"), Description("Name of Update form with full namespace")]
        public string UpdateFormName { get; set; }
        /// <summary>
        /// Lablel control to show number of records in GridView
        /// </summary>
        [Category("My Properties"), Description("Lablel control to show number of records in GridView")]
        public Label LableltoShowTotalRecords { get; set; }
        /// <summary>
        /// Name of the assembly holding the update form. An empty string makes CreateUpdateForm
        /// look the assembly up from UpdateFormName and store the result here.
        /// </summary>
        string _UpdateFormAssembly;
          public string UpdateFormAssembly
        {
            get { return _UpdateFormAssembly; }
            set { _UpdateFormAssembly = value; }
        }
        /// <summary>
        /// Index of the column holding each row's integer record ID. It is converted with
        /// Convert.ToInt32 for RecordID and compared as trimmed text when reselecting a saved row.
        /// </summary>
        [Category("My Properties")]
        public int UniqueColumnNo { get; set; }
        /// <summary>
        /// Master switch checked before any per-operation permission; only the constructor,
        /// SetUpdateForm and AllowAllOperations change it. When it is false, no right-click menu is
        /// built and AddRecord shows its denial message, while the other operations do nothing.
        /// </summary>
        bool _AllowDataOperations;
        bool AllowDataOperations { get { return _AllowDataOperations; } set { _AllowDataOperations = value; } }

        /// <summary>
        /// Receives the type-ahead prefix built in OnKeyPress. Navigation keys, Enter or Tab,
        /// clicks, double-clicks and keyboard data operations clear it.
        /// </summary>
        TracerTextBox _TextBoxForTracer;
        [Category("My Properties")]
        public TracerTextBox TextBoxForTracer
        {
            get { return _TextBoxForTracer; }
            set {
                _TextBoxForTracer = value;
            }
        }
        [Category("My Properties")]
        public Update UpdateForm { get; set; }
        [Category("My Properties"),DefaultValue(true), Description("set true while grid contains canceled records")]
        public bool ShowCanceledRecords { get; set; }
        /// <summary>
        /// The setter never assigns this field, so it stays false. Each assignment of true raises
        /// the change notification, and assigning false raises nothing.
        /// </summary>
        bool _ChangeGridData = false;
        [Browsable(false)]
        public bool ChangeGridData
        {
            get { return _ChangeGridData; }
            set
            {
                if (value != _ChangeGridData)
                {
                    // The notification also re-sorts and reselects, so ProcessRequest and
                    // SetUpdateForm refresh the grid just by setting this property to true.
                    OnPropertyChanged("ChangeGridData");
                }
            }
            
        }
        /// <summary>
        /// Arguments passed to the update form's constructor when CreateUpdateForm builds it by
        /// reflection. Null is replaced with an empty array, which selects the parameterless
        /// constructor.
        /// </summary>
        [Browsable(false)]
        public Object[] UpdateFormConstructorParam { get; set; }
        /// <summary>
        /// When true, double-clicking a row only runs the base handler and opens no update form.
        /// </summary>
        [Description("Used in PickList for Selection"), Category("My Properties"), DefaultValue(false)]
        public bool UseAsPickList { get; set; }
        /// <summary>
        /// When true, AddRecord reopens the insert dialog after each completed, non-cancelled
        /// insert.
        /// </summary>
        [Category("My Properties"), DefaultValue(false), Description("Continuos insert operation ")]
        [Browsable(true)]
        public bool AutoInsert { get; set; }
        /// <summary>
        /// Per-operation permissions, all true after construction. They are consulted only after
        /// AllowDataOperations passes, and ViewHistoryRecord checks none of them.
        /// </summary>
        public bool AllowInsert {get;set;}
        public bool AllowChange { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowView { get; set; }
        public bool AllowCancel { get; set; }
        /// <summary>
        /// OrgFont and OrgColor keep the header style from before OnEnter so that OnLeave can
        /// restore it.
        /// </summary>
        System.Drawing.Font FontForFocus ;
        System.Drawing.Font OrgFont;
        System.Drawing.Color OrgColor;
        #endregion
        /// <summary>
        /// Sets up a read-only grid with single, full-row selection and no user-added or
        /// user-deleted rows. It then creates the comparer bound to this grid and grants every
        /// operation before the designer-generated components are built.
        /// </summary>
        public SortedDataGridView()
        {

            _columnSorter = new DataGridComparer(this);
            MultiSelect = false;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.ReadOnly = true;
            this.AllowDataOperations = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            UpdateFormAssembly = "";
            AssignRigths();
            InitializeComponent();
        }
        /// <summary>
        /// Dispatches context-menu items by position: 0 is insert, 1 modify, 2 delete and 3 view,
        /// matching the order OnCellMouseClick adds them.
        /// </summary>
        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            if (item.Index == 0) AddRecord();
            else if (item.Index == 1) ChangeRecord();
            else if (item.Index == 2) DeleteRecord();
            else if (item.Index == 3) ViewRecord();
        }
        /// <summary>
        /// On a right click over a data row, rebuilds the context menu from scratch. Insert is
        /// always added; Modify, Delete and View are added, each labelled with the current row's
        /// first-column value, only when a current row exists.
        /// </summary>
        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && AllowDataOperations )
            {
                // Disposing first releases the menu built on the previous right click before it is
                // replaced.
                cmenu.Dispose();
                cmenu = new ContextMenu();
                MenuItem menuItem2 = new MenuItem("Insert");
                menuItem2.Click += ToolStripMenuItem_Click;
                cmenu.MenuItems.Add(menuItem2);
                if (CurrentRow != null)
                {
                    
                    string strModify = "Modify " + this.CurrentRow.Cells[0].Value.ToString();
                    menuItem2 = new MenuItem(strModify);
                    menuItem2.Click += ToolStripMenuItem_Click;
                    cmenu.MenuItems.Add(menuItem2);
                    strModify = "Delete " + this.CurrentRow.Cells[0].Value.ToString();
                    menuItem2 = new MenuItem(strModify);
                    menuItem2.Click += ToolStripMenuItem_Click;
                    cmenu.MenuItems.Add(menuItem2);
                    strModify = "View " + this.CurrentRow.Cells[0].Value.ToString();
                    menuItem2 = new MenuItem(strModify);
                    menuItem2.Click += ToolStripMenuItem_Click;
                    cmenu.MenuItems.Add(menuItem2);
                    
                }
            }
           
            base.OnCellMouseClick(e);
        }
           #region"Notify Event to Other Controls When Data Changed"
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when there are no subscribers, not even the re-sort. Otherwise it saves the
        /// scroll position, notifies subscribers, then re-sorts, reselects and refreshes the
        /// row-count label, so the selection reflects whatever the handlers changed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if(PropertyChanged != null )
            {
                // A top position of 0 is not saved, so FirstVisibleIndex keeps its previous value
                // in that case.
                if(FirstDisplayedScrollingRowIndex > 0)FirstVisibleIndex = FirstDisplayedScrollingRowIndex;
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                this.SortAndSelectUpdatedRecord();
                this.AssignTotalRecordsLabel();
            }

        }
        #endregion

        /// <summary>
        /// Registers a form as the update form. Its namespace plus its Name property build
        /// UpdateFormName, and its assembly name fills UpdateFormAssembly. Later operations replace
        /// it with a fresh instance created from these names. Setting ChangeGridData fires an
        /// initial refresh that includes the first sort.
        /// </summary>
        public void SetUpdateForm(Update frm)
        {
            this.UpdateForm = frm;
            this.UpdateFormName = UpdateForm.GetType().Namespace + "." + UpdateForm.Name;
            this.UpdateFormAssembly = UpdateForm.GetType().Assembly.GetName().Name;
            this.ChangeGridData = true;
            this.AllowDataOperations = true;
        }

        private void AssignRigths()
        {
            this.AllowInsert = true;
            this.AllowChange = true;
            this.AllowDelete = true;
            this.AllowView = true;
            this.AllowCancel = true;
        }
        /// <summary>
        /// Sorts through the comparer only for unbound grids; a bound grid is left unchanged. With
        /// changeOrder true, cno becomes the comparer's sort column with no modifier keys; with
        /// false, the comparer's existing setting is reused. Column 0 is then set to programmatic
        /// sort mode.
        /// </summary>
        public void MySort(int cno, bool changeOrder)
        {
            if (this.DataSource == null)
            {                
                if (changeOrder)this._columnSorter.SetSortColumn(cno, Keys.None);
                this.Sort(this._columnSorter);
                Columns[0].SortMode = DataGridViewColumnSortMode.Programmatic;
                this.AssignTotalRecordsLabel();
            }

        }
        /// <summary>
        /// Double-clicking a data row opens it for change. Header double-clicks and pick-list grids
        /// go straight to the base handler. Any exception from the change is shown in a message
        /// box, and the base handler still runs afterwards.
        /// </summary>
        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1||this.UseAsPickList)
            {
                base.OnCellDoubleClick(e);
                return;
            }
            try{
                 this.TextBoxForTracer.Text = "";
            this.ChangeRecord();
            
            }catch(Exception ex){MessageBox.Show(ex.Message);}
            base.OnCellDoubleClick(e);
        }
        /// <summary>
        /// Any click clears the type-ahead prefix. If that or the base handler throws, the
        /// exception is swallowed.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            try
            {
                this.TextBoxForTracer.Text = "";
                base.OnMouseClick(e);
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Keeps the position label in step with every selection change.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
           AssignTotalRecordsLabel();
            base.OnSelectionChanged(e);
        }
        /// <summary>
        /// Writes the position only when a label is set, a current row exists and there are at
        /// least two rows; with zero or one row the label keeps its old text. For example, current
        /// row index 4 of 20 gives "5 from 20  records".
        /// </summary>
        private void AssignTotalRecordsLabel()
        {
            if (LableltoShowTotalRecords != null && this.Rows.Count > 0 && this.CurrentRow != null && this.Rows.Count != 1)
                LableltoShowTotalRecords.Text = (this.CurrentRow.Index + 1).ToString() +  " from " + this.Rows.Count + "  records";
        }
       

        /// <summary>
        /// Remembers the clicked column for type-ahead and later re-sorts. For unbound grids with
        /// rows, it also hands the column and the modifier keys held during the click to the
        /// comparer, sorts, and puts that column in programmatic sort mode.
        /// </summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
             currentSortedColumnIndex = e.ColumnIndex;
             if (this.DataSource == null && this.Rows.Count > 0)
             {
                 _columnSorter.SetSortColumn(e.ColumnIndex, Control.ModifierKeys);
                this.Sort(this._columnSorter);
                Columns[e.ColumnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
             }
             this.AssignTotalRecordsLabel();
            
            base.OnColumnHeaderMouseClick(e);
        }
         
        [Description("The maximum number of columns that may be sorted by or 0 for no limit")]
        [DefaultValue(0) ,Browsable (true) , Category ("Behavior")]
        public int MaxSortColumns 
        {
            get
            {
                return (_columnSorter.MaxSortColumns);
            }
            set
            {
                // The value lives in the comparer, not in this control; a negative value throws
                // before anything is stored.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(
                        "MaxSortColumns must be >= 0, set to 0 for no limit");
                }
                _columnSorter.MaxSortColumns = value;
            }
        }
        /// <summary>
        /// Returns a display friendly description of the sort order and column.
        /// </summary>
        public string SortOrderDescription
        {
            get
            {
                return (_columnSorter.SortOrderDescription);
            }
        }

        /// <summary>
        /// Every cell shows the same shortcut help as its tooltip. Insert, Ctrl+Enter, Alt+V and
        /// Delete are handled in OnKeyUp, and character 13 is a carriage return separating some
        /// entries.
        /// </summary>
        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            {
                string lenkey;
                lenkey = "Rigth Click On Column: Filter by Column\n"
                + "Ctrl+F5 : Export Data to Excel\n"
                + "Insert Key : Add " + Convert.ToChar(13) + "Ctrl+Enter Key : Change "
                    + Convert.ToChar(13) + "Alt + V Key : View\n"   + "Del Key: Delete "
                + "";
                e.ToolTipText = lenkey;
            }
            base.OnCellToolTipTextNeeded(e);

        }
        
      
        
        /// <summary>
        /// Builds a lower-cased type-ahead prefix from typed characters and jumps to the first row
        /// whose sort-column value starts with it. For example, typing "a" then "b" gives "ab", and
        /// a Backspace leaves "a" and searches again. Any exception, including one from the base
        /// handler, is swallowed.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            string s = e.KeyChar.ToString().ToLower();
            int nAscii = (int)e.KeyChar;

            // Carriage return, tab, line feed and escape are ignored entirely; the base handler
            // does not run for them.
            if (nAscii == 13 || nAscii == 9 || nAscii == 10 || nAscii == 27)
                return;

            else if (nAscii == 8)
            {
                // Backspace drops the last character and clears s so that nothing is appended. On
                // an empty prefix, Backspace is ignored.
                if (this.TextBoxForTracer.Text.Length > 0)
                {
                    this.TextBoxForTracer.Text =
                        TextBoxForTracer.Text.Substring(0, TextBoxForTracer.Text.Length - 1);
                    s = String.Empty;

                }
                else return;
            }
            try
            {
                if (this.TextBoxForTracer.Text.Length == 0 && s.Length > 0)
                { this.TextBoxForTracer.Text = s.ToString(); }
                else if (s.ToString() != String.Empty)
                {
                    this.TextBoxForTracer.Text = this.TextBoxForTracer.Text + s.ToString();
                }
                // A search runs only when a prefix remains, so a Backspace that empties the box
                // does not move the selection.
                if (TextBoxForTracer.Text.Length > 0)
                {
                    this.GetMatchRecordFromGrid();
                    this.AssignTotalRecordsLabel();
                }
                base.OnKeyPress(e);
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Scans rows top to bottom for the first value in currentSortedColumnIndex that begins
        /// with the tracer text, ignoring case; for example, the prefix "sm" matches "Smith". That
        /// row is scrolled to the top, its cell selected and its index returned. With no match, the
        /// grid returns to the current row and 0 is returned, the same as a first-row match; an
        /// empty grid also returns 0.
        /// </summary>
        public int GetMatchRecordFromGrid()
        {
            if (this.Rows.Count <= 0) return 0;
            int Count;
            string ToMatch;
            ToMatch = this.TextBoxForTracer.Text.ToString();
            Count = Convert.ToInt16(ToMatch.Length);
            string RecordTobeMatch;
            for (int i = 0; i < this.RowCount; i++)
            {
                try
                {
                    RecordTobeMatch = this.Rows[i].Cells[currentSortedColumnIndex].Value.ToString();
                    // Values shorter than the prefix cannot match, and the length test keeps
                    // Substring from throwing.
                    if (RecordTobeMatch.Length >= Count &&
                        ToMatch.ToString().ToUpper() == RecordTobeMatch.Substring(0, Count).ToString().ToUpper())
                    {
                        this.FirstDisplayedScrollingRowIndex = this.Rows[i].Index;

                        this.Refresh();
                        this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                        this.Rows[Rows[i].Index].Cells[currentSortedColumnIndex].Selected = true;
                        return Convert.ToInt32(this.Rows[i].Index);
                    }
                }
                catch (Exception ex) { }
            }
            this.FirstDisplayedScrollingRowIndex = CurrentRow.Index;
            this.Refresh();
            this.CurrentRow.Cells[currentSortedColumnIndex].Selected = true;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.CurrentRow.Selected = true;
            return 0;
        }
        /// <summary>
        /// Creates a fresh update form and runs it in insert mode. If AllowDataOperations is false,
        /// "Insert Permission denied" is shown; if only AllowInsert is false, nothing happens.
        /// </summary>
        public void AddRecord()
        {
            if (this.AllowDataOperations)
            {
                if (this.AllowInsert)
                {
                    CreateUpdateForm();
                    if (UpdateForm == null)
                    {
                        MessageBox.Show(" Form set not for update");
                        return;
                    }
                    // Request is set once before the loop, so every pass reuses insert mode on the
                    // same form instance.
                    UpdateForm.Request = FormRequest.InsertRecord;
                    bool Continue = true;
                    while (Continue)
                    {
                        ProcessRequest();
                        if (!this.AutoInsert) { Continue = false; return; }
                        // The loop ends after a single pass without AutoInsert. With AutoInsert it
                        // ends on the first dialog that is not completed or is cancelled.
                        if (UpdateForm.Response == FormResponse.Complete && UpdateForm.DialogResult != DialogResult.Cancel) { } else { Continue = false; return; }
                    }
                }
                
            }
            else MessageBox.Show("Insert Permission denied", "Sorry", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }
        /// <summary>
        /// Asks for confirmation, creates the update form, picks the row to select afterwards, and
        /// lets the form delete the current record by its ID without showing a dialog.
        /// </summary>
        public void DeleteRecord()
        {
            if (this.AllowDataOperations)
            {
                if (this.AllowDelete)
                {
                    string strMessage = "Do You Really Want To Delete " + this.CurrentRow.Cells[0].Value + " ?";
                    if (RowCount <= 0) return;
                    if (MessageBox.Show(strMessage, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        CreateUpdateForm();                        
                        DeletedRecordIndex = CurrentRow.Index;
                        // Picks the neighbour row to select after deleting. The first row moves to
                        // index 1 when more than two rows exist, a later row moves one up, and a
                        // single row gives 0. For example, deleting row 5 of 10 gives 4, and
                        // deleting row 0 of 10 gives 1.
                        if (DeletedRecordIndex == 0 && RowCount > 2) DeletedRecordIndex = DeletedRecordIndex + 1;
                        else if (RowCount >= 2 && DeletedRecordIndex <= RowCount) DeletedRecordIndex = DeletedRecordIndex - 1;
                        else if (DeletedRecordIndex == 0 || RowCount == 2) DeletedRecordIndex = 0;
                        else DeletedRecordIndex = 0;
                        
                         UpdateForm.Request = FormRequest.DeleteRecord;
                         // The ID comes from the UniqueColumnNo cell of the current row and must
                         // convert to an int.
                         UpdateForm.RecordID = Convert.ToInt32(CurrentRow.Cells[this.UniqueColumnNo].Value);
                        ProcessRequest();
                    }

                }
                else MessageBox.Show("Delete Permission denied", "Sorry", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Follows the same flow as DeleteRecord but sends a cancel request under the AllowCancel
        /// permission. The neighbour index is computed, but it is used only after deletes, so after
        /// a cancel the reselection takes the general path.
        /// </summary>
        public void CancelRecord()
        {
            if (this.AllowDataOperations)
            {
                if (this.AllowCancel)
                {
                    string strMessage = "Do You Really Want To Cancel/Restore " + this.CurrentRow.Cells[0].Value + " ?";
                    if (RowCount <= 0) return;
                    if (MessageBox.Show(strMessage, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        CreateUpdateForm();
                        DeletedRecordIndex = CurrentRow.Index;
                        if (DeletedRecordIndex == 0 && RowCount > 2) DeletedRecordIndex = DeletedRecordIndex + 1;
                        else if (RowCount >= 2 && DeletedRecordIndex <= RowCount) DeletedRecordIndex = DeletedRecordIndex - 1;
                        else if (DeletedRecordIndex == 0 || RowCount == 2) DeletedRecordIndex = 0;
                        else DeletedRecordIndex = 0;

                        UpdateForm.Request = FormRequest.CancelRecord;
                        UpdateForm.RecordID = Convert.ToInt32(CurrentRow.Cells[this.UniqueColumnNo].Value);
                        ProcessRequest();
                    }

                }
                else MessageBox.Show("Cancel/Restore Permission denied", "Sorry", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Like CancelRecord but sends a restore request, and it also uses the AllowCancel
        /// permission.
        /// </summary>
        public void RestoreRecord()
        {
            if (this.AllowDataOperations)
            {
                if (this.AllowCancel)
                {
                    string strMessage = "Do You Really Want To Restore " + this.CurrentRow.Cells[0].Value + " ?";
                    if (RowCount <= 0) return;
                    if (MessageBox.Show(strMessage, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        CreateUpdateForm();
                        DeletedRecordIndex = CurrentRow.Index;
                        if (DeletedRecordIndex == 0 && RowCount > 2) DeletedRecordIndex = DeletedRecordIndex + 1;
                        else if (RowCount >= 2 && DeletedRecordIndex <= RowCount) DeletedRecordIndex = DeletedRecordIndex - 1;
                        else if (DeletedRecordIndex == 0 || RowCount == 2) DeletedRecordIndex = 0;
                        else DeletedRecordIndex = 0;

                        UpdateForm.Request = FormRequest.RestoreRecord;
                        UpdateForm.RecordID = Convert.ToInt32(CurrentRow.Cells[this.UniqueColumnNo].Value);
                        ProcessRequest();
                    }

                }
                else MessageBox.Show("Cancel Permission denied", "Sorry", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Opens the update form in update mode for the current row's ID. On an empty grid the form
        /// is created but never shown.
        /// </summary>
        public void ChangeRecord()
        {
            if (this.AllowDataOperations)
            {
                if (this.AllowChange)
                {
                    CreateUpdateForm();
                    if (UpdateForm == null)
                    {
                        MessageBox.Show(" Form set not for update");
                        return;
                    }
                    {
                        if (RowCount > 0)// Record update
                        {
                            UpdateForm.Request = FormRequest.UpdateRecord;
                            UpdateForm.RecordID = Convert.ToInt32(CurrentRow.Cells[this.UniqueColumnNo].Value);
                            ProcessRequest();
                        }


                    }
                }
                else MessageBox.Show("Change Permission denied", "Sorry", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Opens the current record in history-view mode without checking any permission flag.
        /// Response is preset to Complete. Because this request is not a plain view, ProcessRequest
        /// then sets ChangeGridData unless the form changes Response.
        /// </summary>
        public void ViewHistoryRecord()
        {
            CreateUpdateForm();
            if (UpdateForm == null)
            {
                MessageBox.Show(" Form set not for update");
                return;
            }
            {
                if (RowCount > 0)
                {
                    UpdateForm.Request = FormRequest.HistoryViewRecord;
                    UpdateForm.RecordID = Convert.ToInt32(CurrentRow.Cells[this.UniqueColumnNo].Value);
                    UpdateForm.Response = FormResponse.Complete;
                    ProcessRequest();
                }
            }
        }
        /// <summary>
        /// Opens the current record in view mode. Response is preset to Complete, but
        /// ProcessRequest skips the grid refresh for view requests.
        /// </summary>
        public void ViewRecord()
        {
            if (this.AllowDataOperations)
            {
                if (this.AllowView)
                {
                    CreateUpdateForm();
                    if (UpdateForm == null)
                    {
                        MessageBox.Show(" Form set not for update");
                        return;
                    }
                    {
                        if (RowCount > 0)
                        {
                            UpdateForm.Request = FormRequest.ViewRecord;
                            UpdateForm.RecordID = Convert.ToInt32(CurrentRow.Cells[this.UniqueColumnNo].Value);
                            UpdateForm.Response = FormResponse.Complete;
                            ProcessRequest();
                        }


                    }
                }
                else MessageBox.Show("View Permission denied", "Sorry", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }        
        //Reflection has been used in creating UpdateForm
        void CreateUpdateForm()
        {
            
            // When no assembly name is set, it is found from the form's type name; the loaded
            // assemblies are searched when Type.GetType cannot resolve that name.
            if (this.UpdateFormAssembly.Length == 0)
            {
                // An empty name stops here with a message, leaving UpdateForm as it was.
                if (this.UpdateFormName.Length == 0)
                {
                    MessageBox.Show("Please set Update Form Name ");
                    return;
                }
                else
                {
                    Type formType = Type.GetType(this.UpdateFormName);
                    foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
                        if (formType == null) formType = loaded.GetType(this.UpdateFormName);
                    if (formType == null)
                    {
                        MessageBox.Show(this.UpdateFormName + " Not found in loaded assemblies");
                        return;
                    }
                    // The found assembly name is stored, so later calls skip this lookup.
                    this.UpdateFormAssembly =   formType.Assembly.GetName().Name;
                }
            }
            
            // Asks every loaded assembly whose full name contains the stored name as a substring
            // to create the form, matching the type name case-insensitively with
            // UpdateFormConstructorParam. If several assemblies match, the last one that succeeds
            // supplies UpdateForm, and each failed match shows a message.
            foreach (Assembly assem in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assem.FullName.IndexOf(this.UpdateFormAssembly) >= 0)
                {
                    {
                        if (this.UpdateFormConstructorParam == null) { this.UpdateFormConstructorParam = new object[] { }; }
                        Object obj = assem.CreateInstance(this.UpdateFormName, true,
                                        BindingFlags.Default, null,
                                        this.UpdateFormConstructorParam,
                                        null, null);
                        
                        if (obj != null)
                        {
                          // The created object must derive from Update; otherwise this cast throws
                          // to the caller.
                          this.UpdateForm = (Update)obj;
                         }
                        else MessageBox.Show(this.UpdateFormName + " Not found in Assembly " + this.UpdateFormAssembly);

                    }
                }
            }
        }
        /// <summary>
        /// With StandardTab on, plain Enter or Tab clears the prefix and moves focus to the next
        /// tab stop, including nested controls and wrapping around, and marks the key handled. With
        /// Alt or Control held, the key reaches the grid instead. Exceptions are swallowed.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {

                if (this.StandardTab)
                {

                    if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
                    {
                        if (!e.Alt && !e.Control)
                        {
                            this.TextBoxForTracer.Text = "";
                            this.FindForm().SelectNextControl(this, true, true, true, true);
                            e.Handled = true;
                        }

                    }
                }
                base.OnKeyDown(e);
            }
            catch (Exception ex) { }

        }

        /// <summary>
        /// Data-operation shortcuts fire on key release, each after clearing the prefix. Arrow keys
        /// only clear the prefix, so type-ahead restarts after moving. Any exception is shown in a
        /// message box.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            try {
                // && binds tighter than ||, so each modifier check applies only to its own key.
                if (e.KeyCode == Keys.Insert || e.KeyCode == Keys.Return && e.Control ||
                    e.KeyCode == Keys.V && e.Alt  || e.KeyCode == Keys.Delete)
                {
                    this.TextBoxForTracer.Text = "";
                    
                    if (e.KeyCode == Keys.Insert)
                    {
                       this.AddRecord();
                    }
                    else if (e.KeyCode == Keys.Return && e.Control)
                    {
                       this.ChangeRecord();                       
                    }
                    else if (e.KeyCode == Keys.V  && e.Alt)
                    {
                       this.ViewRecord();
                    }
                    else if (e.KeyCode == Keys.Delete)
                    {
                        this.DeleteRecord();
                    }
                   
                }
                 else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down ||
                          e.KeyCode == Keys.Right || e.KeyCode == Keys.Left 
                     )
                {

                    this.TextBoxForTracer.Text = "";

                }
                base.OnKeyUp(e);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }  


        }
        /// <summary>
        /// Delete, cancel and restore requests call the form's matching method without showing it.
        /// Every other request refreshes the form, shows it modally and then records its RecordID
        /// in UniqueID. A Complete response on anything but a plain view sets ChangeGridData, which
        /// re-sorts and reselects.
        /// </summary>
        private void ProcessRequest()
        {
            if (UpdateForm.Request == FormRequest.DeleteRecord )
            {
                UpdateForm.DeleteRecord();
            }
            else if (UpdateForm.Request == FormRequest.CancelRecord)
            {
                 UpdateForm.CancelRecord();
            }
            else if (UpdateForm.Request == FormRequest.RestoreRecord)
            {
                UpdateForm.RestoreRecord();
            }
            else
            {
                UpdateForm.Refresh();
                UpdateForm.ShowDialog();
                this.UniqueID = UpdateForm.RecordID;
            }
            if (UpdateForm.Response == FormResponse.Complete && UpdateForm.Request != FormRequest.ViewRecord)
            {
                ChangeGridData = true;
            }


        }
        
        #region "Focus Enter la "
        /// <summary>
        /// While the grid has focus, its headers turn bold and purple and its selection and
        /// background colours change. The header font and colour in use are saved first so OnLeave
        /// can restore them. A new bold font is created on each entry.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            OrgFont = this.ColumnHeadersDefaultCellStyle.Font;
             FontForFocus = 
                 new System.Drawing.Font(
                     OrgFont.FontFamily, 
                     OrgFont.Size,
                    FontStyle.Bold
                    );

            OrgColor =  ColumnHeadersDefaultCellStyle.ForeColor;
            ColumnHeadersDefaultCellStyle.ForeColor = Color.Purple;
             this.ColumnHeadersDefaultCellStyle.Font = FontForFocus;


            DefaultCellStyle.SelectionBackColor = Color.DarkOrchid;
            DefaultCellStyle.SelectionForeColor = Color.Snow;
            this.BackgroundColor = Color.LightSteelBlue;
            this.Show();
            base.OnEnter(e);
        }
        /// <summary>
        /// Restores the header font and colour saved by OnEnter. The selection colours stay as
        /// OnEnter set them, and the background becomes Snow.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            ColumnHeadersDefaultCellStyle.ForeColor = OrgColor ;

             FontForFocus = new System.Drawing.Font("Arial", 10, FontStyle.Regular);
             this.ColumnHeadersDefaultCellStyle.Font = OrgFont;
            BackgroundColor = Color.Snow;
            this.Show();
            base.OnLeave(e);
            
        }
        #endregion
        /// <summary>
        /// Runs after each data change: it re-sorts, then picks the row to select and returns its
        /// index, or 0. Unbound grids sort through MySort. Bound grids sort by
        /// currentSortedColumnIndex in the direction opposite to the grid's current SortOrder.
        /// </summary>
        public int SortAndSelectUpdatedRecord()
        {
            if (this.UpdateForm == null) return 0;
            if (this.DataSource == null)
            {                
                    this.MySort(currentSortedColumnIndex, ChangeSortOrder);                                    
            }
            else
            {
                if (this.SortOrder == System.Windows.Forms.SortOrder.Ascending) this.Sort(this.Columns[currentSortedColumnIndex], ListSortDirection.Descending);
                else this.Sort(this.Columns[currentSortedColumnIndex], ListSortDirection.Ascending);
            }
            // The first call only selects the first row and clears the flag, so later calls keep
            // the comparer's column setting.
            if (ChangeSortOrder)
            {
                if (this.Rows.Count > 0)
                {
                    try { this.Rows[0].Cells[0].Selected = true; }
                    catch (Exception ex) { }
                }
                ChangeSortOrder = false;
                return 0;
            }

            else if (this.ChangeSortOrder == false)
            {
                 ChangeSortOrder = false;
                // After a delete, the neighbour row chosen before the request is selected. An
                // index outside the rows throws and is ignored.
                if (UpdateForm.Request == FormRequest.DeleteRecord)
                {
                    if (this.Rows.Count > 0)
                    {
                        try { this.Rows[DeletedRecordIndex].Cells[0].Selected = true; }
                        catch (Exception ex) { }
                    }
                    return 0;
                }
            }
            string RecordTobeMatch;
            // Otherwise the row whose trimmed unique-column text equals UniqueID is selected,
            // after the saved scroll position is restored. For example, UniqueID 42 matches a cell
            // holding " 42 ", and that row's index is returned.
            for (int i = 0; i < this.RowCount; i++)
            {
                if (this.Rows[i].Cells[this.UniqueColumnNo].Value != null)
                { RecordTobeMatch = Convert.ToString(this.Rows[i].Cells[this.UniqueColumnNo].Value.ToString()); }
                else { RecordTobeMatch = ""; }
                if (RecordTobeMatch.Length >= 0 && this.UniqueID.ToString() == RecordTobeMatch.Trim().ToString())
                {

                    FirstDisplayedScrollingRowIndex = FirstVisibleIndex;
                    this.Refresh();
                    this.Rows[this.Rows[i].Index].Selected = true;
                    this.Rows[this.Rows[i].Index].Cells[0].Selected = true;
                    this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    return Convert.ToInt32(this.Rows[i].Index);
                }
            }
           
            // With no match, the current row stays selected, or the first cell when there is no
            // current row.
            if (this.Rows.Count > 0)
            {
                if (this.CurrentRow != null)
                {
                    this.CurrentRow.Selected = true;
                }
                else this.Rows[0].Cells[0].Selected = true;
            }
            return 0;
            
        }
        System.ComponentModel.IContainer components;

        /// <summary>
        /// Loads the image strip from this control's resources, names its images by index, and
        /// hooks the SelectionChanged and KeyUp handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortedDataGridView));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            //
            // imageList1
            //
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "tick.png");
            this.imageList1.Images.SetKeyName(1, "cross.png");
            this.imageList1.Images.SetKeyName(2, "1682.ico");
            this.imageList1.Images.SetKeyName(3, "SCHEMA.ICO");
            this.imageList1.Images.SetKeyName(4, "1939.ico");
            this.imageList1.Images.SetKeyName(5, "Abok.ico");
            this.imageList1.Images.SetKeyName(6, "absmcross.ico");
            this.imageList1.Images.SetKeyName(7, "1689.ico");
            this.imageList1.Images.SetKeyName(8, "CANCEL4.ICO");
            this.SelectionChanged += new System.EventHandler(this.SortedDataGridView_SelectionChanged);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SortedDataGridView_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// When ShowCanceledRecords is on, every row header gets its background plus the image at
        /// index 8, centred horizontally and one pixel below the top. Handled suppresses the
        /// default header drawing. For example, a 41-pixel header with a 16-pixel image places the
        /// image 12 pixels in, from 25 divided by 2 in integer arithmetic.
        /// </summary>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == -1 && e.RowIndex >= 0 && this.ShowCanceledRecords == true)
            {
                e.PaintBackground(e.ClipBounds, false);
                Point p = new Point();
                int w;
                p = e.CellBounds.Location;
                w = (e.CellBounds.Width - this.imageList1.ImageSize.Width) / 2;
                p.X = p.X + w;
                p.Y = p.Y + 1;
                this.imageList1.Draw(e.Graphics, p, 8);
                e.Handled = true;
            }
            base.OnCellPainting(e);
        }
        protected override void OnDataSourceChanged(EventArgs e)
        {
            // The filter manager is created on the first data-source change only; later changes
            // reuse it.
            if (this.FilterMnr == null) this.FilterMnr = new FilterPopup.FilterManager(this);
            base.OnDataSourceChanged(e);

        }

        /// <summary>
        /// Attached in InitializeComponent but empty, so all key handling lives in OnKeyUp.
        /// </summary>
        private void SortedDataGridView_KeyUp(object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// Switches the master switch and every operation flag together, except AllowView, which is
        /// always set to true.
        /// </summary>
        public void AllowAllOperations(bool IsAllowed)
        {
            AllowDataOperations = IsAllowed;
            AllowDelete = IsAllowed;
            AllowInsert = IsAllowed;
            AllowChange = IsAllowed;
            AllowView = true;
            AllowCancel = IsAllowed;
        }

       public void SortedDataGridView_SelectionChanged(object sender, EventArgs e)
        {
        }
       
    }
}
