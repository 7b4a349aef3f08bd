using System;
using System.ComponentModel;

using System.Windows.Forms;
using System.Drawing;
using RenraVex.Validation;
using RenraVex;







namespace RalleTor
{
    public partial class Update : Form
    {
        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region setup entire form
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Update));
            this.btnsv = new System.Windows.Forms.Button();
            this.imageListUpdate = new System.Windows.Forms.ImageList(this.components);
            this.browsepanel1 = new System.Windows.Forms.Panel();
            this.browslabel = new System.Windows.Forms.Label();
            this.btncan = new System.Windows.Forms.Button();
            this.updatepanel = new System.Windows.Forms.Panel();
            this.browsepanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnsv
            // 
            this.btnsv.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnsv, "btnsv");
            this.btnsv.ImageList = this.imageListUpdate;
            this.btnsv.Name = "btnsv";
            this.btnsv.UseVisualStyleBackColor = true;
            this.btnsv.Click += new System.EventHandler(this.btnsv_Click);
            // 
            // imageListUpdate
            // 
            this.imageListUpdate.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListUpdate.ImageStream")));
            this.imageListUpdate.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListUpdate.Images.SetKeyName(0, "tick.png");
            this.imageListUpdate.Images.SetKeyName(1, "cross.png");
            this.imageListUpdate.Images.SetKeyName(2, "1682.ico");
            this.imageListUpdate.Images.SetKeyName(3, "SCHEMA.ICO");
            this.imageListUpdate.Images.SetKeyName(4, "1809.ico");
            this.imageListUpdate.Images.SetKeyName(5, "1810.ico");
            this.imageListUpdate.Images.SetKeyName(6, "Abok.ico");
            this.imageListUpdate.Images.SetKeyName(7, "1939.ico");
            this.imageListUpdate.Images.SetKeyName(8, "absmcross.ico");
            this.imageListUpdate.Images.SetKeyName(9, "1689.ico");
            this.imageListUpdate.Images.SetKeyName(10, "accept.ico");
            this.imageListUpdate.Images.SetKeyName(11, "Button-Close.ico");
            // 
            // browsepanel1
            // 
            resources.ApplyResources(this.browsepanel1, "browsepanel1");
            this.browsepanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.browsepanel1.Controls.Add(this.browslabel);
            this.browsepanel1.Name = "browsepanel1";
            // 
            // browslabel
            // 
            resources.ApplyResources(this.browslabel, "browslabel");
            this.browslabel.BackColor = System.Drawing.Color.Transparent;
            this.browslabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.browslabel.Name = "browslabel";
            // 
            // btncan
            // 
            this.btncan.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btncan, "btncan");
            this.btncan.ImageList = this.imageListUpdate;
            this.btncan.Name = "btncan";
            this.btncan.UseVisualStyleBackColor = true;
            this.btncan.Click += new System.EventHandler(this.btncan_Click);
            // 
            // updatepanel
            // 
            resources.ApplyResources(this.updatepanel, "updatepanel");
            this.updatepanel.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.updatepanel.Name = "updatepanel";
            // 
            // Update
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this.btncan;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnsv);
            this.Controls.Add(this.browsepanel1);
            this.Controls.Add(this.btncan);
            this.Controls.Add(this.updatepanel);
            this.MaximizeBox = false;
            this.Name = "Update";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.Update_Load);
            this.Shown += new System.EventHandler(this.Update_Shown);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.Update_Validating);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Update_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Update_KeyDown);
            this.browsepanel1.ResumeLayout(false);
            this.browsepanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        protected Button btnsv;
        protected Panel browsepanel1;

        protected Label browslabel;

        protected Button btncan;

        protected Panel updatepanel;
        protected System.Windows.Forms.ImageList imageListUpdate;








        #endregion
    }
}
