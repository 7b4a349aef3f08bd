/*
 * Sends member and points requests to a loyalty web service and returns one value read from each
 * reply. Every method reads fields shared across the partial WebSync class, posts them as form
 * values to IloyalityUrl plus an action path, decodes the reply as ASCII, parses it with
 * JavaScriptSerializer and reads one key from the first element. Those fields must be set before a
 * call. Failures are caught and turned into a returned string rather than thrown.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Collections.Specialized;
using System.Text;
using System.Data;
using System.Web.Script.Serialization;
using System.Runtime.InteropServices;
namespace VelleTra
{
    public partial class WebSync
    {
        public string AddMember()
        {
            try
            {
                var client = new WebClient();
                // An empty password is replaced with a fixed default before it is sent. A null
                // password is not equal to "" and so is passed on unchanged.
                if (mpassword == "")
                {
                    mpassword = "CHANGE_ME";
                }
                var values = new NameValueCollection();
                values.Add("firstname", firstname);
                values.Add("lastname", lastname);
                values.Add("mobileno", mobileno);
                values.Add("emailid", emailid);
                values.Add("password", mpassword);
                values.Add("address1", address1);
                values.Add("address2", address2);
                values.Add("city", city);
                values.Add("pin", pin);
                values.Add("cardno", cardno);
                values.Add("merchantid",merchantid);
                values.Add("dob", DOB);
                values.Add("state", State);
                values.Add("country", country);
                values.Add("userid", createdby);
                // The action name goes both into the form values and into the URL path below, so
                // the two strings must be changed together.
                values.Add("action", "ch_addmember/");
                values.Add("responsetype", "xml");
                var response = client.UploadValues(IloyalityUrl + "/ch_addmember/", values);
                var responseString = Encoding.ASCII.GetString(response);
                // Only this method drops the first eight characters of the reply before parsing. A
                // reply shorter than eight characters makes Remove throw, and the catch then
                // returns "".
                responseString = responseString.Remove(0, 8);
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                dynamic obj = serializer.Deserialize<object>(responseString);   
                // The parsed reply must be a list whose first element holds an "id" key. An empty
                // list or a missing key throws, and the catch turns that into "".
                string id = (Convert.ToString(obj[0]["id"]));
                return id;
             }
            catch (Exception err)
            {
                // Any failure, whether network, parsing or reply shape, yields an empty string, so
                // callers get "" instead of a member id.
                var id = "";
                return id;
            }
        }
        public string GetMemberPoint()
        {
            try
            {
            var client = new WebClient();
            var values = new NameValueCollection();
              values.Add("storeid",merchantid);
              values.Add("emailid", emailid);
              values.Add("mobileno", mobileno);
              values.Add("cardno", cardno);
              values.Add("action", "ch_getmemberpoints/");
            values.Add("responsetype", "xml");
            // This reply is parsed exactly as received, with no characters removed first.
            var response = client.UploadValues(IloyalityUrl + "/ch_getmemberpoints/", values);
            var responseString = Encoding.ASCII.GetString(response);
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            dynamic obj = serializer.Deserialize<object>(responseString);
            // The returned value is the "id" of the first element, not a points total. A reply of
            // the wrong shape falls through to the catch.
            string id = (Convert.ToString(obj[0]["id"]));
            return id;
            }
            catch (Exception err)
            {
                var id = "";
                return id;
            }
        }
        public string AddRewardPoints()
        {
            try
            {
                var client = new WebClient();
             var values = new NameValueCollection();
                    values.Add("userid", userid);
                    values.Add("merchantid", merchantid);
                    values.Add("rewardpoints", rewardpoints);
                    values.Add("recieptnumber", recieptnumber);
                    values.Add("recieptvalue",recieptvalue);
                    values.Add("transactiontype",transactiontype);
                    values.Add("PurchaseValue", PurchaseValue);
                    values.Add("token", token);
                    values.Add("action", "ch_saverewardpoints/");
                    values.Add("responsetype", "xml");
                var response = client.UploadValues(IloyalityUrl + "/ch_saverewardpoints/", values);
                var responseString = Encoding.ASCII.GetString(response);                
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                dynamic obj = serializer.Deserialize<object>(responseString);
                // Reads the "Points" key from the first element. The key name is case-sensitive
                // and must match the reply exactly.
                string id = (Convert.ToString(obj[0]["Points"]));
                return id;
            }
            catch (Exception err)
            {
                // Unlike the first two methods, a failure here returns the exception message. A
                // caller therefore cannot tell error text from a points value by type alone.
                var id = err.Message.ToString();
            var ex = err.StackTrace.ToString();
            return id;
            }
        }
        public string AddRedeemPoints()
        {
            try
            {
                var client = new WebClient();
                var values = new NameValueCollection();
                values.Add("userid", userid);
                values.Add("merchantid", merchantid);
                values.Add("transactiontype", transactiontype);
                values.Add("transactionvalue", transactionvalue);
                values.Add("redeempoints", redeempoints);
                values.Add("totalpoints", totalpoints);
                values.Add("receiptno", receiptno);
                values.Add("receiptval", receiptval);
                values.Add("token", token);
                // The token and otp fields are both sent with this request, so both must be set
                // before the call.
                values.Add("otp", otp);
                values.Add("action", "seg_saveredeempoints/");
                values.Add("responsetype", "xml");

                var response = client.UploadValues(IloyalityUrl + "/seg_saveredeempoints/", values);
                var responseString = Encoding.ASCII.GetString(response);
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                dynamic obj = serializer.Deserialize<object>(responseString);
                // The key contains a space and must match the reply's key exactly, or the lookup
                // throws into the catch.
                string id = (Convert.ToString(obj[0]["Redeem Points"]));
                return id;                
            }
            catch (Exception err)
            {
                // As in AddRewardPoints, the exception message is returned in place of the
                // redeemed points value.
                var id = err.Message.ToString();
                return id;
            }
        }
    }
}
