/*
 * Requests a member one-time password from the loyalty service by posting the instance's user,
 * store and mobile values as a form, and returns the OTP field of the first JSON object in the
 * reply.
 */
using System;
using System.Text;
using System.Net;
using System.Collections.Specialized;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Configuration;
using System.Windows.Forms;

namespace VelleTra
{
    public partial class WebSync
    {
        public string GenerateOtpToSms1()
        {
            WebClient client = new WebClient();
            NameValueCollection oParams = new System.Collections.Specialized.NameValueCollection();
            oParams.Add("userid", userid);
            oParams.Add("storeid", storeid);
            oParams.Add("mobile", mobile);
            oParams.Add("action", "ch_getmemberotp/");
            oParams.Add("responsetype", "xml");
            MessageBox.Show("userid"+userid);
            MessageBox.Show("storeid"+storeid);
            MessageBox.Show("mobile"+mobile);
            // UploadValues sends the pairs as a form-encoded POST and blocks until the reply body
            // arrives.
            byte[] byResult = client.UploadValues(IloyalityUrl + "/ch_getmemberotp", oParams);
            string jsondata = System.Text.Encoding.ASCII.GetString(byResult);
            var jsonResp = new JavaScriptSerializer();
            var data = jsonResp.Deserialize<dynamic>(jsondata);
            // The JSON array deserializes to an object array of dictionaries, so an empty array or
            // a missing "OTP" key throws here.
            string datas = Convert.ToString(data[0]["OTP"]);
            return datas;
        }

    }
}
