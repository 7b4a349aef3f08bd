/*
 * Declares the contract for an FTP client. It holds the server address, port, credentials, working
 * path, and SSL and credential flags, plus operations to download, upload, list, size, delete,
 * create directories and rename files.
 */
namespace FtpUploadDownloader
{
    interface IStartFtpUploaderDownloader
    {
        string FtpServerIp { get; set; }
        string Port { get; set; }
        string FtpServerUsername { get; set; }
        string FtpServerPassword { get; set; }
        string OperationPath { get; set; }
        bool UseSSL { get; set; }
        bool UseCredentials { get; set; }

        void DownloadFile(string SourceFile, string DestinationDirectory);
        void UploadFile(string SourceFile); // upload function
        int UploadFileForImage(string SourceFile, string foldername);
        string[] GetFileList();
        string[] GetFilesDetailList();
        long GetFileSize(string Filename);
        void DeleteFile(string Filename);
        void MakeDir(string dirname);
        void RenameFile(string currentFilename, string newFilename);
        bool CheckProperties();

    }


}
