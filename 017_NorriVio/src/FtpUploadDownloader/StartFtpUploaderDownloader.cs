using System.Windows.Forms;

namespace FtpUploadDownloader
{
    /// <summary>
    /// Thin front over FtpOperations: every property reads and writes a static member of
    /// FtpOperations, so all instances of this class share one set of settings.
    /// </summary>
    public class StartFtpUploaderDownloader
    {
        /// <summary>
        /// This will define weather nConnect.dll is a ActiveX dll or not
        /// </summary>
        public int IsOLERegistered
        {
            get
            {
                return FtpOperations.IsOLERegistered;
            }
            set
            {
                FtpOperations.IsOLERegistered = value;
            }
        }
        /// <summary>
        /// This will get or set ftp server IP
        /// </summary>
        public string FtpServerIp
        {
            get
            {
                return FtpOperations.FtpServerIp;
            }
            set
            {
                FtpOperations.FtpServerIp = value;
            }
        }
        /// <summary>
        /// This will get or set username for Ftp authentication
        /// </summary>
        public string FtpServerUsername
        {
            get
            {
                return FtpOperations.FtpServerUsername;
            }
            set
            {
                FtpOperations.FtpServerUsername = value;
            }
        }
        /// <summary>
        /// This will get or set password for Ftp authentication
        /// </summary>
        public string FtpServerPassword
        {
            get
            {
                return FtpOperations.FtpServerPassword;
            }
            set
            {
                FtpOperations.FtpServerPassword = value;
            }
        }
        /// <summary>
        /// This will get or set value for using SSL for FtpRequest
        /// </summary>
        public bool UseSSL
        {
            get
            {
                return FtpOperations.UseSSL;
            }
            set
            {
                FtpOperations.UseSSL = value;
            }
        }
        /// <summary>
        /// This will get or set value for using credential files for FtpRequest
        /// </summary>
        public bool UseCredentials
        {
            get
            {
                return FtpOperations.UseCredentials;
            }
            set
            {
                FtpOperations.UseCredentials = value;
            }
        }
        /// <summary>
        /// This will get or set value for operation path of FtpRequest
        /// </summary>
        public string OperationPath
        {
            get
            {
                return FtpOperations.OperationPath;
            }
            set
            {
                FtpOperations.OperationPath = value;
            }
        }
        /// <summary>
        /// This will get or set port for request
        /// </summary>
        public string Port
        {
            get
            {
                return FtpOperations.Port;
            }
            set
            {
                FtpOperations.Port = value;
            }
        }
        /// <summary>
        /// Because the settings are shared, constructing another instance resets what any earlier
        /// instance had set.
        /// </summary>
        public StartFtpUploaderDownloader()
        {
            IsOLERegistered = 1;
            FtpServerIp = "";
            FtpServerPassword = "";
            FtpServerUsername = "";
            OperationPath = "";
            // 21 is the standard FTP control port. It is kept as a string and is never checked to
            // be numeric.
            Port = "21";
            UseCredentials = false;
            UseSSL = false;
        }

        /// <summary>
        /// This method will upload file on given source path into the given folder
        /// </summary>
        /// <param name="SourceFile">Source path can include only file name or can include full path</param>
        /// <param name="foldername">Folder where the file will be copied</param>
        /// <returns></returns>
        public int UploadFileForImageold(string SourceFile, string foldername)
        {
            if (CheckProperties())
            {
                // Any non-zero result from FtpOperations is reported as 1. For example, a result
                // of 2 becomes 1, so callers only see 0 for success and 1 for failure or
                // incomplete settings.
                if (FtpOperations.UploadFileForImage(SourceFile, foldername) == 0)
                {
                    return 0;
                }
                else
                { return 1; }
            }
            else
            {
                return 1;
            }
        }
        public int UploadFileForImage(string SourceFile, string foldername)
        {
            if (CheckProperties())
            {
                // Same mapping as UploadFileForImageold: 0 means success, and every other outcome,
                // including failed settings, gives 1.
                if (FtpOperations.UploadFileForImage(SourceFile, foldername) == 0)
                {
                    return 0;
                }
                else
                { return 1; }
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// This method will upload file on given source path, don't try to copy it to .net application of .net website root or in app_code folder
        /// </summary>
        /// <param name="SourceFile">Source path can include only file name or can include full path</param>
        /// <returns></returns>
        public bool UploadFile(string SourceFile)
        {
            if (CheckProperties())
            {
                // False covers both a failed upload and incomplete settings. After a settings
                // failure, the user has already seen a message box.
                if (FtpOperations.UploadFile(SourceFile))
                {
                    return true;
                }
                else
                { return false; }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// This method will download file on given source path and copy to destination directory
        /// </summary>
        /// <param name="SourceFile">Source path can include only file name or can include full path</param>
        /// <param name="DestinationDirectory">Destination directory is where will the file be copied</param>
        /// <returns></returns>
        public bool DownloadFile(string SourceFile, string DestinationDirectory)
        {
            if (CheckProperties())
            {
                if (FtpOperations.DownloadFile(SourceFile, DestinationDirectory))
                {
                    return true;
                }
                else
                { return false; }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// This method will start new task to collect new and updated files
        /// </summary>
        /// <param name="ShowDetails">Show messages for all undergoing actions</param>
        /// <returns></returns>
        public int CollectFiles(bool ShowDetails)
        {
            // Stays 0 when settings are incomplete, so that case cannot be told apart from finding
            // no files.
            int nooffiles = 0;
            if (CheckProperties())
            {
                nooffiles = FtpOperations.CollectFiles(ShowDetails);
            }
            return nooffiles;
        }
        public bool MakeDirNew(string dirname)
        {
            if (CheckProperties())
            {
                // False here means either the folder was not made or settings were incomplete.
                if (FtpOperations.MakeDirNew(dirname))
                {
                    return true;
                }
                else
                { return false; }
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// This method will make dir on ftp server
        /// </summary>
        /// <param name="dirname">give full dir path</param>
        /// <returns></returns>
        public bool MakeDir(string dirname)
        {
            if (CheckProperties())
            {
                if (FtpOperations.MakeDir(dirname))
                {
                    return true;
                }
                else
                { return false; }
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// This method will Rename file on ftp server
        /// </summary>
        /// <param name="currentFilename">give full file path</param>
        /// <param name="newFilename">give full file path</param> 
        /// <returns></returns>
        public bool RenameFile(string currentFilename, string newFilename)
        {
            if (CheckProperties())
            {
                // Both names are passed through unchanged. False covers a failed rename as well as
                // incomplete settings.
                if (FtpOperations.RenameFile(currentFilename, newFilename))
                {
                    return true;
                }
                else
                { return false; }
            }
            else
            {
                return false;
            }
        }
        public bool RenameFilenew(string currentFilename, string newFilename)
        {
            if (CheckProperties())
            {
                if (FtpOperations.RenameFilenew(currentFilename, newFilename))
                {
                    return true;
                }
                else
                { return false; }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// This method will delete file on ftp server
        /// </summary>
        /// <param name="Filename">provide file with its path</param>
        /// <returns>If ok returns true</returns> 
        public bool DeleteFile(string Filename)
        {
            if (CheckProperties())
            {
                // False covers a failed delete as well as incomplete settings.
                if (FtpOperations.DeleteFile(Filename))
                {
                    return true;
                }
                else
                { return false; }
            }
            else
            {
                return false;
            }
        }
        public bool DeleteFileold(string Filename)
        {
            if (CheckProperties())
            {
                if (FtpOperations.DeleteFileold(Filename))
                {
                    return true;
                }
                else
                { return false; }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// This method will get filesize of given file name
        /// </summary>
        /// <param name="Filename">provide file with its path</param>
        /// <returns>will return 0 if settings are not complete</returns> 
        public long GetFileSize(string Filename)
        {
            if (CheckProperties())
            {
                // When settings are incomplete this returns 0, the same value as an empty file.
                return FtpOperations.GetFileSize(Filename);
            }
            else
            {
                return 0;
            }
        }
        public long GetFileSizeold(string Filename)
        {
            if (CheckProperties())
            {
                // Makes the same FtpOperations.GetFileSize call as GetFileSize, with the same 0 on
                // incomplete settings.
                return FtpOperations.GetFileSize(Filename);
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// This method will collect newly updated list of files
        /// </summary>
        /// <returns>Returns null if settings are not complete</returns> 
        public string[] GetFilesDetailList()
        {
            // Stays null when settings are incomplete. Callers must check for null before using
            // the array.
            string[] filedetails = null;
            if (CheckProperties())
            {
                filedetails = FtpOperations.GetFilesDetailList();
            }
            return filedetails;
        }
        /// <summary>
        /// This method will return filename for given index
        /// </summary>
        /// <param name="indexoffile">enter index of file in the list</param>
        /// <param name="IfOnlyNewlyUploaded">If true index will be of the newly uploaded files, and if 
        /// false index will be of changed or newly uploaded file</param>
        /// <returns></returns>
        public string GetFileNameAtIndex(int indexoffile, bool IfOnlyNewlyUploaded)
        {
            // Returns an empty string when settings are incomplete. The index is passed through
            // unchecked, so its range is up to FtpOperations.
            string filename = "";
            if (CheckProperties())
            {
                filename = FtpOperations.GetFileNameAtIndex(indexoffile, IfOnlyNewlyUploaded);
            }
            return filename;
        }
        /// <summary>
        /// This method will collect newly updated list of files
        /// </summary>
        /// <returns>Returns no of file count</returns>
        public int GetNewandUpdatedFiles()
        {
            // Stays 0 when settings are incomplete, the same value as no new or changed files.
            int filecount = 0;
            if (CheckProperties())
            {
                filecount = FtpOperations.GetNewandUpdatedFiles();
            }
            return filecount;
        }

        /// <summary>
        /// This method will check whether the given credentials and settings are correct
        /// </summary>
        /// <returns>will return true if ok</returns>
        public bool CheckServerAvailable()
        {
            // This does not call CheckProperties, so incomplete settings show no message here.
            // What it returns then depends on FtpOperations alone.
            if (FtpOperations.CheckServerAvailable())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Reports only the first missing setting, in a message box, and returns false. A null and
        /// an empty string both count as missing. This shows UI, so callers get a modal prompt
        /// rather than an exception.
        /// </summary>
        public bool CheckProperties()
        {
            // The server address is required in every mode.
            if ((FtpServerIp == null) || (FtpServerIp == ""))
            {
                MessageBox.Show("Please set Ftp server Ip address.");
                return false;
            }
            // With credentials on, only the username and then the password are required.
            // OperationPath and Port are not checked in this branch.
            if (UseCredentials)
            {
                if ((FtpServerUsername == null) || (FtpServerUsername == ""))
                {
                    MessageBox.Show("Please set username for Ftp server.");
                    return false;
                }
                else if ((FtpServerPassword == null) || (FtpServerPassword == ""))
                {
                    MessageBox.Show("Please set Ftp server password.");
                    return false;
                }
            }
            else
            {
                // With credentials off, OperationPath and then Port are required. An empty login
                // passes in this mode.
                if ((OperationPath == null) || (OperationPath == ""))
                {
                    MessageBox.Show("Please set Ftp operation path.");
                    return false;
                }
                else if ((Port == null) || (Port == ""))
                {
                    MessageBox.Show("Please set Ftp port.");
                    return false;
                }
            }
            return true;
        }
    }
}
