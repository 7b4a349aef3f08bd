/*
 * Wraps an FTP server behind one static class: upload, download, rename, make directory, delete,
 * file size, directory listing and change detection. Every call reads the shared connection
 * settings (server, port, user, password, SSL flag, operation path), so set them before the first
 * call. Some methods open a fresh WinSCP session for each call; the others build an FtpWebRequest
 * and store it in the shared FtpRequest field. Failures show a message box, store their text in
 * AppMessage and come back as a return value: 1 for the int uploads, false, 0 or null elsewhere.
 * For listings, CollectFiles or GetNewandUpdatedFiles fills the file lists, and GetFileNameAtIndex
 * then reads names from them by index.
 */
using System;
using System.IO;             // for FileStream   
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;  // for MessageBox  

using WinSCP;                   // WinSCP  

namespace FtpUploadDownloader
{
    /// <summary>
    /// Everything except data and getInfo is static, so the settings, file lists, FtpRequest and
    /// AppMessage are shared by every caller in the process; only getInfo needs an instance.
    /// </summary>
    class FtpOperations
    {

        #region Public Property


        /// <summary>
        /// public property to access FTP server IP address
        /// </summary>
        public static string FtpServerIp
        {
            get;
            set;
        }


        /// <summary>
        /// public property to access FTP server port
        /// </summary>
        public static string Port
        {
            // Held as text. The WinSCP methods convert it with Convert.ToInt16, so it must parse
            // as a 16-bit signed integer: "21" gives 21, but "40000" throws OverflowException,
            // which that method's catch block reports as a failed operation. The FtpWebRequest
            // methods paste the text into the URI as it is.
            get;

            set;
        }





        /// <summary>
        /// public property to access FTP server username property
        /// </summary>
        public static string FtpServerUsername
        {
            // The WinSCP methods always pass it; the FtpWebRequest methods send it only when
            // UseCredentials is true.
            get;
            set;
        }


        /// <summary>
        /// public property to access password of server account
        /// </summary>
        public static string FtpServerPassword
        {
            // Goes with FtpServerUsername: always given to WinSCP sessions, and given to
            // FtpWebRequest only inside a NetworkCredential when UseCredentials is true.
            get;
            set;
        }


        /// <summary>
        /// public property to indicate requested FtpWebRequest to use SSL or not
        /// </summary>
        public static bool UseSSL
        {
            // true selects FtpSecure.Explicit for WinSCP sessions and sets EnableSsl on
            // FtpWebRequest; false means plain FTP for both.
            get;
            set;
        }


        /// <summary>
        /// public property to use credentials or not for accessing Ftp server.
        /// </summary>
        public static bool UseCredentials
        {
            // Only the FtpWebRequest methods read this flag; the WinSCP session options always
            // carry the username and password whatever its value.
            get;
            set;
        }


        /// <summary>
        /// public property for operation path.
        /// </summary>
        public static string OperationPath
        {
            // Remote directory used as the PutFiles target in UploadFile, as the listed folder in
            // GetFileSize and GetFileList, and as the first path segment in the FtpWebRequest
            // URIs. DownloadFile, RenameFile, RenameFilenew, MakeDir, DeleteFile and
            // UploadFileForImage send their paths without prefixing it.
            get;
            set;
        }

        public static int IsOLERegistered
        {
            get;
            set;
        }

        //
        // Summary:
        //     error while uploading or downloading file
        public static string AppMessage
        {
            // Holds the text of the latest reported problem. No method clears it on success, so it
            // is only meaningful right after a call that returned a failure value.
            get;
            set;
        }


        #endregion Public Property



        #region FtpWebRequest_Object
        /// <summary>
        /// FTP Request object for operation
        /// </summary>
        public static FtpWebRequest FtpRequest = null;

        #endregion


        #region File_Lists

        /// <summary>
        /// public string array of all files.
        /// </summary>
        private static string[] AllFileslist { get; set; }

        /// <summary>
        /// list of files in current operation path
        /// </summary>
        private static List<string> OldFileslist = new List<string>();

        /// <summary>
        /// list for new files.
        /// </summary>
        private static List<string> NewFileslist = new List<string>();

        #endregion


        #region Methods

        /// <summary>
        ///   -- Get New and Updated files -- 
        /// </summary>
        /// <returns></returns>
        public static int GetNewandUpdatedFiles()
        {
            //  Clear new list

            try
            {
                // Emptying the list first makes the returned count describe only this call, even
                // when the listing below fails.
                NewFileslist.Clear();
                // Refreshes AllFileslist with a names-only listing (NLST) of OperationPath; on
                // failure AllFileslist becomes null.
                CollectFiles(false);

                // A failed or empty listing returns 0 here before the snapshot is touched, so
                // OldFileslist keeps the previous names and the next call still compares against
                // them.
                if (AllFileslist == null || AllFileslist.Length < 1)
                {
                    return 0;
                }

                // On the first successful call the snapshot is empty, so no file counts as new and
                // the listing only becomes the baseline. Example: the first call sees a,b and
                // returns 0; the next call sees a,b,c, so NewFileslist becomes {c} and the method
                // returns 1.
                if (OldFileslist.Count > 0)
                {
                    foreach (string file in AllFileslist)
                    {
                        // The comparison is on the exact listing string, so a file that keeps its
                        // name but changes its content is not added; only names missing from the
                        // last snapshot are.
                        if (OldFileslist.Contains(file))
                        {
                            continue;
                        }
                        else
                        {
                            NewFileslist.Add(file);
                        }
                    }
                }

                // -- Add new to old -- 
                OldFileslist.Clear();
                // The snapshot is replaced, not merged, so a name deleted on the server drops out
                // and is counted as new again if it comes back later.
                foreach (string file in AllFileslist)
                {
                    OldFileslist.Add(file);
                }
            }
            catch (Exception ex)
            {
                // After an exception the method still reaches the return below, so the count can
                // cover a partly built NewFileslist.
                MessageBox.Show("Error while getting newly uploaded files: " + ex.Message, "Error while getting newly uploaded files.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "Error while getting newly uploaded files: " + ex.Message;
            }
            // Callers read the names themselves through GetFileNameAtIndex(index, true), with
            // index from 0 to this count minus one.
            return NewFileslist.Count;
        }


        /// <summary>
        /// Api for Taginterface (FTP Upload)
        /// </summary>
        /// <param name="SourceFile"></param>
        /// <param name="foldername"></param>
        /// <returns></returns>
        public static int UploadFileForImage(string SourceFile, string foldername)
        {
            // An empty or null SourceFile skips to the message at the end and returns 1 without
            // contacting the server.
            if (SourceFile != null && SourceFile != "" && SourceFile.Length > 0)
            {
                // An empty folder name also ends at the shared return 1 below, after the message
                // box in the else branch.
                if (foldername != null && foldername != "")
                {
                    // -- Checking whether the folder with current date is exist in server and creating in case if not there. -- 
                    MakeDir(foldername);

                    // MakeDir has already run with foldername; its result is not checked, so an
                    // existing folder (MakeDir returns false) does not stop the upload.
                    try
                    {
                        FileInfo file_info = new FileInfo(SourceFile);
                        string fileName = SourceFile.Substring(SourceFile.LastIndexOf('\\') + 1);

                        #region Winscp

                        // Session options
                        SessionOptions sessionOptions = new SessionOptions
                        {
                            Protocol = Protocol.Ftp,
                            HostName = FtpServerIp,
                            UserName = FtpServerUsername,
                            Password = FtpServerPassword,
                            PortNumber = Convert.ToInt16(Port),
                            FtpSecure = (UseSSL) ? FtpSecure.Explicit : FtpSecure.None
                        };

                        // Session
                        using (Session session = new Session())
                        {
                            // Open session
                            session.Open(sessionOptions);

                            // Transfer options  
                            TransferOptions transferOptions = new TransferOptions();
                            // Binary mode sends the bytes unchanged. In the PutFiles call below,
                            // foldername is the remote target as given, not joined with
                            // OperationPath, and false keeps the local file after upload. Check()
                            // turns any failed transfer into an exception, which the catch block
                            // reports as 1.
                            transferOptions.TransferMode = TransferMode.Binary;

                            // Transfer File  
                            TransferOperationResult transferResult = session.PutFiles(SourceFile, foldername, false, transferOptions);

                            // Check transfer: throw exception on any error 
                            transferResult.Check();

                            // Close session 
                            session.Close();
                        }
                        #endregion Winscp

                    }
                    catch (Exception ex)
                    {
                        // Every failure inside the try, whether in port conversion, login,
                        // transfer or Check, ends here with a message box and return value 1.
                        MessageBox.Show("Error while uploading file: " + ex.Message, "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        AppMessage = "Error while uploading file: " + ex.Message;
                        return 1;
                    }
                    // 0 means the file was transferred and Check found no errors.
                    return 0;



                }
                else
                    MessageBox.Show("SourceFile path should be non-empty.", "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);


            }
            else
                MessageBox.Show("SourceFile path should be non-empty.", "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            // Reached when either SourceFile or foldername is empty; the stored text is the same
            // in both cases.
            AppMessage = "SourceFile path should be non-empty.";
            return 1;
        }

        public static int UploadFileForImageold(string SourceFile, string foldername)
        {
            if (SourceFile != null && SourceFile != "" && SourceFile.Length > 0)
            {
                if (foldername != null && foldername != "")
                {

                    // -- Checking whether the folder with current date is exist in server and creating in case if not there. -- 
                    MakeDir(foldername);
                    FileInfo file_info = new FileInfo(SourceFile);
                    // The remote name is the text after the last backslash: "C:\x\a.jpg" gives
                    // "a.jpg". A path with no backslash gives LastIndexOf of -1, so Substring(0)
                    // keeps the whole string.
                    string fileName = SourceFile.Substring(SourceFile.LastIndexOf('\\') + 1);

                    // Create Upload Request
                    FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "/" + foldername + "/" + fileName));


                    // Without UseCredentials no NetworkCredential is set, so the request goes out
                    // with whatever default login FtpWebRequest uses.
                    if (UseCredentials)
                    {
                        FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                    }
                    FtpRequest.EnableSsl = UseSSL;
                    // KeepAlive false makes FtpWebRequest close the control connection once this
                    // request finishes instead of pooling it.
                    FtpRequest.KeepAlive = false;

                    // Command and credentials
                    FtpRequest.Method = WebRequestMethods.Ftp.UploadFile;
                    // Binary (TYPE I) transfer, so the image bytes are not altered by line-ending
                    // translation.
                    FtpRequest.UseBinary = true;

                    try
                    {
                        // FileInfo.Length throws when the local file is missing, so a bad path is
                        // caught here before any connection is made.
                        FtpRequest.ContentLength = file_info.Length;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error while getting file :" + ex.Message);
                        AppMessage = "Error while getting file :" + ex.Message;
                        return 1;
                    }

                    // Certificate validation
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;

                    // Get request stream and transfer data to FTP
                    int BufferSize = 4096;
                    // The buffer is reused for each chunk. With BufferSize 4096, a 10000-byte file
                    // is written as 4096, 4096 and 1808 bytes, and then Read returns 0 and the
                    // loop ends.
                    byte[] Buffer = new byte[BufferSize];
                    int ContentLen;
                    using (FileStream fs = file_info.OpenRead())
                    {
                        try
                        {
                            // GetRequestStream connects, logs in and starts the STOR command;
                            // connection and login errors surface here and go to the catch block
                            // below.
                            Stream Strm = FtpRequest.GetRequestStream();
                            ContentLen = fs.Read(Buffer, 0, BufferSize);
                            // FileStream.Read returns 0 only at end of file, which is the stop
                            // condition.
                            while (ContentLen != 0)
                            {
                                Strm.Write(Buffer, 0, ContentLen);
                                ContentLen = fs.Read(Buffer, 0, BufferSize);
                            }
                            // Closing the request stream ends the data transfer, which completes
                            // the upload on the server side.
                            Strm.Close();
                            fs.Close();

                            // The using block still disposes fs after this return.
                            return 0;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Error while uploading file: " + ex.Message, "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            AppMessage = "Error while uploading file: " + ex.Message;
                            return 1;
                        }

                    } // -- End of file stream -- 
                }
                else
                    MessageBox.Show("SourceFile path should be non-empty.", "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Reached only when foldername is empty.
                AppMessage = "SourceFile path should be non-empty.";
                return 1;
            }
            else
                MessageBox.Show("SourceFile path should be non-empty.", "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            AppMessage = "SourceFile path should be non-empty.";
            return 1;
        }


        /// <summary>
        /// Upload the new or update file from controller to specified FTP server.
        /// </summary>
        /// <param name="SourceFile"></param>
        /// <returns></returns>
        public static bool UploadFile(string SourceFile)
        {
            // Uploads SourceFile into OperationPath through WinSCP; returns true on success and
            // false on failure.
            if (SourceFile != null && SourceFile != "" && SourceFile.Length > 0)
            {
                try
                {
                    #region Winscp


                    // The FileInfo and fileName values are built but are not passed on: PutFiles
                    // below takes SourceFile itself.
                    FileInfo file_info = new FileInfo(SourceFile);
                    string fileName = SourceFile.Substring(SourceFile.LastIndexOf('\\') + 1);


                    // Session options
                    SessionOptions sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Ftp,
                        HostName = FtpServerIp,
                        UserName = FtpServerUsername,
                        Password = FtpServerPassword,
                        PortNumber = Convert.ToInt16(Port),
                        FtpSecure = (UseSSL) ? FtpSecure.Explicit : FtpSecure.None
                    };

                    // Session
                    using (Session session = new Session())
                    {
                        // Open session
                        session.Open(sessionOptions);

                        // Transfer options  
                        TransferOptions transferOptions = new TransferOptions();
                        // In the PutFiles call below the target is OperationPath, and false keeps
                        // the local copy. Check() throws on any transfer error, so the catch block
                        // below turns it into false.
                        transferOptions.TransferMode = TransferMode.Binary;

                        // Transfer File  
                        TransferOperationResult transferResult = session.PutFiles(SourceFile, OperationPath, false, transferOptions);

                        // Check transfer: throw exception on any error 
                        transferResult.Check();

                        // Close session 
                        session.Close();
                    }
                    #endregion Winscp

                }
                catch (Exception ex)
                {
                    // Every exception in the try block, from Convert.ToInt16 on the port through
                    // session.Open to Check, is reported here.
                    MessageBox.Show("Error while uploading file: " + ex.Message, "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while uploading file: " + ex.Message;
                    return false;
                }

            }
            else
            {
                // Empty or null SourceFile is rejected before any server contact.
                MessageBox.Show("SourceFile path should be non-empty.", "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "SourceFile path should be non-empty.";
                return false;
            }
            // Reached only when the try block completed, which means Check found no transfer
            // errors.
            return true;
        }


        /// <summary>
        /// Download the specific file from the servcer to specified destination on local machine.
        /// </summary>
        /// <param name="SourceFile"></param>
        /// <param name="DestinationDirectory"></param>
        /// <returns></returns>
        public static bool DownloadFile(string SourceFile, string DestinationDirectory)
        {
            // Both arguments are tested only against null and ""; a path made of spaces passes and
            // fails later inside WinSCP.
            if ((SourceFile != null && SourceFile != "") && (DestinationDirectory != null && DestinationDirectory != ""))
            {
                try
                {
                    #region Winscp

                    // FileInfo is built on SourceFile but not used afterwards; GetFiles below
                    // receives the path unchanged.
                    FileInfo file_info = new FileInfo(SourceFile);



                    // Session options
                    SessionOptions sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Ftp,
                        HostName = FtpServerIp,
                        UserName = FtpServerUsername,
                        Password = FtpServerPassword,
                        PortNumber = Convert.ToInt16(Port),
                        FtpSecure = (UseSSL) ? FtpSecure.Explicit : FtpSecure.None
                    };

                    // Session
                    using (Session session = new Session())
                    {
                        // Open session
                        session.Open(sessionOptions);

                        // Transfer options  
                        TransferOptions transferOptions = new TransferOptions();
                        // In the GetFiles call below, SourceFile is the remote path as given
                        // (OperationPath is not prefixed) and DestinationDirectory is the local
                        // target. false leaves the remote file in place, and Check() raises any
                        // transfer failure.
                        transferOptions.TransferMode = TransferMode.Binary;

                        // Transfer File  
                        TransferOperationResult transferResult = session.GetFiles(SourceFile, DestinationDirectory, false, transferOptions);

                        // Check transfer: throw exception on any error 
                        transferResult.Check();

                        // Close session 
                        session.Close();
                    }
                    #endregion Winscp
                }
                catch (Exception ex)
                {
                    // The box title and text say uploading, while AppMessage records the failure
                    // as a download error.
                    MessageBox.Show("Error while uploading file: " + ex.Message, "Error while uploading file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while downloading file: " + ex.Message;
                    return false;
                }

            }
            else
            {
                // SourceFile is tested first, so when both arguments are empty only the
                // source-name message is shown and stored.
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

                // No session is opened for invalid arguments.
                return false;
            }
            // true only after the transfer passed Check.
            return true;
        }


        /// <summary>
        /// Get files and it's details from remote Ftp server
        /// </summary>
        /// <param name="showdetails">for getting files with details.</param>
        /// <returns></returns>
        private static string[] GetFileList(bool showdetails, bool Isthrcheckconnection)
        {
            // Sends NLST or LIST for OperationPath through FtpWebRequest and splits the reply into
            // lines. It also sets Isexceptioncatched, which CheckServerAvailable reads afterwards.
            try
            {
                // Every reply line is appended here before the split at the end.
                StringBuilder result = new StringBuilder();

                FtpRequest = (FtpWebRequest)WebRequest.Create(new System.Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "//"));
                // Same transport settings as the other FtpWebRequest methods: binary type, SSL as
                // configured, connection not kept alive.
                FtpRequest.UseBinary = true;
                FtpRequest.EnableSsl = UseSSL;
                FtpRequest.KeepAlive = false;
                // Credentials are attached only when UseCredentials is set.
                if (UseCredentials)
                {
                    FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                }

                // ServerCertificateValidationCallback is process-wide, so this replaces the
                // handler for every HTTPS and FTPS request in the application. It accepts a
                // certificate only when the framework reported no policy errors.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;

                // false requests bare names (NLST), which GetNewandUpdatedFiles compares; true
                // requests full LIST lines, whose layout depends on the server.
                if (!showdetails)
                {
                    // Just files names
                    FtpRequest.Method = WebRequestMethods.Ftp.ListDirectory;
                }
                else
                {
                    // Files list with details
                    FtpRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                }

                // GetResponse sends the command, so connection, login and missing-directory errors
                // throw here and go to the catch block.
                WebResponse response = FtpRequest.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());

                string line = reader.ReadLine();
                // The flag is cleared only after a response arrived, so after this call it always
                // matches whether this listing failed.
                Isexceptioncatched = false;
                while (line != null)
                {
                    // Lines are rejoined with CRLF and then split with RemoveEmptyEntries, so
                    // blank lines disappear: "a.jpg", "", "b.jpg" gives ["a.jpg","b.jpg"], and an
                    // empty folder gives an empty array, not null.
                    result.Append(line);
                    result.Append("\r\n");
                    line = reader.ReadLine();
                }
                // The reader and response are closed only on this path; an exception while reading
                // skips these two calls.
                reader.Close();
                response.Close();
                // Names come back in the order the server sent them; CollectFiles stores this
                // array as AllFileslist.
                return result.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception ex)
            {
                // The caller sets Isthrcheckconnection to true to suppress this box, so
                // CheckServerAvailable can show its own message instead.
                if (!Isthrcheckconnection)
                {
                    MessageBox.Show("Error while listing file: " + ex.Message, "Error while listing files.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                }
                // CheckServerAvailable reads this flag to learn that the listing failed.
                Isexceptioncatched = true;
                AppMessage = "Error while listing file: " + ex.Message;
                // null, unlike the empty array for an empty folder, marks a failed listing.
                return null;
            }
        }


        /// <summary>
        /// Rename specified file in current operation path with newfilename.
        /// currentFilename - current filename of the file to be renamed. If file is not in current operation path, 
        /// then provide complete path with the current file name.
        /// newFilename - new file name for the specified file.
        /// </summary>
        /// <param name="currentFilename"></param>
        /// <param name="newFilename"></param>
        /// <returns></returns>
        public static bool RenameFilenew(string currentFilename, string newFilename)
        {
            // Both names go unchanged to MoveFile, which renames or moves on the server;
            // OperationPath is not prefixed. Returns true on success and false on any failure.
            if (currentFilename != null && currentFilename != "" && newFilename != null && newFilename != "")
            {
                try
                {
                    #region Winscp

                    // Session options
                    SessionOptions sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Ftp,
                        HostName = FtpServerIp,
                        UserName = FtpServerUsername,
                        Password = FtpServerPassword,
                        PortNumber = Convert.ToInt16(Port),
                        FtpSecure = (UseSSL) ? FtpSecure.Explicit : FtpSecure.None
                    };

                    // Session
                    using (Session session = new Session())
                    {
                        // Open session
                        session.Open(sessionOptions);

                        // Rename file 
                        session.MoveFile(currentFilename, newFilename);

                        // Close session 
                        session.Close();
                    }
                    #endregion Winscp



                }
                catch (Exception ex)
                {
                    // Covers port conversion, login and MoveFile errors, such as a missing source
                    // file.
                    MessageBox.Show("Error while renaming file: " + ex.Message, "Error while renaming file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while renaming file: " + ex.Message;
                    return false;
                }
                // true only when MoveFile completed without throwing.
                return true;
            }
            else
            {
                // currentFilename is tested first, so when both are empty only its message
                // appears.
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

            }
            // Reached only from the invalid-argument branch.
            return false;

        }

        /// <summary>
        /// Rename specified file in current operation path with newfilename.
        /// currentFilename - current filename of the file to be renamed. If file is not in current operation path, 
        /// then provide complete path with the current file name.
        /// newFilename - new file name for the specified file.
        /// </summary>
        /// <param name="currentFilename"></param>
        /// <param name="newFilename"></param>
        /// <returns></returns>
        public static bool RenameFile(string currentFilename, string newFilename)
        {
            // Same steps and results as RenameFilenew: both paths go unchanged to WinSCP MoveFile,
            // and the method returns true on success and false otherwise.
            if (currentFilename != null && currentFilename != "" && newFilename != null && newFilename != "")
            {
                try
                {
                    #region Winscp

                    // Session options
                    SessionOptions sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Ftp,
                        HostName = FtpServerIp,
                        UserName = FtpServerUsername,
                        Password = FtpServerPassword,
                        PortNumber = Convert.ToInt16(Port),
                        FtpSecure = (UseSSL) ? FtpSecure.Explicit : FtpSecure.None
                    };

                    // Session
                    using (Session session = new Session())
                    {
                        // Open session
                        session.Open(sessionOptions);

                        // Rename file 
                        session.MoveFile(currentFilename, newFilename);

                        // Close session 
                        session.Close();
                    }
                    #endregion Winscp



                }
                catch (Exception ex)
                {
                    // Any WinSCP or conversion exception becomes false, with the text stored in
                    // AppMessage.
                    MessageBox.Show("Error while renaming file: " + ex.Message, "Error while renaming file.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while renaming file: " + ex.Message;
                    return false;
                }
                // true when MoveFile did not throw.
                return true;
            }
            else
            {
                // As in RenameFilenew, an empty current name is reported before an empty new name.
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

            }
            // Only the invalid-argument branch gets here.
            return false;

        }


        /// <summary>
        ///  Make directory with specified name.
        /// </summary>
        /// <param name="dirName"></param>
        /// <returns></returns>
        public static bool MakeDir(string dirName)
        {
            // Creates dirName exactly as given (not under OperationPath) through WinSCP
            // CreateDirectory. UploadFileForImage calls it before each upload.
            if (dirName != "" && dirName != null)
            {
                // Any failure, including a folder that already exists, makes the catch block
                // return false without a message box and without touching AppMessage, so callers
                // cannot tell the causes apart.
                try
                {
                    // Session options
                    SessionOptions sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Ftp,
                        HostName = FtpServerIp,
                        UserName = FtpServerUsername,
                        Password = FtpServerPassword,
                        PortNumber = Convert.ToInt16(Port),
                        FtpSecure = (UseSSL) ? FtpSecure.Explicit : FtpSecure.None
                    };


                    // Session
                    using (Session session = new Session())
                    {
                        // Open session
                        session.Open(sessionOptions);
                        //  Create Directory
                        session.CreateDirectory(dirName);
                        // Close session 
                        session.Close();
                    }
                }
                catch (Exception)
                {
                    //  the directory may already exist, so the error is not reported
                    return false;
                }
            }
            else
            {
                // Only an empty or null name is reported to the user.
                MessageBox.Show("Directory name should be non-empty.", "Error while making directory.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "Directory name should be non-empty.";
                return false;
            }
            // true when the directory was created in this call.
            return true;
        }

        public static bool MakeDirNew(string dirName)
        {
            // Same argument rule as MakeDir: an empty or null name is refused before any request.
            if (dirName != "" && dirName != null)
            {
                try
                {
                    FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp +":" + Port + "/" + OperationPath+"/"+ dirName));
                    // MakeDirectory sends MKD for the last path segment.
                    FtpRequest.Method = WebRequestMethods.Ftp.MakeDirectory;
                    if (UseCredentials)
                        FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);

                    // Same transport settings as the listing request: SSL as configured, a new
                    // connection each time, binary type.
                    FtpRequest.EnableSsl = UseSSL;
                    FtpRequest.KeepAlive = false;
                    FtpRequest.UseBinary = true;

                    // Replaces the process-wide certificate handler, as in GetFileList.
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;

                    // GetResponse sends MKD; a server refusal, for example because the folder
                    // exists, throws a WebException that the catch block turns into false.
                    FtpWebResponse response = (FtpWebResponse)FtpRequest.GetResponse();


                    // Opening and then closing the response stream and the response releases the
                    // connection.
                    Stream ftpStream = response.GetResponseStream();

                    ftpStream.Close();
                    response.Close();
                    // true means the server accepted MKD.
                    return true;
                }
                catch (Exception ex)
                {
                    // Every failure, from URI building to the server reply, is shown and stored
                    // here.
                    MessageBox.Show("Error while making directory: " + ex.Message, "Error while making directory.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while making directory: " + ex.Message;
                    return false;
                }
            }
            else
            {
                // An empty or null name never reaches the server.
                MessageBox.Show("Directory name should be non-empty.", "Error while making directory.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "Directory name should be non-empty.";
                return false;
            }
        }


        /// <summary>
        /// Delete file from Ftp server
        /// </summary>
        /// <param name="fileName">File name to be deleted.</param>
        public static bool DeleteFileold(string fileName)
        {

            // Deletes OperationPath/fileName with an FtpWebRequest DELE and returns true or false.
            // Unlike DeleteFile, the name here is relative to OperationPath.
            if (fileName != "" && fileName != null)
            {
                try
                {

                    // The URI is built the same way as in MakeDirNew, with fileName appended after
                    // OperationPath.
                    FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp +":" + Port + "/"+OperationPath+"/"+ fileName));
                    // Login details are attached only when UseCredentials is true.
                    if (UseCredentials)
                        FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);

                    // Resets the process-wide certificate handler before the request.
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                    FtpRequest.EnableSsl = UseSSL;
                    FtpRequest.KeepAlive = false;
                    FtpRequest.UseBinary = true;

                    // DeleteFile sends DELE; a missing file throws from GetResponse below.
                    FtpRequest.Method = WebRequestMethods.Ftp.DeleteFile;
                    string result = String.Empty;
                    // The command is sent here; everything after it only drains and closes the
                    // reply.
                    FtpWebResponse response = (FtpWebResponse)FtpRequest.GetResponse();
                    long size = response.ContentLength;
                    Stream datastream = response.GetResponseStream();

                    StreamReader sr = new StreamReader(datastream);
                    // The reply body is read and then discarded; reading it empties the stream
                    // before it is closed.
                    result = sr.ReadToEnd();

                    // Closing the reader, the stream and the response frees the connection before
                    // returning.
                    sr.Close();
                    datastream.Close();
                    response.Close();

                    // true means the server accepted DELE.
                    return true;
                }
                catch (Exception ex)
                {
                    // Missing files, refused logins and invalid URIs all come back as false here.
                    MessageBox.Show("Error while deleting file: " + ex.Message, "Error while deleting file", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while deleting file: " + ex.Message;
                    return false;
                }
            }
            else
            {
                // An empty or null name is refused without contacting the server.
                MessageBox.Show("File name should be non-empty.", "Error while deleting file", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "File name should be non-empty.";
                return false;
            }

        }
        /// <summary>
        /// Removes fileName through WinSCP RemoveFiles, passing the path unchanged with no
        /// OperationPath prefix; true when no exception occurred.
        /// </summary>
        public static bool DeleteFile(string fileName)
        {

            // Same argument test as DeleteFileold.
            if (fileName != "" && fileName != null)
            {
                try
                {

                    #region Winscp

                    // Session options
                    SessionOptions sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Ftp,
                        HostName = FtpServerIp,
                        UserName = FtpServerUsername,
                        Password = FtpServerPassword,
                        PortNumber = Convert.ToInt16(Port),
                        FtpSecure = (UseSSL) ? FtpSecure.Explicit : FtpSecure.None
                    };

                    // Session
                    using (Session session = new Session())
                    {
                        // Open session
                        session.Open(sessionOptions);

                        // Remove file    
                        session.RemoveFiles(fileName);

                        // Close session 
                        session.Close();
                    }
                    #endregion Winscp

                    // The result returned by RemoveFiles is not inspected, so true means only that
                    // no exception was thrown.
                    return true;
                }
                catch (Exception ex)
                {
                    // The box and AppMessage speak of a directory although the method removes
                    // files.
                    MessageBox.Show("Error while Deleting directory: " + ex.Message, "Error while deleting directory.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while deleting directory: " + ex.Message;
                    return false;
                }
            }
            else
            {
                // An empty or null name returns false before any session is opened.
                MessageBox.Show("File name should be non-empty.", "Error while deleting file", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "File name should be non-empty.";
                return false;
            }
        }


        /// <summary>
        /// Get file size from the server using WinSCP
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static long GetFileSize(string FileName)
        {
            // Looks up a size in the OperationPath listing rather than asking the server for the
            // one file. The directory part of FileName is ignored: only the text after its last
            // "/" is matched.
            if (FileName != "" && FileName != null)
            {
                // 0 is returned when the name is not found or anything fails, which callers cannot
                // tell apart from an empty file.
                long DataLenth = 0;
                try
                {
                    #region Winscp
                    // Session options
                    SessionOptions sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Ftp,
                        HostName = FtpServerIp,
                        UserName = FtpServerUsername,
                        Password = FtpServerPassword,
                        PortNumber = Convert.ToInt16(Port),
                        FtpSecure = (UseSSL) ? FtpSecure.Explicit : FtpSecure.None
                    };

                    // Session
                    using (Session session = new Session())
                    {
                        // Open session
                        session.Open(sessionOptions);

                        // Collecting  file detail from specific path manipulayte file and path 

                        FileInfo file_info = new FileInfo(FileName);

                        // Lists OperationPath, whatever folder FileName names.
                        RemoteDirectoryInfo directory = session.ListDirectory(OperationPath);

                        // "img/a.jpg" becomes "a.jpg"; a name without "/" gives LastIndexOf of -1,
                        // so the whole string is kept.
                        string fileName = FileName.Substring(FileName.LastIndexOf("/") + 1);

                        // Set the length 
                        foreach (RemoteFileInfo fileinfo1 in directory.Files)
                        {
                            // An exact, case-sensitive string match; the first match wins, and the
                            // loop stops there.
                            if (fileinfo1.Name == fileName)
                            {
                                // RemoteFileInfo.Length is the size in bytes as listed by the
                                // server.
                                DataLenth = fileinfo1.Length;
                                break;
                            }
                        }

                        // Close session 
                        session.Close();
                    }

                    #endregion Winscp
                }
                catch (Exception ex)
                {
                    // After an error DataLenth stays 0 and is returned below.
                    MessageBox.Show("Error while getting file size : " + ex.Message, "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while getting file size : " + ex.Message;
                }
                // A size of 0 can mean an empty file, a name that was not found, or a failure.
                return DataLenth;
            }
            else
            {
                // An empty or null name is rejected without opening a session.
                MessageBox.Show("File name should be non-empty.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "File name should be non-empty.";
                return 0;
            }
        }

        /// <summary>
        /// Gets the size with the FTP SIZE command through FtpWebRequest, for
        /// OperationPath/FileName, so the full relative path matters here.
        /// </summary>
        public static long GetFileSizeold(string FileName)
        {
            // Same argument rule and 0 fallback as GetFileSize.
            if (FileName != "" && FileName != null)
            {
                // Stays 0 unless the server answers the SIZE request.
                long DataLenth = 0;
                try
                {
                    FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp +":" + Port + "/" + OperationPath+"/"+ FileName));
                    // Credentials only when UseCredentials is set, as in the other FtpWebRequest
                    // methods.
                    if (UseCredentials)
                        FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                    // Replaces the process-wide certificate handler again.
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                    FtpRequest.EnableSsl = UseSSL;
                    FtpRequest.KeepAlive = false;
                    FtpRequest.UseBinary = true;

                    // GetFileSize sends SIZE; a server that does not support it makes GetResponse
                    // throw.
                    FtpRequest.Method = WebRequestMethods.Ftp.GetFileSize;
                    FtpWebResponse response = (FtpWebResponse)FtpRequest.GetResponse();
                    Stream ftpStream = response.GetResponseStream();

                    // For a SIZE request, FtpWebResponse reports the file size in ContentLength;
                    // no data is read from the stream.
                    DataLenth = response.ContentLength;

                    // The stream and the response are closed only on success; the catch path skips
                    // these calls.
                    ftpStream.Close();
                    response.Close();


                }
                catch (Exception ex)
                {
                    // On error the size stays 0 and is still returned below.
                    MessageBox.Show("Error while getting file size : " + ex.Message, "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Error while getting file size : " + ex.Message;
                }
                return DataLenth;
            }
            else
            {
                // An empty or null name returns 0 without a request.
                MessageBox.Show("File name should be non-empty.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "File name should be non-empty.";
                return 0;
            }
        }


        /// <summary>
        /// Get all files with all details from Ftp server, in specified operation path.
        /// </summary>
        /// <returns></returns>
        public static string[] GetFilesDetailList()
        {
            // Returns the raw LIST lines for OperationPath, one array element per line, or null
            // when anything fails. Unlike GetFileList, it keeps blank lines and does not touch
            // Isexceptioncatched or AllFileslist.
            try
            {
                StringBuilder result = new StringBuilder();

                // Uses the same "//"-terminated URI as GetFileList.
                FtpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + FtpServerIp + ":" + Port + "/" + OperationPath + "//"));
                if (UseCredentials)
                {
                    FtpRequest.Credentials = new NetworkCredential(FtpServerUsername, FtpServerPassword);
                }
                // Replaces the process-wide certificate handler, as the other FtpWebRequest
                // methods do.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                FtpRequest.EnableSsl = UseSSL;
                FtpRequest.KeepAlive = false;
                FtpRequest.UseBinary = true;

                // LIST always, so each entry is a full server-formatted detail line.
                FtpRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                WebResponse response = FtpRequest.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());

                string line = reader.ReadLine();
                while (line != null)
                {
                    result.Append(line);
                    // Each line ends with "\n" so that the split below restores it.
                    result.Append("\n");
                    line = reader.ReadLine();
                }

                // remove last \n
                result.Remove(result.ToString().LastIndexOf("\n"), 1);
                // The Remove just above deletes the final "\n" so the split does not add an empty
                // last element. For an empty listing LastIndexOf returns -1, Remove throws, and
                // the method returns null through the catch block.
                reader.Close();
                response.Close();
                // Two lines "x" and "y" become "x\ny" and split into ["x","y"].
                return result.ToString().Split('\n');
            }
            catch (Exception ex)
            {
                // The box title mentions file size although the failure is in the detailed
                // listing.
                MessageBox.Show("Error while getting file details : " + ex.Message, "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "Error while getting file details : " + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Written only by GetFileList (false once a response arrives, true on any exception) and
        /// read by CheckServerAvailable right after its own GetFileList call.
        /// </summary>
        private static bool Isexceptioncatched = false;
        /// <summary>
        /// Collecting files from private static GetFileList(bool showdetails) method
        /// </summary>
        /// <param name="showdetails"></param>
        /// <returns></returns>
        public static int CollectFiles(bool showdetails)
        {
            // Stays 0 for a failed or empty listing.
            int filecount = 0;
            try
            {
                // Replaces AllFileslist, the source for GetFileNameAtIndex(index, false). With
                // showdetails true the entries are full LIST lines, not bare names.
                AllFileslist = GetFileList(showdetails, false);
                // When the listing failed AllFileslist is null, and this line throws
                // NullReferenceException; the catch block shows its own message after the one from
                // GetFileList and returns 0.
                if (AllFileslist.Length > 0)
                {
                    // The count matches the entries GetFileNameAtIndex can return, indices 0 to
                    // filecount minus one.
                    filecount = AllFileslist.Length;
                }
            }
            catch (Exception)
            {
                // The message text is the same as the one for a bad index, even though here the
                // listing itself failed.
                MessageBox.Show("File not present at input index.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                AppMessage = "File not present at input index.";
            }
            // 0 covers an empty folder as well as a failed listing.
            return filecount;
        }

        /// <summary>
        /// Method to find whether remote ftp server is connected and running well.
        /// </summary>
        /// <returns></returns>

        public static bool CheckServerAvailable()
        {
            // Tests the connection by doing a real names listing with error boxes turned off.
            try
            {
                // The returned names are thrown away; only the Isexceptioncatched flag left by
                // this call matters. AllFileslist is not changed.
                GetFileList(false, true);
                // true means the listing raised an exception, because of network trouble, a bad
                // login or a bad OperationPath.
                if (Isexceptioncatched)
                {
                    MessageBox.Show(" Remote FTP server is not available.Please confirm: \n Connection is available between server and your machine. \n Username and password are correct.", "Checking connection..", MessageBoxButtons.OK, MessageBoxIcon.Question);
                    AppMessage = " Remote FTP server is not available.Please confirm: \n Connection is available between server and your machine. \n Username and password are correct.";
                    // The listing failed; the user has seen this single box, since the one in
                    // GetFileList was turned off.
                    return false;
                }
                // The server answered a listing of OperationPath.
                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }

        //
        // Summary:
        //     Get File in specified operation path in the server by index.
        //
        // Parameters:
        //   index:
        //     index of the file 
        //
        //   isonlynew:
        //     Whether to get collected new files or all files collected from the server.

        public static string GetFileNameAtIndex(int index, bool isonlynew)
        {
            // Assigned on every path that reaches the final return: the entry or "" after a caught
            // exception.
            string filename;
            // false reads the full listing from CollectFiles; true reads only the names
            // GetNewandUpdatedFiles found new.
            if (!isonlynew)
            {
                // AllFileslist is null until a listing succeeds and again after a failed one.
                if (AllFileslist != null)
                {
                    // Only the upper bound is checked. With 3 files, index 3 gives 2 >= 3, false,
                    // and the not-present message; index -1 passes, throws
                    // IndexOutOfRangeException and returns "" through the catch block.
                    if (AllFileslist.Length - 1 >= index)
                    {
                        try
                        {
                            // A failed index lookup is caught below and leaves filename as "".
                            filename = AllFileslist[index];
                        }
                        catch (Exception ex)
                        {
                            // Reached for a negative index, which the bound test above lets
                            // through.
                            MessageBox.Show("Error while getting file name: " + ex.Message, "Error while getting file name", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            AppMessage = "Error while getting file name: " + ex.Message;
                            filename = "";
                        }
                    }
                    else
                    {
                        // An index beyond the last entry returns "" with this message.
                        MessageBox.Show("File not present at input index.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        AppMessage = "File not present at input index.";
                        return "";
                    }
                }
                else
                {
                    // No listing has succeeded yet, or the last one failed.
                    MessageBox.Show("Files are not collected.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Files are not collected.";
                    return "";
                }
            }
            else
            {
                // NewFileslist is created at start-up and is only cleared or filled afterwards, so
                // this test always passes.
                if (NewFileslist != null)
                {
                    // The same upper-bound test; a negative index reaches List's indexer, which
                    // throws ArgumentOutOfRangeException, caught below.
                    if (NewFileslist.Count - 1 >= index)
                    {
                        try
                        {
                            // Names come in the order they appeared in the listing that found
                            // them.
                            filename = NewFileslist[index];
                        }
                        catch (Exception ex)
                        {
                            // Reached for a negative index on the new-files list.
                            MessageBox.Show("Error while getting file name: " + ex.Message, "Error while getting file name", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            AppMessage = "Error while getting file name: " + ex.Message;
                            filename = "";
                        }
                    }
                    else
                    {
                        // An index beyond the count returned by GetNewandUpdatedFiles gives "".
                        MessageBox.Show("File not present at input index.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        AppMessage = "File not present at input index.";
                        return "";
                    }
                }
                else
                {
                    // Cannot be reached while NewFileslist keeps its initial list.
                    MessageBox.Show("Files are not collected.", "Error while calculating file size.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    AppMessage = "Files are not collected.";
                    return "";
                }
            }
            // Returns the entry, or "" when the indexer threw.
            return filename;
        }

        /// <summary>
        /// Instance field, replaced by each getInfo call and returned as that call's result.
        /// </summary>
        public long[] data;
        /// <summary>
        /// Gets the size of each name with GetFileSize, which lists OperationPath in a separate
        /// WinSCP session for each element. Failed or missing names give 0 at their position:
        /// ["a.jpg","b.jpg"] with only a.jpg present gives [size of a.jpg, 0].
        /// </summary>
        public long[] getInfo(String[] array)
        {
            // Shows a blocking message box before any work starts.
            MessageBox.Show("Inside");
            // A null array makes this line throw, and getInfo has no catch, so the exception
            // reaches the caller.
            data = new long[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                // Empty or null elements give 0 and their own message box through GetFileSize.
                data[i] = GetFileSize(array[i]);
                // Shows another blocking box with each name after its size has been fetched, so n
                // names produce n+1 boxes in all.
                MessageBox.Show(array[i]);
            }
            // The same array object is stored in data, so a later getInfo call replaces what data
            // holds but not an array that was already returned.
            return data;
        }

        #endregion Methods

    }
}
