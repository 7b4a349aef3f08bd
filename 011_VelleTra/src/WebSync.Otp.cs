/*
 * Obtains a one-time passcode for a loyalty member through three chained form posts under
 * IloyalityUrl. A sign-in yields a merchant id, a lookup by store, email, mobile and card number
 * yields a member id, and a final request for that member and mobile yields the OTP. Each step
 * runs only when the previous one gave a positive id, and an exception inside any step ends in a
 * return of 0. The sign-in's merchant id is kept in merchantid and reused as storeid and sid.
 * ValidateOtp sends no request.
 */
namespace VelleTra
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class WebSync
    {
        // Methods
        public long GenerateOtpToSms()
        {
            int engageID = 0;
            int lID = 0;
            // status is the only value returned: 0L on every failure path, otherwise the OTP read
            // as a number.
            long status = 0L;
            string result = "xxxx";
            try
            {
                System.Net.WebClient engageClient = new System.Net.WebClient();
                System.Collections.Specialized.NameValueCollection engageNameValues = new System.Collections.Specialized.NameValueCollection();

                engageNameValues.Add("username", this.username);
                engageNameValues.Add("password", this.password);
                engageNameValues.Add("action", "ch_login/");
                engageNameValues.Add("responsetype", "xml");

                // Sign-in posts the stored credentials as form fields to "/ch_login/" under
                // IloyalityUrl.
                byte[] responsebytes = engageClient.UploadValues(this.IloyalityUrl + "/ch_login/", engageNameValues);
                // Encoding.ASCII replaces any non-ASCII byte in the reply with '?', so only ASCII
                // content survives decoding.
                string outpus = System.Text.Encoding.ASCII.GetString(responsebytes);
                result = outpus;
                System.Web.Script.Serialization.JavaScriptSerializer jss1 = new System.Web.Script.Serialization.JavaScriptSerializer();
                dynamic dyn1 = jss1.Deserialize<dynamic>(outpus);

                // The reply is read as a JSON array whose first element carries merchantid; a
                // non-array body, a missing key or a non-numeric value throws and is caught here,
                // leaving engageID at 0.
                engageID = Convert.ToInt32(dyn1[0]["merchantid"]);
            }
            catch (Exception exeError)
            {
                engageID = 0;
            }
            // A merchant id of 0 or below, including the failure case, skips both later requests
            // and returns 0.
            if (engageID > 0)
            {
                try
                {
                    // The id is stored on the instance before the lookup, so it stays set even if
                    // the later steps fail.
                    this.merchantid = engageID.ToString();
                    System.Net.WebClient engageClient1 = new System.Net.WebClient();
                    System.Collections.Specialized.NameValueCollection engageNameValues1 = new
                    System.Collections.Specialized.NameValueCollection();
                    engageNameValues1.Add("storeid", this.merchantid);
                    engageNameValues1.Add("emailid", this.emailid);
                    engageNameValues1.Add("mobileno", this.mobileno);
                    engageNameValues1.Add("cardno", this.cardno);
                    engageNameValues1.Add("action", "ch_getmemberpoints/");
                    engageNameValues1.Add("responsetype", "xml");
                    byte[] responsebytes1 = engageClient1.UploadValues(this.IloyalityUrl + "/ch_getmemberpoints/", engageNameValues1);
                    string outpus1 = System.Text.Encoding.ASCII.GetString(responsebytes1);
                    result = outpus1;
                    System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                    dynamic dyn = jss.Deserialize<dynamic>(outpus1);
                    // The first element's id is taken as the member id that the OTP request sends
                    // as userid.
                    lID = Convert.ToInt32(dyn[0]["id"]);
                }
                catch (Exception exeError)
                {
                    lID = 0;
                }
                // Without a positive member id no OTP is requested and status remains 0.
                if (lID > 0)
                {
                    try
                    {
                        System.Net.WebClient engageClient1 = new System.Net.WebClient();
                        string userid = lID.ToString();
                        string sid = merchantid;
                        System.Collections.Specialized.NameValueCollection engageNameValues1 = new System.Collections.Specialized.NameValueCollection();
                        engageNameValues1.Add("userid", userid);
                        engageNameValues1.Add("sid", sid);
                        engageNameValues1.Add("mobile", this.mobileno);
                        engageNameValues1.Add("action", "ch_getmemberotp/");
                        engageNameValues1.Add("responsetype", "xml");
                        byte[] responsebytes1 = engageClient1.UploadValues(this.IloyalityUrl + "/ch_getmemberotp/", engageNameValues1);
                        string outpus1 = System.Text.Encoding.ASCII.GetString(responsebytes1);
                        result = outpus1;
                        System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        dynamic dyn = jss.Deserialize<dynamic>(outpus1);
                        // result ends up holding the OTP value from the reply, and the method
                        // returns it as status.
                        result = Convert.ToString(dyn[0]["OTP"]);
                        // TryParse leaves status at 0 for text that isn't a whole number, so
                        // "12a4" gives 0 while "4821" gives 4821; leading zeros are lost, so
                        // "0482" becomes 482.
                        long.TryParse(result, out status);
                    }

                    catch (Exception exeError)
                    {
                        // Every exit returns status, which stays 0L unless the OTP was read.
                        return status;
                    }

                }
                return status;
            }
            return status;
        }

        /// <summary>
        /// Returns the constant "XXX" without reading any state or contacting the server.
        /// </summary>
        public string ValidateOtp()
        {
            string result = "XXX";
            return result;
        }

        // Fields
        public string[] BillArray = new string[500];
    }
}
