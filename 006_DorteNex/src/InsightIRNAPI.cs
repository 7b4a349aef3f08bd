/*
 * Sends GST e-invoice requests to a remote API and records the results in MySQL. It can generate
 * an IRN for a document, cancel it, send an e-way bill, fetch an IRN and look up GSTIN details,
 * and it also holds the AES, RSA, token-decoding and QR code helpers. All working state lives in
 * static fields that each public entry point refills: getOurInfo loads the login values and
 * document type for a document, getApiSetiingDetail loads the URLs, headers and token expiry, and
 * both filter by CompCode, so CompCode must be set first. The generate and cancel paths renew the
 * token through AuthenticationAPI when it expires within ten minutes, then reread the token and
 * session key from APISettings before they build the AES-encrypted request. Responses with status
 * 1 carry an encrypted Data string, which is decrypted with the same session key, deserialized
 * into the nested classes and written to EInvoiceTable, and most exchanges are passed to
 * StoreApiHistory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MySql.Data.MySqlClient;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Globalization;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using QRCoder;

namespace DorteNex
{
    public class InsightIRNAPI
    {
        /// <summary>
        /// Raw AES app key from the last successful authentication, decoded from base64.
        /// AuthenticationAPI uses it only to decrypt the session key before storing it, and the
        /// other methods shown never read it again.
        /// </summary>
        private static byte[] AppKey;

        /// <summary>
        /// Login and identity values that getOurInfo loads from the master details of the
        /// document's own GST code. They are static and persist between calls, so when a document
        /// yields no row the previous document's values are reused.
        /// </summary>
        private static string ClientID = "";
        private static string Client_Secret = "";
        private static string UserName = "";
        private static string pass = "";
        /// <summary>
        /// Token placed in request wrappers and headers. It is reloaded from ApiKey3 in APISettings
        /// after a refresh, because AuthenticationAPI writes the new token to the table through a
        /// local variable of the same name and leaves this field unchanged.
        /// </summary>
        private static string AuthToken = "";
        private static string State = "";
        private static string GstIn = "";

        /// <summary>
        /// Values that getApiSetiingDetail reads from the owncode 51 row of APISettings for the
        /// current CompCode. EndPoint is the base address and InvoiceUrl, InCancelUrl and
        /// GstInfoUrl are paths appended to it. SellatoAuthorization and Xkey become the
        /// Authorization and X-key headers of every POST to EndPoint.
        /// </summary>
        private static string PublicKey = "";
        private static string InvoiceUrl = "";
        private static string InCancelUrl = "";
        private static string GstInfoUrl = "";
        private static string SellatoAuthorization = "";
        private static string Xkey = "";
        private static string sProgramKey = "";

        /// <summary>
        /// Authurl is appended to EndPoint for the login call. TokenExpiryDate is kept as text and
        /// parsed with the invariant culture each time it is checked against the current time plus
        /// ten minutes.
        /// </summary>
        private static string EndPoint = "";
        private static string Authurl = "";
        private static string TokenExpiryDate = "";

        /// <summary>
        /// DecrypSEK is the session key as base64 of the raw key bytes, read from ApiKey2, and it
        /// is base64-decoded straight into the AES key. RawJsonstr and RawCancelJsonstr keep the
        /// plain request JSON from before encryption, for storage and logging.
        /// </summary>
        private static string DecrypSEK = "";
        private static string RawJsonstr = "";
        private static string RawCancelJsonstr = "";



        /// <summary>
        /// Document type read by getOurInfo. It selects both queries in GetGenerateIRNJson and the
        /// type sent: 4 and 39 map to INV, 28 maps to CRN, and 18 depends on the GST form row.
        /// </summary>
        private static long DocumentTypeCode = 0;
        /// <summary>
        /// Company code set by the generate and cancel entry points. Every query in the class
        /// filters by it, and the entry points that do not set it use the value left by an earlier
        /// call.
        /// </summary>
        private static string CompCode = "";
        /// <summary>
        /// Seller values filled by GetSellerDetail from the GSTIN lookup of the document's own
        /// GSTIN. When the lookup returns a status other than 1, they are reset to empty strings
        /// and zero.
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
        /// Buyer values that GetGenerateIRNJson clears before each build and GetBuyerDetail then
        /// fills. buyerLegalName is afterwards overwritten with the customer name from the document
        /// query.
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
        private static string buyerState = "";
        private static string buyerAddrPncd = "";
        private static string buyerTxpType = "";
        private static string buyerStatus = "";
        private static string buyerBlkStatus = "";

        /// <summary>
        /// A value of "Y" turns on message boxes that show queries, JSON and responses.
        /// GetDebugStatus sets isDebugModeEnable and DebugForQr, and getOurInfo and
        /// getApiSetiingDetail check isDebugModeEnableForOwrInfo.
        /// </summary>
        private static string isDebugModeEnable = "";
        private static string isDebugModeEnableForOwrInfo = "";
        private static string DebugForQr = "";

        /// <summary>
        /// Rereads the debug switches from Einvoicesettings.ini on every generate, cancel and QR
        /// call, so a change to the file applies from the next call. If the read throws, a message
        /// box is shown and any value not yet assigned keeps its previous content.
        /// </summary>
        private static void GetDebugStatus()
        {
            try
            {
                Ini pini = new Ini("Einvoicesettings.ini");
                pini.Load();
                isDebugModeEnable = pini.GetValue("debug", "einvoice");
                DebugForQr = pini.GetValue("debug", "qrcode");

                if (isDebugModeEnable == "Y")
                {
                    System.Windows.Forms.MessageBox.Show("e-Invoice Debug : " + isDebugModeEnable);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Exception GetDebugStatus: " + ex.Message);

            }
        }
        /// <summary>
        /// Payload of a successful login. AppKey is base64, Sek is the session key encrypted under
        /// that app key, and TokenExpiry is written to APISettings exactly as received.
        /// </summary>
        public class Data
        {
            public string AppKey { get; set; }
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
        /// Top-level login response. Status 1 means Data is filled, and any other value is handled
        /// as a failure whose ErrorDetails are joined into the returned message.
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
        /// Response to an IRN generate request. On status 1, Data is a base64 AES-ECB ciphertext
        /// under the session key, and its plaintext deserializes into generateIRNDATA.
        /// </summary>
        public class generateIRN
        {
            public int status { get; set; }
            public string Data { get; set; }
            public IList<ErrorDetail1> ErrorDetails { get; set; }
        }
        /// <summary>
        /// Decrypted generate result. SignedInvoice is a dot-separated token that Decode turns into
        /// header and payload JSON before it is stored, while SignedQRCode is stored as received.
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
        /// Decrypted cancel result. Irn and CancelDate go into the cancel row that
        /// CancelInsightIRNAPI inserts into EInvoiceTable.
        /// </summary>
        public class CancelIRNData
        {
            public string Irn { get; set; }
            public string CancelDate { get; set; }
        }

        /// <summary>
        /// Cancel response wrapper. The lower-case data field holds the encrypted payload, and on
        /// failure only the first ErrorDetails entry is read.
        /// </summary>
        public class CancelIRN
        {
            public int status { get; set; }
            public string data { get; set; }
            public IList<ErrorDetail2> ErrorDetails { get; set; }
            public string InfoDtls { get; set; }


        }


        /// <summary>
        /// Decrypted GSTIN lookup result for the buyer. StateCode and AddrPncd are integers that
        /// GetBuyerDetail turns into strings for the request JSON.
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
            public string State { get; set; }
            public int AddrPncd { get; set; }
            public string TxpType { get; set; }
            public string Status { get; set; }
            public object BlkStatus { get; set; }
        }
        /// <summary>
        /// Wrapper shared by the buyer lookup, the e-way bill and the IRN fetch responses. Status 1
        /// means Data holds encrypted JSON.
        /// </summary>
        public class GstInInfo
        {
            public long status { get; set; }
            public string Data { get; set; }
            public List<ErrorD> ErrorDetails { get; set; }
            public string InfoDtls { get; set; }
        }
        public class ErrorD
        {
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }
        }
        /// <summary>
        /// Decrypted GSTIN lookup result for the seller. It has no State field, and AddrPncd goes
        /// into SellerPin as a number.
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

        /// <summary>
        /// Seller lookup wrapper. When status is not 1, GetSellerDetail shows the code and message
        /// of the first ErrorDetails entry.
        /// </summary>
        public class GstSellerInfo
        {
            public long status { get; set; }
            public string Data { get; set; }
            public List<ErrorDetails2> ErrorDetails { get; set; }
            public string InfoDtls { get; set; }
        }
        public class ErrorDetails2
        {
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }
        }


        /// <summary>
        /// Returns "Success", "Duplicate IRN Data Updated", "0" when the request could not be
        /// built, or text starting with "Failed :". OWNCODEstr must parse as Int64, and because
        /// that parse sits outside every try, a non-numeric value throws out of this method.
        /// </summary>
        public static string GenerateInsightIRNAPI(string connectionString, string OWNCODEstr, string CompCodeStr)
        {
            GetDebugStatus();

            // The duplicate check runs before CompCode or any settings are loaded. When
            // SellatoIRNApi.GetIrnDetailsByDocNo returns "Success", nothing is sent.
            if (SellatoIRNApi.GetIrnDetailsByDocNo(connectionString, OWNCODEstr).Equals("Success"))
            {
                return "Duplicate IRN Data Updated";
            }

            var OWNCODE = Int64.Parse(OWNCODEstr);
            string AckNo = "";
            string AckDt = "";
            string Irn = "";
            string SignedInvoice = "";
            string SignedQRCode = "";
            string Status = "";
            string ErrorCode = "";
            string ErrorMessage = "";
            string Message = "";

            // Reset so that a document getOurInfo cannot find does not inherit the previous
            // document's type. At 0, none of the queries in GetGenerateIRNJson is chosen.
            DocumentTypeCode = 0;
            // CompCode must be set before getOurInfo and getApiSetiingDetail run, because both
            // filter by it.
            CompCode = CompCodeStr;
            getOurInfo(connectionString, OWNCODE);
            getApiSetiingDetail(connectionString);


            try
            {
                // The token is renewed when it expires within ten minutes. With an expiry of 12:05
                // and a current time of 11:58, checkTime is 12:08, which is later, so
                // AuthenticationAPI runs. At 11:50 checkTime is 12:00, which is earlier, so the
                // stored token is kept.
                DateTime Now = DateTime.Now;
                DateTime checkTime = Now.AddMinutes(10);
                DateTime TokenTimeExp = Convert.ToDateTime(TokenExpiryDate, CultureInfo.InvariantCulture);
                if (checkTime > TokenTimeExp)
                {
                    string testt = AuthenticationAPI(connectionString, OWNCODE);
                    if (isDebugModeEnable == "Y")
                    {
                        MessageBox.Show("GenerateInsightIRNAPI debug : Token Api REturn--->"+ testt);
                    }
                }
            }
            catch (Exception ex)
            {
                // An empty or unparsable TokenExpiryDate ends up here; the message is shown and
                // the flow continues with whatever token is stored.
                MessageBox.Show("GenerateInsightIRNAPI :  Time Date Exception:" + ex);
            }


            try
            {
                // Reread after a possible refresh. AuthenticationAPI writes the new token and
                // session key only to APISettings, so AuthToken and DecrypSEK must be loaded from
                // ApiKey3 and ApiKey2 before the request is built. Failures here are swallowed,
                // and the earlier values stay.
                string str = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE CompCode = @CompCode And owncode=51;";
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("token string : " + str);
                }
                MySqlConnection con = new MySqlConnection(connectionString);
                con.Open();
                MySqlCommand cmd = new MySqlCommand(str, con);
                cmd.Parameters.AddWithValue("@CompCode", CompCode);
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    PublicKey = dr.GetString("ApiKey4");
                    DecrypSEK = dr.GetString("ApiKey2");
                    AuthToken = dr.GetString("ApiKey3");
                }
                con.Close();
            }
            catch (Exception Ex) { }

            // Building the request also calls GetSellerDetail and GetBuyerDetail over the network.
            // "0" stands for any failure in that step and is returned as it is.
            var GenerateIRNRootObject = GetGenerateIRNJson(connectionString, OWNCODE);
            if (GenerateIRNRootObject == "0")
            {
                Message = GenerateIRNRootObject;
                return Message;
            }
            var result = "";
            var ResponceString = "";
            try
            {
                // After these two assignments TLS 1.2 is the protocol in effect on the
                // process-wide ServicePointManager, for this request and for later ones.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // The full address is the base EndPoint followed by the invoice path from
                // HeaderKey2.
                Uri EndPointUri = new Uri(EndPoint + InvoiceUrl);
                var IRNRequest = (HttpWebRequest)WebRequest.Create(EndPointUri);
                IRNRequest.KeepAlive = false;
                var postData = GenerateIRNRootObject;
                // The wrapper is encoded as ASCII, and ContentLength is taken from the byte count
                // of that encoding.
                var data = Encoding.ASCII.GetBytes(postData);
                IRNRequest.Method = "POST";
                IRNRequest.ContentType = "application/json";
                var headers = IRNRequest.Headers;
                headers["Authorization"] = SellatoAuthorization;
                headers["X-key"] = Xkey;
                IRNRequest.ContentLength = data.Length;
                var Generateheaders = IRNRequest.Headers;
                using (var stream = IRNRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                var response = (HttpWebResponse)IRNRequest.GetResponse();
                var ErrorMsg = response.StatusCode;
                // GetResponse throws a WebException for error HTTP statuses, so only successful
                // HTTP replies reach the deserializer, and those are then judged by their own
                // status field.
                ResponceString = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                generateIRN RootIRN = jSerializer.Deserialize<generateIRN>(ResponceString);
                if (RootIRN.status == 1)
                {
                    // The response is decrypted with the session key that encrypted the request.
                    // DecrypSEK is base64 of the raw key, and the method returns UTF-8 JSON, or
                    // "Error" if decryption fails.
                    result = DecryptBySymmetricKeyjson(RootIRN.Data, DecrypSEK);
                    JavaScriptSerializer jSerializer1 = new JavaScriptSerializer();
                    generateIRNDATA RootIRNSuccess = jSerializer1.Deserialize<generateIRNDATA>(result);

                    AckNo = RootIRNSuccess.AckNo.ToString();
                    AckDt = RootIRNSuccess.AckDt;
                    Irn = RootIRNSuccess.Irn;
                    // The signed invoice is stored as the decoded header JSON followed by the
                    // payload JSON, not as the raw token.
                    SignedInvoice = Decode(RootIRNSuccess.SignedInvoice);
                    SignedQRCode = RootIRNSuccess.SignedQRCode;
                    Status = RootIRNSuccess.Status;

                    // INVOICEACTION 1 marks a generate row, and GetCancelIRNJson later finds the
                    // IRN to cancel by that value. RESPONCESTRING receives the decrypted JSON
                    // rather than the encrypted reply, and USEDREQUESTSTRING receives the plain
                    // request JSON.
                    string Einvoice = " INSERT INTO EInvoiceTable (COMPCODE,DOCUMENTOWNCODE,INVOICEACTION,ACKNO,ACKDT,IRN,SIGNEDINVOICE,SIGNEDQRCODE,STATUS,ERRORCODE,\r\n                                            ERRORMESSAGE,INFODTLS,RESPONCESTRING,USEDAPPKEY,USEDPASSWORD,USEDPUBLICKEY,USEDSEK,USEDDECRYPTEDSEK,USEDREQUESTSTRING)\r\n                                            VALUES (@CompCode,@OwnCode,1,@AckNo,@AckDt,@Irn,@SignedInvoice,@SignedQRCode,@Status,'NULL','NULL','NULL',@ResponceString,'',@UsedPassword,@UsedPublicKey,'USEDSEK',@UsedDecryptedSek,@UsedRequestString)";

                    MySqlConnection conn = new MySqlConnection(connectionString);
                    MySqlCommand cmd = new MySqlCommand(Einvoice, conn);
                    cmd.Parameters.AddWithValue("@CompCode", CompCode);
                    cmd.Parameters.AddWithValue("@OwnCode", OWNCODE);
                    cmd.Parameters.AddWithValue("@AckNo", AckNo);
                    cmd.Parameters.AddWithValue("@AckDt", AckDt);
                    cmd.Parameters.AddWithValue("@Irn", Irn);
                    cmd.Parameters.AddWithValue("@SignedInvoice", SignedInvoice);
                    cmd.Parameters.AddWithValue("@SignedQRCode", SignedQRCode);
                    cmd.Parameters.AddWithValue("@Status", Status);
                    cmd.Parameters.AddWithValue("@ResponceString", result);
                    cmd.Parameters.AddWithValue("@UsedPassword", pass);
                    cmd.Parameters.AddWithValue("@UsedPublicKey", PublicKey);
                    cmd.Parameters.AddWithValue("@UsedDecryptedSek", DecrypSEK);
                    cmd.Parameters.AddWithValue("@UsedRequestString", RawJsonstr);
                    conn.Open();
                    // ExecuteReader runs the INSERT, and the returned reader is not read.
                    cmd.ExecuteReader();
                    conn.Close();
                    Message = "Success";
                    // The success is logged with the plain request JSON and the decrypted
                    // response.
                    StoreApiHistory store = new StoreApiHistory();
                    store.storeApiRequest(OWNCODEstr, connectionString, RawJsonstr, result, Message, "Einvoice Genarated", "ganarate IRN");
                }
                else
                {
                    // Error codes and messages are each joined with a trailing comma. Codes E1 and
                    // E2 give "E1,E2,". A reply with null ErrorDetails throws here and is handled
                    // by the catch below.
                    foreach (ErrorDetail1 x in RootIRN.ErrorDetails)
                    {
                        ErrorCode = ErrorCode + x.ErrorCode + ",";
                        ErrorMessage = ErrorMessage + x.ErrorMessage + ",";
                        if (isDebugModeEnable == "Y")
                        {
                            MessageBox.Show("e-Invoice errmsg : " + isDebugModeEnable);
                        }
                    }
                    // The plain request JSON is appended after a separator line, so the returned
                    // failure text shows what was sent.
                    ErrorMessage = ErrorMessage + "\n-------------------------------------------------------\n" + RawJsonstr;
                    Message = "Failed :" + ErrorMessage;
                    StoreApiHistory store = new StoreApiHistory();
                    store.storeApiRequest(OWNCODEstr, connectionString, RawJsonstr, result, "Fail", Message, "ganerate IRN");
                }
                return Message;

            }
            catch (Exception ex)
            {
                string errr = "code exception : " + ex.ToString();
                // Network errors, error HTTP statuses and deserialization failures all return
                // "Failed :" followed by the full exception text, after the attempt is logged.
                Message = "Failed :" + ex;
                StoreApiHistory store = new StoreApiHistory();
                store.storeApiRequest(OWNCODEstr, connectionString, RawJsonstr, result, "Fail", Message, "ganerate IRN");
                return Message;
            }
        }

        /// <summary>
        /// Logs in with the GSTIN and the user name and password passed through
        /// SimpleCipherUtility2.cipher2, then stores the app key, the decrypted session key, the
        /// token and the expiry in APISettings. It returns "Create Sucsessfuly Expire time :" plus
        /// the expiry, or "Response Error Message :" plus the errors, or an empty string when an
        /// exception stops it before Message is set.
        /// </summary>
        public static string AuthenticationAPI(string connectionString, long owncode)
        {
            var Authenticationjsonstr = "";
            string json = "";
            string AppKeyBase64 = "";
            string ClientId = "";
            // This local hides the static AuthToken, so the new token reaches APISettings but not
            // the static field, and callers reread ApiKey3 afterwards.
            string AuthToken = "";
            string Sek = "";
            string TokenExpiry = "";
            string ErrorCode = "";
            string ErrorMessage = "";
            string Message = "";

            // Both credentials go through SimpleCipherUtility2.cipher2 before they are placed in
            // the login JSON. The JSON is assembled by concatenating them with GstIn.
            string CipUserName = SimpleCipherUtility2.cipher2(UserName);
            string Cippass = SimpleCipherUtility2.cipher2(pass);
            Authenticationjsonstr = "{\"gstin\":\"" + GstIn + "\",\"userName\":\"" + CipUserName + "\",\"password\":\"" + Cippass + "\"}";
            try
            {
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("AuthenticationAPI debug : rson:" + Authenticationjsonstr);
                }
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // The login path from HeaderKey1 is appended to EndPoint, and the request carries
                // the same Authorization and X-key headers as the other calls.
                Uri EndPointUri = new Uri(EndPoint + Authurl);
                var AuthenticationRequest = (HttpWebRequest)WebRequest.Create(EndPointUri);
                AuthenticationRequest.KeepAlive = false;
                var data = Encoding.ASCII.GetBytes(Authenticationjsonstr);
                AuthenticationRequest.Method = "POST";
                AuthenticationRequest.ContentType = "application/json";
                var headers = AuthenticationRequest.Headers;
                headers["Authorization"] = SellatoAuthorization;
                headers["X-key"] = Xkey;
                AuthenticationRequest.ContentLength = data.Length;
                var Authenticationheaders = AuthenticationRequest.Headers;
                using (var stream = AuthenticationRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                var response = (HttpWebResponse)AuthenticationRequest.GetResponse();
                var ErrorMsg = response.StatusCode;
                var result = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                json = result;
                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                IRNAuth RootIRN = jSerializer.Deserialize<IRNAuth>(json);
                // Status 1 is the only success case; any other status goes to the error branch.
                if (RootIRN.Status == 1)
                {
                    AppKeyBase64 = RootIRN.Data.AppKey;
                    ClientId = RootIRN.Data.ClientId;
                    AuthToken = RootIRN.Data.AuthToken;
                    Sek = RootIRN.Data.Sek;
                    TokenExpiry = RootIRN.Data.TokenExpiry.ToString();

                    try
                    {
                        // The app key is base64-decoded and used as the AES key that unwraps Sek.
                        // DecryptBySymmetricKey returns base64 of the raw session key, which is
                        // the form the JSON encrypt and decrypt helpers expect in ApiKey2.
                        AppKey = System.Convert.FromBase64String(AppKeyBase64);
                        string RawSek = DecryptBySymmetricKey(Sek, AppKey);

                        // Only the owncode 51 row for the current CompCode is updated, which is
                        // the same row that getApiSetiingDetail and the key rereads read.
                        string Store_Data = "UPDATE APISettings SET APIKey1 = @ApiKey1, APIKey2 = @ApiKey2, APIKey3 = @ApiKey3, TokenExpiryDate = @TokenExpiryDate WHERE Compcode = @CompCode And owncode = 51;";

                        if (isDebugModeEnable == "Y")
                        {
                            MessageBox.Show("apisetting update:" + Store_Data);
                        }

                        MySqlConnection conn = new MySqlConnection(connectionString);
                        MySqlCommand cmd = new MySqlCommand(Store_Data, conn);
                        // ApiKey1 stores the app key as BitConverter hex, so bytes 0x0A and 0xFF
                        // become "0A-FF". The methods shown read only ApiKey2, ApiKey3 and ApiKey4
                        // back.
                        cmd.Parameters.AddWithValue("@ApiKey1", BitConverter.ToString(AppKey));
                        cmd.Parameters.AddWithValue("@ApiKey2", RawSek);
                        cmd.Parameters.AddWithValue("@ApiKey3", AuthToken);
                        cmd.Parameters.AddWithValue("@TokenExpiryDate", TokenExpiry);
                        cmd.Parameters.AddWithValue("@CompCode", CompCode);
                        conn.Open();
                        cmd.ExecuteReader();
                        conn.Close();
                    }
                    catch (Exception) { }
                    Message = "Create Sucsessfuly Expire time :" + TokenExpiry;
                }
                else
                {
                    try
                    {
                        // Messages are joined with trailing commas. A null ErrorDetails throws
                        // inside this try and leaves ErrorMessage empty, so the result is
                        // "Response Error Message :" with nothing after it.
                        foreach (ErrorDetail x in RootIRN.ErrorDetails)
                        {
                            ErrorCode = ErrorCode + x.ErrorCode + ",";
                            ErrorMessage = ErrorMessage + x.ErrorMessage + ",";
                        }
                    }
                    catch (Exception) { }
                    // Only the messages go into the returned text; the collected codes are not
                    // included.
                    Message = "Response Error Message :" + ErrorMessage;
                }
            }
            catch (Exception ex)
            {
                // Any failure in building or sending the request, or in reading the reply, shows a
                // box here; Message stays empty, and the history entry below is still written.
                MessageBox.Show("Aauthentication exception:" + ex);
            }
            // The login attempt is logged under CompCode with the plain login JSON and the raw
            // response, including the case where an exception occurred.
            StoreApiHistory store = new StoreApiHistory();
            store.storeApiRequest(CompCode, connectionString, Authenticationjsonstr, json, Message, "", "Authentication");
            return Message;
        }

        /// <summary>
        /// Cancels the IRN recorded by the document's generate row and inserts a separate cancel
        /// row. It returns "Success", "Failed:" plus the first error message, or "Failed" when an
        /// exception occurs.
        /// </summary>
        public static string CancelInsightIRNAPI(string connectionString, string OWNCODEstr, string CompCodeStr)
        {
            // Reloading the debug switches here lets the cancel flow show its debug boxes
            // independently of any earlier generate call.
            GetDebugStatus();

            if(isDebugModeEnable == "Y")
            {
                MessageBox.Show("Cancel EinvoiceDebug");
            }

            var OWNCODE = Int64.Parse(OWNCODEstr);
            string ErrorCode = "";
            string ErrorMessage = "";
            string Message = "";
            string errr = "";
            var result = "";



            CompCode = CompCodeStr;

            var CancelIRNRootObject = "";

            // Settings load before login data here, which is the reverse of the generate path, and
            // both only need CompCode, which is set just above.
            getApiSetiingDetail(connectionString);
            getOurInfo(connectionString, OWNCODE);

            // This check sits outside any try, so an unparsable TokenExpiryDate throws out to the
            // caller instead of being reported.
            DateTime Now = DateTime.Now;
            DateTime checkTime = Now.AddMinutes(10);
            DateTime TokenTimeExp = Convert.ToDateTime(TokenExpiryDate, CultureInfo.InvariantCulture);
            if (checkTime > TokenTimeExp)
            {
                string testt = AuthenticationAPI(connectionString, OWNCODE);
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("GenerateSellatoIRNAPI debug : Token Api Response" + testt);
                }
            }

            try
            {
                // The same reread as in the generate path, needed because a refresh updates only
                // APISettings.
                string str = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE  CompCode = @CompCode And owncode=51;";

                MySqlConnection con = new MySqlConnection(connectionString);
                con.Open();
                MySqlCommand cmd = new MySqlCommand(str, con);
                cmd.Parameters.AddWithValue("@CompCode", CompCode);
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    PublicKey = dr.GetString("ApiKey4");
                    DecrypSEK = dr.GetString("ApiKey2");
                    AuthToken = dr.GetString("ApiKey3");
                }
                con.Close();
                // Builds the cancel wrapper from the IRN of the generate row, encrypted with
                // ApiKey2 read afresh. An empty string comes back if that step failed.
                CancelIRNRootObject = GetCancelIRNJson(connectionString, OWNCODE);


                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // The cancel path from HeaderKey3 is appended to EndPoint.
                Uri EndPointUri = new Uri(EndPoint + InCancelUrl);
                var CancelReferenceRequest = (HttpWebRequest)WebRequest.Create(EndPointUri);
                CancelReferenceRequest.KeepAlive = false;
                var postData = CancelIRNRootObject;
                var data = Encoding.ASCII.GetBytes(postData);
                CancelReferenceRequest.Method = "POST";
                CancelReferenceRequest.ContentType = "application/json";
                var headers = CancelReferenceRequest.Headers;
                headers["Authorization"] = SellatoAuthorization;
                headers["X-key"] = Xkey;
                CancelReferenceRequest.ContentLength = data.Length;
                var Cancelheaders = CancelReferenceRequest.Headers;
                using (var stream = CancelReferenceRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                var response = (HttpWebResponse)CancelReferenceRequest.GetResponse();
                var ErrorMsg = response.StatusCode;
                result = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                JavaScriptSerializer jSerializer = new JavaScriptSerializer();

                // The cancel reply is deserialized into CancelIRN, whose status and data fields
                // use lower-case names.
                CancelIRN RootIRN = jSerializer.Deserialize<CancelIRN>(result);
                if (RootIRN.status == 1)
                {
                    // Decrypted with the same session key that encrypted the cancel body.
                    string data1 = DecryptBySymmetricKeyjson(RootIRN.data, DecrypSEK);
                    if (isDebugModeEnable == "Y")
                    {
                        MessageBox.Show("cancel Json Response : " + data1);
                    }
                    JavaScriptSerializer jSerializer1 = new JavaScriptSerializer();
                    CancelIRNData RootIRNSuccess = jSerializer1.Deserialize<CancelIRNData>(data1);
                    var Irn1 = RootIRNSuccess.Irn;
                    var CancelDate = RootIRNSuccess.CancelDate;

                    // INVOICEACTION 2 with CancelFlag 2 marks a cancel row. The generate row is
                    // left as it is, and this adds a second row for the same document.
                    string Einvoice = " INSERT INTO EInvoiceTable (COMPCODE,DOCUMENTOWNCODE,INVOICEACTION,IRN,RESPONCESTRING,USEDDECRYPTEDSEK,USEDREQUESTSTRING,CancelFlag,CancelDateTime)\r\n                                        VALUES (@CompCode,@OwnCode,2,@Irn,@ResponceString,@UsedDecryptedSek,@UsedRequestString,2,@CancelDateTime)";

                    MySqlConnection conn = new MySqlConnection(connectionString);
                    MySqlCommand cmd1 = new MySqlCommand(Einvoice, conn);
                    cmd1.Parameters.AddWithValue("@CompCode", CompCode);
                    cmd1.Parameters.AddWithValue("@OwnCode", OWNCODE);
                    cmd1.Parameters.AddWithValue("@Irn", Irn1);
                    cmd1.Parameters.AddWithValue("@ResponceString", data1);
                    cmd1.Parameters.AddWithValue("@UsedDecryptedSek", DecrypSEK);
                    cmd1.Parameters.AddWithValue("@UsedRequestString", RawCancelJsonstr);
                    cmd1.Parameters.AddWithValue("@CancelDateTime", CancelDate);
                    conn.Open();
                    cmd1.ExecuteReader();
                    conn.Close();
                    Message = "Success";
                }
                else
                {
                    // Only the first entry is read, and a reply with no entries throws into the
                    // catch below, which returns "Failed".
                    ErrorCode = RootIRN.ErrorDetails[0].ErrorCode;
                    ErrorMessage = RootIRN.ErrorDetails[0].ErrorMessage;
                    Message = "Failed:" + ErrorMessage;
                }
            }
            catch (Exception ex)
            {
                errr = "code exception : " + ex.ToString();
                // The exception text is kept in errr, and only that text reaches the history
                // entry.
                Message = "Failed";
            }
            // The history entry records the encrypted wrapper as the request and the raw reply as
            // the response.
            StoreApiHistory store = new StoreApiHistory();
            store.storeApiRequest(CompCode, connectionString, CancelIRNRootObject, result, "", errr, "Cancel IRN");
            return Message;

        }

        /// <summary>
        /// Encrypts the given e-way bill JSON under the stored session key and posts it to a URL
        /// from acmesettings.ini, with identity values sent as headers. There is no token expiry
        /// check here, and CompCode is whatever an earlier call set. It returns "pass" when the
        /// decrypted response is non-empty and "Failed" otherwise.
        /// </summary>
        public static string EwayBillAPI(string connectionString, long OWNCODE, string ewayjsonString)
        {


            // getOurInfo and getApiSetiingDetail run with the CompCode left by an earlier call,
            // because this method takes no company code.
            getOurInfo(connectionString, OWNCODE);
            getApiSetiingDetail(connectionString);

            try
            {
                string str = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE  CompCode = @CompCode And owncode=51;";
                MySqlConnection con = new MySqlConnection(connectionString);
                con.Open();
                MySqlCommand cmd = new MySqlCommand(str, con);
                cmd.Parameters.AddWithValue("@CompCode", CompCode);
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    PublicKey = dr.GetString("ApiKey4");
                    DecrypSEK = dr.GetString("ApiKey2");
                    AuthToken = dr.GetString("ApiKey3");
                }
                con.Close();
            }
            catch (Exception Ex) { }
            string base64 = "";
            // The body is just {"Data": ciphertext}; the GSTIN, user name and token travel in
            // headers instead of in a JSON wrapper.
            base64 = EncryptBySymmetricKey(ewayjsonString, DecrypSEK);
            // The base64 text goes into the JSON string unescaped; this works because base64 uses
            // no quote or backslash characters.
            var ewayjsonstring = "{\"Data\":\"" + base64 + "\"}";
            // The address comes from acmesettings.ini through Ini.GetValue, with a literal address
            // passed as the third argument.
            string Url = new Ini("acmesettings.ini").GetValue("EwayBillByIrn", "Urls", "https://einv-apisandbox.nic.in/eiewb/v1.03/ewaybill");
            var ewayresponsedecode = "";
            string responce = "";
            try
            {
                SecurityProtocolType _SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.SecurityProtocol = _SecurityProtocol;
                Uri EndPointUri2 = new Uri(Url);
                var ewayWebReq = (HttpWebRequest)WebRequest.Create(EndPointUri2);
                ewayWebReq.KeepAlive = false;
                var postData = ewayjsonstring;
                var data = Encoding.ASCII.GetBytes(postData);
                ewayWebReq.Method = "POST";
                ewayWebReq.ContentType = "application/json";
                // The setup is repeated with the same values. cipherBytes comes from the same
                // postData as data, so the ContentLength set from data matches the bytes written.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ewayWebReq.KeepAlive = false;
                byte[] cipherBytes = Encoding.ASCII.GetBytes(postData);
                ewayWebReq.Method = "POST";
                ewayWebReq.ContentType = "application/json";
                var headers = ewayWebReq.Headers;
                // This header set differs from the generate path: the client id and secret, GSTIN,
                // user name and token replace Authorization and X-key.
                headers["client_id"] = ClientID;
                headers["client_secret"] = Client_Secret;
                headers["Gstin"] = GstIn;
                headers["user_name"] = UserName;
                headers["AuthToken"] = AuthToken;
                ewayWebReq.ContentLength = data.Length;
                var Generateheaders = ewayWebReq.Headers;
                using (var stream = ewayWebReq.GetRequestStream())
                    stream.Write(cipherBytes, 0, cipherBytes.Length);
                var response = (HttpWebResponse)ewayWebReq.GetResponse();
                var ErrorMsg = response.StatusCode;
                responce = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                GstInInfo ewayRootIRN = jSerializer.Deserialize<GstInInfo>(responce);
                // Any status other than 1 leaves ewayresponsedecode empty, and the method then
                // returns "Failed".
                if (ewayRootIRN.status == 1)
                {
                    ewayresponsedecode = DecryptBySymmetricKeyjson(ewayRootIRN.Data, DecrypSEK);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("e-WayBillAPI : Exception GetIrnDetails  :" + ex);
            }
            // The arguments are the plain e-way JSON, the decrypted response and the raw response,
            // in that order.
            StoreApiHistory store = new StoreApiHistory();
            store.storeApiRequest(CompCode, connectionString, ewayjsonString, ewayresponsedecode,
                responce, "", "Eway bill");

            // Only the emptiness of the decrypted text decides the result.
            return ewayresponsedecode != "" ? "pass" : "Failed";
        }

        /// <summary>
        /// Looks up a buyer GSTIN using the static GstIn, UserName, AuthToken, DecrypSEK and URL
        /// values, so those must already be loaded, as GetGenerateIRNJson's callers do. It returns
        /// 1 on success and 0 on an error status or an exception, and an exception also shows a
        /// message box.
        /// </summary>
        public static int GetBuyerDetail(string connectionString, string InfoGstin)
        {
            var BaseUrl = GstInfoUrl;
            var result = "";
            var status = 0;
            string json = "";
            string CipUserName = SimpleCipherUtility2.cipher2(UserName);
            string Cippass = SimpleCipherUtility2.cipher2(pass);

            // Unlike the generate request, this wrapper carries the looked-up GSTIN in the clear
            // gstinInfo field and has no encrypted data field.
            var jsonString = "{\"gstin\":\"" + GstIn + "\",\"userName\":\"" + CipUserName + "\",\"authToken\":\"" + AuthToken + "\",\"gstinInfo\":\"" + InfoGstin + "\"}";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // The lookup path from HeaderKey4 is appended to EndPoint, and the seller lookup
                // uses the same path.
                Uri EndPointUri3 = new Uri(EndPoint + BaseUrl);
                var GstInRequest = (HttpWebRequest)WebRequest.Create(EndPointUri3);
                GstInRequest.KeepAlive = false;
                var data = Encoding.ASCII.GetBytes(jsonString);
                GstInRequest.Method = "POST";
                GstInRequest.ContentType = "application/json";
                var headers = GstInRequest.Headers;
                headers["Authorization"] = SellatoAuthorization;
                headers["X-key"] = Xkey;
                
                GstInRequest.ContentLength = data.Length;
                var Generateheaders = GstInRequest.Headers;
                using (var stream = GstInRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                var response = (HttpWebResponse)GstInRequest.GetResponse();
                var ErrorMsg = response.StatusCode;
                result = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                GstInInfo RootIRN = jSerializer.Deserialize<GstInInfo>(result);
                // Status 1 means Data is encrypted under the session key and decrypts to
                // GSTDetails.
                if (RootIRN.status == 1)
                {
                    json = DecryptBySymmetricKeyjson(RootIRN.Data, DecrypSEK);

                    JavaScriptSerializer jSerializer1 = new JavaScriptSerializer();
                    GSTDetails RootClientDetails = jSerializer1.Deserialize<GSTDetails>(json);

                    buyerGstin = RootClientDetails.Gstin;
                    buyerTradeName = RootClientDetails.TradeName;
                    buyerLegalName = RootClientDetails.LegalName;
                    buyerAddrLoc = RootClientDetails.AddrLoc;
                    // The integers are turned into strings for the JSON. StateCode 29 becomes "29"
                    // and is quoted as Pos and Stcd, while AddrPncd 400001 becomes "400001" and is
                    // written unquoted as Pin.
                    buyerStateCode = RootClientDetails.StateCode.ToString();
                    buyerAddrPncd = RootClientDetails.AddrPncd.ToString();
                    status = 1;
                }
                else
                {
                    // Clearing on failure keeps an earlier buyer's values out of the next request.
                    // GetGenerateIRNJson returns "0" on this path anyway.
                    buyerGstin = "";
                    buyerTradeName = "";
                    buyerLegalName = "";
                    buyerAddrLoc = "";
                    buyerStateCode = "";
                    buyerState = "";
                    buyerAddrPncd = "";

                    status = 0;
                }
                // Only 1 from this method lets GetGenerateIRNJson go on building the request.
                return status;

            }
            catch (Exception ex)
            {
                status = 0;
                MessageBox.Show("GetBuyerDetail [Exception BuyerDetails]  :" + ex);
                return status;
            }
        }
        /// <summary>
        /// Looks up the document's own GSTIN and fills the static seller fields used for
        /// SellerDtls. It needs the same preloaded values as GetBuyerDetail and returns 1 or 0 in
        /// the same way.
        /// </summary>
        public static int GetSellerDetail(string connectionString, string InfoGstin)
        {
            var BaseUrl = GstInfoUrl;
            var result = "";
            string json = "";
            var status = 0;
            string CipUserName = SimpleCipherUtility2.cipher2(UserName);
            string Cippass = SimpleCipherUtility2.cipher2(pass);

            // Built the same way as the buyer lookup; only the gstinInfo value differs.
            var jsonString = "{\"gstin\":\"" + GstIn + "\",\"userName\":\"" + CipUserName + "\",\"authToken\":\"" + AuthToken + "\",\"gstinInfo\":\"" + InfoGstin + "\"}";

            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                Uri EndPointUri3 = new Uri(EndPoint + BaseUrl);
                var GstInRequest = (HttpWebRequest)WebRequest.Create(EndPointUri3);
                GstInRequest.KeepAlive = false;
                var data = Encoding.ASCII.GetBytes(jsonString);
                GstInRequest.Method = "POST";
                GstInRequest.ContentType = "application/json";
                var headers = GstInRequest.Headers;
                headers["Authorization"] = SellatoAuthorization;
                headers["X-key"] = Xkey;
                
                GstInRequest.ContentLength = data.Length;
                var Generateheaders = GstInRequest.Headers;
                using (var stream = GstInRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                var response = (HttpWebResponse)GstInRequest.GetResponse();
                var ErrorMsg = response.StatusCode;
                result = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();

                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                GstSellerInfo RootIRN = jSerializer.Deserialize<GstSellerInfo>(result);
                if (RootIRN.status == 1)
                {
                    json = DecryptBySymmetricKeyjson(RootIRN.Data, DecrypSEK);

                    JavaScriptSerializer jSerializer1 = new JavaScriptSerializer();
                    GSTDetailsSeller RootClientDetails = jSerializer1.Deserialize<GSTDetailsSeller>(json);

                    SellerGstin = RootClientDetails.Gstin;
                    SellerLglNm = RootClientDetails.LegalName;
                    SellerTrdNm = RootClientDetails.TradeName;
                    // The address parts are joined with no separator: "Bldg", "12", "2" and "Main
                    // St" become "Bldg122Main St".
                    SellerAddr1 = RootClientDetails.AddrBnm + RootClientDetails.AddrBno + RootClientDetails.AddrFlno + RootClientDetails.AddrSt;
                    SellerLoc = RootClientDetails.AddrLoc;
                    SellerPin = RootClientDetails.AddrPncd;
                    // Both state fields take the numeric state code. The State text sent in the
                    // JSON comes from the document query instead.
                    Sellerstate = RootClientDetails.StateCode.ToString();
                    SellerStcd = RootClientDetails.StateCode.ToString();
                    status = 1;
                }
                else
                {
                    SellerGstin = "";
                    SellerLglNm = "";
                    SellerTrdNm = "";
                    SellerAddr1 = "";
                    SellerLoc = "";
                    SellerPin = 0;
                    Sellerstate = "";
                    SellerStcd = "";
                    // The box shows GstIn, the login GSTIN, next to the first error; a reply with
                    // no entries throws and ends up in the catch below.
                    MessageBox.Show("seller GSTIN " + GstIn + " Error -" + RootIRN.ErrorDetails[0].ErrorCode + " | ErrorMsg - " + RootIRN.ErrorDetails[0].ErrorMessage);
                    status = 0;
                }
                return status;
            }
            catch (Exception ex)
            {
                status = 0;
                MessageBox.Show("GetSellerDetail [Exception seller details] :" + ex);
                return status;
            }

        }

        /// <summary>
        /// Fetches the details of an IRN with a GET request and passes the decrypted result only to
        /// StoreApiHistory. There is no token check, and CompCode comes from an earlier call.
        /// </summary>
        public static void GetIRNs(string connectionString, string IRN, long OWNCODE)
        {
            getOurInfo(connectionString, OWNCODE);
            getApiSetiingDetail(connectionString);
            try
            {
                string str = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE  CompCode = @CompCode And owncode=51;";
                MySqlConnection con = new MySqlConnection(connectionString);
                con.Open();
                MySqlCommand cmd = new MySqlCommand(str, con);
                cmd.Parameters.AddWithValue("@CompCode", CompCode);
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    PublicKey = dr.GetString("ApiKey4");
                    DecrypSEK = dr.GetString("ApiKey2");
                    AuthToken = dr.GetString("ApiKey3");
                }
                con.Close();
            }
            catch (Exception Ex) { }
            // The IRN is appended to a base path read from acmesettings.ini through Ini.GetValue,
            // which also receives a literal address as its third argument.
            string EinvoiceURL = new Ini("acmesettings.ini").GetValue("IrnDetails", "Urls", "https://einv-apisandbox.nic.in/eicore/v1.03/Invoice/irn/") + IRN;
            var result = "";
            string json = "";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                Uri EndPointUri3 = new Uri(EinvoiceURL);
                var GstInRequest = (HttpWebRequest)WebRequest.Create(EndPointUri3);
                GstInRequest.KeepAlive = false;
                // No body is written for the GET; only the headers carry identity and the token.
                GstInRequest.Method = "GET";
                GstInRequest.ContentType = "application/json";
                var headers = GstInRequest.Headers;
                // These are the same header names as the e-way bill call.
                headers["client_id"] = ClientID;
                headers["client_secret"] = Client_Secret;
                headers["Gstin"] = GstIn;
                headers["user_name"] = UserName;
                headers["AuthToken"] = AuthToken;
                var response = (HttpWebResponse)GstInRequest.GetResponse();
                var ErrorMsg = response.StatusCode;
                result = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                GstInInfo RootIRN = jSerializer.Deserialize<GstInInfo>(result);
                if (RootIRN.status == 1)
                {
                    json = DecryptBySymmetricKeyjson(RootIRN.Data, DecrypSEK);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("GetIRNs : Exception GetIrnDetails  :" + ex);
            }
            // The log holds the request URL and the decrypted JSON, which stays empty on failure.
            StoreApiHistory store = new StoreApiHistory();
            store.storeApiRequest(CompCode, connectionString, EinvoiceURL, json, "",
                "", "Get IRN");
        }

        /// <summary>
        /// Builds the plain invoice JSON into RawJsonstr and returns the wrapper with the encrypted
        /// payload, or "0" on any failure. It relies on CompCode, DocumentTypeCode, the login
        /// values and DecrypSEK being loaded first. A header query supplies document, party and
        /// seller data and triggers both GSTIN lookups, and then an item query builds ItemList and
        /// the totals.
        /// </summary>
        public static string GetGenerateIRNJson(string connectionString, long OwnCode)
        {
            var docType = "";
            var docNo = "";
            var docDate = "";
            var fromGstin = "";
            var fromTrdName = "";
            var fromAddr1 = "";
            var fromAddr2 = "";
            var fromPlace = "";
            long fromPincode = 0;
            var fromState = "";
            var fromStateCode = "";
            var customerMobile = "";
            long itemcount = 0;
            var productDesc = "";
            var isService = "";
            var hsnCode = "";
            var quantity = "";
            var ratePrice = "";
            var amount = "";
            var taxableAmount = "";
            var igst = "";
            var sgst = "";
            var cgst = "";
            var cess = "";
            decimal totalTaxableAmount = 0;
            decimal totalCgst = 0;
            decimal totalSgst = 0;
            decimal totalIgst = 0;
            decimal totalCess = 0;
            string RateAmount = "";
            string CgstAmount = "";
            string SgstAmount = "";
            string IgstAmount = "";
            string CessAmt = "";
            string TotalAmount2 = "";
            string totalTaxableAmount2 = "";
            decimal TotalInvoiceValue = 0;
            string UniUnit = "";
            string ResponceString = "";
            // Cleared so that the values of an earlier document cannot appear if the buyer lookup
            // is never reached.
            buyerGstin = "";
            buyerTradeName = "";
            buyerLegalName = "";
            buyerAddrLoc = "";
            buyerStateCode = "";
            buyerAddrPncd = "";

            try
            {
                string str1 = "";

                // The header query depends on the type. Types 4 and 28 take the party from
                // mastertype 7, type 39 from mastertype 6, and type 18 from the GST form rows that
                // also supply TxSubType and AccAmnt. Document numbers differ too: series "A" with
                // docno "15" becomes "A15" for 39 and "A/15" for 18. docdate is a day count added
                // to a fixed base date and formatted dd/mm/yyyy.
                if (DocumentTypeCode == 4 || DocumentTypeCode == 28)
                {
                    str1 = "SELECT h.FieldValue AS CustomerName,trim(i.FieldValue) AS CustomerMobile, g.fieldvalue AS OurNAme, e.FieldValue AS OurGstin, f.FieldValue AS OurStateCode,\r\n                                    d.FieldValue AS PartyGstin, c.FieldValue AS PartyStateCode, CONCAT(TRIM(a.series), a.docno) AS docno, DATE_FORMAT(DATE_ADD('18001228',INTERVAL a.docdate DAY),'%d/%m/%Y') AS dt,e1.FieldValue AS state,0 as TxSubType,0 as AccAmnt FROM DocumentMainTable a \r\n                                    JOIN PrimeMasters b ON a.compcode = b.compcode  AND a.personcode = b.mastercode AND b.mastertype = 7 \r\n                                    JOIN SecondaryMasterDetails c ON a.compcode = c.compcode AND a.PartyGstCode = c.mastercode AND c.mastertype = 146 AND c.FieldNo = 20 \r\n                                    JOIN SecondaryMasterDetails d ON a.compcode = d.compcode AND a.PartyGstCode = d.mastercode AND d.mastertype = 146 AND d.FieldNo = 50 \r\n                                    JOIN PrimeMasterDetails e ON a.compcode = e.compcode AND a.OurGstCode = e.mastercode  AND e.mastertype = 143 AND e.fieldno = 20 \r\n                                    JOIN PrimeMasterDetails e1 ON a.compcode = e1.compcode AND a.OurGstCode = e1.mastercode AND e1.mastertype = 143 AND e1.fieldno = 10 \r\n                                    JOIN PrimeMasterDetails f ON a.compcode = f.compcode AND a.OurGstCode = f.mastercode AND f.mastertype = 143 AND f.fieldno = 30 \r\n                                    LEFT JOIN PrimeMasterDetails g ON a.compcode = g.compcode AND a.OurGstCode = g.mastercode AND g.mastertype = 143 AND g.fieldno = 40 \r\n                                    JOIN PrimeMasterDetails h ON a.compcode = h.compcode AND a.PersonCode = h.mastercode AND h.mastertype = 7 AND h.fieldno = 10 \r\n                                    JOIN PrimeMasterDetails i ON a.compcode = i.compcode AND a.PersonCode = i.mastercode AND i.mastertype = 7 AND i.fieldno = 90 \r\n                                    WHERE a.compcode = @CompCode AND a.owncode = @OwnCode";
                }
                else if (DocumentTypeCode == 39)
                {
                    str1 = "SELECT  h.FieldValue AS CustomerName,trim(i.FieldValue) AS CustomerMobile,g.fieldvalue AS OurNAme,e.FieldValue AS OurGstin,f.FieldValue AS OurStateCode, d.FieldValue AS PartyGstin,c.FieldValue AS PartyStateCode,CONCAT(TRIM(a.series),TRIM(a.docno)) AS docno,DATE_FORMAT(DATE_ADD('18001228', INTERVAL a.docdate DAY), '%d/%m/%Y') AS dt,e1.FieldValue AS state,0 as TxSubType,0 as AccAmnt\r\n                                    FROM DocumentMainTable a \r\n                                    JOIN PrimeMasters b ON a.compcode = b.compcode  AND a.personcode = b.mastercode  AND b.mastertype = 6\r\n                                    JOIN SecondaryMasterDetails c  ON a.compcode = c.compcode  AND a.PartyGstCode = c.mastercode AND c.mastertype = 145 AND c.FieldNo = 20\r\n                                    JOIN SecondaryMasterDetails d ON a.compcode = d.compcode AND a.PartyGstCode = d.mastercode   AND d.mastertype = 145 AND d.FieldNo = 50 \r\n                                    JOIN PrimeMasterDetails e ON a.compcode = e.compcode AND a.OurGstCode = e.mastercode AND e.mastertype = 143 AND e.fieldno = 20 \r\n                                    JOIN PrimeMasterDetails e1 ON a.compcode = e1.compcode AND a.OurGstCode = e1.mastercode AND e1.mastertype = 143 AND e1.fieldno = 10  \r\n                                    JOIN PrimeMasterDetails f ON a.compcode = f.compcode AND a.OurGstCode = f.mastercode AND f.mastertype = 143 AND f.fieldno = 30\r\n                                    LEFT JOIN PrimeMasterDetails g ON a.compcode = g.compcode AND a.OurGstCode = g.mastercode AND g.mastertype = 143 AND g.fieldno = 40 \r\n                                    JOIN PrimeMasterDetails h ON a.compcode = h.compcode AND a.PersonCode = h.mastercode AND h.mastertype =6 AND h.fieldno = 10  \r\n                                    JOIN PrimeMasterDetails i ON a.compcode = i.compcode AND a.PersonCode = i.mastercode AND i.mastertype = 6 AND i.fieldno = 360\r\n                                    WHERE a.compcode = @CompCode AND a.owncode = @OwnCode";
                }
                else if (DocumentTypeCode == 18)
                {
                    str1 = " SELECT b.description AS customerName,trim(i.FieldValue) AS CustomerMobile,g.fieldvalue AS OurNAme,e.FieldValue AS OurGstin,f.FieldValue AS OurStateCode, d.FieldValue AS PartyGstin,c.FieldValue AS PartyStateCode,CONCAT(TRIM(a.series),'/',TRIM(a.docno)) AS docno,DATE_FORMAT(DATE_ADD('18001228', INTERVAL a.docdate DAY), '%d/%m/%Y') AS dt,e1.FieldValue AS state,a2.TransactionTypeCode as TxSubType,a1.Amount as AccAmnt\r\n                                  FROM DocumentMainTable a\r\n                                  JOIN AccountsTable a1 ON a.compcode = a1.compcode AND a.owncode = a1.documentowncode AND a1.gstapplicable=1 \r\n                                  JOIN UpdateGSTFormTable a2 ON a1.compcode = a2.compcode AND a1.owncode = a2.accountowncode AND a2.TransactionTypecode IN (1,2,4,8)\r\n                                  JOIN PrimeMasters b  ON a2.compcode = b.compcode AND a2.PartyAccCode = b.mastercode AND b.mastertype = 6 \r\n                                  JOIN SecondaryMasterDetails c  ON a2.compcode = c.compcode  AND a2.PartyGstCode = c.mastercode AND c.mastertype = 145  AND c.FieldNo = 20 \r\n                                  JOIN SecondaryMasterDetails d  ON a2.compcode = d.compcode AND a2.PartyGstCode = d.mastercode AND d.mastertype = 145 AND d.FieldNo = 50 \r\n                                  JOIN PrimeMasterDetails e  ON a2.compcode = e.compcode AND a2.OurGstCode = e.mastercode AND e.mastertype = 143  AND e.fieldno = 20 \r\n                                  JOIN PrimeMasterDetails e1 ON a2.compcode = e1.compcode AND a2.OurGstCode = e1.mastercode AND e1.mastertype = 143 AND e1.fieldno = 10 \r\n                                  JOIN PrimeMasterDetails f  ON a2.compcode = f.compcode AND a2.OurGstCode = f.mastercode  AND f.mastertype = 143  AND f.fieldno = 30 \r\n                                  LEFT JOIN PrimeMasterDetails g   ON a2.compcode = g.compcode AND a2.OurGstCode = g.mastercode AND g.mastertype = 143 AND g.fieldno = 40 \r\n                                  JOIN PrimeMasterDetails i  ON b.compcode = i.compcode AND b.mastercode = i.mastercode AND i.mastertype = 6  AND i.fieldno = 360\r\n                                  WHERE a.compcode = @CompCode  AND a.owncode = @OwnCode";
                }

                // The debug box shows the selected query text with the current document type.
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("account master doctypecode(" + DocumentTypeCode + ") - " + str1);
                }

                MySqlConnection con = new MySqlConnection(connectionString);
                MySqlCommand cmd = new MySqlCommand(str1, con);
                cmd.Parameters.AddWithValue("@CompCode", CompCode);
                cmd.Parameters.AddWithValue("@OwnCode", OwnCode);
                con.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                // Each header row triggers both network lookups, and any failed lookup returns "0"
                // at once. For type 18, a document with several GST form rows keeps the values of
                // the last row read.
                while (dr.Read())
                {
                    var status = 0;
                    // The seller lookup uses the document's own GSTIN from the header query, not
                    // the login GstIn.
                    status = GetSellerDetail(connectionString, dr.GetString("OurGstin"));
                    if (status != 1)
                    {
                        ResponceString = "0";
                        return ResponceString;
                    }
                    // In the queries for types 4, 28 and 39 these columns are constant zeros, so
                    // only type 18 can reach the DBN or CRN branches that test them.
                    int TxSubType = dr.GetInt32("TxSubType");
                    decimal AccAmnt = dr.GetDecimal("AccAmnt");
                    // With type 18 and TxSubType 2, an AccAmnt of -250 gives DBN and 250 gives
                    // CRN. An AccAmnt of 0, or another subtype, falls through to INV.
                    if (DocumentTypeCode == 4 || DocumentTypeCode == 39)
                    {
                        docType = "INV";
                    }
                    else if (DocumentTypeCode == 28)
                    {
                        docType = "CRN";
                    }
                    else if (DocumentTypeCode == 18 && TxSubType == 2 && AccAmnt < 0)
                    {
                        docType = "DBN";
                    }
                    else if (DocumentTypeCode == 18 && TxSubType == 2 && AccAmnt > 0)
                    {
                        docType = "CRN";
                    }
                    else
                    {
                        docType = "INV";
                    }
                    // The document number and the formatted date go into DocDtls as they come from
                    // the query.
                    docNo = dr.GetString("docno");
                    docDate = dr.GetString("dt");
                    fromGstin = SellerGstin;
                    // JavaScriptStringEncode escapes quotes and backslashes so the name can sit
                    // inside a JSON string. The seller fields from the lookup are inserted without
                    // it.
                    fromTrdName = System.Web.HttpUtility.JavaScriptStringEncode(dr.GetString("OurNAme"));
                    fromAddr1 = SellerTrdNm;
                    fromAddr2 = SellerAddr1;
                    fromPlace = SellerLoc;
                    fromPincode = SellerPin;
                    // The State text comes from the document query, while Stcd comes from the
                    // lookup's state code.
                    fromState = dr.GetString("state");
                    fromStateCode = SellerStcd;
                    // The Ph field is included only when the trimmed mobile number is non-empty.
                    // The fragment starts with a comma, so it attaches after Stcd in BuyerDtls.
                    if (dr.GetString("CustomerMobile") != "")
                    {
                        customerMobile = ",\"Ph\":\"" + dr.GetString("CustomerMobile") + "\"";
                    }

                    // The party GSTIN from the document is looked up, and a failure ends the build
                    // with "0".
                    status = GetBuyerDetail(connectionString, dr.GetString("PartyGstin"));
                    if (status != 1)
                    {
                        ResponceString = "0";
                        return ResponceString;
                    }
                    // The legal name from the lookup is replaced with the customer name held on
                    // the document.
                    buyerLegalName = System.Web.HttpUtility.JavaScriptStringEncode(dr.GetString("CustomerName"));
                }
                con.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("GetGenerateIRNJson : 111Database connection exeption ganaretionApi:" + ex);
                ResponceString = "0";
                return ResponceString;
            }
            try
            {
                string itemString = "";
                string itemdata = "";
                // Types 4, 39 and 28 read inventory rows with subtype 1, where amount and assamt
                // are both Amount plus vataddoncharges. Type 18 reads GST form rows, using
                // Taxableamount for rate, amount and taxable value and UQCqty as quantity.
                if (DocumentTypeCode == 4 || DocumentTypeCode == 39 || DocumentTypeCode == 28)
                {
                    itemdata = "SELECT c.description AS ProName,b.rate,(Amount+vataddoncharges) AS amount,(Amount+vataddoncharges)   AS assamt,\r\n                                    f.fieldvalue,d.FieldValue AS HsnCode, e.fieldvalue AS hsndesc,IF(MID(f1.FieldValue, 1, 1) = 'S','Y','N') AS IsService,b.qty1 AS qty,g.FieldValue AS QUCCode, b.hsncode,c.description,b.hsncode,b.cgstamt AS cgst,b.sgstamt AS sgst,b.igstamt AS igst,\r\n                                    b.cgstper + b.sgstper + b.igstper AS GstRate,b.amount + b.addlessamount + b.cgstamt + b.sgstper AS TotitemVal,b.cessamt AS CessAmt,b.cessper AS CessPer,a.netamount  AS NetAmount \r\n                                    FROM  DocumentMainTable a JOIN InventoryTable b ON a.compcode = b.compcode AND a.owncode = b.documentowncode AND b.inventorySubType = 1 \r\n                                    JOIN PrimeMasters c ON b.compcode = c.compcode AND b.itemcode = c.mastercode AND c.mastertype = 5 JOIN PrimeMasterDetails d  ON b.compcode = d.compcode  AND b.hsncode = d.mastercode AND d.mastertype = 144 AND d.FieldNo = 20 \r\n                                    JOIN PrimeMasterDetails e ON b.compcode = e.compcode AND b.hsncode = e.mastercode AND e.mastertype = 144 AND e.FieldNo = 10 \r\n                                    JOIN PrimeMasterDetails f ON b.compcode = f.compcode AND b.itemcode = f.mastercode AND f.mastertype = 5 AND f.FieldNo = 1060\r\n                                    JOIN PrimeMasterDetails f1 ON b.compcode = f1.compcode AND b.hsncode = f1.mastercode AND f1.mastertype = 144 AND f1.FieldNo = 120 \r\n                                    JOIN SecondaryMasterDetails g ON f.compcode = g.compcode AND f.FieldValue = g.mastercode AND g.mastertype = 149 AND g.FieldNo = 20 \r\n                                    WHERE a.compcode = @CompCode AND a.owncode = @OwnCode ";
                }
                else if (DocumentTypeCode == 18)
                {
                    // For type 18, ProName and hsndesc both come from the HSN master description,
                    // and TotitemVal and NetAmount both take the row's TotalAmount.
                    itemdata = "SELECT  p1.fieldvalue AS ProName, b.Taxableamount AS Rate, b.Taxableamount AS amount,b.Taxableamount AS assamt,b.UQCCode,p3.FieldValue AS HsnCode,p1.fieldvalue AS hsndesc,\r\n                                 ( CASE WHEN SUBSTRING(p2.FieldValue, 1, 1) = 'S'  THEN 'Y'  ELSE 'N'  END ) AS IsService,b.UQCqty AS qty,s1.FieldValue AS QUCCode,b.HsnCode,\r\n                                 p1.fieldvalue AS description,b.hsncode,b.cgstamount AS cgst,b.sgstamount AS sgst,b.igstamount AS igst, b.cgstper + b.sgstper + b.igstper AS GstRate, b.TotalAmount AS TotitemVal,\r\n                                 b.cessamount AS CessAmt,b.cessper AS CessPer,b.TotalAmount AS NetAmount \r\n                                 FROM DocumentMainTable a \r\n                                 JOIN AccountsTable acc ON acc.compcode = a.compcode AND acc.documentowncode = a.owncode AND acc.GSTApplicable = 1 \r\n                                 JOIN UpdateGSTFormTable b  ON b.compcode = a.compcode AND b.accountowncode = acc.owncode \r\n                                 JOIN PrimeMasterDetails p1  ON p1.compcode = a.compcode AND p1.mastertype = 144  AND p1.mastercode = b.HSNCode  AND p1.fieldno = 10 \r\n                                 JOIN PrimeMasterDetails p2  ON p2.compcode = a.compcode  AND p2.mastertype = 144 AND p2.mastercode = b.HSNCode AND p2.fieldno = 120 \r\n                                 JOIN PrimeMasterDetails p3  ON p3.compcode = a.compcode AND p3.mastertype = 144 AND p3.mastercode = b.HSNCode AND p3.fieldno = 20 \r\n                                 JOIN SecondaryMasterDetails s1  ON s1.compcode = a.compcode  AND s1.mastertype = 149  AND s1.mastercode = b.UQCCode  AND s1.Fieldno = 20 \r\n                                 WHERE a.compcode = @CompCode AND a.owncode = @OwnCode ";
                }

                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("Item details - doctypecode(" + DocumentTypeCode + ") - " + itemdata);
                }

                MySqlConnection Itemconn = new MySqlConnection(connectionString);
                MySqlCommand Itemcmd = new MySqlCommand(itemdata, Itemconn);
                Itemcmd.Parameters.AddWithValue("@CompCode", CompCode);
                Itemcmd.Parameters.AddWithValue("@OwnCode", OwnCode);
                Itemconn.Open();
                MySqlDataReader Itemdr = Itemcmd.ExecuteReader();
                // An empty item result leaves ItemList empty and every total at 0.00.
                while (Itemdr.Read())
                {
                    // Lines are numbered from 1 in read order, and that number is sent as a string
                    // in SlNo.
                    itemcount++;
                    productDesc = System.Web.HttpUtility.JavaScriptStringEncode(Itemdr.GetString("ProName"));
                    isService = Itemdr.GetString("IsService");
                    hsnCode = Itemdr.GetString("HsnCode");
                    // "{0:0.00}" rounds to two decimals: 12.5 becomes "12.50" and 3.456 becomes
                    // "3.46".
                    quantity = String.Format("{0:0.00}", Itemdr.GetDecimal("qty"));
                    ratePrice = String.Format("{0:0.00}", Itemdr.GetDecimal("rate"));
                    amount = String.Format("{0:0.00}", Itemdr.GetDecimal("amount"));
                    taxableAmount = String.Format("{0:0.00}", Itemdr.GetDecimal("assamt"));
                    RateAmount = String.Format("{0:0.00}", Itemdr.GetDecimal("GstRate"));
                    sgst = String.Format("{0:0.00}", Itemdr.GetDecimal("sgst"));
                    igst = String.Format("{0:0.00}", Itemdr.GetDecimal("igst"));
                    cgst = String.Format("{0:0.00}", Itemdr.GetDecimal("cgst"));
                    cess = String.Format("{0:0.00}", Itemdr.GetDecimal("CessAmt"));
                    // CessAmt holds the line's cess rate for CesRt here, and it is reused below
                    // for the cess total.
                    CessAmt = String.Format("{0:0.00}", Itemdr.GetDecimal("CessPer"));
                    // The line total is the taxable value plus all taxes. A taxable value of 500
                    // with CGST 45, SGST 45, IGST 0 and cess 0 gives "590.00". The TotitemVal
                    // column from the query is not used for it.
                    TotalAmount2 = String.Format("{0:0.00}", (Itemdr.GetDecimal("assamt") + Itemdr.GetDecimal("sgst") + Itemdr.GetDecimal("cgst") + Itemdr.GetDecimal("igst") + Itemdr.GetDecimal("CessAmt")));
                    UniUnit = Itemdr.GetString("QUCCode");

                    // The first item is written without a leading comma and every later one with
                    // it, so the joined text forms valid array content.
                    if (itemcount == 1)
                    {
                        itemString = "{\"SlNo\":\"" + itemcount + "\",\"PrdDesc\":\"" + productDesc + "\",\"IsServc\":\"" + isService + "\",\"HsnCd\":\"" + hsnCode
                            + "\",\"Qty\":" + quantity + ",\"UnitPrice\":" + ratePrice + ",\"TotAmt\":" + amount + ",\"AssAmt\":" + taxableAmount + ",\"GstRt\":" + RateAmount + ",\"SgstAmt\":" + sgst + ",\"IgstAmt\":" + igst + ",\"CgstAmt\":" + cgst + ",\"CesRt\":" + CessAmt + ",\"CesAmt\":" + cess + ",\"TotItemVal\":" + TotalAmount2 + ",\"Unit\":\"" + UniUnit + "\"}";
                    }
                    else
                    {
                        itemString = itemString + ",{\"SlNo\":\"" + itemcount + "\",\"PrdDesc\":\"" + productDesc + "\",\"IsServc\":\"" + isService + "\",\"HsnCd\":\"" + hsnCode
                            + "\",\"Qty\":" + quantity + ",\"UnitPrice\":" + ratePrice + ",\"TotAmt\":" + amount + ",\"AssAmt\":" + taxableAmount + ",\"GstRt\":" + RateAmount + ",\"SgstAmt\":" + sgst + ",\"IgstAmt\":" + igst + ",\"CgstAmt\":" + cgst + ",\"CesRt\":" + CessAmt + ",\"CesAmt\":" + cess + ",\"TotItemVal\":" + TotalAmount2 + ",\"Unit\":\"" + UniUnit + "\"}";
                    }
                    // The running totals use the unrounded decimals, so ValDtls can differ by a
                    // cent from the sum of the rounded item fields.
                    totalTaxableAmount = totalTaxableAmount + Itemdr.GetDecimal("assamt");
                    totalCgst = totalCgst + Itemdr.GetDecimal("cgst");
                    totalSgst = totalSgst + Itemdr.GetDecimal("sgst");
                    totalIgst = totalIgst + Itemdr.GetDecimal("igst");
                    totalCess = totalCess + Itemdr.GetDecimal("CessAmt");
                    // A GST form (18) holds one total per line; other documents repeat their net amount on each.
                    TotalInvoiceValue = DocumentTypeCode == 18 ? TotalInvoiceValue + Itemdr.GetDecimal("NetAmount") : Itemdr.GetDecimal("NetAmount");
                }
                Itemconn.Close();
                CgstAmount = String.Format("{0:0.00}", totalCgst);
                SgstAmount = String.Format("{0:0.00}", totalSgst);
                IgstAmount = String.Format("{0:0.00}", totalIgst);
                CessAmt = String.Format("{0:0.00}", totalCess);
                // This is the value the document should total from its items alone, taxable value
                // plus every tax.
                decimal TotalAmount1 = totalTaxableAmount + totalCgst + totalIgst + totalSgst + totalCess;
                string TotalInvoiceValue1 = String.Format("{0:0.00}", TotalInvoiceValue);
                // Any gap against the document's net amount is sent as Discount or OthChrg. Items
                // totalling 1180 against a net amount of 1200 give OthChrg 20.00, while a net
                // amount of 1175 gives Discount 5.00. An exact match sends both as 0.00.
                decimal Differnce = TotalInvoiceValue - TotalAmount1;
                string Discount = String.Format("{0:0.00}", 0);
                string OthChrg = String.Format("{0:0.00}", 0);
                // A negative difference means the document total is lower than the items, so the
                // gap becomes Discount.
                if (Differnce < 0)
                {
                    Discount = String.Format("{0:0.00}", TotalAmount1 - TotalInvoiceValue);
                }
                else
                {
                    OthChrg = String.Format("{0:0.00}", TotalInvoiceValue - TotalAmount1);
                }
                totalTaxableAmount2 = String.Format("{0:0.00}", totalTaxableAmount);


                // Version, the GST tax scheme and B2B supply type are fixed. Seller LglNm is the
                // name from the document query, TrdNm is the looked-up trade name and Addr1 is the
                // joined address. Buyer Pos and Stcd both take the state code, Addr1 and Loc both
                // take the location, and State is empty. Numeric fields are unquoted.
                RawJsonstr = "{\"Version\":\"1.1\",\"Irn\":\"\",\"TranDtls\":{\"TaxSch\":\"GST\",\"SupTyp\":\"B2B\"},\"DocDtls\":{\"Typ\":\"" + docType + "\",\"No\":\"" + docNo + "\",\"Dt\":\"" + docDate + "\"},\"SellerDtls\":{\"Gstin\":\"" + fromGstin + "\",\"LglNm\":\"" + fromTrdName + "\",\"TrdNm\":\"" + fromAddr1 + "\",\"Addr1\":\"" + fromAddr2 + "\",\"Loc\":\"" + fromPlace + "\",\"Pin\":" + fromPincode + ",\"State\":\"" + fromState + "\",\"Stcd\":\"" + fromStateCode + "\"},\"BuyerDtls\":{\"Gstin\":\"" + buyerGstin + "\",\"LglNm\":\"" + buyerLegalName + "\",\"Pos\":\"" + buyerStateCode + "\",\"Addr1\":\"" + buyerAddrLoc + "\",\"Loc\":\"" + buyerAddrLoc + "\",\"Pin\":" + buyerAddrPncd + ",\"State\":\"\",\"Stcd\":\"" + buyerStateCode + "\"" + customerMobile + "},\"ItemList\":[" + itemString + "],\"ValDtls\":{\"AssVal\":" + totalTaxableAmount2 + ",\"CgstVal\":" + CgstAmount + ",\"SgstVal\":" + SgstAmount + ",\"IgstVal\":" + IgstAmount + ",\"CesVal\":" + CessAmt + ",\"Discount\": " + Discount + ",\"OthChrg\":" + OthChrg + ",\"TotInvVal\":" + TotalInvoiceValue1 + "}}";

                // The plain JSON is logged before encryption, under CompCode.
                StoreApiHistory store = new StoreApiHistory();
                store.storeApiRequest(CompCode, connectionString, RawJsonstr, "", "", "", "Generate Request");

                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("e-Invoice Debug Json : " + RawJsonstr);
                }

                // The plain JSON is encrypted with AES under the session key, and the wrapper
                // carries the GSTIN, the ciphered user name and the token in clear fields next to
                // it.
                string data = EncryptBySymmetricKey(RawJsonstr, DecrypSEK);
                string CipUserName = SimpleCipherUtility2.cipher2(UserName);
                string Cippass = SimpleCipherUtility2.cipher2(pass);

                // This wrapper, not RawJsonstr, is the body posted by GenerateInsightIRNAPI.
                ResponceString = "{\"gstin\":\"" + GstIn + "\",\"userName\":\"" + CipUserName + "\",\"authToken\":\"" + AuthToken + "\",\"data\":\"" + data + "\"}";
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GetGenerateIRNJson: Exception Get bill json :" + ex);
                ResponceString = "0";
                return ResponceString;
            }
            return ResponceString;
        }

        /// <summary>
        /// Builds the encrypted cancel wrapper for the IRN of the document's generate row. It
        /// returns an empty string when an exception occurs, and an empty IRN is used when no
        /// generate row exists.
        /// </summary>
        public static string GetCancelIRNJson(string connectionString, long Owncode)
        {
            string Irn = "";
            string Bseck = "";
            string CancelIrnjson = "";
            try
            {
                // invoiceaction=1 restricts the lookup to generate rows, so cancel rows written
                // earlier are not picked up.
                string str = "SELECT IRN,USEDDECRYPTEDSEK FROM EInvoiceTable WHERE compcode = @CompCode AND invoiceaction=1 and documentowncode=@OwnCode;";
                string str1 = " Select ApiKey2 FROM APISettings WHERE  CompCode = @CompCode And owncode=51;";
                MySqlConnection conn = new MySqlConnection(connectionString);
                MySqlCommand cmd = new MySqlCommand(str, conn);
                cmd.Parameters.AddWithValue("@CompCode", CompCode);
                cmd.Parameters.AddWithValue("@OwnCode", Owncode);
                conn.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                // When several generate rows exist, the IRN of the last row read is used.
                while (dr.Read())
                {
                    Irn = dr.GetString("IRN");
                }
                conn.Close();

                MySqlConnection conn1 = new MySqlConnection(connectionString);
                MySqlCommand cmd1 = new MySqlCommand(str1, conn1);
                cmd1.Parameters.AddWithValue("@CompCode", CompCode);
                conn1.Open();
                MySqlDataReader dr1 = cmd1.ExecuteReader();
                while (dr1.Read())
                {
                    Bseck = dr1.GetString("ApiKey2");
                }
                conn1.Close();

                // The reason code "1" and the remark "Wrong entry" are the same for every cancel.
                RawCancelJsonstr = "{\"Irn\":\"" + Irn + "\",\"CnlRsn\":\"1\",\"CnlRem\":\"Wrong entry\"}";
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("cancel Json string : " + RawCancelJsonstr);
                }
                // The body is encrypted with ApiKey2 read just above, which is the same key source
                // the cancel response is later decrypted with.
                String data = EncryptBySymmetricKey(RawCancelJsonstr, Bseck);
                string CipUserName1 = SimpleCipherUtility2.cipher2(UserName);
                string Cippass1 = SimpleCipherUtility2.cipher2(pass);

                CancelIrnjson = "{\"gstin\":\"" + GstIn + "\",\"userName\":\"" + CipUserName1 + "\",\"authToken\":\"" + AuthToken + "\",\"data\":\"" + data + "\"}";

            }
            catch (Exception ex)
            {
                MessageBox.Show("GetGenerateIRNJson: Exception set cancel json  :" + ex);

            }
            return CancelIrnjson;
        }
        /// <summary>
        /// Builds an encrypted e-way bill body for the given IRN under ApiKey2 and returns it as
        /// {"Data": ciphertext}, or an empty string on an exception. The first query reads rows
        /// whose values are not kept.
        /// </summary>
        public static string GetEwaybillIRNJson(string connectionString, long Owncode, string IRN)
        {
            string Bseck = "";
            string EwaybillJson = "";

            try
            {
                // This lookup has no invoiceaction filter, so it reads generate and cancel rows
                // alike.
                string str = "SELECT IRN,USEDDECRYPTEDSEK FROM EInvoiceTable WHERE compcode=@CompCode AND documentowncode=@OwnCode;";
                string str1 = " Select ApiKey2 FROM APISettings WHERE CompCode = @CompCode And owncode=51;";


                MySqlConnection conn = new MySqlConnection(connectionString);
                MySqlCommand cmd = new MySqlCommand(str, conn);
                cmd.Parameters.AddWithValue("@CompCode", CompCode);
                cmd.Parameters.AddWithValue("@OwnCode", Owncode);
                conn.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    var virrn = dr.GetString("IRN");
                }
                conn.Close();

                MySqlConnection conn1 = new MySqlConnection(connectionString);
                MySqlCommand cmd1 = new MySqlCommand(str1, conn1);
                cmd1.Parameters.AddWithValue("@CompCode", CompCode);
                conn1.Open();
                MySqlDataReader dr1 = cmd1.ExecuteReader();
                while (dr1.Read())
                {
                    Bseck = dr1.GetString("ApiKey2");
                }
                conn1.Close();

                // Only the IRN varies; the distance, transport and vehicle fields are fixed in the
                // string. The text goes into RawCancelJsonstr, the same field the cancel path
                // stores, but GetCancelIRNJson rebuilds that field before every cancel.
                RawCancelJsonstr = "{\"Irn\":\"" + IRN + "\",\"Distance\": 0,\"TransMode\": \"1\",\"TransId\": \"12ABCDE1234F1Z5\",\"TransName\": \"trans name\",\"TrnDocDt\": \"05/08/2020\",\"TrnDocNo\": \"TRAN/DOC/11\",\"VehNo\": \"KA12ER1234\",\"VehType\": \"R\"}";
                string base64 = EncryptBySymmetricKey(RawCancelJsonstr, Bseck);

                // The wrapper has the same form as the body EwayBillAPI posts.
                EwaybillJson = "{\"Data\":\"" + base64 + "\"}";

            }
            catch (Exception ex)
            {
                MessageBox.Show("GetGenerateIRNJson : Exception set cancel json  :" + ex);

            }
            return EwaybillJson;
        }
        /// <summary>
        /// Loads the document type and the login values from master details keyed by the document's
        /// own GST code. Because the joins are inner joins, a single missing field returns no row,
        /// and all static values then keep their previous contents.
        /// </summary>
        public static void getOurInfo(string connectionString, long owncode)
        {
            try
            {
                // Each field number of mastertype 143 supplies one value: client id, user name,
                // password, SEK, client secret, state and GSTIN. The SEK column is read but not
                // assigned.
                string str = " SELECT a.documenttypecode AS DocTypeCode,e.fieldvalue AS ClientId,f.FieldValue AS UserName,g.FieldValue AS Pass,h.FieldValue AS SEK,i.fieldvalue AS Client_Secret,j.fieldvalue AS State,k.fieldvalue AS GstIn  \r\n                                   FROM DocumentMainTable a JOIN PrimeMasterDetails e ON a.compcode = e.compcode AND a.OurGstCode = e.mastercode AND e.mastertype = 143 AND e.fieldno = 50 \r\n                                   JOIN PrimeMasterDetails f ON a.compcode = f.compcode AND a.OurGstCode = f.mastercode AND f.mastertype = 143 AND f.fieldno = 60\r\n                                   JOIN PrimeMasterDetails g ON a.compcode = g.compcode AND a.OurGstCode = g.mastercode AND g.mastertype = 143 AND g.fieldno = 70 \r\n                                   JOIN PrimeMasterDetails h ON a.compcode = h.compcode AND a.OurGstCode = h.mastercode AND h.mastertype = 143 AND h.fieldno = 80\r\n                                   JOIN PrimeMasterDetails i ON a.compcode = i.compcode AND a.OurGstCode = i.mastercode AND i.mastertype = 143 AND i.fieldno = 90\r\n                                   JOIN PrimeMasterDetails j ON a.compcode = j.compcode AND a.OurGstCode = j.mastercode AND j.mastertype = 143 AND j.fieldno = 10   \r\n                                   JOIN PrimeMasterDetails k ON a.compcode = k.compcode AND a.OurGstCode = k.mastercode AND k.mastertype = 143 AND k.fieldno = 20\r\n                                   WHERE a.compcode = @CompCode AND a.owncode = @OwnCode;";
                if (isDebugModeEnableForOwrInfo == "Y")
                {
                    MessageBox.Show("Str:" + str);
                }
                MySqlConnection conn = new MySqlConnection(connectionString);
                conn.Open();
                MySqlCommand cmd = new MySqlCommand(str, conn);
                cmd.Parameters.AddWithValue("@CompCode", CompCode);
                cmd.Parameters.AddWithValue("@OwnCode", owncode);
                MySqlDataReader dr = cmd.ExecuteReader();
                // Only one document matches compcode plus owncode, and if more rows came back, the
                // last row would win.
                while (dr.Read())
                {
                    ClientID = dr.GetString("ClientId");
                    UserName = dr.GetString("UserName");
                    pass = dr.GetString("Pass");
                    Client_Secret = dr.GetString("Client_Secret");
                    GstIn = dr.GetString("GstIn");
                    State = dr.GetString("State");
                    DocumentTypeCode = dr.GetInt32("DocTypeCode");
                }
                conn.Close();

            }
            catch (Exception ex)
            {
                MessageBox.Show("getOurInfo : Database connection error :" + ex);
            }
        }

        /// <summary>
        /// Loads the URLs, header values and token expiry from the owncode 51 row of APISettings
        /// for the current CompCode. Errors are swallowed silently, leaving the previous values in
        /// place.
        /// </summary>
        public static void getApiSetiingDetail(string connectionString)
        {
            try
            {
                // HeaderKey1 to HeaderKey4 hold the paths for login, generate, cancel and GSTIN
                // lookup, and HeaderKey5 to HeaderKey7 hold header values.
                string str = "SELECT EndPoint,ApiKey4,TokenExpiryDate,HeaderKey1,HeaderKey2,HeaderKey3,HeaderKey4,HeaderKey5,HeaderKey6,HeaderKey7 FROM APISettings WHERE CompCode = @CompCode And owncode=51;";
                if (isDebugModeEnableForOwrInfo == "Y")
                {
                    MessageBox.Show("ApiSettings :" + str);
                }
                MySqlConnection conn = new MySqlConnection(connectionString);
                MySqlCommand cmd = new MySqlCommand(str, conn);
                cmd.Parameters.AddWithValue("@CompCode", CompCode);
                conn.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Every column is read with GetString, so a NULL in any of them throws and the
                    // remaining fields keep their earlier values.
                    EndPoint = dr.GetString("EndPoint");
                    Authurl = dr.GetString("HeaderKey1");
                    InvoiceUrl = dr.GetString("HeaderKey2");
                    InCancelUrl = dr.GetString("HeaderKey3");
                    GstInfoUrl = dr.GetString("HeaderKey4");
                    TokenExpiryDate = dr.GetString("TokenExpiryDate");
                    PublicKey = dr.GetString("ApiKey4");

                    SellatoAuthorization = dr.GetString("HeaderKey5");
                    Xkey = dr.GetString("HeaderKey6");
                    sProgramKey = dr.GetString("HeaderKey7");
                }
                conn.Close();
            }
            catch (Exception Ex) { }
        }

        /// <summary>
        /// Encodes qrData as a QR code and saves it to fname as a JPEG.
        /// </summary>
        public static string GenerateQrCodeInsight(string qrData, string fname)
        {
            GetDebugStatus();
            if (isDebugModeEnable == "Y")
            {
                System.Windows.Forms.MessageBox.Show("Qr Code Data :\n " + qrData);
            }
            try
            {
                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                // ECC level Q lets the code survive some damage to the printed image.
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(qrData, QRCodeGenerator.ECCLevel.Q);
                QRCode qrCode = new QRCode(qrCodeData);
                // 20 is the number of pixels per QR module, so a 33-module code becomes a
                // 660-pixel square.
                System.Drawing.Bitmap bitmap = qrCode.GetGraphic(20);
                bitmap.Save(fname, ImageFormat.Jpeg);
            }
            catch (Exception ex)
            {
                MessageBox.Show("GenerateQrCodeInsight : GenerateQrCode exception:" + ex);
            }
            // "0" is returned whether or not the image was saved; a failure shows only a message
            // box.
            return "0";
        }

        /// <summary>
        /// RSA-encrypts the app key bytes with a public key given as base64 DER, which
        /// BouncyCastle's PublicKeyFactory parses. The modulus and exponent are copied into
        /// RSAParameters for RSACryptoServiceProvider. It returns the ciphertext as base64, or
        /// "Error" on any failure.
        /// </summary>
        public static string Encrypt(byte[] appKey, string publicKey)
        {
            try
            {
                //creating RSAParameters using existing public key and assigning back
                var rsaKeyInfo = (Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)Org.BouncyCastle.Security.PublicKeyFactory.CreateKey(System.Convert.FromBase64String(publicKey));
                // ToByteArrayUnsigned drops the sign byte that BigInteger would add, which
                // RSAParameters does not accept.
                var rsaParameters = new System.Security.Cryptography.RSAParameters { Modulus = rsaKeyInfo.Modulus.ToByteArrayUnsigned(), Exponent = rsaKeyInfo.Exponent.ToByteArrayUnsigned() };
                var csp = new System.Security.Cryptography.RSACryptoServiceProvider();
                csp.ImportParameters(rsaParameters);

                var bytesToEncrypt = appKey;

                //encrypting the byte array of encryptionKey using public key
                return System.Convert.ToBase64String(csp.Encrypt(bytesToEncrypt, false));
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Encrypt: EncryptAppKeyExce::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// The same RSA steps as Encrypt, applied to the UTF-8 bytes of a password string.
        /// </summary>
        public static string EncryptAsymmetric(string password, string Publickey)
        {
            try
            {
                //creating RSAParameters using existing public key and assigning back
                var rsaKeyInfo = (Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)Org.BouncyCastle.Security.PublicKeyFactory.CreateKey(System.Convert.FromBase64String(Publickey));
                var rsaParameters = new System.Security.Cryptography.RSAParameters { Modulus = rsaKeyInfo.Modulus.ToByteArrayUnsigned(), Exponent = rsaKeyInfo.Exponent.ToByteArrayUnsigned() };
                var csp = new System.Security.Cryptography.RSACryptoServiceProvider();
                csp.ImportParameters(rsaParameters);

                // Passing false to Encrypt selects PKCS#1 v1.5 padding instead of OAEP.
                var bytesToEncrypt = System.Text.Encoding.UTF8.GetBytes(password);

                //encrypting the byte array of the password using public key
                return System.Convert.ToBase64String(csp.Encrypt(bytesToEncrypt, false));
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("EncryptAsymmetric : EncryptPass::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// Returns a new random key from Aes.Create at its default size. Any exception is rethrown
        /// to the caller.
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
        /// Decrypts the base64 encrypted session key with the raw app key using AES-ECB with PKCS7
        /// padding. It returns base64 of the plaintext bytes, which is the form stored in ApiKey2
        /// and later base64-decoded by the JSON helpers, or "Error" on failure.
        /// </summary>
        public static string DecryptBySymmetricKey(string encryptedSek, byte[] appkey)
        {
            try
            {
                var encryptedData = Convert.FromBase64String(encryptedSek);

                var resultForChek = appkey;

                Aes aesAlg = Aes.Create();
                // Assigning Key afterwards resets KeySize to the key's own length, so the key must
                // be 16, 24 or 32 bytes; any other length throws and yields "Error".
                aesAlg.KeySize = 256;
                aesAlg.BlockSize = 128;
                aesAlg.Key = resultForChek;
                // ECB uses no IV, so only the key has to match on both sides.
                aesAlg.Mode = CipherMode.ECB;
                aesAlg.Padding = PaddingMode.PKCS7;

                ICryptoTransform encryptor = aesAlg.CreateDecryptor();

                var DecrypSek = encryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
                aesAlg.Clear();

                // The base64 output keeps the raw key bytes intact for storage as text.
                return Convert.ToBase64String(DecrypSek);
            }
            catch (Exception ex)
            {
                MessageBox.Show("DecryptBySymmetricKey : DeryptSekExce::" + ex);
                return "Error";
            }
        }




        /// <summary>
        /// Decrypts base64 ciphertext with a base64 session key using AES-ECB and PKCS7, and
        /// returns the plaintext as a UTF-8 string. It returns "Error" when the key, the ciphertext
        /// or the padding is invalid.
        /// </summary>
        public static string DecryptBySymmetricKeyjson(string encryptjson, string Sek)
        {
            try
            {
                byte[] encryptedData = Convert.FromBase64String(encryptjson);
                byte[] appSek = Convert.FromBase64String(Sek);

                Aes aesAlg = Aes.Create();
                aesAlg.KeySize = 256;
                aesAlg.BlockSize = 128;
                aesAlg.Key = appSek;
                aesAlg.Mode = CipherMode.ECB;
                aesAlg.Padding = PaddingMode.PKCS7;

                ICryptoTransform encryptor = aesAlg.CreateDecryptor();

                var resultjson = encryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
                aesAlg.Clear();
                // The base64 round trip gives back the same bytes, which are then read as UTF-8.
                string base64jsondecode = Convert.ToBase64String(resultjson);

                return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(base64jsondecode));
            }
            catch (Exception ex)
            {
                MessageBox.Show("DecryptBySymmetricKeyjson : DecryptJsonExce::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes of json with the base64 session key using AES-ECB and PKCS7,
        /// and returns base64 ciphertext or "Error".
        /// </summary>
        public static string EncryptBySymmetricKey(string json, string sek)
        {
            try
            {
                // The base64 encode and decode leave the UTF-8 bytes unchanged.
                byte[] bytesToEncrypt = Convert.FromBase64String(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json)));
                byte[] sekDetails = Convert.FromBase64String(sek);

                Aes aesAlg = Aes.Create();
                aesAlg.KeySize = 256;
                aesAlg.BlockSize = 128;
                aesAlg.Key = sekDetails;
                aesAlg.Mode = CipherMode.ECB;
                aesAlg.Padding = PaddingMode.PKCS7;

                ICryptoTransform encryptor = aesAlg.CreateEncryptor();

                var result = encryptor.TransformFinalBlock(bytesToEncrypt, 0, bytesToEncrypt.Length);
                aesAlg.Clear();
                return Convert.ToBase64String(result);
            }
            catch (Exception ex)
            {
                MessageBox.Show("EncryptBySymmetricKey : DecryptJsonExce::" + ex);
                return "Error";
            }
        }
        /// <summary>
        /// Performs the same steps as EncryptBySymmetricKey; only the text of the error message
        /// differs.
        /// </summary>
        public static string EncryptBySymmetricKeyCanceljson(string json, string sek)
        {
            try
            {
                byte[] bytesToEncrypt = Convert.FromBase64String(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json)));
                byte[] sekDetails = Convert.FromBase64String(sek);

                Aes aesAlg = Aes.Create();
                aesAlg.KeySize = 256;
                aesAlg.BlockSize = 128;
                aesAlg.Key = sekDetails;
                aesAlg.Mode = CipherMode.ECB;
                aesAlg.Padding = PaddingMode.PKCS7;

                ICryptoTransform encryptor = aesAlg.CreateEncryptor();

                var result = encryptor.TransformFinalBlock(bytesToEncrypt, 0, bytesToEncrypt.Length);
                aesAlg.Clear();
                return Convert.ToBase64String(result);
            }
            catch (Exception ex)
            {
                MessageBox.Show("EncryptBySymmetricKeyCanceljson : DecryptCancelIRNJsonExce::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// Turns a dot-separated signed token into its header JSON followed directly by its payload
        /// JSON, both indented by JObject.ToString. It returns "Error" if the token has fewer than
        /// three parts or any part fails to decode or parse.
        /// </summary>
        public static string Decode(string token)
        {
            // Split the Token into 3 parts by dots (Header, Payload, Signature)
            try
            {
                // A token without two dots makes parts[1] or parts[2] throw, which the catch turns
                // into "Error".
                string[] parts = token.Split('.');
                string header = parts[0];
                string payload = parts[1];
                string signature = parts[2];
                byte[] headerBytes = Base64UrlDecode(header);
                byte[] payloadBytes = Base64UrlDecode(payload);
                // The signature is decoded as well, so a malformed third part also results in
                // "Error".
                byte[] signatureBytes = Base64UrlDecode(signature);
                Newtonsoft.Json.Linq.JObject headerJson = Newtonsoft.Json.Linq.JObject.Parse(System.Text.Encoding.UTF8.GetString(headerBytes));
                Newtonsoft.Json.Linq.JObject payloadJson = Newtonsoft.Json.Linq.JObject.Parse(System.Text.Encoding.UTF8.GetString(payloadBytes));
                // The two JSON texts are joined with nothing in between.
                return headerJson.ToString() + payloadJson.ToString();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Decode : DeCodeExce::" + ex);
                return "Error";
            }
        }

        /// <summary>
        /// Converts base64url text to bytes. "-" and "_" are mapped back and "=" padding is
        /// restored before the standard decoder runs.
        /// </summary>
        private static byte[] Base64UrlDecode(string arg)
        {
            string s = arg; // Standard base64url decoding  
            s = s.Replace('-', '+'); // 62nd char of encoding  
            s = s.Replace('_', '/'); // 63rd char of encoding  
            // Examples: "abcdefg" has length 7 and remainder 3, so one "=" is added; "abcdef" has
            // remainder 2 and gets "=="; a remainder of 1 cannot come from valid base64 and
            // throws.
            switch (s.Length % 4) // Pad with trailing '='s  
            {
                case 0: break; // No pad chars in this case  
                case 2: s += "=="; break; // Two pad chars  
                case 3: s += "="; break; // One pad char  
                default:
                    throw new System.Exception("Illegal base64url string!");
            }
            return Convert.FromBase64String(s); // Standard base64 decoder
        }
    }
}
