/*
 * Talks to a government e-way bill web API: it signs in, generates and cancels e-way bills, looks
 * up GSTIN and IRN details, and records the results in MySQL tables. Every setting, credential,
 * token and party detail lives in static fields, and all methods share them. Calls must happen in
 * order: getOurInfo and getApiSetiingDetail load credentials and endpoints, and AuthenticationAPI
 * runs when the token is near expiry and stores a new SEK and token in APISettings. After that the
 * caller re-reads those keys, builds the request JSON from document rows, AES-encrypts it with the
 * SEK and posts it. The response's Data is decrypted with the same SEK, and the outcome is
 * inserted into EInvoiceTable and passed to StoreApiHistory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using System.Web.Script.Serialization;
using MySql.Data.MySqlClient;
using System.Net;
using System.Drawing.Imaging;
using QRCoder;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;


namespace DorteNex
{

    /// <summary>
    /// Holds only static members, so every caller in the process shares one set of credentials,
    /// keys and party details. Each public entry point reloads the pieces it needs before it sends
    /// a request.
    /// </summary>
    public class EwayBillApi
    {
        /// <summary>
        /// Client credentials and GSTIN for the sending party, filled by getOurInfo from the detail
        /// rows of the document's OurGstCode master. They are sent as request headers on every call
        /// after sign-in.
        /// </summary>
        static string ClientID = "";
        static string Client_Secret = "";
        static string UserName = "";
        static string pass = "";
        /// <summary>
        /// Bearer token for API calls. AuthenticationAPI declares a local variable of the same
        /// name, so this field only gets a new token when the caller re-reads ApiKey3 from
        /// APISettings after the refresh.
        /// </summary>
        static string AuthToken = "";
        static string State = "";
        static string GstIn = "";
        /// <summary>
        /// Base64 RSA public key used to encrypt the app key and password. getOurInfo,
        /// getApiSetiingDetail and each APISettings re-read all assign it, so the value from the
        /// last of those calls is the one used.
        /// </summary>
        static string PublicKey = "";

        //For Eway Bill
        static string InvoiceUrl = "";
        /// <summary>
        /// Endpoint path suffixes, read from HeaderKey columns by getApiSetiingDetail. Each one is
        /// appended to EndPoint to form the request URL.
        /// </summary>
        static string InCancelUrl = "";
        static string GstInfoUrl = "";
        static string EndPoint = "";
        static string Authurl = "";
        /// <summary>
        /// Token expiry as text from APISettings. Callers parse it with the invariant culture and
        /// compare it with the current time plus ten minutes.
        /// </summary>
        static string TokenExpiryDate = "";
        /// <summary>
        /// Base64 form of the decrypted AES session key (SEK), read from ApiKey2. Request bodies
        /// are encrypted with it and response Data is decrypted with it.
        /// </summary>
        static string DecrypSEK = "";
        /// <summary>
        /// Plain JSON from the last GenerateEwayBillJson call, kept so it can be saved with the
        /// generation result in USEDREQUESTSTRING.
        /// </summary>
        static string RawJsonstr = "";
        /// <summary>
        /// Plain cancel JSON from the last CancelEwayBillJson call, saved with the cancellation
        /// row.
        /// </summary>
        static string RawCancelJsonstr = "";
        /// <summary>
        /// Random AES key created for each AuthenticationAPI call. It goes to the server
        /// RSA-encrypted and is then used to decrypt the returned SEK.
        /// </summary>
        static byte[] AppKey;
        
        /// <summary>
        /// Seller details filled by GetSellerDetail from a GSTIN lookup. Nothing resets them, so a
        /// failed lookup leaves the values from the previous document in place.
        /// </summary>
        static string Sellergstin="";
        static string SellertradeName="";
        static string SellerlegalName="";
        static string Selleraddress1="";
        static string Selleraddress2="";
        static string SellerstateCode="";
        static string SellerpinCode="";
        static string SellertxpType="";
        static string Sellerstatus="";
        static string SellerblkStatus="";

        /// <summary>
        /// Passed to StoreApiHistory. Only GenerateEwayBillAPI and CancelEwayBillAPI set it to "1";
        /// the other entry points use whatever value it holds, which starts as empty.
        /// </summary>
        static string CompCode = "";

        /// <summary>
        /// Buyer details filled by GetBuyerDetail. They are cleared by GenerateEwayBillJson before
        /// each lookup, and by GetBuyerDetail when the lookup status is not 1.
        /// </summary>
        static string buyergstin = "";
        static string buyertradeName = "";
        static string buyerlegalName = "";
        static string buyeraddress1 = "";
        static string buyeraddress2 = "";
        static string buyerstateCode = "";
        static string buyerpinCode = "";
        static string buyertxpType = "";
        static string buyerstatus = "";
        static string buyerblkStatus = "";

        /// <summary>
        /// Only the exact value "Y" turns on the debug message boxes. Only GenerateEwayBillAPI
        /// refreshes it through GetDebugStatus, so other paths keep the last value read.
        /// </summary>
        static string isDebugModeEnable = "";

        /// <summary>
        /// Data block of a successful sign-in response. Sek arrives encrypted with the AppKey that
        /// was sent and must be decrypted before use.
        /// </summary>
        public class Data
        {
            public string ClientId { get; set; }
            public string UserName { get; set; }
            public string AuthToken { get; set; }
            public string Sek { get; set; }
            public string TokenExpiry { get; set; }



        }
        public class ErrorDetail
        {
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }



        }
        /// <summary>
        /// Sign-in response shape. Status 1 is the only value the code treats as success; otherwise
        /// ErrorDetails is read.
        /// </summary>
        public class IRNAuth
        {
            public int Status { get; set; }
            public Data Data { get; set; }
            public IList<ErrorDetail> ErrorDetails { get; set; }
            public string InfoDtls { get; set; }
        }
        public class ErrorDetail1
        {
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }
        }
        public class Desc
        {

            public Int64 AckNo { get; set; }
            public String AckDt { get; set; }
            public String Irn { get; set; }




        }
        public class InfoDtl
        {
            public String InfCd { get; set; }
            public Desc Desc { get; set; }


        }
        /// <summary>
        /// Envelope of a generate response. On status 1, Data is base64 AES ciphertext that
        /// decrypts to generateEwayBillDATA JSON.
        /// </summary>
        public class generateIRN
        {
            public int status { get; set; }
            public String Data { get; set; }
            public IList<ErrorDetail1> ErrorDetails { get; set; }

        }

        public class generateIRNDATA
        {

            public Int64 AckNo { get; set; }
            public String AckDt { get; set; }
            public String Irn { get; set; }
            public String SignedInvoice { get; set; }
            public String SignedQRCode { get; set; }
            public String Status { get; set; }


        }

        /// <summary>
        /// Decrypted generate result: the e-way bill number, its date and its validity end, which
        /// become the ACKNO/IRN, ACKDT and STATUS columns.
        /// </summary>
        public class generateEwayBillDATA
        {
            public Int64 ewayBillNo { get; set; }
            public String ewayBillDate { get; set; }
            public String validUpto { get; set; }
        }

        public class ErrorDetail2
        {
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }
        }
        /// <summary>
        /// Decrypted cancel result. Only ewayBillNo and CancelDate are read from it.
        /// </summary>
        public class CancelIRNData
        {
            public string Irn { get; set; }
            public Int64 ewayBillNo { get; set; }
            public string CancelDate { get; set; }
        }
        /// <summary>
        /// Envelope of a cancel response. Its lowercase data property holds the encrypted payload.
        /// </summary>
        public class CancelIRN
        {
            public int status { get; set; }
            public string data { get; set; }
            public IList<ErrorDetail2> ErrorDetails { get; set; }
            public string InfoDtls { get; set; }
        }

        /// <summary>
        /// Decrypted GSTIN lookup result used for the buyer. All fields are strings, so
        /// pinCode.ToString() just returns the same text.
        /// </summary>
        public class GSTDetails
        {
            public string gstin { get; set; }
            public string tradeName { get; set; }
            public string legalName { get; set; }
            public string address1 { get; set; }
            public string address2 { get; set; }
            public string stateCode { get; set; }
            public string pinCode { get; set; }
            public string txpType { get; set; }

            public string status { get; set; }
            public string blkStatus { get; set; }
        }

        /// <summary>
        /// Status plus encrypted Data envelope. GetBuyerDetail, EwayBillAPI and GetIRNs reuse it
        /// for their responses.
        /// </summary>
        public class GstInInfo
        {
            public long status { get; set; }
            public string Data { get; set; }
        }

        /// <summary>
        /// Same shape as GSTDetails, used for the seller lookup.
        /// </summary>
        public class GSTDetailsSeller
        {
            public string gstin { get; set; }
            public string tradeName { get; set; }
            public string legalName { get; set; }
            public string address1 { get; set; }
            public string address2 { get; set; }
            public string stateCode { get; set; }
            public string pinCode { get; set; }
            public string txpType { get; set; }

            public string status { get; set; }
            public string blkStatus { get; set; }
        }

        public class GstSellerInfo
        {
            public long status { get; set; }
            public string Data { get; set; }
        }

        /// <summary>
        /// Reads the debug switch from the ini settings file. Any exception is shown in a message
        /// box and leaves isDebugModeEnable at its previous value.
        /// </summary>
        static void GetDebugStatus()
        {
            try
            {
                Ini ini = new Ini("acmesettings.ini");
                ini.Load();
                isDebugModeEnable = ini.GetValue("debug", "einvoice");
                if(isDebugModeEnable=="Y")
                {
                    MessageBox.Show("eInvoice Debug : " + isDebugModeEnable);
                }
               
            }
            catch(Exception ex)
            {
                MessageBox.Show("Exception GetDebugStatus: " + ex.Message);
            }
        }

        /// <summary>
        /// Generates an e-way bill for the document with the given owncode and returns "Success",
        /// "AuthenticationAPI Failed" or text starting with "Failed :". On success it inserts a row
        /// into EInvoiceTable with INVOICEACTION 1. In every case that gets past the sign-in check,
        /// it passes the request and response to StoreApiHistory.
        /// </summary>
        public static string GenerateEwayBillAPI(string connectionString, string OWNCODEstr)
        {

            // Runs outside any try block, so a non-numeric owncode throws a FormatException
            // straight to the caller before anything is loaded.
            Int64 OWNCODE = Int64.Parse(OWNCODEstr);


            string AckNo = "";
            string AckDt = "";
            string Irn = "";
            string SignedInvoice = "";
            string SignedQRCode = "";
            string StatusIrn = "";
            string errcode = "";
            string errmsg = "";
            string status = "";
            string ex = "";
            CompCode = "1";
            // Credentials are loaded first and API settings second, so ApiKey4 from APISettings is
            // the PublicKey in effect when AuthenticationAPI encrypts with it.
            getOurInfo(connectionString, OWNCODE);
            getApiSetiingDetail(connectionString);


            GetDebugStatus();
            try
            {
                // Adding ten minutes refreshes the token before it actually expires. Example: with
                // an expiry of 14:05 and a current time of 13:58, 14:08 > 14:05, so sign-in runs.
                DateTime cur_date_time = DateTime.Now.AddMinutes(10);
                // An empty or unparsable expiry throws here. The catch below shows it in a message
                // box, and the method continues with the stored token without refreshing.
                DateTime exp_date_time = Convert.ToDateTime(TokenExpiryDate, System.Globalization.CultureInfo.InvariantCulture);

                if (cur_date_time > exp_date_time)
                {

                    string getauto = AuthenticationAPI(connectionString, OWNCODE);
                    if(isDebugModeEnable=="Y")
                    {
                        MessageBox.Show("GenerateEwayBillAPI debug : Token Api REturn--->" + getauto);
                    }
                    
                    if (getauto == "Failed")
                    {

                        return "AuthenticationAPI Failed";
                    }
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Time Date Exception:" + e);
            }


            try
            {
                
                // Re-reads the public key, SEK and token after any refresh, so the request is
                // encrypted and authorised with the values AuthenticationAPI just wrote. If the
                // query fails, the empty catch leaves the fields as they were.
                string selectSql = @"SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=51;";

                MySqlConnection connection = new MySqlConnection(connectionString);

                connection.Open();
                MySqlDataReader dr = new MySqlCommand(selectSql, connection).ExecuteReader();
                while (dr.Read())
                {
                    PublicKey = dr.GetString("ApiKey4");
                    DecrypSEK = dr.GetString("ApiKey2");
                    AuthToken = dr.GetString("ApiKey3"); 
                }
                connection.Close();
            }

            catch (Exception)
            {
            }

            // Must run after the re-read above, because GenerateEwayBillJson encrypts with the
            // DecrypSEK field. It returns an empty string if building the JSON threw.
            string jsnSring = GenerateEwayBillJson(connectionString, OWNCODE);
            

            string result = "";
            string Decresult = "";
           
            try
            {
                
                // ServicePointManager settings apply to the whole process. The second assignment
                // replaces the first, so requests go out under TLS 1.2.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest webRequest11 = (HttpWebRequest)WebRequest.Create(EndPoint + InvoiceUrl);
                webRequest11.KeepAlive = false;

                // The body is a JSON wrapper around base64 ciphertext, which is plain ASCII, so
                // the byte count matches the ContentLength set below.
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(jsnSring);
                webRequest11.Method = "POST";
                webRequest11.ContentType = "application/json";

                var headers = webRequest11.Headers;
                headers["client_id"] = ClientID;
                headers["client_secret"] = Client_Secret;
                headers["Gstin"] = GstIn;
                headers["user_name"] = UserName;
                headers["AuthToken"] = AuthToken;

                webRequest11.ContentLength = bytes.Length;
                var headers1 = webRequest11.Headers;
                using (Stream stream = webRequest11.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                // A non-success HTTP status makes GetResponse throw a WebException. The outer
                // catch below turns that into a "Failed :" status.
                result = new StreamReader(((HttpWebResponse)webRequest11.GetResponse()).GetResponseStream()).ReadToEnd();
                var seriserjson = new JavaScriptSerializer();
                generateIRN authParse = seriserjson.Deserialize<generateIRN>(result);
                if (authParse.status == 1)
                {
                    Decresult = DecryptBySymmetricKeyjson(authParse.Data, DecrypSEK);
                    var seriserjson1 = new JavaScriptSerializer();
                    generateEwayBillDATA ewbPaese = seriserjson1.Deserialize<generateEwayBillDATA>(Decresult);


                    // The e-way bill number goes into both AckNo and Irn, and validUpto is stored
                    // in the STATUS column.
                    AckNo = ewbPaese.ewayBillNo.ToString();
                    AckDt = ewbPaese.ewayBillDate;
                    Irn = ewbPaese.ewayBillNo.ToString();
                    StatusIrn = ewbPaese.validUpto;


                    // Only OWNCODE is concatenated into the SQL; it is an Int64, so it adds digits
                    // only. INVOICEACTION 1 marks a generation row, and CancelEwayBillJson later
                    // searches for rows with that value.
                    String insertSql = @" INSERT INTO EInvoiceTable (COMPCODE,DOCUMENTOWNCODE,INVOICEACTION,ACKNO,ACKDT,IRN,SIGNEDINVOICE,SIGNEDQRCODE,STATUS,ERRORCODE,
                                        ERRORMESSAGE,INFODTLS,RESPONCESTRING,USEDAPPKEY,USEDPASSWORD,USEDPUBLICKEY,USEDSEK,USEDDECRYPTEDSEK,USEDREQUESTSTRING)
                                        VALUES (1," + OWNCODE + ",1,@AckNo,@AckDt,@Irn,@SignedInvoice,@SignedQRCode,@Status,'NULL','NULL','NULL',@ResponseString,'',@UsedPassword,@UsedPublicKey,'USEDSEK',@UsedDecryptedSek,@UsedRequestString)";
                    MySqlConnection connection = new MySqlConnection(connectionString);
                    MySqlCommand insertcommand = new MySqlCommand(insertSql, connection);
                    insertcommand.Parameters.AddWithValue("@AckNo", AckNo ?? "");
                    insertcommand.Parameters.AddWithValue("@AckDt", AckDt ?? "");
                    insertcommand.Parameters.AddWithValue("@Irn", Irn ?? "");
                    insertcommand.Parameters.AddWithValue("@SignedInvoice", SignedInvoice ?? "");
                    insertcommand.Parameters.AddWithValue("@SignedQRCode", SignedQRCode ?? "");
                    insertcommand.Parameters.AddWithValue("@Status", StatusIrn ?? "");
                    insertcommand.Parameters.AddWithValue("@ResponseString", Decresult ?? "");
                    insertcommand.Parameters.AddWithValue("@UsedPassword", pass ?? "");
                    insertcommand.Parameters.AddWithValue("@UsedPublicKey", PublicKey ?? "");
                    insertcommand.Parameters.AddWithValue("@UsedDecryptedSek", DecrypSEK ?? "");
                    insertcommand.Parameters.AddWithValue("@UsedRequestString", RawJsonstr ?? "");
                    connection.Open();
                    // ExecuteReader still runs the INSERT; the returned reader is not read.
                    insertcommand.ExecuteReader();
                    connection.Close();
                    status = "Success";
                }
                else
                {
                    // Joins every error code and message with a trailing comma. For example,
                    // messages "A" and "B" give "A,B,". A null ErrorDetails list throws here and
                    // ends up in the catch below.
                    foreach (ErrorDetail1 err_dtls in authParse.ErrorDetails)
                    {
                        errcode = errcode + err_dtls.ErrorCode + ",";
                        errmsg = errmsg + err_dtls.ErrorMessage + ",";
                    }
                    status = "Failed :" + errmsg;
                }
            }
            catch (Exception ex1)
            {
                // The full exception text is kept both for the history record and for the returned
                // status.
                ex = "code exception : " + ex1.ToString();
                status = "Failed :" + ex1;
            }

            StoreApiHistory StoreApiHistoryobj = new StoreApiHistory();
            // The history gets the encrypted request body and the raw response, not the decrypted
            // text.
            StoreApiHistoryobj.storeApiRequest(CompCode, connectionString, jsnSring, result, "", ex, "ganerate IRN");
            return status;
        }

        /// <summary>
        /// Signs in and stores the new SEK, token and expiry in APISettings. It returns "Create
        /// Sucsessfuly Expire time :..." on status 1, "Error Message :..." on an API error, or
        /// "Failed : ..." on an exception.
        /// </summary>
        public static string AuthenticationAPI(string connectionString, Int64 owncode)
        {
            string json = "";
            string result = "";

            // This local shadows the static AuthToken, so the new token reaches the field only
            // through the database update below.
            string AuthToken = "";
            string Sek = "";
            string TokenExpiry = "";
            string ErrorCode = "";
            string ErrorMessage = "";
            string result_sql = "";
            // Each sign-in uses a fresh 32-byte AES key. The SEK in the response can only be
            // decrypted with this same key.
            AppKey = generateAppKey();
            // Depends on PublicKey already being loaded; if encryption fails, the text "Error" is
            // sent in its place.
            string AppKey_Encrypt = Encrypt(AppKey, PublicKey);
            string Password_Encrypt = EncryptAsymmetric(pass, PublicKey);
            // Built by string concatenation, so UserName goes into the JSON unescaped.
            // ForceRefreshAccessToken asks the server for a new token even if the current one is
            // still valid.
            json = "{\"data\":{\"UserName\":\"" + UserName + "\",\"Password\":\"" + Password_Encrypt + "\",\"AppKey\":\"" + AppKey_Encrypt + "\",\"ForceRefreshAccessToken\":true}}";

            try
            {
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("AuthenticationAPI debug : rson:" + json);
                }
                
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest webRequest11 = (HttpWebRequest)WebRequest.Create(EndPoint + Authurl);
                webRequest11.KeepAlive = false;

                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(json);
                webRequest11.Method = "POST";
                webRequest11.ContentType = "application/json";
                var headers = webRequest11.Headers;
                // The sign-in call only sends the client id and secret headers; the GSTIN, user
                // and token headers are added only to the later calls.
                headers["client_secret"] = Client_Secret;
                headers["client_id"] = ClientID;
                webRequest11.ContentLength = bytes.Length;
                var headers1 = webRequest11.Headers;
                using (Stream stream = webRequest11.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
               result = new StreamReader(((HttpWebResponse)webRequest11.GetResponse()).GetResponseStream()).ReadToEnd();
                var seriserjson = new JavaScriptSerializer();
                IRNAuth authParse = seriserjson.Deserialize<IRNAuth>(result);
                if (authParse.Status == 1)
                {
                    AuthToken = authParse.Data.AuthToken;
                    Sek = authParse.Data.Sek;
                    TokenExpiry = authParse.Data.TokenExpiry;
                    try
                    {
                        // Produces the base64 form of the plain SEK, which is the form
                        // EncryptBySymmetricKey and DecryptBySymmetricKeyjson expect. If
                        // decryption fails, the text "Error" is what gets stored in APIKey2.
                        string decr = DecryptBySymmetricKey(Sek, AppKey);

                        // Writes to the same APISettings row (owncode 51) that every other method
                        // reads keys from, so this update is how the refreshed values reach them.
                        String insertSql = @"UPDATE APISettings SET APIKey1 = @ApiKey1, APIKey2 = @ApiKey2, APIKey3 = @ApiKey3, TokenExpiryDate = @TokenExpiryDate WHERE owncode = 51;";
                        MySqlConnection connection = new MySqlConnection(connectionString);
                        MySqlCommand insertcommand = new MySqlCommand(insertSql, connection);
                        // BitConverter stores the app key as dash-separated hex, for example bytes
                        // 0x1A,0x2B become "1A-2B".
                        insertcommand.Parameters.AddWithValue("@ApiKey1", BitConverter.ToString(AppKey));
                        insertcommand.Parameters.AddWithValue("@ApiKey2", decr ?? "");
                        insertcommand.Parameters.AddWithValue("@ApiKey3", AuthToken ?? "");
                        insertcommand.Parameters.AddWithValue("@TokenExpiryDate", TokenExpiry ?? "");
                        connection.Open();
                        insertcommand.ExecuteReader();
                        connection.Close();
                    }
                    catch (Exception)
                    {
                    }
                    result_sql = "Create Sucsessfuly Expire time :" + TokenExpiry;


                }
                else
                {
                    try
                    {
                        // Guarded separately, so a missing ErrorDetails list still produces an
                        // "Error Message :" result with an empty message.
                        foreach (ErrorDetail err_dtls in authParse.ErrorDetails)
                        {
                            ErrorCode = ErrorCode + err_dtls.ErrorCode + ",";
                            ErrorMessage = ErrorMessage + err_dtls.ErrorMessage + ",";
                        }
                    }
                    catch (Exception)
                    {

                    }

                    result_sql = "Error Message :" + ErrorMessage;
                }
            }
            catch (Exception e)
            {
                // Any network or parse failure shows a message box and is returned as "Failed : "
                // plus the exception text.
                MessageBox.Show("Aauthentication exception:" + e);
                result_sql = "Failed : " + e;
            }

            StoreApiHistory StoreApiHistoryobj = new StoreApiHistory();
            StoreApiHistoryobj.storeApiRequest(CompCode, connectionString, json, result, result_sql, "", "Authentication");
            return result_sql;
        }

        /// <summary>
        /// Cancels the e-way bill recorded for the given owncode and returns "Success", "Failed:"
        /// plus the first error message, or "Failed". On success it inserts a row with
        /// INVOICEACTION 2.
        /// </summary>
        public static string CancelEwayBillAPI(string connectionString, string OWNCODEstr)
        {
            Int64 OWNCODE = Int64.Parse(OWNCODEstr);

            CompCode = "1";

            // The order is the reverse of GenerateEwayBillAPI, so PublicKey comes from the
            // getOurInfo detail row when AuthenticationAPI runs.
            getApiSetiingDetail(connectionString);
            getOurInfo(connectionString, OWNCODE);

            DateTime cur_date_time = DateTime.Now.AddMinutes(10);
            // Not wrapped in a try block, so an unparsable TokenExpiryDate throws to the caller.
            DateTime exp_date_time = Convert.ToDateTime(TokenExpiryDate, System.Globalization.CultureInfo.InvariantCulture);

            if (cur_date_time > exp_date_time)
            {

                // The sign-in result is not checked; the cancel request goes ahead either way.
                string getauto = AuthenticationAPI(connectionString, OWNCODE);
            }
            // Built before the key re-read below, but CancelEwayBillJson reads ApiKey2 from the
            // database itself, so it still uses the refreshed SEK.
            string RawCancelJson = CancelEwayBillJson(connectionString, OWNCODE);
            string result = "";
            string status = "";
            string DecrResult = "";

            string err_code = "";
            string err_msg = "";


            try
            {
                string selectSql = @"SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=51;";

                MySqlConnection connection = new MySqlConnection(connectionString);
                connection.Open();
                MySqlDataReader dr = new MySqlCommand(selectSql, connection).ExecuteReader();
                while (dr.Read())
                {
                    PublicKey = dr.GetString("ApiKey4");
                    DecrypSEK = dr.GetString("ApiKey2");
                    AuthToken = dr.GetString("ApiKey3");
                }
                connection.Close();


                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest webRequest11 = (HttpWebRequest)WebRequest.Create(EndPoint + InCancelUrl);
                webRequest11.KeepAlive = false;

                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(RawCancelJson);
                webRequest11.Method = "POST";
                webRequest11.ContentType = "application/json";
                var headers = webRequest11.Headers;
                headers["client_id"] = ClientID;

                headers["client_secret"] = Client_Secret;
                headers["Gstin"] = GstIn;
                headers["user_name"] = UserName;
                headers["AuthToken"] = AuthToken;
                webRequest11.ContentLength = bytes.Length;
                var headers1 = webRequest11.Headers;
                using (Stream stream = webRequest11.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                result = new StreamReader(((HttpWebResponse)webRequest11.GetResponse()).GetResponseStream()).ReadToEnd();

                var seriserjson1 = new JavaScriptSerializer();
                CancelIRN authParse = seriserjson1.Deserialize<CancelIRN>(result);

                if (authParse.status == 1)
                {
                    DecrResult = DecryptBySymmetricKeyjson(authParse.data, DecrypSEK);
                    var seriserjson = new JavaScriptSerializer();
                    CancelIRNData irnPaese = seriserjson.Deserialize<CancelIRNData>(DecrResult);

                    // The cancelled e-way bill number is stored in the IRN column, the same way
                    // GenerateEwayBillAPI stores it.
                    string irn = irnPaese.ewayBillNo.ToString();
                    string CancelDate = irnPaese.CancelDate;

                    // INVOICEACTION 2 and CancelFlag 2 mark the row as a cancellation, so it does
                    // not match the invoiceaction=1 lookup in CancelEwayBillJson.
                    String insertSql = @" INSERT INTO EInvoiceTable (COMPCODE,DOCUMENTOWNCODE,INVOICEACTION,IRN,RESPONCESTRING,USEDDECRYPTEDSEK,USEDREQUESTSTRING,CancelFlag,CancelDateTime)
                                        VALUES (1," + OWNCODE + ",2,@Irn,@ResponseString,@UsedDecryptedSek,@UsedRequestString,2,@CancelDateTime)";
                    MySqlConnection connection1 = new MySqlConnection(connectionString);
                    MySqlCommand insertcommand = new MySqlCommand(insertSql, connection1);
                    insertcommand.Parameters.AddWithValue("@Irn", irn ?? "");
                    insertcommand.Parameters.AddWithValue("@ResponseString", DecrResult ?? "");
                    insertcommand.Parameters.AddWithValue("@UsedDecryptedSek", DecrypSEK ?? "");
                    insertcommand.Parameters.AddWithValue("@UsedRequestString", RawCancelJsonstr ?? "");
                    insertcommand.Parameters.AddWithValue("@CancelDateTime", CancelDate ?? "");
                    connection1.Open();
                    insertcommand.ExecuteReader();
                    connection1.Close();
                    status = "Success";
                }
                else
                {
                    // Only the first error is reported. An empty or null list throws here and the
                    // result becomes "Failed".
                    err_code = authParse.ErrorDetails[0].ErrorCode;
                    string err_msg1 = authParse.ErrorDetails[0].ErrorMessage;
                    status = "Failed:" + err_msg1;
                }
            }
            catch (Exception ex)
            {
                err_msg = "code exception : " + ex;
                status = "Failed";
            }

            StoreApiHistory StoreApiHistoryobj = new StoreApiHistory();
            // The history gets the encrypted cancel body, the raw response and any exception text.
            StoreApiHistoryobj.storeApiRequest(CompCode, connectionString, RawCancelJson, result, "", err_msg, "Cancel IRN");

            return status;
        }

        /// <summary>
        /// Sends a plain JSON string supplied by the caller to the by-IRN e-way bill URL. Unlike
        /// the generate path, it does not check token expiry or set CompCode. It returns "pass" if
        /// anything was decrypted and "Failed" otherwise.
        /// </summary>
        public static string EwayBillAPI(string connectionString, Int64 OWNCODE, string ewayjsonString)
        {
            getOurInfo(connectionString, OWNCODE);
            getApiSetiingDetail(connectionString);
            try
            {
                string selectSql = @"SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=51;";

                MySqlConnection connection = new MySqlConnection(connectionString);
                connection.Open();
                MySqlDataReader dr = new MySqlCommand(selectSql, connection).ExecuteReader();
                while (dr.Read())
                {
                    PublicKey = dr.GetString("ApiKey4");
                    DecrypSEK = dr.GetString("ApiKey2");
                    AuthToken = dr.GetString("ApiKey3");
                }
                connection.Close();
            }
            catch(Exception)
            {

            }
            // Uses whatever DecrypSEK the re-read above loaded; if that read failed, the previous
            // value is used.
            string encrypted = EncryptBySymmetricKey(ewayjsonString, DecrypSEK);
            var ewayDaTa = "{\"Data\":\"" + encrypted + "\"}";

            // The URL comes from the ini settings file; if the key is missing there, the built-in
            // default URL is used.
            string url = new Ini("acmesettings.ini").GetValue("EwayBillByIrn", "Urls", "https://einv-apisandbox.nic.in/eiewb/v1.03/ewaybill");


            string result = "";
            string Decresult = "";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest webclient = (HttpWebRequest)WebRequest.Create(url);
                webclient.KeepAlive = false;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                webclient.KeepAlive = false;
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(ewayDaTa);
                webclient.Method = "POST";
                webclient.ContentType = "application/json";
                var headers = webclient.Headers;
                headers["client_id"] = ClientID;
                headers["client_secret"] = Client_Secret;
                headers["Gstin"] = GstIn;
                headers["user_name"] = UserName;
                headers["AuthToken"] = AuthToken;
                webclient.ContentLength = bytes.Length;
                var headerss = webclient.Headers;
                using (Stream stream = webclient.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                result = new StreamReader(((HttpWebResponse)webclient.GetResponse()).GetResponseStream()).ReadToEnd();
                var seriserjson = new JavaScriptSerializer();
                // Parsed with the generic status/Data envelope, because only those two members are
                // needed.
                GstInInfo authParse = seriserjson.Deserialize<GstInInfo>(result);

                if (authParse.status == 1)
                {
                    Decresult = DecryptBySymmetricKeyjson(authParse.Data, DecrypSEK);
                    // The decrypted response is only shown in a message box; the method returns
                    // just "pass" or "Failed".
                    MessageBox.Show("GetIRN: " + Decresult);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception GetIrnDetails  :" + ex);
            }

            StoreApiHistory StoreApiHistoryobj = new StoreApiHistory();
            // Unlike the other calls, this history entry records the plain request and the
            // decrypted response.
            StoreApiHistoryobj.storeApiRequest(CompCode, connectionString, ewayjsonString, Decresult, result, "", "Eway bill");
            // Any non-empty text counts as "pass", including the "Error" text
            // DecryptBySymmetricKeyjson returns when decryption fails.
            return Decresult != "" ? "pass" : "Failed";
        }

        /// <summary>
        /// Looks up a GSTIN with a GET request to EndPoint + GstInfoUrl + Gstin and copies the
        /// decrypted details into the buyer fields. It depends on AuthToken and DecrypSEK already
        /// being loaded.
        /// </summary>
        public static void GetBuyerDetail(string connectionString, string Gstin)
        {
            
            string url = GstInfoUrl + Gstin;

           
            string result = "";
            string DecrResult = "";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest webRequest11 = (HttpWebRequest)WebRequest.Create(EndPoint + url);
                webRequest11.KeepAlive = false;

               
                webRequest11.Method = "GET";
                webRequest11.ContentType = "application/json";
                var headers = webRequest11.Headers;
                headers["client_id"] = ClientID;
                headers["client_secret"] = Client_Secret;
                headers["Gstin"] = GstIn;
                headers["user_name"] = UserName;
                headers["AuthToken"] = AuthToken;
            
               
                result = new StreamReader(((HttpWebResponse)webRequest11.GetResponse()).GetResponseStream()).ReadToEnd();
                var seriserjson = new JavaScriptSerializer();
                GstInInfo authParse = seriserjson.Deserialize<GstInInfo>(result);
                if (authParse.status == 1)
                {
                    DecrResult = DecryptBySymmetricKeyjson(authParse.Data, DecrypSEK);
                    var seriserjson1 = new JavaScriptSerializer();
                    // A null pinCode makes the ToString call below throw, and the catch then
                    // leaves the buyer fields partly filled.
                    GSTDetails gstParse = seriserjson1.Deserialize<GSTDetails>(DecrResult);


                
                    buyergstin = gstParse.gstin;
                    buyertradeName = gstParse.tradeName;
                    buyerlegalName = gstParse.legalName;
                    buyeraddress1 = gstParse.address1;
                    buyeraddress2 = gstParse.address2;
                    buyerstateCode = gstParse.stateCode;
                    buyerpinCode = gstParse.pinCode.ToString();
                    // The tax-payer type is always blanked, whatever the lookup returned.
                    buyertxpType = "";
                    buyerstatus = gstParse.status;
                    buyerblkStatus = gstParse.blkStatus;

                }

                else
                {

                    // When the status is not 1, the buyer fields are cleared so no stale buyer
                    // data goes into the JSON.
                    buyergstin = "";
                    buyertradeName = "";
                    buyerlegalName = "";
                    buyeraddress1 = "";
                    buyeraddress2 = "";
                    buyerstateCode = "";
                    buyerpinCode = "";
                    buyertxpType = "";
                    buyerstatus = "";
                    buyerblkStatus = "";
                }

            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show("Exception BuyerDetil  :" + ex);
            }
            
        }

        /// <summary>
        /// Same lookup as GetBuyerDetail but fills the seller fields. It has no else branch, so on
        /// a non-1 status the seller fields keep their previous values.
        /// </summary>
        public static void GetSellerDetail(string connectionString, string Gstin)
        {
            
            string url = GstInfoUrl + Gstin;


            string result = "";
            string DecrResult = "";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest webRequest11 = (HttpWebRequest)WebRequest.Create(EndPoint + url);
                webRequest11.KeepAlive = false;


                webRequest11.Method = "GET";
                webRequest11.ContentType = "application/json";
                var headers = webRequest11.Headers;
                headers["client_id"] = ClientID;
                headers["client_secret"] = Client_Secret;
                headers["Gstin"] = GstIn;
                headers["user_name"] = UserName;
                headers["AuthToken"] = AuthToken;

                
                result = new StreamReader(((HttpWebResponse)webRequest11.GetResponse()).GetResponseStream()).ReadToEnd();
                var seriserjson = new JavaScriptSerializer();
                GstSellerInfo authParse = seriserjson.Deserialize<GstSellerInfo>(result);
                if (authParse.status == 1)
                {
                    DecrResult = DecryptBySymmetricKeyjson(authParse.Data, DecrypSEK);
                    var seriserjson1 = new JavaScriptSerializer();
                    GSTDetailsSeller gstParse = seriserjson1.Deserialize<GSTDetailsSeller>(DecrResult);



                    Sellergstin = gstParse.gstin;
                    SellertradeName = gstParse.tradeName;
                    SellerlegalName = gstParse.legalName;
                    Selleraddress1 = gstParse.address1;
                    Selleraddress2 = gstParse.address2;
                    SellerstateCode = gstParse.stateCode;
                    // A null pinCode throws here, and the fields already assigned above stay set.
                    SellerpinCode = gstParse.pinCode.ToString();
                    SellertxpType = "";
                    Sellerstatus = gstParse.status;
                    SellerblkStatus = gstParse.blkStatus;

                }
            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show("Exception seller detail :" + ex);
            }
            
        }

        /// <summary>
        /// Fetches IRN details by GET. The decrypted result goes only to StoreApiHistory and is
        /// neither returned nor displayed.
        /// </summary>
        public static void GetIRNs(string connectionString, string IRN, Int64 OWNCODE)
        {
            getOurInfo(connectionString, OWNCODE);
            getApiSetiingDetail(connectionString);
            try
            {
                string selectSql = @"SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=51;";
                MySqlConnection connection = new MySqlConnection(connectionString);
                connection.Open();
                MySqlDataReader dr = new MySqlCommand(selectSql, connection).ExecuteReader();
                while (dr.Read())
                {
                    PublicKey = dr.GetString("ApiKey4");
                    DecrypSEK = dr.GetString("ApiKey2");
                    AuthToken = dr.GetString("ApiKey3");
                }
                connection.Close();
            }
            catch(Exception)
            {

            }

            // The base URL comes from the ini settings file with a built-in default, and the IRN
            // is appended unencoded.
            string url = new Ini("acmesettings.ini").GetValue("IrnDetails", "Urls", "https://einv-apisandbox.nic.in/eicore/v1.03/Invoice/irn/") + IRN;

            string result = "";
            string Decresult = "";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest webRequest11 = (HttpWebRequest)WebRequest.Create(url);
                webRequest11.KeepAlive = false;

                webRequest11.Method = "GET";
                webRequest11.ContentType = "application/json";
                var headers = webRequest11.Headers;
                headers["client_id"] = ClientID;
                headers["client_secret"] = Client_Secret;
                headers["Gstin"] = GstIn;
                headers["user_name"] = UserName;
                headers["AuthToken"] = AuthToken;


                result = new StreamReader(((HttpWebResponse)webRequest11.GetResponse()).GetResponseStream()).ReadToEnd();
                var seriserjson = new JavaScriptSerializer();
                GstInInfo authParse = seriserjson.Deserialize<GstInInfo>(result);
                if (authParse.status == 1)
                {
                    Decresult = DecryptBySymmetricKeyjson(authParse.Data, DecrypSEK);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception GetIrnDetails  :" + ex);
            }

            StoreApiHistory StoreApiHistoryobj = new StoreApiHistory();
            // The history records the request URL in place of a body, plus the decrypted result.
            StoreApiHistoryobj.storeApiRequest(CompCode, connectionString, url, Decresult, "", "", "Get IRN");
        }

        /// <summary>
        /// Builds the generate request for one document. It reads the header and transport row,
        /// looks up seller and buyer by GSTIN, then totals the item rows. It returns
        /// {"Data":"&lt;base64 ciphertext&gt;"}, or an empty string if any step throws.
        /// </summary>
        public static string GenerateEwayBillJson(String connectionString, Int64 OwnCode)
           {
            string SupplyType = "";
            string SubSupplyType = "";
            string doc_type = "";
            string docNo = "";
            string docDate = "";

            string productName = "", productDesc = "";
            long HsnCode = 0;
            int qty = 0;
            string qtyUnit = "";
            decimal cgstRate = 0, sgstRate = 0, igstRate = 0, cessRate = 0, cessNonadvol = 0, taxableAmount = 0;
            String item = "";
            decimal assTAX = 0;
            decimal CGST = 0, SGST = 0, CESS = 0, IGST = 0;

            string transporterId = "";
            string transporterName = "";
            string transDocNo = "";
            string transMode = "";
            string transDistance = "";
            string transDocDate = "";
            string vehicleNo = "";
            string vehicleType = "";

            string json = "";

            long itemCount = 0;



            // Clears the buyer fields first, so a failed buyer lookup leaves blanks in the JSON
            // rather than the previous document's buyer.
            buyergstin = "";
            buyerlegalName = "";
            buyertradeName = "";
            buyeraddress1 = "";
            buyeraddress2 = "";
            buyerstateCode = "";
            buyerpinCode = "";
            buyertxpType = "";
            buyerstatus = "";
            buyerblkStatus = "";

            //get irp details
            try
            {
                // The document date is stored as a day count from 1800-12-28 and formatted as
                // dd/mm/yyyy; for example, docdate 0 gives 28/12/1800. docNo joins series and
                // number, for example "A" and 15 give "A/15". doctype is always empty.
                String selectSql = @"SELECT  j.supplyType,j.subSupplyType,j.subSupplyDesc,'' AS doctype, CONCAT(a.series,'/',a.docno) AS docNo,DATE_FORMAT(DATE_ADD('18001228', INTERVAL a.docdate DAY), '%d/%m/%Y') AS docDate,e.FieldValue AS fromGstin,d.FieldValue AS toGstin,j.transporterid,j.transporterName,j.transDocNo,j.transMode,j.transDistance,j.transDocDate,j.vehicleNo,j.vehicleType 
                                  FROM DocumentMainTable a 
                                  JOIN PrimeMasters b ON a.compcode = b.compcode  AND a.personcode = b.mastercode  AND b.mastertype = 7
                                  JOIN SecondaryMasterDetails d ON a.compcode = d.compcode AND a.PartyGstCode = d.mastercode   AND d.mastertype = 158 AND d.FieldNo = 50 
                                  JOIN PrimeMasterDetails e ON a.compcode = e.compcode AND a.OurGstCode = e.mastercode AND e.mastertype = 155 AND e.fieldno = 20
                                  JOIN EWayBillDetails j ON a.compcode = j.compcode AND j.Documentowncode= a.owncode
                                  WHERE a.compcode = 1 AND a.owncode = " + OwnCode + "";
                
                selectSql = selectSql == null ? "" : selectSql;
                MySqlConnection connection = new MySqlConnection(connectionString);
                MySqlCommand command6 = new MySqlCommand(selectSql, connection);
                connection.Open();
                MySqlDataReader dr3 = command6.ExecuteReader();
                // If the joins return several rows, each row repeats both lookups and the last
                // row's values win.
                while (dr3.Read())
                {
                    SupplyType = dr3.GetString("supplyType");
                    SubSupplyType = dr3.GetString("subSupplyType");
                    doc_type = dr3.GetString("doctype");
                    docNo = dr3.GetString("docNo");
                    docDate = dr3.GetString("docDate");

                  

                    transporterId = dr3.GetString("transporterId");
                    transporterName = dr3.GetString("transporterName");
                    transDocNo = dr3.GetString("transDocNo");
                    transMode = dr3.GetString("transMode");
                    transDistance = dr3.GetString("transDistance");
                    transDocDate = dr3.GetString("transDocDate");
                    vehicleNo = dr3.GetString("vehicleNo");
                    vehicleType = dr3.GetString("vehicleType");

                    // The GSTIN lookups are network calls made while this reader and its
                    // connection are still open.
                    GetSellerDetail(connectionString, dr3.GetString("fromGstin"));
                    GetBuyerDetail(connectionString, dr3.GetString("toGstin"));

                }
                connection.Close();

               

            }
            catch (Exception e)
            {
                MessageBox.Show("Database connection exeption:" + e);
            }




            //itemlist
            try
            {


                // The taxable amount is amount - (Studedamount + Multimetalamount - addoncharges);
                // for example, 1000, 100, 50 and 30 give 1000 - 120 = 880. These are inner joins,
                // so an item missing any of the HSN or unit detail rows is left out of the list.
                String selectSql5 = @"SELECT c.description AS ProName, c.description,d.FieldValue AS HsnCode, b.qty2 AS qty,g.FieldValue AS QUCCode,b.cgstper AS cgstRate,b.sgstper AS sgstRate,b.igstper AS igstRate
                                   ,b.cessper AS cessRate,b.amount - (b.Studedamount + b.Multimetalamount - b.addoncharges) AS taxableAmount,b.cgstamt,b.sgstamt,b.igstamt,b.cessamt
                                   FROM DocumentMainTable a JOIN InventoryTable b ON a.compcode = b.compcode AND a.owncode = b.documentowncode AND b.inventorySubType = 1
                                   JOIN PrimeMasters c ON b.compcode = c.compcode AND b.itemcode = c.mastercode AND c.mastertype = 5
                                   JOIN PrimeMasterDetails d ON b.compcode = d.compcode AND b.hsncode = d.mastercode AND d.mastertype = 157 AND d.FieldNo = 20
                                   JOIN PrimeMasterDetails e ON b.compcode = e.compcode AND b.hsncode = e.mastercode AND e.mastertype = 157 AND e.FieldNo = 10
                                   JOIN PrimeMasterDetails f ON b.compcode = f.compcode AND b.itemcode = f.mastercode AND f.mastertype = 5 AND f.FieldNo = 870
                                   JOIN PrimeMasterDetails f1 ON b.compcode = f1.compcode AND b.hsncode = f1.mastercode AND f1.mastertype = 157 AND f1.FieldNo = 120
                                   JOIN SecondaryMasterDetails g ON f.compcode = g.compcode AND f.FieldValue = g.mastercode AND g.mastertype = 160 AND g.FieldNo = 10
                                   WHERE a.compcode = 1 AND a.owncode = " + OwnCode + "  ";

                MySqlConnection connection4 = new MySqlConnection(connectionString);
                MySqlCommand command5 = new MySqlCommand(selectSql5, connection4);
                connection4.Open();
                MySqlDataReader dr4 = command5.ExecuteReader();
                while (dr4.Read())
                {
                    itemCount = itemCount + 1;

                    productName = dr4.GetString("ProName");
                    productDesc = dr4.GetString("description");
                    HsnCode = dr4.GetInt64("HsnCode");
                    qty = dr4.GetInt16("qty");
                    qtyUnit = dr4.GetString("QUCCode");



                    cgstRate = dr4.GetDecimal("cgstRate");
                    sgstRate = dr4.GetDecimal("sgstRate");
                    igstRate = dr4.GetDecimal("igstRate");
                    cessRate = dr4.GetDecimal("cessRate");
                    cessNonadvol = 0;
                    taxableAmount = dr4.GetDecimal("taxableAmount");

                    // The first item is written without a leading comma and every later one with
                    // one, so the joined text forms a valid array body.
                    if (itemCount == 1)
                    {

                        // Values are concatenated into the JSON without escaping, and the decimals
                        // use their default ToString form.
                        item = "{\"productName\":\"" + productName + "\",\"productDesc\":\"" + productDesc +
                                 "\",\"hsnCode\":" + HsnCode + ",\"quantity\":" + qty + ",\"qtyUnit\":\"" + qtyUnit +
                                 "\",\"cgstRate\":" + cgstRate + ",\"sgstRate\":" + sgstRate + ",\"igstRate\":" + igstRate +
                                 ",\"cessRate\":" + cessRate + ",\"cessNonadvol\":" + cessNonadvol + ",\"taxableAmount\":" + taxableAmount + "}";
                    }
                    else
                    {

                        item = item + ",{\"productName\":\"" + productName + "\",\"productDesc\":\"" + productDesc + "\",\"hsnCode\":" + HsnCode +
                            ",\"quantity\":" + qty + ",\"qtyUnit\":\"" + qtyUnit + "\",\"cgstRate\":" + cgstRate + ",\"sgstRate\":" + sgstRate + ",\"igstRate\":" + igstRate +
                            ",\"cessRate\":" + cessRate + ",\"cessNonadvol\":" + cessNonadvol + ",\"taxableAmount\":" + taxableAmount + "}";
                    }
                    // Running totals across all item rows. They feed the header totals, not the
                    // per-item entries.
                    assTAX = assTAX + dr4.GetDecimal("taxableAmount");
                    CGST = CGST + dr4.GetDecimal("cgstamt");
                    SGST = SGST + dr4.GetDecimal("sgstamt");
                    IGST = IGST + dr4.GetDecimal("igstamt");
                    CESS = CESS + dr4.GetDecimal("cessamt");


                }
                connection4.Close();


                // Formats each total to two decimals, for example 880.5 becomes "880.50".
                string format_assVal = string.Format("{0:0.00}", assTAX);
                string format_cgstVal = string.Format("{0:0.00}", CGST);
                string format_sgstVal = string.Format("{0:0.00}", SGST);
                string format_igstVal = string.Format("{0:0.00}", IGST);
                string format_cessVal = string.Format("{0:0.00}", CESS);


                // Left unformatted; for example, 880 + 26.40 + 26.40 + 0 + 0 gives 932.80.
                decimal total = assTAX + CGST + SGST + IGST + CESS;


                // Pincodes and state codes are written as bare numbers. transactionType is fixed
                // at 4, and otherValue is the string "0".
                RawJsonstr = "{\"supplyType\":\"" + SupplyType + "\",\"subSupplyType\":\"" + SubSupplyType + "\",\"subSupplyDesc\":\"\",\"docType\":\"" + doc_type + "\",\"docNo\":\"" + docNo +
                      "\",\"docDate\":\"" + docDate + "\",\"fromGstin\":\"" + Sellergstin + "\",\"fromTrdName\":\"" + SellertradeName + "\",\"fromAddr1\":\"" + Selleraddress1 +
                      "\",\"fromAddr2\":\"" + Selleraddress2 + "\",\"fromPlace\":\"\",\"fromPincode\":" + SellerpinCode + ",\"actFromStateCode\":" + SellerstateCode +
                      ",\"fromStateCode\":" + SellerstateCode + ",\"toGstin\":\"" + buyergstin + "\",\"toTrdName\":\"" + buyertradeName + "\",\"toAddr1\":\"" + buyeraddress1 +
                      "\",\"toAddr2\":\"" + buyeraddress2 + "\",\"toPlace\":\"\",\"toPincode\":" + buyerpinCode + ",\"actToStateCode\":" + buyerstateCode + ",\"toStateCode\":" + buyerstateCode +
                      ",\"transactionType\":" + 4 + ",\"otherValue\":\"" + 0 + "\",\"totalValue\":" + format_assVal + ",\"cgstValue\":" + format_cgstVal + ",\"sgstValue\":" + format_sgstVal +
                      ",\"igstValue\":" + format_igstVal + ",\"cessValue\":" + format_cessVal + ",\"cessNonAdvolValue\":" + cessNonadvol + ",\"totInvValue\":" + total + ",\"transporterId\":\"" + transporterId + "\",\"transporterName\":\""
                      + transporterName + "\",\"transDocNo\":\"" + transDocNo + "\",\"transMode\":\"" + transMode  + "\",\"transDistance\":\"" + transDistance +
                      "\",\"transDocDate\":\"" + transDocDate + "\",\"vehicleNo\":\"" + vehicleNo + "\",\"vehicleType\":\"" + vehicleType +
                      "\",\"itemList\":[" + item + "]}";
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("eInvoice Debug Json : " + RawJsonstr);
                }
                

                // Encrypts with the DecrypSEK field, so the caller must have loaded the current
                // SEK before calling this method.
                string encryptjson = EncryptBySymmetricKey(RawJsonstr, DecrypSEK);
                json = "{\"Data\":\"" + encryptjson + "\"}";
            }

            catch (Exception e)
            {

                MessageBox.Show("Exception Get bill json :" + e);

            }

            return json;
        }

        /// <summary>
        /// Builds the encrypted cancel body for the document's last generation row. It reads the
        /// e-way bill number from the IRN column and the SEK directly from APISettings, and returns
        /// an empty string if anything throws.
        /// </summary>
        public static string CancelEwayBillJson(String connectionString, Int64 Owncode)
        {
            
            string Decrypt_sek = "";
            string ewaycancelDaTa = "";

            try
            {
                String selectSql = @"SELECT IRN,USEDDECRYPTEDSEK FROM EInvoiceTable WHERE compcode=1 AND invoiceaction=1 and documentowncode=" + Owncode + ";";
                string idr = "";
                MySqlConnection connection = new MySqlConnection(connectionString);

                MySqlCommand command2 = new MySqlCommand(selectSql, connection);
                connection.Open();
                MySqlDataReader dr1 = command2.ExecuteReader();
                // If several generation rows exist, the last one read wins; if there are none, idr
                // stays empty.
                while (dr1.Read())
                {
                    idr = dr1.GetString("IRN");
                }
                connection.Close();

                String selectSql1 = @" Select ApiKey2 FROM APISettings WHERE owncode=51;";
                
                MySqlConnection connection1 = new MySqlConnection(connectionString);
                connection1.Open();
                MySqlDataReader dr2 = new MySqlCommand(selectSql1, connection1).ExecuteReader();
                while (dr2.Read())
                {
                    Decrypt_sek = dr2.GetString("ApiKey2");
                }
                connection1.Close();

                // The e-way bill number is inserted as a bare number. The reason code 2 and the
                // remark are fixed for every cancellation.
                RawCancelJsonstr = "{\"ewbNo\":" + idr + ",\"cancelRsnCode\":2,\"cancelRmrk\":\"Order cancelled\"}";
                // Uses the locally read ApiKey2 rather than the DecrypSEK field.
                string encryptjson = EncryptBySymmetricKey(RawCancelJsonstr, Decrypt_sek);
                ewaycancelDaTa = "{\"Data\":\"" + encryptjson + "\"}";

            }
            catch (Exception e)
            {

                MessageBox.Show("Exception set cancel json  :" + e);
            }

            return ewaycancelDaTa;
        }

        /// <summary>
        /// Loads client id, user name, password, public key, client secret, state and GSTIN from
        /// field numbers 50, 60, 70, 80, 90, 10 and 20 of the document's OurGstCode master. These
        /// are inner joins, so if any one detail row is missing, no row comes back and the fields
        /// keep their old values.
        /// </summary>
        public static void getOurInfo(string connectionString, Int64 owncode)
        {
            try
            {
                String selectSql = @" SELECT e.fieldvalue AS ClientId,f.FieldValue AS UserName,g.FieldValue AS Pass,h.FieldValue AS PublicKey,i.fieldvalue AS Client_Secret,j.fieldvalue AS State,k.fieldvalue AS GstIn  
                                   FROM DocumentMainTable a JOIN PrimeMasterDetails e ON a.compcode = e.compcode AND a.OurGstCode = e.mastercode AND e.mastertype = 155 AND e.fieldno = 50 
                                   JOIN PrimeMasterDetails f ON a.compcode = f.compcode AND a.OurGstCode = f.mastercode AND f.mastertype = 155 AND f.fieldno = 60
                                   JOIN PrimeMasterDetails g ON a.compcode = g.compcode AND a.OurGstCode = g.mastercode AND g.mastertype = 155 AND g.fieldno = 70 
                                   JOIN PrimeMasterDetails h ON a.compcode = h.compcode AND a.OurGstCode = h.mastercode AND h.mastertype = 155 AND h.fieldno = 80
                                   JOIN PrimeMasterDetails i ON a.compcode = i.compcode AND a.OurGstCode = i.mastercode AND i.mastertype = 155 AND i.fieldno = 90
                                   JOIN PrimeMasterDetails j ON a.compcode = j.compcode AND a.OurGstCode = j.mastercode AND j.mastertype = 155 AND j.fieldno = 10   
                                   JOIN PrimeMasterDetails k ON a.compcode = k.compcode AND a.OurGstCode = k.mastercode AND k.mastertype = 155 AND k.fieldno = 20
                                   WHERE a.compcode = 1 AND a.owncode = " + owncode + ";";


                MySqlConnection connection = new MySqlConnection(connectionString);
                connection.Open();
                MySqlDataReader dr = new MySqlCommand(selectSql, connection).ExecuteReader();
                while (dr.Read())
                {
                    ClientID = dr.GetString("ClientId");
                    UserName = dr.GetString("UserName");
                    pass = dr.GetString("Pass");
                    Client_Secret = dr.GetString("Client_Secret");
                    GstIn = dr.GetString("GstIn");
                    State = dr.GetString("State");
                    PublicKey = dr.GetString("PublicKey");



                }
                connection.Close();
            }

            catch (Exception e)
            {
                MessageBox.Show("Database connection error :" + e);
            }

        }

        /// <summary>
        /// Loads the base endpoint, the four endpoint paths (HeaderKey1 to HeaderKey4), the token
        /// expiry and the public key from APISettings row 51. Failures are swallowed silently.
        /// </summary>
        public static void getApiSetiingDetail(string connectionString)
        {
            try
            {
                
                string selectSql = @"SELECT EndPoint,ApiKey4,TokenExpiryDate,HeaderKey1,HeaderKey2,HeaderKey3,HeaderKey4 FROM APISettings WHERE owncode=51;";

                MySqlConnection connection = new MySqlConnection(connectionString);
                connection.Open();
                MySqlDataReader dr = new MySqlCommand(selectSql, connection).ExecuteReader();
                while (dr.Read())
                {
                    EndPoint = dr.GetString("EndPoint");
                    Authurl = dr.GetString("HeaderKey1");
                    InvoiceUrl = dr.GetString("HeaderKey2");
                    InCancelUrl = dr.GetString("HeaderKey3");
                    GstInfoUrl = dr.GetString("HeaderKey4");
                    TokenExpiryDate = dr.GetString("TokenExpiryDate");
                    PublicKey = dr.GetString("ApiKey4");
                    
                }
                connection.Close();
            }

            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Renders qrData as a JPEG file at fname, using error-correction level Q and 20 pixels per
        /// module. It returns "0" whether or not the file was written.
        /// </summary>
        public static string GenerateQrCode(string qrData, string fname)
        {
            try
            {
                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(qrData, QRCodeGenerator.ECCLevel.Q);
                QRCode qrCode1 = new QRCode(qrCodeData);
                qrCode1.GetGraphic(20).Save(fname, ImageFormat.Jpeg);
            }

            catch (Exception ex)
            {
                MessageBox.Show("GenerateQrCode exception:" + ex);
            }
            return "0";
        }

        /// <summary>
        /// Encrypts a byte key with the base64 public key: BouncyCastle parses the key, its modulus
        /// and exponent are copied into RSAParameters, and the platform RSA does the work. The
        /// false argument selects PKCS#1 v1.5 padding rather than OAEP. It returns base64
        /// ciphertext or "Error".
        /// </summary>
        public static string Encrypt(byte[] appKey, string publicKey)
        {
            try
            {
                var keyParam = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));

                // ToByteArrayUnsigned drops the sign byte BigInteger may add, giving the unsigned
                // big-endian form RSAParameters expects.
                var rsaKeyParameters = new RSAParameters
                {
                    Modulus = keyParam.Modulus.ToByteArrayUnsigned(),
                    Exponent = keyParam.Exponent.ToByteArrayUnsigned()
                };

                var csp = new RSACryptoServiceProvider();
                csp.ImportParameters(rsaKeyParameters);
                // perform the encryption
                byte[] apkey = appKey;
                var encryptedData = csp.Encrypt(apkey, false);

                return Convert.ToBase64String(encryptedData);
            }
            catch (Exception ex)
            {
                MessageBox.Show("EncryptAppKeyExce::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// Same RSA steps as Encrypt, applied to the UTF-8 bytes of the password.
        /// </summary>
        public static string EncryptAsymmetric(string password, string Publickey)
        {
            try
            {
                var keyParam = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(Publickey));
                var rsaKeyParameters = new RSAParameters
                {
                    Modulus = keyParam.Modulus.ToByteArrayUnsigned(),
                    Exponent = keyParam.Exponent.ToByteArrayUnsigned()
                };
                var csp = new RSACryptoServiceProvider();
                csp.ImportParameters(rsaKeyParameters);
                // perform the encryption
                byte[] aePassword = System.Text.Encoding.UTF8.GetBytes(password);
                var encryptedData = csp.Encrypt(aePassword, false);

                return Convert.ToBase64String(encryptedData);
            }
            catch (Exception ex)
            {
                MessageBox.Show("EncryptPass::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// The platform AES default key size is 256 bits, so this returns a new random 32-byte key.
        /// </summary>
        public static byte[] generateAppKey()
        {
            try
            {
                return Aes.Create().Key;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }



        /// <summary>
        /// Decrypts the base64 SEK with the raw app key using AES in ECB mode with PKCS7 padding.
        /// The plain key bytes are returned as base64, so they can be stored as text and decoded
        /// again by the other symmetric methods.
        /// </summary>
        public static string DecryptBySymmetricKey(string encryptedSek, byte[] appkey)
        {
            try
            {
                var encryptedSekInByte = System.Convert.FromBase64String(encryptedSek);

                var eInvoiceSymmetricAppKey = appkey;
                AesManaged aes = new AesManaged();
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Key = eInvoiceSymmetricAppKey;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;

                var dencrypted = aes.CreateDecryptor().TransformFinalBlock(encryptedSekInByte, 0, encryptedSekInByte.Length);
                aes.Clear();

                return System.Convert.ToBase64String(dencrypted);
            }
            catch (Exception ex)
            {
                MessageBox.Show("DeryptSekExce::" + ex);
                return "Error";
            }
        }
        /// <summary>
        /// Decrypts a base64 response payload with the base64 SEK using the same AES settings and
        /// returns the plain text as UTF-8. It returns "Error" on any failure, for example bad
        /// base64 or a wrong key.
        /// </summary>
        public static string DecryptBySymmetricKeyjson(string encryptjson, string Sek)
        {
            try
            {
                byte[] encryptedSekInByte = System.Convert.FromBase64String(encryptjson);
                byte[] eInvoiceSymmetricAppKey = System.Convert.FromBase64String(Sek);
                AesManaged aes = new AesManaged();
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Key = eInvoiceSymmetricAppKey;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                byte[] dencrypted = aes.CreateDecryptor().TransformFinalBlock(encryptedSekInByte, 0, encryptedSekInByte.Length);
                aes.Clear();
                // The base64 round trip returns the same bytes, so the result is just the UTF-8
                // decoding of the decrypted bytes.
                String base64String = System.Convert.ToBase64String(dencrypted);
                return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(base64String));
            }
            catch (Exception ex)
            {
                MessageBox.Show("DecryptJsonExce::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes of json with the base64 SEK using AES in ECB mode with PKCS7
        /// padding and returns base64 ciphertext. The output length is a multiple of 16 bytes
        /// before encoding, for example a 20-byte JSON gives 32 bytes.
        /// </summary>
        public static string EncryptBySymmetricKey(String json, String sek)
        {
            try
            {
                // The base64 round trip produces the same bytes as the UTF-8 encoding of json.
                byte[] jso = System.Convert.FromBase64String(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json)));

                byte[] symmetricAppKey = System.Convert.FromBase64String(sek);

                AesManaged aes = new AesManaged();
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Key = symmetricAppKey;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;

                byte[] encrypted = aes.CreateEncryptor().TransformFinalBlock(jso, 0, jso.Length);
                aes.Clear();

                return System.Convert.ToBase64String(encrypted);
            }

            catch (System.Exception ex)
            {
                MessageBox.Show("DecryptJsonExce::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// Same steps as EncryptBySymmetricKey; only the error message differs.
        /// </summary>
        public static string EncryptBySymmetricKeyCanceljson(String json, String sek)
        {
            try
            {
                byte[] jso = System.Convert.FromBase64String(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json)));

                byte[] symmetricAppKey = System.Convert.FromBase64String(sek);

                AesManaged aes = new AesManaged();
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Key = symmetricAppKey;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;

                byte[] encrypted = aes.CreateEncryptor().TransformFinalBlock(jso, 0, jso.Length);
                aes.Clear();

                return System.Convert.ToBase64String(encrypted);
            }

            catch (System.Exception ex)
            {
                MessageBox.Show("DecryptCancelIRNJsonExce::" + ex);
                return "Error";
            }
        }
        /// <summary>
        /// Splits a dot-separated token into three parts and returns the decoded header JSON
        /// followed by the payload JSON. With fewer than three parts, or bad JSON, the method
        /// returns "Error".
        /// </summary>
        public static string Decode(string token)
        {
            try
            {
                string[] parts = token.Split('.');
                string header = parts[0];
                string payload = parts[1];
                // The third part is base64url-decoded but not checked or used in the result.
                byte[] crypto = Base64UrlDecode(parts[2]);


                JObject headerData = JObject.Parse(Encoding.UTF8.GetString(Base64UrlDecode(header)));
                JObject payloadData = JObject.Parse(Encoding.UTF8.GetString(Base64UrlDecode(payload)));
                return headerData.ToString() + payloadData.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("DeCodeExce::" + ex);
                return "Error";
            }
        }
        /// <summary>
        /// Turns base64url into standard base64 by mapping '-' to '+' and '_' to '/' and then
        /// padding. For example, "YWI" has length 3, gains one "=", and decodes to the two bytes of
        /// "ab". A remainder of 1 can never be valid and throws.
        /// </summary>
        private static byte[] Base64UrlDecode(string arg)
        {
            string s = arg;
            s = s.Replace('-', '+');
            s = s.Replace('_', '/');
            switch (s.Length % 4)
            {
                case 0: break;
                case 2: s += "=="; break;
                case 3: s += "="; break;
                default: throw new Exception("Illegal base64url string!");
            }
            return Convert.FromBase64String(s);
        }
    }
}
