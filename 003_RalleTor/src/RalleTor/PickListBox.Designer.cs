using System;
using System.Data;
using System.ComponentModel;

using System.Windows.Forms;
using System.Drawing;
using RenraVex;
using System.Linq;
using MySql.Data.MySqlClient;
using MysqlHelper;

namespace RalleTor
{
    [ToolboxBitmap(typeof(ComboBox))]
    public class PickListBox: MyBasePickListBox
    {
        [Category("My Properties")]
        public bool Required 
        { get; set; } 
        [Category("My Properties")]
        public bool AllowInsert 
        { get; set; } 
        [Category("My Properties")]
        public bool AllowChange 
        { get; set; }
        [Category("My Properties")]
        public bool AllowDelete 
        { get; set; }
        [Category("My Properties")]
        public bool AllowView 
        { get; set; } 
        [Category("My Properties")]
        public bool AllowCancel 
        { get; set; } 
        [Category("My Properties")]
        public bool AllowDataOperations 
        { get; set; } 
        

        [Category("My Properties")]
        [Description("Table from which we want to fill data in pickl ist")]
        public string TableName
        { get; set; } 
        [Description("write filter field and value.")]
        [Category("My Properties")]
        public string Filter 
        { get; set; } 
        [Category("My Properties")]
        [Description("if you want to take data from more than one table then write query here")]
        public string QryString 
        { get; set; }


        [Category("My Properties")]
        [Description("if you want to take data from more than one table then write query here")]
        public string UpdateFormName
        { get; set; }
        string UpdateFormAssembly
        { get; set; }
        [Browsable(false)]
        public Object[] UpdateFormConstructorParam
        { get; set; }

        [Category("My Properties")]
        public Update UpdateForm
        { get; set; } 
        public static MySqlConnection MysqlConn
        { get; set; }
        [Category("My Properties")]
        public ContextMenu cmenu = new ContextMenu();
        private IContainer components;
        private bool lastFillFailed;
        public PickListBox()
        {
            this.Filter = "";
            this.AssignRigths();
            this.QryString = "";
            this.Required = true;
        }
        [Category("My Properties")]
        public void SetUpdateForm(Update frm)
        {
            this.UpdateForm = frm;
            this.UpdateFormName=this.UpdateForm.GetType().Namespace + "." + UpdateForm.Name;

            this.UpdateFormAssembly = this.UpdateForm.GetType().Assembly.GetName().Name;
            this.DropDownStyle = ComboBoxStyle.DropDown;
            this.AllowDataOperations = true;
            this.FillPickList();
        }

        private void AssignRigths()
        {
            this.AllowInsert = true ;
            this.AllowChange = true;
            this.AllowDelete = true;
            this.AllowView = true;
            this.AllowCancel = true;
        }
        public void FillPickList()
        {

            if (MySQL_Helper.conn.State == System.Data.ConnectionState.Closed)
            {
                MySQL_Helper.conn.Open();  
            }
            try
            {
                string MyQryString = "";
                DataSet ds = new DataSet();
                
                if (this.QryString.Length == 0)
                {
                    //Union  
                    string MyFilterString = "";
                    if (this.Filter != null && this.Filter.Length > 0)
                    { MyFilterString = " where " + this.Filter.Trim() ; }
                    MyQryString = "select "+ValueMember+"," +DisplayMember+
                        " from ( select _latin1 '0' COLLATE latin1_swedish_ci "+this.ValueMember+", _latin1 '-select-' COLLATE latin1_swedish_ci "
                        +this.DisplayMember + " union " +
                            " select  "+ this.ValueMember +"," + this.DisplayMember + " from " + this.TableName + "  " + MyFilterString.Trim() + ") A Order by " + this.DisplayMember;
                 
                }
                else
                {
                    string temps = " select "+ this.ValueMember + "," + this.DisplayMember + 
                        " from ( select _latin1 '0' COLLATE latin1_swedish_ci " + this.ValueMember + ", _latin1 '-select-' COLLATE latin1_swedish_ci "
                        + this.DisplayMember + " union ";
                    MyQryString = temps;
                    MyQryString = temps;
                    MyQryString = MyQryString + this.QryString +") A Order by " + this.DisplayMember;

                }
                MySqlDataAdapter da = new MySqlDataAdapter(MyQryString, MysqlHelper.MySQL_Helper.conn);
                da.Fill(ds, TableName);
                this.SelectedValue = 0;
                this.DataSource = ds.Tables[this.TableName];

                this.Refresh();
            }
            catch (Exception ex)
            {
                this.lastFillFailed = true;
                MessageBox.Show(ex.Message.ToString());
            }
        }
        protected override void OnValidating(CancelEventArgs e)
        {
            if (this.Required.Equals(true) && this.SelectedIndex <= 0)
            {
                this.Focus();
                e.Cancel = true;
            }
            else
            {
                if (this.SelectedIndex < 0) { this.SelectedIndex = 0; }
            }
            base.OnValidating(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }
        void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItem menuItem = (MenuItem)(sender);
            if (menuItem.Index == 0)
            {
                this.AddRecord();
            }

            else if (menuItem.Index == 1)
            {
                this.ChangeRecord();
            }
            else if (menuItem.Index == 2)
            {
                this.DeleteRecord();
            }
            else if (menuItem.Index == 3)
            {
                this.ViewRecord();
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Create the context menu and pass in event handler method for each menu item click.
                if (this.AllowDataOperations && this.UpdateForm != null)
                {
                    cmenu.Dispose();
                    cmenu = new ContextMenu();
                    MenuItem mitem = new MenuItem("Insert");
                    mitem.Click += new EventHandler(ToolStripMenuItem_Click);
                    cmenu.MenuItems.Add(mitem);
                    if (this.SelectedValue != null)
                    {
                        String itemtext = "Modify " + this.SelectedText.ToString();
                        mitem = new MenuItem(itemtext);
                        mitem.Click += new EventHandler(ToolStripMenuItem_Click);
                        cmenu.MenuItems.Add(mitem);

                        itemtext = "Delete " + this.SelectedText.ToString();
                        mitem = new MenuItem(itemtext);
                        mitem.Click += new EventHandler(ToolStripMenuItem_Click);
                        cmenu.MenuItems.Add(mitem);

                        itemtext = "View " + this.SelectedText.ToString();
                        mitem = new MenuItem(itemtext);
                        mitem.Click += new EventHandler(ToolStripMenuItem_Click);
                        this.cmenu.MenuItems.Add(mitem);
                    }

                    cmenu.Show(this, new Point(e.X, e.Y));
                }

            }
            base.OnMouseUp(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            int MyValue = Convert.ToInt32(this.SelectedValue);
            if (this.lastFillFailed)
            {
                this.lastFillFailed = false;
            }
            else
            {
                this.FillPickList();
            }
            // The list's value column is text (the union with '0'), so the value is matched as text.
            this.SelectedValue = MyValue.ToString();
            if (this.SelectedIndex == -1 && this.Items.Count > 0)
            {
                this.SelectedIndex = 0;
            }
            if (this.UpdateForm != null)
            {
                string s = "Insert Key : Add New " + this.TableName + Convert.ToChar(13) + "Ctrl+Enter Key : Change " +
                this.SelectedText + Convert.ToChar(13) + "Alt + V Key : View " + this.SelectedText;
                MyTooltip.Addtooltip(this, "Help", s, true);
            }

            base.OnGotFocus(e);
        }
        protected override void OnDropDown(EventArgs e)
        {
            this.SelectionStart = 0;
            this.SelectionLength = this.Text.Length;
            base.OnDropDown(e);
        }
        public void AddRecord()
        {
            if (this.AllowDataOperations == true)
            {
                if (this.AllowInsert == true)
                {
                    CreateUpdateForm();
                    if (this.UpdateForm == null)
                    {
                        MessageBox.Show("Update form is not available");
                        return;
                    };
                    this.UpdateForm.Request = FormRequest.InsertRecord;
                    ProcessRequest();
                }
            }
            else
            {
                MessageBox.Show("Insert Permission denied", "Sorry", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        public void ChangeRecord()
        {
            if (this.AllowDataOperations == true)
            {
                if (this.AllowChange == true)
                {
                    CreateUpdateForm();
                    if (this.UpdateForm == null)
                    {
                        MessageBox.Show("Update form is not available");
                        return;
                    };
                    this.UpdateForm.Request = FormRequest.UpdateRecord;
                    this.UpdateForm.RecordID = Convert.ToInt32(this.SelectedValue);
                    ProcessRequest();
                }
                else
                {
                    MessageBox.Show("Change Permission denied", "Sorry",
                       MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
        public void ViewRecord()
        {

            if (this.AllowDataOperations == true)
            {
                if (this.AllowView == true)
                {
                    CreateUpdateForm();
                    if (this.UpdateForm == null)
                    {
                        MessageBox.Show("Update form is not available");
                        return;
                    };
                    this.UpdateForm.Request = FormRequest.ViewRecord;
                    this.UpdateForm.RecordID = Convert.ToInt32(this.SelectedValue);
                    ProcessRequest();
                }
                else
                {
                    MessageBox.Show("View Permission denied", "Sorry",
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
        }
        public void DeleteRecord()
        {
            if (this.AllowDataOperations == true)
            {
                if (this.AllowDelete == true)
                {
                    DialogResult dr = MessageBox.Show("Do you realy want to Delete " + SelectedText + " ?", "Message", MessageBoxButtons.YesNo);
                    if (dr == DialogResult.Yes)
                    {
                        CreateUpdateForm();
                        if (this.UpdateForm == null)
                        {
                            MessageBox.Show("Update form is not available");
                            return;
                        };
                        this.UpdateForm.Request = FormRequest.DeleteRecord;
                        this.UpdateForm.RecordID = Convert.ToInt32(this.SelectedValue);
                        ProcessRequest();
                    }
                }
                else
                {
                    MessageBox.Show("Delete Permission denied", "Sorry",
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }

        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {

            if ((e.KeyCode == Keys.Insert) ||
                (e.KeyCode == Keys.Enter && e.Control == true) ||
                (e.KeyCode == Keys.V && e.Alt == true) ||
                (e.KeyCode == Keys.Delete))
            {

                if (e.KeyCode == Keys.Insert)
                {
                    this.AddRecord();
                }
                else if (e.KeyCode == Keys.Enter && e.Control == true && this.SelectedIndex > 0)
                {
                    this.ChangeRecord();
                }
                else if (e.KeyCode == Keys.V && e.Alt == true && this.SelectedIndex > 0)
                {
                    this.ViewRecord();
                }
                else if (e.KeyCode == Keys.Delete)
                {
                    this.DeleteRecord();
                }
            }
            base.OnKeyUp(e);
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Check for alphabetic character.
            if ((e.KeyChar >= 'a' && e.KeyChar <= 'z'))
            {
                // Convert the lowercase character to uppercase.
                e.KeyChar = char.ToUpper(e.KeyChar);
            }
            base.OnKeyPress(e);
        }
        private void ProcessRequest()
        {
            if (this.UpdateForm.Request != FormRequest.DeleteRecord) 
            {
                UpdateForm.ShowDialog();
            }
            else if (this.UpdateForm.Request == FormRequest.DeleteRecord)
            {
                this.UpdateForm.DeleteRecord();
            }
            if (this.UpdateForm.Response == FormResponse.Complete && this.UpdateForm.Request != FormRequest.ViewRecord)
            {
                this.FillPickList();
            }
            this.SelectedValue = this.UpdateForm.RecordID.ToString();
            this.DroppedDown = true;
        }

        static void AutoCompleteCombo(ComboBox cbo, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Back:
                    {
                        if (cbo.Text.Length > 0)
                            cbo.Text = cbo.Text.Substring(0, cbo.Text.Length - 1);
                    }
                    break;

                case Keys.Tab:
                    {
                    }
                    break;
                case Keys.Left:
                    {
                    }
                    break;

                case Keys.Up:
                    {
                    }
                    break;

                case Keys.Right:
                    {
                    }
                    break;

                case Keys.Down:
                    {
                    }
                    break;

                case Keys.Delete:
                    {
                    }
                    break;
            }


            string foundText = cbo.Text;
            int foundIndex = cbo.FindString(foundText);


            if (foundIndex >= 0)
            {
                object x = cbo.Items[foundIndex];
                string itemText = cbo.GetItemText(x);

                // Get the highlighted text
                string highlightedText = itemText.Substring(foundText.Length);

                // add the found text and highlighted text together
                cbo.Text = foundText.ToString() + highlightedText.ToString();


                cbo.SelectionStart = foundText.Length;
                cbo.SelectionLength = highlightedText.Length;

                // in some cases you may have to select from the start position to the total length

                if (cbo.SelectionLength == 0)
                {

                    cbo.SelectionStart = 0;
                    cbo.SelectionLength = cbo.Text.Length;
                }
            }

        }
        
        private void CreateUpdateForm()
        {
            if (string.IsNullOrEmpty(this.UpdateFormAssembly))
            {
                if (string.IsNullOrEmpty(this.UpdateFormName))
                {
                    MessageBox.Show("Please set Update Form Name ");
                    return;
                }
                Type formType = System.AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(this.UpdateFormName)).FirstOrDefault(t => t != null);
                if (formType == null)
                {
                    MessageBox.Show(this.UpdateFormName + " Not found");
                    return;
                }
                this.UpdateFormAssembly = formType.Assembly.GetName().Name;
            }
            foreach (System.Reflection.Assembly MyAssembly in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                if (MyAssembly.FullName.IndexOf(this.UpdateFormAssembly) >= 0)
                {
                    if (this.UpdateFormConstructorParam == null)
                    {
                        this.UpdateFormConstructorParam = new object[0];
                    }
                    Object myObject =
                        MyAssembly.CreateInstance(this.UpdateFormName, true
                                   , System.Reflection.BindingFlags.Default,
                                         null, this.UpdateFormConstructorParam, null, null);
                    if (myObject != null)
                    {
                        this.UpdateForm = (Update)myObject;
                    }
                    else
                    {
                        MessageBox.Show(this.UpdateFormName + " Not found in Assembly " + this.UpdateFormAssembly);
                    }
                }
            }
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
    }
}
