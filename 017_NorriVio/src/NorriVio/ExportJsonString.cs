/*
 * Exposes, through COM, a call that posts the caller's JSON text as plain text to an email-log
 * server and stores the server's reply in ErrorFlag. When the call returns it returns 1, so the
 * reply text is where a caller looks for the outcome.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Tve.AcmeIce.Tagit;
using System.Net;
using System.Runtime.InteropServices;
using TagitIce;
using System.Web.Script.Serialization;


namespace NorriVio
{
    [ProgId("ExportJsonString")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class ExportJsonString
    {
        public string APIJsonString = String.Empty;
        public string ErrorFlag = String.Empty;

        /**APIJsonString is a JSON string prepared by the caller */
        public int SendExportJsonString()
        {

            // Clearing first means that if UploadData throws, ErrorFlag holds no reply from an
            // earlier call.
            ErrorFlag = "";
            WebClient w = new WebClient();
            string URI = Properties.Settings.Default.ExportJsonStringServer + "/acme-email-web/StoreAcmeLog/1";

            w.Headers[HttpRequestHeader.Accept] = "text/plain";
            w.Headers[HttpRequestHeader.ContentType] = "text/plain";

            byte[] response =
            w.UploadData(URI, System.Text.Encoding.UTF8.GetBytes(APIJsonString));

            string s = System.Text.Encoding.ASCII.GetString(response);
            ErrorFlag = s;

            return 1;

        }


    }
}
