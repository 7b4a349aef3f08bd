using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;

namespace NorriVio
{
    /// <summary>
    /// COM callers set the public fields first, then call GalleDorSendOrnamentDetails. Results come
    /// back in oid, policy, url, RetVal and ReturnString. Error text in ReturnString is prefixed
    /// with the same step numbers the debug boxes show.
    /// </summary>
    [ProgId("GalleDor")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class GalleDor : object
    {

        public string GalleDorBaseURL= string.Empty;
        public string APIKey = string.Empty;
        public string APIValue = string.Empty;
        public string Token = string.Empty;
        public string oid= string.Empty;
        public string policy= string.Empty;
        public string url= string.Empty;
        public string OrnamentString = string.Empty;
       
        public string registered = string.Empty ;
        public string OrnamentImagePath= string.Empty ;
        public string RetVal = string.Empty ;
        public string ReturnString = string.Empty;
        public string DebugMode = string.Empty;
  

      /// <summary>
      /// The message box blocks the COM caller until it is dismissed.
      /// </summary>
      public int isregistered()
        {      
            MessageBox.Show("Galledor Registered");
            registered = "1";
            return 1;
        }


     /// <summary>
     /// The steps run in a fixed order because each one needs the previous result: token, then OID,
     /// then the optional image, then the policy. This method returns 0 on success with RetVal "1",
     /// and 1 on failure with RetVal "0". Network errors from WebClient are thrown, not returned as
     /// 1.
     /// </summary>
     public int GalleDorSendOrnamentDetails()
     {
         RetVal = "0";
         //Get the Token
         if (GetToken() != 0)
         {
             RetVal = "0";
             return 1;
         }
         else
         {
             if (GetOID() != 0)
             {
                 RetVal = "0";
                 return 1;
             }
             else
             {
                 // An empty OrnamentImagePath skips only the upload; the policy is still
                 // requested.
                 if (OrnamentImagePath.Length > 0)
                 {

                     if (UploadImageOfOrnament() != 0)
                     {
                         RetVal = "0";
                         return 1;
                     }
                 }
                 if (getPolicy() != 0)
                 {
                     RetVal = "0";
                     return 1;
                 }
                 else
                 {
                     RetVal = "1";
                     return 0;
                 }
             }


         }



     }

    
        public int GetToken() 
        {
            WebClient client = new WebClient();
            string baseUrl = GalleDorBaseURL.Trim() + "/authenticate.aspx"; 
                        
            

            // Setting DebugMode to "1" shows each step's payload or result in a blocking message
            // box.
            if ( string.Compare( DebugMode.ToString(),"1")==0)
            {
                MessageBox.Show("Debug : 1.000 " + OrnamentString);
            }


            client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            
            // The body is JSON text, although the content type says form-urlencoded. Key and value
            // are trimmed and inserted without escaping.
            string request = "{\"key\" : \"" + APIKey.Trim() + "\", \"value\" : \"" + APIValue.Trim()  + "\"}";

            //The Web Response as a result of executing the 
            byte[] response = client.UploadData(baseUrl, System.Text.Encoding.UTF8.GetBytes(request));

            //Get the actual string object from the web response 
            string result = System.Text.Encoding.ASCII.GetString(response);

            //Deserialize the string object into a key-value pair list. 
            JavaScriptSerializer ser = new JavaScriptSerializer();

            // The response was decoded as ASCII, so any non-ASCII character becomes '?' before it
            // is parsed.
            IDictionary<string, object> attributes = (IDictionary<string, object>)ser.DeserializeObject(result);

            // This endpoint signals success with "OK". The stored Token is needed by every later
            // step.
            if (string.Compare(attributes["result"].ToString(), "OK") == 0)
            {
                if (string.Compare(DebugMode.ToString(), "1") == 0)
                {
                    MessageBox.Show("Debug : 2.000" + attributes["token"].ToString());
                }
        
                  Token=attributes["token"].ToString() ;
              }
              else
              {
                  ReturnString = ReturnString.Trim() + "3.000 Galledor Returned : "  + attributes["message"].ToString() + "\r\n";  
                
                  return 1;
               }
            return 0;
       }

         public int GetOID()
         {
             WebClient client = new WebClient();
             string baseUrl= GalleDorBaseURL.Trim() + "/getOID.aspx";
             client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

             // OrnamentString is pasted right after the token's closing quote, so it must start
             // with a comma. For example, ', "weight": "5"' gives {"token": "abc", "weight": "5"}.
             string request = "{\"token\": \"" + Token.Trim() + "\"" + OrnamentString.Trim() + "}";


             if (string.Compare(DebugMode.ToString(), "1") == 0)
             {
                 MessageBox.Show("Debug : 4.000 OrnamentDesc: " + request);
             }
       

             //The Web Response as a result of executing the 
             byte[] response = client.UploadData(baseUrl, System.Text.Encoding.UTF8.GetBytes(request));

             //Get the actual string object from the web response 
             string result = System.Text.Encoding.ASCII.GetString(response);

             //Deserialize the string object into a key-value pair list. 
             JavaScriptSerializer ser = new JavaScriptSerializer();

             IDictionary<string, object> attributes = (IDictionary<string, object>)ser.DeserializeObject(result);
             // Unlike authenticate, this endpoint signals success with "0".
             if (string.Compare(attributes["result"].ToString(), "0") == 0)
             {
              
                 oid = attributes["OID"].ToString();
                 if (string.Compare(DebugMode.ToString(), "1") == 0)
              {
                  MessageBox.Show("Debug : 5.000  " + attributes["OID"].ToString());
              }
             }
             else
             {
                 ReturnString = ReturnString.Trim() +  "6.000" + attributes["message"].ToString() + " " + request + "\r\n";
                 return 1;
             }
             return 0;
         }

         public int UploadImageOfOrnament()
         {
             string url = GalleDorBaseURL.Trim() + "/getImage.aspx";
             
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    
                    string boundary = "----Prism";
                        string fileDataList = OrnamentImagePath.Trim();
                        request.Method = "POST";
                        request.ContentType = "multipart/form-data; boundary=" + boundary;
                        request.KeepAlive = true;
                        request.Credentials = System.Net.CredentialCache.DefaultCredentials;

                        Stream memStream = new System.IO.MemoryStream();

                        string formDataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
                        StreamWriter writer = new StreamWriter(memStream);
                        //JSON String
                        string json = "{ |token|: |" + Token + "|, |oid|: |" + oid + "| }";
                        json = json.Replace('|', '"');

                        writer.Write("\r\n--" + boundary + "\r\n");
                        writer.Write(formDataTemplate, "JSON", json.ToString());
                        writer.Write("\r\n--" + boundary + "\r\n");
                        // The file part's Content-Type is the extension itself, e.g. ".jpg" for
                        // "ring.jpg".
                        writer.Write("Content-Disposition: form-data;" +
                        "name=\"{0}\";" + "filename=\"{1}\"" + "\r\nContent-Type: {2}\r\n\r\n",
                        "myFile", System.IO.Path.GetFileName(fileDataList), System.IO.Path.GetExtension(fileDataList));
                        // Flush before the image bytes go straight into memStream; otherwise
                        // buffered header text would land after the file data.
                        writer.Flush();


                        FileStream fileStream = new FileStream(fileDataList, FileMode.Open, FileAccess.Read);
                        byte[] buffer = new byte[1024];
                        int bytesRead = 0;
                        // Read from file and write to the request payload
                        while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            memStream.Write(buffer, 0, bytesRead);
                            
                        }
                        // Close File
                        fileStream.Close();

                        // The closing boundary carries a trailing "--" to end the multipart body.
                        writer.Write("\r\n--" + boundary + "--\r\n");
                     
                        writer.Flush();
                       
                        // Set the http request body content length
                        request.ContentLength = memStream.Length;

                        // Write out the payload to the request
                        Stream requestStream = request.GetRequestStream();
                        try
                        {
                            ((MemoryStream)memStream).WriteTo(requestStream);
                        }
                        finally
                        {
                            if (requestStream != null)
                            {
                                ((IDisposable)requestStream).Dispose();
                            }
                        }

                        memStream.Close();



      
                     JavaScriptSerializer ser = new JavaScriptSerializer();
                     //end Send
                     //Read Return Info
                            
                        System.Net.WebResponse resp = request.GetResponse();
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        string rss_items = sr.ReadToEnd();
                        // The raw response text is appended to ReturnString; a result other than
                        // "0" is a refusal.
                        IDictionary<string, object> attributes = (IDictionary<string, object>)ser.DeserializeObject(rss_items);
                        
                        ReturnString = ReturnString.Trim() + rss_items.ToString() + "\r\n";
                        if (string.Compare(attributes["result"].ToString(), "0") != 0)
                        {
                            return 1;
                        }
              
          return 0;
         }

         public int getPolicy()
         {

           
             string request = "{    \"token\": \"" + Token.Trim() + "\",    \"oid\": \"" + oid + "\"}";
             string baseUrl;
             WebClient client = new WebClient();
             baseUrl= GalleDorBaseURL.Trim() + "/getPolicy.aspx";
             client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

             //The Web Response as a result of executing the 
             byte[] response = client.UploadData(baseUrl, System.Text.Encoding.UTF8.GetBytes(request));

             //Get the actual string object from the web response 
             string result = System.Text.Encoding.ASCII.GetString(response);

             //Deserialize the string object into a key-value pair list. 
             JavaScriptSerializer ser = new JavaScriptSerializer();

             IDictionary<string, object> attributes = (IDictionary<string, object>)ser.DeserializeObject(result);

              // An error is recognised only when the first key of the response is "result".
              // Anything else must hold "policy" and "url", or the lookup throws. An empty object
              // also falls through to that lookup.
              string key;
                key = "";
                foreach (KeyValuePair<string, object> a in attributes)
                {
                    key = a.Key.ToString();
                    break;
                }

                if ( string.Compare(key.ToString(),"result")==0) 
                {
                    ReturnString = ReturnString.Trim() + "8.000" + attributes["message"].ToString() + "\r\n";
                    return 1;
                    
                }
              else
              {
                  policy = attributes["policy"].ToString();
                  url = attributes["url"].ToString();
                }
             return 0;
         }
 

    }
}
