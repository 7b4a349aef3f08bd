/*
 * Pulls broadcast messages from a web service, keeps them in the BroadcastDetailsTable MySQL
 * table, and shows a window for each stored message that is due now and has AllowToMarkAsRead not
 * set to "Y". BroadCastMsg runs in two independent phases. First it posts the caller's JSON and
 * inserts each returned Data1 row. Then, whether or not that worked, it reads the table back and,
 * for each row in date range, fills the static GlobalData1 fields and runs broadcastform on its
 * own thread. GetDebugStatus is called only from BroadCastMsg, yet the isDebugModeEnable flag and
 * EndPoint it sets are shared static state that AutoLogin and ServerDateTime also read; those two
 * post JSON to the autologin path and return the URL from the reply or "Error".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Threading;
using System.Globalization;
using System.Data;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;
using log4net;
using log4net.Config;
using Newtonsoft.Json;
using System.Web;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Xml.Serialization;
using DorteNex;
using MySql.Data.MySqlClient;
using QRCoder;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System.Drawing.Imaging;

namespace DorteNex
{
    public class BroadCastApi
    {
        /// <summary>
        /// Base address for every request in this class, read from the settings file when the class
        /// is first used. GetDebugStatus may replace it with the test address, and nothing sets it
        /// back, so after one debug run the test address stays for the rest of the process.
        /// </summary>
        static string EndPoint = new Ini("acmesettings.ini").GetValue("BroadcastEndPoint", "Urls", "http://crm-backend.example/api");

        /// <summary>
        /// Both paths are appended to EndPoint. AutoLoginUrl ends in "?" with nothing after it, so
        /// the autologin request carries its data only in the JSON body.
        /// </summary>
        static string BrodCastUrl = "/broadcast_messages";
        static string AutoLoginUrl = "/autologin?";
        /// <summary>
        /// "Y" turns on the message boxes in every method here. Only GetDebugStatus assigns it, so
        /// AutoLogin and ServerDateTime see the value left by the last BroadCastMsg call, or an
        /// empty string (no debug output) if none has run.
        /// </summary>
        static string isDebugModeEnable = "";
        static string response = "";
        /// <summary>
        /// Reloads the settings file on each call. Any exception, such as a missing file, is
        /// swallowed and leaves both the flag and EndPoint as they were.
        /// </summary>
        private static void GetDebugStatus()
        {
            try
            {
                Ini ini = new Ini("acmesettings.ini");
                ini.Load();
                isDebugModeEnable = ini.GetValue("debug", "broadcast");


                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("Broadcast Debug is on : " + isDebugModeEnable);
                    EndPoint = ini.GetValue("BroadcastTestEndPoint", "Urls", "http://test.crm-backend.example/api");
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Returns "success", "Error" or an empty string, and whichever step sets it last wins.
        /// With three rows where the first insert fails and the other two succeed, the result is
        /// "success", but a later failure in the window phase turns it into "Error". A status-0
        /// reply with an empty Data list, followed by a clean window phase, returns "". The same
        /// BJson feeds both the request and the brod lookup in the window phase.
        /// </summary>
        public static string BroadCastMsg(string BJson, string connectionString)
        {
            string response = "";
            string result = "";
            try
            {
                // Must run before anything below reads isDebugModeEnable or EndPoint, since it can
                // change both.
                GetDebugStatus();

                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("Brodcast Api Json:" + BJson);
                    MessageBox.Show("Url:" + EndPoint + BrodCastUrl);
                }

                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(EndPoint + BrodCastUrl);

                webRequest.KeepAlive = false;
                // Encoding.ASCII turns every non-ASCII character into '?', so any such character
                // in BJson is sent as '?'. ContentLength is taken from this byte array, so it
                // matches what is written.
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(BJson);
                webRequest.Method = "POST";
                webRequest.ContentType = "application/json";
                webRequest.Headers["Authorization"] = "Bearer YOUR_API_TOKEN";
                webRequest.ContentLength = bytes.Length;

                var headers = webRequest.Headers;

                using (Stream dataStream = webRequest.GetRequestStream())
                {
                    dataStream.Write(bytes, 0, bytes.Length);
                }


                // GetResponse throws a WebException for HTTP error statuses, which skips the
                // inserts and goes to the outer catch; the window phase still runs afterwards.
                response = new StreamReader(((HttpWebResponse)webRequest.GetResponse()).GetResponseStream()).ReadToEnd();

                JavaScriptSerializer json = new JavaScriptSerializer();

                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("Brodcast Response:" + response);
                }

                // A null Data list with status 0 makes the foreach below throw, and the outer
                // catch turns that into "Error".
                BroadCastData airtelResp = json.Deserialize<BroadCastData>(response);

                // Any non-zero status skips all inserts and sets "Error", yet the window phase
                // below still shows messages already in the table.
                if (airtelResp.status == 0)
                {
                    foreach (Data1 a in airtelResp.Data)
                    {
                        // Each row has its own try, so one failed insert does not stop the
                        // remaining rows.
                        try
                        {
                         
                            // A message sent with a null CustomerCode is stored with customer code
                            // 0.
                            if(a.CustomerCode == null)
                            {
                                a.CustomerCode = 0;
                            }

                                // INSERT IGNORE makes MySQL skip a row that collides with an
                                // existing key instead of raising an error. Fetching the same
                                // message again therefore leaves the stored row untouched,
                                // including any changes made to it since.
                                string sqlBroadcastMsgInfoUpdate = "insert Ignore into BroadcastDetailsTable (Id, CustomerCode, RoleCode, MsgTarget, MsgTitle, MsgDescription, UrlLink,UrlButtonText, DateFrom, ToDate,Active, MsgDescMarathi, MsgDescHindi, MsgDescKannada, MsgDescGujarathi) " +
                                "values(@Id, @CustomerCode, @RoleCode, @MsgTarget, @MsgTitle, @MsgDescription, @UrlLink, @UrlButtonText, @DateFrom, @ToDate, @Active, @MsgDescMarathi, @MsgDescHindi, @MsgDescKannada, " +
                                "@MsgDescGujarathi);";

                            if (isDebugModeEnable == "Y")
                            {
                                MessageBox.Show("sql Query BroadCast Info Update:" + sqlBroadcastMsgInfoUpdate);
                            }

                            // A separate connection is opened and closed for each row. The
                            // statement runs through ExecuteReader and the reader is closed at
                            // once, since only the insert's effect is needed.
                            MySqlConnection conDateTime1 = new MySqlConnection(connectionString);
                            MySqlCommand cmdDateTime1 = new MySqlCommand(sqlBroadcastMsgInfoUpdate, conDateTime1);
                            cmdDateTime1.Parameters.AddWithValue("@Id", a.id);
                            cmdDateTime1.Parameters.AddWithValue("@CustomerCode", a.CustomerCode);
                            cmdDateTime1.Parameters.AddWithValue("@RoleCode", a.RoleCode);
                            cmdDateTime1.Parameters.AddWithValue("@MsgTarget", a.MessageTarget);
                            // Null text fields are stored as empty strings. An empty DateFrom or
                            // ToDate is later read back and makes Convert.ToDateTime throw, which
                            // ends the window phase with "Error".
                            cmdDateTime1.Parameters.AddWithValue("@MsgTitle", a.MessageTitle ?? "");
                            cmdDateTime1.Parameters.AddWithValue("@MsgDescription", a.MessageDesc ?? "");
                            cmdDateTime1.Parameters.AddWithValue("@UrlLink", a.URLString ?? "");
                            cmdDateTime1.Parameters.AddWithValue("@UrlButtonText", a.UrlButtonText ?? "");
                            cmdDateTime1.Parameters.AddWithValue("@DateFrom", a.DateFrom ?? "");
                            cmdDateTime1.Parameters.AddWithValue("@ToDate", a.ToDate ?? "");
                            cmdDateTime1.Parameters.AddWithValue("@Active", a.Active);
                            cmdDateTime1.Parameters.AddWithValue("@MsgDescMarathi", a.MessageDescMarathi ?? "");
                            cmdDateTime1.Parameters.AddWithValue("@MsgDescHindi", a.MessageDescHindi ?? "");
                            cmdDateTime1.Parameters.AddWithValue("@MsgDescKannada", a.MessageDescKannada ?? "");
                            cmdDateTime1.Parameters.AddWithValue("@MsgDescGujarathi", a.MessageDescGujarathi ?? "");

                            conDateTime1.Open();
                            MySqlDataReader mdrDateTime1 = cmdDateTime1.ExecuteReader();
                            mdrDateTime1.Close();
                            conDateTime1.Close();
                            result = "success";

                        }
                        catch (Exception ex)
                        {
                            if (isDebugModeEnable == "Y")
                            {
                                MessageBox.Show("Brodcast Data Insert Exception:" + ex.ToString());
                            }
                            result = "Error";
                        }

                    }
                }
                else
                {
                    result = "Error";
                    if (isDebugModeEnable == "Y")
                    {
                        MessageBox.Show("Fail...........");
                    }
                }
            }
            catch (Exception ex)
            {
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("BroadCast Api 1 : Exception  :" + ex);
                }

                result = "Error";
            }

            // Second phase, run regardless of how the fetch went, so messages stored by earlier
            // calls are still shown when the service cannot be reached.
            try
            {

                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("Json For Deserialize:" + BJson);
                }
                // Newtonsoft reads the request JSON again to get the caller's role, customer and
                // company codes; fields missing from it stay 0.
                brod bro = JsonConvert.DeserializeObject<brod>(BJson);

                // Cleared first so that a message id from an earlier call does not remain when no
                // row qualifies now.
                GlobalData1.BrodcastId = 0;
                // Rows with role code 1 are added only when the caller's rolecode is 1. A caller
                // with rolecode 3 gets rows with role codes 2, 3 or 5 but none with 1, while a
                // caller with rolecode 1 gets every row with a non-null role code. Since rolecode
                // is an int, only digits enter the query text.
                string sqlBroadcastMsgInfo = "SELECT DateFrom,ToDate,ifnull(AllowToMarkAsRead,'') as AllowToMarkAsRead,Id FROM BroadcastDetailsTable WHERE rolecode<>1 ";

                if (bro.rolecode == 1)
                {
                    sqlBroadcastMsgInfo += " Union All SELECT DateFrom,ToDate,ifnull(AllowToMarkAsRead,'') as AllowToMarkAsRead,Id FROM BroadcastDetailsTable WHERE rolecode=" + bro.rolecode.ToString() + ";";
                }

                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("sql Query Select Data For BroadCast Window:" + sqlBroadcastMsgInfo);
                }

                // The connection and reader stay open while each window below is shown, because
                // rows are read one at a time.
                MySqlConnection conDateTime = new MySqlConnection(connectionString);
                conDateTime.Open();

                MySqlCommand cmdDateTime = new MySqlCommand(sqlBroadcastMsgInfo, conDateTime);

                MySqlDataReader mdrDateTime = cmdDateTime.ExecuteReader();
                while (mdrDateTime.Read())
                {
                    // Formatting and reparsing DateTime.Now drops the fractional seconds, so
                    // 10:15:30.750 compares as 10:15:30.
                    DateTime currentTime = DateTime.ParseExact(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);


                    if (isDebugModeEnable == "Y")
                    {
                        MessageBox.Show("currentTime:" + currentTime);
                    }

                    // Despite the variable name, the stored strings are parsed with en-US rules,
                    // so slash-separated dates are read month first.
                    CultureInfo enUK = new CultureInfo("en-US");
                    DateTime startTime = Convert.ToDateTime(mdrDateTime.GetString("DateFrom"), enUK);
                    DateTime closeTime = Convert.ToDateTime(mdrDateTime.GetString("ToDate"), enUK);

                    if (isDebugModeEnable == "Y")
                    {
                        MessageBox.Show(currentTime + "   >=    " + startTime + "   | " + currentTime + " <= " + closeTime + "|AllowToMark:" + mdrDateTime.GetString("AllowToMarkAsRead"));
                    }

                    // Both ends of the range are inclusive. A NULL AllowToMarkAsRead comes back as
                    // an empty string because of the ifnull in the query, so GetString does not
                    // fail on it and such rows still qualify.
                    if (currentTime >= startTime && currentTime <= closeTime && mdrDateTime.GetString("AllowToMarkAsRead") != "Y")
                    {
                        if (isDebugModeEnable == "Y")
                        {
                            MessageBox.Show(currentTime + "   >=    " + startTime + "   | " + currentTime + " <= " + closeTime);
                        }
                        // broadcastform is created without arguments, so the values set here in
                        // GlobalData1 are written just before it runs and overwritten for each
                        // qualifying row.
                        GlobalData1.BrodcastId = mdrDateTime.GetInt32("Id");
                        GlobalData1.ConnSTR = connectionString;
                        GlobalData1.BrodUrl = EndPoint + BrodCastUrl;
                        GlobalData1.BrodCastJson = BJson;


                        GlobalData1.Debug = isDebugModeEnable;

                        GlobalData1.GCustomerCode = bro.customercode;
                        GlobalData1.GCompanyCode = bro.companycode;
                        GlobalData1.GRoleCode = bro.rolecode;

                        // The form runs its own message loop on a new thread. TrySetApartmentState
                        // must come before Start to take effect. Join blocks this method until the
                        // form closes, so qualifying messages are shown one at a time in query
                        // order.
                        Thread thd = new Thread(() =>
                        {
                            Application.Run(new broadcastform());
                        });
                        thd.TrySetApartmentState(ApartmentState.STA);
                        thd.Start();
                        thd.Join();
                    }

                }

                // Reached only when every row was processed without an exception.
                conDateTime.Close();

            }
            catch (Exception ex)
            {
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("BroadCast Window Load : Exception  :" + ex);
                }

                result = "Error";
            }
            return result;
        }

        /// <summary>
        /// Does not call GetDebugStatus, so debug output and EndPoint follow whatever the last
        /// BroadCastMsg call set. Returns the URL from a status-0 reply, otherwise "Error". A
        /// status-0 reply without a URL makes ToString throw, which also ends in "Error".
        /// </summary>
        public static string AutoLogin(string Json,string connectionString)
        {
            string response = "";
            string flag = "";
            try
            {
                string Bjson = Json;

                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("AutoLogin Api Json:" + Bjson);
                    MessageBox.Show("Url:" + EndPoint + AutoLoginUrl);
                }

                // The second assignment replaces the first, leaving TLS 1.2 as the only protocol.
                // The setting is process-wide, so later requests from BroadCastMsg and elsewhere
                // use it too.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(EndPoint + AutoLoginUrl);

                webRequest.KeepAlive = false;
                // As in BroadCastMsg, non-ASCII characters are sent as '?'.
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(Bjson);
                webRequest.Method = "POST";
                webRequest.ContentType = "application/json";
                webRequest.Headers["Authorization"] = "Bearer YOUR_API_TOKEN";
                webRequest.ContentLength = bytes.Length;

                var headers = webRequest.Headers;

                using (Stream dataStream = webRequest.GetRequestStream())
                {
                    dataStream.Write(bytes, 0, bytes.Length);
                }


                response = new StreamReader(((HttpWebResponse)webRequest.GetResponse()).GetResponseStream()).ReadToEnd();

                JavaScriptSerializer json = new JavaScriptSerializer();

                AutoLogin appendResponse_UpdatedApi = json.Deserialize<AutoLogin>(response);
                if (appendResponse_UpdatedApi.status == 0)
                {
                    flag = appendResponse_UpdatedApi.URL.ToString();
                }
                else
                {
                    flag = "Error";
                    if (isDebugModeEnable == "Y")
                    {
                        MessageBox.Show("Fail...........");
                    }
                }

            }
            catch (Exception ex)
            {
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("Auto Login : Exception  :" + ex);
                }

                flag = "Error";
            }
            return flag;
          
        }
        /// <summary>
        /// Sends the same request to the same autologin path as AutoLogin and reads the reply the
        /// same way, so its result is either that URL or "Error". Its debug messages also carry the
        /// AutoLogin labels.
        /// </summary>
        public static string ServerDateTime(string Json, string connectionString)
        {
            string response = "";

            // Left unassigned here; every path below assigns it before the return.
            string flag;
            try
            {
                string Bjson = Json;

                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("AutoLogin Api Json:" + Bjson);
                    MessageBox.Show("Url:" + EndPoint + AutoLoginUrl);
                }

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(EndPoint + AutoLoginUrl);

                webRequest.KeepAlive = false;
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(Bjson);
                webRequest.Method = "POST";
                webRequest.ContentType = "application/json";
                webRequest.Headers["Authorization"] = "Bearer YOUR_API_TOKEN";
                webRequest.ContentLength = bytes.Length;

                var headers = webRequest.Headers;

                using (Stream dataStream = webRequest.GetRequestStream())
                {
                    dataStream.Write(bytes, 0, bytes.Length);
                }


                response = new StreamReader(((HttpWebResponse)webRequest.GetResponse()).GetResponseStream()).ReadToEnd();

                JavaScriptSerializer json = new JavaScriptSerializer();

                AutoLogin appendResponse_UpdatedApi = json.Deserialize<AutoLogin>(response);
                if (appendResponse_UpdatedApi.status == 0)
                {
                    flag = appendResponse_UpdatedApi.URL.ToString();
                }
                else
                {
                    flag = "Error";
                    if (isDebugModeEnable == "Y")
                    {
                        MessageBox.Show("Fail...........");
                    }
                }

            }
            catch (Exception ex)
            {
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("Auto Login : Exception  :" + ex);
                }

                flag = "Error";
            }
            return flag;

        }
    }

    /// <summary>
    /// Reply envelope of the broadcast service; status 0 is the only value treated as success.
    /// </summary>
    public class BroadCastData
    {
        public string message { get; set; }
        public int status { get; set; }
        public List<Data1> Data { get; set; }
    }
    /// <summary>
    /// One broadcast message as the service returns it. Properties typed object accept any JSON
    /// value. CustomerCode is nullable, so a JSON null stays null until BroadCastMsg replaces it
    /// with 0. Only some of these properties are written to the table.
    /// </summary>
    public class Data1
    {
        public int id { get; set; }
        public int MessageTarget { get; set; }
        public int? CustomerCode { get; set; }
        public object CompanyCode { get; set; }
        public object PackageType { get; set; }
        public object PackageSubType { get; set; }
        public int RoleCode { get; set; }
        public int GstType { get; set; }
        public string DateFrom { get; set; }
        public string ToDate { get; set; }
        public string MessageTitle { get; set; }
        public object AllPreferredLanguages { get; set; }
        public string MessageDesc { get; set; }
        public int Active { get; set; }
        public int HowManyDaysToDisplay { get; set; }
        public int AllowToMarkAsRead { get; set; }
        public string UrlButtonText { get; set; }
        public string URLString { get; set; }
        public object SpecialKeyToClose { get; set; }
        public string MessageDescMarathi { get; set; }
        public string MessageDescHindi { get; set; }
        public string MessageDescKannada { get; set; }
        public string MessageDescGujarathi { get; set; }

    }

    /// <summary>
    /// Part of the caller's own request JSON, deserialized by Newtonsoft in the window phase. Its
    /// codes are handed to the form through GlobalData1, and rolecode also chooses which rows are
    /// read.
    /// </summary>
    public class brod
    {
        public int messagetarget { get; set; }

        public int customercode { get; set; }
        public int companycode { get; set; }
        public int rolecode { get; set; }
    }

    /// <summary>
    /// Reply of the autologin path, used by both AutoLogin and ServerDateTime; URL is returned only
    /// when status is 0.
    /// </summary>
    public class AutoLogin
    {
        public string message { get; set; }
        public int status { get; set; }
        public string URL { get; set; }
    }
}
