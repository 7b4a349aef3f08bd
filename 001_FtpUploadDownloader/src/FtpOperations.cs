/*
 * Uploads, downloads, renames, deletes, sizes and lists files under one remote FTP folder, and
 * finds which names have appeared since the last listing. Every operation reads the static
 * connection settings and builds a fresh FtpWebRequest into the shared FtpRequest field. It then
 * sets the process-wide certificate callback and reports failure with a message box and the
 * AppMessage text. Listing data flows from GetFileList through CollectFiles into AllFileslist;
 * GetNewandUpdatedFiles compares that list with the OldFileslist baseline to fill NewFileslist.
 * GetFileNameAtIndex reads from either list, so a collection call must come before any indexing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.IO;

namespace FtpUploadDownloader
{
    /// <summary>
    /// All settings and listing state live in static members, so every caller in the process shares
    /// one configuration and one set of listings; only getInfo and its buffer belong to an
    /// instance.
    /// </summary>
    class FtpOperations
    {
        /// <summary>
        /// Holds the request built by the most recent operation; each method overwrites it before
        /// use, so it is meaningful only inside the call that created it.
        /// </summary>
        static FtpWebRequest FtpRequest = null;
        /// <summary>
        /// Baseline of names from the previous GetNewandUpdatedFiles run; it starts empty, which is
        /// why the first run reports nothing and only records the baseline.
        /// </summary>
        static List<string> OldFileslist = new List<string>();
        /// <summary>
        /// Names that the latest GetNewandUpdatedFiles run found missing from the baseline;
        /// GetFileNameAtIndex reads it when isonlynew is true.
        /// </summary>
        static List<string> NewFileslist = new List<string>();
        /// <summary>
        /// Set by GetFileList: false once a listing response has arrived, true when listing threw;
        /// CheckServerAvailable reads it right after that call.
        /// </summary>
        static bool Isexceptioncatched = false;

        public static string FtpServerIp { get; set; }
        public static string FtpServerUsername { get; set; }
        public static string FtpServerPassword { get; set; }
        /// <summary>
        /// UseSSL is copied into EnableSsl on every request; UseCredentials decides whether a
        /// NetworkCredential built from the username and password is attached at all.
        /// </summary>
        public static bool UseSSL { get; set; }
        public static bool UseCredentials { get; set; }
        public static string OperationPath { get; set; }
        public static string Port { get; set; }
        public static int IsOLERegistered { get; set; }
        /// <summary>
        /// Text of the most recent error, written next to each message box; successful calls do not
        /// clear it, so it can still hold the text of an earlier failure.
        /// </summary>
        public static string AppMessage { get; set; }
        /// <summary>
        /// The last listing stored by CollectFiles; it is null before the first collection and
        /// after a collection whose listing failed.
        /// </summary>
        static string[] AllFileslist { get; set; }


        /// <summary>
        /// Method for uploading the file on FTP server into the given folder
        /// </summary>
        /// <param name="SourceFile">Local path for the file which needs to uploaded on ftp server</param>
        /// <param name="foldername">Folder on the ftp server which is created and receives the file</param>
        /// <returns>0 on success else 1</returns>
        public static int UploadFileForImage(string SourceFile, string foldername)
        {
            // Both the local path and the folder must be non-empty or nothing is sent and 1 is
            // returned; the else message names only SourceFile, even when the folder is the empty
            // one.
            if (SourceFile != null && SourceFile != "" && SourceFile.Length > 0 && foldername != null && foldername != "")
            {
                // The folder is created first so the STOR below has a parent directory; its result
                // is not checked, so when MakeDir fails it shows its own message and the upload is
                // still attempted.
                MakeDir(foldername);
                FileInfo fileInfo = new FileInfo(SourceFile);

                // Keeps the text after the last backslash as the remote name: C:\img\a.png becomes
                // a.png, and a path with no backslash is used whole, because LastIndexOf returns
                // -1 and -1 + 1 is 0.
                string DestinationFile = SourceFile.Substring(SourceFile.LastIndexOf('\\') + 1);
                // The remote target is OperationPath/foldername/filename, one level deeper than
                // the target of UploadFile.
                FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "/" + foldername + "/" + DestinationFile));
                
                if (UseCredentials)
                {
                    FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                } 
                FtpRequest.EnableSsl = UseSSL;
                FtpRequest.KeepAlive = false;
                FtpRequest.Method = "STOR";
                FtpRequest.UseBinary = true;
               
                try
                {
                    // FileInfo.Length throws when the file does not exist, so a missing source is
                    // caught here and returns 1 before any local or remote stream is opened.
                    FtpRequest.ContentLength = fileInfo.Length; 
                }
                catch (Exception lex)
                {
                    MessageBox.Show("1.00 Error while getting file :" + lex.Message);
                    AppMessage = "1.001 Error while getting file :" + lex.Message;
                    return 1;
                }

                // Replaces the process-wide callback used by all later SSL connections; it accepts
                // a server certificate only when no policy errors were found.
                ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain X509Chain, SslPolicyErrors sslpolicyerrors) { return sslpolicyerrors == SslPolicyErrors.None; };
                int BufferSize = 4096;
                byte[] Buffer = new byte[BufferSize];
                int ByteRead;
                FileStream SourceFileStream = fileInfo.OpenRead();
                Stream DestinationStream;

                try
                {
                    DestinationStream = FtpRequest.GetRequestStream();
                    // Copies in 4096-byte chunks until Read returns 0; a 10000-byte file takes
                    // three writes, of 4096, 4096 and 1808 bytes.
                    ByteRead = SourceFileStream.Read(Buffer, 0, BufferSize);
                    while (ByteRead != 0)
                    {
                        DestinationStream.Write(Buffer, 0, ByteRead);
                        ByteRead = SourceFileStream.Read(Buffer, 0, BufferSize);
                    }
                    // Closing the request stream completes the STOR transfer; GetResponse is never
                    // called, so the server's final reply is not inspected.
                    DestinationStream.Close();
                    SourceFileStream.Close();
                    
                    return 0;
                }
                catch (Exception ex)
                {
                    // Failures while opening the request stream or while copying land here and
                    // give 1; failures before that point are handled by the earlier checks.
                    MessageBox.Show("Error while uploading file: " + ex.Message, "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while uploading file: " + ex.Message;
                    return 1;
                }
            }
            else
            {
                MessageBox.Show("SourceFile path should be non-empty.", "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "SourceFile path should be non-empty.";
                return 1;
            }
        }
        
        /// <summary>
        /// Method for uploading the file on FTP server
        /// </summary>
        /// <param name="SourceFile">Local path for the file which needs to uploaded on ftp server</param>
        /// <returns>True on success else False</returns>
        public static bool UploadFile(string SourceFile)
        {
            // Same flow as UploadFileForImage, but the file goes straight into OperationPath, no
            // folder is created, and the result is a bool instead of 0 or 1.
            if (SourceFile != null && SourceFile != "" && SourceFile.Length > 0)
            {
                FileInfo fileInfo = new FileInfo(SourceFile);

                string DestinationFile = SourceFile.Substring(SourceFile.LastIndexOf('\\') + 1);
                FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "/" + DestinationFile));
                
                if (UseCredentials)
                {
                    FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                }
                FtpRequest.EnableSsl = UseSSL;
                // Unlike the other operations, KeepAlive is true here, so the control connection
                // may stay open for reuse after the upload.
                FtpRequest.KeepAlive = true;
                FtpRequest.Method = "STOR";
                FtpRequest.UseBinary = true;

                try
                {
                    FtpRequest.ContentLength = fileInfo.Length;                   
                }
                catch (Exception lex)
                {
                    MessageBox.Show("2.000 Error while getting file :" + lex.Message);
                    AppMessage = "2.001 Error while getting file :" + lex.Message;
                    return false;
                }

                ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain X509Chain, SslPolicyErrors sslpolicyerrors) { return sslpolicyerrors == SslPolicyErrors.None; };
                int BufferSize = 4096;
                byte[] Buffer = new byte[BufferSize];
                // The 5000 ms timeout applies to GetRequestStream below; the other operations keep
                // the default timeout.
                FtpRequest.Timeout = 5000;
                int ByteRead;
                FileStream SourceFileStream = fileInfo.OpenRead();
                Stream DestinationStream;

                try
                {
                    DestinationStream = FtpRequest.GetRequestStream();
                    ByteRead = SourceFileStream.Read(Buffer, 0, BufferSize);
                    while (ByteRead != 0)
                    {
                        DestinationStream.Write(Buffer, 0, ByteRead);
                        ByteRead = SourceFileStream.Read(Buffer, 0, BufferSize);
                    }
                    DestinationStream.Close();
                    SourceFileStream.Close();
                    
                    return true;
                }
                catch (Exception ex)
                {
                    // The local file is closed before the failure is reported, so it is not held
                    // open once this method returns false.
                    SourceFileStream.Close();
                    MessageBox.Show("Error while uploading file: " + ex.Message, "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while uploading file: " + ex.Message;
                    return false;
                }
            }
            else
            {
                MessageBox.Show("SourceFile path should be non-empty.", "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "SourceFile path should be non-empty.";
                return false;
            }
        }
        

      
        
        /// <summary>
        /// Method for downloading the file from FTP server
        /// </summary>
        /// <param name="SourceFile">Name of the file on the ftp server which needs to be downloaded</param>
        /// <param name="DestinationDirectory">Local directory which receives the file</param>
        /// <returns>True on success else False</returns>
        public static bool DownloadFile(string SourceFile, string DestinationDirectory)
        {
            // Both names must be non-empty; the else branch reports which one is missing, checking
            // SourceFile first.
            if (SourceFile != null && SourceFile != "" && DestinationDirectory != null && DestinationDirectory != "")
            {
                try
                {
                    // A missing local directory returns false without contacting the server.
                    if (System.IO.Directory.Exists(DestinationDirectory))
                    {
                        // The local path is DestinationDirectory\SourceFile, and the same
                        // SourceFile is appended to OperationPath for the remote URI, so it must
                        // be a plain name that is valid on both sides.
                        string DestinationPath = DestinationDirectory + @"\" + SourceFile;
                        // FileMode.Create creates or truncates the local file before the server is
                        // contacted, so a failed request leaves an empty or partial file at
                        // DestinationPath.
                        FileStream outputStream = new FileStream(DestinationPath, System.IO.FileMode.Create);
                        // Create FtpWebRequest object from the Uri provided

                        FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "/" + SourceFile));

                        FtpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                        FtpRequest.UseBinary = true;
                        FtpRequest.EnableSsl = UseSSL;
                        FtpRequest.KeepAlive = false;

                        ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain X509Chain, SslPolicyErrors sslpolicyerrors) { return sslpolicyerrors == SslPolicyErrors.None; };
                        if (UseCredentials)
                        {
                            // Provide the WebPermission Credintials                       
                            FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                        }

                        // GetResponse sends the download command and throws on an FTP error reply;
                        // the catch below turns that into false with a message.
                        FtpWebResponse fileResponse = (FtpWebResponse)FtpRequest.GetResponse();
                        Stream ftpStream = fileResponse.GetResponseStream();
                        long cl = fileResponse.ContentLength;
                        int bufferSize = 4096;
                        int readCount;
                        byte[] buffer = new byte[bufferSize];

                        // The same 4096-byte loop as the uploads; reading stops when Read returns
                        // 0 at the end of the data stream.
                        readCount = ftpStream.Read(buffer, 0, bufferSize);
                        while (readCount > 0)
                        {
                            outputStream.Write(buffer, 0, readCount);
                            readCount = ftpStream.Read(buffer, 0, bufferSize);
                        }

                        ftpStream.Close();
                        outputStream.Close();
                        fileResponse.Close();
                        return true;
                    }
                    else
                    {
                        MessageBox.Show("Destination directory not present.", "Error while downloading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        AppMessage = "Destination directory not present.";
                        return false;
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error while downloading file: " + ex.Message, "Error while downloading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while downloading file: " + ex.Message;
                    return false;
                }
            }
            else
            {
                if (SourceFile == null || SourceFile == "")
                {
                    MessageBox.Show("Sourcefile name should be non-empty.", "Error while downloading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Sourcefile name should be non-empty.";
                }
                else
                {
                    MessageBox.Show("Destination directory path should be non-empty.", "Error while downloading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Destination directory path should be non-empty.";
                }
                return false;
            }
        }


        /// <summary>
        /// Get list of files in ftp directory
        /// </summary>
        /// <returns>List of files with file names</returns>
        private static string[] GetFileList(bool showdetails,bool Isthrcheckconnection)
        {
            // Returns the listing of OperationPath one entry per line, or null when listing fails.
            // showdetails chooses bare names or full detail lines, and Isthrcheckconnection
            // suppresses the message box for connection checks.
            string[] downloadFiles;
            StringBuilder result = new StringBuilder();

            try
            {
                // Create FtpWebRequest object from the Uri provided           
                FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "//"));
                FtpRequest.UseBinary = true;
                FtpRequest.EnableSsl = UseSSL;
                FtpRequest.KeepAlive = false;

                if (UseCredentials)
                {
                    // Provide the WebPermission Credintials                       
                    FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                }

                ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain X509Chain, SslPolicyErrors sslpolicyerrors) { return sslpolicyerrors == SslPolicyErrors.None; };

                // Bare names let GetNewandUpdatedFiles compare entries directly; detail lines
                // carry extra columns around each name.
                if (!showdetails)
                {
                    //Get only file list
                    FtpRequest.Method = WebRequestMethods.Ftp.ListDirectory;
                }
                else
                {
                    //Get file details
                    FtpRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                }


                // Read the Response
                WebResponse response = FtpRequest.GetResponse();

                StreamReader reader = new StreamReader(response.GetResponseStream());

                //Read Each line till end
                string file = reader.ReadLine();
                // Cleared only after a response has arrived, while the catch sets it true, so
                // after each call the flag describes that call alone.
                Isexceptioncatched = false;
                while (file != null)
                {
                    result.Append(file);
                    result.Append("\r\n");
                    file = reader.ReadLine();
                }
                reader.Close();
                response.Close();

                // Lines are joined with \r\n and then split with RemoveEmptyEntries, which drops
                // blank lines: "a", "", "b" gives ["a","b"], and an empty listing gives an empty
                // array, not null.
                return result.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception ex)
            {
                // For a connection check the failure is reported only through the flag and
                // AppMessage, leaving CheckServerAvailable to show its own message.
                if (!Isthrcheckconnection)
                {
                    MessageBox.Show("Error while listing file: " + ex.Message, "Error while listing files.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                Isexceptioncatched = true;
                downloadFiles = null;
                AppMessage = "Error while listing file: " + ex.Message;
                return downloadFiles;
            }
        }

        /// <summary>
        /// Rename the file on server
        /// </summary>
        /// <returns>True on success else False</returns>
        public static bool RenameFile(string currentFilename, string newFilename)
        {
            // Both names must be non-empty; the else branch names the missing one, checking
            // currentFilename first.
            if (currentFilename != null && currentFilename != "" && newFilename != null && newFilename != "")
            {
                try
                {
                    FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "/" + currentFilename));
                    FtpRequest.Method = WebRequestMethods.Ftp.Rename;
                    // RenameTo is sent exactly as given; OperationPath is added only to the source
                    // name in the URI.
                    FtpRequest.RenameTo = newFilename;

                    if (UseCredentials)
                    {
                        // Provide the WebPermission Credintials                       
                        FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                    }

                    FtpRequest.EnableSsl = UseSSL;
                    FtpRequest.KeepAlive = false;
                    FtpRequest.UseBinary = true;

                    ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain X509Chain, SslPolicyErrors sslpolicyerrors) { return sslpolicyerrors == SslPolicyErrors.None; };
                    FtpWebResponse response = (FtpWebResponse)FtpRequest.GetResponse();
                    Stream ftpStream = response.GetResponseStream();
                    ftpStream.Close();
                    response.Close();
                    return true;
                }
                catch (Exception)
                {
                    // Unlike the other operations, a failed rename shows no message and leaves
                    // AppMessage unchanged; the caller sees only false.
                    return false;
                }
            }
            else
            {
                if (currentFilename == null || currentFilename == "")
                {
                    MessageBox.Show("Current filename name should be non-empty.", "Error while renaming file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Current filename name should be non-empty.";
                }
                else
                {
                    MessageBox.Show("New Filename should be non-empty.", "Error while renaming file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "New Filename should be non-empty.";
                }
                return false;
            }
        }

        /// <summary>
        /// Create new directory
        /// </summary>
        /// <returns>True on success else False</returns>
        public static bool MakeDir(string dirName)
        {
            // Creates OperationPath/dirName with one request; a null or empty name is rejected
            // before any request is built.
            if (dirName != "" && dirName != null)
            {
                try
                {
                    FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "/" + dirName));
                    FtpRequest.Method = WebRequestMethods.Ftp.MakeDirectory;

                    if (UseCredentials)
                    {
                        // Provide the WebPermission Credintials                       
                        FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                    }

                    FtpRequest.EnableSsl = UseSSL;
                    FtpRequest.KeepAlive = false;
                    FtpRequest.UseBinary = true;

                    ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain X509Chain, SslPolicyErrors sslpolicyerrors) { return sslpolicyerrors == SslPolicyErrors.None; };

                    // GetResponse throws when the server refuses the directory, and that lands in
                    // the catch below.
                    FtpWebResponse response = (FtpWebResponse)FtpRequest.GetResponse();
                    Stream ftpStream = response.GetResponseStream();
                    ftpStream.Close();
                    response.Close();
                    return true;
                }
                catch (Exception ex)
                {
                    // UploadFileForImage ignores this method's result, so this box can appear just
                    // before an upload into the same folder.
                    MessageBox.Show("Error while making directory: " + ex.Message, "Error while making directory.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while making directory: " + ex.Message;
                    return false;
                }
            }
            else
            {
                MessageBox.Show("Directory name should be non-empty.", "Error while making directory.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "Directory name should be non-empty.";
                return false;
            }
        }

        /// <summary>
        /// Delete the file
        /// </summary>
        /// <returns>True on success else False</returns>
        public static bool DeleteFile(string fileName)
        {
            // The name is checked for empty before null; both cases take the else branch.
            if (fileName != "" && fileName != null)
            {
                try
                {

                    FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "/" + fileName));
                    if (UseCredentials)
                    {
                        // Provide the WebPermission Credintials                       
                       FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                    }

                    ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain X509Chain, SslPolicyErrors sslpolicyerrors) { return sslpolicyerrors == SslPolicyErrors.None; };
                    FtpRequest.EnableSsl = UseSSL;
                    FtpRequest.KeepAlive = false;
                    FtpRequest.UseBinary = true;
                    FtpRequest.Method = WebRequestMethods.Ftp.DeleteFile;

                    string result = String.Empty;

                    FtpWebResponse response = (FtpWebResponse)FtpRequest.GetResponse();
                    long size = response.ContentLength;
                    Stream dateStream = response.GetResponseStream();
                    StreamReader reader = new StreamReader(dateStream);
                    // The reply body is read to the end before closing; its contents are
                    // discarded.
                    reader.ReadToEnd();
                    reader.Close();
                    dateStream.Close();
                    response.Close();
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error while deleting file: " + ex.Message, "Error while deleting file", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while deleting file: " + ex.Message;
                    return false;
                }
            }
            else
            {
                MessageBox.Show("File name should be non-empty.", "Error while deleting file", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "File name should be non-empty.";
                return false;
            }
        }

        /// <summary>
        /// Get file size
        /// </summary>
        /// <returns>File size</returns>
        public static long GetFileSize(string FileName)
        {
            // Returns 0 for an empty name, for any failure and for a zero-byte file, so 0 alone
            // does not tell these apart; AppMessage holds the reason in the first two cases.
            if (FileName != "" && FileName != null)
            {
                long fileSize = 0;
                try
                {
                    FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "/" + FileName));
                    if (UseCredentials)
                    {
                        //Provide the WebPermission Credintials                       
                        FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                    }

                    ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain X509Chain, SslPolicyErrors sslpolicyerrors) { return sslpolicyerrors == SslPolicyErrors.None; };
                    FtpRequest.EnableSsl = UseSSL;
                    FtpRequest.KeepAlive = false;
                    FtpRequest.UseBinary = true;
                    FtpRequest.Method = WebRequestMethods.Ftp.GetFileSize;

                    FtpWebResponse response = (FtpWebResponse)FtpRequest.GetResponse();
                    Stream dateStream = response.GetResponseStream();
                    // For a file size request the server's reported size is exposed as the
                    // response's ContentLength; no body is read from dateStream.
                    fileSize = response.ContentLength;
                    dateStream.Close();
                    response.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("3.000 Error while getting file size : " + ex.Message, "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "3.0001 Error while getting file size : " + ex.Message;
                }
                return fileSize;
            }
            else
            {
                MessageBox.Show("File name should be non-empty.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "File name should be non-empty.";
                return 0;
            }
        }

      
        /// <summary>
        /// Get list of files in ftp directory
        /// </summary>
        /// <returns>List of files with file names</returns>
        public static string[] GetFilesDetailList()
        {
            // Returns the detail listing split on \n, or null on failure. Unlike GetFileList, it
            // keeps blank lines, leaves Isexceptioncatched alone and shows a message box on every
            // error.
            try
            {
                StringBuilder result = new StringBuilder();
                // Create FtpWebRequest object from the Uri provided           
                FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "/"));

                if (UseCredentials)
                {
                    // Provide the WebPermission Credintials                       
                    FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                }

                ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain X509Chain, SslPolicyErrors sslpolicyerrors) { return sslpolicyerrors == SslPolicyErrors.None; };
                FtpRequest.EnableSsl = UseSSL;
                FtpRequest.KeepAlive = false;
                FtpRequest.UseBinary = true;
                //Get only file details
                FtpRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;


                // Read the Response
                WebResponse response = FtpRequest.GetResponse();

                StreamReader reader = new StreamReader(response.GetResponseStream());

                //Read Each line till end
                string file = reader.ReadLine();
                while (file != null)
                {
                    result.Append(file);
                    result.Append("\n");
                    file = reader.ReadLine();
                }

                // Drops the \n added after the last line: lines "a" and "b" build "a\nb\n", become
                // "a\nb" and split to ["a","b"]. With no lines LastIndexOf returns -1, Remove
                // throws, and the catch returns null.
                result.Remove(result.ToString().LastIndexOf("\n"), 1);
                reader.Close();
                response.Close();

                return result.ToString().Split('\n');
            }
            catch (Exception ex)
            {
                MessageBox.Show("4.000 Error while getting file details : " + ex.Message, "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                string[] str = null;
                AppMessage = "4.0001 Error while getting file details : " + ex.Message;
                return str;
            }
        }



        /// <summary>
        /// this method will collect all files from server
        /// </summary>
        /// <returns>return total file count in server</returns>
        public static int CollectFiles(bool showdetails)
        {
            // Stores the listing in AllFileslist for GetFileNameAtIndex and GetNewandUpdatedFiles,
            // and returns its length, or 0 when nothing was listed.
            int AllFileslistLength = 0;
       
            try
            {
                //Collecting files with details
                AllFileslist = GetFileList(showdetails,false);

                // A failed listing leaves AllFileslist null, so reading Length throws here; the
                // catch turns that into a message and a count of 0.
                if (AllFileslist.Length > 0)
                {
                    AllFileslistLength = AllFileslist.Length;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("File not present at input index.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "File not present at input index.";
            }

            return AllFileslistLength;

        }

        /// <summary>
        /// Reads one entry from the last collection: AllFileslist when isonlynew is false,
        /// NewFileslist when true. CollectFiles or GetNewandUpdatedFiles must run first; an
        /// uncollected list or an index out of range gives "" and a message.
        /// </summary>
        public static string GetFileNameAtIndex(int index, bool isonlynew)
        {
            string FileName;
            if (!isonlynew)
            {
                if (AllFileslist != null)
                {
                    // Only the upper bound is checked: with 3 entries index 2 passes and 3 fails.
                    // A negative index passes this test, the array access throws, and the catch
                    // returns "".
                    if (AllFileslist.Length - 1 >= index)
                    {
                        try
                        {
                            FileName = AllFileslist[index];
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Error while getting file name: " + ex.Message, "Error while getting file name", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            AppMessage = "Error while getting file name: " + ex.Message;
                            FileName = "";

                        }
                    }
                    else
                    {
                        MessageBox.Show("File not present at input index.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        AppMessage = "File not present at input index.";
                        return "";
                    }
                }
                else
                {
                    MessageBox.Show("Files are not collected.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Files are not collected.";
                    return "";
                }
            }
            else
            {
                // NewFileslist is created with the class and is never set to null here, so before
                // any comparison it is empty and every index fails the bound check below.
                if (NewFileslist != null)
                {
                    // The same bound check as above, so a negative index again reaches the catch
                    // and yields "".
                    if (NewFileslist.Count - 1 >= index)
                    {
                        try
                        {
                            FileName = NewFileslist[index];
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Error while getting file name: " + ex.Message, "Error while getting file name", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            AppMessage = "Error while getting file name: " + ex.Message;
                            FileName = "";

                        }
                    }
                    else
                    {
                        MessageBox.Show("File not present at input index.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        AppMessage = "File not present at input index.";
                        return "";
                    }
                }
                else
                {
                    MessageBox.Show("Files are not collected.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Files are not collected.";
                    return "";
                }
            }
            return FileName;
        }


        /// <summary>
        /// Returns how many names appeared since the previous run and makes the current listing the
        /// new baseline; the names are then read with GetFileNameAtIndex(i, true) for i below the
        /// returned count.
        /// </summary>
        public static int GetNewandUpdatedFiles()
        {
            try
            {
                //Clear New Files list
                NewFileslist.Clear();

                //Collecting All server files into allFileList
                CollectFiles(false);

                //If No Files are detected on server wrt depot Path then return    
                string[] allFiles = AllFileslist;

                // A failed or empty listing returns 0 before the baseline is touched, so the next
                // successful run still compares against the older OldFileslist; NewFileslist has
                // already been emptied.
                if (allFiles == null || allFiles.Length < 1)
                {
                    return 0;
                }

                // Runs whenever a baseline exists, whatever the size of the new listing; the
                // baseline is replaced afterwards.
                if (OldFileslist.Count > 0)
                {
                    // List.Contains scans the whole baseline for every name, so the cost grows
                    // with the product of the two list sizes.
                    foreach (string FileName in allFiles)
                    {
                        // Any name missing from the previous listing is reported. With old
                        // [a,b] and new [a,x,b,c], x and c are reported as new.
                        if (!OldFileslist.Contains(FileName))
                        {
                            NewFileslist.Add(FileName);
                        }
                    }
                }

                //Clear previous records and assign new
                OldFileslist.Clear();
                // The baseline becomes the full current listing, so names deleted from the server
                // simply drop out and are never reported.
                foreach (string FileName in AllFileslist)
                {
                    OldFileslist.Add(FileName);
                }

            }
            catch (Exception ex)
            {
                // The count returned below still includes any names added before the exception.
                MessageBox.Show("Error while getting newly uploaded files: " + ex.Message, "Error while getting newly uploaded files.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "Error while getting newly uploaded files: " + ex.Message;
            }

            return NewFileslist.Count;
        }

        /// <summary>
        /// Check FTP Server availability in our system
        /// </summary>
        /// <returns>True on success else False</returns>
        public static bool CheckServerAvailable()
        {
            // Lists the directory in quiet mode and discards the array; success is judged only by
            // the flag that GetFileList sets.
            try
            {
                GetFileList(false,true);
                // An empty directory still counts as available, because the flag turns true only
                // when listing throws.
                if (Isexceptioncatched)
                {
                    MessageBox.Show(" Remote FTP server is not available.Please confirm: \n Connection is available between server and your machine. \n Username and password are correct.", "Checking connection..", MessageBoxButtons.OK, MessageBoxIcon.Question);
                    AppMessage = " Remote FTP server is not available.Please confirm: \n Connection is available between server and your machine. \n Username and password are correct.";
                    return false;
                }
                
                return true;
            }
            catch (Exception)
            {
                // GetFileList catches its own exceptions, so this catch is reached only by an
                // error outside the listing itself.
                return false;
            }
        }
        /// <summary>
        /// An instance field, unlike the rest of the class, so getInfo needs an FtpOperations
        /// object; the buffer is kept between calls.
        /// </summary>
        public long[] data;
        public long[] getInfo(String[] array)
        {
            MessageBox.Show("Inside");
            // The buffer is reallocated only when it is too small, and a larger one is kept: with
            // a 5-slot buffer and 3 names, the result has 5 entries and the last 2 keep values
            // from an earlier call.
            if (data == null || data.Length < array.Length)
            {
                data = new long[array.Length];
            }
            for (int i = 0; i < array.Length; i++)
            {
                // Each entry costs a separate size request through GetFileSize; a failed lookup
                // stores 0 and shows that method's message box.
                data[i] = GetFileSize(array[i]);
                MessageBox.Show(array[i]);
            }
            return data;
        }

       


    }
}
