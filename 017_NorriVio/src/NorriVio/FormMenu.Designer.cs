namespace NorriVio
{
    partial class FormMenu
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.RFIDIRIS = new System.Windows.Forms.Button();
            this.ButtonFtp = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(50, 81);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(199, 25);
            this.button1.TabIndex = 0;
            this.button1.Text = "O Locker";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(50, 140);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(199, 25);
            this.button2.TabIndex = 1;
            this.button2.Text = "TagIt";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // RFIDIRIS
            // 
            this.RFIDIRIS.Location = new System.Drawing.Point(50, 187);
            this.RFIDIRIS.Name = "RFIDIRIS";
            this.RFIDIRIS.Size = new System.Drawing.Size(199, 25);
            this.RFIDIRIS.TabIndex = 2;
            this.RFIDIRIS.Text = "Irys";
            this.RFIDIRIS.UseVisualStyleBackColor = true;
            this.RFIDIRIS.Click += new System.EventHandler(this.RFIDIRIS_Click);
            // 
            // ButtonFtp
            // 
            this.ButtonFtp.Location = new System.Drawing.Point(50, 220);
            this.ButtonFtp.Name = "ButtonFtp";
            this.ButtonFtp.Size = new System.Drawing.Size(199, 25);
            this.ButtonFtp.TabIndex = 3;
            this.ButtonFtp.Text = "FTP";
            this.ButtonFtp.UseVisualStyleBackColor = true;
            this.ButtonFtp.Click += new System.EventHandler(this.ButtonFtp_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(50, 41);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(199, 25);
            this.button3.TabIndex = 4;
            this.button3.Text = "Kataria";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(102, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "For API Testing";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // FormMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 300);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.ButtonFtp);
            this.Controls.Add(this.RFIDIRIS);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Name = "FormMenu";
            this.Text = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button RFIDIRIS;
        private System.Windows.Forms.Button ButtonFtp;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Label label1;
    }
}
