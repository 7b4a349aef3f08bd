using System;
using System.Windows.Forms;
using RalleTor;

namespace Acme.Windows
{
    /// <summary>
    /// Base browse form: a search panel on top (the find-as-you-type box, tracer), a button panel
    /// at the bottom with Add, Delete, Modify, View and Cancel. Derived forms place their list and
    /// wire the record buttons; Cancel closes the form.
    /// </summary>
    public class Browse : Form
    {
        protected Panel browsepanel1;
        protected Label browselabel;
        protected TracerTextBox tracer;
        protected Panel Browsepanel;
        protected Button btnadd;
        protected Button btndlt;
        protected Button btnmodi;
        protected Button btnview;
        protected Button BtnCancel;

        public Browse()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Also needed when the form is shown with Show, where the button's DialogResult alone does
        /// not close it.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Browsepanel is added to Controls last, so it lies behind the buttons drawn over it.
        /// Added earlier, it would hide them.
        /// </summary>
        private void InitializeComponent()
        {
            this.browsepanel1 = new Panel();
            this.browselabel = new Label();
            this.tracer = new TracerTextBox();
            this.Browsepanel = new Panel();
            this.btnadd = new Button();
            this.btndlt = new Button();
            this.btnmodi = new Button();
            this.btnview = new Button();
            this.BtnCancel = new Button();
            this.browsepanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // browsepanel1
            // 
            this.browsepanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.browsepanel1.BorderStyle = BorderStyle.Fixed3D;
            this.browsepanel1.Controls.Add(this.browselabel);
            this.browsepanel1.Controls.Add(this.tracer);
            this.browsepanel1.Location = new System.Drawing.Point(0, 0);
            this.browsepanel1.Name = "browsepanel1";
            this.browsepanel1.Size = new System.Drawing.Size(593, 48);
            this.browsepanel1.TabIndex = 0;
            // 
            // browselabel
            // 
            this.browselabel.AutoSize = true;
            this.browselabel.Location = new System.Drawing.Point(10, 14);
            this.browselabel.Name = "browselabel";
            this.browselabel.Text = "Search";
            // 
            // tracer
            // 
            this.tracer.Location = new System.Drawing.Point(70, 11);
            this.tracer.Name = "tracer";
            this.tracer.Size = new System.Drawing.Size(200, 23);
            // 
            // Browsepanel
            // 
            this.Browsepanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Browsepanel.BorderStyle = BorderStyle.Fixed3D;
            this.Browsepanel.Location = new System.Drawing.Point(0, 330);
            this.Browsepanel.Name = "Browsepanel";
            this.Browsepanel.Size = new System.Drawing.Size(593, 66);
            // 
            // btnadd
            // 
            this.btnadd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnadd.Name = "btnadd";
            this.btnadd.Location = new System.Drawing.Point(40, 345);
            this.btnadd.Size = new System.Drawing.Size(75, 31);
            this.btnadd.TabIndex = 2;
            this.btnadd.Text = "&Add";
            // 
            // btndlt
            // 
            this.btndlt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btndlt.Name = "btndlt";
            this.btndlt.Location = new System.Drawing.Point(128, 345);
            this.btndlt.Size = new System.Drawing.Size(75, 31);
            this.btndlt.TabIndex = 3;
            this.btndlt.Text = "&Delete";
            // 
            // btnmodi
            // 
            this.btnmodi.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnmodi.Name = "btnmodi";
            this.btnmodi.Location = new System.Drawing.Point(223, 345);
            this.btnmodi.Size = new System.Drawing.Size(75, 31);
            this.btnmodi.TabIndex = 4;
            this.btnmodi.Text = "&Modify";
            // 
            // btnview
            // 
            this.btnview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnview.Name = "btnview";
            this.btnview.Location = new System.Drawing.Point(318, 345);
            this.btnview.Size = new System.Drawing.Size(75, 31);
            this.btnview.TabIndex = 5;
            this.btnview.Text = "&View";
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BtnCancel.DialogResult = DialogResult.Cancel;
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Location = new System.Drawing.Point(413, 345);
            this.BtnCancel.Size = new System.Drawing.Size(75, 31);
            this.BtnCancel.TabIndex = 6;
            this.BtnCancel.Text = "&Cancel";
            this.BtnCancel.Click += new EventHandler(this.BtnCancel_Click);
            // 
            // Browse
            // 
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(593, 396);
            this.Controls.Add(this.browsepanel1);
            this.Controls.Add(this.btnadd);
            this.Controls.Add(this.btndlt);
            this.Controls.Add(this.btnmodi);
            this.Controls.Add(this.btnview);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.Browsepanel);
            this.Name = "Browse";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Browse";
            this.browsepanel1.ResumeLayout(false);
            this.browsepanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

// BrowseWithGrid names this namespace in a using line; none of its types is used.
namespace Acme.Windows.DataGridViewColumnHeaderEditor
{
}
