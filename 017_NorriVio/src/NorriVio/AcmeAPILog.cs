/*
 * Exposes, through COM, a way to post a caller-supplied text payload to a logging server, and a
 * registration check that shows a message box and sets registered to "1". Callers set APIString
 * first, then call SendAcmeAPILog.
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
    [ProgId("AcmeAPILog")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class AcmeAPILog
    { 
        public string registered = String.Empty;


        public int isregistered()
        {
            MessageBox.Show("Galledor Registered");
            registered = "1";
            return 1;

        }

        public string APIString = String.Empty;




        public int SendAcmeAPILog()
        {
           
            WebClient w = new WebClient();
            string URI = Properties.Settings.Default.AcmeAPILogServer + "/acme-infinity-galledor/StoreAcmeGalledorLog/1";

            w.Headers[HttpRequestHeader.Accept] = "text/plain";
            w.Headers[HttpRequestHeader.ContentType] = "text/plain";

            // UploadData issues a POST and throws WebException on failure, so reaching the return
            // means the server replied.
            byte[] response =
            w.UploadData(URI, System.Text.Encoding.UTF8.GetBytes(APIString));

            string s = System.Text.Encoding.ASCII.GetString(response);



            return 0;

        }



    }

}
