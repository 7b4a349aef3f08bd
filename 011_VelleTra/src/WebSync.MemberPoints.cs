/*
 * Both methods call a loyalty web service in two steps. A POST to ch_login with the username and
 * password fields returns a merchant id, and only a positive id leads to a second POST, which
 * fetches either a member's points or the reward points for a purchase value. Each response is
 * decoded as ASCII and parsed with JavaScriptSerializer as an array, and the result is read from
 * its first element. Any failure in either step gives 0, so a returned 0 cannot tell a failed
 * request from a real zero.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Web;
using System.Net;
using System.Web.Script.Serialization;
using System.Net.NetworkInformation;

namespace VelleTra
{
    public partial class WebSync
    {
        /// <summary>
        /// Returns the points of the member matched by mobileno and cardno at the store id from the
        /// login. It returns 0 if the login fails, the id is not positive, or any request or
        /// parsing step throws.
        /// </summary>
        public int GetMemberPoints()
        {
            int result = 0;
            int mainMerchantId = 0;
            int points = 0;

            try
            {
                // This inner catch turns any login failure (a network error, an unparsable body or
                // a missing merchantid key) into id 0, which skips the points request.
                try
                {
                    using (WebClient w = new WebClient())
                    {
                        var reqparm = new System.Collections.Specialized.NameValueCollection();
                        reqparm.Add("username", username);
                        reqparm.Add("password", password);
                        reqparm.Add("action", "ch_login");
                        reqparm.Add("responsetype", "xml");
                        byte[] responsebytes = w.UploadValues(IloyalityUrl + "/ch_login", "POST", reqparm);
                        string responsebody = Encoding.ASCII.GetString(responsebytes);
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        var objText = js.Deserialize<dynamic>(responsebody); ;
                        // The login body must parse to an array whose first object has merchantid.
                        // For example, [{"merchantid":"42"}] gives 42, because Convert.ToInt32
                        // accepts either a number or a numeric string.
                        mainMerchantId = Convert.ToInt32(objText[0]["merchantid"]);
                    }
                }
                catch (Exception ex)
                {
                    mainMerchantId = 0;
                }

                // A zero or negative id means no usable login, so points stays 0 and is returned.
                if (mainMerchantId > 0)
                {
                    try
                    {
                        // The id from the login is also stored in merchantid, so the field changes
                        // as a side effect; it is sent below as the storeid.
                        merchantid = mainMerchantId.ToString();
                        using (WebClient w = new WebClient())
                        {
                            var reqparm = new System.Collections.Specialized.NameValueCollection();
                            reqparm.Add("storeid", merchantid);
                            reqparm.Add("mobileno", mobileno);
                            reqparm.Add("cardno", cardno);
                            reqparm.Add("action", "ch_getmemberpoints/");
                            reqparm.Add("responsetype", "xml");
                            byte[] responsebytes = w.UploadValues(IloyalityUrl + "/ch_getmemberpoints/", "POST", reqparm);
                            string responsebody = Encoding.ASCII.GetString(responsebytes);
                            JavaScriptSerializer js = new JavaScriptSerializer();
                            var objText = js.Deserialize<dynamic>(responsebody); ;
                            // A value that is not an integer, such as "12.5", makes
                            // Convert.ToInt32 throw, and the catch below turns that into 0.
                            points = Convert.ToInt32(objText[0]["points"]);
                        }
                    }
                    catch (Exception ex)
                    {
                        points = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer catch returns 0 for anything the inner catches do not handle.
                points = 0;
            }
            return points;
        }

        /// <summary>
        /// Runs the same login step as GetMemberPoints, then asks how many reward points
        /// PurchaseValue would earn and returns them as a float. It returns 0 on any failure.
        /// </summary>
        public float CalculatePoints()
        {
            int result = 0;
            int mainMerchantId = 0;
            float points = 0;
            string objText = "";
            try
            {
                try
                {
                    using (WebClient w = new WebClient())
                    {
                        var reqparm = new System.Collections.Specialized.NameValueCollection();
                        reqparm.Add("username", username);
                        reqparm.Add("password", password);
                        reqparm.Add("action", "ch_login");
                        reqparm.Add("responsetype", "xml");
                        byte[] responsebytes = w.UploadValues(IloyalityUrl + "/ch_login", "POST", reqparm);
                        string responsebody = Encoding.ASCII.GetString(responsebytes);
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        var objText1 = js.Deserialize<dynamic>(responsebody); ;
                        mainMerchantId = Convert.ToInt32(objText1[0]["merchantid"]);
                    }
                }
                catch (Exception ex)
                {
                    mainMerchantId = 0;
                }
                if (mainMerchantId > 0)
                {
                    try
                    {
                        // As in GetMemberPoints, the login id overwrites the shared merchantid
                        // field, but here it is sent under the key merchantid.
                        merchantid = mainMerchantId.ToString();
                        using (WebClient w = new WebClient())
                        {
                            var reqparm = new System.Collections.Specialized.NameValueCollection();
                            reqparm.Add("merchantid", merchantid);
                            // PurchaseValue is sent as it stands; this method neither formats nor
                            // checks it.
                            reqparm.Add("purchasevalue", PurchaseValue);
                            reqparm.Add("action", "ch_get_rewardpoints_new/");
                            reqparm.Add("responsetype", "xml");
                            byte[] responsebytes = w.UploadValues(IloyalityUrl + "/ch_get_rewardpoints_new/", "POST", reqparm);
                            objText = Encoding.ASCII.GetString(responsebytes);
                            JavaScriptSerializer js = new JavaScriptSerializer();
                            var objText2 = js.Deserialize<dynamic>(objText); ;
                            // If v_reward_points arrives as a string, Convert.ToSingle parses it
                            // with the current culture. For example, "2.5" gives 2.5 only where
                            // the period is the decimal separator; elsewhere it can throw or parse
                            // to a different number.
                            points = Convert.ToSingle(objText2[0]["v_reward_points"]);
                        }
                    }
                    catch (Exception ex)
                    {
                        points = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                points = 0;
            }
            return points;
        }
    }
}
