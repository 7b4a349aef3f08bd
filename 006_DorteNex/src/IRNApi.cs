/*
 * Issues, cancels and looks up GST e-invoices through a remote REST service, keeping results and
 * an API history in MySQL and reporting problems in message boxes. Generation and cancellation
 * first load credentials (getOurInfo) and the endpoint, URL paths and token expiry
 * (getApiSetiingDetail) into static fields. They re-authenticate when the token is within ten
 * minutes of expiry, then reread the public key, decrypted session key and token from APISettings.
 * Request JSON is built by concatenation from the invoice tables, AES-encrypted with the session
 * key, wrapped as {"Data":...} and posted with credential headers, and a status-1 reply has its
 * Data decrypted with the same key. Authentication RSA-encrypts a fresh AES app key and the
 * password, decrypts the returned session key with that app key and saves it to APISettings. All
 * state is static, so the methods share one set of values and rely on this order of calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Web;
using System.IO;
using System.Security.Cryptography;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using RGiesecke.DllExport;
using System.Runtime.InteropServices;
using System.Drawing;
using QRCoder;
using System.Drawing.Imaging;
using Newtonsoft.Json.Linq;
using System.Data;

namespace DorteNex
{
    public class IRNApi
    {        
        /// <summary>
        /// Service credentials. getOurInfo overwrites ClientID, Client_Secret, UserName, pass,
        /// GstIn and State from the GST master rows of the invoice's own GST code. ClientID and
        /// Client_Secret go out as headers on every request, while pass is sent only inside the
        /// RSA-encrypted authentication body.
        /// </summary>
        private static string ClientID = "";
        private static string Client_Secret = "";
        private static string UserName = "";
        private static string pass = "";
        /// <summary>
        /// Token sent in the AuthToken header. AuthenticationAPI writes it to APISettings.APIKey3,
        /// and each entry point reads it back from there before posting, so every request uses the
        /// value stored by the most recent authentication.
        /// </summary>
        private static string AuthToken = "";
        private static string State = "";
        private static string GstIn = "";
        /// <summary>
        /// Base64 DER public key used to RSA-encrypt the app key and the password. getOurInfo,
        /// getApiSetiingDetail and the key SELECTs all assign it, so the value in use is whichever
        /// of them ran last.
        /// </summary>
        private static string PublicKey = "";
        /// <summary>
        /// URL paths appended to EndPoint. Authurl, InvoiceUrl, InCancelUrl and GstInfoUrl come
        /// from APISettings HeaderKey1 to HeaderKey4 in that order, and GstInfoUrl is followed
        /// directly by the GSTIN being looked up.
        /// </summary>
        private static string InvoiceUrl = "";
        private static string InCancelUrl = "";
        private static string GstInfoUrl = "";
        private static string EndPoint = "";
        private static string Authurl = "";        
        /// <summary>
        /// Token expiry kept as text from APISettings and parsed with the invariant culture before
        /// each generate or cancel call. An empty or unparsable value makes that parse throw.
        /// </summary>
        private static string TokenExpiryDate ="";
        /// <summary>
        /// Decrypted session key as base64 text, read from APISettings.ApiKey2.
        /// EncryptBySymmetricKey and DecryptBySymmetricKeyjson decode it back to raw AES key bytes
        /// for every request body and reply.
        /// </summary>
        private static string DecrypSEK = "";
        /// <summary>
        /// Plain invoice JSON from the latest GetEwayBillJson call. GenerateIRNAPI stores it as
        /// USEDREQUESTSTRING, so the database row holds readable text and not the encrypted body
        /// that was posted.
        /// </summary>
        private static string RawJsonstr = "";
        /// <summary>
        /// Plain cancel request from CancelEwayBillJson, stored by CancelIRNAPI as
        /// USEDREQUESTSTRING. GetEwaybillIRNJson also writes this field, so calling it between
        /// building and storing a cancel request changes what is recorded.
        /// </summary>
        private static string RawCancelJsonstr = "";
        /// <summary>
        /// Random AES key created on each authentication. It must stay in memory until the session
        /// key from the same reply has been decrypted with it, and its hex form is saved to
        /// APIKey1.
        /// </summary>
        private static byte[] AppKey ;

        /// <summary>
        /// Seller fields filled by GetSellerDetail from the GSTIN lookup and copied into the
        /// invoice JSON by GetEwayBillJson. When the lookup status is not 1, they keep whatever an
        /// earlier call left.
        /// </summary>
        private static string SellerGstin = "";
        private static string SellerLglNm = "";
        private static string SellerTrdNm = "";
        private static string SellerAddr1 = "";
        private static string SellerLoc = "";
        private static long SellerPin = 0;
        private static string Sellerstate = "";
        private static string SellerStcd = "";
        private static string SellerPhn = "";
        /// <summary>
        /// Company code passed to the history store. Generate and cancel set it to "1", matching
        /// the compcode 1 in this class's queries, and the other entry points send whatever value
        /// is already there, initially empty.
        /// </summary>
        private static string CompCode = "";

        /// <summary>
        /// Buyer fields. GetBuyerDetail assigns Gstin, trade and legal names, location, state code
        /// and pin code, and GetEwayBillJson clears them before each build so that an earlier
        /// invoice's buyer cannot appear in a new request.
        /// </summary>
        private static string buyerGstin = "";
        private static string buyerTradeName = "";
        private static string buyerLegalName = "";
        private static string buyerAddrBnm = "";
        private static string buyerAddrBno = "";
        private static string buyerAddrFlno = "";
        private static string buyerAddrSt = "";
        private static string buyerAddrLoc = "";
        private static string buyerStateCode = "";
        private static string buyerAddrPncd = "";
        private static string buyerTxpType = "";
        private static string buyerStatus = "";
        private static string buyerBlkStatus = "";
        /// <summary>
        /// Set from the settings file by GetDebugStatus. When it equals "Y", several methods show
        /// token replies and the plain invoice JSON in message boxes, and it stays empty, which
        /// turns those boxes off, until GetDebugStatus runs.
        /// </summary>
        private static string isDebugModeEnable = "";

        /// <summary>
        /// Data block of a successful authentication reply. Sek arrives encrypted with the app key,
        /// and TokenExpiry is text that is stored unchanged in APISettings.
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
        /// Authentication reply envelope. Status 1 means Data is filled; otherwise ErrorDetails
        /// holds the errors that AuthenticationAPI joins into its return text.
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
            
            public long AckNo { get; set; }
            public string AckDt { get; set; }
            public string Irn { get; set; }
        }

        public class InfoDtl
        {
            public string InfCd { get; set; }
            public Desc Desc { get; set; }
        }

        /// <summary>
        /// Envelope of the generate reply. Data is base64 AES ciphertext that must be decrypted
        /// with the session key before it can be read as generateIRNDATA.
        /// </summary>
        public class generateIRN
        {
            public int status { get; set; }
            public string Data { get; set; }
            public IList<ErrorDetail1> ErrorDetails { get; set; }
        }

        /// <summary>
        /// Decrypted generate result. SignedInvoice is a dot-separated signed token that Decode
        /// turns into header plus payload JSON, while SignedQRCode is stored as received.
        /// </summary>
        public class generateIRNDATA
        {
            public long AckNo { get; set; }
            public string AckDt { get; set; }
            public string Irn { get; set; }
            public string SignedInvoice { get; set; }
            public string SignedQRCode { get; set; }
            public string Status { get; set; }
        }

        public class ErrorDetail2
        {
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }
        }

        /// <summary>
        /// Decrypted cancel result. Its Irn and CancelDate become the IRN and CancelDateTime of the
        /// action-2 row.
        /// </summary>
        public class CancelIRNData
        {
            public string Irn { get; set; }
            public string CancelDate { get; set; }
        }

        /// <summary>
        /// Cancel reply envelope. The lower-case data holds the encrypted CancelIRNData when status
        /// is 1.
        /// </summary>
        public class CancelIRN
        {
            public int status { get; set; }
            public string data { get; set; }
            public IList<ErrorDetail2> ErrorDetails { get; set; }
            public string InfoDtls { get; set; }
        }

        /// <summary>
        /// Decrypted GSTIN lookup result for a buyer. StateCode and AddrPncd are numbers here and
        /// are turned back into strings when they are copied into the buyer fields.
        /// </summary>
        public class GSTDetails
        {
            public string Gstin { get; set; }
            public string TradeName { get; set; }
            public string LegalName { get; set; }
            public string AddrBnm { get; set; }
            public string AddrBno { get; set; }
            public string AddrFlno { get; set; }
            public string AddrSt { get; set; }
            public string AddrLoc { get; set; }
            public int StateCode { get; set; }
            public int AddrPncd { get; set; }
            public string TxpType { get; set; }
            public string Status { get; set; }
            public object BlkStatus { get; set; }
        }

        /// <summary>
        /// Minimal envelope reused for GSTIN, IRN and e-way bill replies. Only status and the
        /// encrypted Data are read, so error details in those replies are not kept.
        /// </summary>
        public class GstInInfo
        {
            public long status { get; set; }
            public string Data { get; set; }
        }

        /// <summary>
        /// Same shape as GSTDetails, used for the seller lookup. AddrPncd goes into the numeric
        /// SellerPin with no string conversion.
        /// </summary>
        public class GSTDetailsSeller
        {
            public string Gstin { get; set; }
            public string TradeName { get; set; }
            public string LegalName { get; set; }
            public string AddrBnm { get; set; }
            public string AddrBno { get; set; }
            public string AddrFlno { get; set; }
            public string AddrSt { get; set; }
            public string AddrLoc { get; set; }
            public int StateCode { get; set; }
            public int AddrPncd { get; set; }
            public string TxpType { get; set; }
            public string Status { get; set; }
            public object BlkStatus { get; set; }
        }

        public class GstSellerInfo
        {
            public long status { get; set; }
            public string Data { get; set; }
        }

        /// <summary>
        /// Loads the settings file and reads the einvoice debug flag into isDebugModeEnable. Any
        /// exception is swallowed, leaving the flag as it was.
        /// </summary>
        private static void GetDebugStatus()
        {
            try
            {
                Ini MyIni = new Ini("acmesettings.ini");
                MyIni.Load();
               
                isDebugModeEnable = MyIni.GetValue("debug", "einvoice");
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("eInvoice Debug : " + isDebugModeEnable);
                }

            }
            catch (Exception e)
            {

            }
           
        }

        /// <summary>
        /// Registers one invoice, identified by OWNCODEstr, and returns "Success", "Failed :" plus
        /// the joined error messages, or "Failed :" plus an exception. OWNCODEstr must parse as a
        /// long, because a non-numeric value throws before any try block. The steps must run in
        /// order: load settings, refresh the token if it is near expiry, reload the keys, build the
        /// encrypted body, post it, then decrypt and store the result.
        /// </summary>
        public static string GenerateIRNAPI(string connectionString, string OWNCODEstr)
        {
            long OWNCODE = long.Parse(OWNCODEstr);
            string AckNo = "";
            string AckDt = "";
            string Irn = "";
            string SignedInvoice = "";
            string SignedQRCode = "";
            string Status = "";
            string ErrorCode = "";
            string ErrorMessage = "";
            string InfoDtls = "";
            string ResMessage = "";
            // Company code for the history row. It matches the compcode 1 used in the queries and
            // inserts below.
            CompCode = "1";
            getOurInfo(connectionString, OWNCODE);
            getApiSetiingDetail(connectionString);

            // Check time expire
            try
            {
                // Re-authenticates when the token expires within the next ten minutes. Example:
                // with expiry 12:05 and now 11:56, the check compares 12:06 > 12:05, so a new
                // token is fetched; at 11:50 it compares 12:00, and the stored token is kept.
                DateTime CurrentTime = DateTime.Now.AddMinutes(10);
                
                // If TokenExpiryDate is empty or not a date, Convert.ToDateTime throws. The catch
                // below only shows the error, so the request goes ahead with the stored token.
                DateTime samTime = Convert.ToDateTime(TokenExpiryDate, System.Globalization.CultureInfo.InvariantCulture);

                if (CurrentTime > samTime)
                {
                    string TokenReturn = AuthenticationAPI(connectionString, OWNCODE);
                    if (isDebugModeEnable == "Y")
                    {
                        MessageBox.Show("GenerateSellatoIRNAPI debug : Token Api REturn--->" + TokenReturn);
                    }
                    if(TokenReturn == "Failed")
                    {
                        return "AuthenticationAPI Failed";
                    }
                }
              
            }catch(Exception ex)
            {
                MessageBox.Show("Time Date Exception:"+ex);
            }
          
          //Get public key and auth token
          try
            {
                // Runs after any re-authentication, so the key, session key and token that were
                // just stored are the ones picked up. If several rows match, the loop keeps the
                // last one.
                string datestr = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=61;";                               
                MySqlConnection conn = new MySqlConnection(connectionString);                                    
                conn.Open();                                     
                MySqlDataReader rdr = new MySqlCommand(datestr, conn).ExecuteReader();
                while (rdr.Read())
                {                                                                
                    PublicKey = rdr.GetString("ApiKey4");                    
                    DecrypSEK = rdr.GetString("ApiKey2");
                    AuthToken = rdr.GetString("ApiKey3");
                }                               
                conn.Close();                                  
            }
            catch (Exception ex)
            {
               
            }

            //gat Json
            string json = GetEwayBillJson(connectionString, OWNCODE);
            string response = "";
            string valrestr = "";
            // The posted body is the envelope from GetEwayBillJson. That call must come after the
            // key SELECT above, because it encrypts with DecrypSEK and its GSTIN lookups send
            // AuthToken.
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest forinvoicereq = (HttpWebRequest)WebRequest.Create(EndPoint + InvoiceUrl);
                forinvoicereq.KeepAlive = false;
                // ASCII is enough because the body is a JSON wrapper around base64 text, and with
                // one byte per character the array length is also the ContentLength set below.
                var data5 = System.Text.Encoding.ASCII.GetBytes(json);
                forinvoicereq.Method = "POST";
                forinvoicereq.ContentType = "application/json";
                // Every authenticated call sends the same five headers: client id and secret, the
                // own GSTIN, the user name and the current token.
                forinvoicereq.Headers["client_id"] = ClientID;
                forinvoicereq.Headers["client_secret"] = Client_Secret;
                forinvoicereq.Headers["Gstin"] = GstIn;
                forinvoicereq.Headers["user_name"] = UserName;                
                forinvoicereq.Headers["AuthToken"] = AuthToken;
                forinvoicereq.ContentLength = data5.Length;

                using (var stream = forinvoicereq.GetRequestStream())
                {
                    stream.Write(data5, 0, data5.Length);
                }
                // GetResponse throws a WebException on an HTTP error status. Such replies go to
                // the catch below, and response stays empty for the history row.
                response = new StreamReader(forinvoicereq.GetResponse().GetResponseStream()).ReadToEnd();
                JavaScriptSerializer jsinv = new JavaScriptSerializer();
                var cfinv = jsinv.Deserialize<generateIRN>(response);
                // Status 1 means Data holds the result encrypted with the session key; any other
                // status means ErrorDetails is filled instead.
                if (cfinv.status == 1)
                {
                                       
                    valrestr = DecryptBySymmetricKeyjson(cfinv.Data,DecrypSEK);                                        
                    JavaScriptSerializer jsinva = new JavaScriptSerializer();
                    var cfinva = jsinva.Deserialize<generateIRNDATA>(valrestr);
                    AckNo = cfinva.AckNo.ToString();
                    AckDt = cfinva.AckDt;
                    Irn = cfinva.Irn;                    
                    // SignedInvoice is stored as its decoded header and payload JSON, while
                    // SignedQRCode is stored still in its encoded form.
                    SignedInvoice = Decode(cfinva.SignedInvoice);
                    SignedQRCode = cfinva.SignedQRCode;
                    Status = cfinva.Status;
                    // Records the success as INVOICEACTION 1. CancelEwayBillJson later finds the
                    // IRN to cancel by selecting rows with this action value for the same
                    // DOCUMENTOWNCODE. The stored request is RawJsonstr, the plain JSON, not the
                    // encrypted body.
                    string query = " INSERT INTO EInvoiceTable (COMPCODE,DOCUMENTOWNCODE,INVOICEACTION,ACKNO,ACKDT,IRN,SIGNEDINVOICE,SIGNEDQRCODE,STATUS,ERRORCODE,\r\n" +
                                            "ERRORMESSAGE,INFODTLS,RESPONCESTRING,USEDAPPKEY,USEDPASSWORD,USEDPUBLICKEY,USEDSEK,USEDDECRYPTEDSEK,USEDREQUESTSTRING)\r\n" +
                                            "VALUES (1,@OwnCode,1,@AckNo,@AckDt,@Irn,@SignedInvoice,@SignedQRCode,@Status,'NULL','NULL','NULL',@ResponceString,'',@UsedPassword,@UsedPublicKey,'USEDSEK',@UsedDecryptedSek,@UsedRequestString)";

                    MySqlConnection conn1 = new MySqlConnection(connectionString);                    
                    MySqlCommand MyCommand1 = new MySqlCommand(query, conn1);                    
                    MyCommand1.Parameters.AddWithValue("@OwnCode", OWNCODE);
                    MyCommand1.Parameters.AddWithValue("@AckNo", AckNo);
                    MyCommand1.Parameters.AddWithValue("@AckDt", AckDt ?? "");
                    MyCommand1.Parameters.AddWithValue("@Irn", Irn ?? "");
                    MyCommand1.Parameters.AddWithValue("@SignedInvoice", SignedInvoice ?? "");
                    MyCommand1.Parameters.AddWithValue("@SignedQRCode", SignedQRCode ?? "");
                    MyCommand1.Parameters.AddWithValue("@Status", Status ?? "");
                    MyCommand1.Parameters.AddWithValue("@ResponceString", valrestr ?? "");
                    MyCommand1.Parameters.AddWithValue("@UsedPassword", pass ?? "");
                    MyCommand1.Parameters.AddWithValue("@UsedPublicKey", PublicKey ?? "");
                    MyCommand1.Parameters.AddWithValue("@UsedDecryptedSek", DecrypSEK ?? "");
                    MyCommand1.Parameters.AddWithValue("@UsedRequestString", RawJsonstr ?? "");
                    conn1.Open();
                    MySqlDataReader MyReader1;
                    MyReader1 = MyCommand1.ExecuteReader();
                    conn1.Close();
                    ResMessage = "Success";
                }
                else
                {
                    
                    // Joins each code and message with a trailing comma; for example, messages A
                    // and B give "A,B,". A null ErrorDetails throws here and is reported through
                    // the catch as exception text.
                    foreach (var myERROR in cfinv.ErrorDetails)
                    {
                        ErrorCode = ErrorCode + myERROR.ErrorCode + ",";
                        ErrorMessage = ErrorMessage + myERROR.ErrorMessage + ",";
                    }
                    ResMessage = "Failed :" + ErrorMessage;                            
                }
            
            }
            catch (Exception e)
            {
                InfoDtls = "code exception : " + e.ToString();
                ResMessage = "Failed :" + e;
            }
            // The history row is written for success, service errors and exceptions alike, with
            // the encrypted body and the raw reply. Only the early return after authentication
            // skips it.
            StoreApiHistory Stapihistory = new StoreApiHistory();
            Stapihistory.storeApiRequest(CompCode, connectionString, json, response, "", InfoDtls, "ganerate IRN");

            return  ResMessage;

        }
        // Authentication Api call
        public static string AuthenticationAPI(string connectionString, long owncode)
        {
            string jsonauth = "";
            string response = "";
            string val = "";
            string val1 = "";
            string val2 = "";
            string val3 = "";
            string val4 = "";
            string val5 = "";
            string valr = "";
            string ercd = "";
            string ermsg = "";
            // Gets a new token. A fresh AES app key and the password are each RSA-encrypted with
            // PublicKey, so PublicKey, UserName, pass, EndPoint, Authurl and the client headers
            // must already be loaded. Returns "Create Sucsessfuly Expire time :" plus the expiry,
            // "Error Message :" plus the joined messages, or "Failed : " plus an exception.
            AppKey = generateAppKey();
            string AppKeys = Encrypt(AppKey, PublicKey);            
            string AppPass = EncryptAsymmetric(pass,PublicKey);
            // The encrypted password is base64, so wrapping it in quote characters gives a valid
            // JSON string literal. The AppKey gets its quotes inside the format string instead.
            string rsonpass = '"' + AppPass + '"';
                        
            // The two encrypted values are base64 text, which contains no characters that need
            // JSON escaping.
            jsonauth =  "{\"data\":{\"UserName\":\"" + UserName + "\",\"Password\":" + rsonpass + ",\"AppKey\":\"" + AppKeys + "\",\"ForceRefreshAccessToken\":true}}";
            
            try
            {
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("AuthenticationAPI debug : rson:" + jsonauth);
                }

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest forauth = (HttpWebRequest)WebRequest.Create(EndPoint + Authurl);
                forauth.KeepAlive = false;
                var data6 = System.Text.Encoding.ASCII.GetBytes(jsonauth);
                forauth.Method = "POST";
                forauth.ContentType = "application/json";
                // Only the client id and secret are sent as headers here; the GSTIN, user name and
                // token headers belong to the calls made after authentication.
                forauth.Headers["client_secret"] = Client_Secret;
                forauth.Headers["client_id"] = ClientID;
                forauth.ContentLength = data6.Length;
                        
                using (Stream stream = forauth.GetRequestStream())
                {
                    stream.Write(data6, 0, data6.Length);
                }

                response = new StreamReader(forauth.GetResponse().GetResponseStream()).ReadToEnd();
                JavaScriptSerializer js = new JavaScriptSerializer();
                var cfa = js.Deserialize<IRNAuth>(response);

                // On status 1, the encrypted Sek is decrypted with the AppKey generated above.
                // That key exists only in this process, so the decryption has to happen in this
                // same call.
                if (cfa.Status == 1)
                {

                    val = cfa.Data.ClientId;
                    val1 = cfa.Data.UserName;
                    val2 = cfa.Data.AuthToken;
                    val3 = cfa.Data.Sek;
                    // TokenExpiry is already text. It is saved as received and later parsed by
                    // Convert.ToDateTime, so its format has to be one that the invariant culture
                    // accepts.
                    val4 = cfa.Data.TokenExpiry.ToString();
                    try
                    {
                        // The decrypted key reaches APIKey2 through this local variable. The
                        // static DecrypSEK takes the new value when callers reread ApiKey2
                        // afterwards, as GenerateIRNAPI and CancelIRNAPI do.
                        string DecrypSEK = DecryptBySymmetricKey(val3,AppKey);
                       
                        // Saves the hex app key, the decrypted session key, the token and the
                        // expiry to the APISettings row that getApiSetiingDetail and the key
                        // SELECTs read. A database failure here is swallowed, so the method still
                        // reports success while the stored token stays the old one.
                        string Updatequery = "UPDATE APISettings SET APIKey1 = @AppKey, APIKey2 = @Sek, APIKey3 = @AuthToken, TokenExpiryDate = @TokenExpiry WHERE owncode = 61;";
                                           
                        MySqlConnection conn1 = new MySqlConnection(connectionString);                        
                        MySqlCommand MyCommand1 = new MySqlCommand(Updatequery, conn1);                        
                        // BitConverter.ToString writes each byte as two hex digits separated by
                        // dashes, so a 32-byte key becomes 95 characters (64 digits and 31
                        // dashes).
                        MyCommand1.Parameters.AddWithValue("@AppKey", BitConverter.ToString(AppKey));
                        MyCommand1.Parameters.AddWithValue("@Sek", DecrypSEK ?? "");
                        MyCommand1.Parameters.AddWithValue("@AuthToken", val2 ?? "");
                        MyCommand1.Parameters.AddWithValue("@TokenExpiry", val4 ?? "");
                        conn1.Open();
                        MySqlDataReader MyReader1;
                        MyReader1 = MyCommand1.ExecuteReader();
                        conn1.Close();
                    }
                    catch (Exception e)
                    {

                    }

                    valr = "Create Sucsessfuly Expire time :" + val4;
                }
                else
                {
                    try
                    {                       
                        // Errors are joined as in GenerateIRNAPI. A null list is caught, so the
                        // method still returns the "Error Message :" text.
                        foreach (var myERROR in cfa.ErrorDetails)
                        {
                            ercd = ercd + myERROR.ErrorCode + ",";
                            ermsg = ermsg + myERROR.ErrorMessage + ",";
                        }  
                    }
                    catch (Exception e) { }
                    valr = "Error Message :" + ermsg;
                }
            }
                        
            catch (Exception e)
            {
                // Network, HTTP-status and parse failures all end here. The history row below is
                // written in every case, with the plain authentication JSON and the raw reply.
                MessageBox.Show("Aauthentication exception:" + e);
               valr = "Failed : "+e;
            }
            
            StoreApiHistory Stapihistory = new StoreApiHistory();
            Stapihistory.storeApiRequest(CompCode, connectionString, jsonauth, response, valr, "", "Authentication");            

            return valr ;
        }

        /// <summary>
        /// Cancels the IRN stored for one invoice and returns "Success", "Failed:" plus the first
        /// error message, or "Failed" on any exception. Unlike in generation, the expiry parse is
        /// outside a try block, so an unparsable TokenExpiryDate throws to the caller.
        /// </summary>
        public static string CancelIRNAPI(string connectionString, string OWNCODEstr)
        {
            long OWNCODE = long.Parse(OWNCODEstr);
            string response = "";
            string valrestr = "";
            string ResMessage = "";
            string adderr = "";
            CompCode = "1";
            // Settings load before credentials here, the reverse of GenerateIRNAPI. A
            // re-authentication below therefore encrypts with the public key from getOurInfo and
            // not the one from APISettings.
            getApiSetiingDetail(connectionString);
            getOurInfo(connectionString, OWNCODE);

            // Check time expire
            DateTime CurrentTime = DateTime.Now.AddMinutes(10);
            DateTime samTime = Convert.ToDateTime(TokenExpiryDate, System.Globalization.CultureInfo.InvariantCulture);

            if (CurrentTime > samTime)
            {
                // The result is not checked. The request goes ahead with whatever token the key
                // SELECT below returns.
                AuthenticationAPI(connectionString, OWNCODE);
            }
            // CancelEwayBillJson reads the session key from APISettings itself, so it can run
            // before the key SELECT in the try block.
            string canceljson = CancelEwayBillJson(connectionString, OWNCODE);
            try
            {
                // Reloads the public key, session key and token after any re-authentication;
                // DecrypSEK then decrypts the reply below.
                string datestr = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=61;";
                MySqlConnection conn1 = new MySqlConnection(connectionString);                
                conn1.Open();                
                MySqlDataReader rdr = new MySqlCommand(datestr, conn1).ExecuteReader();
                while (rdr.Read())
                {                    
                    PublicKey = rdr.GetString("ApiKey4");                    
                    DecrypSEK = rdr.GetString("ApiKey2");
                    AuthToken = rdr.GetString("ApiKey3");                                                            
                }                
                conn1.Close();

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest forinvoicereq = (HttpWebRequest)WebRequest.Create(EndPoint + InCancelUrl);
                forinvoicereq.KeepAlive = false;
                var data5 = System.Text.Encoding.ASCII.GetBytes(canceljson);
                forinvoicereq.Method = "POST";
                forinvoicereq.ContentType = "application/json";
                forinvoicereq.Headers["client_id"] = ClientID;
                forinvoicereq.Headers["client_secret"] = Client_Secret;
                forinvoicereq.Headers["Gstin"] = GstIn;
                forinvoicereq.Headers["user_name"] = UserName;
                forinvoicereq.Headers["AuthToken"] = AuthToken;
                forinvoicereq.ContentLength = data5.Length;

                using (var stream = forinvoicereq.GetRequestStream())
                {
                    stream.Write(data5, 0, data5.Length);
                }
                response = new StreamReader(forinvoicereq.GetResponse().GetResponseStream()).ReadToEnd();
                JavaScriptSerializer jsinv = new JavaScriptSerializer();
                var cfinv = jsinv.Deserialize<CancelIRN>(response);
                if (cfinv.status == 1)
                {
                    
                    // Same decryption as in generation. The result is CancelIRNData, holding the
                    // cancelled IRN and its cancel date.
                    valrestr = DecryptBySymmetricKeyjson(cfinv.data,DecrypSEK);                                                            
                    JavaScriptSerializer jsinvv = new JavaScriptSerializer();                    
                    var cfinvv = jsinvv.Deserialize<CancelIRNData>(valrestr);
                    string r1 = cfinvv.Irn;
                    string r2 = cfinvv.CancelDate;

                    // The cancellation is stored as a new row with INVOICEACTION 2 and CancelFlag
                    // 2 and does not update the action-1 row, so both rows remain for the same
                    // DOCUMENTOWNCODE.
                    string query = " INSERT INTO EInvoiceTable (COMPCODE,DOCUMENTOWNCODE,INVOICEACTION,IRN,RESPONCESTRING,USEDDECRYPTEDSEK,USEDREQUESTSTRING,CancelFlag,CancelDateTime)\r\n" +
                                        "VALUES (1,@OwnCode,2,@Irn,@ResponceString,@UsedDecryptedSek,@UsedRequestString,2,@CancelDateTime)";
                    
                    MySqlConnection conn2 = new MySqlConnection(connectionString);
                    MySqlCommand MyCommand1 = new MySqlCommand(query, conn2);                    
                    MyCommand1.Parameters.AddWithValue("@OwnCode", OWNCODE);
                    MyCommand1.Parameters.AddWithValue("@Irn", r1 ?? "");
                    MyCommand1.Parameters.AddWithValue("@ResponceString", valrestr ?? "");
                    MyCommand1.Parameters.AddWithValue("@UsedDecryptedSek", DecrypSEK ?? "");
                    MyCommand1.Parameters.AddWithValue("@UsedRequestString", RawCancelJsonstr ?? "");
                    MyCommand1.Parameters.AddWithValue("@CancelDateTime", r2 ?? "");
                    conn2.Open();
                    MySqlDataReader MyReader1;
                    MyReader1 = MyCommand1.ExecuteReader();
                    conn2.Close();

                    ResMessage = "Success";
                }
                else
                {
                    
                    // Only the first error is reported. An empty or null ErrorDetails throws here
                    // and is returned as plain "Failed".
                    string k = cfinv.ErrorDetails[0].ErrorCode;
                    string l = cfinv.ErrorDetails[0].ErrorMessage;
                    ResMessage = "Failed:" + l;
                }
            }
            catch (Exception e)
            {
                adderr = "code exception : " + e;
                ResMessage = "Failed";
            }


            StoreApiHistory Stapihistory = new StoreApiHistory();
            // Stores the encrypted cancel body and the raw reply, with the exception text when
            // there was one.
            Stapihistory.storeApiRequest(CompCode, connectionString, canceljson, response, "", adderr, "Cancel IRN");

            return  ResMessage ;
        }

        /// <summary>
        /// Posts caller-built e-way bill JSON for an existing IRN and returns "pass" when a
        /// decrypted reply came back, otherwise "Failed". It loads settings and keys but does not
        /// check the token expiry, so it relies on an earlier call having authenticated.
        /// </summary>
        public static string EwayBillAPI(string connectionString, long OWNCODE, string ewayjsonString)
        {
            getOurInfo(connectionString, OWNCODE);
            getApiSetiingDetail(connectionString);

            //Get public key and auth token
            try
            {
                string datestr = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=61;";
                                
                
                MySqlConnection conn = new MySqlConnection(connectionString);                
                conn.Open();                
                MySqlDataReader rdr = new MySqlCommand(datestr, conn).ExecuteReader();
                while (rdr.Read())
                {                   
                    PublicKey = rdr.GetString("ApiKey4");                    
                    DecrypSEK = rdr.GetString("ApiKey2");
                    AuthToken = rdr.GetString("ApiKey3");
                }               
                conn.Close();   
            }
            catch (Exception e1)
            {

            }

            //Encrypt Request

            string raw_request = EncryptBySymmetricKey(ewayjsonString, DecrypSEK);            
            // ewayjsonString is encrypted with the session key read just above and wrapped in the
            // same {"Data":...} envelope used for invoices.
            string json = "{\"Data\":\"" + raw_request + "\"}";

            // Unlike the invoice and cancel calls, this URL comes from the settings file and is
            // not built from EndPoint.
            string url = new Ini("acmesettings.ini").GetValue("EwayBillByIrn", "Urls", "https://einv-apisandbox.nic.in/eiewb/v1.03/ewaybill");
            string response = "";
            string responseraw = "";

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;               
                HttpWebRequest gstinreq = (HttpWebRequest)WebRequest.Create(url);
                gstinreq.KeepAlive = false;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                gstinreq.KeepAlive = false;                                
                var data5 = System.Text.Encoding.ASCII.GetBytes(json);
                gstinreq.Method = "POST";
                gstinreq.ContentType = "application/json";
                               
                gstinreq.Headers["client_id"] = ClientID;
                gstinreq.Headers["client_secret"] = Client_Secret;
                gstinreq.Headers["Gstin"] = GstIn;
                gstinreq.Headers["user_name"] = UserName;
                gstinreq.Headers["AuthToken"] = AuthToken;
                gstinreq.ContentLength = data5.Length;

                using (var stream = gstinreq.GetRequestStream())
                {
                    stream.Write(data5, 0, data5.Length);
                }

                response = new StreamReader(gstinreq.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer js = new JavaScriptSerializer();
                var cf = js.Deserialize<GstInInfo>(response);
                // Only status and Data are read. On any other status, or on an exception,
                // responseraw stays empty and the method returns "Failed".
                if (cf.status == 1)
                {
                    responseraw = DecryptBySymmetricKeyjson(cf.Data,DecrypSEK);                     
                }
            }
            catch (Exception as1)
            {
                MessageBox.Show("Exception GetIrnDetails  :" + as1);
            }

            StoreApiHistory Stapihistory = new StoreApiHistory();
            // The history row gets the plain request, then the decrypted reply, then the raw
            // reply.
            Stapihistory.storeApiRequest(CompCode, connectionString, ewayjsonString, responseraw, response, "", "Eway bill");

            return responseraw != "" ? "pass" : "Failed";
        }

        /// <summary>
        /// Looks up a buyer GSTIN with a GET to EndPoint + GstInfoUrl + GSTIN and copies six fields
        /// into the buyer statics. It sends the loaded headers and decrypts with DecrypSEK, so the
        /// caller must load settings and keys first.
        /// </summary>
        public static void GetBuyerDetail(string connectionString, string Gstin)
        {
            string GSTNo = GstInfoUrl + Gstin;           
            string response = "";
            string valrestr = "";
           
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                HttpWebRequest gstinreq = (HttpWebRequest)WebRequest.Create(EndPoint + GSTNo);
                gstinreq.KeepAlive = false;
                gstinreq.Method = "GET";
                gstinreq.ContentType = "application/json";
                gstinreq.Headers["client_id"] = ClientID;
                gstinreq.Headers["client_secret"] = Client_Secret;
                gstinreq.Headers["Gstin"] = GstIn;
                gstinreq.Headers["user_name"] = UserName;
                gstinreq.Headers["AuthToken"] = AuthToken;

                response = new StreamReader(gstinreq.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer js = new JavaScriptSerializer();
                var cf = js.Deserialize<GstInInfo>(response);
                // On success, the decrypted JSON fills the buyer fields. On any other status they
                // are cleared, and on an exception they keep their previous values.
                if (cf.status == 1)
                {                                       
                    valrestr = DecryptBySymmetricKeyjson(cf.Data,DecrypSEK);                                             
                    JavaScriptSerializer jss = new JavaScriptSerializer();                           
                    var cfss = jss.Deserialize<GSTDetails>(valrestr);

                    buyerGstin = cfss.Gstin;
                    buyerTradeName= cfss.TradeName;
                    buyerLegalName= cfss.LegalName;
                    buyerAddrLoc = cfss.AddrLoc;
                    // State code and pin code are numbers in the lookup and become strings here;
                    // for example, 29 and 560001 become "29" and "560001".
                    buyerStateCode = cfss.StateCode.ToString();
                    buyerAddrPncd = cfss.AddrPncd.ToString();

                }
                else
                {
                    buyerGstin = "";
                    buyerTradeName = "";
                    buyerLegalName = "";
                    buyerAddrLoc = "";
                    buyerStateCode = "";
                    buyerAddrPncd = "";
            }
             
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception BuyerDetil  :" + e);
            }
        }

        /// <summary>
        /// Seller counterpart of GetBuyerDetail, using the same lookup URL and headers. On a status
        /// other than 1 nothing is assigned, so the values from an earlier call remain.
        /// </summary>
        public static void GetSellerDetail(string connectionString, string Gstin)
        {
            string GSTNo = GstInfoUrl + Gstin;           
            string response = "";
            string valrestr = "";
           
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                HttpWebRequest gstinreq = (HttpWebRequest)WebRequest.Create(EndPoint + GSTNo);
                gstinreq.KeepAlive = false;
                gstinreq.Method = "GET";
                gstinreq.ContentType = "application/json";
                gstinreq.Headers["client_id"] = ClientID;
                gstinreq.Headers["client_secret"] = Client_Secret;
                gstinreq.Headers["Gstin"] = GstIn;
                gstinreq.Headers["user_name"] = UserName;
                gstinreq.Headers["AuthToken"] = AuthToken;

                response = new StreamReader(gstinreq.GetResponse().GetResponseStream()).ReadToEnd();
                JavaScriptSerializer js = new JavaScriptSerializer();
                var cf = js.Deserialize<GstSellerInfo>(response);
                if (cf.status == 1)
                {                                       
                    valrestr = DecryptBySymmetricKeyjson(cf.Data,DecrypSEK);                     
                    JavaScriptSerializer jss = new JavaScriptSerializer();
                    var cfss = jss.Deserialize<GSTDetailsSeller>(valrestr);
                    SellerGstin = cfss.Gstin;
                    SellerLglNm = cfss.LegalName;
                    SellerTrdNm = cfss.TradeName;
                    // The four address parts are joined with no separator, so "Tower" and "12"
                    // give "Tower12". String concatenation treats a null part as empty.
                    SellerAddr1 = cfss.AddrBnm + cfss.AddrBno + cfss.AddrFlno + cfss.AddrSt;
                    SellerLoc = cfss.AddrLoc;
                    SellerPin = cfss.AddrPncd;
                    // The state name is not taken from the lookup; GetEwayBillJson reads it from
                    // the own GST master row instead.
                    Sellerstate = "";
                    SellerStcd = cfss.StateCode.ToString();

                }
             
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception seller detail :" + e);
            }
        }

        /// <summary>
        /// Fetches the details of one IRN by GET and writes the request URL and the decrypted reply
        /// to history. Nothing is returned, so the history row is the only record of the result,
        /// and no expiry check is made.
        /// </summary>
        public static void GetIRNs(string connectionString, string IRN, long OWNCODE)
        {
            getOurInfo(connectionString, OWNCODE);
            getApiSetiingDetail(connectionString);

            //Get public key and auth token
            try
            {
                string datestr = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=61;";
                                              
                
                MySqlConnection conn = new MySqlConnection(connectionString);                
                conn.Open();                
                MySqlDataReader rdr = new MySqlCommand(datestr, conn).ExecuteReader();
                while (rdr.Read())
                {                   
                    PublicKey = rdr.GetString("ApiKey4");                    
                    DecrypSEK = rdr.GetString("ApiKey2");
                    AuthToken = rdr.GetString("ApiKey3");
                }                
                conn.Close();  
            }
            catch (Exception e1)
            {

            }
            // The IRN is appended directly to the configured base URL, so that base must already
            // include any trailing separator.
            string url = new Ini("acmesettings.ini").GetValue("IrnDetails", "Urls", "https://einv-apisandbox.nic.in/eicore/v1.03/Invoice/irn/") + IRN;
            string response = "";
            string responseraw = "";

            try
            {

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;                
                HttpWebRequest gstinreq = (HttpWebRequest)WebRequest.Create(url);
                gstinreq.KeepAlive = false;
                gstinreq.Method = "GET";
                gstinreq.ContentType = "application/json";
                gstinreq.Headers["client_id"] = ClientID;
                gstinreq.Headers["client_secret"] = Client_Secret;
                gstinreq.Headers["Gstin"] = GstIn;
                gstinreq.Headers["user_name"] = UserName;
                gstinreq.Headers["AuthToken"] = AuthToken;

                response = new StreamReader(gstinreq.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer js = new JavaScriptSerializer();
                var cf = js.Deserialize<GstInInfo>(response);
                // On status 1 the IRN details are decrypted; otherwise responseraw stays empty,
                // and the history row records an empty reply.
                if (cf.status == 1)
                {
                    responseraw = DecryptBySymmetricKeyjson(cf.Data, DecrypSEK);                    
                }
            }
            catch (Exception as1)
            {
                MessageBox.Show("Exception GetIrnDetails  :" + as1);
            }

            StoreApiHistory Stapihistory = new StoreApiHistory();
            Stapihistory.storeApiRequest(CompCode, connectionString, url, responseraw, "", "", "Get IRN");            

        }

        /// <summary>
        /// Builds the invoice request for one document. A header query supplies document number,
        /// date and the own and party GSTINs; live GSTIN lookups fill in seller and buyer details;
        /// an item query supplies the lines and totals. The assembled JSON is kept in RawJsonstr
        /// and returned encrypted in the {"Data":...} envelope. The method returns an empty string
        /// when the item step throws.
        /// </summary>
        public static string GetEwayBillJson(string connectionString, long OwnCode)
        {
            string invno1 = "";
            string invdate1 = "";                  
            string gstref1 = "";
            string gstrefname1 = "";
            string gstrefaddr1 = "";
            string gstrefaddr2 = "";
            string gstrefaddr3 = "";
            long gstrefaddressnumber = 0;
            string gstrefaddrstate1 = "";
            string gstrefGstStateCode1 = "";
                     
            string gstrefmobile = "";
            string HESTLateFrom = "";
            long hestday = 0;
            // Clears the buyer statics so that a failed lookup or a missing header row cannot
            // carry the previous invoice's buyer into this JSON.
            buyerGstin = "";
            buyerTradeName = "";
            buyerLegalName = "";
            buyerAddrLoc = "";
            buyerStateCode = "";
            buyerAddrPncd = "";

            long itemrowno = 0;
            string itemproname = "";
            string itemisservice = "";
            string itemHSNCode = "";
            string itemQty = "";
            string itemrate = "";
            string itemamt = "";
            string itemAsseamt = "";
            string itemGstRt = "";
            string itemsgst = "";
            string itemIgst = "";
            string itemCgst = "";
            string itemCessAmt = "";
            string itemcessPer = "";            
            
            string itemsingleGstper = "";
            string itemQUCCode = "";
                        
            string totalrowno = "";
            string CustomerCode = "";
            string GSTAmtInWords = "";

            decimal assamt = 0;
            decimal cgst = 0;
            decimal sgst = 0;
            decimal igst = 0;
            decimal cessamt = 0;
            decimal totitemval = 0;
            string ExpCGst="";
            string ExpSGst="";

            decimal NetAmount =0;

            string TransMode = "";
            string Distance = "0";
            string trnDocNo = "";
            string TransName = "";
            string trnDocDt = "";
            string VehNo = "";
            string VehType = "";
            string ewayreqjson = "";
            
            string DocDtlsDocNo = "";
            string DocDtlsDocDt = "";
            string SellerDtlsGSTNo = "";
            string SllerDtlsLegalName = "";
            string SellerDtlsTradeName = "";
            string SellerDtlsAddr1 = "";
            string SellerDtlsLocation = "";
            long SellerDtlsPin = 0;
            string SellerDtlsState = "";
            string SellerDtlsStateCode = "";
           
            // Totals start as "0.00" and are replaced after the item loop.
            string TotalAssval = string.Format("{0:0.00}", assamt);
            string TotalCGstVal = string.Format("{0:0.00}", cgst);
            string TotalSgstVal = string.Format("{0:0.00}", sgst);
            string TotaligstVal = string.Format("{0:0.00}", igst);
            string TotalCessVal = string.Format("{0:0.00}", cessamt);
            string Discount = string.Format("{0:0.00}", 0);
            string OtherCharge = string.Format("{0:0.00}", 0);
            string skaluarround = string.Format("{0:0.00}", totitemval);
            string TotIntValue = "";

            buyerGstin = "";
            buyerTradeName = "";
            buyerLegalName = "";
            buyerAddrLoc = "";
            buyerStateCode = "";
            buyerAddrPncd = "";


        try
            {
                 // Every join except g is an inner join, so a document missing any of those master
                 // fields yields no row, and the seller and buyer details stay empty. docdate is a
                 // day count added to a fixed base date and formatted as day/month/year.
                 string query = "SELECT  h.FieldValue AS CustomerName,i.FieldValue AS CustomerMobile,g.fieldvalue AS OurNAme,e.FieldValue AS OurGstin,f.FieldValue AS OurStateCode, d.FieldValue AS PartyGstin,c.FieldValue AS PartyStateCode,\r\n" +
                "CONCAT(a.series,'/',a.docno) AS docno,DATE_FORMAT(DATE_ADD('18001228', INTERVAL a.docdate DAY), '%d/%m/%Y') AS dt,e1.FieldValue AS state\r\n" +
                "FROM DocumentMainTable a JOIN PrimeMasters b ON a.compcode = b.compcode  AND a.personcode = b.mastercode  AND b.mastertype = 7\r\n" +
                "JOIN SecondaryMasterDetails c  ON a.compcode = c.compcode  AND a.PartyGstCode = c.mastercode AND c.mastertype = 158 AND c.FieldNo = 20 JOIN SecondaryMasterDetails d ON a.compcode = d.compcode\r\n" +
                "AND a.PartyGstCode = d.mastercode   AND d.mastertype = 158 AND d.FieldNo = 50 JOIN PrimeMasterDetails e ON a.compcode = e.compcode AND a.OurGstCode = e.mastercode\r\n" +
                "AND e.mastertype = 155 AND e.fieldno = 20 JOIN PrimeMasterDetails e1 ON a.compcode = e1.compcode AND a.OurGstCode = e1.mastercode AND e1.mastertype = 155 AND e1.fieldno = 10" +
                " JOIN PrimeMasterDetails f ON a.compcode = f.compcode AND a.OurGstCode = f.mastercode AND f.mastertype = 155 AND f.fieldno = 30\r\n" +
                "left JOIN PrimeMasterDetails g ON a.compcode = g.compcode AND a.OurGstCode = g.mastercode AND g.mastertype = 155 AND g.fieldno = 40 \r\n" +
                 "JOIN PrimeMasterDetails h ON a.compcode = h.compcode AND a.PersonCode = h.mastercode AND h.mastertype = 7 AND h.fieldno = 10  \r\n" +
                 "JOIN PrimeMasterDetails i ON a.compcode = i.compcode AND a.PersonCode = i.mastercode AND i.mastertype = 7 AND i.fieldno = 90\r\n" +
                 "WHERE a.compcode = 1 AND a.owncode = " + OwnCode + "";
                if(query == null)
                {
                    query = "";
                }                               
                                       
                MySqlConnection conn3 = new MySqlConnection(connectionString);                
                MySqlCommand MyCommand2 = new MySqlCommand(query, conn3);                
                conn3.Open();
                MySqlDataReader MyReader2 = MyCommand2.ExecuteReader();
                while (MyReader2.Read())
                {
                    // The seller lookup runs for each header row and needs the headers and session
                    // key loaded earlier; its results are copied into locals just after.
                    GetSellerDetail(connectionString,MyReader2.GetString("OurGstin"));
                                                            
                    DocDtlsDocNo = MyReader2.GetString("docno");
                    DocDtlsDocDt = MyReader2.GetString("dt");
                    SellerDtlsGSTNo = SellerGstin;
                    SllerDtlsLegalName = SellerLglNm;
                    SellerDtlsTradeName = SellerTrdNm;
                    SellerDtlsAddr1 = SellerAddr1;
                    SellerDtlsLocation = SellerLoc;
                    SellerDtlsPin = SellerPin;
                    SellerDtlsState = MyReader2.GetString("state");
                    SellerDtlsStateCode = SellerStcd;
                    
                    // A non-empty mobile number becomes a ready ,"Ph":"..." fragment appended
                    // inside BuyerDtls; otherwise that key is left out.
                    if (MyReader2.GetString("CustomerMobile") != "")
                    {
                      gstrefmobile = (",\"Ph\":\"" + MyReader2.GetString("CustomerMobile") + "\"");
                    }
                    GetBuyerDetail(connectionString, MyReader2.GetString("PartyGstin"));
                    // CustomerName replaces the legal name from the lookup. JavaScriptStringEncode
                    // escapes quotes and backslashes in it before it goes into the hand-built
                    // JSON.
                    buyerLegalName = System.Web.HttpUtility.JavaScriptStringEncode(MyReader2.GetString("CustomerName"));

                }
                conn3.Close();
            }
            catch (Exception e2)
            {
                MessageBox.Show("Database connection exeption:" + e2);
            }

            //ItemProduct List
            try
            {
                // Items come from InventoryTable lines of sub-type 1 for the document. amount and
                // assamt both equal the line amount less studded and multimetal amounts plus
                // add-on charges, for example 1000 - (200 + 50 - 30) = 780. IsService is Y when
                // the HSN master field starts with S. GstRate is the sum of the three rate
                // percentages, for example 1.5 + 1.5 + 0 = 3.
                string query2 = "" +
                      "SELECT a.NetAmount,c.description AS ProName,b.rate,b.amount - (b.Studedamount + b.Multimetalamount - b.addoncharges) AS amount,b.amount - (b.Studedamount + b.Multimetalamount - b.addoncharges)  AS assamt, f.fieldvalue,d.FieldValue AS HsnCode,\r\n" +
"e.fieldvalue AS hsndesc, IF(MID(f1.FieldValue, 1, 1) = 'S', 'Y', 'N') AS IsService, b.qty2 AS qty,g.FieldValue AS QUCCode,\r\n" +
"b.hsncode, c.description, b.hsncode, b.cgstamt AS cgst,b.sgstamt AS sgst,b.igstamt AS igst,b.cgstper + b.sgstper + b.igstper AS GstRate, b.amount + b.cgstamt + b.sgstper AS TotitemVal,b.cessamt as CessAmt,b.cessper AS CessPer\r\n" +

"FROM DocumentMainTable a JOIN InventoryTable b ON a.compcode = b.compcode AND a.owncode = b.documentowncode AND b.inventorySubType = 1\r\n" +
"JOIN PrimeMasters c ON b.compcode = c.compcode AND b.itemcode = c.mastercode AND c.mastertype = 5\r\n" +
"JOIN PrimeMasterDetails d ON b.compcode = d.compcode AND b.hsncode = d.mastercode AND d.mastertype = 157 AND d.FieldNo = 20\r\n" +
"JOIN PrimeMasterDetails e ON b.compcode = e.compcode AND b.hsncode = e.mastercode AND e.mastertype = 157 AND e.FieldNo = 10\r\n" +
"JOIN PrimeMasterDetails f ON b.compcode = f.compcode AND b.itemcode = f.mastercode AND f.mastertype = 5 AND f.FieldNo = 870\r\n" +
"JOIN PrimeMasterDetails f1 ON b.compcode = f1.compcode AND b.hsncode = f1.mastercode AND f1.mastertype = 157 AND f1.FieldNo = 120\r\n" +
"JOIN SecondaryMasterDetails g ON f.compcode = g.compcode AND f.FieldValue = g.mastercode AND g.mastertype = 160 AND g.FieldNo = 10\r\n" +
"WHERE a.compcode = 1 AND a.owncode = " + OwnCode + "  ";

                MySqlConnection conn3 = new MySqlConnection(connectionString);                
                MySqlCommand MyCommand2 = new MySqlCommand(query2, conn3);                
                conn3.Open();
                MySqlDataReader MyReader2 = MyCommand2.ExecuteReader();
                while (MyReader2.Read())
                {
                    
                    // itemrowno numbers the lines from 1 and also decides whether a comma is
                    // needed before each item object.
                    itemrowno++;
                    itemproname = MyReader2.GetString("ProName");
                    itemisservice = MyReader2.GetString("IsService");
                    itemHSNCode = MyReader2.GetString("HsnCode");
                    
                    // Each value is formatted with two decimals, so 2.5 becomes "2.50", and is
                    // inserted unquoted as a JSON number.
                    itemQty = string.Format("{0:0.00}", MyReader2.GetDecimal("qty"));
                    itemrate = string.Format("{0:0.00}", MyReader2.GetDecimal("rate"));
                    itemamt = string.Format("{0:0.00}", MyReader2.GetDecimal("amount"));
                    itemAsseamt = string.Format("{0:0.00}", MyReader2.GetDecimal("assamt"));
                    itemGstRt = string.Format("{0:0.00}", MyReader2.GetDecimal("GstRate"));
                    itemsgst = string.Format("{0:0.00}", MyReader2.GetDecimal("sgst"));
                    itemIgst = string.Format("{0:0.00}", MyReader2.GetDecimal("igst"));
                    itemCgst = string.Format("{0:0.00}", MyReader2.GetDecimal("cgst"));
                    itemCessAmt = string.Format("{0:0.00}", MyReader2.GetDecimal("CessAmt"));
                    itemcessPer = string.Format("{0:0.00}", MyReader2.GetDecimal("CessPer"));

                    MessageBox.Show(itemHSNCode);

                    // The item value is the assessable amount plus all three taxes and the cess:
                    // 780 + 11.70 + 11.70 + 0 + 0 = 803.40.
                    itemsingleGstper = string.Format("{0:0.00}", (MyReader2.GetDecimal("assamt") + MyReader2.GetDecimal("sgst") + MyReader2.GetDecimal("cgst") + MyReader2.GetDecimal("igst") + MyReader2.GetDecimal("CessAmt")));                     
                    itemQUCCode = MyReader2.GetString("QUCCode");

                    // The first object is written without a leading comma and each later one with
                    // one, which gives a comma-separated ItemList. Every item uses the unit GMS.
                    if (itemrowno == 1)
                    {
                        totalrowno = "{\"SlNo\":\"" + itemrowno + "\",\"IsServc\":\"" + itemisservice + "\",\"HsnCd\":\"" + itemHSNCode + "\",\"Qty\":" 
                            + itemQty + ",\"UnitPrice\":" + itemrate + ",\"TotAmt\":" + itemamt  
                            + ",\"AssAmt\":" + itemAsseamt + ",\"GstRt\":" + itemGstRt + ",\"SgstAmt\":" + itemsgst
                            + ",\"IgstAmt\":" + itemIgst + ",\"CgstAmt\":" + itemCgst + ",\"CesRt\":" 
                            + itemcessPer + ",\"CesAmt\":" + itemCessAmt + ",\"TotItemVal\":" + itemsingleGstper + ",\"Unit\":\"GMS\"}";
                    }
                    else
                    {
                        totalrowno = totalrowno + ",{\"SlNo\":\"" + itemrowno + "\",\"IsServc\":\"" 
                            + itemisservice + "\",\"HsnCd\":\"" + itemHSNCode + "\",\"Qty\":" + itemQty 
                            + ",\"UnitPrice\":" + itemrate + ",\"TotAmt\":" + itemamt 
                            + ",\"AssAmt\":" + itemAsseamt + ",\"GstRt\":" + itemGstRt + ",\"SgstAmt\":" + itemsgst
                            + ",\"IgstAmt\":" + itemIgst + ",\"CgstAmt\":" + itemCgst + ",\"CesRt\":" 
                            + itemcessPer + ",\"CesAmt\":" + itemCessAmt + ",\"TotItemVal\":" + itemsingleGstper + ",\"Unit\":\"GMS\"} ";                        
                    }                    
                    // Running invoice totals. NetAmount comes from the document header, so every
                    // row carries the same value, and the last one read is kept.
                    assamt = assamt + MyReader2.GetDecimal("assamt");
                    cgst = cgst + MyReader2.GetDecimal("cgst");
                    sgst = sgst + MyReader2.GetDecimal("sgst");
                    igst = igst + MyReader2.GetDecimal("igst");
                    cessamt = cessamt + MyReader2.GetDecimal("CessAmt");
                    NetAmount = MyReader2.GetDecimal("NetAmount");
                }
                conn3.Close();

                TotalAssval = string.Format("{0:0.00}", assamt);
                TotalCGstVal = string.Format("{0:0.00}", cgst);
                TotalSgstVal = string.Format("{0:0.00}", sgst);
                TotaligstVal = string.Format("{0:0.00}", igst);
                TotalCessVal = string.Format("{0:0.00}", cessamt);

               // The gap between the header NetAmount and the computed total is sent as Discount
               // when negative and as OtherCharge otherwise, so TotInvVal equals NetAmount.
               // Example: a total of 803.40 with NetAmount 803.00 gives RoundDiff -0.40, Discount
               // 0.40 and OtherCharge 0.00; NetAmount 804.00 gives OtherCharge 0.60.
               totitemval = assamt + cgst + sgst + igst + cessamt;
                decimal RoundDiff = NetAmount-totitemval;


                string r1= string.Format("{0:0.00}", NetAmount);

                Discount = string.Format("{0:0.00}", 0);
                OtherCharge = string.Format("{0:0.00}", 0);


                if (RoundDiff < 0)
                {
                    Discount = string.Format("{0:0.00}", totitemval - NetAmount);
                }
                else
                {
                    OtherCharge = string.Format("{0:0.00}", (NetAmount - totitemval));
                }

                TotIntValue = string.Format("{0:0.00}", NetAmount);

               // Values are concatenated straight into the text, so numeric fields such as Pin
               // must already be valid JSON numbers. The seller state comes from the database row.
               // The buyer state name is sent empty, Pos and Stcd both carry the buyer state code,
               // and Addr1 and Loc both carry the buyer location.
               RawJsonstr ="{\"Version\":\"1.1\",\"Irn\":\"\",\"TranDtls\":{\"TaxSch\":\"GST\",\"SupTyp\":\"B2B\"},\"DocDtls\":{\"Typ\":\"INV\",\"No\":\"" + DocDtlsDocNo + "\",\"Dt\":\"" + DocDtlsDocDt + "\"},\"SellerDtls\":{\"Gstin\":\"" + SellerDtlsGSTNo + "\",\"LglNm\":\"" + SllerDtlsLegalName + "\",\"TrdNm\":\"" + SellerDtlsTradeName + "\",\"Addr1\":\"" + SellerDtlsAddr1 + "\",\"Loc\":\"" + SellerDtlsLocation + "\",\"Pin\":" + SellerDtlsPin + ",\"State\":\"" + SellerDtlsState + "\",\"Stcd\":\"" + SellerDtlsStateCode + "\"},\"BuyerDtls\":{\"Gstin\":\"" + buyerGstin + "\",\"LglNm\":\"" + buyerLegalName + "\",\"Pos\":\"" + buyerStateCode + "\",\"Addr1\":\"" + buyerAddrLoc + "\",\"Loc\":\"" + buyerAddrLoc + "\",\"Pin\":" + buyerAddrPncd + ",\"State\":\"\",\"Stcd\":\"" + buyerStateCode + "\"" + gstrefmobile + "},\"ItemList\":[" + totalrowno + "],\"ValDtls\":{\"AssVal\":" + TotalAssval + ",\"CgstVal\":" + TotalCGstVal + ",\"SgstVal\":" + TotalSgstVal + ",\"IgstVal\":" + TotaligstVal + ",\"CesVal\":" + TotalCessVal + ",\"Discount\": " +  Discount + ",\"OthChrg\":" + OtherCharge + ",\"TotInvVal\":" + TotIntValue + "}}";


                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("eInvoice Debug Json : " + RawJsonstr);
                }
                                                
                // Encrypts with DecrypSEK as the caller loaded it, while RawJsonstr keeps the
                // plain text for the row that GenerateIRNAPI inserts.
                string raw_request = EncryptBySymmetricKey(RawJsonstr, DecrypSEK);                                                          
                ewayreqjson = "{\"Data\":\"" + raw_request + "\"}";               
            }
            catch (Exception e8)
            {
                MessageBox.Show("Exception Get bill json :" + e8);
            }

            return ewayreqjson;
        }

        /// <summary>
        /// Builds the encrypted cancel request for the IRN stored by a successful generation of
        /// this document. The IRN comes from INVOICEACTION 1 rows, taking the last row read; with
        /// no such row it stays empty and is sent that way. The session key is read here from
        /// APISettings, independently of DecrypSEK.
        /// </summary>
        public static string CancelEwayBillJson(string connectionString, long Owncode)
        {            
            string Irn = "";
            string UsedSEK1 = "";
            string ewayreqjson = "";
            try
            {
                                
                string Query2 = "SELECT IRN,USEDDECRYPTEDSEK FROM EInvoiceTable WHERE compcode=1 AND invoiceaction=1 and documentowncode=" + Owncode + ";";                
                MySqlConnection conn2 = new MySqlConnection(connectionString);                
                MySqlCommand MyCommand2 = new MySqlCommand(Query2, conn2);                
                conn2.Open();
                MySqlDataReader MyReader2 = MyCommand2.ExecuteReader();
                while (MyReader2.Read())
                {
                    Irn = MyReader2.GetString("IRN");
                }     
                conn2.Close();
                
                string d = " Select ApiKey2 FROM APISettings WHERE owncode=61;";

                MySqlConnection conn1 = new MySqlConnection(connectionString);                
                conn1.Open();               
                MySqlDataReader rdr = new MySqlCommand(d, conn1).ExecuteReader();
                while (rdr.Read())
                {
                    UsedSEK1 = rdr.GetString("ApiKey2");
                    
                }           
                conn1.Close();

                // The reason code and remark are fixed values. The plain text is kept in
                // RawCancelJsonstr for the action-2 row.
                RawCancelJsonstr = "{\"Irn\":\"" + Irn + "\",\"CnlRsn\":\"1\",\"CnlRem\":\"cancel Remarks\"}";                                
                string raw_request = EncryptBySymmetricKey(RawCancelJsonstr, UsedSEK1);               
                ewayreqjson = "{\"Data\":\"" + raw_request + "\"}";                               
            }
            catch (Exception e7)
            {
                MessageBox.Show("Exception set cancel json  :" + e7);
            }

            return ewayreqjson;
        }

        /// <summary>
        /// Returns an encrypted {"Data":...} body for an e-way bill request on the given IRN,
        /// encrypted with the ApiKey2 session key. The transport fields are literal values in the
        /// JSON, and the plain text is written to RawCancelJsonstr, replacing any pending cancel
        /// request text.
        /// </summary>
        public static string GetEwaybillIRNJson(string connectionString, long Owncode,string IRN)
        {
            string UsedSEK1 = "";
            string ewayreqjson = "";
            try
            {
                string Query2 = "SELECT IRN,USEDDECRYPTEDSEK FROM EInvoiceTable WHERE compcode=1 AND documentowncode=" + Owncode + ";";                
                MySqlConnection conn2 = new MySqlConnection(connectionString);
                MySqlCommand MyCommand2 = new MySqlCommand(Query2, conn2);
                conn2.Open();
                MySqlDataReader MyReader2 = MyCommand2.ExecuteReader();
                while (MyReader2.Read())
                {
                     MyReader2.GetString("IRN");
                }
                conn2.Close();

                string d = " Select ApiKey2 FROM APISettings WHERE owncode=61;";

                MySqlConnection conn1 = new MySqlConnection(connectionString);                
                conn1.Open();               
                MySqlDataReader rdr = new MySqlCommand(d, conn1).ExecuteReader();
                while (rdr.Read())
                {
                    UsedSEK1 = rdr.GetString("ApiKey2");
                    
                }                
                conn1.Close();

                RawCancelJsonstr = "{\"Irn\":\"" + IRN + "\",\"Distance\": 0,\"TransMode\": \"1\",\"TransId\": \"12AWGPV7107B1Z1\",\"TransName\": \"trans name\",\"TrnDocDt\": \"05/08/2020\",\"TrnDocNo\": \"TRAN/DOC/11\",\"VehNo\": \"KA12ER1234\",\"VehType\": \"R\"}";

                String raw_request = EncryptBySymmetricKey(RawCancelJsonstr, UsedSEK1);                
                ewayreqjson = "{\"Data\":\"" + raw_request + "\"}";               
            }
            catch (Exception e7)
            {
                MessageBox.Show("Exception set cancel json  :" + e7);
            }

            return ewayreqjson;
        }

        /// <summary>
        /// Loads credentials for the document's own GST code into the statics, with each column
        /// taken from one field number of that master; if several rows match, the last one wins. On
        /// failure it shows a message box and leaves the earlier values in place, and later
        /// requests then use those.
        /// </summary>
        public static void getOurInfo(string connectionString, long owncode)
        {
            try
            {
                string query = " SELECT e.fieldvalue AS ClientId,f.FieldValue AS UserName,g.FieldValue AS Pass,h.FieldValue AS PublicKey,i.fieldvalue AS Client_Secret,j.fieldvalue AS State,k.fieldvalue AS GstIn  \r\n" +
                "FROM DocumentMainTable a JOIN PrimeMasterDetails e ON a.compcode = e.compcode AND a.OurGstCode = e.mastercode AND e.mastertype = 155 AND e.fieldno = 50 \r\n" +
                "JOIN PrimeMasterDetails f ON a.compcode = f.compcode AND a.OurGstCode = f.mastercode AND f.mastertype = 155 AND f.fieldno = 60\r\n" +
                "JOIN PrimeMasterDetails g ON a.compcode = g.compcode AND a.OurGstCode = g.mastercode AND g.mastertype = 155 AND g.fieldno = 70 \r\n" +
                "JOIN PrimeMasterDetails h ON a.compcode = h.compcode AND a.OurGstCode = h.mastercode AND h.mastertype = 155 AND h.fieldno = 80\r\n" +
                "JOIN PrimeMasterDetails i ON a.compcode = i.compcode AND a.OurGstCode = i.mastercode AND i.mastertype = 155 AND i.fieldno = 90\r\n" +
                "JOIN PrimeMasterDetails j ON a.compcode = j.compcode AND a.OurGstCode = j.mastercode AND j.mastertype = 155 AND j.fieldno = 10   \r\n" +
                "JOIN PrimeMasterDetails k ON a.compcode = k.compcode AND a.OurGstCode = k.mastercode AND k.mastertype = 155 AND k.fieldno = 20\r\n" +
                "WHERE a.compcode = 1 AND a.owncode = " + owncode + ";";
                                
                
                MySqlConnection conn = new MySqlConnection(connectionString);                
                conn.Open();                
                MySqlDataReader rdr = new MySqlCommand(query, conn).ExecuteReader();
                while (rdr.Read())
                {
                    ClientID = rdr.GetString("ClientId");
                    UserName = rdr.GetString("UserName");
                    pass = rdr.GetString("Pass");
                    Client_Secret = rdr.GetString("Client_Secret");
                    GstIn = rdr.GetString("GstIn");
                    State = rdr.GetString("State");
                    PublicKey = rdr.GetString("PublicKey");
                }                
                conn.Close();
            }
            catch (Exception e1)
            {
                MessageBox.Show("Database connection error :" + e1);
            }

        }

        /// <summary>
        /// Reads the settings row: base endpoint, the four URL paths, token expiry and public key.
        /// Errors are swallowed, so on failure these fields keep their previous values, which are
        /// initially empty.
        /// </summary>
        public static void getApiSetiingDetail(string connectionString)
        {
            try
            {
                string query = "SELECT EndPoint,ApiKey4,TokenExpiryDate,HeaderKey1,HeaderKey2,HeaderKey3,HeaderKey4 FROM APISettings WHERE owncode=61;";                
                MySqlConnection conn = new MySqlConnection(connectionString);                
                conn.Open();                
                MySqlDataReader rdr = new MySqlCommand(query, conn).ExecuteReader();
                while (rdr.Read())
                {
                    EndPoint = rdr.GetString("EndPoint");
                    Authurl = rdr.GetString("HeaderKey1");
                    InvoiceUrl = rdr.GetString("HeaderKey2");
                    InCancelUrl = rdr.GetString("HeaderKey3");
                    GstInfoUrl = rdr.GetString("HeaderKey4");
                    TokenExpiryDate = rdr.GetString("TokenExpiryDate");
                    PublicKey = rdr.GetString("ApiKey4");
                }                
                conn.Close();
            }
            catch (Exception e)
            {

            }

        }

        /// <summary>
        /// Exported through DllExport as an unmanaged stdcall entry point so that native code can
        /// call it. Encodes qrData at error-correction level Q, draws 20 pixels per module and
        /// saves the image as a JPEG to fname; it returns "0" whether or not saving succeeded.
        /// </summary>
        [DllExport("GenerateQrCode", CallingConvention = CallingConvention.StdCall)]
        public static string GenerateQrCode(string qrData,string fname)
        {            
            try
            {
                QRCodeGenerator canqrGenerator = new QRCodeGenerator();
                QRCodeData canqrCodeData = canqrGenerator.CreateQrCode(qrData, QRCodeGenerator.ECCLevel.Q);
                QRCode canqrCode = new QRCode(canqrCodeData);
                Bitmap qrCodeImage = canqrCode.GetGraphic(20);
               
                qrCodeImage.Save(fname, ImageFormat.Jpeg);
            }
            catch (Exception e2)
            {
                MessageBox.Show("GenerateQrCode exception:" + e2);
            }

            return "0";
        }
        
        /// <summary>
        /// RSA-encrypts raw app key bytes with a base64 DER SubjectPublicKeyInfo key. BouncyCastle
        /// parses the key, and its modulus and exponent are copied as unsigned big-endian bytes
        /// into the RSAParameters that RSACryptoServiceProvider takes. Passing false selects PKCS#1
        /// v1.5 padding. Returns base64 ciphertext, or "Error" on failure.
        /// </summary>
        public static string Encrypt(byte[] appKey, string publicKey)
        {
            try
            {
                RsaKeyParameters publickuykey1 = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));
                var publicKeyAsString = Convert.ToBase64String(publickuykey1.Modulus.ToByteArrayUnsigned());

                RSAParameters publicKeyRSAParam = new RSAParameters();
                publicKeyRSAParam.Modulus = publickuykey1.Modulus.ToByteArrayUnsigned();
                publicKeyRSAParam.Exponent = publickuykey1.Exponent.ToByteArrayUnsigned();

                RSACryptoServiceProvider rsaCSP = new RSACryptoServiceProvider();
                rsaCSP.ImportParameters(publicKeyRSAParam);
                byte[] originalData = appKey;
                return Convert.ToBase64String(rsaCSP.Encrypt(originalData, false));

            }
            catch (Exception e)
            {

                MessageBox.Show("EncryptAppKeyExce::" + e);
                return "Error";
            }
        }

        /// <summary>
        /// Same RSA steps as Encrypt, applied to the UTF-8 bytes of the password. With v1.5 padding
        /// the input can be at most the key size in bytes minus 11, for example 245 bytes for a
        /// 2048-bit key.
        /// </summary>
        public static string EncryptAsymmetric(string password, string Publickey)
        {
            try
            {
                RsaKeyParameters publicdata = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(Publickey));
                var publicKeyAsString = Convert.ToBase64String(publicdata.Modulus.ToByteArrayUnsigned());

                RSAParameters publicKeyrsa = new RSAParameters();
                publicKeyrsa.Modulus = publicdata.Modulus.ToByteArrayUnsigned();
                publicKeyrsa.Exponent = publicdata.Exponent.ToByteArrayUnsigned();

                RSACryptoServiceProvider rsaCSP = new RSACryptoServiceProvider();
                rsaCSP.ImportParameters(publicKeyrsa);
                byte[] originaldata = System.Text.Encoding.UTF8.GetBytes(password);
                return Convert.ToBase64String(rsaCSP.Encrypt(originaldata, false));

            }
            catch (Exception e)
            {

                MessageBox.Show("EncryptPass::" + e);
                return "Error";
            }
        }
        
        /// <summary>
        /// A new Aes instance creates a random key. At the default 256-bit size this is 32 bytes,
        /// matching the KeySize set in DecryptBySymmetricKey.
        /// </summary>
        public static byte[] generateAppKey()
        {
            try
            {
                return (Aes.Create()).Key;

            }
            catch (Exception ee)
            {
                throw ee;

            }
        }
        
        /// <summary>
        /// Decrypts the base64 Sek from the authentication reply with the app key, using AES in ECB
        /// mode with PKCS7 padding. Returns the plain key re-encoded as base64, so it can be stored
        /// as text and decoded again by the JSON methods. A wrong key or corrupt data causes a
        /// padding error, which is shown and returned as "Error".
        /// </summary>
        public static string DecryptBySymmetricKey(String encryptedSek, byte[] appkey)
        {
            try
            {
                byte[] rawdata = Convert.FromBase64String(encryptedSek);
                byte[] appKey = appkey;

                AesManaged aesManaged = new AesManaged();
                aesManaged.KeySize = 256;
                aesManaged.BlockSize = 128;
                aesManaged.Key = appKey;
                aesManaged.Mode = CipherMode.ECB;
                aesManaged.Padding = PaddingMode.PKCS7;
                byte[] decryptedSymetricKey = aesManaged.CreateDecryptor().TransformFinalBlock(rawdata,0, rawdata.Length);
                aesManaged.Clear();
                return Convert.ToBase64String(decryptedSymetricKey);
            }
            catch (Exception ex)
            {

                MessageBox.Show("DeryptSekExce::" + ex);
                return "Error";
            }
        }
        
        /// <summary>
        /// Decrypts a base64 reply body with the base64 session key (AES, ECB, PKCS7) and reads the
        /// plain bytes as UTF-8 JSON; the base64 encode and decode in between return the same
        /// bytes. Returns "Error" when either input is not base64 or decryption fails.
        /// </summary>
        public static string DecryptBySymmetricKeyjson(String encryptjson, string Sek)
        {
            try
            {
                byte[] rawdata = Convert.FromBase64String(encryptjson);                                           
                byte[] sek = Convert.FromBase64String(Sek);               
                AesManaged aesManaged = new AesManaged();
                aesManaged.KeySize = 256;
                aesManaged.BlockSize = 128;
                aesManaged.Key = sek;
                aesManaged.Mode = CipherMode.ECB;
                aesManaged.Padding = PaddingMode.PKCS7;
                byte[] decryptedSymetricKey = aesManaged.CreateDecryptor().TransformFinalBlock(rawdata, 0, rawdata.Length);
                aesManaged.Clear();

                string s1 = Convert.ToBase64String(decryptedSymetricKey);
               
                return Encoding.UTF8.GetString(Convert.FromBase64String(s1));
            }
            catch (Exception ex)
            {

                MessageBox.Show("DecryptJsonExce::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// Inverse of DecryptBySymmetricKeyjson: the UTF-8 bytes of json are AES-encrypted with the
        /// base64 session key and returned as base64. PKCS7 always adds 1 to 16 bytes, so 100 bytes
        /// encrypt to 112 and 112 bytes encrypt to 128.
        /// </summary>
        public static string EncryptBySymmetricKey(String json, string sek)
        {
            try
            {
                byte[] rawdata = Convert.FromBase64String(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
                byte[] skey = Convert.FromBase64String(sek);
                AesManaged aesManaged = new AesManaged();
                aesManaged.KeySize = 256;
                aesManaged.BlockSize = 128;
                aesManaged.Key = skey;
                aesManaged.Mode = CipherMode.ECB;
                aesManaged.Padding = PaddingMode.PKCS7;
                byte[] encryptedSymetricKey = aesManaged.CreateEncryptor().TransformFinalBlock(rawdata, 0, rawdata.Length);
                aesManaged.Clear();

                return Convert.ToBase64String(encryptedSymetricKey);
            }
            catch (Exception ex)
            {

                MessageBox.Show("DecryptJsonExce::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// Performs the same transform as EncryptBySymmetricKey; only the error text in the message
        /// box differs.
        /// </summary>
        public static string EncryptBySymmetricKeyCanceljson(String json, string sek)
        {
            try
            {
                byte[] rawdata = Convert.FromBase64String(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
                byte[] skey = Convert.FromBase64String(sek);
                AesManaged aesManaged = new AesManaged();
                aesManaged.KeySize = 256;
                aesManaged.BlockSize = 128;
                aesManaged.Key = skey;
                aesManaged.Mode = CipherMode.ECB;
                aesManaged.Padding = PaddingMode.PKCS7;
                byte[] encryptedSymetricKey = aesManaged.CreateEncryptor().TransformFinalBlock(rawdata, 0, rawdata.Length);
                aesManaged.Clear();

                return Convert.ToBase64String(encryptedSymetricKey);
            }
            catch (Exception ex)
            {

                MessageBox.Show("DecryptCancelIRNJsonExce::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// Splits a dot-separated signed token into its base64url parts. Returns the header JSON
        /// followed directly by the payload JSON, each indented by JObject.ToString, with no
        /// separator. Fewer than three parts, bad base64url or non-JSON content gives "Error".
        /// </summary>
        public static string Decode(string token)
        {
            try
            {
                var parts = token.Split('.');
                var header = parts[0];
                var payload = parts[1];
                byte[] crypto = Base64UrlDecode(parts[2]);

                var headerJson = Encoding.UTF8.GetString(Base64UrlDecode(header));
                var headerData = JObject.Parse(headerJson);

                var payloadJson = Encoding.UTF8.GetString(Base64UrlDecode(payload));
                var payloadData = JObject.Parse(payloadJson);
                return headerData.ToString()+payloadData.ToString();
            }
            catch (Exception ex)
            {

                MessageBox.Show("DeCodeExce::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// Turns base64url into standard base64 before decoding. For example, a 22-character
        /// segment has 22 % 4 = 2 and gains "==", giving 24 characters.
        /// </summary>
        private static byte[] Base64UrlDecode(string arg)
        {
            string s = arg;
            s = s.Replace('-', '+'); // 62nd char of encoding
            s = s.Replace('_', '/'); // 63rd char of encoding
            switch (s.Length % 4) // Pad with trailing '='s
            {
                case 0: break; // No pad chars in this case
                case 2: s += "=="; break; // Two pad chars
                case 3: s += "="; break; // One pad char
                // A remainder of 1 cannot come from any byte count, so such input is rejected;
                // Decode catches the exception and returns "Error".
                default: throw new Exception("Illegal base64url string!");
            }
            return Convert.FromBase64String(s); // Standard base64 decoder
        }

    }
}
