/*
 * Exposes a COM-visible class to callers outside .NET. One method shows a .NET message box and
 * returns fixed text. The other fetches a URL and returns its response body as text, or the
 * exception message if the fetch fails, so the caller always gets a string back.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
//Sending via TXT URL
namespace SolveNix
{
    /// <summary>
    /// AutoDual generates a dual class interface, so COM clients can call these members through
    /// early or late binding.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Interop01Class
    {
        public string url;
        public string CallDotNet(string message)
        {
            MessageBox.Show(

              String.Format(
               "Message Box in .NET showing {0} from Clarion.",
                   message
               )
        );

            return "This text returned from .NET";
        }
        public  string SendSMS(string TxtUrl)
        {
            string strRetValue;
            Stream DataStream;
            string url = TxtUrl;
            
            try
            {

                // WebRequest.Create chooses the protocol handler from the URL scheme, and
                // GetResponse blocks until the server answers.
                System.Net.WebRequest myRequest = System.Net.WebRequest.Create(TxtUrl);
                System.Net.WebResponse myResponse = myRequest.GetResponse();

                DataStream = myResponse.GetResponseStream();
                StreamReader objReader;
                Encoding objEncode = Encoding.GetEncoding("utf-8");

                objReader = new StreamReader(DataStream, objEncode);

                // The whole response body is read at once and decoded as UTF-8.
                strRetValue = objReader.ReadToEnd();

                Console.WriteLine(strRetValue);
                objReader.Close();

                DataStream.Close();
                if (myResponse != null)
                {
                    myResponse.Close(); //强制关闭WebResponse类   
                }

            }
            catch (Exception ex)
            {
                // Any failure ends here, such as a malformed URL or an HTTP error status. The
                // message text is returned in place of the body, so callers must tell the two
                // apart themselves.
                strRetValue = ex.Message.ToString();     //返回错误信息 ;
            }

            return strRetValue;
        }
    }
}
