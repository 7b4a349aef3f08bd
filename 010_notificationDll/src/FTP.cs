using System;
using System.IO;
using System.Net;

namespace notificationDll
{
    /// <summary>
    /// Uploads a file that ClsNotificationApp then hands on as a link (messaging API, SMS).
    /// </summary>
    class FTP
    {
        /// <summary>
        /// Stores the local file at the ftp:// address; on failure returns false with the error in f_Result.
        /// </summary>
        public bool UploadFileToFTP(string f_FtpURL, string f_FileFullPath, string f_UserName, string f_Password, ref string f_Result)
        {
            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(f_FtpURL));
                request.Credentials = new NetworkCredential(f_UserName, f_Password);
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.UseBinary = true;
                byte[] content = File.ReadAllBytes(f_FileFullPath);
                request.ContentLength = content.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(content, 0, content.Length);
                }
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    f_Result = response.StatusDescription;
                }
                return true;
            }
            catch (Exception ex)
            {
                f_Result = ex.Message;
                return false;
            }
        }
    }
}
