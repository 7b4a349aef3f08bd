/*
 * Shows a list of Document entries as a compact picker and opens the chosen entry's browse form by
 * reflection. SelectDocument builds the picker over the caller's list and shows it as an MDI
 * child. On Load, FillDocuments writes one row per Document in list order and sizes the form to
 * the row count. Enter or a double-click runs CallDocument, which reads the list at the current
 * row index, so rows and list entries must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

namespace RalleTor
{
    public class DocumentList : Form
    {
        /// <summary>
        /// Caller's list, held by reference; row i of GridDocuments stands for Documents[i].
        /// </summary>
        List<Document> Documents;
        private System.ComponentModel.IContainer components;
        private DataGridView GridDocuments;
        private Button btnclose;
        private Button btnselect;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn DocumentCode;
        private DataGridViewTextBoxColumn Description;

        public DocumentList(List<Document> documentList)
        {
            Documents = documentList;
            InitializeComponent();
        }

        /// <summary>
        /// Non-modal: Show returns at once, and the picker joins the caller's MDI parent alongside
        /// its other child windows.
        /// </summary>
        public static void SelectDocument(List<Document> documentLst, Form MdiParent)
        {
            DocumentList fmSelectDocuments = new DocumentList(documentLst);
            fmSelectDocuments.MdiParent = MdiParent;
            fmSelectDocuments.Show();
        }

        private void btnclose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnselect_Click(object sender, EventArgs e)
        {
            MessageBox.Show("hi ");
        }

        /// <summary>
        /// The hidden DocumentCode column receives DocumentType, and the visible Description column
        /// receives Description.
        /// </summary>
        void FillDocuments()
        {
            GridDocuments.Rows.Clear();
            foreach (Document c in Documents)
            {
                GridDocuments.Rows.Add(c.DocumentType, c.Description);
            }
            // With 22-pixel rows and 3 documents, Height = 22 * (3 + 2) + 10 = 120, and the grid
            // takes the same height because its scroll bars are off; an empty list keeps the
            // designer size.
            if (GridDocuments.Rows.Count > 0)
            {
                GridDocuments.FirstDisplayedScrollingRowIndex = 0;
                GridDocuments.Rows[0].Selected = true;
                this.Height = (GridDocuments.Rows[0].Height * (Documents.Count + 2)) + 10;
                GridDocuments.Height = this.Height;
            }
        }

        private void DocumentList_Load(object sender, EventArgs e)
        {
            FillDocuments();
        }

        private void GridDocuments_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Closes on Escape even when a child control has focus; the key still goes on to the base
        /// handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            if(keyData == Keys.Escape)
            {
                Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }


        void CallDocument()
        {

            if (GridDocuments.CurrentRow != null)
            {
                try
                {
                        string browseForm = Documents[GridDocuments.CurrentRow.Index].BrowseForm;
                        string assemblyName = Documents[GridDocuments.CurrentRow.Index].AssemblyName;
                        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

                        // Every loaded assembly whose full name contains AssemblyName as a
                        // substring is tried, so several matches open several forms or messages.
                        foreach (Assembly assembly in assemblies)
                        {

                            if (assembly.FullName.IndexOf(assemblyName) >=0  )
                            {
                                // The document type is the only constructor argument, so the
                                // browse form type needs a constructor accepting one int; the type
                                // name is matched case-insensitively.
                                object[] args = new object[1];
                                args[0] = Documents[GridDocuments.CurrentRow.Index].DocumentType;
                                object obj = assembly.CreateInstance(browseForm, true, BindingFlags.Default, null, args, null, null);
                                if (obj != null)
                                {
                                    Form BrowseForm = (Form)obj;
                                    BrowseForm.MdiParent = this.MdiParent;
                                    BrowseForm.Show();
                                }
                                else
                                {
                                    MessageBox.Show(browseForm + " Not found in Assembly " + assemblyName);
                                }
                            }
                        }
                }
                catch (Exception ex)
                {
                    // An exception thrown inside the form's constructor arrives wrapped in
                    // TargetInvocationException, so the base exception's message is shown after
                    // the outer one.
                    MessageBox.Show(ex.Message + "\n" + ex.GetBaseException().Message);
                }
           }
        }


        private void GridDocuments_KeyDown_1(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
                return;
            }

            // Marked handled so the grid does not also move to the next row.
            if (e.KeyCode == Keys.Enter && !e.Alt && !e.Control)
            {
                CallDocument();
                e.Handled = true;
            }
        }

        private void GridDocuments_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            CallDocument();
        }

        private void DocumentList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.GridDocuments = new DataGridView();
            this.DocumentCode = new DataGridViewTextBoxColumn();
            this.Description = new DataGridViewTextBoxColumn();
            this.btnclose = new Button();
            this.btnselect = new Button();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.GridDocuments)).BeginInit();
            this.SuspendLayout();
            // 
            // GridDocuments
            // 
            this.GridDocuments.AllowUserToAddRows = false;
            this.GridDocuments.AllowUserToDeleteRows = false;
            this.GridDocuments.AllowUserToOrderColumns = true;
            this.GridDocuments.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.GridDocuments.ColumnHeadersVisible = false;
            this.GridDocuments.Columns.AddRange(new DataGridViewColumn[] {
            this.DocumentCode,
            this.Description});
            this.GridDocuments.Location = new System.Drawing.Point(-2, 1);
            this.GridDocuments.MultiSelect = false;
            this.GridDocuments.Name = "GridDocuments";
            this.GridDocuments.ReadOnly = true;
            this.GridDocuments.RowHeadersWidth = 10;
            this.GridDocuments.ScrollBars = ScrollBars.None;
            this.GridDocuments.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.GridDocuments.Size = new System.Drawing.Size(260, 198);
            this.GridDocuments.StandardTab = true;
            this.GridDocuments.TabIndex = 0;
            this.GridDocuments.MouseDoubleClick += new MouseEventHandler(this.GridDocuments_MouseDoubleClick);
            this.GridDocuments.KeyDown += new KeyEventHandler(this.GridDocuments_KeyDown_1);
            // 
            // DocumentCode
            // 
            this.DocumentCode.DataPropertyName = "DocumentCode";
            this.DocumentCode.HeaderText = "Document Code";
            this.DocumentCode.Name = "DocumentCode";
            this.DocumentCode.ReadOnly = true;
            this.DocumentCode.Visible = false;
            this.DocumentCode.Width = 150;
            // 
            // Description
            // 
            this.Description.DataPropertyName = "Description";
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Description.DefaultCellStyle = dataGridViewCellStyle1;
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.Width = 260;
            // 
            // btnclose
            // 
            this.btnclose.DialogResult = DialogResult.Cancel;
            this.btnclose.Location = new System.Drawing.Point(197, 146);
            this.btnclose.Name = "btnclose";
            this.btnclose.Size = new System.Drawing.Size(75, 23);
            this.btnclose.TabIndex = 1;
            this.btnclose.Text = "Close";
            this.btnclose.UseVisualStyleBackColor = true;
            this.btnclose.Visible = false;
            this.btnclose.Click += new EventHandler(this.btnclose_Click);
            // 
            // btnselect
            // 
            this.btnselect.DialogResult = DialogResult.Cancel;
            this.btnselect.Location = new System.Drawing.Point(197, 175);
            this.btnselect.Name = "btnselect";
            this.btnselect.Size = new System.Drawing.Size(75, 23);
            this.btnselect.TabIndex = 2;
            this.btnselect.Text = "Select";
            this.btnselect.UseVisualStyleBackColor = true;
            this.btnselect.Visible = false;
            this.btnselect.Click += new EventHandler(this.btnselect_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "DocumentCode";
            this.dataGridViewTextBoxColumn1.HeaderText = "Document Code";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Visible = false;
            this.dataGridViewTextBoxColumn1.Width = 150;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Description";
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTextBoxColumn2.HeaderText = "Description";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 230;
            // 
            // DocumentList
            // 
            this.AcceptButton = this.btnselect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnclose;
            this.ClientSize = new System.Drawing.Size(257, 201);
            this.Controls.Add(this.btnselect);
            this.Controls.Add(this.btnclose);
            this.Controls.Add(this.GridDocuments);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DocumentList";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.DocumentList_Load);
            this.KeyDown += new KeyEventHandler(this.DocumentList_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.GridDocuments)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// One pickable entry: DocumentType goes to the browse form's constructor, BrowseForm names the
    /// type to create, and AssemblyName is matched against loaded assembly names.
    /// </summary>
    public class Document
    {
        public int DocumentType;
        public string Description;
        public string BrowseForm;
        public string AssemblyName;

        public Document(int PDocumentType, string pDescription, string pBrowseForm, string pAssemblyName)
        {
            DocumentType = PDocumentType;
            Description = pDescription;
            BrowseForm = pBrowseForm;
            AssemblyName = pAssemblyName;
        }
    }
}
