/*
 * Sends item details to a web service as a chain of POSTs against GalleDorBaseURL, with public
 * string fields serving as both inputs and outputs for COM callers. GalleDorSendOrnamentDetails
 * calls GetToken, GetOID, UploadImageOfOrnament (only when an image path is set) and getPolicy in
 * that order. Each call needs the Token or oid that the one before it stored, so they cannot be
 * reordered. Each step returns 0 on success and 1 on failure and appends server messages to
 * ReturnString. The chain stops at the first failure, setting RetVal to "0".
 * SyretiaSendOrnamentDetails is a separate single request that reads a flag reply.
 */
namespace NorriVio {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Runtime.InteropServices;
    using System.Net;
    using System.IO;
    using System.Web;
    using System.Web.Util;
    using System.Web.Script.Serialization;

    [ProgId("GalleDor")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class GalleDor {

        /// <summary>
        /// Endpoint paths such as "/authenticate.aspx" are appended directly, so this should have
        /// no trailing slash; SyretiaSendOrnamentDetails posts to it as-is.
        /// </summary>
        public string GalleDorBaseURL = string.Empty;
        /// <summary>
        /// Trimmed and concatenated without escaping into the JSON auth body.
        /// </summary>
        public string APIKey = string.Empty;
        public string APIValue = string.Empty;

        /// <summary>
        /// Filled in order by GetToken, GetOID and getPolicy; url is also set by
        /// SyretiaSendOrnamentDetails.
        /// </summary>
        public string Token = string.Empty;
        public string oid = string.Empty;
        public string policy = string.Empty;
        public string url = string.Empty;
        /// <summary>
        /// Inserted right after the token value inside the JSON object, so it must begin with a
        /// comma. For example, `, "a": "b"` with token T gives {"token": "T", "a": "b"}.
        /// </summary>
        public string OrnamentString = string.Empty;

        public string registered = string.Empty;
        /// <summary>
        /// Left empty, the image upload step is skipped.
        /// </summary>
        public string OrnamentImagePath = string.Empty;
        /// <summary>
        /// "1" means success and "0" failure, the reverse of the int the methods return.
        /// </summary>
        public string RetVal = string.Empty;
        public string ReturnString = string.Empty;
        /// <summary>
        /// Only the exact string "1" turns on the debug message boxes.
        /// </summary>
        public string DebugMode = string.Empty;
        /// <summary>
        /// Set by GetOID to the OID request JSON before it is sent, so it survives a failed
        /// request.
        /// </summary>
        public string ReturnDataForAcme = string.Empty;
        /// <summary>
        /// Written only by SyretiaSendOrnamentDetails.
        /// </summary>
        public string ErrorReceived = string.Empty;

        public int isregistered() {
            // Always sets "1" and returns 1.
            registered = "1";
            return 1;
        }

        /// <summary>
        /// Returns 0 when every step succeeds and 1 otherwise, with RetVal as "1" or "0"
        /// respectively.
        /// </summary>
        public int GalleDorSendOrnamentDetails() {
            try {
                // All outputs are reset first; RetVal ends up "" until the outcome is known, so
                // the debug boxes below show an empty value.
                RetVal = "0";
                ReturnDataForAcme = "";
                Token = string.Empty;
                oid = string.Empty;
                policy = string.Empty;
                RetVal = string.Empty;
                ReturnString = String.Empty;
                ReturnDataForAcme = String.Empty;

                // GetToken returns 1 when the reply's result is not "OK"; its own exceptions
                // are caught inside it and also return 1.
                if (GetToken()  != 0){
                   System.Windows.Forms.MessageBox.Show("Debug : 11.112 Value Return Zero From GetToken");
                   RetVal = "0";
                   return 1;
                }
                if (string.Compare(DebugMode.ToString(),"1") == 0) {
                   System.Windows.Forms.MessageBox.Show("Debug : 11.002 "+RetVal);
                }

                // GetOID has no handler of its own, so its network and missing-key errors land in
                // the catch below.
                if (GetOID() != 0) {
                   RetVal = "0";
                   return 1;
                }
                if (string.Compare(DebugMode.ToString(), "1") == 0) {
                    System.Windows.Forms.MessageBox.Show("Debug : 11.003 " + RetVal);
                }

                if (OrnamentImagePath.Length>0) {
                   if (string.Compare(DebugMode.ToString(), "1") == 0) {
                   System.Windows.Forms.MessageBox.Show("Debug : 11.004 " + RetVal);
                   }
                   if (UploadImageOfOrnament() != 0) {
                       RetVal = "0";
                       return 1;
                   }
                   if (string.Compare(DebugMode.ToString(), "1") == 0) {
                   System.Windows.Forms.MessageBox.Show("Debug : 11.005 " + RetVal);
                  }
                }

                

                // Needs the Token and oid set by the earlier steps.
                if(getPolicy()!=0){
                    RetVal = "0";
                    return 1;
                }

                if (string.Compare(DebugMode.ToString(), "1") == 0) {
                System.Windows.Forms.MessageBox.Show("Debug : 11.006 " + RetVal);
                }

                    // Reached only after every step returned 0.
                    RetVal = "1";
            }
            catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show("O Locker GalleDorSendOrnamentDetails : "+ ex.Message);
                RetVal = "0";
                return 1;
            }
            return 0;
        }

        public int GetToken() {
          try {
          WebClient wc = new WebClient();
         string opURL = GalleDorBaseURL.Trim()+"/authenticate.aspx";
         // The body is raw JSON bytes, even though the header declares form encoding.
         wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
         // Example: APIKey " k " and APIValue "v" give {"key" : "k", "value" : "v"}.
         String auth =  "{\"key\" : \"" + APIKey.Trim() +"\", \"value\" : \"" + APIValue.Trim() + "\"}";
         byte[] getTokenResponse = wc.UploadData(opURL, System.Text.Encoding.UTF8.GetBytes(auth));
         // Decoded as ASCII although the request was UTF-8; any non-ASCII reply bytes become '?'.
         string ReturnData = System.Text.Encoding.ASCII.GetString(getTokenResponse);
         JavaScriptSerializer js = new JavaScriptSerializer();
         // A reply that is not a JSON object fails the cast, and a missing "result" key throws;
         // both are caught and return 1.
         IDictionary<string, object> getToken_dict_temp = (IDictionary<string, object>)js.DeserializeObject(ReturnData);
         // Only an exact "OK" result counts as success.
         if (string.Compare(getToken_dict_temp["result"].ToString(), "OK")==0) {
             if (string.Compare(DebugMode.ToString(), "1") == 0) {
                 System.Windows.Forms.MessageBox.Show("Debug : 2.000" + getToken_dict_temp["token"].ToString());
             }
             Token = getToken_dict_temp["token"].ToString();
                }
                else {
                   // Trimming ReturnString before each append removes the previous entry's
                   // trailing "\r\n". Earlier entries therefore run together, and only the last
                   // keeps its line break.
                   ReturnString =  ReturnString.Trim() + "3.000 Galledor Returned : "+getToken_dict_temp["message"].ToString()+"\r\n";
                   return 1;
                }
                
          }
          catch (Exception ex) {
              System.Windows.Forms.MessageBox.Show("GalleDor GetToken : "+ex.Message);
              return 1;
          }
          return 0;
        }

        public int GetOID() {
            WebClient wc = new WebClient();
            string opURL;
            // Example: Token "T" and OrnamentString `, "x": 1` give {"token": "T", "x": 1}.
            String oidjson = "{\"token\": \"" + Token.Trim() + "\"" + OrnamentString.Trim() + "}";
            if (string.Compare(DebugMode.ToString(), "1") == 0) {
                System.Windows.Forms.MessageBox.Show("Debug : 4.000 OrnamentDesc: " + oidjson);
            }
            ReturnDataForAcme = oidjson.Trim();
            opURL = GalleDorBaseURL.Trim()+"/getOID.aspx";
            wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            byte[] oidResponse = wc.UploadData(opURL, System.Text.Encoding.UTF8.GetBytes(oidjson));
            string ReturnData = System.Text.Encoding.ASCII.GetString(oidResponse);
            JavaScriptSerializer js = new JavaScriptSerializer();
            IDictionary<string, object> getToken_dict_temp = (IDictionary<string, object>)js.DeserializeObject(ReturnData);
            // Success here is a result of "0", unlike the "OK" GetToken expects.
            if (string.Compare(getToken_dict_temp["result"].ToString(),"0")==0) {
                oid = getToken_dict_temp["OID"].ToString();
                if (string.Compare(DebugMode.ToString(), "1") == 0) {
                    System.Windows.Forms.MessageBox.Show("Debug : 5.000  " + getToken_dict_temp["OID"].ToString());
                }
            }
            else {
                // On failure the server message and the full request JSON are appended.
                ReturnString = ReturnString.Trim() + "6.000" + getToken_dict_temp["message"].ToString() + " " + oidjson + "\r\n";
                return 1;               
            }
            return 0; }

        public int UploadImageOfOrnament() {
            string opURL = GalleDorBaseURL.Trim()+"/getImage.aspx";
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(opURL);
            // The file bytes must not contain the delimiter "------Prism", or the server would see
            // the part end early.
            string boundary = "----Prism";
            string FilePath = OrnamentImagePath.Trim();
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.KeepAlive = true;
            request.Credentials = CredentialCache.DefaultCredentials;
            MemoryStream stream = new MemoryStream();
            // Header text goes through the writer and the file bytes go straight into the same
            // MemoryStream.
            StreamWriter sw = new StreamWriter(stream);
            // Every '|' becomes a quote, giving { "token": "T", "oid": "O" }; a '|' inside Token
            // or oid would also become a quote.
            String Parameters = "{ |token|: |" + Token + "|, |oid|: |" + oid + "| }";
            Parameters = Parameters.Replace('|', '"');
            sw.Write("\r\n--" + boundary + "\r\n");
            sw.Write("Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}", "JSON", Parameters.ToString());
            sw.Write("\r\n--" + boundary + "\r\n");
            // The file part's Content-Type header is the file extension, e.g. ".jpg".
            sw.Write("Content-Disposition: form-data;" +
            "name=\"{0}\";filename=\"{1}\"" +
            "\r\nContent-Type: {2}\r\n\r\n",
            "myFile",
            Path.GetFileName(FilePath),
            Path.GetExtension(FilePath));
            // Flushing here is needed; otherwise the buffered header text would land after the raw
            // file bytes.
            sw.Flush();
            FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
            byte[] buf = new byte[1024];
            int n = 0;
            while ((n = fs.Read(buf, 0, buf.Length)) != 0) {
            stream.Write(buf, 0, n);
            }
            fs.Close();
            // The closing boundary is flushed before the length is taken so it is counted.
            sw.Write("\r\n--" + boundary + "--\r\n");
            sw.Flush();
            // The whole request, file included, is built in memory so its exact length can be
            // sent.
            request.ContentLength = stream.Length;
            // This method has no handler, so a missing file or an HTTP error status propagates to
            // the caller's catch.
            Stream requestStream = request.GetRequestStream();
            try {
            stream.WriteTo(requestStream);
            }
            finally {
            if (requestStream != null) ((IDisposable)requestStream).Dispose();
            }
            stream.Close();
            JavaScriptSerializer js = new JavaScriptSerializer();
            WebResponse response = request.GetResponse();
            StreamReader sr = new StreamReader(response.GetResponseStream());
            string data = sr.ReadToEnd();
            response.Close();
            IDictionary<string, object> getImage_dict_temp = (IDictionary<string, object>)js.DeserializeObject(data);
            // The raw reply is appended to ReturnString even on success.
            ReturnString = ReturnString.Trim() + data.ToString()+"\r\n";
            // Success is a result of "0".
            if (string.Compare(getImage_dict_temp["result"].ToString(),"0")!=0) {
                return 1;
            }
            return 0; }

        public int getPolicy() {
            try {
            // Example: {    "token": "T",    "oid": "O"}.
            string uploadString = "{    \"token\": \"" + Token.Trim() + "\",    \"oid\": \"" + oid + "\"}";
            WebClient wc = new WebClient();
            string opURL = GalleDorBaseURL.Trim()+"/getPolicy.aspx"; 
            wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            byte[] getPolicyResponse = wc.UploadData(opURL, System.Text.Encoding.UTF8.GetBytes(uploadString));
            string ReturnData = System.Text.Encoding.ASCII.GetString(getPolicyResponse);
            JavaScriptSerializer js = new JavaScriptSerializer();
            IDictionary<string, object> getPolicy_dict_temp = (IDictionary<string, object>)js.DeserializeObject(ReturnData);
            // Only the first key as enumerated is read. A reply whose first key is "result" is
            // treated as an error whatever its value. An empty object gives "" and then fails on
            // the missing policy key, returning 1.
            string firstItem = ""; foreach (KeyValuePair<string, object> kv in getPolicy_dict_temp) {firstItem = kv.Key.ToString(); break;}
            if (string.Compare(firstItem.ToString(),"result")==0) {
            ReturnString = ReturnString.Trim() + "8.000"+getPolicy_dict_temp["message"].ToString()+"\r\n";
            return 1; 
            }
            // Success needs both the policy and url keys; a missing one throws and returns 1.
            policy = getPolicy_dict_temp["policy"].ToString();
            url = getPolicy_dict_temp["url"].ToString();
            }
            catch (Exception ex) {
            System.Windows.Forms.MessageBox.Show("GalleDor GetPolicy: "+ex.Message);
            return 1;
            }
            return 0;
        }

        /// <summary>
        /// Posts an empty form to GalleDorBaseURL. When flag is "success", it sets url from pdf_url
        /// and returns 0. Both branches copy error_msg into ErrorReceived.
        /// </summary>
        public int SyretiaSendOrnamentDetails() {
                WebClient wc = new WebClient();
                var opURL = GalleDorBaseURL;
                var data = new System.Collections.Specialized.NameValueCollection();
                try {
                    wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    var response = wc.UploadValues(opURL, "POST", data);
                    ReturnString = System.Text.Encoding.ASCII.GetString(response);
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    // Both branches read error_msg. If that key is missing, the catch sets
                    // ErrorReceived to the exception message and returns 1.
                    IDictionary<string, object> returnDataFromZalronix = (IDictionary<string, object>)js.DeserializeObject(ReturnString);
                    // Only an exact "success" flag counts.
                    if (string.Compare(returnDataFromZalronix["flag"].ToString(),"success")==0)
                        {
                            url = returnDataFromZalronix["pdf_url"].ToString();
                            ErrorReceived = returnDataFromZalronix["error_msg"].ToString(); ;
                            RetVal = "1";
                            return 0;
                        }
                    else {
                            ErrorReceived = returnDataFromZalronix["error_msg"].ToString(); ;
                            RetVal = "0";
                            return 1;
                        }
                }
                catch (Exception ex) {

                    System.Windows.Forms.MessageBox.Show("Insurance Exception from (Syretia) : " + ex.Message);
                    ErrorReceived = ex.Message;
                    RetVal = "0";
                    return 1;
                }
        }  

        public int SyretiaSendOrnamentDetails_old() {
            WebClient wc = new WebClient();
            var opURL = GalleDorBaseURL;
            var data = new System.Collections.Specialized.NameValueCollection();
            wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            // This method has no handler, so network errors propagate to the caller.
            var response = wc.UploadValues(opURL, "POST", data);
            ReturnString = System.Text.Encoding.ASCII.GetString(response);
            // Success needs the whole reply to match this text exactly.
            if (ReturnString == "Data imported succesfully !!!")
            {
                RetVal = "1";
                return 0;
            }
            else
            {
                RetVal = "0";
                return 1;
            }
            
        }
    }//classclose
}
