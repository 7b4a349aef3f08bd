/*
 * A COM-visible object whose public string fields carry request values, and whose methods post
 * those values as form data to endpoints built from IloyalityUrl. Each reply is decoded as ASCII,
 * parsed with JavaScriptSerializer, and read from the first element of the returned array.
 * ValidationOfOtp chains three calls: the login result supplies the merchant id, the merchant id
 * drives the member lookup, and the member id drives OTP validation. Callers set the fields before
 * calling a method.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Runtime.InteropServices;
using System.Net;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Net.NetworkInformation;

namespace VelleTra
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("WebSync")]
    [ComVisible(true)]
    public partial class WebSync
    {
        public String username;
        public String password;
        public String storeid;
        public String emailid;
        public String mobileno;
        public String cardno;
        public String firstname;
        public String lastname;
        /// <summary>
        /// Base address that every endpoint path is appended to, for example IloyalityUrl +
        /// "/ch_login".
        /// </summary>
        public String IloyalityUrl;
        public String address1;
        public String address2;
        public String pin;
        public String city;
        public String mpassword;
        public String memberpin;
        public String State;
        public String country;
        public String createdby;
        public String DOB;
        public String userid;
        /// <summary>
        /// ValidationOfOtp overwrites this with the id returned by login, so it keeps that value
        /// after the call.
        /// </summary>
        public String merchantid;
        public String rewardpoints;
        public String receiptno;
        public String receiptval;
        public String totalpoints;
        public String transactiontype;
        public String PurchaseValue;
        public String token;
        public String transactionvalue;
        public String redeempoints;
        public String otp;
        public String Paction;
        public String BillItemArray;
        public String SegName;
        public String makingamnt;
        public String metalamnt;
        public String stoneamnt;
        public String skuno;
        public String productgrp;
        public String discnt;
        public String rwdpoints;
        public String redeemamnt;
        public String mobile;
        public String recieptnumber;
        public String recieptvalue;
        public String GetOTP;
        public String GetDiscAmount;
        public String GetUserid;
        /// <summary>
        /// Returns 1 only when login, member lookup and OTP validation all succeed and the final id
        /// is above zero. Any other outcome returns 0, and an exception in any step ends the chain
        /// without rethrowing.
        /// </summary>
        public int ValidationOfOtp()
        {
            // A zero in merid or memCode marks a failed step and stops the later requests from
            // being sent.
            int merid = 0;
            int memCode = 0;
            int returnVar = 0;
            string log = "";
            try
            {
                WebClient vClient = new WebClient();
                NameValueCollection vInfo = new NameValueCollection();
                vInfo.Add("username", this.username);
                vInfo.Add("password", this.password);
                vInfo.Add("action", "ch_login/");
                vInfo.Add("responsetype", "xml");
                var vResponse = vClient.UploadValues(this.IloyalityUrl + "/ch_login", vInfo);
                var vResult = Encoding.ASCII.GetString(vResponse);
                log = vResult;
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                dynamic result = serializer.Deserialize<object>(vResult);
                // Expects a JSON array of objects. A reply whose first element has merchantid "42"
                // gives merid 42. A missing key, a non-array reply or a non-numeric value throws
                // and is caught below.
                merid = Convert.ToInt32(result[0]["merchantid"]);
            }
            catch (Exception ex)
            {
                // Any network, parse or conversion error becomes 0, so the member lookup and OTP
                // steps are skipped.
                merid = 0;
            }
            if (merid > 0)
            {
                try
                {
                    // The login result, not the storeid field, is what gets sent as storeid in the
                    // next request.
                    this.merchantid = merid.ToString();
                    WebClient vClient = new WebClient();
                    NameValueCollection vInfo = new NameValueCollection();
                    vInfo.Add("storeid", this.merchantid);
                    vInfo.Add("emailid", this.emailid);
                    vInfo.Add("mobileno", this.mobileno);
                    vInfo.Add("cardno", this.cardno);
                    vInfo.Add("action", "ch_getmemberpoints/");
                    vInfo.Add("responsetype", "xml");
                    var vResponse = vClient.UploadValues(this.IloyalityUrl + "/ch_getmemberpoints/", vInfo);
                    var vResult = Encoding.ASCII.GetString(vResponse);
                    log = vResult;
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    dynamic result = serializer.Deserialize<object>(vResult);
                    // The member's numeric id is read from the "id" key and is later sent as
                    // userid for OTP validation.
                    memCode = Convert.ToInt32(result[0]["id"]);
                }
                catch (Exception ex)
                {
                    memCode = 0;
                }
                if (memCode > 0)
                {
                    try
                    {


                        WebClient vClient = new WebClient();
                        NameValueCollection vInfo = new NameValueCollection();
                        vInfo.Add("userid", memCode.ToString());
                        vInfo.Add("otp", this.otp);
                        vInfo.Add("action", "ch_validateotp/");
                        vInfo.Add("responsetype", "xml");
                        var vResponse = vClient.UploadValues(this.IloyalityUrl + "/ch_validateotp/", vInfo);
                        var vResult = Encoding.ASCII.GetString(vResponse);
                        log = vResult;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        dynamic result = serializer.Deserialize<object>(vResult);
                        // This local shadows the token field, so the field is left unchanged. Only
                        // a positive id counts as a valid OTP.
                        int token = Convert.ToInt32(result[0]["id"]);
                        if (token > 0)
                        {
                            returnVar = 1;
                        }
                    }
                    catch (Exception ex)
                    {
                        // returnVar is set only after a successful parse, so any failure in this
                        // step returns 0.
                        return returnVar;
                    }
                }
            }
            return returnVar;
        }



        /// <summary>
        /// Performs the same login request as the first step of ValidationOfOtp but has no
        /// try/catch, so request and parse errors reach the caller. The merchantid value is
        /// returned as read, without numeric conversion.
        /// </summary>
        public string MerchantLogin1()
        {
            WebClient vClient = new WebClient();
            NameValueCollection vInfo = new NameValueCollection();
            vInfo.Add("username", this.username);
            vInfo.Add("password", this.password);
            vInfo.Add("action", "ch_login/");
            vInfo.Add("responsetype", "xml");
            var vResponse = vClient.UploadValues(this.IloyalityUrl + "/ch_login", vInfo);
            var vResult = Encoding.ASCII.GetString(vResponse);
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            dynamic result = serializer.Deserialize<object>(vResult);
            string merid = result[0]["merchantid"];
            return merid;
        }

        /// <summary>
        /// Posts the credentials to /ch_login2. Errors from the request or the decoding propagate
        /// to the caller because nothing here catches them.
        /// </summary>
        public void MemberLogin()
        {
            WebClient vClient = new WebClient();
            NameValueCollection vInfo = new NameValueCollection();
            vInfo.Add("username", this.username);
            vInfo.Add("password", this.password);
            vInfo.Add("action", "ch_login2");
            vInfo.Add("responsetype", "xml");
            var vResponse = vClient.UploadValues(this.IloyalityUrl + "/ch_login2", vInfo);
            var vResult = Encoding.ASCII.GetString(vResponse);
        }
    }
}
