/*
 * Generates and cancels e-way bills over HTTP and records each outcome in the MySQL tables
 * EWayBillDetails and APISettings. Each public operation first fills shared static fields: the
 * document's GSTIN comes from getOurInfo, and URLs, credentials, tokens and expiry times come from
 * getApiSetiingDetail. It then refreshes up to two bearer tokens in a fixed order: HAuthToken from
 * a password-grant form post, then EAuthToken, whose own request is authorised with HAuthToken.
 * The bill request is sent with EAuthToken, the JSON reply is deserialised into the nested model
 * classes, the document's EWayBillDetails row is updated, and each attempt is logged through
 * StoreApiHistory. Because every field is static, all calls share and overwrite the same tokens,
 * URLs and result strings.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using System.Net;
using System.Windows;
using MySql.Data.MySqlClient;
using System.Web.Script.Serialization;
using System.Security.Cryptography;

namespace DorteNex
{
    /// <summary>
    /// Every field and method of this class is static; the only instance types are the nested
    /// classes that JavaScriptSerializer fills from the JSON replies.
    /// </summary>
    public class EwayBillGSTHero
    {
        private static string GstHeroClientID = "";
        /// <summary>
        /// Overwritten from APISettings.HeaderKey7 by getApiSetiingDetail, and sent after "Basic "
        /// in the Authorization header of the HAuthToken request.
        /// </summary>
        private static string BasicAuthorization = "YOUR_BASIC_AUTHORIZATION";
        private static string Client_Secret = "";
        /// <summary>
        /// Filled from HeaderKey5 and HeaderVal5 of APISettings, then placed in the form body of
        /// GstHeroAuthentication.
        /// </summary>
        private static string GstHeroUserName = "";
        private static string GstHeroPass = "";
        /// <summary>
        /// Filled from HeaderKey6 and HeaderVal6, then placed in the JSON body that
        /// GenerateEWBGstHero and CancelEWBGstHero build for EwayBillAuthentication.
        /// </summary>
        private static string EwayUserName = "";
        private static string EwayPass = "";
        /// <summary>
        /// Loaded from APISettings.ApiKey3 and replaced in memory after a successful refresh; it is
        /// the bearer credential of the EAuthToken request, so it must be current before that
        /// request is made.
        /// </summary>
        private static string HAuthToken = "";
        /// <summary>
        /// Loaded from APISettings.ApiKey4 and replaced after a refresh; it is the bearer
        /// credential for both the generate and the cancel requests.
        /// </summary>
        private static string EAuthToken = "";
        private static string State = "";
        /// <summary>
        /// Set by getOurInfo from the document's GST master data and sent as the gstin header on
        /// all four HTTP requests.
        /// </summary>
        private static string GstIn = "";
        private static string PublicKey = "";
        /// <summary>
        /// Used as the complete URL, with no EndPoint prefix; it is read from HeaderKey1.
        /// </summary>
        private static string GstHeroAuthUrl = "";//end point Url 
        /// <summary>
        /// Appended to EndPoint to form the request URL; it is read from HeaderKey2.
        /// </summary>
        private static string EwayBillAuthUrl = ""; //end point Url.
        /// <summary>
        /// Path from HeaderKey3, appended to EndPoint for the generate request.
        /// </summary>
        private static string GenerateEwayUrl = "";
        /// <summary>
        /// Path from HeaderKey4, appended to EndPoint for the cancel request.
        /// </summary>
        private static string CancelEwayUrl = "";
        /// <summary>
        /// Base address from APISettings.EndPoint, prefixed to every URL except GstHeroAuthUrl.
        /// </summary>
        private static string EndPoint = "";
        /// <summary>
        /// Result string that GenerateEWBGstHero and CancelEWBGstHero set on each of their paths
        /// and then return.
        /// </summary>
        private static string Finalresponse = "";
        /// <summary>
        /// Expiry of HAuthToken as text from the TokenExpiryDate column, written as "yyyy-MM-dd
        /// HH:mm:ss" and parsed with the invariant culture.
        /// </summary>
        private static string TokenExpiryDate = "";
        /// <summary>
        /// Expiry of EAuthToken, read from the TokenExpiryTime column in the same text format.
        /// </summary>
        private static string TokenExpiryDate2 = "";
        private static byte[] AppKey;
        private static string DecrypSEK = "";
        private static long DocumentTypeCode = 0; //For DocumentType Constants like SI,CR etc.
        /// <summary>
        /// Only GenerateEWBGstHero assigns it, and both authentication methods pass its current
        /// value to the history log.
        /// </summary>
        private static string Compc = "";
        /// <summary>
        /// Accumulates the error list of a failed reply and is reset to empty before each
        /// accumulation.
        /// </summary>
        private static string Errorcode = "";
        private static string ErrMsg = "";
        /// <summary>
        /// Raw generate reply; the catch block logs whatever it holds, which is an earlier call's
        /// reply or empty if this call failed before reading a body.
        /// </summary>
        private static string GJsonResponse = "";
        /// <summary>
        /// Raw cancel reply, logged in the same way as GJsonResponse.
        /// </summary>
        private static string CJsonResponse = "";

        //Api authorization model class.
        public class GstHeroAuth
        {
            /// <summary>
            /// Property names match the JSON keys of the token reply, which JavaScriptSerializer
            /// fills directly.
            /// </summary>
            public string access_token { get; set; }
            public string token_type { get; set; }
            public string refresh_token { get; set; }
            /// <summary>
            /// Lifetime in seconds, added to DateTime.Now to compute the stored TokenExpiryDate.
            /// </summary>
            public int expires_in { get; set; }
            public string scope { get; set; }
            public string error { get; set; }

            /// <summary>
            /// Appended to the failure message when the token reply's status is not OK.
            /// </summary>
            public string error_description { get; set; }
        }

        //Auth Api model class.
        public class EwayAuth //For authorization api
        {
            public string access_token { get; set; }
            public string token_type { get; set; }
            public string refresh_token { get; set; }
            /// <summary>
            /// Seconds added to DateTime.Now to compute the stored TokenExpiryTime.
            /// </summary>
            public int expires_in { get; set; }
            public string scope { get; set; }
            public string availableApiHits { get; set; }
            public string error { get; set; }

            public string error_description { get; set; }

        }

        /// <summary>
        /// The data part of a successful generate reply; its three values are copied into
        /// EWayBillDetails.
        /// </summary>
        public class GData
        {
            public string ewayBillDate { get; set; }

            /// <summary>
            /// Deserialised as a number and converted with ToString before it is written to the
            /// ewayBillNo column.
            /// </summary>
            public long ewayBillNo { get; set; }

            public string alert { get; set; }

            /// <summary>
            /// Kept as text and stored exactly as received, like ewayBillDate.
            /// </summary>
            public string validUpto { get; set; }
        }

        public class GError
        {
            public string errorCodes { get; set; }
            public string errorMsg { get; set; }

        }

        /// <summary>
        /// Top-level generate reply: status "1" selects the success update, otherwise the error
        /// list or error_description supplies the alert text.
        /// </summary>
        public class GenerateData
        {
            public GData data { get; set; }

            public string status { get; set; }

            /// <summary>
            /// Read only when status is not "1"; if it is absent, the foreach over it throws and
            /// the outer catch records the exception instead.
            /// </summary>
            public List<GError> error { get; set; }

            public string error1 { get; set; }

            /// <summary>
            /// Used as the alert text when the HTTP status is not "OK".
            /// </summary>
            public string error_description { get; set; }
        }

        //Cancel Api response model class.
        public class CanData
        {
            /// <summary>
            /// Stored as received in EWayBillDetails.cancelDate.
            /// </summary>
            public string cancelDate { get; set; }

            public string ewayBillNo { get; set; }
        }

        public class CError
        {
            public string errorCodes { get; set; }
            public string errorMsg { get; set; }
        }

        /// <summary>
        /// Top-level cancel reply, read the same way as GenerateData: status "1" means cancelled,
        /// and error or error_description supply the failure text.
        /// </summary>
        public class CanEway
        {
            public CanData data { get; set; }

            public string status { get; set; }

            public List<CError> error { get; set; }

            public string error1 { get; set; }

            public string error_description { get; set; }
        }
        /// <summary>
        /// Holds the "ewaybill" key of the "debug" section, which GetDebugStatus reads.
        /// </summary>
        private static string isDebugModeEnable = "";
        /// <summary>
        /// Loads acmesettings.ini and shows a message box when the value is "Y"; any exception is
        /// only shown and not rethrown.
        /// </summary>
        private static void GetDebugStatus()
        {
            try
            {
                Ini Ini = new Ini("acmesettings.ini");
                Ini.Load();
                isDebugModeEnable = Ini.GetValue("debug", "ewaybill");
                if (isDebugModeEnable == "Y")
                {
                    System.Windows.MessageBox.Show("EwayBill Debug : " + isDebugModeEnable);
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show("Exception GetDebugStatus: " + e.Message);
            }
        }
        //Ganarte eway Bill function.
        public static string GenerateEWBGstHero(string connectionString, string OWNCODEstr, string Json, string CompCode)
        {
            // Stored in a static field so that the authentication methods, which take no company
            // argument, log history under this company code.
            Compc = CompCode;
            // Parsed outside any try block, so text such as "12a" throws FormatException straight
            // to the caller before any request or update.
            long OwnCode = long.Parse(OWNCODEstr);
            // Both loaders catch their own errors and only show them, so after a failure the
            // static fields keep the values from the previous call.
            getOurInfo(connectionString, OwnCode);
            getApiSetiingDetail(connectionString);
            //Authentication.
            try
            {
                // Taken once, so both expiry checks compare against the same instant.
                DateTime sCurrenttime = DateTime.Now;
                // An empty or unparsable stored value throws FormatException here, and the call
                // returns "Time Date Exception:" without updating any row.
                DateTime ExpireTime = Convert.ToDateTime(TokenExpiryDate, System.Globalization.CultureInfo.InvariantCulture);
                if (sCurrenttime > ExpireTime)
                {
                    MessageBox.Show("sCurrenttime:" + sCurrenttime + "-------ExpireTime:" + ExpireTime);
                    // Any result other than the exact success text, including its trailing space,
                    // ends the call and is returned to the caller as is.
                    string response = GstHeroAuthentication(connectionString, Json);

                    if (response != "GstHero Token Generated ")
                    {
                        return response;
                    }
                }
                // Checked after HAuthToken has been refreshed, because EwayBillAuthentication
                // sends HAuthToken as its bearer credential.
                DateTime ExpireTime2 = Convert.ToDateTime(TokenExpiryDate2, System.Globalization.CultureInfo.InvariantCulture);
                if (sCurrenttime > ExpireTime2)
                {
                    // With username u and password p this builds
                    // {"action":"ACCESSTOKEN","username":"u","password":"p"};
                    // EwayBillAuthentication masks the password by matching this exact spacing.
                    string response1 = EwayBillAuthentication(connectionString, "{\"action\":\"ACCESSTOKEN\",\"username\":\"" + EwayUserName + "\",\"password\":\"" + EwayPass + "\"}");

                    if (response1 != "Eway Token Generated")
                    {
                        return response1;
                    }

                }
            }
            catch (Exception e)
            {
                // Exceptions from the two authentication calls are caught inside them, so this
                // mainly receives date parse errors.
                return "Time Date Exception:" + e;
            }
            //Ganarate eway Bill Api
            try
            {
                // MessageBox.Show is modal, so this and every later message box blocks the call
                // until someone dismisses it.
                MessageBox.Show("Generate eway:001:" + EndPoint + GenerateEwayUrl);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                // This assignment replaces the previous one, so the process-wide protocol ends as
                // TLS 1.2 alone for all later requests made through ServicePointManager.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(EndPoint + GenerateEwayUrl);
                request.KeepAlive = false;
                // ASCII encoding turns non-ASCII characters into '?' and uses one byte per
                // character, so ContentLength equals Json.Length.
                byte[] data = Encoding.ASCII.GetBytes(Json);
                request.Method = "POST";
                request.ContentType = "application/json";
                WebHeaderCollection coleection = request.Headers;
                request.Headers["gstin"] = GstIn;
                request.Headers["X-Connector-Auth-Token"] = "YOUR_CONNECTOR_AUTH_TOKEN";
                request.Headers["action"] = "GENEWAYBILL";
                // EAuthToken is either the value loaded from ApiKey4 or the one just refreshed
                // above.
                request.Headers["Authorization"] = "Bearer " + EAuthToken;
                MessageBox.Show("EAuthToken:" + EAuthToken);
                request.ContentLength = data.Length;
                var k = request.Headers;

                using (var stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                // HttpWebRequest throws WebException for error status codes, so those replies go
                // to the catch block, and the EWayBillDetails row is left unchanged.
                HttpWebResponse Genrsponse = (HttpWebResponse)request.GetResponse();

                GJsonResponse = new StreamReader(Genrsponse.GetResponseStream()).ReadToEnd();
                MessageBox.Show("JsonResponse:" + GJsonResponse);
                var Genjs = new JavaScriptSerializer();

                // Deserialised before the status check, so a body that is not JSON also ends in
                // the catch block.
                GenerateData GenResp = Genjs.Deserialize<GenerateData>(GJsonResponse);
                // Only 200 gives "OK"; a 201 reply, for example, gives "Created" and takes the
                // failure branch below.
                if (Genrsponse.StatusCode.ToString() == "OK")
                {
                    // The status is compared as text, so only the exact value "1" counts as
                    // generated.
                    if (GenResp.status == "1")
                    {
                        // Matches the row on compcode 1 and the numeric OwnCode; the CompCode
                        // argument is used only for history. A success sets StatusFlag and ACTION
                        // to 1.
                        string UpdateQuery = " UPDATE EWayBillDetails SET StatusFlag = 1,ewayBillNo = @ewayBillNo,ewayBillDate = @ewayBillDate,validUpto = @validUpto ,ACTION = '1' WHERE compcode = 1 AND DocumentOwnCode  = " + OwnCode + ";";

                        MessageBox.Show("generate Eway:" + UpdateQuery);
                        MySqlConnection connection = new MySqlConnection(connectionString);
                        MySqlCommand cmd = new MySqlCommand(UpdateQuery, connection);
                        // The bill number, date and expiry come from the reply's data object,
                        // which must be present when status is "1".
                        cmd.Parameters.AddWithValue("@ewayBillNo", GenResp.data.ewayBillNo.ToString());
                        cmd.Parameters.AddWithValue("@ewayBillDate", GenResp.data.ewayBillDate);
                        cmd.Parameters.AddWithValue("@validUpto", GenResp.data.validUpto);
                        connection.Open();
                        cmd.ExecuteReader();
                        connection.Close();
                        Finalresponse = "Success";
                        StoreApiHistory History = new StoreApiHistory();
                        History.storeApiRequest(CompCode, connectionString, Json, GJsonResponse, "", Finalresponse, "Ganerate EwayBill GstHero");
                    }
                    else
                    {
                        Errorcode = "";
                        // With two errors, 101 "x" and 102 "y", the loop builds
                        // {'errorCodes':101,'errorMsg':'x',{'errorCodes':102,'errorMsg':'y',.
                        foreach (var items in GenResp.error)
                        {
                            Errorcode = Errorcode + "{'errorCodes':" + items.errorCodes + "," + "'errorMsg':" + "'" + items.errorMsg + "'" + ",";
                        }
                        // A rejected generate sets StatusFlag and ACTION to 0 and stores the
                        // accumulated error text in alert.
                        string UpdateQuery = " UPDATE EWayBillDetails SET StatusFlag = 0,ACTION = '0', alert = @alert WHERE compcode = 1 AND DocumentOwnCode  = " + OwnCode + ";";

                        MessageBox.Show("generate Eway:" + UpdateQuery);
                        MySqlConnection connection = new MySqlConnection(connectionString);
                        MySqlCommand cmd = new MySqlCommand(UpdateQuery, connection);
                        cmd.Parameters.AddWithValue("@alert", Errorcode);
                        connection.Open();
                        cmd.ExecuteReader();
                        connection.Close();
                        Finalresponse = "Failed";
                        StoreApiHistory History = new StoreApiHistory();
                        History.storeApiRequest(CompCode, connectionString, Json, GJsonResponse, "", Finalresponse + ":" + Errorcode, "Ganerate EwayBill GstHero");
                    }
                }
                else
                {
                    // A reply whose status is not OK stores error_description, not the error list,
                    // as the alert.
                    string UpdateQuery = " UPDATE EWayBillDetails SET StatusFlag = 0,ACTION = '0', alert = @alert WHERE compcode = 1 AND DocumentOwnCode  = " + OwnCode + ";";

                    MessageBox.Show("generate Eway:" + UpdateQuery);
                    MySqlConnection connection = new MySqlConnection(connectionString);
                    MySqlCommand cmd = new MySqlCommand(UpdateQuery, connection);
                    cmd.Parameters.AddWithValue("@alert", GenResp.error_description);
                    connection.Open();
                    cmd.ExecuteReader();
                    connection.Close();
                    Finalresponse = "Failed";
                    StoreApiHistory History = new StoreApiHistory();
                    History.storeApiRequest(CompCode, connectionString, Json, GJsonResponse, "", Finalresponse + ":" + GenResp.error_description, "Ganerate EwayBill GstHero");
                }
            }
            catch (System.Exception e)
            {
                // The text of the exception becomes the return value; no EWayBillDetails update
                // happens on this path.
                Finalresponse = "Failed :" + e;
                StoreApiHistory History = new StoreApiHistory();
                History.storeApiRequest(CompCode, connectionString, Json, GJsonResponse, "", Finalresponse, "Ganerate EwayBill GstHero");
            }
            return Finalresponse;
        }

        //cancel Eway Api
        public static string CancelEWBGstHero(string connectionString, string OWNCODEstr, string Json, string CompCode)
        {
            // Unlike GenerateEWBGstHero, this method does not set Compc, so its authentication
            // history uses the value left by the last generate call.
            long OwnCode = long.Parse(OWNCODEstr);
            getOurInfo(connectionString, OwnCode);
            getApiSetiingDetail(connectionString);
            //Authentication.
            try
            {
                DateTime sCurrenttime = DateTime.Now;
                // The same token refresh sequence as in GenerateEWBGstHero, with the same exact
                // success strings.
                DateTime ExpireTime = Convert.ToDateTime(TokenExpiryDate, System.Globalization.CultureInfo.InvariantCulture);
                if (sCurrenttime > ExpireTime)
                {
                    MessageBox.Show("sCurrenttime:" + sCurrenttime + "-------ExpireTime:" + ExpireTime);
                    string response = GstHeroAuthentication(connectionString, Json);

                    if (response != "GstHero Token Generated ")
                    {
                        return response;
                    }
                }
                DateTime ExpireTime2 = Convert.ToDateTime(TokenExpiryDate2, System.Globalization.CultureInfo.InvariantCulture);
                if (sCurrenttime > ExpireTime2)
                {
                    string response1 = EwayBillAuthentication(connectionString, "{\"action\":\"ACCESSTOKEN\",\"username\":\"" + EwayUserName + "\",\"password\":\"" + EwayPass + "\"}");

                    if (response1 != "Eway Token Generated")
                    {
                        return response1;
                    }
                }
            }
            catch (Exception e)
            {
                return "Time Date Exception:" + e;
            }
            //Cancel Eway Bill Api
            try
            {
                System.Windows.MessageBox.Show("Cancel eway:001");
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // CancelEwayUrl is appended to the same EndPoint that the generate request uses.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(EndPoint + CancelEwayUrl);
                request.KeepAlive = false;
                byte[] data = Encoding.ASCII.GetBytes(Json);
                request.Method = "POST";
                request.ContentType = "application/json";
                WebHeaderCollection coleection = request.Headers;
                request.Headers["gstin"] = GstIn;
                request.Headers["X-Connector-Auth-Token"] = "YOUR_CONNECTOR_AUTH_TOKEN";
                request.Headers["action"] = "CANEWB";
                request.Headers["Authorization"] = "Bearer " + EAuthToken;
                request.ContentLength = data.Length;
                var k = request.Headers;

                using (var stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                // Error status codes throw WebException here, so they end in the catch block
                // without a row update.
                HttpWebResponse Canrsponse = (HttpWebResponse)request.GetResponse();

                CJsonResponse = new StreamReader(Canrsponse.GetResponseStream()).ReadToEnd();
                MessageBox.Show("JsonResponse:" + CJsonResponse);
                var Canjs = new JavaScriptSerializer();
                CanEway CanResp = Canjs.Deserialize<CanEway>(CJsonResponse);

                if (Canrsponse.StatusCode.ToString() == "OK")
                {
                    // A cancel counts as successful only when status is exactly "1".
                    if (CanResp.status == "1")
                    {
                        // A cancelled bill is marked with StatusFlag and ACTION 2, and the reply's
                        // cancelDate is stored.
                        string UpdateQuery = " UPDATE EWayBillDetails SET StatusFlag = 2,cancelDate = @cancelDate,ACTION = '2' WHERE compcode = 1 AND DocumentOwnCode  = " + OwnCode + ";";

                        MessageBox.Show("Cancel Eway:" + UpdateQuery);
                        MySqlConnection connection = new MySqlConnection(connectionString);
                        MySqlCommand cmd = new MySqlCommand(UpdateQuery, connection);
                        cmd.Parameters.AddWithValue("@cancelDate", CanResp.data.cancelDate);
                        connection.Open();
                        cmd.ExecuteReader();
                        connection.Close();
                        Finalresponse = "Success";
                        StoreApiHistory History = new StoreApiHistory();
                        History.storeApiRequest(CompCode, connectionString, Json, CJsonResponse, "", Finalresponse, "Cancel EwayBill GstHero");
                    }
                    else
                    {

                        Errorcode = "";
                        // Builds the same unclosed error string as the generate path, one entry
                        // per error item.
                        foreach (var items in CanResp.error)
                        {
                            Errorcode = Errorcode + "{'errorCodes':" + items.errorCodes + "," + "'errorMsg':" + "'" + items.errorMsg + "'" + ",";
                        }
                        // A rejected cancel writes the same StatusFlag 0, ACTION '0' and alert
                        // state as a rejected generate.
                        string UpdateQuery = " UPDATE EWayBillDetails SET StatusFlag = 0,ACTION = '0', alert = @alert WHERE compcode = 1 AND DocumentOwnCode  = " + OwnCode + ";";

                        MessageBox.Show("generate Eway:" + UpdateQuery);
                        MySqlConnection connection = new MySqlConnection(connectionString);
                        MySqlCommand cmd = new MySqlCommand(UpdateQuery, connection);
                        cmd.Parameters.AddWithValue("@alert", Errorcode);
                        connection.Open();
                        cmd.ExecuteReader();
                        connection.Close();
                        Finalresponse = "Failed";
                        StoreApiHistory History = new StoreApiHistory();
                        History.storeApiRequest(CompCode, connectionString, Json, CJsonResponse, "", Finalresponse + ":" + Errorcode, "Cancel EwayBill GstHero");
                    }
                }
                else
                {
                    string UpdateQuery = " UPDATE EWayBillDetails SET StatusFlag = 0,ACTION = '0', alert = @alert WHERE compcode = 1 AND DocumentOwnCode  = " + OwnCode + ";";

                    MessageBox.Show("generate Eway:" + UpdateQuery);
                    MySqlConnection connection = new MySqlConnection(connectionString);
                    MySqlCommand cmd = new MySqlCommand(UpdateQuery, connection);
                    cmd.Parameters.AddWithValue("@alert", CanResp.error_description);
                    connection.Open();
                    cmd.ExecuteReader();
                    connection.Close();
                    // With error_description "x" the method returns "Failed :x", and the history
                    // receives "Failed :x:x".
                    Finalresponse = "Failed :" + CanResp.error_description;
                    StoreApiHistory History = new StoreApiHistory();
                    History.storeApiRequest(CompCode, connectionString, Json, CJsonResponse, "", Finalresponse + ":" + CanResp.error_description, "Cancel EwayBill GstHero");
                }
            }
            catch (System.Exception e)
            {
                // The exception text is returned, and EWayBillDetails is left unchanged.
                Finalresponse = "Failed :  " + e;
                StoreApiHistory History = new StoreApiHistory();
                History.storeApiRequest(CompCode, connectionString, Json, CJsonResponse, "", Finalresponse, "Ganerate EwayBill GstHero");
            }
            return Finalresponse;
        }

        //function For Autheticate eway bill
        public static string GstHeroAuthentication(string connStr, string GstHeroAuthJson)
        {
            string getJson;
            // Values are joined without URL encoding; with username u, password p and client id c
            // the body is grant_type=password&username=u&password=p&client_id=c&scope=ewbauth.
            getJson = "grant_type=password" + "&username=" + GstHeroUserName + "&password=" + GstHeroPass + "&client_id=" + GstHeroClientID + "&scope=ewbauth";
            // The history keeps the request without the password.
            string loggedJson = getJson.Replace("&password=" + GstHeroPass + "&", "&password=*****&");
            string post = "";
            string response = "";
            try
            {
                //Invoking url request. 
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // The full URL comes from HeaderKey1, with no EndPoint prefix.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(GstHeroAuthUrl);
                request.KeepAlive = false;
                byte[] data = Encoding.ASCII.GetBytes(getJson);
                request.Method = "POST";
                // The body is form fields, not JSON, unlike the other three requests.
                request.ContentType = "application/x-www-form-urlencoded";
                WebHeaderCollection coleection = request.Headers;
                request.Headers["gstin"] = GstIn;
                request.Headers["Authorization"] = "Basic " + BasicAuthorization;
                request.ContentLength = data.Length;
                var k = request.Headers;

                using (var stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                //Return and deserialize json contents.
                HttpWebResponse httpRsponse = (HttpWebResponse)request.GetResponse();
                post = new StreamReader(httpRsponse.GetResponseStream()).ReadToEnd();
                JavaScriptSerializer js = new JavaScriptSerializer();
                // Deserialised before the status check, so a body that is not JSON goes to the
                // catch block below.
                var objText = js.Deserialize<GstHeroAuth>(post);

                if (httpRsponse.StatusCode.ToString() == "OK")
                {
                    //Lets try to store newly token value in Database.
                    try
                    {
                        // Set in memory before the database write, so the EAuthToken request later
                        // in the same call uses the new token even if that write fails.
                        HAuthToken = objText.access_token;
                        DateTime TTime = DateTime.Now;
                        // Expiry equals now plus expires_in seconds; at 10:00:00 with expires_in
                        // 3600 the stored time is 11:00:00. The row owncode 101 is the one
                        // getApiSetiingDetail reads.
                        string sql = "UPDATE APISettings SET  APIKey3 = @token, TokenExpiryDate = '" + TTime.AddSeconds(objText.expires_in).ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE owncode = 101;";
                        MessageBox.Show("sql:" + sql);
                        MySqlConnection connection = new MySqlConnection(connStr);
                        MySqlCommand cmd = new MySqlCommand(sql, connection);
                        cmd.Parameters.AddWithValue("@token", objText.access_token);
                        connection.Open();
                        cmd.ExecuteReader();
                        connection.Close();
                    }
                    catch (Exception e)
                    {
                        // A failed write is only shown; APISettings keeps the old token and
                        // expiry, so the next call refreshes again.
                        System.Windows.MessageBox.Show("Database connection exeption In Token And Expirery Storing:" + e);
                    }
                    {
                        // Callers compare against this exact text, including the trailing space.
                        response = "GstHero Token Generated ";
                        StoreApiHistory History = new StoreApiHistory();
                        History.storeApiRequest(Compc, connStr, "", loggedJson, post, response, "GstHero Auth Api");
                    }
                }
                else
                {
                    // The reply's error_description is appended, and callers return this whole
                    // message.
                    response = "GstHero Not Token Generated : " + objText.error_description;
                    StoreApiHistory History = new StoreApiHistory();
                    History.storeApiRequest(Compc, connStr, "", loggedJson, post, response, "GstHero Auth Api");
                }
            }
            catch (System.Exception e)
            {
                // Network, WebException and parse failures all end here, and the exception text is
                // returned to the caller.
                response = "Error :" + e;
                StoreApiHistory History = new StoreApiHistory();
                History.storeApiRequest(Compc, connStr, "", loggedJson, "", response, "GstHero Auth Api");
            }
            return response;
        }

        //function For Auth Token Eway
        public static string EwayBillAuthentication(string connStr, string EwayAuthJson)
        {
            string getJson;
            // The caller builds this body, and its spacing decides whether the Replace below finds
            // the password.
            getJson = EwayAuthJson;
            // The history keeps the request without the password.
            string loggedJson = getJson.Replace("\"password\":\"" + EwayPass + "\"", "\"password\":\"*****\"");
            string post = "";
            string response = "";
            try
            {
                System.Windows.MessageBox.Show("Eway Auth:1");
                //Invoking url request. 
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // EwayBillAuthUrl is a path relative to EndPoint, unlike the HAuthToken URL.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(EndPoint + EwayBillAuthUrl);
                request.KeepAlive = false;
                byte[] data = Encoding.ASCII.GetBytes(getJson);
                request.Method = "POST";
                request.ContentType = "application/json";

                WebHeaderCollection coleection = request.Headers;
                request.Headers["gstin"] = GstIn;
                request.Headers["action"] = "ACCESSTOKEN";
                request.Headers["X-Connector-Auth-Token"] = "YOUR_CONNECTOR_AUTH_TOKEN";
                // HAuthToken must already be valid, so the callers run this method only after the
                // HAuthToken check.
                request.Headers["Authorization"] = "bearer " + HAuthToken;
                request.ContentLength = data.Length;
                var k = request.Headers;

                using (var stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                //Return and deserialize json contents.
                HttpWebResponse httpRsponse = (HttpWebResponse)request.GetResponse();
                post = new StreamReader(httpRsponse.GetResponseStream()).ReadToEnd();
                JavaScriptSerializer js = new JavaScriptSerializer();
                var objText = js.Deserialize<EwayAuth>(post);
                if (httpRsponse.StatusCode.ToString() == "OK")
                {
                    //Lets try to store newly token value in Database.
                    try
                    {
                        System.Windows.MessageBox.Show("Eway Auth:002");

                        // Updated in memory first, so the bill request that follows uses the new
                        // token even if storing it fails.
                        EAuthToken = objText.access_token;
                        DateTime TTime = DateTime.Now;
                        // Written to TokenExpiryTime, which getApiSetiingDetail reads back into
                        // TokenExpiryDate2; the expiry is now plus expires_in seconds.
                        string sql = "UPDATE APISettings SET  APIKey4 = @token, TokenExpiryTime = '" + TTime.AddSeconds(objText.expires_in).ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE owncode = 101;";
                        MessageBox.Show("sql:" + sql);
                        MySqlConnection connection = new MySqlConnection(connStr);
                        MySqlCommand cmd = new MySqlCommand(sql, connection);
                        cmd.Parameters.AddWithValue("@token", objText.access_token);
                        connection.Open();
                        cmd.ExecuteReader();
                        connection.Close();
                    }
                    catch (Exception e)
                    {
                        System.Windows.MessageBox.Show("Database connection exeption In Token And Expirery Storing:" + e);
                    }
                    {
                        // Callers compare against this exact text, which has no trailing space.
                        response = "Eway Token Generated";
                        StoreApiHistory History = new StoreApiHistory();
                        History.storeApiRequest(Compc, connStr, "", loggedJson, post, response, "Eway Auth Api");
                    }
                }
                else
                {
                    response = "Eway Token Not Generated: " + objText.error_description;
                    StoreApiHistory History = new StoreApiHistory();
                    History.storeApiRequest(Compc, connStr, "", loggedJson, post, response, "Eway Auth Api");
                }
            }
            catch (System.Exception e)
            {
                response = "Error :" + e;
                StoreApiHistory History = new StoreApiHistory();
                // Here the logged request argument is post, the reply body if one was read and
                // otherwise empty.
                History.storeApiRequest(Compc, connStr, "", post, "", response, "Eway Auth Api");
            }
            return response;
        }

        //function for store api setting details.
        public static void getApiSetiingDetail(string connectionString)
        {
            try
            {
                // All settings come from the one APISettings row with owncode 101, the row that
                // both token methods update.
                string EstInvquery = "SELECT EndPoint,ApiKey3,ApiKey4,TokenExpiryDate,TokenExpiryTime,HeaderKey1,HeaderKey2,HeaderKey3,HeaderKey4,HeaderKey5,HeaderVal5,HeaderKey6,HeaderVal6,HeaderKey7 FROM APISettings WHERE owncode=101;";

                MySqlConnection connection = new MySqlConnection(connectionString);
                connection.Open();
                MySqlDataReader rdr = new MySqlCommand(EstInvquery, connection).ExecuteReader();
                // If several rows matched, the fields would end with the last row's values; if
                // none match, they keep their previous values.
                while (rdr.Read())
                {
                    EndPoint = rdr.GetString("EndPoint");
                    // The HeaderKey and HeaderVal columns hold URLs and credentials: HeaderKey1 to
                    // HeaderKey4 are the four addresses, and HeaderKey5 to HeaderKey7 with
                    // HeaderVal5 and HeaderVal6 are the logins and the Basic value.
                    GstHeroAuthUrl = rdr.GetString("HeaderKey1");
                    EwayBillAuthUrl = rdr.GetString("HeaderKey2");
                    GenerateEwayUrl = rdr.GetString("HeaderKey3");
                    CancelEwayUrl = rdr.GetString("HeaderKey4");
                    // Both expiries stay as text and are parsed only by the callers' expiry
                    // checks.
                    TokenExpiryDate = rdr.GetString("TokenExpiryDate");
                    TokenExpiryDate2 = rdr.GetString("TokenExpiryTime");
                    HAuthToken = rdr.GetString("ApiKey3");
                    EAuthToken = rdr.GetString("ApiKey4");
                    GstHeroUserName = rdr.GetString("HeaderKey5");
                    GstHeroPass = rdr.GetString("HeaderVal5");
                    EwayUserName = rdr.GetString("HeaderKey6");
                    EwayPass = rdr.GetString("HeaderVal6");
                    BasicAuthorization = rdr.GetString("HeaderKey7");
                }
                connection.Close();

            }
            catch (System.Exception f)
            {
                // Failures are only shown, so later steps run with whatever the fields already
                // hold.
                MessageBox.Show(" Dataexp:" + f);
            }
        }

        // function for store Our Info Details 
        public static void getOurInfo(string connectionString, long owncode)
        {
            try
            {
                // Each PrimeMasterDetails join with mastertype 155 picks one numbered field of the
                // document's OurGstCode master. A missing field row removes the whole result
                // because the joins are inner joins. The joins l and m use no mastercode, so every
                // type-3 row with fieldno 20 or 30 multiplies the result rows.
                string ourInfoquery = " SELECT a.documenttypecode AS DocTypeCode,e.fieldvalue AS ClientId,f.FieldValue AS UserName,g.FieldValue AS Pass,h.FieldValue AS SEK,i.fieldvalue AS Client_Secret,j.fieldvalue AS State,\r\n" +
                                   "k.fieldvalue AS GstIn ,l.fieldvalue AS Add1 ,m.fieldvalue AS Add2\r\n" +
                                   "FROM DocumentMainTable a JOIN PrimeMasterDetails e ON a.compcode = e.compcode AND a.OurGstCode = e.mastercode AND e.mastertype = 155 AND e.fieldno = 50 \r\n" +
                                   "JOIN PrimeMasterDetails f ON a.compcode = f.compcode AND a.OurGstCode = f.mastercode AND f.mastertype = 155 AND f.fieldno = 60\r\n" +
                                   "JOIN PrimeMasterDetails g ON a.compcode = g.compcode AND a.OurGstCode = g.mastercode AND g.mastertype = 155 AND g.fieldno = 70 \r\n" +
                                   "JOIN PrimeMasterDetails h ON a.compcode = h.compcode AND a.OurGstCode = h.mastercode AND h.mastertype = 155 AND h.fieldno = 80\r\n" +
                                   "JOIN PrimeMasterDetails i ON a.compcode = i.compcode AND a.OurGstCode = i.mastercode AND i.mastertype = 155 AND i.fieldno = 90\r\n" +
                                   "JOIN PrimeMasterDetails j ON a.compcode = j.compcode AND a.OurGstCode = j.mastercode AND j.mastertype = 155 AND j.fieldno = 10   \r\n" +
                                   "JOIN PrimeMasterDetails k ON a.compcode = k.compcode AND a.OurGstCode = k.mastercode AND k.mastertype = 155 AND k.fieldno = 20\r\n" +
                                   "JOIN PrimeMasterDetails l ON a.compcode = l.compcode AND l.mastertype = 3 AND l.fieldno = 20\r\n" +
                                   "JOIN PrimeMasterDetails m ON a.compcode = m.compcode AND m.mastertype = 3 AND m.fieldno = 30\r\n" +
                                   "WHERE a.compcode = 1 AND a.owncode = " + owncode + ";";

                MySqlConnection connection = new MySqlConnection(connectionString);
                connection.Open();
                MySqlDataReader rdr = new MySqlCommand(ourInfoquery, connection).ExecuteReader();

                // Only four columns are read, and each row overwrites them, so the last row wins;
                // with no rows the fields keep their earlier values.
                while (rdr.Read())
                {
                    Client_Secret = rdr.GetString("Client_Secret");
                    GstIn = rdr.GetString("GstIn");
                    State = rdr.GetString("State");
                    // Read as a 32-bit integer and widened into the long field.
                    DocumentTypeCode = rdr.GetInt32("DocTypeCode");

                }
                connection.Close();

            }
            catch (System.Exception e1)
            {
                MessageBox.Show("getOurInfo : Database connection error :" + e1);
            }

        }
    }
}
