/*
 * Exposes static methods as stdcall exports so that native code can send JSON requests to several
 * HTTP services and get each reply back as a flat string it can split. Most methods post the
 * caller's JSON as an ASCII body to a path under the dashboard base address read from
 * acmesettings.ini. They wrap the reply in brackets so JavaScriptSerializer reads it as a
 * one-element list, then return fields such as errorMsg and errorCode joined by a space or by '|'.
 * A second group takes a full endpoint plus Authorization, X-key and sProgramKey values and builds
 * fixed-width or delimited records from the reply; where a connection string is passed, it also
 * writes a history row through StoreApiHistory. albeVikPostReq and albeVikGetReq choose their
 * target from an integer through getUrlMapping and getUrlMappingForGetReq. Most failures are
 * caught inside each method and either shown in a modal message box or turned into a returned
 * error string, so callers must read the text to tell success from failure.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using RGiesecke.DllExport;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Net;
using System.Text;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System.Security.Cryptography;
using Spire.Pdf;
using System.Web.Script.Serialization;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;
using Google.Apis.Requests;
using Google.Apis.Drive.v3;
using Google.Apis.Download;
using RestSharp;
using Cloudinary;
using System.Xml.Linq;
using System.Drawing.Imaging;
using AForge.Video.DirectShow;
using AForge.Video;
using QRCoder;
using MANTRA.MFS100;
using Microsoft.CSharp.RuntimeBinder;
using System.Net.Http.Headers;
using System.Reflection;
using log4net;
using System.Security.Policy;

namespace DorteNex
{
    public class AlbeVikCallApi
    {
        /// <summary>
        /// Base address for every dashboard call that takes a path such as "c1/GetToken". Methods
        /// that take an endpoint argument do not use it, and albeVikPostReq uses it only when
        /// the mapped path is relative.
        /// </summary>
        private static String url = new Ini("acmesettings.ini").GetValue("AlbeVikUrl", "Urls", "http://dashboard.infinity.example:8080/InfinityAlbeVikrmationModule/");
        /// <summary>
        /// Base address for the helpdesk calls. getUrlMapping choices 2 to 4 and
        /// getUrlMappingForGetReq choices 3 and 4 append a script name directly to it, so the
        /// configured value needs its own trailing separator. Like url, it is read once during type
        /// initialization, so a changed ini value only takes effect in a new process.
        /// </summary>
        private static string helpdesk = new Ini("acmesettings.ini").GetValue("Helpdesk", "Urls", "https://www.helpdesk.example/api/");

        /// <summary>
        /// Posts the caller's JSON to c1/GetToken and returns authToken and tokenExpiry joined by
        /// one space. For example, a reply {"authToken":"t1","tokenExpiry":"60"} gives "t1 60".
        /// Missing fields deserialize as null and concatenate as empty, so a reply without them
        /// gives a single space. Any exception, including an error status that GetResponse raises
        /// as WebException, shows a modal box and returns "".
        /// </summary>
        [DllExport("getToken", CallingConvention = CallingConvention.StdCall)]
        public static string getToken(string jsonString)
        {
            string getTokenString = "";
            string error = "";
            string token = "";
            try
            {
                // The path is appended to url as it stands, so url must end with '/'. A base
                // ending in "/app/" gives ".../app/c1/GetToken".
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c1/GetToken");
                // Setting KeepAlive to false asks for the connection to be closed after this
                // single exchange instead of being held open for reuse.
                webrequest.KeepAlive = false;
                // ASCII gives exactly one byte per character, which is why ContentLength can be
                // taken from data.Length. Characters outside ASCII are replaced by '?' in the
                // body.
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                // The body must be written and its stream closed before GetResponse is called. The
                // using block does the closing.
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                // GetResponse throws WebException for error statuses, timeouts and unreachable
                // hosts, so all of those end in the catch below rather than in parsing.
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string getToken = reader.ReadToEnd();
                // The endpoint answers with a single JSON object. Wrapping it in brackets lets the
                // same List<DSerlization> deserialization serve every dashboard call here. An
                // empty body becomes "[]", an empty list, and the method returns "".
                getToken = "[" + getToken + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(getToken, typeof(List<DSerlization>));
                // With a one-object list this loop runs once. If the reply were already an array,
                // the outer brackets would nest it and deserialization would fail into the catch.
                foreach (var me in RootObjectVal)
                {
                    error = me.authToken;
                    token = me.tokenExpiry;
                    getTokenString = error + " " + token;
                }
            }
            catch (Exception e)
            {
                // MessageBox.Show is modal, so the calling thread waits here until the user closes
                // the box. After that, the empty result is returned.
                MessageBox.Show("Error in getToken: " + e.Message);
            }

            return getTokenString;
        }

        /// <summary>
        /// Posts the caller's JSON to c1/AddTenant and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;". For example, a reply with errorMsg "OK" and errorCode "0" gives "OK
        /// 0". Failures show a box and return "".
        /// </summary>
        [DllExport("addTenant", CallingConvention = CallingConvention.StdCall)]
        public static string addTenant(string jsonString)
        {
            string errormsg = "";
            try
            {
                // Same request steps as getToken; only the path under url differs.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c1/AddTenant");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();

                // Bracket wrapping turns the single reply object into a one-element array for the
                // list deserializer.
                output = "[" + output + "]";

                string errorMsg = "";
                string errorCode = "";


                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    // If the reply has neither field, both are null and the result is a single
                    // space. That differs from the "" returned after an exception, so a caller can
                    // tell an unparsed reply from a failed call.
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                // The label names the method so the box shows which export failed. The method then
                // returns whatever errormsg held, normally "".
                MessageBox.Show("Error in addTenant : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts the caller's JSON to c2/AddBranch and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a message box. The three locals are
        /// declared outside the try, so their initial "" values are what the method returns on any
        /// early exception.
        /// </summary>
        [DllExport("addBranch", CallingConvention = CallingConvention.StdCall)]
        public static string addBranch(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";
            try
            {
                // Branch, user and menu calls live under the c2 path on the same base address.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c2/AddBranch");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();

                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // DSerlization carries every field any of these calls reads. Fields absent from a
                // reply are left null rather than causing an error.
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in addBranch : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts the caller's JSON to c2/AddUser and returns "&lt;errorMsg&gt; &lt;errorCode&gt;".
        /// A failure shows a modal box and returns "".
        /// </summary>
        [DllExport("addUser", CallingConvention = CallingConvention.StdCall)]
        public static string addUser(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";
            try
            {
                // The body is sent exactly as received; no field of the JSON is checked here, so
                // validation rests with the server.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c2/AddUser");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();

                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    // The space is the only separator, so a caller splitting on it gets a
                    // misaligned pair if errorMsg itself contains spaces.
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in addUser : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts the caller's JSON to c2/AllocateMenu and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a message box.
        /// </summary>
        [DllExport("allocateMenu", CallingConvention = CallingConvention.StdCall)]
        public static string allocateMenu(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";
            try
            {
                // The path differs from the other c2 calls only in its last segment; the request
                // and parsing steps are the same.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c2/AllocateMenu");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();

                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in allocateMenu : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts rate data to c1/RateData and returns "&lt;errorMsg&gt; &lt;errorCode&gt;", or ""
        /// after a failure shown in a box. It leaves KeepAlive at its default of true, so the
        /// connection may stay open for reuse, unlike the other dashboard calls.
        /// </summary>
        [DllExport("uploadRateData", CallingConvention = CallingConvention.StdCall)]
        public static string uploadRateData(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // No KeepAlive line follows here, so HttpWebRequest's default keep-alive behaviour
                // applies to this request.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c1/RateData");
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in uploadRateData : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts the caller's JSON to kj/testapi under a base read from key IKotlin rather than
        /// from the cached url field. Even on success it shows the reply in a message box, then
        /// returns "&lt;errorMsg&gt; &lt;errorCode&gt;".
        /// </summary>
        [DllExport("TestResponse", CallingConvention = CallingConvention.StdCall)]
        public static string TestResponse(string jsonString)
        {
            // A new Ini is built on every call instead of using a static field. The literal in the
            // call is passed as its third argument.
            string IKotlin = new Ini("acmesettings.ini").GetValue("IKotlin", "Urls", "http://dashboard.infinity.example:8080/InfinityAlbeVikrmationModule/");

            string errorMsg = "";
            string errorCode = "";
            string errormsg = "";




            try
            {
                // The path is appended to the IKotlin value directly, so that value must end with
                // '/'.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(IKotlin + "kj/testapi");
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";

                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();

                StreamReader reader = new StreamReader(dataStream);

                string output = reader.ReadToEnd();

                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));

                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;

                    errormsg = errorMsg + " " + errorCode;
                }
                // Runs only after deserialization succeeded. The box shows the reply with the
                // added brackets and blocks until it is closed.
                MessageBox.Show("Output >> " + output);

            }
            catch (Exception e)
            {
                MessageBox.Show("Error in testsam : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts JSON to a full endpoint given by the caller and returns the raw reply wrapped in
        /// brackets, without deserializing it. On failure it shows the message and returns "Error
        /// &lt;message&gt;| EndPoint:&lt;endpoint&gt;". A caller can therefore tell the two cases
        /// apart by whether the text starts with '['.
        /// </summary>
        [DllExport("uploadLabelInfoData", CallingConvention = CallingConvention.StdCall)]
        public static string uploadLabelInfoData(string pEndPoint, string jsonString)
        {
            string JsonRes = "";
            try
            {

                // pEndPoint is used as the whole address. A malformed value makes
                // WebRequest.Create throw UriFormatException, which lands in the catch with the
                // endpoint echoed back.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(pEndPoint);
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();

                // The brackets are added even though nothing here parses the text, so a caller
                // reading it as JSON gets a one-element array.
                output = "[" + output + "]";

                JsonRes = output;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                JsonRes = "Error " + e.Message + "| EndPoint:" + pEndPoint;

            }
            return JsonRes;
        }




        /// <summary>
        /// Posts the caller's JSON to c4/DownRateData and returns the current rates as one
        /// '|'-terminated string. On failure it shows the exception message and returns a fixed
        /// error text.
        /// </summary>
        [DllExport("downloadRateData", CallingConvention = CallingConvention.StdCall)]
        public static string downloadRateData(string jsonString)
        {
            string downloadRate = "";
            string errorMsg = "";
            string errorCode = "";

            string tenantId = "";
            string rateUpatedByUserId = "";
            string timestampLastUpdated = "";
            string goldRate = "";
            string silverRate = "";
            string silverSecondRate = "";
            string silverThirdRate = "";
            string silverFourthRate = "";
            string platinumRate = "";
            string platinumSecondRate = "";
            string smithGoldRate = "";
            string smithSilverRate = "";

            try
            {
                // The rate download lives under c4, separate from the c1/RateData upload.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c4/DownRateData");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                // Fields missing from the reply stay null and become empty segments in the result,
                // so the number of '|' characters stays the same.
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;

                    tenantId = me.tenantId;
                    rateUpatedByUserId = me.rateUpatedByUserId;
                    timestampLastUpdated = me.timestampLastUpdated;
                    goldRate = me.goldRate;
                    silverRate = me.silverRate;
                    silverSecondRate = me.silverSecondRate;
                    silverThirdRate = me.silverThirdRate;
                    silverFourthRate = me.silverFourthRate;
                    platinumRate = me.platinumRate;
                    platinumSecondRate = me.platinumSecondRate;
                    smithGoldRate = me.smithGoldRate;
                    smithSilverRate = me.smithSilverRate;
                    // Builds 14 fields, each followed by '|': errorMsg, tenantId,
                    // rateUpatedByUserId, timestampLastUpdated, the nine rate values in the order
                    // written, then requestId. For example, a reply with only errorMsg "200" and
                    // goldRate "5000" gives "200||||5000||||||||||". Reordering or adding a term
                    // moves every later field to a new position.
                    downloadRate = errorMsg + "|" + tenantId + "|" + rateUpatedByUserId + "|" + timestampLastUpdated + "|" +
                       goldRate + "|" + silverRate + "|" + silverSecondRate + "|" + silverThirdRate + "|" + silverFourthRate + "|" + platinumRate + "|" +
                       platinumSecondRate + "|" + smithGoldRate + "|" + smithSilverRate + "|" + me.requestId + "|";
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                // The fixed text ends at the colon. The exception message appears only in the box
                // shown just before.
                downloadRate = "Error in downloadRateData: ";
            }

            return downloadRate;
        }


        /// <summary>
        /// Uploads a local file to Cloudinary under the account given by the three arguments and
        /// returns the URL of the uploaded asset. If an exception is caught, it shows the message
        /// and returns "error".
        /// </summary>
        [DllExport("CloudinaryImageUpload", CallingConvention = CallingConvention.StdCall)]
        public static string CloudinaryImageUpload(string CloudinaryCloudName, string CloudinaryAPIKey, string CloudinaryAPISecret, string filename)
        {
            // The uploader is built before the try, so an exception from its construction is not
            // caught by this method.
            Cloudinary.Uploader uploader = new Cloudinary.Uploader(new AccountConfiguration(CloudinaryCloudName, CloudinaryAPIKey, CloudinaryAPISecret));

            // The public id is the bare file name. "C:\pics\ring01.jpg" gives "ring01", so files
            // with the same name in different folders get the same id.
            string PublicId = Path.GetFileNameWithoutExtension(filename);

            try
            {
                // FileMode.Open requires the file to exist; a missing file throws
                // FileNotFoundException and the method returns "error". The using block disposes
                // the stream when the return leaves it.
                using (var stream = new FileStream(filename, System.IO.FileMode.Open))
                {
                    var uploadResult = uploader.Upload((new Cloudinary.UploadInformation(filename, stream) { PublicId = PublicId }));
                    string CloudinaryUrl = uploadResult.Url;
                    return CloudinaryUrl;
                }


            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            // Reached only after an exception was caught and shown.
            return "error";
        }

        /// <summary>
        /// Has an empty body, so calling it has no effect beyond the call itself. The argument is
        /// ignored.
        /// </summary>
        [DllExport("testDotNetMethod", CallingConvention = CallingConvention.StdCall)]
        public static void testDotNetMethod(string demoStr)
        {
        }

        /// <summary>
        /// Fetches the shop's order export with a GET and flattens every order and its products
        /// into one string. Order fields are each preceded by '|' and product fields by 'Ç', and
        /// the string always ends with 'Ç'. Failures show a box and return whatever was built
        /// before the failure.
        /// </summary>
        [DllExport("getOrderDetails", CallingConvention = CallingConvention.StdCall)]
        public static string getOrderDetails()
        {
            // output starts as null, and null concatenates as empty. The first order's text
            // therefore begins with '|', and a run with no orders or an early failure returns just
            // "Ç".
            string output = null;

            try
            {
                // The shop address is read from key ShopOrders in section Urls on each call. A GET
                // sends no body, so the ContentType set below describes nothing that is sent.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(new Ini("acmesettings.ini").GetValue("ShopOrders", "Urls", "http://www.shop.example/opencart/index.php?route=export/order"));
                webrequest.KeepAlive = false;
                webrequest.Method = "GET";
                webrequest.ContentType = "application/json";
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string getToken = reader.ReadToEnd();

   
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // This reply is already a JSON array of orders, so it is deserialized straight
                // into List<RootObject> without bracket wrapping.
                List<RootObject> RootObjectVal = serializer.Deserialize<List<RootObject>>(getToken);

                foreach (var ord in RootObjectVal)
                {
                    // Each order adds '|' before every field. payment_address_2 is written twice
                    // and payment_postcode three times, and each repeat counts as a field, so
                    // adding or removing any term shifts every later position.
                    output = output + "|" + ord.order_id + "|" + ord.invoice_no + "|" + ord.invoice_prefix + "|" + ord.store_id +
                             "|" + ord.store_name + "|" + ord.store_url + "|" + ord.customer_id + "|" + ord.customer_group_id +
                             "|" + ord.firstname + "|" + ord.lastname + "|" + ord.email + "|" + ord.telephone + "|" + ord.fax +
                             "|" + ord.custom_field + "|" + ord.payment_firstname + "|" + ord.payment_lastname + "|" + ord.payment_company +
                             "|" + ord.payment_address_1 + "|" + ord.payment_address_2+"|"+ord.payment_address_2 + "|"+ord.payment_city + "|" + ord.payment_postcode + "|" + ord.payment_postcode+ "|" + ord.payment_postcode+
                             "|" + ord.payment_country + "|" + ord.payment_country_id + "|" + ord.payment_zone + "|" +
                             ord.payment_zone_id + "|" + ord.payment_address_format + "|" + ord.payment_custom_field + "|" + ord.payment_method +
                             "|" + ord.payment_code + "|" + ord.shipping_firstname + "|" + ord.shipping_lastname + "|" + ord.shipping_company +
                             "|" + ord.shipping_address_1 + "|" + ord.shipping_address_2 + "|" + ord.shipping_city + "|" +
                             ord.shipping_postcode + "|" + ord.shipping_country + "|" + ord.shipping_country_id + "|" + ord.shipping_zone +
                             "|" + ord.shipping_zone_id + "|" + ord.shipping_address_format + "|" + ord.shipping_custom_field + "|" +
                             ord.shipping_method + "|" + ord.shipping_code + "|" + ord.comment + "|" + ord.total + "|" + ord.order_status_id +
                             "|" + ord.affiliate_id + "|" + ord.commission + "|" + ord.marketing_id + "|" + ord.tracking + "|" + ord.language_id +
                             "|" + ord.currency_id + "|" + ord.currency_code + "|" + ord.currency_value + "|" + ord.ip + "|" + ord.forwarded_ip +
                             "|" + ord.user_agent + "|" + ord.accept_language + "|" + ord.date_added + "|" + ord.date_modified;

                    // Products follow their order, with 'Ç' before each of their 11 fields. One
                    // order with two products gives the order fields, then 'Ç' plus 11 fields,
                    // then 'Ç' plus 11 more. The next order starts again with '|'.
                    foreach (var pro in ord.products)
                    {
                        output = output + "Ç" + pro.order_product_id + "Ç" + pro.order_id + "Ç" + pro.product_id + "Ç" + pro.name +
                                 "Ç" + pro.model + "Ç" + pro.quantity + "Ç" + pro.price + "Ç" + pro.total + "Ç" + pro.tax + "Ç" +
                                 pro.reward + "Ç" + pro.sku;
                    }
                }

            }
            catch (Exception e)
            {
                // An exception in the middle of the loop keeps the text built so far, and that
                // partial text is still returned with the closing 'Ç'.
                MessageBox.Show("Exception in getOrderDetails : " + e.Message);
            }

            // Added on every path, so even an empty result is "Ç".
            output = output + "Ç";
            return output;

        }



        /// <summary>
        /// Shows a box naming the method, then launches CameraConnectivityGUI.exe without waiting
        /// for it to exit. The file name is relative, so where it is found depends on the process's
        /// working directory and search settings. The same fixed text is returned whether the
        /// launch worked or failed.
        /// </summary>
        [DllExport("callCamCaptureExe", CallingConvention = CallingConvention.StdCall)]
        public static string callCamCaptureExe()
        {
            try
            {
                // The box is modal, so the launch only happens after the user closes it.
                MessageBox.Show("callCamCaptureExe");

                System.Diagnostics.Process.Start(@"CameraConnectivityGUI.exe");
            }
            catch (Exception e)
            {
                MessageBox.Show("callCamCaptureExe : " + e.Message);
            }

            // The fixed return value tells the caller nothing about whether the process started; a
            // failed start is visible only in the box.
            return "Alex";
        }

        /// <summary>
        /// Posts a stock summary JSON to c6/GetStockSummary and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;". The c6 methods that follow and GetLocationDetails share this shape
        /// and differ only in path and in the label of their error box. In all of them, "" means
        /// either a caught failure or an empty reply list.
        /// </summary>
        [DllExport("postStockSummary", CallingConvention = CallingConvention.StdCall)]
        public static string postStockSummary(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";
            try
            {
                // c6 collects the summary uploads; GetStockSummary is the path even though the
                // method sends data.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c6/GetStockSummary");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // DSerlization is reused here, so only errorMsg and errorCode are read from
                // whatever the summary endpoint returns.
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in postStockSummary : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts a sale summary JSON to c6/GetSaleSummary and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a message box.
        /// </summary>
        [DllExport("postSaleSummary", CallingConvention = CallingConvention.StdCall)]
        public static string postSaleSummary(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // The only difference from postStockSummary is this path segment.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c6/GetSaleSummary");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Deserialization errors, such as a non-JSON error page, are caught below like
                // network errors and shown in the same box.
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in postSaleSummary : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts a purchase summary JSON to c6/GetRDPurchaseSummary and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a message box.
        /// </summary>
        [DllExport("postRdPurchaseSummary", CallingConvention = CallingConvention.StdCall)]
        public static string postRdPurchaseSummary(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // The RD and URD purchase summaries go to separate paths with identical handling.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c6/GetRDPurchaseSummary");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in postRdPurchaseSummary : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts a purchase summary JSON to c6/GetURDPurchaseSummary and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a message box.
        /// </summary>
        [DllExport("postUrdPurchaseSummary", CallingConvention = CallingConvention.StdCall)]
        public static string postUrdPurchaseSummary(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // Same base address and request shape as the RD variant above; only the segment
                // differs.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c6/GetURDPurchaseSummary");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Error in postUrdPurchaseSummary : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts a credit sale JSON to c6/GetCreditSale and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a message box.
        /// </summary>
        [DllExport("postCreditSaleSummary", CallingConvention = CallingConvention.StdCall)]
        public static string postCreditSaleSummary(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // This path has no "Summary" suffix, unlike its neighbours; the exact text matters
                // because it is concatenated onto url.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c6/GetCreditSale");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in postCreditSaleSummary : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts a payment summary JSON to c6/GetPaymentSummary and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a message box.
        /// </summary>
        [DllExport("postPaymentSummary", CallingConvention = CallingConvention.StdCall)]
        public static string postPaymentSummary(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // The request body is the caller's JSON as given; ContentLength is the ASCII byte
                // count set a few lines below.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c6/GetPaymentSummary");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in postPaymentSummary : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts an advance-against-order JSON to c6/GetAdvRecAgainstOrder and returns
        /// "&lt;errorMsg&gt; &lt;errorCode&gt;", or "" after a failure shown in a message box.
        /// </summary>
        [DllExport("postAdvanceAgainstOrder", CallingConvention = CallingConvention.StdCall)]
        public static string postAdvanceAgainstOrder(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // The path segment is abbreviated compared with the method name; both must stay as
                // they are for the server and the native caller respectively.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c6/GetAdvRecAgainstOrder");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in postAdvanceAgainstOrder : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts an order status JSON to c6/GetOrderStatus and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a message box.
        /// </summary>
        [DllExport("postOrderStatus", CallingConvention = CallingConvention.StdCall)]
        public static string postOrderStatus(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // Same steps as the other c6 posts. The reply is read to the end before parsing,
                // so a slow server holds the caller until the body is complete.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c6/GetOrderStatus");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in postOrderStatus : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts the caller's JSON to c6/GetItemWiseStock and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;". Despite the Get prefix it does not return stock data, only those two
        /// fields; failures show a box and return "".
        /// </summary>
        [DllExport("GetItemWiseStock", CallingConvention = CallingConvention.StdCall)]
        public static string GetItemWiseStock(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // Any item data in the reply is ignored, because DSerlization is read for errorMsg
                // and errorCode only.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c6/GetItemWiseStock");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in GetItemWiseStock : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts the caller's JSON to c7/GetLocationDetails and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a box. It does not return location
        /// fields.
        /// </summary>
        [DllExport("GetLocationDetails", CallingConvention = CallingConvention.StdCall)]
        public static string GetLocationDetails(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // c7 holds this single call; the base address is the same url field.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c7/GetLocationDetails");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in GetLocationDetails : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Asks for a pending upload or download request. When the reply carries an errorMsg other
        /// than "200", or no request, the errorMsg is returned as it is. Otherwise the request is
        /// returned as 15 "|"-terminated fields after a leading space: userId, requestType,
        /// reqparam1 to reqparam10, requestId, date, time.
        /// </summary>
        [DllExport("GetUploadDownloadData", CallingConvention = CallingConvention.StdCall)]
        public static string GetUploadDownloadData(string jsonString)
        {
            string errormsg = "";
            // errCode records the last step reached, and the error box prints it in parentheses.
            // If GetResponse throws, the last value set was 10, so the box reads "(10)". A
            // malformed reply fails in Deserialize and reads "(14)".
            int errCode = 0;

            errCode = 1;
            try
            {
                // The path is under c8 and uses the same POST shape as the other dashboard calls.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c8/postUploadDownloadData");
                webrequest.KeepAlive = false;
                errCode = 2;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                errCode = 3;
                webrequest.Method = "POST";
                errCode = 4;
                webrequest.ContentType = "application/json";
                errCode = 5;
                webrequest.ContentLength = data.Length;
                errCode = 6;
                errCode = 7;
                errCode = 8;

                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    errCode = 9;
                }

                errCode = 10;

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                errCode = 11;

                Stream dataStream = webresponse.GetResponseStream();

                StreamReader reader = new StreamReader(dataStream);

                string output = reader.ReadToEnd();
                
                errCode = 12;

                // The reply is one object, wrapped so it can be read as a one-element
                // List<RootObjectUploadDownload>.
                output = "[" + output + "]";

                errCode = 13;


                JavaScriptSerializer serializer = new JavaScriptSerializer();
                errCode = 14;

                // RootObjectUploadDownload supplies errorMsg and the nested downloadData object
                // that the branches below inspect.
                List<RootObjectUploadDownload> RootObjectVal = (List<RootObjectUploadDownload>)serializer.Deserialize(output, typeof(List<RootObjectUploadDownload>));
                errCode = 15;

                foreach (var me in RootObjectVal)
                {
                    errCode = 16;

                    var mess = me.error;
                    DownloadData dData = me.downloadData;

                    errCode = 17;

                    // An errorMsg other than "200" takes priority, and the download fields are
                    // then ignored.
                    if (!string.Equals(me.errorMsg, null) && !string.Equals(me.errorMsg, "200"))

                    {
                        errCode = 18;
                        errormsg = me.errorMsg;
                    }

                    else
                    {
                        errCode = 19;
                        // With errorMsg "200" or null and no downloadData, errorMsg is returned as
                        // it is, so the result contains no '|'.
                        if (dData == null)
                        {
                            // If errorMsg is null as well, the method returns null rather than "".
                            errormsg = me.errorMsg;
                        }
                        else
                        {
                            // The leading space is part of the format. The caller's parser must
                            // skip it before splitting on "|".
                            errormsg = " " + dData.userId + "|" + dData.requestType + "|" + dData.reqparam1 + "|" + dData.reqparam2 + "|" + dData.reqparam3 + "|" + dData.reqparam4 + "|" + dData.reqparam5 + "|" + dData.reqparam6 + "|" + dData.reqparam7 + "|" + dData.reqparam8 + "|" + dData.reqparam9 + "|" + dData.reqparam10 + "|" + dData.requestId + "|" + dData.date + "|" + dData.time + "|";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The box shows the step number, whatever errormsg held so far, the inner
                // exception and the stack trace. The method then returns that partial errormsg,
                // usually "".
                MessageBox.Show("Error in GetUploadDownloadData : (" + errCode + ") : " + errormsg + " : " + e.Message + " - " + e.InnerException + " : " + e.StackTrace);
            }

            return errormsg;
        }


        /// <summary>
        /// Posts the caller's JSON to c9/updateRequestStatus and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a message box.
        /// </summary>
        [DllExport("updateRequestStatus", CallingConvention = CallingConvention.StdCall)]
        public static string updateRequestStatus(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // c9 groups the request-status, passing-data and party-data calls.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c9/updateRequestStatus");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in updateRequestStatus : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts passing data JSON to c9/postPassingData and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a message box.
        /// </summary>
        [DllExport("PostPassingData", CallingConvention = CallingConvention.StdCall)]
        public static string PostPassingData(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // The upload side of the passing data; downloadPassingData below reads it back
                // from c9/downloadPassingData.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c9/postPassingData");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in PostPassingData : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts the caller's JSON to c9/downloadPassingData. When the reply's errorMsg is "200",
        /// it returns a leading space followed by four '|'-terminated fields; for any other status,
        /// and after any failure, it returns "".
        /// </summary>
        [DllExport("downloadPassingData", CallingConvention = CallingConvention.StdCall)]
        public static string downloadPassingData(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";


            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c9/downloadPassingData");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // The type argument names the reply class, which has the same name as this method.
                List<downloadPassingData> RootObjectVal = (List<downloadPassingData>)serializer.Deserialize(output, typeof(List<downloadPassingData>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    // Equals is called on errorMsg itself, so a reply without errorMsg throws
                    // NullReferenceException and ends in the catch with "".
                    if (me.errorMsg.Equals("200"))
                    {
                        // Format: a leading space, then passedBy, passingType, passsedDate and
                        // ownCode, each followed by '|'. For example, " u1|T|d1|c1|".
                        errormsg = " " + me.passedBy + "|" + me.passingType + "|" + me.passsedDate + "|" + me.ownCode + "|";
                    }

                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in downloadPassingData : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts party data JSON to c9/postPartyData and returns "&lt;errorMsg&gt;
        /// &lt;errorCode&gt;", or "" after a failure shown in a message box.
        /// </summary>
        [DllExport("postPartyData", CallingConvention = CallingConvention.StdCall)]
        public static string postPartyData(string jsonString)
        {
            string errormsg = "";
            string errorMsg = "";
            string errorCode = "";

            try
            {
                // Same request and parsing steps as the other c9 posts; only the last segment
                // differs.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "c9/postPartyData");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";


                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    errormsg = errorMsg + " " + errorCode;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in postPartyData : " + e.Message);
            }

            return errormsg;
        }

        /// <summary>
        /// Posts device information to bhishi/postDeviceInfo and returns only errorMsg, without
        /// errorCode or a separator. Returns "" after a failure shown in a box.
        /// </summary>
        [DllExport("postDeviceInfo", CallingConvention = CallingConvention.StdCall)]
        public static string postDeviceInfo(string jsonString)
        {
            string error = "";
            try
            {
                // The bhishi prefix sits under the same url base as the numbered paths.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "bhishi/postDeviceInfo");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;

                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);

                string output = reader.ReadToEnd();

                output = "[" + output + "]";


                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));

                foreach (var me in RootObjectVal)
                {
                    // Only errorMsg is kept. A reply with no errorMsg returns null, because error
                    // is overwritten with the null field.
                    error = me.errorMsg;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in postDeviceInfo : " + e.Message);
            }

            return error;
        }

        /// <summary>
        /// Posts device information to bhishi/updateDeviceInfo and returns the raw reply wrapped in
        /// brackets without parsing it, so the caller must read JSON from the result. Returns ""
        /// after a failure shown in a box.
        /// </summary>
        [DllExport("updateDeviceInfo", CallingConvention = CallingConvention.StdCall)]
        public static string updateDeviceInfo(string jsonString)
        {
            string error = "";
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url + "bhishi/updateDeviceInfo");
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                output = "[" + output + "]";
                // Assigned only after the whole body was read, so a failure part-way leaves the
                // result "".
                error = output;
            }

            catch (Exception e)
            {
                MessageBox.Show("Error in postDeviceInfo : " + e.Message);
            }

            return error;
        }

        /// <summary>
        /// Posts the caller's JSON to the target chosen by reqType and returns either the raw reply
        /// (for reqType 2) or errorMsg followed directly by errorCode. An unknown reqType returns
        /// "Wrong input parameters" without sending anything.
        /// </summary>
        [DllExport("albeVikPostReq", CallingConvention = CallingConvention.StdCall)]
        public static string albeVikPostReq(string jsonString, int reqType)
        {
            // Starts as null, so an empty reply list or a caught failure returns null instead of
            // "".
            string errormsg = null;
            string errorMsg = "";
            string errorCode = "";
            string urlMapping = null;
            // getUrlMapping returns a relative dashboard path, an absolute helpdesk address, or
            // the sentinel "Invalid Choice".
            urlMapping = getUrlMapping(reqType);

            // Out-of-range values such as 0 or 5 return here, before any request is made.
            if (urlMapping.Equals("Invalid Choice"))
            {
                errormsg = "Wrong input parameters";
                return errormsg;
            }

            try
            {
                // A mapping that starts with "http" is used as it is; anything else is put after
                // url. reqType 1 gives url + "c9/changeOfDevice". Values 2 to 4 give the helpdesk
                // script address, provided the helpdesk setting itself starts with "http".
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(urlMapping.StartsWith("http") ? urlMapping : url + urlMapping);
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = data.Length;

                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();

                // reqType 2 returns the helpdesk reply untouched, without brackets or parsing.
                // Types 3 and 4 post to the same script but go through the errorMsg/errorCode
                // parsing below.
                if (reqType == 2)
                {
                    return output.ToString();
                }

                output = "[" + output + "]";

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<DSerlization> RootObjectVal = (List<DSerlization>)serializer.Deserialize(output, typeof(List<DSerlization>));
                foreach (var me in RootObjectVal)
                {
                    errorMsg = me.errorMsg;
                    errorCode = me.errorCode;
                    // The two fields are joined without a space: errorMsg "200" and errorCode "1"
                    // give "2001".
                    errormsg = errorMsg + errorCode;
                }
            }

            catch (Exception e)
            {
                // The box lists the mapping, the request type, the exception message and any
                // partial result, then the method returns that partial result, usually null.
                MessageBox.Show("1.00 Error in albeVikPostReq urlMapping : " + urlMapping + " , Request Type : " + reqType + " , Exception : " + e.Message + " , Response : " + errormsg);
            }

            return errormsg;

        }

        /// <summary>
        /// Posts the caller's JSON to the daily sales delete path under the given endpoint, sending
        /// three credential headers. Returns "1" only when the reply's "data" value is text
        /// containing "Successfully", and "0" otherwise. Failures also show the full exception text
        /// in a box.
        /// </summary>
        [DllExport("DeleteSalesRecords", CallingConvention = CallingConvention.StdCall)]
        public static string DeleteSalesRecords(string jsonString, string auth, string xkey, string sprogramcode, string endpoint)
        {
            // The endpoint is expected without a trailing slash; a base ending in '/' yields
            // ".../" + "/bi/deleteBiDailySalesData", with a double slash.
            string FullURL = endpoint + "/bi/deleteBiDailySalesData";

            string Result = "0";
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(FullURL);
                webrequest.KeepAlive = false;

                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                // The three values are sent as request headers exactly as received, in
                // Authorization, X-key and sProgramKey.
                webrequest.Headers["Authorization"] = auth;
                webrequest.Headers["X-key"] = xkey;
                webrequest.Headers["sProgramKey"] = sprogramcode;
                webrequest.ContentLength = data.Length;
                NameValueCollection nvc = webrequest.Headers;

                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }


                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Deserialize<Object> turns a JSON object into a Dictionary<string, object>, which
                // is why the result can be indexed by "data" through dynamic.
                dynamic test1 = serializer.Deserialize<Object>(output);
                salesObject s = new salesObject();
                // A reply without a "data" key throws KeyNotFoundException here and the method
                // returns "0".
                dynamic test2 = test1["data"];
                // Only a string value can match: a nested object or array prints its type name.
                // The test is case-sensitive.
                if (((string)test2.ToString()).Contains("Successfully"))
                {
                    Result = "1";
                }
            }
            catch (Exception SqlQueryException)
            {
                // Concatenating the exception calls its ToString, so the box includes the type,
                // message and stack trace.
                MessageBox.Show("Error in Delete Record: " + SqlQueryException);
                Result = "0";
            }
            return Result;
        }

        /// <summary>
        /// Posts the caller's JSON to /bi/saveBiDailySalesData under the given endpoint with the
        /// three credential headers. Returns "1" when the reply's "data" text contains
        /// "Successfully", and "0" otherwise. Unlike the delete call, failures are silent.
        /// </summary>
        [DllExport("AddSalesRecords", CallingConvention = CallingConvention.StdCall)]
        public static string AddSalesRecords(string jsonString, string auth, string xkey, string sprogramcode, string endpoint)
        {
            // The logger is looked up by the declaring type, so these entries go wherever log4net
            // is configured for AlbeVikCallApi.
            log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            // DateTime.Now.ToString() uses the current culture, so the timestamp's format in the
            // log depends on machine settings.
            log.Info(DateTime.Now.ToString().Trim() + "-->Call SalesRecordsAPI");

            string FullURL = endpoint + "/bi/saveBiDailySalesData";
            string Result = "0";
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(FullURL);
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.Headers["Authorization"] = auth;
                webrequest.Headers["X-key"] = xkey;
                webrequest.Headers["sProgramKey"] = sprogramcode;
                webrequest.ContentLength = data.Length;
                NameValueCollection nvc = webrequest.Headers;

                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                dynamic test1 = serializer.Deserialize<Object>(output);
                salesObject s = new salesObject();
                dynamic test2 = test1["data"];

                // Same case-sensitive test as DeleteSalesRecords; a success entry is logged only
                // on a match.
                if (((string)test2.ToString()).Contains("Successfully"))
                {
                    log.Info(DateTime.Now.ToString().Trim() + "-->Successfully SalesRecords added");
                    Result = "1";
                }
            }
            catch (Exception)
            {
                // Failures return "0" with no box and no log entry, so a caller sees the same "0"
                // for a refused save and for a network error.
                Result = "0";
            }
            return Result;
        }

        /// <summary>
        /// Posts the caller's JSON to /bi/deleteBiAccMonthData under the given endpoint with the
        /// three credential headers. Returns "1" when the reply's "data" text contains
        /// "Successfully"; otherwise it returns "0", showing a box on exceptions.
        /// </summary>
        [DllExport("DeleteAccountsData", CallingConvention = CallingConvention.StdCall)]
        public static string DeleteAccountsData(string jsonString, string auth, string xkey, string sprogramcode, string endpoint)
        {
            // Same endpoint rule as the sales calls: the base must not end in '/'.
            string FullURL = endpoint + "/bi/deleteBiAccMonthData";

            string Result = "0";
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(FullURL);
                webrequest.KeepAlive = false;

                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.Headers["Authorization"] = auth;
                webrequest.Headers["X-key"] = xkey;
                webrequest.Headers["sProgramKey"] = sprogramcode;
                webrequest.ContentLength = data.Length;
                NameValueCollection nvc = webrequest.Headers;

                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }


                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                dynamic test1 = serializer.Deserialize<Object>(output);
                salesObject s = new salesObject();
                // As in the sales calls, a missing "data" key throws and yields "0".
                dynamic test2 = test1["data"];

                if (((string)test2.ToString()).Contains("Successfully"))
                {
                    Result = "1";
                }
            }
            catch (Exception SqlQueryException)
            {
                MessageBox.Show("Error in Delete Accounts Record: " + SqlQueryException);
                Result = "0";
            }
            return Result;
        }

        /// <summary>
        /// Has no DllExport attribute, so only managed code can call it. Posts to
        /// /bi/saveBiAccMonthBalData and returns "1" when the reply's "data" text contains
        /// lowercase "successfully". "Saved successfully" gives "1" while "Successfully saved"
        /// gives "0".
        /// </summary>
        public static string AddAccountsData(string jsonString, string auth, string xkey, string sprogramcode, string endpoint)
        {
            log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            log.Info(DateTime.Now.ToString().Trim() + "-->Call AccountRecordsAPI");

            // Note the different path spelling from the delete call (MonthBal versus Month); both
            // must match the server exactly.
            string FullURL = endpoint + "/bi/saveBiAccMonthBalData";
            string Result = "0";
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(FullURL);
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.Headers["Authorization"] = auth;
                webrequest.Headers["X-key"] = xkey;
                webrequest.Headers["sProgramKey"] = sprogramcode;
                webrequest.ContentLength = data.Length;
                NameValueCollection nvc = webrequest.Headers;

                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string output = reader.ReadToEnd();
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                dynamic test1 = serializer.Deserialize<Object>(output);
                salesObject s = new salesObject();
                dynamic test2 = test1["data"];

                if (((string)test2.ToString()).Contains("successfully"))
                {
                    log.Info(DateTime.Now.ToString().Trim() + "-->Successfully AccountRecords added");
                    Result = "1";
                }
            }
            catch (Exception SqlQueryException)
            {
                // Unlike AddSalesRecords, failures here show a box with the full exception text
                // before returning "0".
                MessageBox.Show("Error in add Accounts Record: " + SqlQueryException);
                Result = "0";
            }
            return Result;
        }

        /// <summary>
        /// Posts the caller's JSON to the endpoint and turns each pending token in the reply into a
        /// 73-character fixed-width record. If the records cannot be built, it returns "#" plus the
        /// server's messages. The outcome is written through StoreApiHistory on every path that
        /// reaches it.
        /// </summary>
        [DllExport("getPendingTokensWithCustDetails", CallingConvention = CallingConvention.StdCall)]
        public static string getPendingTokensWithCustDetails(string jsonString, string auth, string xkey, string sprogramcode, string endpoint, string connectionString)
        {
            string coupRes = "";
            string output = "";
            string exceText = "";
            string storeVal = "";
            // The endpoint is used as the full address, with no path appended.
            string FullURL = endpoint;
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(FullURL);
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.Headers["Authorization"] = auth;
                webrequest.Headers["X-key"] = xkey;
                webrequest.Headers["sProgramKey"] = sprogramcode;
                webrequest.ContentLength = data.Length;
                NameValueCollection nvc = webrequest.Headers;
                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
               
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);

                string output1 = reader.ReadToEnd();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // output1 holds the raw reply. The output and coupRes variables stay "", and those
                // are what get written to the history row.
                token resp = serializer.Deserialize<token>(output1);


                try
                {
                    // Each record is 51 characters of name, 11 of token and 11 of mobile number,
                    // with no separator between records, so three tokens give 219 characters.
                    foreach (var item in resp.data)
                    {
                        string CustNameWithPad;
                        CustNameWithPad = item.customerName + "                                                  ,";
                        // The padded text is 50 spaces longer than the name plus one comma. Taking
                        // 51 characters gives a fixed width. For example, "Ravi" becomes "Ravi"
                        // plus 47 spaces. An empty name gives 50 spaces and the comma, so the
                        // width stays 51.
                        storeVal = storeVal + CustNameWithPad.Substring(0, 51);
                        string TokenRefWithPad;
                        // Token plus 10 spaces and ',' is cut to 11 characters. "T12" becomes
                        // "T12" and 8 spaces, an 11-character token loses all padding, and longer
                        // tokens are cut. The comma survives only when the token is empty.
                        TokenRefWithPad = item.token + "          ,";
                        storeVal = storeVal + TokenRefWithPad.Substring(0, 11);

                        string mobileWithPad;
                        // Same rule as the token, with '|' as the last pad character, which
                        // appears only for an empty mobile number.
                        mobileWithPad = item.mobileNo + "          |";
                        storeVal = storeVal + mobileWithPad.Substring(0, 11);

                    }
                }
                catch
                {
                    // Any exception while building records, such as a null data list, discards the
                    // partial records. The result becomes '#' followed by each resCol message and
                    // a comma, e.g. "#Invalid token,". If resCol is also missing, the exception
                    // leaves this catch and the outer catch answers instead.
                    storeVal = "#";
                    foreach (var resp3 in resp.resCol)
                    {
                        storeVal = storeVal + resp3.message.ToString() + ",";
                    }
                }

                StoreApiHistory stApiHis = new StoreApiHistory();
                // The first argument is "1" in every history call in this file. Here the raw reply
                // is not among the values passed.
                stApiHis.storeApiRequest("1", connectionString, jsonString, coupRes, storeVal, exceText, output);

            }
            catch (Exception e)
            {

                // exceText holds the whole exception text. A failure inside storeApiRequest in the
                // try also lands here, and the history write is tried again.
                exceText = "Server Not Responding/" + e;
                storeVal = "# Server Not Responding . ";
                StoreApiHistory stApiHis = new StoreApiHistory();
                stApiHis.storeApiRequest("1", connectionString, jsonString, coupRes, storeVal, exceText, output);
            }
            return storeVal;
        }

        /// <summary>
        /// Posts the caller's JSON to the endpoint and returns, for each entry in the reply, its
        /// crmItemTag, '|', each item followed by ',', and a closing '$'. If the entries cannot be
        /// read, it returns "#" plus the server's messages. Each outcome is written through
        /// StoreApiHistory.
        /// </summary>
        [DllExport("CustomerArrivalItemDetails", CallingConvention = CallingConvention.StdCall)]
        public static string CustomerArrivalItemDetails(string jsonString, string auth, string xkey, string sprogramcode, string endpoint, string connectionString)
        {
            string coupRes = "";
            string output = "";
            string exceText = "";
            string storeVal = "";
            string FullURL = endpoint;
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(FullURL);
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.Headers["Authorization"] = auth;
                webrequest.Headers["X-key"] = xkey;
                webrequest.Headers["sProgramKey"] = sprogramcode;
                webrequest.ContentLength = data.Length;
                NameValueCollection nvc = webrequest.Headers;

                using (Stream stream = webrequest.GetRequestStream())
                {

                    stream.Write(data, 0, data.Length);

                }
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);


                output = reader.ReadToEnd();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                CustArri CustArrivalObj = serializer.Deserialize<CustArri>(output);

              

                try
                {
                    foreach (var item in CustArrivalObj.data)
                    {
                        
                        // A tag "RING" with items "A1" and "B2" gives "RING|A1,B2,$". Entries
                        // follow each other with no other separator.
                        storeVal = storeVal + item.crmItemTag + "|";
                        foreach (var item2 in item.items)
                        {
                            // An empty items list gives "RING|$", and a null one throws into the
                            // catch below.
                            storeVal = storeVal + item2 + ",";
                        }
                        storeVal += "$";


                    }
                }
                catch
                {
                    // Partial records are discarded and replaced with '#' and each resCol message
                    // followed by ','.
                    storeVal = "#";
                    foreach (var resp3 in CustArrivalObj.resCol)
                    {
                        storeVal = storeVal + resp3.message.ToString() + ",";
                    }
                }


                StoreApiHistory stApiHis = new StoreApiHistory();
                // Here the raw reply goes in the fourth argument and coupRes, always "", in the
                // last.
                stApiHis.storeApiRequest("1", connectionString, jsonString, output, storeVal, exceText, coupRes);




            }

            catch (Exception e)
            {
                // The history row is written before storeVal is replaced, so it records whatever
                // records had been built when the exception occurred.
                exceText = "Server Not Responding/" + e;
                StoreApiHistory stApiHis = new StoreApiHistory();
                stApiHis.storeApiRequest("1", connectionString, jsonString, output, storeVal, exceText, coupRes);
                storeVal = "#Error in Customer Artrival Item Details ";
            }
            return storeVal;
        }

        /// <summary>
        /// Posts the caller's JSON to the endpoint and returns one 58-character record per entry:
        /// crmItemTag padded to 20, custCount to 5 and exception to 30, each followed by ','.
        /// Formatting failures give "# Response Error". Request failures give an error text that
        /// includes the exception.
        /// </summary>
        [DllExport("CustomerArrivalCount", CallingConvention = CallingConvention.StdCall)]
        public static string CustomerArrivalCount(string jsonString, string auth, string xkey, string sprogramcode, string endpoint, string connectionString)
        {
            string coupRes = "";
            string output = "";
            string exceText = "";
            string storeVal = "";
            string FullURL = endpoint;
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(FullURL);
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.Headers["Authorization"] = auth;
                webrequest.Headers["X-key"] = xkey;
                webrequest.Headers["sProgramKey"] = sprogramcode;
                webrequest.ContentLength = data.Length;
                NameValueCollection nvc = webrequest.Headers;

                using (Stream stream = webrequest.GetRequestStream())
                {

                    stream.Write(data, 0, data.Length);


                }
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);


                output = reader.ReadToEnd();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                CustArriCount CustArrivalObj = serializer.Deserialize<CustArriCount>(output);




                try
                {

                    foreach (var item in CustArrivalObj.data)
                    {

                        string CrmWithPad;
                        // Values longer than their width are cut. Tag "RING" becomes "RING" plus
                        // 16 spaces, and a count of 12 becomes "12" plus 3 spaces.
                        CrmWithPad = item.crmItemTag.ToString() + "                    ";
                        storeVal = storeVal + CrmWithPad.Substring(0, 20) + ",";


                        string CustWithPad;
                        CustWithPad = item.custCount.ToString() + "     ";
                        storeVal = storeVal + CustWithPad.Substring(0, 5) + ",";

                        string exWithPad;
                        exWithPad = item.exception.ToString() + "                              ";
                        storeVal = storeVal + exWithPad.Substring(0, 30) + ",";


                    }




                }
                catch
                {
                    // Any failure while formatting, such as a null data list, replaces everything
                    // with this fixed text; resCol is not read here.
                    storeVal = "# Response Error";

                }


                StoreApiHistory stApiHis = new StoreApiHistory();
                stApiHis.storeApiRequest("1", connectionString, jsonString, output, storeVal, exceText, coupRes);




            }

            catch (Exception e)
            {
                exceText = "Server Not Responding/" + e;
                StoreApiHistory stApiHis = new StoreApiHistory();
                stApiHis.storeApiRequest("1", connectionString, jsonString, output, storeVal, exceText, coupRes);
                // The returned text embeds the whole exception text, stack trace included, after
                // the arrow.
                storeVal = "#Error in Customer Count ->"+ exceText;
            }
            return storeVal;
        }

        /// <summary>
        /// Sends a GET to the full address passed by the caller, query included. Returns "" when
        /// the request succeeds and the reply parses as CustArriCount JSON. Otherwise returns
        /// "#Error in Customer Count -&gt;" followed by the exception text. The reply content
        /// itself is never returned.
        /// </summary>
        [DllExport("SendWhatsApp", CallingConvention = CallingConvention.StdCall)]
        public static string SendWhatsApp(string pUrlString)
        {
            string output = "";
            string exceText = "";
            string storeVal = "";
            string FullURL = pUrlString;
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(FullURL);
                webrequest.KeepAlive = false;
                webrequest.Method = "GET";
                // A GET carries no body, so this content type describes nothing that is sent.
                webrequest.ContentType = "application/json";
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                output = reader.ReadToEnd();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // This parse is the only check on the reply: a non-JSON body throws and is
                // reported as an error even though the GET completed.
                CustArriCount CustArrivalObj = serializer.Deserialize<CustArriCount>(output);
            }

            catch (Exception e)
            {
                exceText = "Server Not Responding/" + e;
              
                storeVal = "#Error in Customer Count ->" + exceText;
            }
            return storeVal;
        }

        /// <summary>
        /// Posts the lock or unlock request to the endpoint with the three credential headers and
        /// returns the reply's "data" value as text. The outcome is written through StoreApiHistory
        /// under the name "LockUnlockCoupon". Any failure returns a fixed error text starting with
        /// '#'.
        /// </summary>
        [DllExport("LockUnlockCoupon", CallingConvention = CallingConvention.StdCall)]
        public static string LockUnlockCoupon(string jsonString, string auth, string xkey, string sprogramcode, string endpoint, string connectionString)
        {
            log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            log.Info(DateTime.Now.ToString().Trim() + "-->Call LockUnlockCouponAPI");

            string JsonRes = "";
            string apiName = "LockUnlockCoupon";
            string output = "";
            string exceText = "";
            string FullURL = endpoint;
            try
            {

                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(FullURL);

                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.Headers["Authorization"] = auth;
                webrequest.Headers["X-key"] = xkey;
                webrequest.Headers["sProgramKey"] = sprogramcode;
                webrequest.ContentLength = data.Length;
                NameValueCollection nvc = webrequest.Headers;

                using (Stream stream = webrequest.GetRequestStream())
                {

                    stream.Write(data, 0, data.Length);
                }
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);

                output = reader.ReadToEnd();
                string message = "";
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                Couplock coupLockObj = serializer.Deserialize<Couplock>(output);
                // data must be present; if it is null, ToString throws and the catch returns the
                // fixed error text.
                message = coupLockObj.data.ToString();
                // Both branches keep the server's text unchanged, so the result is the data value
                // whether or not it reads "LOCKED" in any letter case.
                if (message.ToUpper() == "LOCKED")
                {
                    JsonRes = message;
                }
                else
                {
                    JsonRes = message;
                }

                StoreApiHistory stApiHis = new StoreApiHistory();
                // apiName goes in the last argument, so history rows from this call are labelled
                // by name.
                stApiHis.storeApiRequest("1", connectionString, jsonString, output, JsonRes, exceText, apiName);
            }
            catch (Exception e)
            {

                exceText = "Server Not Responding/" + e;
                StoreApiHistory stApiHis = new StoreApiHistory();
                // Written while JsonRes is still "" or the data text, before the error text
                // replaces it for the caller.
                stApiHis.storeApiRequest("1", connectionString, jsonString, output, JsonRes, exceText, apiName);
                JsonRes = "#Error in coupon locking server not responding ";
            }
            return JsonRes;
        }

        /// <summary>
        /// Posts the caller's JSON to the endpoint and reads the first two entries of the reply's
        /// data list. Returns "Success,&lt;ownCode&gt;" when both report "Success", or
        /// "#&lt;expDetails0&gt;,&lt;expDetails1&gt;" otherwise. The result is written through
        /// StoreApiHistory under the name "PerformDocOperations".
        /// </summary>
        [DllExport("PerformDocOperations", CallingConvention = CallingConvention.StdCall)]
        public static string PerformDocOperations(string jsonString, string auth, string xkey, string sprogramcode,string endpoint, string connectionString)
        {
            string JsonRes = "";
            string apiName = "PerformDocOperations";
            string output = "";
            string exceText = "";
            string FullURL = endpoint;
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(FullURL);
               
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.Headers["Authorization"] = auth;
                webrequest.Headers["X-key"] = xkey;
                webrequest.Headers["sProgramKey"] = sprogramcode;
                webrequest.ContentLength = data.Length;
                NameValueCollection nvc = webrequest.Headers;

                using (Stream stream = webrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);

                output = reader.ReadToEnd();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                DocOpe couponResponse = serializer.Deserialize<DocOpe>(output);

                // A data list with fewer than two entries, or a null field, throws inside this
                // block; the empty catch leaves JsonRes as "", and that "" is both logged and
                // returned.
                try
                {
                    // Both entries must say "Success" exactly, letter case included. If the first
                    // says "Success" and the second "Failed", the else branch returns '#' with
                    // both expDetails.
                    if (couponResponse.data[0].resp.ToString() == "Success" && couponResponse.data[1].resp.ToString() == "Success")
                    {
                        // ownCode is taken from the first entry only.
                        JsonRes = "Success," + couponResponse.data[0].ownCode.ToString();
                    }
                    else
                    {
                        JsonRes = "#" + couponResponse.data[0].expDetails.ToString() + "," + couponResponse.data[1].expDetails.ToString();
                    }

                }
                catch (Exception)
                {
                }
                StoreApiHistory stApiHis = new StoreApiHistory();
                stApiHis.storeApiRequest("1", connectionString, jsonString, output, JsonRes, exceText, apiName);
            }
            catch (Exception e)
            {

                exceText = "Server Not Responding/" + e;
                StoreApiHistory stApiHis = new StoreApiHistory();
                stApiHis.storeApiRequest("1", connectionString, jsonString, output, JsonRes, exceText, apiName);
                // Replaces whatever partial result existed; the history row above recorded the
                // value from before the failure.
                JsonRes = "#Error ! server not responding";
            }
            return JsonRes;
        }

        /// <summary>
        /// Posts the coupon request to the endpoint and, if the reply's exception text is "False",
        /// builds a delimited string: coupons, then '$', then items, then '*', the final discount
        /// and the response. Otherwise the result is '#' plus the exception text. Every non-failing
        /// result ends in '%' and 10 spaces. For example, Ccount 1 and Icount 0 give "C1,250|$*"
        /// followed by two 10-character fields and "%" plus 10 spaces.
        /// </summary>
        [DllExport("ValidateDiscountCoupon", CallingConvention = CallingConvention.StdCall)]
        public static string ValidateDiscountCoupon(string jsonString, string auth, string xkey, string sprogramcode, string endpoint, string connectionString, short Ccount, short Icount)
        {
            log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            log.Info(DateTime.Now.ToString().Trim() + "-->Call CouponValidationAPI");

            string JsonRes = "";
            string apiName = "ValidateDiscountCoupon";
            string output = "";
            string exceText = "";
            string storeVal = "";
            string FullURL = endpoint;
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(FullURL);
                webrequest.KeepAlive = false;
                byte[] data = System.Text.Encoding.ASCII.GetBytes(jsonString);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/json";
                webrequest.Headers["Authorization"] = auth;
                webrequest.Headers["X-key"] = xkey;
                webrequest.Headers["sProgramKey"] = sprogramcode;
                webrequest.ContentLength = data.Length;
                NameValueCollection nvc = webrequest.Headers;

                using (Stream stream = webrequest.GetRequestStream())
                {

                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                Stream dataStream = webresponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);

                output = reader.ReadToEnd();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Example is the reply class; its data holds couponList, itemList and
                // finalCouponDisc.
                Example couponResponse = serializer.Deserialize<Example>(output);
                // exception is turned into text and compared with "False"; any other text, such as
                // "True", takes the else branch.
                string exc = couponResponse.exception.ToString();
                string response = "";
                int i = 0;
                int j = 0;
                if (exc == "False")
                {
                    // Ccount and Icount are the numbers of coupon and item entries the caller
                    // expects. If the reply has fewer, indexing throws ArgumentOutOfRangeException
                    // and the coupon validation error text is returned. Zero or negative counts
                    // skip their loop.
                    for (i = 0; i < Ccount; i++)
                    {
                        storeVal = storeVal + couponResponse.data.couponList[i].couponNo.ToString();
                        // Each coupon adds "couponNo,couponTotalDisc|", e.g. "C1,250|".
                        storeVal = storeVal + "," + couponResponse.data.couponList[i].couponTotalDisc.ToString() + "|";
                    }

                    // '$' separates the coupon section from the item section even when either is
                    // empty.
                    storeVal = storeVal + "$";
                    for (j = 0; j < Icount; j++)
                    {

                        // Each item record is 159 characters: nine fixed-width fields with widths
                        // 10, 10, 40, 10, 10, 40, 10, 10 and 10, joined by eight commas and ended
                        // by '|'. Longer values are cut, so "1234.5678901" keeps "1234.56789".
                        string itemdiscWithPad;
                        itemdiscWithPad = couponResponse.data.itemList[j].itemDisc.ToString() + "          ";
                        storeVal = storeVal + itemdiscWithPad.Substring(0, 10);


                        string itemwesDiscWithPad;
                        itemwesDiscWithPad = couponResponse.data.itemList[j].wastageDisc.ToString() + "          ";
                        storeVal = storeVal + "," + itemwesDiscWithPad.Substring(0, 10);

                        string itemwesNameWithPad;
                        // Names get 40 characters; a name longer than that loses its tail.
                        itemwesNameWithPad = couponResponse.data.itemList[j].itemName.ToString() + "                                        ";
                        storeVal = storeVal + "," + itemwesNameWithPad.Substring(0, 40);

                        string itemDiaDiscWithPad;
                        itemDiaDiscWithPad = couponResponse.data.itemList[j].diaDisc.ToString() + "          ";
                        storeVal = storeVal + "," + itemDiaDiscWithPad.Substring(0,10);

                        string itemCstnDiscWithPad;
                        itemCstnDiscWithPad = couponResponse.data.itemList[j].cStnDisc.ToString() + "          ";
                        storeVal = storeVal + "," + itemCstnDiscWithPad.Substring(0, 10);

                       



                        string itemCatNameWithPad;
                        itemCatNameWithPad = couponResponse.data.itemList[j].catName.ToString() + "                                        ";
                        storeVal = storeVal + "," + itemCatNameWithPad.Substring(0, 40) ;

                        string itemLabDiscWithPad;
                        itemLabDiscWithPad = couponResponse.data.itemList[j].labourDisc.ToString() + "          ";
                        storeVal = storeVal + "," + itemLabDiscWithPad.Substring(0, 10);

                        string itemCouponItemDiscWithPad;
                        itemCouponItemDiscWithPad = couponResponse.data.itemList[j].couponItemDisc.ToString() + "          ";
                        storeVal = storeVal + "," + itemCouponItemDiscWithPad.Substring(0, 10);

                        string itemLineItemNoWithPad;
                        itemLineItemNoWithPad = couponResponse.data.itemList[j].lineItemNo.ToString() + "          ";
                        storeVal = storeVal + "," + itemLineItemNoWithPad.Substring(0, 10) + "|";

                        

                    }

                    string finWithPad;
                    finWithPad = couponResponse.data.finalCouponDisc.ToString() + "          ";
                    // '*' starts the trailer: finalCouponDisc in 10 characters, then ',' and
                    // response in 10.
                    storeVal = storeVal + "*" + finWithPad.Substring(0, 10);

                    string responseWithPad;
                    responseWithPad = couponResponse.response.ToString() + "          ";
                    storeVal = storeVal + "," + responseWithPad.Substring(0, 10);
                }
                else
                {
                    // The error branch returns '#' plus the exception text, still followed by the
                    // '%' suffix below.
                    storeVal = storeVal + "#" + exc;
                }

                StoreApiHistory stApiHis = new StoreApiHistory();
                // Written before JsonRes is assigned, so the history row stores JsonRes as "".
                stApiHis.storeApiRequest("1", connectionString, jsonString, output, JsonRes, exceText, apiName);

                // response is still "" at this point, so this appends '%' and 10 spaces. For
                // example, exc "True" returns "#True%" followed by 10 spaces.
                response += "          ";
                storeVal = storeVal + "%" + response.Substring(0, 10);
                JsonRes = storeVal;

            }
            catch (Exception e)
            {

               exceText = "Server Not Responding/" + e;
                StoreApiHistory stApiHis = new StoreApiHistory();
                stApiHis.storeApiRequest("1", connectionString, jsonString, output, JsonRes, exceText, apiName);
                // Any exception, including too few list entries for Ccount or Icount, ends here
                // with this fixed text.
                JsonRes = "#Error in coupon validation server not responding";
            }
            return JsonRes;
        }

        // method to map the url based on the passed int.
        public static string getUrlMapping(int choice)
        {
            // Choice 1 maps to a path relative to url. Choices 2, 3 and 4 all map to the same
            // ticket-creation script, and albeVikPostReq tells them apart only by returning raw
            // output for 2.
            string pathUrl = null;
            switch (choice)
            {
                case 1:
                    pathUrl = "c9/changeOfDevice";
                    break;
                case 2:
                    pathUrl = helpdesk + "createticketsoftware.php";
                    break;
                case 3:
                    pathUrl = helpdesk + "createticketsoftware.php";
                    break;
                case 4:
                    pathUrl = helpdesk + "createticketsoftware.php";
                    break;
                default:
                    // albeVikPostReq compares against this exact text, so changing it means
                    // changing that check too.
                    pathUrl = "Invalid Choice";
                    break;
            }
            return pathUrl;
        }


        /// <summary>
        /// Sends a GET to a helpdesk script chosen by reqType, with jsonString as the query.
        /// Returns ticket fields as '|'-delimited text, adding the non-private messages for details
        /// requests. Any exception returns its message as the result, with no box.
        /// </summary>
        [DllExport("albeVikGetReq", CallingConvention = CallingConvention.StdCall)]
        public static string albeVikGetReq(string jsonString, int reqType)
        {
            string errormsg = null;
            // This local hides the static url field, so within this method the dashboard base
            // address is not used.
            string url = null;
            try
            {
                // getUrlMappingForGetReq returns a helpdesk script address ending in '?', or
                // "Invalid Choice" for anything but 3 and 4.
                url = getUrlMappingForGetReq(reqType);

                if (url.Equals("Invalid Choice"))
                {
                    errormsg = "Wrong input parameters";
                    return errormsg;
                }
                // jsonString is appended as the query string without escaping, so it must already
                // be in "key=value" form with any encoding applied.
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url + jsonString);
                webRequest.Method = "GET";


                string output = new StreamReader(webRequest.GetResponse().GetResponseStream()).ReadToEnd();

                // The ticket list (4) already comes back as a JSON array; ticket details (3) come
                // as one object and are wrapped.
                if (reqType != 4)
                {
                    output = "[" + output + "]";
                }
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // getUrlMappingForGetReq admits only 3 and 4, so every request that reaches this
                // point is parsed.
                if (reqType == 3 || reqType == 4)
                {
                    List<TrackIssueRootObject> RootObjectVal = (List<TrackIssueRootObject>)serializer.Deserialize(output, typeof(List<TrackIssueRootObject>));

                    foreach (var me in RootObjectVal)
                    {
                        // errormsg starts null, so the first ticket begins with '|': seven bars
                        // around six fields, e.g. "|7|guest|text|1|0|open|". A second ticket in a
                        // list adds another leading '|', so records meet as "||".
                        errormsg = errormsg + "|" + me.id + "|" + me.unregname + "|" + me.body + "|" + me.opened + "|" + me.convert_to + "|" + me.status + "|";
                        // For details only, a ticket whose six fields are all empty produces
                        // exactly "|||||||", and its messages are skipped.
                        if (reqType == 3 && !errormsg.Equals("|||||||"))
                        {
                            var messages = me.log;
                            foreach (var detailMess in me.messages)
                            {
                                // Messages with isprivate "1" are left out. A null isprivate
                                // throws, and the catch returns the exception message instead.
                                if (!detailMess.isprivate.Equals("1"))
                                {
                                    // Each public message adds posted, body and subject, each
                                    // followed by '|', straight after the ticket fields.
                                    errormsg = errormsg + detailMess.posted + "|" + detailMess.body + "|" + detailMess.subject + "|";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // The exception message replaces any text built so far and becomes the return
                // value.
                errormsg = err.Message;
            }

            return errormsg;
        }

        // method to map the url based on the passed int.
        public static string getUrlMappingForGetReq(int choice)
        {
            // 3 selects ticketdetails.php and 4 selects ticketlist.php, each ending with '?' so
            // that albeVikGetReq can append its query. All other values give "Invalid Choice".
            // Keep these numbers in line with albeVikGetReq, which chooses brackets and parsing by
            // the same values.
            string pathUrl = null;
            switch (choice)
            {
                case 3:
                    pathUrl = helpdesk + "ticketdetails.php?";
                    break;
                case 4:
                    pathUrl = helpdesk + "ticketlist.php?";
                    break;
                default:
                    pathUrl = "Invalid Choice";
                    break;
            }
            return pathUrl;
        }

    }
}
