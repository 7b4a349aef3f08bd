namespace GarvaBex
{
    partial class TagitDevices
    {
        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            // 
            // GarrivelUC1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GarrivelUC1";
            this.Size = new System.Drawing.Size(10, 10);
            this.Load += new System.EventHandler(this.GarrivelUC1_Load);
            this.ResumeLayout(false);
        }
    }
}
