/*
 * Both methods log in to the loyalty service by posting username and password to IloyalityUrl +
 * "/ch_login/". They read merchantid from the first element of the decoded reply and store it in
 * the merchantid field. Only when that id is positive do they send a second form post.
 * ReverseTransaction sends receiptno to reversepoints and returns a status number.
 * CalculateDiscountFromRedeemPoints sends redeempoints and parses the reply as a discount. The
 * username, password, IloyalityUrl, receiptno and redeempoints fields must be set before calling,
 * and every failure ends in a return of 0 rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Collections.Specialized;
using System.Web.Script.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VelleTra
{
    public partial class WebSync
    {
        /// <summary>
        /// Returns the id from the first element of the reversepoints reply. It returns 1 when that
        /// reply instead carries the exact "no transaction" message, and 0 when login, either
        /// request or any parsing step fails.
        /// </summary>
        public int ReverseTransaction()
        {
            int storeid = 0;
            string result = "";
            string txtresponse = "";
            int flag = 0;
            int flag2 = 0;
            try
            {
                WebClient client = new WebClient();
                NameValueCollection formData = new NameValueCollection();
                formData["username"] = username;
                formData["password"] = password;
                formData["action"] = "ch_login/";
                formData["responsetype"] = "xml";
                // UploadValues sends the values as a form-encoded POST, and the reply bytes are
                // decoded as ASCII before JSON parsing.
                byte[] responseBytes = client.UploadValues(IloyalityUrl + "/ch_login/", formData);
                string res = System.Text.Encoding.ASCII.GetString(responseBytes);

                var serializer = new JavaScriptSerializer();

                dynamic jsonObj = serializer.Deserialize<object>(res);
                try
                {
                    // If the reply is not an array or its first element lacks a numeric
                    // merchantid, the lookup throws and flag becomes 0, which skips the reversal
                    // request entirely.
                    flag = Convert.ToInt32(jsonObj[0]["merchantid"]);
                }
                catch (Exception ex)
                {
                    flag = 0;
                }
                if (flag > 0)
                {
                    try
                    {
                        // Overwrites the shared merchantid field, so later calls on this instance
                        // use the id from the most recent login.
                        merchantid = flag.ToString();

                        WebClient client2 = new WebClient();
                        NameValueCollection formData2 = new NameValueCollection();
                        formData2["merchantid"] = merchantid;
                        formData2["receiptno"] = receiptno;
                        formData2["action"] = "reversepoints/";
                        formData2["responsetype"] = "xml";

                        byte[] responseBytes2 = client2.UploadValues(IloyalityUrl + "/reversepoints/", formData2);
                        txtresponse = System.Text.Encoding.ASCII.GetString(responseBytes2);
                        result = txtresponse;
                        var serializer2 = new JavaScriptSerializer();

                        dynamic jsonObj2 = serializer2.Deserialize<object>(txtresponse);
                        try
                        {
                            // A reply whose first element has no integer id falls into the catch,
                            // which tries to read it as a message instead.
                            storeid = Convert.ToInt32(jsonObj2[0]["id"]);
                        }
                        catch (Exception ex)
                        {
                            result = "Result :" + result + " " + ex.StackTrace;
                            storeid = 0;
                            var serializer3 = new JavaScriptSerializer();
                            // Drops the last 24 characters before parsing again; a reply shorter
                            // than that makes Remove throw, which the outer catch turns into 0.
                            txtresponse = txtresponse.Remove((txtresponse.Length) - 24);
                            dynamic jsonObj3 = serializer3.Deserialize<object>(txtresponse);
                            string stuff = Convert.ToString(jsonObj3[0]["Msg"]);

                            // Only this exact text, including its double space, counts as success
                            // and yields 1; any other message leaves storeid at 0.
                            if (string.Compare(stuff.Trim(), "No Transaction Of Receipt No  .") == 0)
                            {
                                storeid = 1;
                            }
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        result = "Result :" + result + " " + ex.StackTrace;
                        storeid = 0;
                    }
                }
            }
            catch(Exception ex)
            {
                result = "Result :" + result + " " + ex.StackTrace;
                storeid = 0;
            }
            result = result + " " + receiptno;
            return storeid;
        }

        /// <summary>
        /// Returns the value parsed from the seg_calculateredeempointsvalue reply, or 0 when login
        /// fails or any step throws.
        /// </summary>
        public double CalculateDiscountFromRedeemPoints()
        {
            int storeid = 0;
            double discountValue = 0;
            string textResponse = "";

            try
            {
                WebClient client = new WebClient();
                NameValueCollection formData = new NameValueCollection();
                formData["username"] = username;
                formData["password"] = password;
                formData["action"] = "ch_login/";
                formData["responsetype"] = "xml";
                byte[] responseBytes = client.UploadValues(IloyalityUrl + "/ch_login/", formData);
                string res = System.Text.Encoding.ASCII.GetString(responseBytes);

                var serializer = new JavaScriptSerializer();

                dynamic jsonObj = serializer.Deserialize<object>(res);
                try
                {
                    storeid = Convert.ToInt32(jsonObj[0]["merchantid"]);
                }
                catch (Exception ex)
                {
                    storeid = 0;
                }
                if (storeid > 0)
                {
                    try
                    {
                        merchantid = storeid.ToString();

                        WebClient client2 = new WebClient();
                        NameValueCollection formData2 = new NameValueCollection();
                        // The merchant id from login is sent under the key "storeid" for this
                        // action.
                        formData2["storeid"] = merchantid;
                        formData2["redeempoints"] = redeempoints;
                        formData2["action"] = "seg_calculateredeempointsvalue/";
                        formData2["responsetype"] = "xml";

                        byte[] responseBytes2 = client2.UploadValues(IloyalityUrl + "/seg_calculateredeempointsvalue/", formData2);
                        textResponse = System.Text.Encoding.ASCII.GetString(responseBytes2);

                        // Strips the first 28 characters and the final one, then parses the rest
                        // with invariant culture, so "." is the decimal separator. For example, a
                        // 28-character prefix followed by "12.5" and one trailing character gives
                        // 12.5. A reply shorter than 28 characters makes Remove throw.
                        textResponse = textResponse.Remove(0, 28);
                        textResponse = textResponse.Substring(0, textResponse.Length - 1);

                        discountValue = Convert.ToDouble(textResponse, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch(Exception ex)
                    {
                        // Failures in the second request show a message box before returning 0,
                        // while login failures below return 0 without one.
                        MessageBox.Show("Catch" + ex.Message.ToString());
                        discountValue = 0;
                    }
                }
            }
            catch(Exception ex)
            {
                discountValue = 0;
            }

            return discountValue;
        }
    }
}
