/*
 * Registers sales documents for e-invoicing over an HTTP API and stores the results in MySQL.
 * Credentials, endpoints and keys are loaded into static fields by getOurInfo and
 * getApiSetiingDetail. The auth token is refreshed when it is within ten minutes of expiry. The
 * invoice JSON is built from document and inventory tables, AES-encrypted with the session key and
 * posted; the reply is decrypted and the IRN is written back to EInvoiceTable. Cancellation,
 * lookup by document number and GSTIN queries follow the same load, encrypt, post, decrypt and
 * store sequence, so the loaders must run before any request builder reads the statics.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Configuration;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Globalization;
using System.Web.Script.Serialization;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Parameters;
using System.Drawing;
using QRCoder;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RestSharp;
using System.Drawing.Imaging;
using RGiesecke.DllExport;


namespace DorteNex
{
    /// <summary>
    /// Holds only static entry points plus nested types that mirror the JSON replies;
    /// JavaScriptSerializer fills those types by matching reply field names to their property
    /// names.
    /// </summary>
    public class SellatoIRNApi
    {
        /// <summary>
        /// Raw key bytes decoded from the AppKey field of the authentication reply;
        /// AuthenticationAPI uses them as the AES key that unwraps the encrypted session key.
        /// </summary>
        private static byte[] AppKey;
        /// <summary>
        /// ClientID, Client_Secret, UserName, pass and GstIn are filled by getOurInfo from the
        /// document's GST registration master, or set directly by BuyerGSTINDetails, and they keep
        /// their values until the next such call overwrites them.
        /// </summary>
        private static string ClientID = "";
        private static string Client_Secret = "";
        /// <summary>
        /// Built in getOurInfo as Add1, a space, then Add2; GetGenerateIRNJson sends it as the
        /// seller address only when the company description turns on local-address handling.
        /// </summary>
        private static string CompAddress = "";
        private static string UserName = "";
        private static string pass = "";
        /// <summary>
        /// Token that goes into request bodies and e-way headers. Each entry point re-reads it from
        /// APISettings.ApiKey3 just before use, so a token refreshed by AuthenticationAPI takes
        /// effect only through that re-read.
        /// </summary>
        private static string AuthToken = "";
        private static string State = "";
        private static string GstIn = "";
        private static string PublicKey = "";
        /// <summary>
        /// InvoiceUrl, InCancelUrl and GstInfoUrl are relative paths appended to EndPoint;
        /// getApiSetiingDetail maps them from the HeaderKey2 to HeaderKey4 columns.
        /// </summary>
        private static string InvoiceUrl = "";
        private static string InCancelUrl = "";
        private static string GstInfoUrl = "";
        private static string GetIrnDetailsByDocNoUrl = "";  //ADD for Get IRN by docNO,docType,docDate,docNo & AuthToken in Body.
        /// <summary>
        /// Sent as the Authorization header on every POST to EndPoint, next to Xkey as the X-key
        /// header; both are loaded from HeaderKey5 and HeaderKey6.
        /// </summary>
        private static string SellatoAuthorization = "";
        private static string Xkey = "";
        private static string sProgramKey = "";
        private static string EndPoint = "";
        private static string Authurl = "";
        /// <summary>
        /// Expiry text from APISettings, parsed with the invariant culture at each expiry check;
        /// text that will not parse raises an exception at that check.
        /// </summary>
        private static string TokenExpiryDate = "";
        /// <summary>
        /// Base64 text of the decrypted session key, as stored in APISettings.ApiKey2; it is the
        /// AES key both for encrypting request payloads and for decrypting the Data field of
        /// replies.
        /// </summary>
        private static string DecrypSEK = "";
        /// <summary>
        /// Plain invoice JSON left by GetGenerateIRNJson, so that GenerateSellatoIRNAPI can store
        /// it in USEDREQUESTSTRING and in the history log after the encrypted envelope has been
        /// sent.
        /// </summary>
        private static string RawJsonstr = "";
        /// <summary>
        /// Plain payload from the most recent GetCancelIRNJson or GetEwaybillIRNJson call; both
        /// builders write it, so it holds whichever of them ran last.
        /// </summary>
        private static string RawCancelJsonstr = "";
        /// <summary>
        /// Set by getOurInfo from DocumentMainTable. It selects the party and item queries in
        /// GetGenerateIRNJson and decides whether the document is sent as CRN (28) or INV.
        /// </summary>
        private static long DocumentTypeCode = 0;
        /// <summary>
        /// The generate, cancel and lookup entry points set it to "1"; EwayBillAPI, GetIRNs and
        /// GetHSNCode pass it as the first argument to the history log.
        /// </summary>
        private static string CompCode = "";
        
        /// <summary>
        /// Seller fields are filled by GetSellerDetail when the lookup reports ACT status and
        /// cleared when it reports anything else; GetGenerateIRNJson copies them into SellerDtls.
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
        /// Buyer fields are filled by GetBuyerDetail or BuyerGSTINDetails. GetGenerateIRNJson
        /// clears the main ones first, so a lookup that fails cannot leave an earlier document's
        /// buyer in the next JSON.
        /// </summary>
        private static string buyerGstin = "";
        private static string buyerTradeName = "";
        private static string buyerLegalName = "";
        private static string buyerAddr1 = "";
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
        /// Debug switches read by GetDebugStatus. The einvoice switch turns on message boxes that
        /// show queries and JSON, BuyerLocalAdd forces the document's own buyer address, and QrCode
        /// shows the QR payload.
        /// </summary>
        private static string isDebugModeEnable = "";
        private static string BuyerLocalAdd = "";
        private static string isDebugModeEnable2 = "";
        /// <summary>
        /// Set to "1" when the local-address setting is Y. Nothing in this class resets it, so once
        /// it is set it stays on for every later document in the same process.
        /// </summary>
        private static string buyerLocalAddFlag = "";

        /// <summary>
        /// Reloads the three switches from the debug section of acmesettings.ini on every call, so
        /// an edited ini takes effect on the next entry-point call. A failed read shows a message
        /// box and keeps whatever had been assigned before the failure.
        /// </summary>
        private static void GetDebugStatus()
        {
            try
            {
                var FileIni = new Ini("acmesettings.ini");
                FileIni.Load();
                isDebugModeEnable = FileIni.GetValue("debug", "einvoice");
                BuyerLocalAdd = FileIni.GetValue("debug", "BuyerLocalAdd");
                isDebugModeEnable2 = FileIni.GetValue("debug", "QrCode");
                // Only the exact text Y counts as on; any other value, including an empty one,
                // leaves debug output off.
                if (isDebugModeEnable == "Y")
                {
                    System.Windows.Forms.MessageBox.Show("e-Invoice Debug : " + isDebugModeEnable);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Exception GetDebugStatus: " + ex.Message);
            }
        }
        //05 aug 21
        public class Data
        {
            /// <summary>
            /// AppKey is the base64 key that AuthenticationAPI decodes into the static AppKey
            /// bytes; Sek is the session key encrypted under that key.
            /// </summary>
            public string AppKey { get; set; }
            public string ClientId { get; set; }

            public string UserName { get; set; }
            public string AuthToken { get; set; }
            public string Sek { get; set; }
            /// <summary>
            /// Written as text into APISettings.TokenExpiryDate and later parsed back with the
            /// invariant culture for the ten-minute expiry check.
            /// </summary>
            public string TokenExpiry { get; set; }
        }

        /// <summary>
        /// One error entry of a failed reply. The authentication and cancel replies use it; callers
        /// either join all the entries or read only the first one.
        /// </summary>
        public class ErrorDetail
        {

            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }

        }

        /// <summary>
        /// Authentication reply: Status 1 means Data is filled, and any other value means
        /// ErrorDetails holds the reasons.
        /// </summary>
        public class IRNAuth
        {
            public int Status { get; set; }
            public Data Data { get; set; }

            public IList<ErrorDetail> ErrorDetails { get; set; }


            public string InfoDtls { get; set; }

        }
        /// <summary>
        /// to convert jason string to class 
        /// </summary>
        /// 
        public class ErrorDetail1
        {

            /// <summary>
            /// Error entry used by the generate reply; GenerateSellatoIRNAPI joins every entry into
            /// its failure text.
            /// </summary>
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }

        }
        /// <summary>
        /// Acknowledgement number, date and IRN carried inside an InfoDtl entry.
        /// </summary>
        public class Desc
        {
            public long AckNo { get; set; }
            public string AckDt { get; set; }

            public string Irn { get; set; }

        }

        /// <summary>
        /// Info entry that pairs an info code with its acknowledgement details.
        /// </summary>
        public class InfoDtl
        {

            public string InfCd { get; set; }


            public Desc Desc { get; set; }


        }
        /// <summary>
        /// Outer generate reply. Data is base64 AES ciphertext, and when status is 1
        /// DecryptBySymmetricKeyjson turns it into generateIRNDATA JSON.
        /// </summary>
        public class generateIRN
        {
            public int status { get; set; }
            public string Data { get; set; }
            public IList<ErrorDetail1> ErrorDetails { get; set; }
        }
        /// <summary>
        /// Decrypted generate result. SignedInvoice is a dot-separated token that Decode expands
        /// before it is stored, while SignedQRCode is stored as received.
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



        /// <summary>
        /// Decrypted cancel result; the IRN and CancelDate are written into the cancel row that
        /// CancelSellatoIRNAPI inserts.
        /// </summary>
        public class CancelIRNData
        {
            public string Irn { get; set; }
            public string CancelDate { get; set; }
        }
        /// <summary>
        /// Shape shared by the cancel reply and the IRN-by-document reply: a status value plus an
        /// encrypted data string, with error entries on failure.
        /// </summary>
        public class CancelIRN
        {
            public int status { get; set; }
            public string data { get; set; }
            public IList<ErrorDetail> ErrorDetails { get; set; }
            public string InfoDtls { get; set; }
        }

        /// <summary>
        /// Decrypted GSTIN lookup for a buyer. Status ACT or CNL drives GetBuyerDetail, and the
        /// numeric StateCode and AddrPncd are turned back into text by the callers.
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
            public int State { get; set; }
            public int StateCode { get; set; }
            public int AddrPncd { get; set; }
            public string TxpType { get; set; }
            public string Status { get; set; }
            public object BlkStatus { get; set; }
        }

        /// <summary>
        /// Outer reply for GSTIN lookups, also used for the e-way and IRN GET replies: status 1
        /// with encrypted Data, otherwise ErrorDetails.
        /// </summary>
        public class GstInInfo
        {
            public long status { get; set; }
            public string Data { get; set; }
            public List<ErrorDetail2> ErrorDetails { get; set; }
            public string InfoDtls { get; set; }
        }
        public class ErrorDetail2
        {

            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }

        }



        /// <summary>
        /// Payload of the HSN service reply; GetHSNCode reads none of these fields, only the outer
        /// status.
        /// </summary>
        public class HsnData
        {
            public int OwnCode { get; set; }
            public string hsncode { get; set; }
            public string hsndesc { get; set; }
            public string hsntype { get; set; }
            public string hsncodestring { get; set; }


        }

        /// <summary>
        /// HSN service reply; status 1 is the only value GetHSNCode treats as success.
        /// </summary>
        public class Hsn
        {
            public HsnData data { get; set; }
            public int status { get; set; }
        }

        /// <summary>
        /// Decrypted reply of the IRN-by-document lookup, mapped onto the same EInvoiceTable
        /// columns as a fresh generation. EwbNo is nullable, so a missing value deserializes
        /// without an error.
        /// </summary>
        public class IrnDetails
        {
            public long AckNo { get; set; }
            public string AckDt { get; set; }
            public string Irn { get; set; }

            public string SignedInvoice { get; set; }

            public string SignedQRCode { get; set; }
            public string Status { get; set; }
            public long? EwbNo { get; set; }

            /// <summary>
            /// Defaults to empty text, so fields missing from the reply read as empty rather than
            /// null.
            /// </summary>
            public string EwbDt { get; set; } = "";
            public string EwbValidTill { get; set; } = "";

            public object Remarks { get; set; } = "";
        }
        //SEller Info
        public class GSTDetailsSeller
        {
            /// <summary>
            /// Seller-side twin of GSTDetails without the State field; GetSellerDetail reads it to
            /// fill the Seller fields.
            /// </summary>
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
        /// Outer reply of the seller GSTIN lookup, with the same status, encrypted Data and
        /// ErrorDetails layout as GstInInfo.
        /// </summary>
        public class GstSellerInfo
        {
            public long status { get; set; }
            public string Data { get; set; }
            public List<ErrorDetails2> ErrorDetails { get; set; }
            public string InfoDtls { get; set; }
        }
        /// <summary>
        /// Error entry of the seller lookup; GetSellerDetail shows only the first one.
        /// </summary>
        public class ErrorDetails2
        {

            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }

        }

        //05 Aug 2021
        /// <summary>
        /// Generate Sellato API object and call authentication method to bypass and get token passs and Authentication 
        /// Generate Sellato API IRN value and returns IRN no success or failed
        /// </summary>
        /// <returns></returns>
        //05 aug 21
        //Ganaret IRNO
        public static string GenerateSellatoIRNAPI(string connectionString, string OWNCODEstr)
        {
            
            // Generates an IRN for the document whose owncode arrives as text. It returns
            // "Success", "Duplicate IRN Data Updated", "0" when the JSON could not be built, or a
            // "Failed :" message. The order of steps is fixed: load party and API settings, check
            // EInvoiceTable for an existing row, refresh the token, re-read the keys, build and
            // encrypt the JSON, make sure a row exists, post, then update that row. Int64.Parse
            // sits outside any try, so non-numeric text throws to the caller.
            GetDebugStatus();
            Int64 OWNCODE = Int64.Parse(OWNCODEstr);
            string responseContent = "";
            string _Json_string = "";
            string AckNo = "";
            string AckDt = "";
            string Irn = "";
            string SignedInvoice = "";
            string SignedQRCode = "";
            string Status = "";

            string ErrorCode = "";
            string ErrorMessage = "";

            string spInfCd = "";
            string spDesc = "";
            string strReturn = "";
            
            // Reset before getOurInfo runs, so a document missing from DocumentMainTable leaves
            // code 0, which matches none of the query branches in GetGenerateIRNJson.
            DocumentTypeCode = 0;
            CompCode = "1";
            // Must run first, because it supplies GstIn, UserName, pass and DocumentTypeCode to
            // every later step, including the lookup and the JSON builder.
            getOurInfo(connectionString, OWNCODE);
            // Loads EndPoint, the paths, the header values and TokenExpiryDate; the expiry check
            // below parses the value read here.
            getApiSetiingDetail(connectionString);
            string strDocumentNo = "";
            try
            {
                // A row for this owncode means an earlier attempt already reached the insert step,
                // so the IRN the service may already have issued is fetched instead of generating
                // again.
                string _token_string = "SELECT documentowncode FROM EInvoiceTable WHERE  documentowncode="+OWNCODE+";";
                if(isDebugModeEnable=="Y")
                {
                    System.Windows.Forms.MessageBox.Show("token string : "+_token_string);
                }
                using (MySqlConnection _SqlConnection = new MySqlConnection(connectionString))
                {
                    _SqlConnection.Open();
                    MySqlDataReader _Sqldr = new MySqlCommand(_token_string, _SqlConnection).ExecuteReader();
                    while (_Sqldr.Read())
                    {
                        // Any matching row sets strDocumentNo; with no row it stays empty and
                        // generation proceeds normally.
                        strDocumentNo = _Sqldr.GetString("documentowncode");
                    }
                    _SqlConnection.Close();
                }
            }
            catch (Exception ex1)
            {
                System.Windows.Forms.MessageBox.Show("Exception GetDebugStatus: " + ex1.Message);
            }
            if(strDocumentNo != "")
            {
                // Only the exact word Success from the lookup ends the call here. A failed lookup
                // falls through to a fresh generate request, whose reply may then report a
                // duplicate.
                if(GetIrnDetailsByDocNo(connectionString,OWNCODEstr).Equals("Success")){
                    return "Duplicate IRN Data Updated";
                }
            }
            //2.token generate if expire
            try
            {
                DateTime currentTime = System.DateTime.Now;
                DateTime newTime = currentTime.AddMinutes(10);
                DateTime date = System.Convert.ToDateTime(TokenExpiryDate, System.Globalization.CultureInfo.InvariantCulture);
                // Refreshes when expiry falls within the next ten minutes. At 10:00 with expiry
                // 10:08, newTime 10:10 is later, so AuthenticationAPI runs; with expiry 10:30 it
                // does not. A parse failure is reported and the stored token is used as it is.
                if (newTime > date)
                {
                    string strResultToken = AuthenticationAPI(connectionString, OWNCODE);
                    if(isDebugModeEnable=="Y")
                    {
                        System.Windows.Forms.MessageBox.Show("GenerateSellatoIRNAPI debug : Token Api REturn--->" + strResultToken);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GenerateSellatoIRNAPI :  Time Date Exception:" + ex);
            }
            /////
            try
            {
                // Re-read after the possible refresh, because AuthenticationAPI writes the new
                // session key and token only to APISettings, not to DecrypSEK and AuthToken.
                // Without this step the JSON would be encrypted with the key loaded before the
                // refresh.
                string _ExistIRN_string = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=51;";
                using (MySqlConnection _SqlConnection = new MySqlConnection(connectionString))
                {
                    _SqlConnection.Open();
                    MySqlDataReader _Sqldr = new MySqlCommand(_ExistIRN_string, _SqlConnection).ExecuteReader();
                    while (_Sqldr.Read())
                    {
                        PublicKey = _Sqldr.GetString("ApiKey4");
                        DecrypSEK = _Sqldr.GetString("ApiKey2");
                        AuthToken = _Sqldr.GetString("ApiKey3");
                    }
                    _SqlConnection.Close();
                }
            }
            catch (Exception ex)
            {
            }
            //3.getRequest Json For Generate IRNo
            _Json_string = GetGenerateIRNJson(connectionString, OWNCODE);
            // "0" is the builder's failure marker. The builder has already shown its own message
            // box, so the marker is returned unchanged.
            if (_Json_string == "0")
            {
                strReturn = _Json_string;
                return strReturn;
            }
            //4. send request for generate irno 
            responseContent = "";
            string _Result = "";

            try
            {
                // Creates the placeholder row with INVOICEACTION 0 that the success UPDATE
                // targets; INSERT IGNORE skips errors such as a duplicate key. This row is also
                // what sends the next call for the same document down the lookup path above.
                string mysQuery = "INSERT IGNORE INTO EInvoiceTable (COMPCODE,DOCUMENTOWNCODE,INVOICEACTION) VALUES (1," + OWNCODE + ",0);";
                MySqlConnection SqlConnection = new MySqlConnection(connectionString);
                MySqlCommand cmd = new MySqlCommand(mysQuery, SqlConnection);
                SqlConnection.Open();
                cmd.ExecuteReader();
                SqlConnection.Close();
            }
            catch (Exception ex)
            {
            }
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                // The protocol is assigned twice; the later Tls12 assignment is the one in effect
                // when the request is created.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(EndPoint + InvoiceUrl);
                httpWebRequest.KeepAlive = false;

                // ContentLength is set from the ASCII byte count, which equals the character count
                // because ASCII writes one byte per character.
                byte[] data = System.Text.Encoding.ASCII.GetBytes(_Json_string);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers["Authorization"] = SellatoAuthorization;
                httpWebRequest.Headers["X-key"] = Xkey;
                httpWebRequest.ContentLength = data.Length;
                WebHeaderCollection header = httpWebRequest.Headers;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                // GetResponse throws for HTTP error statuses, which lands in the catch below while
                // responseContent is still empty.
                responseContent = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                var Ganret = serializer.Deserialize<generateIRN>(responseContent);
                if (Ganret.status == 1)
                {
                    // Data is AES ciphertext under the session key. The decrypted text is the JSON
                    // for generateIRNDATA and is also stored verbatim as RESPONCESTRING.
                    _Result = DecryptBySymmetricKeyjson(Ganret.Data, DecrypSEK);

                    JavaScriptSerializer serializer1 = new JavaScriptSerializer();
                    var generateIRNDATA = serializer1.Deserialize<generateIRNDATA>(_Result);

                    

                    AckNo = generateIRNDATA.AckNo.ToString();
                    AckDt = generateIRNDATA.AckDt;
                    Irn = generateIRNDATA.Irn;
                    // SignedInvoice arrives as a dot-separated token. Decode stores its header and
                    // payload JSON in its place, or the text Error if the token cannot be parsed.
                    SignedInvoice = Decode(generateIRNDATA.SignedInvoice);
                    SignedQRCode = generateIRNDATA.SignedQRCode;
                    Status = generateIRNDATA.Status;
                    // Values go in as parameters, while OWNCODE, already parsed into an Int64, is
                    // concatenated. INVOICEACTION 1 marks the row as generated, which is the state
                    // GetCancelIRNJson later looks for.
                    string UpdateQuery = " UPDATE EInvoiceTable SET INVOICEACTION = 1,ACKNO = @AckNo,ACKDT = @AckDt,IRN = @Irn," +
                        "SIGNEDINVOICE = @SignedInvoice,SIGNEDQRCODE = @SignedQRCode,STATUS = @Status," +
                        "ERRORCODE = '-',ERRORMESSAGE = '-',INFODTLS = '-',RESPONCESTRING = @ResponseString," +
                        "USEDAPPKEY = '-',USEDPASSWORD = @UsedPassword,USEDPUBLICKEY = @UsedPublicKey,USEDSEK = '-',USEDDECRYPTEDSEK = @UsedDecryptedSek," +
                        "USEDREQUESTSTRING = @UsedRequestString WHERE compcode = 1 AND DocumentOwnCode  = " + OWNCODE + ";";

                    MySqlConnection myJsonString = new MySqlConnection(connectionString);
                    MySqlCommand myCmdsave = new MySqlCommand(UpdateQuery, myJsonString);
                    myCmdsave.Parameters.AddWithValue("@AckNo", AckNo ?? "");
                    myCmdsave.Parameters.AddWithValue("@AckDt", AckDt ?? "");
                    myCmdsave.Parameters.AddWithValue("@Irn", Irn ?? "");
                    myCmdsave.Parameters.AddWithValue("@SignedInvoice", SignedInvoice ?? "");
                    myCmdsave.Parameters.AddWithValue("@SignedQRCode", SignedQRCode ?? "");
                    myCmdsave.Parameters.AddWithValue("@Status", Status ?? "");
                    myCmdsave.Parameters.AddWithValue("@ResponseString", _Result ?? "");
                    myCmdsave.Parameters.AddWithValue("@UsedPassword", pass ?? "");
                    myCmdsave.Parameters.AddWithValue("@UsedPublicKey", PublicKey ?? "");
                    myCmdsave.Parameters.AddWithValue("@UsedDecryptedSek", DecrypSEK ?? "");
                    myCmdsave.Parameters.AddWithValue("@UsedRequestString", RawJsonstr ?? "");
                    myJsonString.Open();
                    myCmdsave.ExecuteReader();
                    myJsonString.Close();

                    strReturn = "Success";

                    // Store Api history
                    StoreApiHistory ApiHistory = new StoreApiHistory();
                    // The success entry records the plain request JSON, not the encrypted
                    // envelope, together with the decrypted reply.
                    ApiHistory.storeApiRequest(OWNCODEstr, connectionString, RawJsonstr, _Result, strReturn, "Einvoice Genarated", "ganarate IRN");


                    return strReturn;
                }
                else
                {
                    // Codes and messages are joined with a trailing comma after each one, so two
                    // errors A and B give "A,B," in ErrorMessage.
                    foreach (var l1 in Ganret.ErrorDetails)
                    {
                        ErrorCode = ErrorCode + l1.ErrorCode + ",";
                        ErrorMessage = ErrorMessage + l1.ErrorMessage + ",";
                    }
                    // Because of the trailing comma, this matches only when there is exactly one
                    // error and its message is exactly that text; the request JSON is then shown
                    // for inspection.
                    if(ErrorMessage.Equals("Duplicate IRN,"))
                    {
                        System.Windows.Forms.MessageBox.Show("Req Json Data: "+RawJsonstr);
                    }
                    strReturn = "Failed :" + ErrorMessage;


                    //store api history
                    StoreApiHistory ApiHistory = new StoreApiHistory();
                    ApiHistory.storeApiRequest(OWNCODEstr, connectionString, RawJsonstr, _Result, "Fail", strReturn, "ganerate IRN");

                    return strReturn;
                }
            }
            catch (Exception ex)
            {
                string Testing;
                Testing = "code exception : " + ex.ToString();
                // The returned text includes the whole exception, and the history entry stores the
                // raw reply if one had already been read.
                strReturn = "Failed :" + ex;

                //store api history
                StoreApiHistory ApiHistory = new StoreApiHistory();
                ApiHistory.storeApiRequest(OWNCODEstr, connectionString, RawJsonstr, responseContent, "Fail", strReturn, "ganerate IRN");

                return strReturn;
            }
        }
        /// <summary>
        /// Authentication IRN and Generate token from Sellato 
        /// </summary>
        /// <returns></returns>
        public static string AuthenticationAPI(string connectionString, Int64 owncode)
        {
            // Logs in with GstIn and the ciphered user name and password, then stores the returned
            // key material, token and expiry in the APISettings row with owncode 51. DecrypSEK and
            // AuthToken are not changed here, so callers must re-read that row afterwards. owncode
            // is used only as the history key. Returns a text starting "Create Sucsessfuly" on
            // success, or an error or failure text.
            string Authentication_Json = "";

            string responseContent = "";
            string Message = "";
            string Result = "";

            string xClient_Id = "";
            string xAppKey = "";
            string xClient_UserName = "";
            string xAuthToken = "";
            string xSek = "";
            string _tokenExpiry = "";
            string ErrorCode = "";
            string ErrorMessage = "";
            string gstin = GstIn;
            // Both credentials pass through SimpleCipherUtility.cipher before going into the login
            // body; the unciphered pass static is what the generate UPDATE stores as USEDPASSWORD.
            string username = SimpleCipherUtility.cipher(UserName);
            string password = SimpleCipherUtility.cipher(pass); ;

            // The login body is plain JSON, because the session key that encrypts the other
            // payloads only arrives in this call's reply.
            Authentication_Json = "{\"gstin\":\"" + gstin + "\",\"userName\":\"" + username + "\",\"password\":\"" + password + "\"}";

            try
            {
                if(isDebugModeEnable=="Y")
                {
                    System.Windows.Forms.MessageBox.Show("AuthenticationAPI debug : rson:" + Authentication_Json);

                }
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(EndPoint + Authurl);
                httpWebRequest.KeepAlive = false;

                byte[] data = System.Text.Encoding.ASCII.GetBytes(Authentication_Json);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers["Authorization"] = SellatoAuthorization;
                httpWebRequest.Headers["X-key"] = Xkey;
                httpWebRequest.ContentLength = data.Length;
                WebHeaderCollection header = httpWebRequest.Headers;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                responseContent = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                var obj = serializer.Deserialize<IRNAuth>(responseContent);
                // On status 1 the reply's AppKey is decoded and used as the AES key that unwraps
                // Sek; the unwrapped key, the token and the expiry then replace the stored ones.
                if (obj.Status == 1)
                {
                    // The locals cross over: xClient_Id receives Data.AppKey and xAppKey receives
                    // Data.ClientId, and only xClient_Id feeds the key decoding below.
                    xClient_Id = obj.Data.AppKey;
                    xAppKey = obj.Data.ClientId;
                    xClient_UserName = obj.Data.UserName;
                    xAuthToken = obj.Data.AuthToken;
                    xSek = obj.Data.Sek;
                    _tokenExpiry = obj.Data.TokenExpiry.ToString();
                    try
                    {
                        // The decoded bytes stay in the static AppKey and are also written to
                        // APIKey1 as BitConverter text such as 0A-1B-2C rather than as base64.
                        AppKey = Convert.FromBase64String(xClient_Id);
                        //Decrypt Sek
                        string decrypstr = DecryptBySymmetricKey(xSek, AppKey);
                        // APIKey2 receives the base64 session key returned by
                        // DecryptBySymmetricKey, which is the form EncryptBySymmetricKey and
                        // DecryptBySymmetricKeyjson decode. On failure that method returns the
                        // text Error, and that text is what gets written.
                        string mysUpdate = "UPDATE APISettings SET APIKey1 = @AppKey, APIKey2 = @Sek, APIKey3 = @AuthToken, TokenExpiryDate = @TokenExpiry WHERE owncode = 51;";
                        MySqlConnection myJsonString = new MySqlConnection(connectionString);
                        MySqlCommand myCmdsave = new MySqlCommand(mysUpdate, myJsonString);
                        myCmdsave.Parameters.AddWithValue("@AppKey", BitConverter.ToString(AppKey));
                        myCmdsave.Parameters.AddWithValue("@Sek", decrypstr ?? "");
                        myCmdsave.Parameters.AddWithValue("@AuthToken", xAuthToken ?? "");
                        myCmdsave.Parameters.AddWithValue("@TokenExpiry", _tokenExpiry ?? "");
                        myJsonString.Open();
                        myCmdsave.ExecuteReader();
                        myJsonString.Close();


                    }
                    catch (Exception ex)
                    {

                    }
                    // The expiry text is echoed back, so a caller in debug mode can see when the
                    // next refresh will trigger.
                    Result = "Create Sucsessfuly Expire time :" + _tokenExpiry;
                    //Store Api History
                    StoreApiHistory ApiHistory = new StoreApiHistory();
                    ApiHistory.storeApiRequest(owncode.ToString(), connectionString, Authentication_Json, responseContent, "Success", "Token generated", "Authentication");
                }
                else
                {
                    try
                    {
                        // In this loop ErrorMessage collects the codes and ErrorCode collects the
                        // messages, so Result below reports the messages. A missing ErrorDetails
                        // list is absorbed by the surrounding catch.
                        foreach (var l1 in obj.ErrorDetails)
                        {
                            ErrorMessage = ErrorMessage + l1.ErrorCode + ",";
                            ErrorCode = ErrorCode + l1.ErrorMessage + ",";
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    Result = "Response Error Message :" + ErrorCode;
                    // The message box appears whether or not debug mode is on, so a failed login
                    // is always visible to the user.
                    System.Windows.Forms.MessageBox.Show(Result);
                    //Store Api History
                    StoreApiHistory ApiHistory = new StoreApiHistory();
                    ApiHistory.storeApiRequest(owncode.ToString(), connectionString, Authentication_Json, responseContent, "Fail", Result, "Authentication");
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Aauthentication exception:" + ex);
                // The returned text carries the full exception, and the raw reply is logged if it
                // was read before the failure.
                Result = "Failed : " + ex;
                //Store Api History
                StoreApiHistory ApiHistory = new StoreApiHistory();
                ApiHistory.storeApiRequest(owncode.ToString(), connectionString, Authentication_Json, responseContent, "Fail", Result, "Authentication");
            }
            return Result;
        }

        //cancel IRNo
        public static string CancelSellatoIRNAPI(string connectionString, string OWNCODEstr)
        {
            // Cancels the IRN recorded for the document and returns "Success" or a failure text.
            // Unlike generation, the expiry parse below is outside any try, so an unparsable
            // TokenExpiryDate throws to the caller. The cancel payload is built only after the
            // keys are re-read, so that the envelope carries the current AuthToken.
            GetDebugStatus();
            Int64 OWNCODE = Int64.Parse(OWNCODEstr);
            CompCode = "1";
            string _Json_string = "";
            string responseContent = "";
            string _Result = "";
            string Result = "";
            string ErrorCode = "";
            string ErrorMessage = "";
            getApiSetiingDetail(connectionString);
            getOurInfo(connectionString, OWNCODE);
            //2.token generate if expire
            DateTime currentTime = System.DateTime.Now;
            DateTime newTime = currentTime.AddMinutes(10);
            DateTime date = System.Convert.ToDateTime(TokenExpiryDate, System.Globalization.CultureInfo.InvariantCulture);
            // Same ten-minute rule as in generation: a token expiring within the next ten minutes
            // is refreshed first.
            if (newTime > date)
            {
                AuthenticationAPI(connectionString, OWNCODE);
            }
            //3. send Cancelrequest 
            try
            {
                string _ExistIRN_string = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=51;";
                using (MySqlConnection _SqlConnection = new MySqlConnection(connectionString))
                {
                    _SqlConnection.Open();
                    MySqlDataReader _Sqldr = new MySqlCommand(_ExistIRN_string, _SqlConnection).ExecuteReader();
                    while (_Sqldr.Read())
                    {
                        PublicKey = _Sqldr.GetString("ApiKey4");
                        DecrypSEK = _Sqldr.GetString("ApiKey2");
                        AuthToken = _Sqldr.GetString("ApiKey3");

                    }
                    _SqlConnection.Close();

                }
                // Built after the re-read above so that the envelope holds the current token. If
                // no generated IRN is recorded, the payload carries an empty Irn and the service
                // decides the outcome.
                _Json_string = GetCancelIRNJson(connectionString, OWNCODE);
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(EndPoint + InCancelUrl);
                httpWebRequest.KeepAlive = false;

                byte[] data = System.Text.Encoding.ASCII.GetBytes(_Json_string);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers["Authorization"] = SellatoAuthorization;
                httpWebRequest.Headers["X-key"] = Xkey;
                httpWebRequest.ContentLength = data.Length;
                WebHeaderCollection header = httpWebRequest.Headers;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                responseContent = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                var obj = serializer.Deserialize<CancelIRN>(responseContent);
                if (obj.status == 1)
                {
                    // The decrypted reply supplies the cancelled IRN and the cancel date for the
                    // new row.
                    _Result = DecryptBySymmetricKeyjson(obj.data, DecrypSEK);
                    JavaScriptSerializer serializer1 = new JavaScriptSerializer();
                    var obj1 = serializer1.Deserialize<CancelIRNData>(_Result);
                    string irn = obj1.Irn;
                    string canceldate = obj1.CancelDate;
                    //save in database
                    string UpdateQuery = " INSERT INTO EInvoiceTable (COMPCODE,DOCUMENTOWNCODE,INVOICEACTION,IRN,RESPONCESTRING,USEDDECRYPTEDSEK,USEDREQUESTSTRING,CancelFlag,CancelDateTime)\r\n                                        VALUES (1," + OWNCODE + ",2,@Irn,@ResponseString,@UsedDecryptedSek,@UsedRequestString,2,@CancelDate)";
                    MySqlConnection myJsonString = new MySqlConnection(connectionString);
                    MySqlCommand myCmdsave = new MySqlCommand(UpdateQuery, myJsonString);
                    myCmdsave.Parameters.AddWithValue("@Irn", irn ?? "");
                    myCmdsave.Parameters.AddWithValue("@ResponseString", _Result ?? "");
                    myCmdsave.Parameters.AddWithValue("@UsedDecryptedSek", DecrypSEK ?? "");
                    myCmdsave.Parameters.AddWithValue("@UsedRequestString", RawCancelJsonstr ?? "");
                    myCmdsave.Parameters.AddWithValue("@CancelDate", canceldate ?? "");
                    myJsonString.Open();
                    myCmdsave.ExecuteReader();
                    myJsonString.Close();
                    Result = "Success";

                    StoreApiHistory ApiHistory = new StoreApiHistory();
                    ApiHistory.storeApiRequest(OWNCODEstr, connectionString, RawCancelJsonstr, _Result, Result, "Canceled Einvoice", "Cancel IRN");
                }
                else
                {
                    // Only the first error entry is reported. An empty list throws and falls into
                    // the catch, which returns plain "Failed".
                    ErrorCode = obj.ErrorDetails[0].ErrorCode;
                    string ErrorMessage1 = obj.ErrorDetails[0].ErrorMessage;
                    Result = "Failed:" + ErrorMessage1;

                    StoreApiHistory ApiHistory = new StoreApiHistory();
                    ApiHistory.storeApiRequest(OWNCODEstr, connectionString, RawCancelJsonstr, _Result, "Fail",Result, "Cancel IRN");
                }
            }
            catch (Exception ex)
            {
                string Testing;
                Testing = "code exception : " + ex;
                // Only "Failed" is returned; the exception text itself is not kept in the result
                // or the log.
                Result = "Failed";
                StoreApiHistory ApiHistory = new StoreApiHistory();
                ApiHistory.storeApiRequest(OWNCODEstr, connectionString, RawCancelJsonstr, _Result, "Fail", Result, "Cancel IRN");
            }
            return Result;
        }

        // Add function for GetIRNByDocNO,DocType & DocDate
        public static string GetIrnDetailsByDocNo(string connectionString, string OWNCODEstr)
        {
            // Asks the service for an IRN already issued for this document, identified by number,
            // date and type, and stores it in EInvoiceTable just as a fresh generation would.
            // Returns "Success" or a failure text; GenerateSellatoIRNAPI checks for the exact word
            // Success. It reloads settings and party data itself but does not refresh the token.
            Int64 OWNCODE = Int64.Parse(OWNCODEstr);
            string docNo = "";
            string docDate = "";
            string docType = "";
            string ReqsonString="";
            string RespstString = "";
            string DecryptString = "";
            string strError = "";
            string Result = "";

            string ErrorCode1 = "";
            string ErrorMessage1 = "";
            getApiSetiingDetail(connectionString);
            getOurInfo(connectionString, OWNCODE);
            string username = SimpleCipherUtility.cipher(UserName);
           
            CompCode = "1";

            try
            {
                // DocNo joins series and number (series A, number 15 gives A15). docdate is a day
                // count added to the query's fixed base date and formatted dd/mm/yyyy. Type 28
                // maps to CRN and every other type to INV, the same rule GetGenerateIRNJson uses
                // for Typ.
                string Query = "SELECT CONCAT(series, docno) AS DocNo,DATE_FORMAT(DATE_ADD('18001228', INTERVAL docdate DAY), '%d/%m/%Y') AS DocDate,CASE WHEN DocumentTypeCode=28 THEN 'CRN' ELSE 'INV' END  AS DocType FROM DocumentMainTable WHERE Compcode = 1 AND OwnCode = " + OWNCODE + ";";
                MySqlConnection myConnection = new MySqlConnection(connectionString);
                myConnection.Open();
                MySqlDataReader sqlReader = new MySqlCommand(Query, myConnection).ExecuteReader();
                while (sqlReader.Read())
                {

                    docNo = sqlReader.GetString("DocNo");
                    docDate = sqlReader.GetString("DocDate");
                    docType = sqlReader.GetString("DocType");
                }
                myConnection.Close();

            }
            catch (Exception ex)
            {
                string Testing;
                Testing = "code exception : " + ex;
                // A failure leaves the three values empty; the request is still sent, and the
                // service's answer decides the result.
                strError = "Failed";
            }

            ///
            try
            {
                string _ExistIRN_string = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=51;";
                using (MySqlConnection _SqlConnection = new MySqlConnection(connectionString))
                {
                    _SqlConnection.Open();
                    MySqlDataReader _Sqldr = new MySqlCommand(_ExistIRN_string, _SqlConnection).ExecuteReader();
                    while (_Sqldr.Read())
                    {
                        PublicKey = _Sqldr.GetString("ApiKey4");
                        DecrypSEK = _Sqldr.GetString("ApiKey2");
                        AuthToken = _Sqldr.GetString("ApiKey3");
                    }
                    _SqlConnection.Close();
                }
                // This request is plain JSON with the token in the body rather than an encrypted
                // data envelope; only the reply is encrypted.
                ReqsonString = "{\"docNo\":\"" + docNo + "\",\"docDate\":\"" + docDate + "\",\"docType\":\"" + docType + "\",\"gstin\":\"" + GstIn + "\",\"authToken\":\"" + AuthToken + "\",\"userName\":\"" + username + "\"}";
                if(isDebugModeEnable=="Y")
                {
                    System.Windows.Forms.MessageBox.Show("GetIrnByDocNo reqson:" + ReqsonString);
                }
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(EndPoint + GetIrnDetailsByDocNoUrl);
                httpWebRequest.KeepAlive = false;

                byte[] data = System.Text.Encoding.ASCII.GetBytes(ReqsonString);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers["Authorization"] = SellatoAuthorization;
                httpWebRequest.Headers["X-key"] = Xkey;
                httpWebRequest.ContentLength = data.Length;
                WebHeaderCollection header = httpWebRequest.Headers;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                RespstString = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // The reply has the CancelIRN shape: a status value plus an encrypted data string.
                var obj = serializer.Deserialize<CancelIRN>(RespstString);
                if (obj.status == 1)
                {
                    DecryptString = DecryptBySymmetricKeyjson(obj.data, DecrypSEK);
                    JavaScriptSerializer serializer1 = new JavaScriptSerializer();
                    var obj1 = serializer1.Deserialize<IrnDetails>(DecryptString);

                    // save Irn details in database
                    string UpdateQuery = " UPDATE EInvoiceTable SET INVOICEACTION = 1,ACKNO = @AckNo,ACKDT = @AckDt,IRN = @Irn," +
                        "SIGNEDINVOICE = @SignedInvoice,SIGNEDQRCODE = @SignedQRCode,STATUS = @Status," +
                        "ERRORCODE = '-',ERRORMESSAGE = '-',INFODTLS = '-',RESPONCESTRING = @ResponseString," +
                        "USEDAPPKEY = '-',USEDPASSWORD = @UsedPassword,USEDPUBLICKEY = @UsedPublicKey,USEDSEK = '-',USEDDECRYPTEDSEK = @UsedDecryptedSek," +
                        "USEDREQUESTSTRING = @UsedRequestString WHERE compcode = 1 AND DocumentOwnCode  = " + OWNCODE + ";";

                    MySqlConnection myJsonString = new MySqlConnection(connectionString);
                    MySqlCommand myCmdsave = new MySqlCommand(UpdateQuery, myJsonString);
                    // AckNo is a long and is converted to text directly; SignedInvoice goes
                    // through Decode, exactly as in generation.
                    myCmdsave.Parameters.AddWithValue("@AckNo", obj1.AckNo.ToString());
                    myCmdsave.Parameters.AddWithValue("@AckDt", obj1.AckDt ?? "");
                    myCmdsave.Parameters.AddWithValue("@Irn", obj1.Irn ?? "");
                    myCmdsave.Parameters.AddWithValue("@SignedInvoice", Decode(obj1.SignedInvoice) ?? "");
                    myCmdsave.Parameters.AddWithValue("@SignedQRCode", obj1.SignedQRCode ?? "");
                    myCmdsave.Parameters.AddWithValue("@Status", obj1.Status ?? "");
                    myCmdsave.Parameters.AddWithValue("@ResponseString", DecryptString ?? "");
                    myCmdsave.Parameters.AddWithValue("@UsedPassword", pass ?? "");
                    myCmdsave.Parameters.AddWithValue("@UsedPublicKey", PublicKey ?? "");
                    myCmdsave.Parameters.AddWithValue("@UsedDecryptedSek", DecrypSEK ?? "");
                    myCmdsave.Parameters.AddWithValue("@UsedRequestString", ReqsonString ?? "");
                    myJsonString.Open();
                    myCmdsave.ExecuteReader();
                    myJsonString.Close();
                    strError = "Success";


                    // save data in sql log
                    StoreApiHistory ApiHistory = new StoreApiHistory();
                    ApiHistory.storeApiRequest(OWNCODEstr, connectionString, RawCancelJsonstr, DecryptString, strError, "Irn Details", "Irn Details Api");
                }
                else
                {
                    // Only the first error entry is used. An empty list throws into the catch
                    // below, which returns "Failed".
                    ErrorCode1 = obj.ErrorDetails[0].ErrorCode;
                    string ErrorMessage2 = obj.ErrorDetails[0].ErrorMessage;
                    strError = "Failed:" + ErrorMessage2;

                    StoreApiHistory ApiHistory = new StoreApiHistory();
                    ApiHistory.storeApiRequest(OWNCODEstr, connectionString, RawCancelJsonstr, DecryptString, "Fail", strError, "Irn Details Api");
                }
                
            }
            catch (Exception ex)
            {
                string Testing;
                Testing = "code exception : " + ex;
                strError = "Failed";
                StoreApiHistory ApiHistory = new StoreApiHistory();
                ApiHistory.storeApiRequest(OWNCODEstr, connectionString, RawCancelJsonstr, DecryptString, "Fail", strError, "Irn Details Api");
            }
            return strError;
        }
        /// <summary>
        /// Encrypts the caller's e-way JSON with the stored session key and posts it to the URL
        /// read through the EwayBillByIrn setting. It uses client and token headers instead of the
        /// Authorization and X-key pair. A status 1 reply is decrypted into a local, and the
        /// request, decrypted reply and raw reply are logged. It returns "pass" in every case, so
        /// the outcome shows only in the log or a message box.
        /// </summary>
        public static string EwayBillAPI(string connectionString, long OWNCODE, string ewayjsonString)
        {
            getOurInfo(connectionString, OWNCODE);
            getApiSetiingDetail(connectionString);
            string xClient_Id = "";
            string xAppKey = "";
            string xClient_UserName = "";
            string xAuthToken = "";
            string xSek = "";
            string userGstin = "";
            string _tokenExpiry = "";
            string ErrorCode = "";
            string ErrorMessage = "";
            string DecryptString = "";
            string responseContent = "";
            try
            {
                string _ExistIRN_string = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=51;";
                using (MySqlConnection _SqlConnection = new MySqlConnection(connectionString))
                {
                    _SqlConnection.Open();
                    MySqlDataReader _Sqldr = new MySqlCommand(_ExistIRN_string, _SqlConnection).ExecuteReader();
                    while (_Sqldr.Read())
                    {
                        PublicKey = _Sqldr.GetString("ApiKey4");
                        DecrypSEK = _Sqldr.GetString("ApiKey2");
                        AuthToken = _Sqldr.GetString("ApiKey3");
                    }
                    _SqlConnection.Close();
                }
            }
            catch (Exception ex)
            {
            }
            var EncrySAPIp = EncryptBySymmetricKey(ewayjsonString, DecrypSEK);
            // The body holds only the ciphertext under Data, because identity travels in the
            // headers for this endpoint.
            string json = "{\"Data\":\"" + EncrySAPIp + "\"}";
            string url = new Ini("acmesettings.ini").GetValue("EwayBillByIrn", "Urls", "https://einv-apisandbox.nic.in/eiewb/v1.03/ewaybill");

            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.KeepAlive = false;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                httpWebRequest.KeepAlive = false;

                byte[] data = System.Text.Encoding.ASCII.GetBytes(json);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                // These headers carry the client credentials from getOurInfo and the UserName as
                // loaded, without the SimpleCipherUtility step the EndPoint calls apply.
                httpWebRequest.Headers["client_id"] = ClientID;
                httpWebRequest.Headers["client_secret"] = Client_Secret;
                httpWebRequest.Headers["Gstin"] = GstIn;
                httpWebRequest.Headers["user_name"] = UserName;
                httpWebRequest.Headers["AuthToken"] = AuthToken;
                httpWebRequest.ContentLength = data.Length;
                WebHeaderCollection header = httpWebRequest.Headers;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                responseContent = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // The reply is read into GstInInfo only for its status and Data fields.
                var Ganret = serializer.Deserialize<GstInInfo>(responseContent);
                if (Ganret.status == 1)
                {

                    DecryptString = DecryptBySymmetricKeyjson(Ganret.Data, DecrypSEK);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("e-WayBillAPI : Exception GetIrnDetails  :" + ex);
            }
            StoreApiHistory ApiHistory = new StoreApiHistory();
            // Logged under CompCode; the raw reply goes into the fifth argument, where the
            // generate path logs a status word.
            ApiHistory.storeApiRequest(CompCode, connectionString, ewayjsonString, DecryptString, responseContent, "", "Eway bill");
            return "pass";
        }


        /// <summary>
        /// Looks up a buyer GSTIN through the GSTIN info path and, for an active registration,
        /// fills the buyer fields that GetGenerateIRNJson writes into BuyerDtls. Returns 1 only
        /// when the decrypted status is ACT. Any other status or an error reply returns 0 with the
        /// fields cleared, while an exception returns 0 and leaves them as they were. It relies on
        /// AuthToken, DecrypSEK and UserName already being loaded by the caller.
        /// </summary>
        public static int GetBuyerDetail(string connectionString, string InfoGstin)
        {
            string apiendpoint = GstInfoUrl;
            string responseContent = "";
            string encryptString = "";
            int result = 0;
            string username = SimpleCipherUtility.cipher(UserName);
            string password = SimpleCipherUtility.cipher(pass);
            // Plain JSON body carrying our own GSTIN, the ciphered user, the token and the GSTIN
            // being looked up.
            string gstInfoReqsonString = "{\"gstin\":\"" + GstIn + "\",\"userName\":\"" + username + "\",\"authToken\":\"" + AuthToken + "\",\"gstinInfo\":\"" + InfoGstin + "\"}";

            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(EndPoint + apiendpoint);
                httpWebRequest.KeepAlive = false;

                byte[] data = System.Text.Encoding.ASCII.GetBytes(gstInfoReqsonString);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers["Authorization"] = SellatoAuthorization;
                httpWebRequest.Headers["X-key"] = Xkey;
                httpWebRequest.ContentLength = data.Length;
                WebHeaderCollection header = httpWebRequest.Headers;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                responseContent = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                var obj = serializer.Deserialize<GstInInfo>(responseContent);
                if (obj.status == 1)
                {
                    encryptString = DecryptBySymmetricKeyjson(obj.Data, DecrypSEK);
                    if(isDebugModeEnable=="Y")
                    {
                        System.Windows.Forms.MessageBox.Show("BuyerDetailsJson: " + encryptString);
                    }

                    JavaScriptSerializer _QrokenString = new JavaScriptSerializer();
                    var _GSTDetailsBuyer = _QrokenString.Deserialize<GSTDetails>(encryptString);

                    // Only the exact text ACT is accepted. Any other status blocks the invoice,
                    // because GetGenerateIRNJson returns "0" whenever this method does not return
                    // 1.
                    if (_GSTDetailsBuyer.Status == "ACT")
                    {
                       
                            buyerGstin = _GSTDetailsBuyer.Gstin;
                            buyerTradeName = _GSTDetailsBuyer.TradeName;
                            buyerLegalName = _GSTDetailsBuyer.LegalName;
                            // Address parts are joined with no separator. If the result is over
                            // 100 characters the street part is dropped: 40 + 20 + 50 = 110
                            // characters becomes the first two parts, 60 characters, and the
                            // shorter form is not checked again.
                            buyerAddr1 = _GSTDetailsBuyer.AddrBnm + _GSTDetailsBuyer.AddrFlno + _GSTDetailsBuyer.AddrSt;
                            if (buyerAddr1.Length > 100)
                            {
                                buyerAddr1 = _GSTDetailsBuyer.AddrBnm+ _GSTDetailsBuyer.AddrFlno;

                            }
                            buyerAddrLoc = _GSTDetailsBuyer.AddrLoc;
                            // StateCode and AddrPncd arrive as numbers and are stored as text;
                            // buyerStateCode later fills both Pos and Stcd in BuyerDtls.
                            int BuyerStateCode = _GSTDetailsBuyer.StateCode;
                            buyerStateCode = BuyerStateCode.ToString();
                            int BuyerAddrPncd1 = _GSTDetailsBuyer.AddrPncd;
                            buyerAddrPncd = BuyerAddrPncd1.ToString();
                            result = 1;
                       
                    }
                    else
                    {
                        
                            // Only a cancelled registration gets its own warning; any other
                            // non-active status clears the fields silently.
                            if (_GSTDetailsBuyer.Status == "CNL")
                            {
                                System.Windows.Forms.MessageBox.Show("Buyer GSTIN Cancelled Please Check GSTNO.... ");
                            }
                            buyerGstin = "";
                            buyerTradeName = "";
                            buyerLegalName = "";
                            buyerAddr1 = "";
                            buyerAddrLoc = "";
                            buyerStateCode = "";
                            buyerAddrPncd = "";
                            result = 0;
                        
                    }
                }
                else
                {
                    
                        buyerGstin = "";
                        buyerTradeName = "";
                        buyerLegalName = "";
                        buyerAddr1 = "";
                        buyerAddrLoc = "";
                        buyerStateCode = "";
                        buyerAddrPncd = "";
                        // Only the first error entry is shown; an empty list throws into the catch
                        // below.
                        System.Windows.Forms.MessageBox.Show("Buyer GSTIN " + InfoGstin + " Error -" + obj.ErrorDetails[0].ErrorCode + " | ErrorMsg - " + obj.ErrorDetails[0].ErrorMessage);
                        result = 0;

                }
            }
            catch (Exception ex)
            {
                result = 0;
                System.Windows.Forms.MessageBox.Show("GetBuyerDetail  [Exception BuyerDetails] :" + ex);

            }
            return result;

        }



        // Add function GetSeller Detail form pading System

        public static int GetSellerDetail(string connectionString, string InfoGstin)
        {
            // Same lookup as GetBuyerDetail, applied to our own GSTIN from the document's
            // registration, filling the Seller fields used for SellerDtls. Returns 1 only for ACT
            // status. The Seller fields are left untouched when an exception occurs, so they keep
            // whatever an earlier call stored.
            string apiendpoint = GstInfoUrl;
            string responseContent = "";
            int Resutl = 0;
            string encryptString = "";
            string username = SimpleCipherUtility.cipher(UserName);
            string password = SimpleCipherUtility.cipher(pass);
            string gstInfoReqsonString = "{\"gstin\":\"" + GstIn + "\",\"userName\":\"" + username + "\",\"authToken\":\"" + AuthToken + "\",\"gstinInfo\":\"" + InfoGstin + "\"}";

            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(EndPoint + apiendpoint);
                httpWebRequest.KeepAlive = false;

                byte[] data = System.Text.Encoding.ASCII.GetBytes(gstInfoReqsonString);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers["Authorization"] = SellatoAuthorization;
                httpWebRequest.Headers["X-key"] = Xkey;
                httpWebRequest.ContentLength = data.Length;
                WebHeaderCollection header = httpWebRequest.Headers;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                responseContent = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                var obj = serializer.Deserialize<GstSellerInfo>(responseContent);
                if (obj.status == 1)
                {
                    encryptString = DecryptBySymmetricKeyjson(obj.Data, DecrypSEK);

                    JavaScriptSerializer _QrokenString = new JavaScriptSerializer();
                    var _GSTDetailsBuyer = _QrokenString.Deserialize<GSTDetailsSeller>(encryptString);

                    if (_GSTDetailsBuyer.Status == "ACT")
                    {
                        SellerGstin = _GSTDetailsBuyer.Gstin;
                        SellerLglNm = _GSTDetailsBuyer.LegalName;
                        SellerTrdNm = _GSTDetailsBuyer.TradeName;
                        // The seller address joins all four parts, including AddrBno, with no
                        // separator and no length limit, unlike the buyer address.
                        SellerAddr1 = _GSTDetailsBuyer.AddrBnm  + _GSTDetailsBuyer.AddrBno  + _GSTDetailsBuyer.AddrFlno + _GSTDetailsBuyer.AddrSt;
                        SellerLoc = _GSTDetailsBuyer.AddrLoc;
                         // The int pincode widens into the long SellerPin, which is later written
                         // unquoted as Pin.
                         SellerPin = _GSTDetailsBuyer.AddrPncd;
                        int selles = _GSTDetailsBuyer.StateCode;
                        // Sellerstate and SellerStcd both take the numeric state code; the State
                        // text in SellerDtls comes from the document query instead.
                        Sellerstate = selles.ToString();
                        int selles1 = _GSTDetailsBuyer.StateCode;

                        SellerStcd = selles1.ToString();

                        Resutl = 1;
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
                        System.Windows.Forms.MessageBox.Show("seller GSTIN " + GstIn + " Error -" + obj.ErrorDetails[0].ErrorCode + " | ErrorMsg - " + obj.ErrorDetails[0].ErrorMessage);
                        Resutl = 0;
                    }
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
                    System.Windows.Forms.MessageBox.Show("seller GSTIN " + GstIn + " Error -" + obj.ErrorDetails[0].ErrorCode + " | ErrorMsg - " + obj.ErrorDetails[0].ErrorMessage);
                    Resutl = 0;
                }
            }
            catch (Exception ex)
            {
                Resutl = 0;
                System.Windows.Forms.MessageBox.Show("GetSellerDetail  [Exception seller details] :" + ex);
            }
            return Resutl;
        }



        /// <summary>
        /// Fetches an IRN's details with a GET to the configured IrnDetails URL plus the IRN, using
        /// client and token headers. A status 1 reply is decrypted, and the URL and decrypted text
        /// are logged. Nothing is returned or written to EInvoiceTable, so the result is visible
        /// only in the history log.
        /// </summary>
        public static void GetIRNs(string connectionString, string IRN, Int64 OWNCODE)
        {
            getOurInfo(connectionString, OWNCODE);
            getApiSetiingDetail(connectionString);
            string ErrorCode = "";
            string ErrorMessage = "";
            string DecryptString = "";
            string responseContent = "";
            try
            {
                string _ExistIRN_string = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=51;";
                using (MySqlConnection _SqlConnection = new MySqlConnection(connectionString))
                {
                    _SqlConnection.Open();
                    MySqlDataReader _Sqldr = new MySqlCommand(_ExistIRN_string, _SqlConnection).ExecuteReader();
                    while (_Sqldr.Read())
                    {
                        PublicKey = _Sqldr.GetString("ApiKey4");
                        DecrypSEK = _Sqldr.GetString("ApiKey2");
                        AuthToken = _Sqldr.GetString("ApiKey3");
                    }
                    _SqlConnection.Close();
                }
            }
            catch (Exception ex)
            {
            }



            // The IRN is appended as the last path segment, so the configured base must end with a
            // slash for the two to join correctly.
            string url = new Ini("acmesettings.ini").GetValue("IrnDetails", "Urls", "https://einv-apisandbox.nic.in/eicore/v1.03/Invoice/irn/") + IRN;

            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.KeepAlive = false;
               
                // A GET carries no body, so no request stream is written before GetResponse.
                httpWebRequest.Method = "GET";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers["client_id"] = ClientID;
                httpWebRequest.Headers["client_secret"] = Client_Secret;
                httpWebRequest.Headers["Gstin"] = GstIn;
                httpWebRequest.Headers["user_name"] = UserName;
                httpWebRequest.Headers["AuthToken"] = AuthToken;
                WebHeaderCollection header = httpWebRequest.Headers;

         
                responseContent = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                var Ganret = serializer.Deserialize<GstInInfo>(responseContent);
                if (Ganret.status == 1)
                {

                    DecryptString = DecryptBySymmetricKeyjson(Ganret.Data, DecrypSEK);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GetIRNs : Exception GetIrnDetails  :" + ex);
            }
            StoreApiHistory ApiHistory = new StoreApiHistory();
            ApiHistory.storeApiRequest(CompCode, connectionString, url, DecryptString, "", "", "Get IRN");
        }

        /// <summary>
        /// Builds the encrypted generate request for one document and returns the outer JSON
        /// envelope, or "0" after a message box on any failure. It reads data in this order:
        /// company settings that shape the SQL, then the party row, which also triggers the seller
        /// and buyer GSTIN lookups, then the item rows that become ItemList and the ValDtls totals.
        /// It needs DocumentTypeCode, GstIn, UserName, AuthToken and DecrypSEK already loaded, and
        /// it leaves the plain JSON in RawJsonstr.
        /// </summary>
        public static string GetGenerateIRNJson(string connectionString, long OwnCode)
        {
            string strAssVal = "Y";
            Int64 Packing = 0;
            string strPacking = "";
            string otherAddCharSign = "";
            string StudedDiscountSign = "";
            string strCompAdd2 = "";
            string Packingflag = "";
            string NetAmtStatus = "";
            string DocSer = "";
            string DocNo = "";
            string DocDt = "";
            string SelleGstin = "";
            string LegalName = "";
            string TradeName = "";
            string CompAdd1 = "";
            string CompLoc = "";
            Int64 Pin = 0;
            string State = "";
            string CompStCode = "";
            string phone = "";
            string eMail = "";
            string PhoneNo = "";
            string localAdd = "";
            Int64 intRound = 0;
            string ProName = "";
            string IsService = "";
            string hsncode = "";
            string Qty = "";
            string Rate = "";
            string Amt = "";
            string Discount = "";
            string Assamt = "";
            string GstRt = "";
            string Sgst = "";
            string Igst = "";
            string Cgst = "";
            string CessRt = "";
            string CessAmt = "";
            string TotItemVal = "";
            string QUnit = "GMS";
            string _Json_string = "";
            decimal tot_assamt = new decimal();
            decimal tot_cgst = new decimal();
            decimal tot_sgst = new decimal();
            decimal tot_igst = new decimal();
            decimal tot_CessAmt = new decimal();
            decimal tot_bill_amt = new decimal();
            string tot_assamts = "";
            string tot_cgsts = "";
            string tot_sgsts = "";
            string tot_igsts = "";
            string tot_CessAmts = "";
            string other = "";
            string stud = "";
            string netAmount = "";
            string netBalanceAmount = "";
            string localpadd = "";
            // Buyer fields are cleared first, so a failed or skipped lookup cannot reuse the
            // previous document's buyer.
            buyerGstin = "";
            buyerTradeName = "";
            buyerLegalName = "";
            buyerAddrLoc = "";
            buyerStateCode = "";
            buyerAddrPncd = "";
            buyerState = "";

            string tot_Disc = "";
            
            Int64 allEinvoiceAction = 0;

            // Check if packing included in rate
            try
            {
                // Spliced into the item SQL as a multiplier of bottomdiscount: "1" subtracts the
                // bottom discount from each line amount, and "0" leaves it out.
                Packingflag = "0";
                string SQLPacking_String = "Select mid(FieldValue,1,1)  as FieldValue from PrimeMasterDetails where compcode =1 and mastertype = 2 and fieldno = 7580";
                MySqlConnection mysql_Conn1 = new MySqlConnection(connectionString);
                MySqlCommand cmd1 = new MySqlCommand(SQLPacking_String, mysql_Conn1);
                mysql_Conn1.Open();
                MySqlDataReader mysqldrPacking = cmd1.ExecuteReader();
                while (mysqldrPacking.Read())
                {
                    if (mysqldrPacking.GetString("FieldValue") == "Y")
                    {
                        Packingflag = "1";
                    }
                }
                // Each reader is closed before the next command runs on the same connection, since
                // a MySQL connection allows only one open reader at a time.
                mysqldrPacking.Close();


                // Setting 1140 starting with Y keeps addlessamount out of the line amount, and any
                // other value adds it through the fragment; with no row the fragment stays empty.
                MySqlDataReader mysqldrPacking1 = new MySqlCommand("Select mid(FieldValue,1,1)  as FieldValue2 from PrimeMasterDetails where compcode =1 and mastertype = 2 and fieldno = 1140", mysql_Conn1).ExecuteReader();
                while (mysqldrPacking1.Read())
                {
                    if (mysqldrPacking1.GetString("FieldValue2") == "Y")
                    {
                        otherAddCharSign = "";
                    }
                    else
                    {
                        otherAddCharSign = "+ b.addlessamount";
                    }
                }
                mysqldrPacking1.Close();

                // Defaults to Y and flips to N only when setting 8180 starts with N. N makes the
                // invoice total follow the stored bill amount instead of the sum of the item
                // values.
                NetAmtStatus = "Y";
                MySqlDataReader rder_NetAmt = new MySqlCommand("Select mid(FieldValue,1,1)  as FieldValue2 from PrimeMasterDetails where compcode =1 and mastertype = 2 and fieldno = 8180", mysql_Conn1).ExecuteReader();
                while (rder_NetAmt.Read())
                {
                    if (rder_NetAmt.GetString("FieldValue2") == "N")
                    {
                        NetAmtStatus = "N";
                    }
                    else
                    {
                        NetAmtStatus = "Y";
                    }
                }
                rder_NetAmt.Close();

                // The upper-cased company description is tested for particular names. A match adds
                // a packing-difference term or a studded-discount term to the line amount, or
                // turns on local-address handling.
                string SQL_Softwaretype = "SELECT upper(Description) as Description FROM PrimeMasters WHERE compcode = 1 AND mastertype = 3;";
                MySqlDataReader rder_compdetails = new MySqlCommand(SQL_Softwaretype, mysql_Conn1).ExecuteReader();
                while (rder_compdetails.Read())
                {
                    if ((rder_compdetails.GetString("Description").Contains("DORVORIX")) &&
                        rder_compdetails.GetString("Description").Contains("JEWELLERS ") &&
                    rder_compdetails.GetString("Description").Contains("CHINCHWAD"))
                    {
                        strPacking = "+(VatAddonCharges - AddonCharges)";
                    }
                    if (rder_compdetails.GetString("Description").Contains("ALVOZO"))
                    {
                        StudedDiscountSign = "- b.StudedDiscount ";
                    }
                    if (rder_compdetails.GetString("Description").Contains("OBDEFEN"))
                    {
                        localAdd = "1";
                    }
                }
                mysql_Conn1.Close();

                //Get Setting Obdefen Local Address

                if (localAdd == "1")
                {
                    // The connection closed above is reopened for this query, which runs only when
                    // the description turned on local-address handling.
                    MySqlCommand cmdLocPAdd = new MySqlCommand("Select mid(FieldValue,1,1)  as FieldValue3 from PrimeMasterDetails where compcode =1 and mastertype = 2 and fieldno = 7770;", mysql_Conn1);
                    mysql_Conn1.Open();
                    MySqlDataReader mysqldrLocPadd = cmdLocPAdd.ExecuteReader();
                    while (mysqldrLocPadd.Read())
                    {
                        if (mysqldrLocPadd.GetString("FieldValue3") == "Y")
                        {
                            MessageBox.Show("Get Obdefen Setting");
                            buyerLocalAddFlag = "1";
                        }
                    }
                    mysql_Conn1.Close();
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GetGenerateIRNJson : GetSettings from infinity:" + ex);
                // Any settings failure ends the build with "0", the marker that
                // GenerateSellatoIRNAPI passes back to its caller.
                return "0";
            }



            try
            {


                // Check Doc Type and get Account or Prime Account
                if (DocumentTypeCode == 4 || DocumentTypeCode == 5 || DocumentTypeCode == 28|| DocumentTypeCode==36)
                {
                    // The joins that are not LEFT need every listed master field to exist. If the
                    // party GSTIN, state code, customer name, mobile or an address field is
                    // missing, the row is dropped and the loop below does not run.
                    strCompAdd2 = "SELECT j2.fieldvalue AS pin1,j1.fieldvalue AS BuyerAdd1,j.fieldvalue AS BuyerAdd,h.FieldValue AS CustomerName,i.FieldValue AS CustomerMobile,g.fieldvalue AS OurNAme,e.FieldValue AS OurGstin,f.FieldValue AS OurStateCode, d.FieldValue AS PartyGstin,c.FieldValue AS PartyStateCode,\r\n                                     CONCAT(TRIM(a.series),TRIM(a.docno)) AS docno,DATE_FORMAT(DATE_ADD('18001228', INTERVAL a.docdate DAY), '%d/%m/%Y') AS dt,e1.FieldValue AS state\r\n                                     FROM DocumentMainTable a left JOIN PrimeMasters b ON a.compcode = b.compcode  AND a.personcode = b.mastercode  AND b.mastertype = 7\r\n                                     JOIN SecondaryMasterDetails c  ON a.compcode = c.compcode  AND a.PartyGstCode = c.mastercode AND c.mastertype = 158 AND c.FieldNo = 20 JOIN SecondaryMasterDetails d ON a.compcode = d.compcode\r\n                                     AND a.PartyGstCode = d.mastercode   AND d.mastertype = 158 AND d.FieldNo = 50 JOIN PrimeMasterDetails e ON a.compcode = e.compcode AND a.OurGstCode = e.mastercode\r\n                                     AND e.mastertype = 155 AND e.fieldno = 20 JOIN PrimeMasterDetails e1 ON a.compcode = e1.compcode AND a.OurGstCode = e1.mastercode AND e1.mastertype = 155 AND e1.fieldno = 10  JOIN PrimeMasterDetails f ON a.compcode = f.compcode AND a.OurGstCode = f.mastercode AND f.mastertype = 155 AND f.fieldno = 30\r\n                                     left JOIN PrimeMasterDetails g ON a.compcode = g.compcode AND a.OurGstCode = g.mastercode AND g.mastertype = 155 AND g.fieldno = 40 \r\n                                     JOIN PrimeMasterDetails h ON a.compcode = h.compcode AND a.PersonCode = h.mastercode AND h.mastertype = 7 AND h.fieldno = 10  \r\n                                     JOIN PrimeMasterDetails i ON a.compcode = i.compcode AND a.PersonCode = i.mastercode AND i.mastertype = 7 AND i.fieldno = 90\r\n                                     JOIN PrimeMasterDetails j ON a.compcode = j.compcode AND a.PersonCode = j.mastercode AND j.mastertype = 7 AND j.fieldno = 50\r\n                                     JOIN PrimeMasterDetails j1 ON a.compcode = j1.compcode AND a.PersonCode = j1.mastercode AND j1.mastertype = 7 AND j1.fieldno = 40\r\n                                     left JOIN PrimeMasterDetails j2 ON a.compcode = j2.compcode AND a.PersonCode = j2.mastercode AND j2.mastertype = 7 AND j2.fieldno = 70\r\n                                     WHERE a.compcode = 1 AND a.owncode = " + OwnCode + "";
                }

                else if (DocumentTypeCode == 18 || DocumentTypeCode == 39)
                {
                    strCompAdd2 = "SELECT  j2.fieldvalue AS pin1,j1.fieldvalue AS BuyerAdd1,j.fieldvalue AS BuyerAdd,h.FieldValue AS CustomerName,i.FieldValue AS CustomerMobile,g.fieldvalue AS OurNAme,e.FieldValue AS OurGstin,f.FieldValue AS OurStateCode, d.FieldValue AS PartyGstin,c.FieldValue AS PartyStateCode,CONCAT(TRIM(a.series),TRIM(a.docno)) AS docno,DATE_FORMAT(DATE_ADD('18001228', INTERVAL a.docdate DAY), '%d/%m/%Y') AS dt,e1.FieldValue AS state\r\n                                    FROM DocumentMainTable a \r\n                                    JOIN PrimeMasters b ON a.compcode = b.compcode  AND a.personcode = b.mastercode  AND b.mastertype = 6\r\n                                    JOIN SecondaryMasterDetails c  ON a.compcode = c.compcode  AND a.PartyGstCode = c.mastercode AND c.mastertype = 156 AND c.FieldNo = 20\r\n                                    JOIN SecondaryMasterDetails d ON a.compcode = d.compcode AND a.PartyGstCode = d.mastercode   AND d.mastertype = 156 AND d.FieldNo = 50 \r\n                                    JOIN PrimeMasterDetails e ON a.compcode = e.compcode AND a.OurGstCode = e.mastercode AND e.mastertype = 155 AND e.fieldno = 20 \r\n                                    JOIN PrimeMasterDetails e1 ON a.compcode = e1.compcode AND a.OurGstCode = e1.mastercode AND e1.mastertype = 155 AND e1.fieldno = 10  \r\n                                    JOIN PrimeMasterDetails f ON a.compcode = f.compcode AND a.OurGstCode = f.mastercode AND f.mastertype = 155 AND f.fieldno = 30\r\n                                    LEFT JOIN PrimeMasterDetails g ON a.compcode = g.compcode AND a.OurGstCode = g.mastercode AND g.mastertype = 155 AND g.fieldno = 40 \r\n                                    JOIN PrimeMasterDetails h ON a.compcode = h.compcode AND a.PersonCode = h.mastercode AND h.mastertype =6 AND h.fieldno = 10  \r\n                                    JOIN PrimeMasterDetails i ON a.compcode = i.compcode AND a.PersonCode = i.mastercode AND i.mastertype = 6 AND i.fieldno = 90\r\n                                    JOIN PrimeMasterDetails j ON a.compcode = j.compcode AND a.PersonCode = j.mastercode AND j.mastertype = 7 AND j.fieldno = 50\r\n                                    JOIN PrimeMasterDetails j1 ON a.compcode = j1.compcode AND a.PersonCode = j1.mastercode AND j1.mastertype = 7 AND j1.fieldno = 40\r\n                                    left JOIN PrimeMasterDetails j2 ON a.compcode = j2.compcode AND a.PersonCode = j2.mastercode AND j2.mastertype = 7 AND j2.fieldno = 70\r\n                                    WHERE a.compcode = 1 AND a.owncode = " + OwnCode + "";
                }

                if (isDebugModeEnable == "Y")
                {
                    System.Windows.Forms.MessageBox.Show("account master doctypecode(" + DocumentTypeCode + ") - " + strCompAdd2);
                }

                MySqlConnection SqlConnection = new MySqlConnection(connectionString);
                MySqlCommand _SqlCommand = new MySqlCommand(strCompAdd2, SqlConnection);
                SqlConnection.Open();
                MySqlDataReader _SqlReader = _SqlCommand.ExecuteReader();
                while (_SqlReader.Read())
                {
                    //Seller DETAILS
                    if (GetSellerDetail(connectionString, _SqlReader.GetString("OurGstin")) != 1)
                    {
                        // The seller lookup runs first for the row, and a seller that is not
                        // active or a failed lookup ends the whole build with "0".
                        return "0";
                    }
                    //Document Type =1->Inv
                    if (DocumentTypeCode == 28)
                    {
                        // Credit notes (type 28) go out as CRN and every other type as INV,
                        // matching the rule in GetIrnDetailsByDocNo.
                        DocSer = "CRN";
                    }
                    else
                    {
                        DocSer = "INV";
                    }

                    if(isDebugModeEnable=="Y")
                    {
                        System.Windows.Forms.MessageBox.Show("2.000 Typ:" + DocSer);
                    }
                    //  Doc No
                    DocNo = _SqlReader.GetString("docno");
                    //  Doc Date
                    DocDt = _SqlReader.GetString("dt");

                    //  Seller Gstin
                    SelleGstin = SellerGstin;
                    // The legal name falls back to the registration master name, escaped for JSON,
                    // only when the lookup returned none; names from the lookup are inserted as
                    // received.
                    if (SellerLglNm == "")
                    {
                        LegalName = System.Web.HttpUtility.JavaScriptStringEncode(_SqlReader.GetString("OurNAme"));
                    }
                    else
                    {
                        LegalName = SellerLglNm;
                    }
                    TradeName = SellerTrdNm;
                    // Local-address handling picks the company master address over the address
                    // from the lookup.
                    if (localAdd == "1")
                    {
                        CompAdd1 = CompAddress;
                    }
                    else
                    {
                        CompAdd1 = SellerAddr1;
                    }

                    CompLoc = SellerLoc;
                    Pin = SellerPin;
                    // The State text comes from the registration master, not from the GSTIN
                    // lookup.
                    State = _SqlReader.GetString("state");
                    CompStCode = SellerStcd;




                    // Ph is added to BuyerDtls only for a non-empty mobile, as a ready-made
                    // fragment that carries its own leading comma.
                    if (!(_SqlReader.GetString("CustomerMobile").Equals("")))
                    {
                        PhoneNo = ",\"Ph\":\"" + _SqlReader.GetString("CustomerMobile") + "\"";
                    }

                    // A buyer that is not active or a failed lookup ends the build with "0", just
                    // like the seller check.
                    if ((GetBuyerDetail(connectionString, _SqlReader.GetString("PartyGstin"))) != 1)
                    {
                        return "0";
                    }
                    if (buyerLegalName == "")
                    {
                        buyerLegalName = System.Web.HttpUtility.JavaScriptStringEncode(_SqlReader.GetString("CustomerName"));
                    }
                    // Either the company setting or the BuyerLocalAdd debug switch replaces the
                    // lookup's location and pincode with the party's own address lines and pin;
                    // Addr1 still comes from the lookup.
                    if ((buyerLocalAddFlag == "1") ||(BuyerLocalAdd == "Y"))
                    {
                        buyerAddrLoc = _SqlReader.GetString("BuyerAdd1") + "," + _SqlReader.GetString("BuyerAdd");
                        buyerAddrPncd = _SqlReader.GetString("pin1");
                    }
              

                }
                SqlConnection.Close();


            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GetGenerateIRNJson : Database connection exeption ganaretionApi:" + ex);
                return "0";
            }
            //get inventory 
            try
            {

                string SQLString = "";

                // These types read InventoryTable lines through a UNION of two queries. Type 18
                // reads UpdateGSTFormTable rows through GST-applicable account entries, and any
                // other code leaves SQLString empty.
                if (DocumentTypeCode == 4 || DocumentTypeCode == 5|| DocumentTypeCode==39 || DocumentTypeCode == 28 || DocumentTypeCode == 36)
                {
                    string Condition1_Str = "";
                    string Condition2_Str = "";
                    string Condition3_Str = "";

                    // When the goods HSN equals the labour HSN, the labour tax is folded into the
                    // goods line. Otherwise the goods line keeps only its own tax, its value
                    // leaves out the labour part, and the second query emits that part as a
                    // separate line.
                    Condition1_Str = "IF(b.HsnCode = b.HsnCodeLabour, b.cgstamt + b.cGstAmtLabour, b.cgstamt)";
                    Condition2_Str = "IF(b.HsnCode = b.HsnCodeLabour, b.sgstamt + b.sGstAmtLabour, b.sgstamt)";
                    Condition3_Str = "IF(b.HsnCode = b.HsnCodeLabour, b.igstamt + b.iGstAmtLabour, b.igstamt)";

                    // Line amount is the amount plus the optional packing, studded-discount and
                    // add/less fragments, minus the studded, multi-metal and flagged
                    // bottom-discount amounts, plus addon charges. Example with no fragments, flag
                    // 0 and the same HSN: 10000 - (500 + 0 - 200 + 0) - 0 = 9700.
                    string SQLStringA = " SELECT c.description AS ProName,b.rate,(b.amount " + strPacking + StudedDiscountSign + otherAddCharSign + " - (b.Studedamount + b.Multimetalamount - b.addoncharges+ (b.bottomdiscount*"+ Packingflag + " ))) - IF(b.HsnCode = b.HsnCodeLabour,  0, b.TaxableAmountLabour) AS amount,(b.amount " + strPacking + StudedDiscountSign + otherAddCharSign + " - (b.Studedamount + b.Multimetalamount - b.addoncharges+ (b.bottomdiscount*" + Packingflag + " ))) - IF(b.HsnCode = b.HsnCodeLabour,  0, b.TaxableAmountLabour) AS assamt, IFNULL(f.fieldvalue,'') as uqccode1 , d.FieldValue AS HsnCode, e.fieldvalue AS hsndesc ,IF(MID(f1.FieldValue, 1, 1) = 'S', 'Y', 'N') AS IsService ,b.qty2 AS qty,IFNULL(g.FieldValue,'') AS QUCCode, b.hsncode as hsncode1, c.description, b.hsncode as hsncode2, " + Condition1_Str + " AS cgst, " + Condition2_Str + " AS sgst, " + Condition3_Str + " AS igst,b.cgstper + b.sgstper + b.igstper AS GstRate, b.amount +  b.addlessamount + b.cgstamt + b.sgstamt + b.igstamt +"+Condition1_Str+"+"+Condition2_Str+"+"+Condition3_Str+" - IF(b.HsnCode = b.HsnCodeLabour,  0, b.TaxableAmountLabour) AS TotitemVal,b.cessamt as CessAmt,b.cessper AS CessPer,a.netamount+a.advanceamount+IF(a.urdamount, a.urdamount,IF(a.documenttypecode=4,a.ExchangeAmountTotal,0)) AS NetAmount , if(("+ Condition1_Str + "+"+ Condition2_Str + "+"+Condition3_Str+")<> 0, 1, 0) as ConsiderInQuery  FROM DocumentMainTable a JOIN InventoryTable b ON a.compcode = b.compcode AND a.owncode = b.documentowncode AND b.inventorySubType = 1  JOIN PrimeMasters c ON b.compcode = c.compcode AND b.itemcode = c.mastercode AND c.mastertype = 5  JOIN PrimeMasterDetails d ON b.compcode = d.compcode AND b.hsncode = d.mastercode AND d.mastertype = 157 AND d.FieldNo = 20  JOIN PrimeMasterDetails e ON b.compcode = e.compcode AND b.hsncode = e.mastercode AND e.mastertype = 157 AND e.FieldNo = 10  LEFT JOIN PrimeMasterDetails f ON b.compcode = f.compcode AND b.itemcode = f.mastercode AND f.mastertype = 5 AND f.FieldNo = 870  JOIN PrimeMasterDetails f1 ON b.compcode = f1.compcode AND b.hsncode = f1.mastercode AND f1.mastertype = 157 AND f1.FieldNo = 120  LEFT JOIN SecondaryMasterDetails g ON f.compcode = g.compcode AND f.FieldValue = g.mastercode AND g.mastertype = 160 AND g.FieldNo = 20  WHERE a.compcode = 1 AND a.owncode = " + OwnCode + " ";

                    // For the second query the conditions are reversed: labour tax counts only
                    // when the labour HSN differs, so a document with matching HSNs yields labour
                    // rows with zero tax.
                    Condition1_Str = "IF(b.HsnCode = b.HsnCodeLabour, 0, b.cGstAmtLabour)";
                    Condition2_Str = "IF(b.HsnCode = b.HsnCodeLabour, 0, b.sGstAmtLabour)";
                    Condition3_Str = "IF(b.HsnCode = b.HsnCodeLabour, 0, b.iGstAmtLabour)";


                    // Each line also yields a Making row valued at TaxableAmountLabour, with
                    // quantity 0 and taxed at the labour rates. NetAmount uses the same
                    // document-level expression in both queries: net plus advance plus the URD
                    // amount when it is non-zero, otherwise the exchange total for type 4 only.
                    string SQLStringB = " SELECT c.description AS ProName,b.TaxableAmountLabour as rate,b.TaxableAmountLabour AS amount,b.TaxableAmountLabour AS assamt, IFNULL(f.fieldvalue,'') as uqccode1 , d.FieldValue AS HsnCode, e.fieldvalue AS hsndesc ,IF(MID(f1.FieldValue, 1, 1) = 'S', 'Y', 'N') AS IsService ,0 AS qty,IFNULL(g.FieldValue,'') AS QUCCode, b.HsnCodeLabour  as hsncode1, 'Making' as description, b.HsnCodeLabour  as hsncode2, " + Condition1_Str + " AS cgst, " + Condition2_Str + " AS sgst, " + Condition3_Str + " AS igst,b.cgstperLabour + b.sgstperLabour + b.igstperLabour AS GstRate, b.TaxableAmountLabour AS TotitemVal,0 as CessAmt,0 AS CessPer,a.netamount+a.advanceamount+IF(a.urdamount, a.urdamount,IF(a.documenttypecode=4,a.ExchangeAmountTotal,0)) AS NetAmount, if((" + Condition1_Str + "+" + Condition2_Str + "+" + Condition3_Str + ")<> 0, 1, 0) as ConsiderInQuery  FROM DocumentMainTable a JOIN InventoryTable b ON a.compcode = b.compcode AND a.owncode = b.documentowncode AND b.inventorySubType = 1  JOIN PrimeMasters c ON b.compcode = c.compcode AND b.itemcode = c.mastercode AND c.mastertype = 5  JOIN PrimeMasterDetails d ON b.compcode = d.compcode AND b.HsnCodeLabour = d.mastercode AND d.mastertype = 157 AND d.FieldNo = 20  JOIN PrimeMasterDetails e ON b.compcode = e.compcode AND b.HsnCodeLabour = e.mastercode AND e.mastertype = 157 AND e.FieldNo = 10  LEFT JOIN PrimeMasterDetails f ON b.compcode = f.compcode AND b.itemcode = f.mastercode AND f.mastertype = 5 AND f.FieldNo = 870  JOIN PrimeMasterDetails f1 ON b.compcode = f1.compcode AND b.HsnCodeLabour = f1.mastercode AND f1.mastertype = 157 AND f1.FieldNo = 120  LEFT JOIN SecondaryMasterDetails g ON f.compcode = g.compcode AND f.FieldValue = g.mastercode AND g.mastertype = 160 AND g.FieldNo = 20  WHERE a.compcode = 1 AND a.owncode = " + OwnCode + " ";

                    // Rows whose three taxes sum to zero are dropped through ConsiderInQuery,
                    // which removes the empty labour rows and also any untaxed goods line.
                    // Example: goods HSN differs from labour and labour taxable 800 is at 3%, so
                    // the goods row and a Making row of 800 with 24 tax both remain.
                    SQLString = "select * from (" + SQLStringA.Trim() + " Union All " + SQLStringB.Trim() + ") rs1 where ConsiderInQuery = 1";
                    }
                else if(DocumentTypeCode==18) {

                    // Taxableamount fills rate, amount and assessable value; NetAmount is each
                    // row's own TotalAmount, which the loop sums across rows instead of keeping
                    // the last value.
                    SQLString = "SELECT p1.fieldvalue AS ProName ,b.Taxableamount AS Rate ,b.Taxableamount AS amount , b.Taxableamount AS assamt , b.UQCCode,p3.FieldValue AS HsnCode , p1.fieldvalue AS hsndesc ,\r\n                                       (CASE WHEN SUBSTRING(p2.FieldValue,1,1)='S' THEN 'Y' ELSE 'N' END) AS IsService  , b.UQCqty AS qty  , IFNULL(s1.FieldValue,'') AS QUCCode, b.HsnCode , p1.fieldvalue AS description , \r\n                                       b.hsncode, b.cgstamount AS cgst,b.sgstamount AS sgst,b.igstamount AS igst ,b.cgstper + b.sgstper + b.igstper AS GstRate, b.TotalAmount AS TotitemVal\r\n                                       ,b.cessamount AS CessAmt,b.cessper AS CessPer ,b.TotalAmount AS NetAmount \r\n                                       FROM DocumentMainTable a \r\n                                       JOIN AccountsTable acc ON acc.compcode=a.compcode AND acc.documentowncode=a.owncode AND acc.GSTApplicable=1\r\n                                       JOIN UpdateGSTFormTable b ON b.compcode=a.compcode AND b.accountowncode=acc.owncode\r\n                                       JOIN PrimeMasterDetails p1 ON p1.compcode=a.compcode AND p1.mastertype=157 AND p1.mastercode=b.HSNCode AND p1.fieldno=10\r\n                                       JOIN PrimeMasterDetails p2 ON p2.compcode=a.compcode AND p2.mastertype=157 AND p2.mastercode=b.HSNCode AND p2.fieldno=120\r\n                                       JOIN PrimeMasterDetails p3 ON p3.compcode=a.compcode AND p3.mastertype=157 AND p3.mastercode=b.HSNCode AND p3.fieldno=20\r\n                                       LEFT JOIN SecondaryMasterDetails s1 ON s1.compcode = a.compcode AND s1.mastertype = 160 AND s1.mastercode = b.UQCCode AND s1.Fieldno=20\r\n                                       WHERE a.compcode = 1 AND a.owncode =  "+OwnCode+" ";

                }
                if(isDebugModeEnable=="Y")
                {
                    System.Windows.Forms.MessageBox.Show("Item details - doctypecode(" + DocumentTypeCode+") - "+SQLString);
                }
                MySqlConnection SqlConnection_Item = new MySqlConnection(connectionString);
                MySqlCommand _SqlCommand_Item = new MySqlCommand(SQLString, SqlConnection_Item);
                SqlConnection_Item.Open();
                MySqlDataReader _SqlReader_Item = _SqlCommand_Item.ExecuteReader();
                while (_SqlReader_Item.Read())
                {
                    // The counter numbers SlNo from 1 and decides whether a comma must go before
                    // the item.
                    allEinvoiceAction = allEinvoiceAction + 1;

                    // Only the product name is JSON-escaped; the HSN, the unit and the numbers are
                    // inserted as read.
                    ProName = System.Web.HttpUtility.JavaScriptStringEncode(_SqlReader_Item.GetString("ProName"));
                    IsService = _SqlReader_Item.GetString("IsService"); // Condition

                    hsncode = _SqlReader_Item.GetString("HsnCode");

                    // String.Format uses the current culture, so these two-decimal texts and the
                    // Convert.ToDecimal calls that parse them back below both follow the machine's
                    // number format.
                    Qty = String.Format("{0:0.00}", _SqlReader_Item.GetDecimal("qty"));
                    Rate = String.Format("{0:0.00}", _SqlReader_Item.GetDecimal("rate"));
                    Amt = String.Format("{0:0.00}", _SqlReader_Item.GetDecimal("amount"));
                    Assamt = String.Format("{0:0.00}", _SqlReader_Item.GetDecimal("assamt"));
                    GstRt = String.Format("{0:0.00}", _SqlReader_Item.GetDecimal("GstRate"));

                    Sgst = String.Format("{0:0.00}", _SqlReader_Item.GetDecimal("sgst"));
                    Igst = String.Format("{0:0.00}", _SqlReader_Item.GetDecimal("igst"));
                    Cgst = String.Format("{0:0.00}", _SqlReader_Item.GetDecimal("cgst"));
                    CessAmt = String.Format("{0:0.00}", _SqlReader_Item.GetDecimal("CessAmt"));
                    CessRt = String.Format("{0:0.00}", _SqlReader_Item.GetDecimal("CessPer"));
                    // TotItemVal is recomputed here as assessable value plus the three taxes plus
                    // cess, rather than taken from the TotitemVal column: 9700 + 145.50 + 145.50 +
                    // 0 + 0 = 9991.00.
                    TotItemVal = String.Format("{0:0.00}", _SqlReader_Item.GetDecimal("assamt") + _SqlReader_Item.GetDecimal("sgst") + _SqlReader_Item.GetDecimal("cgst") + _SqlReader_Item.GetDecimal("igst") + _SqlReader_Item.GetDecimal("CessAmt"));
                    QUnit = _SqlReader_Item.GetString("QUCCode");


                    decimal AssVal = Math.Round( Convert.ToDecimal(Assamt), 2);
                    decimal GstRate = Math.Round(Convert.ToDecimal(GstRt), 2);
                    decimal _Sgst = Math.Round(Convert.ToDecimal(Sgst), 2);
                    decimal _Cgst = Math.Round(Convert.ToDecimal(Cgst), 2);
                    decimal _Igst = Math.Round(Convert.ToDecimal(Igst), 2);

                    decimal _GstFor_AssVal = Math.Round((AssVal * GstRate) / 100, 2);
                    // Tax check: the rounded rate applied to the assessable value must match the
                    // sum of the three taxes within 0.01. At 9700 and 3% the expected tax is
                    // 291.00; cgst 145.50 plus sgst 145.50 passes, while 145.50 plus 145.52
                    // differs by 0.02 and ends the build with a message and "0".
                    decimal _GstCal = Math.Abs((_Igst + _Cgst + _Sgst) - _GstFor_AssVal);

                    var precision = (decimal)0.01;

                    if (_GstCal > precision)
                    {
                        System.Windows.Forms.MessageBox.Show("GST Amount Mismatch AssAmt : " + AssVal.ToString() + ", Rate: " + GstRate.ToString() + ", Igst: " + _Igst.ToString() + ", Cgst: " + _Cgst.ToString() + ", Sgst: " + _Sgst.ToString() + "Diffrence = " + _GstCal.ToString());
                        return "0";
                    }


                    // The first item opens the list without a comma; every later item is appended
                    // with a leading comma, giving a valid JSON array body.
                    if (allEinvoiceAction == 1)
                    {
                        _Json_string = "{\"SlNo\":\"" + allEinvoiceAction + "\",\"PrdDesc\":\"" + ProName + "\",\"IsServc\":\"" + IsService + "\"," +
                                  "\"HsnCd\":\"" + hsncode + "\",\"Qty\":" + Qty + ",\"UnitPrice\":" + Rate + ",\"TotAmt\":" + Amt + "," +
                                  "\"AssAmt\":" + Assamt + ",\"GstRt\":" + GstRt + "," +
                                  "\"SgstAmt\":" + Sgst + ",\"IgstAmt\":" + Igst + ",\"CgstAmt\":" + Cgst + "," +
                                  "\"CesRt\":" + CessRt + ",\"CesAmt\":" + CessAmt + ",\"TotItemVal\":" + TotItemVal + ",\"Unit\":\"" + QUnit + "\"}";
                    }
                    else
                    {
                        _Json_string = _Json_string + ",{\"SlNo\":\"" + allEinvoiceAction + "\",\"PrdDesc\":\"" + ProName + "\",\"IsServc\":\"" + IsService + "\"," +
                                      "\"HsnCd\":\"" + hsncode + "\",\"Qty\":" + Qty + ",\"UnitPrice\":" + Rate + ",\"TotAmt\":" + Amt + "," +
                                      "\"AssAmt\":" + Assamt + ",\"GstRt\":" + GstRt + "," +
                                      "\"SgstAmt\":" + Sgst + ",\"IgstAmt\":" + Igst + ",\"CgstAmt\":" + Cgst + "," +
                                      "\"CesRt\":" + CessRt + ",\"CesAmt\":" + CessAmt + ",\"TotItemVal\":" + TotItemVal + ",\"Unit\":\"" + QUnit + "\"}";
                    }

                    // Totals add the unrounded column values, so ValDtls can differ by a cent from
                    // the sum of the rounded item texts.
                    tot_assamt = tot_assamt + _SqlReader_Item.GetDecimal("assamt");
                    tot_cgst = tot_cgst + _SqlReader_Item.GetDecimal("cgst");
                    tot_sgst = tot_sgst + _SqlReader_Item.GetDecimal("sgst");
                    tot_igst = tot_igst + _SqlReader_Item.GetDecimal("igst");
                    tot_CessAmt = tot_CessAmt + _SqlReader_Item.GetDecimal("CessAmt");
                    // For type 18, NetAmount is summed across rows; for other types every row
                    // carries the same document amount, so the last row's value is kept.
                    tot_bill_amt = DocumentTypeCode == 18 ? tot_bill_amt + _SqlReader_Item.GetDecimal("NetAmount") : _SqlReader_Item.GetDecimal("NetAmount");
                }
                SqlConnection_Item.Close();



                //final qyery for total items
                tot_assamts = String.Format("{0:0.00}", (tot_assamt));
                tot_cgsts = String.Format("{0:0.00}", tot_cgst);
                tot_sgsts = String.Format("{0:0.00}", tot_sgst);
                tot_igsts = String.Format("{0:0.00}", tot_igst);
                tot_CessAmts = String.Format("{0:0.00}", tot_CessAmt);
                decimal testval;
                // The computed invoice value: total assessable value plus all taxes and cess.
                testval = (tot_assamt + tot_cgst + tot_sgst + tot_igst + tot_CessAmt);

                other = String.Format("{0:0.00}", 0);
                stud = String.Format("{0:0.00}", 0);

                // With N, the stored bill amount is the invoice total and the gap becomes a
                // discount or other charge: a bill of 10050 against a computed 10000 gives OthChrg
                // 50.00, and a bill of 9990 gives Discount 10.00. With Y, the computed value is
                // the total and both stay 0.00.
                if (NetAmtStatus == "N")
                {
                    String.Format("{0:0.00}", tot_bill_amt);
                    if ((tot_bill_amt - testval) < 0)
                    {
                        stud = String.Format("{0:0.00}", testval - tot_bill_amt);
                    }
                    else
                    {
                        other = String.Format("{0:0.00}", tot_bill_amt - testval);
                    }
                    netAmount = String.Format("{0:0.00}", tot_bill_amt);
                }
                else
                {
                    netAmount = String.Format("{0:0.00}", testval);
                    String.Format("{0:0.00}", testval);
                }

                // Version 1.1, B2B supply under the GST scheme. Buyer State is sent empty, Pos and
                // Stcd both use the buyer state code, and Pin values are written as bare numbers.
                RawJsonstr = "{\"Version\":\"1.1\",\"Irn\":\"\",\"TranDtls\":{\"TaxSch\":\"GST\",\"SupTyp\":\"B2B\"},\"DocDtls\":{\"Typ\":\"" + DocSer + "\",\"No\":\"" + DocNo + "\",\"Dt\":\"" + DocDt + "\"}," +
       "\"SellerDtls\":{\"Gstin\":\"" + SelleGstin + "\",\"LglNm\":\"" + LegalName + "\",\"TrdNm\":\"" + TradeName + "\",\"Addr1\":\"" + CompAdd1 + "\",\"Loc\":\"" + CompLoc + "\",\"Pin\":" + Pin + ",\"State\":\"" + State + "\",\"Stcd\":\"" + CompStCode + "\"}," +
       "\"BuyerDtls\":{\"Gstin\":\"" + buyerGstin + "\",\"LglNm\":\"" + buyerLegalName + "\",\"Pos\":\"" + buyerStateCode + "\",\"Addr1\":\"" + buyerAddr1 + "\",\"Loc\":\"" + buyerAddrLoc + "\",\"Pin\":" +buyerAddrPncd + ",\"State\":\"\",\"Stcd\":\"" + buyerStateCode + "\"" + PhoneNo + "},\"ItemList\":[" + _Json_string + "],\"ValDtls\":{\"AssVal\":" + tot_assamts
       + ",\"CgstVal\":" + tot_cgsts + ",\"SgstVal\":" + tot_sgsts + ",\"IgstVal\":" + tot_igsts
       + ",\"CesVal\":" + tot_CessAmts + ",\"Discount\": " + stud + ",\"OthChrg\":" + other + ",\"TotInvVal\":" + netAmount + "}}"; ;
            
                if(isDebugModeEnable=="Y")
                {
                    System.Windows.Forms.MessageBox.Show("e-Invoice Debug Json : " + RawJsonstr);
                }

                // The plain JSON is AES-encrypted with the session key and wrapped in an envelope
                // with the GSTIN, ciphered user name and token; RawJsonstr keeps the plain text
                // for storage and logs.
                var EncrySAPIp = EncryptBySymmetricKey(RawJsonstr, DecrypSEK);
                string username = SimpleCipherUtility.cipher(UserName);
                string password = SimpleCipherUtility.cipher(pass);
                _Json_string = "{\"gstin\":\"" + GstIn + "\",\"userName\":\"" + username + "\",\"authToken\":\"" + AuthToken + "\",\"data\":\"" + EncrySAPIp + "\"}";
          
                return _Json_string;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GetGenerateIRNJson: Exception Get bill json :" + ex);
                return "0";
            }
        }
        /// <summary>
        /// Builds the encrypted cancel envelope for the IRN on the document's EInvoiceTable row
        /// with INVOICEACTION 1. If several rows match, the last one read wins; with none, the Irn
        /// is empty. The payload is encrypted with the session key read directly from APISettings,
        /// and the plain payload is left in RawCancelJsonstr. A failure shows a message and returns
        /// an empty string.
        /// </summary>
        public static string GetCancelIRNJson(string connectionString, Int64 Owncode)
        {
            string IRN = "";
            string _Json_string = "";
            string usedDecrypt = "";
            try
            {
                string Query = "SELECT IRN,USEDDECRYPTEDSEK FROM EInvoiceTable WHERE compcode=1 AND invoiceaction=1 and documentowncode=" + Owncode + ";";
                MySqlConnection myConnection = new MySqlConnection(connectionString);
                MySqlCommand myCommand = new MySqlCommand(Query, myConnection);
                myConnection.Open();
                MySqlDataReader sqlReader = myCommand.ExecuteReader();
                while (sqlReader.Read())
                {
                    IRN = sqlReader.GetString("IRN");
                }
                myConnection.Close();

                string _ExistIRN_string = " Select ApiKey2 FROM APISettings WHERE owncode=51;";
                using (MySqlConnection _SqlConnection = new MySqlConnection(connectionString))
                {
                    _SqlConnection.Open();
                    MySqlDataReader _Sqldr = new MySqlCommand(_ExistIRN_string, _SqlConnection).ExecuteReader();
                    while (_Sqldr.Read())
                    {
                        usedDecrypt = _Sqldr.GetString("ApiKey2");
                    }
                    _SqlConnection.Close();
                }


                // The payload carries only the IRN with reason code 1 and a fixed remark; GSTIN,
                // user and token travel in the envelope.
                RawCancelJsonstr = "{\"Irn\":\"" + IRN + "\",\"CnlRsn\":\"1\",\"CnlRem\":\"Wrong entry\"}";
                // Encrypted with ApiKey2 read just above rather than with DecrypSEK; both are
                // taken from the same column.
                var EncrySAPIp = EncryptBySymmetricKey(RawCancelJsonstr, usedDecrypt);

                string username = SimpleCipherUtility.cipher(UserName);
                string password = SimpleCipherUtility.cipher(pass);
                _Json_string = "{\"gstin\":\"" + GstIn + "\",\"userName\":\"" + username + "\",\"authToken\":\"" + AuthToken + "\",\"data\":\"" + EncrySAPIp + "\"}";
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GetGenerateIRNJson: Exception set cancel json  :" + ex);
            }
            return _Json_string;
        }
        //for Gonaret ewaybill
        public static string GetEwaybillIRNJson(string connectionString, Int64 Owncode, string IRN)
        {
            // Builds an encrypted e-way envelope with the Data field for the IRN passed in, with
            // the transport details fixed in the payload. The plain text goes into
            // RawCancelJsonstr and overwrites any cancel payload kept there. Failures return an
            // empty string after a message box.
            string usedDecrypt = "";
            string _Json_string = "";
            try
            {
                string Query = "SELECT IRN,USEDDECRYPTEDSEK FROM EInvoiceTable WHERE compcode=1 AND documentowncode=" + Owncode + ";";
                MySqlConnection myConnection = new MySqlConnection(connectionString);
                MySqlCommand myCommand = new MySqlCommand(Query, myConnection);
                myConnection.Open();
                MySqlDataReader sqlReader = myCommand.ExecuteReader();
                while (sqlReader.Read())
                {
                    sqlReader.GetString("IRN");
                }
                myConnection.Close();

                string _ExistIRN_string = " Select ApiKey2 FROM APISettings WHERE owncode=51;";
                using (MySqlConnection _SqlConnection = new MySqlConnection(connectionString))
                {
                    _SqlConnection.Open();
                    MySqlDataReader _Sqldr = new MySqlCommand(_ExistIRN_string, _SqlConnection).ExecuteReader();
                    while (_Sqldr.Read())
                    {
                        usedDecrypt = _Sqldr.GetString("ApiKey2");
                    }
                    _SqlConnection.Close();
                }


                RawCancelJsonstr = "{\"Irn\":\"" + IRN + "\",\"Distance\": 0,\"TransMode\": \"1\",\"TransId\": \"12AWGPV7107B1Z1\",\"TransName\": \"trans name\",\"TrnDocDt\": \"05/08/2020\",\"TrnDocNo\": \"TRAN/DOC/11\",\"VehNo\": \"KA12ER1234\",\"VehType\": \"R\"}";
                var EncrySAPIp = EncryptBySymmetricKey(RawCancelJsonstr, usedDecrypt);

                _Json_string = "{\"Data\":\"" + EncrySAPIp + "\"}";
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GetGenerateIRNJson : Exception set cancel json  :" + ex);
            }
            return _Json_string;
        }
        //To get Our Info
        public static void getOurInfo(string connectionString, Int64 owncode)
        {
            // Loads the API credentials, our GSTIN, the state and the document type for one
            // document from the registration master linked through OurGstCode, and the company
            // address from the company master. When no row matches, the statics keep their
            // previous values. Errors show a message box and are otherwise swallowed.
            try
            {
                // Field numbers pick the registration fields named by the aliases (50 client id,
                // 60 user name, 70 password, 90 client secret, 10 state, 20 GSTIN) and the two
                // address lines of master type 3.
                string SQLGetOurinfo =@" SELECT a.documenttypecode AS DocTypeCode,e.fieldvalue AS ClientId,f.FieldValue AS UserName,g.FieldValue AS Pass,h.FieldValue AS SEK,i.fieldvalue AS Client_Secret,j.fieldvalue AS State,
                                   k.fieldvalue AS GstIn ,l.fieldvalue AS Add1 ,m.fieldvalue AS Add2
                                   FROM DocumentMainTable a JOIN PrimeMasterDetails e ON a.compcode = e.compcode AND a.OurGstCode = e.mastercode AND e.mastertype = 155 AND e.fieldno = 50 
                                   JOIN PrimeMasterDetails f ON a.compcode = f.compcode AND a.OurGstCode = f.mastercode AND f.mastertype = 155 AND f.fieldno = 60
                                   JOIN PrimeMasterDetails g ON a.compcode = g.compcode AND a.OurGstCode = g.mastercode AND g.mastertype = 155 AND g.fieldno = 70 
                                   JOIN PrimeMasterDetails h ON a.compcode = h.compcode AND a.OurGstCode = h.mastercode AND h.mastertype = 155 AND h.fieldno = 80
                                   JOIN PrimeMasterDetails i ON a.compcode = i.compcode AND a.OurGstCode = i.mastercode AND i.mastertype = 155 AND i.fieldno = 90
                                   JOIN PrimeMasterDetails j ON a.compcode = j.compcode AND a.OurGstCode = j.mastercode AND j.mastertype = 155 AND j.fieldno = 10   
                                   JOIN PrimeMasterDetails k ON a.compcode = k.compcode AND a.OurGstCode = k.mastercode AND k.mastertype = 155 AND k.fieldno = 20
                                   JOIN PrimeMasterDetails l ON a.compcode = l.compcode AND l.mastertype = 3 AND l.fieldno = 20
                                   JOIN PrimeMasterDetails m ON a.compcode = m.compcode AND m.mastertype = 3 AND m.fieldno = 30
                                   WHERE a.compcode = 1 AND a.owncode = " + owncode + ";";
                MySqlConnection SqlConnectionOurinfo = new MySqlConnection(connectionString);
                SqlConnectionOurinfo.Open();
                MySqlDataReader _SqlReaderOurinfo = new MySqlCommand(SQLGetOurinfo, SqlConnectionOurinfo).ExecuteReader();
                while (_SqlReaderOurinfo.Read())
                {
                    ClientID = _SqlReaderOurinfo.GetString("ClientId");
                    UserName = _SqlReaderOurinfo.GetString("UserName");
                    pass = _SqlReaderOurinfo.GetString("Pass");
                    Client_Secret = _SqlReaderOurinfo.GetString("Client_Secret");
                    GstIn = _SqlReaderOurinfo.GetString("GstIn");
                    State = _SqlReaderOurinfo.GetString("State");
                    // GetInt32 requires the type code to fit in an int; the value is then widened
                    // into the long field.
                    DocumentTypeCode = _SqlReaderOurinfo.GetInt32("DocTypeCode");
                    CompAddress = _SqlReaderOurinfo.GetString("Add1") + " " + _SqlReaderOurinfo.GetString("Add2");
                }
                SqlConnectionOurinfo.Close();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("getOurInfo : Database connection error :" + ex);
            }
        }
        // To Get API file Setting Detail
        public static void getApiSetiingDetail(string connectionString)
        {
            // Loads the endpoint, relative paths, header values, public key and token expiry from
            // the APISettings row with owncode 51, the row AuthenticationAPI updates. Errors are
            // swallowed with no message and earlier values stay, so a missing row only shows up
            // once a request URL is built.
            try
            {
                string SQLGetOurinfo = "SELECT EndPoint,ApiKey4,TokenExpiryDate,HeaderKey1,HeaderKey2,HeaderKey3,HeaderKey4,HeaderKey5,HeaderKey6,HeaderKey7 FROM APISettings WHERE owncode=51;";
               

                MySqlConnection SqlConnectionOurinfo = new MySqlConnection(connectionString);
                SqlConnectionOurinfo.Open();
                MySqlDataReader _SqlReaderOurinfo = new MySqlCommand(SQLGetOurinfo, SqlConnectionOurinfo).ExecuteReader();
                while (_SqlReaderOurinfo.Read())
                {
                    EndPoint = _SqlReaderOurinfo.GetString("EndPoint");
                    Authurl = _SqlReaderOurinfo.GetString("HeaderKey1");
                    InvoiceUrl = _SqlReaderOurinfo.GetString("HeaderKey2");
                    InCancelUrl = _SqlReaderOurinfo.GetString("HeaderKey3");
                    GstInfoUrl = _SqlReaderOurinfo.GetString("HeaderKey4");
                    // This path is fixed here instead of read from a column, and is appended to
                    // EndPoint like the others.
                    GetIrnDetailsByDocNoUrl = "/einv/irnbydocdetails";
                    TokenExpiryDate = _SqlReaderOurinfo.GetString("TokenExpiryDate");

                    PublicKey = _SqlReaderOurinfo.GetString("ApiKey4");
                    SellatoAuthorization = _SqlReaderOurinfo.GetString("HeaderKey5");
                    Xkey = _SqlReaderOurinfo.GetString("HeaderKey6");
                    sProgramKey = _SqlReaderOurinfo.GetString("HeaderKey7");
                }
                SqlConnectionOurinfo.Close();
            }
            catch (Exception ex)
            {
            }
        }
        //QrFunction
        [DllExport("GenerateQrCode", CallingConvention = CallingConvention.StdCall)]
        public static string GenerateQrCode(string qrData, string fname)
        {
           
            // Exported through DllExport with the stdcall convention so native callers can render
            // a QR image. The text is encoded at error-correction level Q, drawn at 20 pixels per
            // module and saved as JPEG to fname. Returns "0" whether or not the image was written,
            // and failures appear in a message box.
            GetDebugStatus();
            if(isDebugModeEnable2=="Y")
            {
                System.Windows.Forms.MessageBox.Show("Qr Code Data : "+qrData);
            }
            try
            {
                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                // The two false flags turn off forced UTF-8 and the UTF-8 byte-order mark, and -1
                // lets the library choose the smallest QR version that fits the text.
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(qrData, QRCodeGenerator.ECCLevel.Q, false, false, QRCodeGenerator.EciMode.Default, -1);
                QRCode qrCode = new QRCode(qrCodeData);

                Bitmap qrCodeImage = qrCode.GetGraphic(20);
                qrCodeImage.Save(fname,ImageFormat.Jpeg);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GenerateQrCode : GenerateQrCode exception:" + ex);
                
            }
            return "0";
        }

     //  for finfing gstin info
        public static string BuyerGSTINDetails(string connectionString,string OwrGstin,string InfoGstin,string UName,string UPass)
        {
            // Standalone GSTIN lookup for callers outside the invoice flow. Our GSTIN and
            // credentials arrive as arguments and overwrite the shared statics, the token is
            // refreshed if it is near expiry, and the reply is returned as pipe-separated text.
            // Errors come back as text starting with "0:" rather than message boxes, apart from
            // any raised while handling token expiry.
            GstIn = OwrGstin;
            UserName = UName;
            pass = UPass;
            string responseContent = "";
            string encryptString = "";
            string decryptJson = "";
            getApiSetiingDetail(connectionString);
            //To check Token expiry
            try
            {
                DateTime currentTime = System.DateTime.Now;
                DateTime newTime = currentTime.AddMinutes(10);
                DateTime date = System.Convert.ToDateTime(TokenExpiryDate, System.Globalization.CultureInfo.InvariantCulture);
                if (newTime > date)
                {
                    // 15 is passed only as the owncode under which AuthenticationAPI records its
                    // history entry.
                    AuthenticationAPI(connectionString, 15);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GenerateSellatoIRNAPI :  Time Date Exception:" + ex);
            }
            string apiendpoint = GstInfoUrl;
            //A.decrypt Sek Key
            try
            {
                string _ExistIRN_string = "SELECT ApiKey4,ApiKey2,ApiKey3 FROM APISettings WHERE owncode=51;";
                using (MySqlConnection _SqlConnection = new MySqlConnection(connectionString))
                {
                    _SqlConnection.Open();
                    MySqlDataReader _Sqldr = new MySqlCommand(_ExistIRN_string, _SqlConnection).ExecuteReader();
                    while (_Sqldr.Read())
                    {
                        PublicKey = _Sqldr.GetString("ApiKey4");
                        DecrypSEK = _Sqldr.GetString("ApiKey2");
                        AuthToken = _Sqldr.GetString("ApiKey3");
                    }
                    _SqlConnection.Close();
                }
            }
            catch (Exception ex)
            {
            }
            string username = SimpleCipherUtility.cipher(UserName);
            string password = SimpleCipherUtility.cipher(pass);
            string gstInfoReqsonString = "{\"gstin\":\"" + GstIn + "\",\"userName\":\"" + username + "\",\"authToken\":\"" + AuthToken + "\",\"gstinInfo\":\"" + InfoGstin + "\"}";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(EndPoint + apiendpoint);
                httpWebRequest.KeepAlive = false;

                byte[] data = System.Text.Encoding.ASCII.GetBytes(gstInfoReqsonString);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers["Authorization"] = SellatoAuthorization;
                httpWebRequest.Headers["X-key"] = Xkey;
                httpWebRequest.ContentLength = data.Length;
                WebHeaderCollection header = httpWebRequest.Headers;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                responseContent = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                var obj = serializer.Deserialize<GstInInfo>(responseContent);
                if (obj.status == 1)
                {
                    encryptString = DecryptBySymmetricKeyjson(obj.Data, DecrypSEK);

                    JavaScriptSerializer _QrokenString = new JavaScriptSerializer();
                    var _GSTDetailsBuyer = _QrokenString.Deserialize<GSTDetails>(encryptString);

                    //buyerGstin
                    buyerGstin = _GSTDetailsBuyer.Gstin + "| ";
                    //buyerTradeName
                    buyerTradeName = _GSTDetailsBuyer.TradeName + "| ";
                    //buyerLegalName
                    buyerLegalName = _GSTDetailsBuyer.LegalName + "| ";
                    //buyerAddr1
                    buyerAddrBnm = _GSTDetailsBuyer.AddrBnm + "| ";
                    buyerAddrBno = _GSTDetailsBuyer.AddrBno + "| ";
                    buyerAddrFlno = _GSTDetailsBuyer.AddrFlno + "| ";
                    buyerAddrSt = _GSTDetailsBuyer.AddrSt + "| ";

                    buyerAddrLoc = _GSTDetailsBuyer.AddrLoc + "| ";
                    buyerStateCode = _GSTDetailsBuyer.StateCode + "| ";
                    buyerAddrPncd = _GSTDetailsBuyer.AddrPncd +"| ";
                    buyerTxpType = _GSTDetailsBuyer.TxpType + "| ";
                    buyerStatus = _GSTDetailsBuyer.Status+ "| ";
                    buyerBlkStatus = _GSTDetailsBuyer.BlkStatus + "| ";
                    // Field order: GSTIN, legal name, trade name, building name, number, floor,
                    // street, location, state, state code, pincode, taxpayer type, status and
                    // block status, each followed by a pipe and a space. buyerState is not set on
                    // this path and carries whatever an earlier call left in it.
                    decryptJson = buyerGstin + buyerLegalName + buyerTradeName + buyerAddrBnm + buyerAddrBno + buyerAddrFlno +
                    buyerAddrSt + buyerAddrLoc + buyerState + buyerStateCode + buyerAddrPncd + buyerTxpType + buyerStatus + buyerBlkStatus;
                }
                else
                {
                    buyerGstin = "";
                    buyerTradeName = "";
                    buyerLegalName = "";
                    buyerAddrLoc = "";
                    buyerStateCode = "";
                    buyerState = "";
                    buyerAddrPncd = "";
                    // Only the first error message is returned, after the "0:" prefix that marks
                    // failure to the caller.
                    decryptJson = "0:ErrorMsg - " + obj.ErrorDetails[0].ErrorMessage;
                }
                return decryptJson;
            }
            catch (Exception ex)
            {
                return "0:Exception BuyerDetail  :" + ex;
            }
        }
        //HSNCODE Detail Get
        public static string GetHSNCode(string connectionString, string HSNCode, string TenantCode)
        {
            // Queries an HSN service with a GET on the configured HsnDetails URL plus the code.
            // Returns "1" for status 1, "Fail" for any other status, and an empty string when the
            // call throws. The URL is always shown in a message box before the request.
            string url = new Ini("acmesettings.ini").GetValue("HsnDetails", "Urls", "https://crmbackend.example/api/get_hsn//") + HSNCode;

            string responseContent = "";
            string Status = "";
            try
            {
                System.Windows.Forms.MessageBox.Show("rson:" + url);
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.KeepAlive = false;

                httpWebRequest.Method = "GET";
                httpWebRequest.ContentType = "application/json";
                responseContent = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                var obj = serializer.Deserialize<Hsn>(responseContent);
                if (obj.status == 1)
                {
                    Status = obj.status.ToString();

                }
                else
                {
                    Status = "Fail";
                    System.Windows.Forms.MessageBox.Show("else:");
                }
                // Strore Api History
                StoreApiHistory ApiHistory = new StoreApiHistory();
                // Logged after both status branches, but not when the request throws.
                ApiHistory.storeApiRequest(CompCode, connectionString, url, obj.status.ToString(), "", "", "Get HSNCode");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GetHSn : Exception GetIrnDetails  :" + ex);
            }
            return Status;
        }
        //06 Aug 2021
        public static string Encrypt(byte[] appKey, string publicKey)

        {

            // RSA-encrypts raw key bytes with a public key given as base64 SubjectPublicKeyInfo.
            // BouncyCastle parses the key, its modulus and exponent are copied into RSAParameters,
            // and RSACryptoServiceProvider encrypts with PKCS#1 v1.5 padding, selected by the
            // false argument. Returns base64 ciphertext, or "Error" after a message box, including
            // for keys that are not RSA.
            try

            {

                var keyBytes = Convert.FromBase64String(publicKey);

                var asymmetricKeyParameter = Org.BouncyCastle.Security.PublicKeyFactory.CreateKey(keyBytes);

                var rsaKeyParameters = (RsaKeyParameters)asymmetricKeyParameter;



                var rsaParameters = new RSAParameters();

                // ToByteArrayUnsigned drops the sign byte that a BigInteger's two's-complement
                // form can carry, leaving the plain big-endian magnitude that RSAParameters takes.
                rsaParameters.Modulus = rsaKeyParameters.Modulus.ToByteArrayUnsigned();

                rsaParameters.Exponent = rsaKeyParameters.Exponent.ToByteArrayUnsigned();


                RSACryptoServiceProvider rsaCSP = new RSACryptoServiceProvider();

                rsaCSP.ImportParameters(rsaParameters);

                byte[] dataToEncrypt = appKey;

                byte[] encryptedData = rsaCSP.Encrypt(dataToEncrypt, false);

                return Convert.ToBase64String(encryptedData);

            }

            catch (Exception e)

            {
                System.Windows.Forms.MessageBox.Show("Encrypt: EncryptAppKeyExce::" + e);

                return "Error";

            }

        }
        /// <summary>
        /// Encrypt Password and Convert it to Base64Encoded String - API Specfic
        /// </summary>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        public static string EncryptAsymmetric(string password, string Publickey)

        {

            // Same RSA steps as Encrypt, applied to the UTF-8 bytes of the password. PKCS#1 v1.5
            // padding needs 11 bytes, so a 2048-bit key accepts at most 245 bytes of input.
            try

            {

                var keyBytes = Convert.FromBase64String(Publickey);

                var asymmetricKeyParameter = Org.BouncyCastle.Security.PublicKeyFactory.CreateKey(keyBytes);

                var rsaKeyParameters = (RsaKeyParameters)asymmetricKeyParameter;



                var rsaParameters = new RSAParameters();

                rsaParameters.Modulus = rsaKeyParameters.Modulus.ToByteArrayUnsigned();

                rsaParameters.Exponent = rsaKeyParameters.Exponent.ToByteArrayUnsigned();


                RSACryptoServiceProvider rsaCSP = new RSACryptoServiceProvider();

                rsaCSP.ImportParameters(rsaParameters);

                byte[] dataToEncrypt = System.Text.Encoding.UTF8.GetBytes(password);

                byte[] encryptedData = rsaCSP.Encrypt(dataToEncrypt, false);

                return Convert.ToBase64String(encryptedData);

            }

            catch (Exception e)

            {

                System.Windows.Forms.MessageBox.Show("EncryptAsymmetric : EncryptPass::" + e);

                return "Error";

            }

        }

        /// <summary>
        /// Returns the random key of a fresh Aes instance, which is 32 bytes at the default 256-bit
        /// key size; the catch only rethrows.
        /// </summary>
        public static byte[] generateAppKey()

        {

            try

            {

                var appKey = Aes.Create().Key;

                return appKey;

            }

            catch (Exception e)

            {

                throw e;

            }

        }



        /// <summary>
        /// Unwraps the base64 encrypted session key with the given key bytes using AES in ECB mode
        /// with PKCS7 padding and no IV. The result is returned as base64, the form stored in
        /// APISettings.ApiKey2. A bad key or bad ciphertext returns "Error" after a message box.
        /// </summary>
        public static string DecryptBySymmetricKey(string encryptedSek, byte[] appkey)

        {

            try
            {

                byte[] DeryptSek = Convert.FromBase64String(encryptedSek);

                byte[] DeryptSEK = appkey;

                AesManaged tdes = new AesManaged();
                tdes.KeySize = 256;
                tdes.BlockSize = 128;
                tdes.Key = DeryptSEK;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                // ECB decrypts each 16-byte block on its own, and TransformFinalBlock processes
                // every block and strips the PKCS7 padding in one call.
                byte[] b3 = tdes.CreateDecryptor().TransformFinalBlock(DeryptSek, 0, DeryptSek.Length);

                tdes.Clear();

                return Convert.ToBase64String((b3));

            }

            catch (Exception e)

            {
                System.Windows.Forms.MessageBox.Show("DecryptBySymmetricKey : DeryptSekExce::" + e);

                return "Error";

            }

        }
        /// <summary>##20-04-2021
        /// Buyerdetails
        /// </summary>
        /// <param name="encryptjson"></param>
        /// <param name="Sek"></param>
        /// <returns></returns>
        public static string DecryptBySymmetricKeyjson(string encryptjson, string Sek)

        {

            // Decrypts a base64 Data field with the base64 session key (AES, ECB, PKCS7) and
            // returns the plaintext as UTF-8 text, normally JSON. The base64 encode and decode in
            // the middle gives back the same bytes. Failures return "Error", which callers then
            // pass to the deserializer.
            try
            {
                byte[] DeryptByte = Convert.FromBase64String(encryptjson);

                byte[] DeryptSek = Convert.FromBase64String(Sek);

                AesManaged tdes = new AesManaged();
                tdes.KeySize = 256;
                tdes.BlockSize = 128;
                tdes.Key = DeryptSek;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                byte[] b3 = tdes.CreateDecryptor().TransformFinalBlock(DeryptByte, 0, DeryptByte.Length);

                tdes.Clear();

                string json_Str = Convert.ToBase64String((b3));

                return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(json_Str));

            }

            catch (Exception e)

            {
                System.Windows.Forms.MessageBox.Show("DecryptBySymmetricKeyjson : DecryptJsonExce::" + e);

                return "Error";

            }

        }

        /// <summary>
        /// Mirror of DecryptBySymmetricKeyjson: the UTF-8 bytes of the JSON are encrypted with the
        /// base64 session key under AES ECB with PKCS7 and returned as base64. PKCS7 always adds
        /// padding, so a 32-byte input becomes 48 bytes of ciphertext, which is 64 base64
        /// characters.
        /// </summary>
        public static string EncryptBySymmetricKey(string json, string sek)

        {

            try

            {
                // The base64 round trip gives back the same UTF-8 bytes, so b1 is simply the JSON
                // encoded as UTF-8.
                byte[] b1 = Convert.FromBase64String(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json)));





                byte[] Deryptsek = Convert.FromBase64String(sek);







                AesManaged tdes = new AesManaged();

                tdes.KeySize = 256;

                tdes.BlockSize = 128;

                tdes.Key = Deryptsek;

                tdes.Mode = CipherMode.ECB;

                tdes.Padding = PaddingMode.PKCS7;



                byte[] encryptedJson = tdes.CreateEncryptor().TransformFinalBlock(b1, 0, b1.Length);

                tdes.Clear();

                return Convert.ToBase64String((encryptedJson));

            }

            catch (Exception e)

            {
                System.Windows.Forms.MessageBox.Show("EncryptBySymmetricKey : DecryptJsonExce::" + e);

                return "Error";

            }



        }

        /// <summary>
        /// Same AES ECB and PKCS7 routine as EncryptBySymmetricKey; only the text of its error
        /// message differs.
        /// </summary>
        public static string EncryptBySymmetricKeyCanceljson(string json, string sek)

        {

            try

            {
                byte[] b1 = Convert.FromBase64String(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json)));

                byte[] Deryptsek = Convert.FromBase64String(sek);





                AesManaged tdes = new AesManaged();

                tdes.KeySize = 256;

                tdes.BlockSize = 128;

                tdes.Key = Deryptsek;

                tdes.Mode = CipherMode.ECB;

                tdes.Padding = PaddingMode.PKCS7;



                byte[] encryptedJson = tdes.CreateEncryptor().TransformFinalBlock(b1, 0, b1.Length);

                tdes.Clear();

                return Convert.ToBase64String((encryptedJson));

            }

            catch (Exception e)

            {
                System.Windows.Forms.MessageBox.Show("EncryptBySymmetricKeyCanceljson : DecryptCancelIRNJsonExce::" + e);

                return "Error";

            }

        }



        /// <summary>
        /// Expands a three-part dot-separated token: the header and payload are base64url-decoded,
        /// parsed as JSON and returned as two JSON texts back to back. The third part is decoded as
        /// well, so it must also be valid base64url. Fewer than three parts, invalid JSON or a null
        /// token return "Error" after a message box.
        /// </summary>
        public static string Decode(string token)
        {
            try
            {
                var parts = token.Split('.');
                string header = parts[0];
                string payload = parts[1];

                byte[] crypto = Base64UrlDecode(parts[2]);

                JObject headerObject = JObject.Parse(Encoding.UTF8.GetString(Base64UrlDecode(header)));
                JObject payloadObject = JObject.Parse(Encoding.UTF8.GetString(Base64UrlDecode(payload)));

                // A JObject's string form is indented JSON, so the stored text is two formatted
                // objects with nothing between them.
                return headerObject + "" + payloadObject;
            }
            catch (Exception e)

            {
                System.Windows.Forms.MessageBox.Show("Decode : DeCodeExce::" + e);

                return "Error";

            }

        }



        /// <summary>
        /// Turns base64url into standard base64 by restoring '+' and '/' and re-adding padding
        /// based on the length. A length of 6 gets "==", 7 gets "=" and 8 gets none, while a length
        /// leaving remainder 1 can never be valid and throws.
        /// </summary>
        private static byte[] Base64UrlDecode(string arg)
        {

            string s = arg;


            s = s.Replace('-', '+'); // 62nd char of encoding

            s = s.Replace('_', '/'); // 63rd char of encoding

            switch (s.Length % 4) // Pad with trailing '='s
            {

                case 0:

                    break; // No pad chars in this case

                case 2:

                    s += "==";

                    break; // Two pad chars

                case 3:

                    s += "=";

                    break; // One pad char

                default:

                    throw new Exception("Illegal base64url string!");

            }

            return Convert.FromBase64String(s); // Standard base64 decoder

        }
    }







}
