// Stand-in for the WinSCP .NET assembly (namespace WinSCP) that FtpUploadDownloader's FtpOperations
// uses: only the members it calls. The real work is handed on to FluentFTP: FTP, or FTP over TLS
// (explicit) with the server's certificate checked. Remote paths are relative to the login folder,
// as the callers give them.
using System;
using System.Collections.Generic;
using System.IO;
using FluentFTP;

namespace WinSCP
{
    public enum Protocol { Ftp }

    public enum FtpSecure { None, Explicit }

    public enum TransferMode { Binary }

    public class SessionOptions
    {
        public Protocol Protocol { get; set; }
        public string HostName { get; set; }
        public int PortNumber { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public FtpSecure FtpSecure { get; set; }
    }

    public class TransferOptions
    {
        public TransferMode TransferMode { get; set; }
    }

    public class TransferOperationResult
    {
        internal readonly List<Exception> Failures = new List<Exception>();

        /// <summary>Throws the first failure of the transfer, if any.</summary>
        public void Check()
        {
            if (Failures.Count > 0)
                throw Failures[0];
        }
    }

    public class RemoteFileInfo
    {
        public string Name { get; set; }
        public long Length { get; set; }
    }

    public class RemoteDirectoryInfo
    {
        public List<RemoteFileInfo> Files { get; } = new List<RemoteFileInfo>();
    }

    public class Session : IDisposable
    {
        FtpClient client;

        public void Open(SessionOptions options)
        {
            client = new FtpClient(options.HostName, options.UserName, options.Password, options.PortNumber);
            if (options.FtpSecure == FtpSecure.Explicit)
                client.Config.EncryptionMode = FtpEncryptionMode.Explicit;
            client.Connect();
        }

        /// <summary>Uploads one local file; a remote path that is empty, ends with "/" or is a folder receives it under its own name.</summary>
        public TransferOperationResult PutFiles(string localPath, string remotePath, bool remove, TransferOptions options)
        {
            var result = new TransferOperationResult();
            try
            {
                if (!File.Exists(localPath))
                    throw new FileNotFoundException("File not found: " + localPath, localPath);
                if (remotePath == "" || remotePath.EndsWith("/") || client.DirectoryExists(remotePath))
                    remotePath = remotePath.TrimEnd('/') + "/" + Path.GetFileName(localPath);
                if (client.UploadFile(localPath, remotePath, FtpRemoteExists.Overwrite) == FtpStatus.Failed)
                    throw new IOException("Upload of " + localPath + " failed.");
                if (remove)
                    File.Delete(localPath);
            }
            catch (Exception ex)
            {
                result.Failures.Add(ex);
            }
            return result;
        }

        /// <summary>Downloads one remote file; a local path that ends with a separator or is a folder receives it under its own name.</summary>
        public TransferOperationResult GetFiles(string remotePath, string localPath, bool remove, TransferOptions options)
        {
            var result = new TransferOperationResult();
            try
            {
                if (localPath.EndsWith("\\") || localPath.EndsWith("/") || Directory.Exists(localPath))
                    localPath = Path.Combine(localPath.TrimEnd('\\', '/'), remotePath.Substring(remotePath.LastIndexOf('/') + 1));
                if (!client.FileExists(remotePath))
                    throw new FileNotFoundException("Remote file not found: " + remotePath, remotePath);
                if (client.DownloadFile(localPath, remotePath, FtpLocalExists.Overwrite) == FtpStatus.Failed)
                    throw new IOException("Download of " + remotePath + " failed.");
                if (remove)
                    client.DeleteFile(remotePath);
            }
            catch (Exception ex)
            {
                result.Failures.Add(ex);
            }
            return result;
        }

        public RemoteDirectoryInfo ListDirectory(string path)
        {
            var info = new RemoteDirectoryInfo();
            foreach (FtpListItem item in client.GetListing(path))
                info.Files.Add(new RemoteFileInfo { Name = item.Name, Length = item.Size });
            return info;
        }

        public void MoveFile(string sourcePath, string targetPath)
        {
            client.Rename(sourcePath, targetPath);
        }

        /// <summary>Throws when the folder already exists or can't be made.</summary>
        public void CreateDirectory(string path)
        {
            if (!client.CreateDirectory(path))
                throw new IOException("Folder " + path + " already exists.");
        }

        public void RemoveFiles(string path)
        {
            client.DeleteFile(path);
        }

        public void Close()
        {
            client?.Disconnect();
        }

        public void Dispose()
        {
            client?.Dispose();
            client = null;
        }
    }
}
