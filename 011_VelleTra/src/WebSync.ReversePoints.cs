/*
 * Posts a merchant id and receipt number as form fields to the reverse-points endpoint under the
 * loyalty base URL. It then parses the reply as JSON and returns the "Msg" text from its first
 * element.
 */
namespace VelleTra
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Net;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;
    using System.Text;
    using Microsoft.Win32;
    using System.Collections.Specialized;
    using System.Windows.Forms;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;



    public partial class WebSync
    {

       
       
        /// <summary>
        /// Reads the merchantid and recieptnumber fields, so both must be set before this method is
        /// called.
        /// </summary>
        public string loylity()
        {
            WebClient client = new WebClient();
            string merchant_id = merchantid;
            string reciept_number = recieptnumber;

            NameValueCollection vals = new NameValueCollection();

            //Add Variables
            vals.Add("merchantid", merchant_id);
            vals.Add("recieptnumber", reciept_number);
            vals.Add("action", "reversepoints/");
            vals.Add("responsetype", "xml");

            // UploadValues sends the collection as a form POST and blocks until the reply arrives.
            byte[] responsebytes = client.UploadValues(IloyalityUrl + "/reversepoints.php/", vals);
            // Convert the Response Bytes to a string so as the data can be studied
            string responsebody = Encoding.ASCII.GetString(responsebytes);
            // The reply must be a JSON array whose first element is an object with a "Msg" key,
            // otherwise the indexing below throws.
            JavaScriptSerializer oSerializer = new JavaScriptSerializer();

            // Drops the last 24 characters before parsing, and a reply shorter than 24 characters
            // throws ArgumentOutOfRangeException.
            responsebody = responsebody.Remove(responsebody.Length - 24);

            // Deserialize our JSON into an object
            dynamic Obj = oSerializer.Deserialize<object>(responsebody);

            //Read Sucess Status 
            string successstatus = Convert.ToString(Obj[0]["Msg"]);
            int compare = String.Compare(successstatus.Trim(), "No Transaction Of Receipt No  .");
            return successstatus;
        }

        
    }
}
