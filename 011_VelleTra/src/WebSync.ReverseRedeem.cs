/*
 * Reverses a loyalty-point redemption for the receipt in the receiptno field, using two POST calls
 * to IloyalityUrl. A login call with username and password returns a merchant id. That id is
 * stored in the merchantid field and sent with receiptno to the reverse endpoint. The method
 * returns the id parsed from that reply, or 1 when the reply carries one specific message, and 0
 * on a failed login or any other error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Net;
using System.Web.Script.Serialization;
namespace VelleTra
{
    public partial class WebSync
    {
        public int ReverseRedeemTransaction()
        {
            int success = 0;
            string results="";
            string RESS = "";
            int iSTAFFID = 0;
            int iRED_STOCK_ID = 0;
            try
            {
                try
                {
                    using (var webclient = new WebClient())
                    {
                        var responseString = "";
                        var reqparm = new NameValueCollection();
                        reqparm.Add("username", username);
                        reqparm.Add("password", password);
                        reqparm.Add("action", "ch_login/");
                        reqparm.Add("responsetype", "xml");
                        byte[] responsebytes = webclient.UploadValues(IloyalityUrl + "/ch_login/", "POST", reqparm);
                        responseString = Encoding.ASCII.GetString(responsebytes);
                        var serializer = new JavaScriptSerializer();
                        dynamic d = serializer.Deserialize<object>(responseString);
                        // The reply is read as a JSON array, and the first element's merchantid
                        // becomes the staff id; any network or parse error leaves it at 0, so the
                        // reversal step is skipped.
                        iSTAFFID = Convert.ToInt32(d[0]["merchantid"]);
                    }
                }
                catch (Exception ex)
                {
                    iSTAFFID = 0;
                }
                if (iSTAFFID>0)
                {
                    try
                    {
                            // Sets the shared merchantid field, so later calls on this instance
                            // see the logged-in id.
                            merchantid = iSTAFFID.ToString();
                            using (WebClient ws = new WebClient())
                            {
                                var reqparm = new NameValueCollection();
                                reqparm.Add("merchantid", merchantid);
                                reqparm.Add("receiptno",receiptno);
                                reqparm.Add("action", "redeempointsreverse/");
                                reqparm.Add("responsetype", "xml");
                                byte[] responsebytes = ws.UploadValues(IloyalityUrl+"/redeempointsreverse/", "POST", reqparm);
                                RESS= Encoding.ASCII.GetString(responsebytes);
                                results = RESS;
                                var serializer = new JavaScriptSerializer();
                                dynamic d = serializer.Deserialize<object>(RESS);
                                // A reply whose first element lacks a convertible id throws and is
                                // handled by the catch below.
                                iRED_STOCK_ID =Convert.ToInt32(d[0]["id"]);
                            }
                    
                    }
                    catch (Exception ex)
                    {
                        results ="Result :"+ results +" "+ex.StackTrace;
                        iRED_STOCK_ID = 0;
                        var serializer = new JavaScriptSerializer();
                        // Drops the last 24 characters of the raw reply before parsing it again; a
                        // reply shorter than 24 characters makes Remove throw, and the outer
                        // handler then returns 0.
                        RESS = RESS.Remove(RESS.Length - 24);
                        dynamic d = serializer.Deserialize<object>(RESS);
                        string str = Convert.ToString(d[0]["Msg"]);
                        // String.Compare returns 0 only for an exact, case-sensitive match with
                        // the trimmed message, and that match yields a result of 1.
                        int count = String.Compare(str.Trim(), "No Transaction Of Receipt No  .");
                        if (count==0)
                        {
                            iRED_STOCK_ID = 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                results = "Result :" + results + " " + ex.StackTrace;
                iRED_STOCK_ID = 0;
            }
            // results is built up but never returned; only the id leaves the method.
            results = results + " " + receiptno;
            return iRED_STOCK_ID;
        }
    }
}
