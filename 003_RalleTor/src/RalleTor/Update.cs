/*
 * Serves as the base dialog for inserting, changing, viewing or deleting one record. The caller
 * sets Request and RecordID before showing it. On load the form sets Response to Incomplete and
 * walks its control tree to apply upper-casing, clear combo text for inserts, and disable inputs
 * in view modes. Enter moves focus to the next control. Cancelling outside view mode asks for
 * confirmation. CreateUpdateForm builds a derived form by reflection, and PickListBox reads
 * Request, RecordID and Response around ShowDialog or DeleteRecord.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using RenraVex.Validation;
using RenraVex;

namespace RalleTor
{
    public partial class Update : Form
    {
        /// <summary>
        /// Assigned by InitializeComponent and disposed in Dispose in the designer part.
        /// </summary>
        private IContainer components;
         
        public Update()
        {
            InitializeComponent();
            
            this.DoubleBuffered=true;    

            this.StartPosition = FormStartPosition.CenterScreen;
            // KeyPreview lets the form's OnKeyDown see Enter before the focused control does,
            // which the Enter-to-next-control handling depends on.
            this.KeyPreview = true;
            // SetControlProperties reads this flag during Load, so a derived form must set it to
            // true before the form loads to get upper-case text boxes.
            this.IsCapitalCharacterCasing = false;
        }

       

        [Category("My Properties")]
        public bool IsCapitalCharacterCasing
        { get; set; }
         [Category("My Properties")]
        public FormRequest Request
        { get; set; }
         [Category("My Properties")]
        public FormResponse Response
        { get; set; }
         [Category("My Properties")]
        public int RecordID
         { get; set; }


        private void Update_Load(object sender, EventArgs e)
        {
            this.PerformLayout();    
            // Response is reset on every load. Nothing in this class sets Complete, yet
            // PickListBox refreshes its list only when it reads Complete after the dialog.
            this.Response = FormResponse.Incomplete;
            this.SetControlProperties(this);
            
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Plain Enter acts like Tab. Ctrl+Enter and Alt+Enter go to the base handler
            // untouched.
            if (e.KeyCode == Keys.Enter && e.Alt != true && e.Control != true)
            {
                // These are exact type checks, so only TextBox and MyTextBox themselves are exempt
                // when multiline, along with every RichTextBox. Those controls keep Enter for new
                // lines.
                if (this.ActiveControl.GetType() == typeof(TextBox) && ((TextBox)this.ActiveControl).Multiline== true)
                    return;
                else if (this.ActiveControl.GetType() == typeof(MyTextBox) && ((TextBox)this.ActiveControl).Multiline == true)
                    return;
                else if (this.ActiveControl.GetType() == typeof(RichTextBox) )
                    return;
            
                // The arguments mean forward, tab stops only, include nested controls, and wrap
                // from last to first.
                this.SelectNextControl(this.ActiveControl, true, true, true, true);//set focus on next control in Form
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        /// <summary>
        /// These are empty hooks for derived forms. PickListBox calls DeleteRecord directly,
        /// without showing the dialog.
        /// </summary>
        public virtual void DeleteRecord()
        {
        }
        public virtual void CancelRecord()
        {
        }
         public virtual void RestoreRecord()
        {
        }

        /// <summary>
        /// The method recurses only into controls whose exact type is Panel, GroupBox or the pages
        /// of a TabControl. Derived container types are not descended.
        /// </summary>
        private void SetControlProperties(Control Ctrl )
        {
            foreach (Control c in Ctrl.Controls)
            {
                if (c.GetType() == typeof(TextBox) || c.GetType() == typeof(MyTextBox))
                {
                    TextBox txt = (TextBox)c;
                    if (this.IsCapitalCharacterCasing == true)
                    {
                        txt.CharacterCasing = CharacterCasing.Upper;
                    }
                }
                if (c.GetType() == typeof(ComboBox) || c.GetType() == typeof(PickListBox) || c.GetType() == typeof(PickListForMaster) )
                {
                    if (this.Request == FormRequest.InsertRecord)
                    {
                        ComboBox combo = (ComboBox)c;
                        // On insert the combo text is cleared so no earlier selection shows in a
                        // new record.
                        c.Text = "";
                    }
                }
                if (c.GetType() == typeof(Panel))
                {
                    Panel p = (Panel)c;
                    SetControlProperties(p);
                }
                if (c.GetType() == typeof(TabControl))
                {
                    TabControl tp = (TabControl)c;
                    foreach (Control c1 in tp.TabPages)
                        SetControlProperties(c1);
                }
                if (c.GetType() == typeof(GroupBox))
                {
                    GroupBox gb1 = (GroupBox)c;
                    SetControlProperties(gb1);
                }

                // In view modes every direct child is disabled, including the cancel button.
                if (this.Request == FormRequest.ViewRecord || this.Request == FormRequest.HistoryViewRecord)
                {
                    c.Enabled = false;
                }
                else 
                {
                    c.Enabled = true;
                }
                // Containers are re-enabled after the step above so that tabs and grids still
                // respond. Their inner controls were already set during the recursive call.
                if (c.GetType() == typeof(TabControl) || c.GetType() == typeof(DataGridView) || c.GetType() == typeof(Panel) || c.GetType() == typeof(GroupBox))
                {
                    c.Enabled = true;
                }
            }
            // The save button is hidden in view modes. Cancel is re-enabled because the loop
            // disabled it.
            if (this.Request == FormRequest.ViewRecord || this.Request == FormRequest.HistoryViewRecord)
            {
               this.btnsv.Visible = false; this.btncan.Enabled = true;
            }
            else
            {
                this.btnsv.Visible = true;
            }
        }

        private void btnsv_Click(object sender, EventArgs e)
        {
        }

        private void Update_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Cancel comes from btncan's DialogResult, from the Esc key via CancelButton, or from
            // closing a modal dialog with the title-bar close box.
            if (this.DialogResult == DialogResult.Cancel)
            {
                this.Response = FormResponse.Incomplete;
            }
            if (this.DialogResult == DialogResult.Cancel && this.Request != FormRequest.ViewRecord)
            {
                if (MessageBox.Show("Do you want to exit?   ", "Message",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    // Answering No keeps the dialog open. In view mode the form closes without
                    // asking.
                    e.Cancel = true;
                }
            }
        }

        private void Update_Validating(object sender, CancelEventArgs e)
        {
        }

        private void Update_Shown(object sender, EventArgs e)
        {
        }

        private void Update_KeyDown(object sender, KeyEventArgs e)
        {
       }

        private void btncan_Click(object sender, EventArgs e)
        {
            this.Close();

        }

        private void btnsv_Click_1(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The method matches every loaded assembly whose full name contains the type's assembly
        /// simple name, and a later match overwrites an earlier one. A null argument array becomes
        /// empty, which selects a parameterless constructor. If nothing is created, the plain
        /// Update made first is returned.
        /// </summary>
        public static Update CreateUpdateForm(System.Type UpdateFormType, Object[] UpdateFormConstructorParam)
        {
            Update UpdateForm = new Update();
            string UpdateFormAssembly = UpdateFormType.Assembly.GetName().Name;
            foreach (System.Reflection.Assembly MyAssembly in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                if (MyAssembly.FullName.IndexOf(UpdateFormAssembly) >= 0)
                {
                    if (UpdateFormConstructorParam == null)
                    {
                        UpdateFormConstructorParam = new object[0];
                    }
                    // Passing true makes the type-name lookup case-insensitive.
                    Object myObject =
                        MyAssembly.CreateInstance(UpdateFormType.FullName, true
                                   , System.Reflection.BindingFlags.Default,
                                         null, UpdateFormConstructorParam, null, null);
                        if (myObject != null)
                        {
                            UpdateForm = (Update)myObject;
                        }
                        else
                        {
                            MessageBox.Show(UpdateFormType.Name + " Not found in Assembly " + UpdateFormAssembly);
                        }
                }
            }
            return UpdateForm;
        }
    }
}
