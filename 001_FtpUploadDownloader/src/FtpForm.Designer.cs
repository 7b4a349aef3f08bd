namespace FtpUploadDownloader
{
    partial class FtpForm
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
            this.labelServerIp = new System.Windows.Forms.Label();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelUsername = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelOperationPath = new System.Windows.Forms.Label();
            this.labelFile = new System.Windows.Forms.Label();
            this.labelTarget = new System.Windows.Forms.Label();
            this.textBoxServerIp = new System.Windows.Forms.TextBox();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxOperationPath = new System.Windows.Forms.TextBox();
            this.textBoxFile = new System.Windows.Forms.TextBox();
            this.textBoxTarget = new System.Windows.Forms.TextBox();
            this.checkBoxUseSSL = new System.Windows.Forms.CheckBox();
            this.checkBoxUseCredentials = new System.Windows.Forms.CheckBox();
            this.buttonUpload = new System.Windows.Forms.Button();
            this.buttonUploadForImage = new System.Windows.Forms.Button();
            this.buttonDownload = new System.Windows.Forms.Button();
            this.buttonList = new System.Windows.Forms.Button();
            this.buttonSize = new System.Windows.Forms.Button();
            this.buttonMakeDir = new System.Windows.Forms.Button();
            this.buttonRename = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonCheckServer = new System.Windows.Forms.Button();
            this.textBoxResult = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelServerIp
            // 
            this.labelServerIp.AutoSize = true;
            this.labelServerIp.Location = new System.Drawing.Point(12, 15);
            this.labelServerIp.Name = "labelServerIp";
            this.labelServerIp.Size = new System.Drawing.Size(100, 13);
            this.labelServerIp.TabIndex = 0;
            this.labelServerIp.Text = "Server IP";
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(12, 41);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(100, 13);
            this.labelPort.TabIndex = 1;
            this.labelPort.Text = "Port";
            // 
            // labelUsername
            // 
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(12, 67);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(100, 13);
            this.labelUsername.TabIndex = 2;
            this.labelUsername.Text = "Username";
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(12, 93);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(100, 13);
            this.labelPassword.TabIndex = 3;
            this.labelPassword.Text = "Password";
            // 
            // labelOperationPath
            // 
            this.labelOperationPath.AutoSize = true;
            this.labelOperationPath.Location = new System.Drawing.Point(12, 119);
            this.labelOperationPath.Name = "labelOperationPath";
            this.labelOperationPath.Size = new System.Drawing.Size(100, 13);
            this.labelOperationPath.TabIndex = 4;
            this.labelOperationPath.Text = "Operation path";
            // 
            // labelFile
            // 
            this.labelFile.AutoSize = true;
            this.labelFile.Location = new System.Drawing.Point(12, 177);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size(100, 13);
            this.labelFile.TabIndex = 5;
            this.labelFile.Text = "File / folder";
            // 
            // labelTarget
            // 
            this.labelTarget.AutoSize = true;
            this.labelTarget.Location = new System.Drawing.Point(12, 203);
            this.labelTarget.Name = "labelTarget";
            this.labelTarget.Size = new System.Drawing.Size(100, 13);
            this.labelTarget.TabIndex = 6;
            this.labelTarget.Text = "Folder / new name";
            // 
            // textBoxServerIp
            // 
            this.textBoxServerIp.Location = new System.Drawing.Point(130, 12);
            this.textBoxServerIp.Name = "textBoxServerIp";
            this.textBoxServerIp.Size = new System.Drawing.Size(222, 20);
            this.textBoxServerIp.TabIndex = 7;
            // 
            // textBoxPort
            // 
            this.textBoxPort.Location = new System.Drawing.Point(130, 38);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(222, 20);
            this.textBoxPort.TabIndex = 8;
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(130, 64);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(222, 20);
            this.textBoxUsername.TabIndex = 9;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(130, 90);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(222, 20);
            this.textBoxPassword.TabIndex = 10;
            // 
            // textBoxOperationPath
            // 
            this.textBoxOperationPath.Location = new System.Drawing.Point(130, 116);
            this.textBoxOperationPath.Name = "textBoxOperationPath";
            this.textBoxOperationPath.Size = new System.Drawing.Size(222, 20);
            this.textBoxOperationPath.TabIndex = 11;
            // 
            // textBoxFile
            // 
            this.textBoxFile.Location = new System.Drawing.Point(130, 174);
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.Size = new System.Drawing.Size(222, 20);
            this.textBoxFile.TabIndex = 12;
            // 
            // textBoxTarget
            // 
            this.textBoxTarget.Location = new System.Drawing.Point(130, 200);
            this.textBoxTarget.Name = "textBoxTarget";
            this.textBoxTarget.Size = new System.Drawing.Size(222, 20);
            this.textBoxTarget.TabIndex = 13;
            // 
            // checkBoxUseSSL
            // 
            this.checkBoxUseSSL.AutoSize = true;
            this.checkBoxUseSSL.Location = new System.Drawing.Point(130, 144);
            this.checkBoxUseSSL.Name = "checkBoxUseSSL";
            this.checkBoxUseSSL.Size = new System.Drawing.Size(100, 17);
            this.checkBoxUseSSL.TabIndex = 14;
            this.checkBoxUseSSL.Text = "Use SSL";
            this.checkBoxUseSSL.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseCredentials
            // 
            this.checkBoxUseCredentials.AutoSize = true;
            this.checkBoxUseCredentials.Location = new System.Drawing.Point(230, 144);
            this.checkBoxUseCredentials.Name = "checkBoxUseCredentials";
            this.checkBoxUseCredentials.Size = new System.Drawing.Size(100, 17);
            this.checkBoxUseCredentials.TabIndex = 15;
            this.checkBoxUseCredentials.Text = "Use credentials";
            this.checkBoxUseCredentials.UseVisualStyleBackColor = true;
            // 
            // buttonUpload
            // 
            this.buttonUpload.Location = new System.Drawing.Point(12, 232);
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new System.Drawing.Size(110, 25);
            this.buttonUpload.TabIndex = 16;
            this.buttonUpload.Text = "Upload";
            this.buttonUpload.UseVisualStyleBackColor = true;
            this.buttonUpload.Click += new System.EventHandler(this.buttonUpload_Click);
            // 
            // buttonUploadForImage
            // 
            this.buttonUploadForImage.Location = new System.Drawing.Point(127, 232);
            this.buttonUploadForImage.Name = "buttonUploadForImage";
            this.buttonUploadForImage.Size = new System.Drawing.Size(110, 25);
            this.buttonUploadForImage.TabIndex = 17;
            this.buttonUploadForImage.Text = "Upload for image";
            this.buttonUploadForImage.UseVisualStyleBackColor = true;
            this.buttonUploadForImage.Click += new System.EventHandler(this.buttonUploadForImage_Click);
            // 
            // buttonDownload
            // 
            this.buttonDownload.Location = new System.Drawing.Point(242, 232);
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Size = new System.Drawing.Size(110, 25);
            this.buttonDownload.TabIndex = 18;
            this.buttonDownload.Text = "Download";
            this.buttonDownload.UseVisualStyleBackColor = true;
            this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
            // 
            // buttonList
            // 
            this.buttonList.Location = new System.Drawing.Point(12, 262);
            this.buttonList.Name = "buttonList";
            this.buttonList.Size = new System.Drawing.Size(110, 25);
            this.buttonList.TabIndex = 19;
            this.buttonList.Text = "List files";
            this.buttonList.UseVisualStyleBackColor = true;
            this.buttonList.Click += new System.EventHandler(this.buttonList_Click);
            // 
            // buttonSize
            // 
            this.buttonSize.Location = new System.Drawing.Point(127, 262);
            this.buttonSize.Name = "buttonSize";
            this.buttonSize.Size = new System.Drawing.Size(110, 25);
            this.buttonSize.TabIndex = 20;
            this.buttonSize.Text = "File size";
            this.buttonSize.UseVisualStyleBackColor = true;
            this.buttonSize.Click += new System.EventHandler(this.buttonSize_Click);
            // 
            // buttonMakeDir
            // 
            this.buttonMakeDir.Location = new System.Drawing.Point(242, 262);
            this.buttonMakeDir.Name = "buttonMakeDir";
            this.buttonMakeDir.Size = new System.Drawing.Size(110, 25);
            this.buttonMakeDir.TabIndex = 21;
            this.buttonMakeDir.Text = "Make dir";
            this.buttonMakeDir.UseVisualStyleBackColor = true;
            this.buttonMakeDir.Click += new System.EventHandler(this.buttonMakeDir_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.Location = new System.Drawing.Point(12, 292);
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Size = new System.Drawing.Size(110, 25);
            this.buttonRename.TabIndex = 22;
            this.buttonRename.Text = "Rename";
            this.buttonRename.UseVisualStyleBackColor = true;
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(127, 292);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(110, 25);
            this.buttonDelete.TabIndex = 23;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonCheckServer
            // 
            this.buttonCheckServer.Location = new System.Drawing.Point(242, 292);
            this.buttonCheckServer.Name = "buttonCheckServer";
            this.buttonCheckServer.Size = new System.Drawing.Size(110, 25);
            this.buttonCheckServer.TabIndex = 24;
            this.buttonCheckServer.Text = "Check server";
            this.buttonCheckServer.UseVisualStyleBackColor = true;
            this.buttonCheckServer.Click += new System.EventHandler(this.buttonCheckServer_Click);
            // 
            // textBoxResult
            // 
            this.textBoxResult.Location = new System.Drawing.Point(12, 326);
            this.textBoxResult.Multiline = true;
            this.textBoxResult.Name = "textBoxResult";
            this.textBoxResult.ReadOnly = true;
            this.textBoxResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxResult.Size = new System.Drawing.Size(340, 150);
            this.textBoxResult.TabIndex = 25;
            // 
            // FtpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 488);
            this.Controls.Add(this.textBoxResult);
            this.Controls.Add(this.buttonCheckServer);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonRename);
            this.Controls.Add(this.buttonMakeDir);
            this.Controls.Add(this.buttonSize);
            this.Controls.Add(this.buttonList);
            this.Controls.Add(this.buttonDownload);
            this.Controls.Add(this.buttonUploadForImage);
            this.Controls.Add(this.buttonUpload);
            this.Controls.Add(this.checkBoxUseCredentials);
            this.Controls.Add(this.checkBoxUseSSL);
            this.Controls.Add(this.textBoxTarget);
            this.Controls.Add(this.textBoxFile);
            this.Controls.Add(this.textBoxOperationPath);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.textBoxServerIp);
            this.Controls.Add(this.labelTarget);
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.labelOperationPath);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.labelUsername);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.labelServerIp);
            this.Name = "FtpForm";
            this.Text = "FTP Upload / Download";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelServerIp;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelOperationPath;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.Label labelTarget;
        private System.Windows.Forms.TextBox textBoxServerIp;
        private System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.TextBox textBoxOperationPath;
        private System.Windows.Forms.TextBox textBoxFile;
        private System.Windows.Forms.TextBox textBoxTarget;
        private System.Windows.Forms.CheckBox checkBoxUseSSL;
        private System.Windows.Forms.CheckBox checkBoxUseCredentials;
        private System.Windows.Forms.Button buttonUpload;
        private System.Windows.Forms.Button buttonUploadForImage;
        private System.Windows.Forms.Button buttonDownload;
        private System.Windows.Forms.Button buttonList;
        private System.Windows.Forms.Button buttonSize;
        private System.Windows.Forms.Button buttonMakeDir;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonCheckServer;
        private System.Windows.Forms.TextBox textBoxResult;
    }
}
