using System;
using System.Windows.Forms;

namespace FtpUploadDownloader
{
    /// <summary>
    /// Window over StartFtpUploaderDownloader: the settings are taken from the fields before each
    /// operation, and the box shows what the operation returned and FtpOperations.AppMessage.
    /// </summary>
    public partial class FtpForm : Form
    {
        readonly StartFtpUploaderDownloader ftp = new StartFtpUploaderDownloader();

        /// <summary>
        /// The fields start from the values the ftp object already holds, so the first operation
        /// sends those unless they are edited.
        /// </summary>
        public FtpForm()
        {
            InitializeComponent();
            textBoxServerIp.Text = ftp.FtpServerIp;
            textBoxPort.Text = ftp.Port;
            textBoxUsername.Text = ftp.FtpServerUsername;
            textBoxPassword.Text = ftp.FtpServerPassword;
            textBoxOperationPath.Text = ftp.OperationPath;
            checkBoxUseSSL.Checked = ftp.UseSSL;
            checkBoxUseCredentials.Checked = ftp.UseCredentials;
        }

        /// <summary>
        /// Runs on the UI thread, so the window does not respond until the operation returns. Every
        /// field is copied into ftp first, so edits count without any save step.
        /// </summary>
        private void Run(Func<object> operation)
        {
            ftp.FtpServerIp = textBoxServerIp.Text;
            ftp.Port = textBoxPort.Text;
            ftp.FtpServerUsername = textBoxUsername.Text;
            ftp.FtpServerPassword = textBoxPassword.Text;
            ftp.OperationPath = textBoxOperationPath.Text;
            ftp.UseSSL = checkBoxUseSSL.Checked;
            ftp.UseCredentials = checkBoxUseCredentials.Checked;
            // AppMessage is static and is cleared before the call, so the box shows only what this
            // operation set.
            FtpOperations.AppMessage = "";
            object result = operation();
            textBoxResult.Text = "Return: " + result + Environment.NewLine + "AppMessage: " + FtpOperations.AppMessage;
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            Run(() => ftp.UploadFile(textBoxFile.Text));
        }

        private void buttonUploadForImage_Click(object sender, EventArgs e)
        {
            Run(() => ftp.UploadFileForImage(textBoxFile.Text, textBoxTarget.Text));
        }

        private void buttonDownload_Click(object sender, EventArgs e)
        {
            Run(() => ftp.DownloadFile(textBoxFile.Text, textBoxTarget.Text));
        }

        private void buttonList_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                // The same flag goes to CollectFiles and GetFileNameAtIndex. With two names the
                // box shows "2", then each name on its own line.
                int count = ftp.CollectFiles(false);
                string names = "";
                for (int i = 0; i < count; i++)
                    names += Environment.NewLine + ftp.GetFileNameAtIndex(i, false);
                return count + names;
            });
        }

        private void buttonSize_Click(object sender, EventArgs e)
        {
            Run(() => ftp.GetFileSize(textBoxFile.Text));
        }

        private void buttonMakeDir_Click(object sender, EventArgs e)
        {
            Run(() => ftp.MakeDir(textBoxFile.Text));
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            Run(() => ftp.RenameFile(textBoxFile.Text, textBoxTarget.Text));
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            Run(() => ftp.DeleteFile(textBoxFile.Text));
        }

        private void buttonCheckServer_Click(object sender, EventArgs e)
        {
            Run(() => ftp.CheckServerAvailable());
        }
    }
}
