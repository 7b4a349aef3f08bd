/*
 * Runs one payment through a terminal gateway over HTTP. It uploads the transaction and polls its
 * status every two seconds while pending; when the status fails or stays pending through the loop,
 * it asks the user whether to cancel and retry or cancel and stop. PineLabApiReq is the entry
 * point: it stores the connection string and request JSON in static fields, reads the debug flag,
 * loads the base address and three paths from APISettings, and copies the merchant and terminal
 * fields from the JSON before the loop. UploadTransaction sets PlutusTranxId, which CallStatusApi
 * and CancelReq put into the bodies they build, so an upload has to be accepted before either is
 * called. All working state is static and outlives a single call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Net;
using System.IO;
using System.Threading;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web.Script.Serialization;

namespace DorteNex
{
    public class PineLabApi
    {
        /// <summary>
        /// "Y" shows message boxes with the requests and replies; GetDebugStatus sets it at the
        /// start of each PineLabApiReq call.
        /// </summary>
        static string isDebugModeEnable = "";
        static string Urn = "";
        static string EndPointForStatus = new Ini("acmesettings.ini").GetValue("WorldLineStatusCheck", "Urls", "https://esbuat.in.worldline-solutions.com:8443/retail/statusCheckType4?urn=");
        static string EndPointUrl = "" ;
        /// <summary>
        /// 0 means the next loop pass uploads the transaction; 1 means an upload was accepted and
        /// passes only poll the status. Every break in the loop leaves it at 0.
        /// </summary>
        static int Flag = 0;
        static string Owncode = "";
        static string PayTypestr = "";
        static string JsonRes = "";
        static string ConnectionString = "";
        static string CodeException = "";
        static string Finalresponse = "";
        static string JsonResponse = "";

        /// <summary>
        /// Paths appended to EndPointUrl to form the upload, status and cancel addresses; filled by
        /// GetUrls.
        /// </summary>
        static string UploadTransUrl = "";
        static string StatusCheckUrl = "";
        static string CancelUrl = "";

        /// <summary>
        /// Reference id of the transaction being tracked. UploadTransaction sets it, and it is
        /// cleared before a retry so the next upload supplies a new one.
        /// </summary>
        static string PlutusTranxId = "";

        static string MainJson = "";
        static string MerchantID = "";
        static string SecurityToken = "";
        static string IMEI = "";
        static string MerchantStorePosCode = "";

        /// <summary>
        /// Amount from the request JSON with "00" appended as text; used only in the cancel body.
        /// </summary>
        static string Amount = "";

        /// <summary>
        /// Reloads the settings file on each call. A failure is shown in a message box and leaves
        /// the previous flag value.
        /// </summary>
        private static void GetDebugStatus()
        {
            try
            {
                Ini ini = new Ini("acmesettings.ini");
                ini.Load();
                isDebugModeEnable = ini.GetValue("debug", "PineLabApi");


                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("PineLabTerminalApi Debug : " + isDebugModeEnable);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception GetDebugStatus: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the gateway settings from the APISettings row with OwnCode 96: ENDPOINT is the
        /// base address, and HeaderKey1, HeaderKey2 and HeaderKey3 hold the upload, status and
        /// cancel paths. If several rows match, the last one read wins; if none match, the fields
        /// keep their previous values. ConnectionString must be set first.
        /// </summary>
        private static void GetUrls()
        {
            try
            {
                string sqlPineLabHeaderInfo = "SELECT ENDPOINT,HeaderKey1,HeaderKey2,HeaderKey3 FROM APISettings WHERE OwnCode=96;";

                MySqlConnection conDateTime = new MySqlConnection(ConnectionString);
                conDateTime.Open();

                MySqlCommand cmdDateTime = new MySqlCommand(sqlPineLabHeaderInfo, conDateTime);
                MySqlDataReader mdrDateTime = cmdDateTime.ExecuteReader();
                while (mdrDateTime.Read())
                {
                    EndPointUrl = mdrDateTime.GetString("ENDPOINT");
                    UploadTransUrl = mdrDateTime.GetString("HeaderKey1");
                    StatusCheckUrl = mdrDateTime.GetString("HeaderKey2");
                    CancelUrl = mdrDateTime.GetString("HeaderKey3");
                }
                conDateTime.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Get Url Details Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Parses MainJson, which PineLabApiReq sets first, and copies the fields the status and
        /// cancel bodies need. On a parse failure the error is shown and the earlier values remain
        /// in the static fields.
        /// </summary>
        private static void GetTerminalData()
        {
            try
            {
                    
                JavaScriptSerializer json = new JavaScriptSerializer();
                MainJ obj = json.Deserialize<MainJ>(MainJson);


                MerchantID = obj.MerchantID.ToString();
                SecurityToken = obj.SecurityToken;
                IMEI = obj.IMEI;
                MerchantStorePosCode = obj.MerchantStorePosCode;

                // The integer amount gets "00" appended as text, so 150 becomes "15000", the same
                // as multiplying by 100.
                Amount = obj.Amount.ToString() + "00";


            }
            catch (Exception ex)
            {
                MessageBox.Show("Get Terminal Details Exception: " + ex.Message);
            }
        }


       /// <summary>
       /// Returns "Success" when the status poll reports completion, the upload's error text when
       /// the upload is refused, a cancel summary when the user declines to retry, or exception
       /// text. Json is posted unchanged as the upload body. OwnCodestr and PayType are used only
       /// to record an exception in AccPaymentDetails.
       /// </summary>
       public static string PineLabApiReq(string connectionString,string Json,string OwnCodestr,string PayType)
        {

            ConnectionString = connectionString;
            MainJson = Json;

            GetDebugStatus();
            GetUrls();
            Owncode = OwnCodestr;
            PayTypestr = PayType;

            GetUrls();
            GetTerminalData();

            try
            {
                string ApiFinalResponse = "";
                // Up to 30 passes. While the status is "Uploaded" each pass sleeps 2 seconds, so
                // passes 1 to 29 keep polling, about a minute in all, and pass 30 falls through to
                // the retry prompt.
                for (int i = 1; i <= 30; i++)
                {
                    // When Flag is 1 no upload is made and ApiFinalResponse keeps the "0" from the
                    // accepted upload, so the pass goes straight to polling.
                    if (Flag == 0)
                    {
                        ApiFinalResponse = UploadTransaction(Json, EndPointUrl + UploadTransUrl);
                    }
                        
                    // "0" means the upload was accepted or an open transaction was adopted. Any
                    // other text ends the loop and is returned as it is.
                    if (ApiFinalResponse == "0")
                    {
                        Flag = 1;
                        if (isDebugModeEnable == "Y")
                        {
                            MessageBox.Show("Status check Api Calling Url:" + EndPointUrl + StatusCheckUrl);
                        }

                        string FinalRespStatus =  CallStatusApi(EndPointUrl + StatusCheckUrl);
                         if(isDebugModeEnable == "Y")
                         {
                              MessageBox.Show("Status check REs:" + FinalRespStatus);
                         }
                        if (FinalRespStatus == "Success") 
                        {
                           
                            Finalresponse = FinalRespStatus;
                            Flag = 0;
                            break;
                        }
                        else if (FinalRespStatus == "Uploaded")
                        {
                            System.Threading.Thread.Sleep(2000);
                            if (isDebugModeEnable == "Y")
                            {
                                MessageBox.Show("Wait 2 sec");
                            }

                        }
                        // Any other status, such as a gateway message or exception text from
                        // CallStatusApi, goes straight to the prompt without waiting.
                        if (((FinalRespStatus == "Uploaded") || (FinalRespStatus == "Success")) && (i != 30)) continue;

                        string message = "Transaction " + FinalRespStatus + ", Do you Want To Retry This Transaction?";
                        string title = "Retry Transaction";
                        MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                        // Yes cancels the current transaction, ignoring the result, and restarts
                        // with a fresh upload. i is set to 1 and the loop's i++ makes the next
                        // pass 2, so a retry gets 29 passes rather than 30.
                        if (MessageBox.Show(message, title, buttons) == DialogResult.Yes)
                        {
                            CancelReq(EndPointUrl + CancelUrl);
                            PlutusTranxId = "";
                            i = 1;
                            Flag = 0;
                        }
                        else
                        {
                            // No cancels and stops. CancelReq returns "0" only when the gateway
                            // confirms; otherwise its text is appended to the failure message.
                            string CancelStatus = CancelReq(EndPointUrl + CancelUrl);
                            i = 31;
                            Flag = 0;
                            Finalresponse = CancelStatus == "0" ? "Transaction Canceld Successfully....." : "Transaction Cancel Failed : " + CancelStatus;
                            break;
                           
                        }
                    }
                    else
                    { Finalresponse = ApiFinalResponse; break; }
                }
            }
            catch (Exception ex)
            {
                // The exception text is returned and also written to AccPaymentDetails for this
                // own code and payment type.
                CodeException = "code exception : " + ex;
                Finalresponse = CodeException;
                updatedata(Urn, Owncode, CodeException,PayTypestr);
            }

            return Finalresponse;
        }

        /// <summary>
        /// Posts ReqJson unchanged and returns "0" when the gateway accepts it, storing the new
        /// reference id. If the gateway reports an open transaction that must be approved first,
        /// the id under the ExistingReferenceId tag is adopted and "0" returned, so that
        /// transaction is polled instead. If no such tag is present, the result stays an empty
        /// string, which PineLabApiReq returns as the final response. A missing AdditionalInfo list
        /// makes the scan throw and the result "Error". Any other refusal returns the gateway's
        /// message.
        /// </summary>
        public static string UploadTransaction(string ReqJson, string URL)
        {
            string UploadStatus = "";

            try
            {
                // Process-wide setting that also applies to every later request in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("Json For Upload Transaction:" + ReqJson);
                }

                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(URL);
                webRequest.KeepAlive = false;
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(ReqJson);
                webRequest.Method = "POST";
                webRequest.ContentType = "application/json";
                using (Stream dataStream = webRequest.GetRequestStream())
                {
                    dataStream.Write(bytes, 0, bytes.Length);
                }

                JsonResponse = new StreamReader(((HttpWebResponse)webRequest.GetResponse()).GetResponseStream()).ReadToEnd();
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("Upload Transaction Res:  " + JsonResponse);
                }

                JavaScriptSerializer json = new JavaScriptSerializer();
                UpTrnxRes obj = json.Deserialize<UpTrnxRes>(JsonResponse);
                if (obj.ResponseCode == 0)
                {
                        PlutusTranxId = obj.PlutusTransactionReferenceID.ToString();
                        UploadStatus = obj.ResponseCode.ToString();
                }
                else
                {
                    try
                    {
                        if (obj.ResponseMessage == "PLEASE APPROVE OPEN TXN FIRST")
                        {
                            foreach (var z in obj.AdditionalInfo)
                            {
                                if (z.Tag == "ExistingReferenceId")
                                {
                                    UploadStatus = "0";
                                    PlutusTranxId = z.Value;
                                }
                            }
                        }
                        else
                        {
                            UploadStatus = obj.ResponseMessage;
                        }
                    }
                    catch
                    {
                        UploadStatus = "Error";

                        if (isDebugModeEnable == "Y")
                        {

                            MessageBox.Show("Error Getting Upload Transaction Data......");
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                CodeException = "Upload Transaction exception : " + ex;
                UploadStatus = CodeException;
            }

            return UploadStatus;
        }

        /// <summary>
        /// Returns "Uploaded" for response code 1001, which the loop treats as still pending,
        /// "Success" for code 0, and the gateway's message for any other code. It returns "Fail
        /// Exception :" plus the exception text when the request or parse fails. The body is built
        /// by string concatenation without JSON escaping, so the terminal fields must not contain
        /// quote or backslash characters; MerchantID and PlutusTranxId go in unquoted, as numbers.
        /// </summary>
        public static string CallStatusApi(string SURL)
        {
            string Bjson = "{\"MerchantID\":" + MerchantID + ",\"SecurityToken\":\"" + SecurityToken + "\",\"IMEI\":\"" + IMEI + "\",\"MerchantStorePosCode\":\"" + MerchantStorePosCode + "\",\"PlutusTransactionReferenceID\":" + PlutusTranxId + "}";

            string Status = "";
            string response ="";

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("Json For Transaction Status:" + Bjson);
                }
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(SURL);
                webRequest.KeepAlive = false;
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(Bjson);
                webRequest.Method = "POST";
                webRequest.ContentType = "application/json";

                using (Stream dataStream = webRequest.GetRequestStream())
                {
                    dataStream.Write(bytes, 0, bytes.Length);
                }

                response = new StreamReader(((HttpWebResponse)webRequest.GetResponse()).GetResponseStream()).ReadToEnd();
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("Status Response:" + response);
                }

                JavaScriptSerializer json = new JavaScriptSerializer();
                StatusCheck obj = json.Deserialize<StatusCheck>(response);
                if (obj.ResponseCode == 1001)
                {
                    Status = "Uploaded";
                }

                else if (obj.ResponseCode == 0)
                {
                    Status = "Success";

                    try
                    {
                        foreach (var t in obj.TransactionData)
                        {
                            if (t.Tag == "PaymentMode")
                            {
                            }
                        }
                    }
                    catch
                    {
                        Status = "Transaction Detail Exception...";

                        if (isDebugModeEnable == "Y")
                        {
                            MessageBox.Show("Error Getting Status Transaction Data......");
                        }
                    }
                }
                else
                {
                        Status = obj.ResponseMessage;
                }
            }
            catch (Exception ex)
            {
                Status = "Fail Exception :"+ex.ToString();
            }

            return Status;
        }

        /// <summary>
        /// Writes the URN and gateway response to every AccPaymentDetails row with compcode 1 that
        /// matches the payment type and document own code. It uses the static ConnectionString, and
        /// errors are swallowed so the caller's result is not affected.
        /// </summary>
        public static void updatedata(string urn1, string owncode, string res,string ptype)
        {
            try
            {
                string sqlUpdateUrn = "UPDATE AccPaymentDetails SET UrnNo =@UrnNo,GateWayResponse=@GateWayResponse WHERE compcode=1 AND paymenttype=@PayType AND documentowncode=@OwnCode;";
                MySqlConnection FetchConnection = new MySqlConnection(ConnectionString);
                MySqlCommand cmdFetch = new MySqlCommand(sqlUpdateUrn, FetchConnection);
                cmdFetch.Parameters.AddWithValue("@UrnNo", urn1);
                cmdFetch.Parameters.AddWithValue("@GateWayResponse", res);
                cmdFetch.Parameters.AddWithValue("@PayType", ptype);
                cmdFetch.Parameters.AddWithValue("@OwnCode", owncode);
                FetchConnection.Open();
                // ExecuteReader runs the update; the reader is never read.
                cmdFetch.ExecuteReader();
                FetchConnection.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cancel reply; only ResponseCode is checked.
        /// </summary>
        public class CancelObj
        {
            public int ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
        }
        /// <summary>
        /// Tag and value pair from the upload reply, scanned for the ExistingReferenceId tag.
        /// </summary>
        public class AdditionalInfo
        {
            public string Tag { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Upload reply. A ResponseCode of 0 means accepted, and PlutusTransactionReferenceID is
        /// then kept as the tracked id.
        /// </summary>
        public class UpTrnxRes
        {
            public int ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public int PlutusTransactionReferenceID { get; set; }
            public List<AdditionalInfo> AdditionalInfo { get; set; }
        }

        /// <summary>
        /// Status reply; ResponseCode 1001 is pending and 0 is success.
        /// </summary>
        public class StatusCheck
        {
            public int ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public int PlutusTransactionReferenceID { get; set; }
            public List<TransactionDatum> TransactionData { get; set; }
        }

        public class TransactionDatum
        {
            public string Tag { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Shape of the caller's request JSON. GetTerminalData reads only MerchantID,
        /// SecurityToken, IMEI, MerchantStorePosCode and Amount; the other fields reach the gateway
        /// only because the original string is posted.
        /// </summary>
        public class MainJ
        {
            public string TransactionNumber { get; set; }
            public int SequenceNumber { get; set; }
            public string AllowedPaymentMode { get; set; }
            public int Amount { get; set; }
            public string UserID { get; set; }
            public int MerchantID { get; set; }
            public string SecurityToken { get; set; }
            public string IMEI { get; set; }
            public string MerchantStorePosCode { get; set; }
            public int AutoCancelDurationInMinutes { get; set; }
        }

        /// <summary>
        /// Builds the same body as CallStatusApi plus the hundredfold Amount and posts it to CURL.
        /// Returns "0" when the reply's ResponseCode is 0, the raw reply text for any other code,
        /// and "Cancel exception : " plus the message when the request or parse fails.
        /// </summary>
        public static string CancelReq(string CURL)
        {
            string ResponseStatus = "";
            try
            {

                string Bjson = "{\"MerchantID\":" + MerchantID + ",\"SecurityToken\":\"" + SecurityToken + "\",\"IMEI\":\"" + IMEI + "\",\"MerchantStorePosCode\":\"" + MerchantStorePosCode + "\",\"PlutusTransactionReferenceID\":" + PlutusTranxId + ",\"Amount\":" + Amount + "}";


                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(CURL);
                webRequest.KeepAlive = false;
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(Bjson);
                webRequest.Method = "POST";
                webRequest.ContentType = "application/json";

                using (Stream dataStream = webRequest.GetRequestStream())
                {
                    dataStream.Write(bytes, 0, bytes.Length);
                }

                String response = new StreamReader(((HttpWebResponse)webRequest.GetResponse()).GetResponseStream()).ReadToEnd();
                ResponseStatus = response;

                JavaScriptSerializer json = new JavaScriptSerializer();
                CancelObj obj = json.Deserialize<CancelObj>(response);

                if(obj.ResponseCode == 0)
                {
                    ResponseStatus = "0";
                }
            }
            catch (Exception ex)
            {
                ResponseStatus = "Cancel exception : " + ex.Message;
            }

            return ResponseStatus;
        }
    }
}
