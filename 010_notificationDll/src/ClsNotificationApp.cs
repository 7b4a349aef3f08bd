/*
 * Wraps an HTTP messaging gateway. The constructor reads PREFIX-value settings from a Notify.Lib
 * file beside the assembly, picks the API host, and builds URL templates with angle-bracket
 * placeholders. Each send or query method later fills those placeholders with escaped values and
 * requests the URL through one shared WebClient. Single sends use GET URLs or multipart uploads
 * and count as successful when the quote-stripped reply contains status:success. Bulk sends first
 * put the file on an FTP server through the FTP class, then send its public link to each number
 * and collect per-number errors. Some failed sends retry through an SMS gateway via Send_SMS,
 * either when the settings file allows it or when the server answers 400 Bad Request.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace notificationDll
{
    /// <summary>
    /// Each instance holds one access token and one set of endpoint templates fixed at
    /// construction; nothing rebuilds them later, so a changed settings file needs a new instance.
    /// </summary>
    public class ClsNotificationApp
    {
        /// <summary>
        /// Host used in every endpoint template; SubNew takes it from the settings file first, then
        /// from the constructor argument, then from a fixed fallback.
        /// </summary>
        string Api_DominName = "";
        /// <summary>
        /// Endpoint templates are stored as object and converted with Conversions.ToString at each
        /// use. Their placeholders are replaced case-insensitively, so a call replacing
        /// &lt;Message&gt; still fills &lt;message&gt; in the template.
        /// </summary>
        object ApiString_SendText = "";
        object ApiString_SendFile = "";
        object ApiString_SendFileWithText = "";
        object ApiString_BalanceCheck = "";
        /// <summary>
        /// The POST targets carry no query placeholders; SendFile and SendFileWithText pass token
        /// and phone through WebClient_I.QueryString instead.
        /// </summary>
        object ApiPOSTString_SendFile = "";
        object ApiPOSTString_SendFileWithText = "";
        object ApiString_SendLocation = "";
        object ApiString_SendContact = "";


        /// <summary>
        /// In both inbox templates &lt;Offset&gt; is filled with a message id, not a count.
        /// </summary>
        object ApiString_GetInbox = "";
        object ApiString_GetInbox_Offset = "";


        object ApiString_CampaignStatus = "";
        object ApiString_CampaignReport = "";


        object ApiString_GroupList = "";
        object ApiString_ContactList = "";

        object ApiString_QRCode = "";

        /// <summary>
        /// Set only by an SMS_ALLOWED-Y line. It gates the SMS retry after a non-success reply in
        /// SendText, and the SMS and FTP defaults applied in SubNew.
        /// </summary>
        bool Is_SMSAllow_If_WhatsAppFailed = false;
        string SMS_Api_SenderId = "";
        string SMS_Api_UserName = "";
        string SMS_Api_Password = "";
        /// <summary>
        /// SMS URL template; after SubNew only &lt;MobileNo&gt; and &lt;Message&gt; remain, and
        /// Send_SMS fills them per message.
        /// </summary>
        string SMS_ApiString = "";
        /// <summary>
        /// Body Send_SMS uses when it gets an empty message, as it does from the single-file
        /// SendFile retry.
        /// </summary>
        string SMS_Template = "";

        /// <summary>
        /// Read from the settings file and only exposed through the read-only properties; this
        /// class writes no log itself.
        /// </summary>
        bool m_WriteLogInFile = false;
        string m_WriteLogFilePath = "";

        /// <summary>
        /// One client serves every request, so its settings persist between calls. The UTF-8
        /// Encoding set by the report and inbox readers stays for later calls, and an upload's
        /// QueryString has to be cleared or WebClient would append it to the next GET address.
        /// </summary>
        WebClient WebClient_I = new WebClient();

        string m_Access_Token;

        /// <summary>
        /// Last gateway reply, overwritten by each call, including the nested SendText calls made
        /// by the file methods.
        /// </summary>
        string ApiResult;
        /// <summary>
        /// Raw JSON of the balance check, kept apart from ApiResult so CheckBalance can return it
        /// unstripped.
        /// </summary>
        string ApiJSONResult;
        /// <summary>
        /// Filled by reference from Send_SMS and returned to the caller as the reply when an SMS
        /// retry succeeds.
        /// </summary>
        string SMSApiResult;

        /// <summary>
        /// FTP target for uploads; every bulk sender refuses to run unless all four of these values
        /// are non-empty.
        /// </summary>
        string m_FtpURL = "";
        string m_FtpUserName = "";
        string m_FtpPassword = "";
        string m_FtpFolderPath = "";

        /// <summary>
        /// Mapped to the words quick, bulk and all in Get_CampaignReport.
        /// </summary>
        public enum CampaignType
        {
            Quick = 0,
            Bulk = 1,
            All = 2
        }

        /// <summary>
        /// Mapped to the words error, success and all in Get_CampaignReport.
        /// </summary>
        public enum CampaignStatus
        {
            Error_Status = 0,
            Success_Status = 1,
            All_Status = 2
        }

        /// <summary>
        /// Uses the settings file's host, or the fixed fallback host when the file names none.
        /// </summary>
        public ClsNotificationApp(string f_access_token)
        {
            SubNew(f_access_token, "");
        }

        /// <summary>
        /// f_API_DominName applies only when the settings file has no API_DOMINNAME- line, because
        /// the file is read first and its value wins.
        /// </summary>
        public ClsNotificationApp(string f_access_token, string f_API_DominName)
        {
            SubNew(f_access_token, f_API_DominName);
        }

        /// <summary>
        /// Order matters here. The settings file is read first. The SMS defaults and placeholder
        /// filling then use what it set. The host is chosen next, and only after that are the
        /// endpoint templates built from it.
        /// </summary>
        private void SubNew(string f_access_token, string f_API_DominName)
        {
            m_Access_Token = f_access_token;
            // Cleared before reading so that the file, not the argument, decides the host when it
            // has an entry.
            Api_DominName = "";
            // The settings file must sit in the folder of this assembly; without it every setting
            // keeps its initial empty or false value and the fallbacks below apply.
            if (File.Exists(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Notify.Lib")))
            {
                var APIInfo = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Notify.Lib"));
                foreach (var LocalAPI_Info_Loopvar in APIInfo)
                {
                    var LocalAPI_Info = LocalAPI_Info_Loopvar;
                    // Each line has the form PREFIX-value. The prefix is compared upper-cased, so
                    // api_dominname- also matches. Strings.Mid is 1-based, so for the 14-character
                    // prefix API_DOMINNAME- the value starts at character 15. A later line with
                    // the same prefix overwrites an earlier one, and lines matching no prefix are
                    // ignored.
                    if ((Strings.Mid(LocalAPI_Info, 1, 14).ToUpper() ?? "") == "API_DOMINNAME-" ? true : false)
                    {
                        Api_DominName = Strings.Mid(LocalAPI_Info, 15);
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 7).ToUpper() ?? "") == "FTPURL-" ? true : false)
                    {
                        m_FtpURL = Strings.Mid(LocalAPI_Info, 8);
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 12).ToUpper() ?? "") == "FTPUSERNAME-" ? true : false)
                    {
                        m_FtpUserName = Strings.Mid(LocalAPI_Info, 13);
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 12).ToUpper() ?? "") == "FTPPASSWORD-" ? true : false)
                    {
                        m_FtpPassword = Strings.Mid(LocalAPI_Info, 13);
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 14).ToUpper() ?? "") == "FTPFOLDERPATH-" ? true : false)
                    {
                        m_FtpFolderPath = Strings.Mid(LocalAPI_Info, 15);
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 12).ToUpper() ?? "") == "SMS_ALLOWED-" ? true : false)
                    {
                        // The value is not upper-cased here, so only an exact upper-case Y turns
                        // the SMS fallback on; a lower-case y leaves it off.
                        if ((Strings.Mid(LocalAPI_Info, 13).ToString() ?? "") == "Y" ? true : false)
                        {
                            Is_SMSAllow_If_WhatsAppFailed = true;
                        }
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 17).ToUpper() ?? "") == "SMS_API_SENDERID-" ? true : false)
                    {
                        SMS_Api_SenderId = Strings.Mid(LocalAPI_Info, 18);
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 17).ToUpper() ?? "") == "SMS_API_USERNAME-" ? true : false)
                    {
                        SMS_Api_UserName = Strings.Mid(LocalAPI_Info, 18);
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 17).ToUpper() ?? "") == "SMS_API_PASSWORD-" ? true : false)
                    {
                        SMS_Api_Password = Strings.Mid(LocalAPI_Info, 18);
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 8).ToUpper() ?? "") == "SMS_API-" ? true : false)
                    {
                        SMS_ApiString = Strings.Mid(LocalAPI_Info, 9);
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 13).ToUpper() ?? "") == "SMS_TEMPLATE-" ? true : false)
                    {
                        SMS_Template = Strings.Mid(LocalAPI_Info, 14);
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 15).ToUpper() ?? "") == "WRITELOGINFILE-" ? true : false)
                    {
                        // Unlike SMS_ALLOWED, this value is upper-cased first, so y and Y both
                        // turn the flag on.
                        if ((Strings.Mid(LocalAPI_Info, 16).ToString().ToUpper() ?? "") == "Y" ? true : false)
                        {
                            m_WriteLogInFile = true;
                        }
                    }
                    else if ((Strings.Mid(LocalAPI_Info, 1, 17).ToUpper() ?? "") == "WRITELOGFILEPATH-" ? true : false)
                    {
                        m_WriteLogFilePath = Strings.Mid(LocalAPI_Info, 18);
                        // A non-empty folder gets a trailing separator so a file name can be
                        // appended directly; on Windows C:\logs becomes C:\logs\, and a path
                        // already ending in the separator is left as is.
                        if ((m_WriteLogFilePath ?? "") != "" ? true : false)
                        {
                            if ((Strings.Right(m_WriteLogFilePath, 1) ?? "") != Path.DirectorySeparatorChar.ToString() ? true : false)
                            {
                                m_WriteLogFilePath += Path.DirectorySeparatorChar;
                            }
                        }
                    }
                }
            }

            // With SMS enabled but no SMS_API- line, the built-in gateway template is used.
            if (Is_SMSAllow_If_WhatsAppFailed && (SMS_ApiString ?? "") == "")
            {
                SMS_ApiString = "http://sms-gateway.example/SMSApi/send?userid=<UserName>&password=<Password>&sendMethod=quick&mobile=<MobileNo>&msg=<Message>&senderid=<SenderId>&msgType=text&format=text";
            }

            // User name, password and sender id stay fixed for the life of the instance, so they
            // are escaped and substituted once here. The per-message placeholders are left for
            // Send_SMS.
            if (Is_SMSAllow_If_WhatsAppFailed)
            {
                SMS_ApiString = Strings.Replace(SMS_ApiString, "<UserName>", EscapeQueryValue(SMS_Api_UserName), 1, -1, CompareMethod.Text);
                SMS_ApiString = Strings.Replace(SMS_ApiString, "<Password>", EscapeQueryValue(SMS_Api_Password), 1, -1, CompareMethod.Text);
                SMS_ApiString = Strings.Replace(SMS_ApiString, "<SenderId>", EscapeQueryValue(SMS_Api_SenderId), 1, -1, CompareMethod.Text);

                // When SMS is enabled and the file gives no FTP URL, all four FTP settings take
                // built-in values. With SMS disabled, an empty FTP URL stays empty until the FTP
                // setters are used.
                if ((m_FtpURL ?? "") == "")
                {
                    m_FtpURL = "ftp://files.example";
                    m_FtpUserName = "ftpuser@files.example";
                    m_FtpPassword = "<FTP_PASSWORD>";
                    m_FtpFolderPath = "http://files.example/userdata";
                }
            }

            if ((Api_DominName ?? "") == "")
            {
                if ((f_API_DominName ?? "") != "")
                {
                    Api_DominName = f_API_DominName;
                }
                else
                {
                    Api_DominName = "www.messaging-api.example";
                }
            }


            // Templates use plain http, and their placeholders are filled at call time by each
            // public method.
            ApiString_SendText = "http://" + Api_DominName + "/api/sendText?token=<access_token>&phone=<mobile>&type=text&message=<message>";
            ApiString_SendFile = "http://" + Api_DominName + "/api/sendFiles?token=<access_token>&phone=<mobile>&type=file&link=<URL>";
            ApiString_SendFileWithText = "http://" + Api_DominName + "/api/sendFileWithCaption?token=<access_token>&phone=<mobile>&link=<URL>&message=<message>";
            ApiString_BalanceCheck = "http://" + Api_DominName + "/api/checkBal?token=<access_token>";
            ApiPOSTString_SendFile = "http://" + Api_DominName + "/api/sendFiles";
            ApiPOSTString_SendFileWithText = "http://" + Api_DominName + "/api/sendFileWithCaption";
            ApiString_SendLocation = "http://" + Api_DominName + "/api/sendLocation?token=<access_token>&phone=<mobile>&degreesLatitude=<Latitude>&degreesLongitude=<Longitude>&name=<LocationName>&address=<LocationAddress>&url=<URL>&jpegThumbnail=<jpegThumbnail>";
            ApiString_SendContact = "http://" + Api_DominName + "/api/sendContact?token=<access_token>&phone=<mobile>&contactName=<ContactName>&contactPhone=<ContactPhone>";

            ApiString_GetInbox = "http://" + Api_DominName + "/api/inboxReport?token=<access_token>&start_date=<FromDate>&end_date=<ToDate>&limit=<limit>&is_viewed=<IsViewed>&offset=<Offset>";
            ApiString_GetInbox_Offset = "http://" + Api_DominName + "/api/inboxReportOffset?token=<access_token>&limit=<limit>&offset=<Offset>";

            ApiString_CampaignStatus = "http://" + Api_DominName + "/api/campaignStatus?token=<access_token>&msg_id=<message_id>";
            // mode=1 is fixed in the report template; only type, status, dates and limit vary per
            // call.
            ApiString_CampaignReport = "http://" + Api_DominName + "/api/campaignReport?token=<access_token>&campaign_type=<campaign_type>&status=<status>&mode=1&start_date=<start_date>&end_date=<end_date>&limit=<limit>";

            ApiString_GroupList = "http://" + Api_DominName + "/api/groups?token=<access_token>";
            ApiString_ContactList = "http://" + Api_DominName + "/api/contacts?token=<access_token>";

            ApiString_QRCode = "http://" + Api_DominName + "/api/qrCodeLink?token=<access_token>";
        }


        /// <summary>
        /// Read-only view of the WRITELOGINFILE- setting as parsed in SubNew.
        /// </summary>
        public bool WriteLogInFile__ForCommandLineOnly
        {
            get
            {
                return m_WriteLogInFile;
            }
        }

        /// <summary>
        /// Read-only view of the WRITELOGFILEPATH- setting, already ending in a separator when
        /// non-empty.
        /// </summary>
        public string WriteLogFilePath__ForCommandLineOnly
        {
            get
            {
                return m_WriteLogFilePath;
            }
        }

        /// <summary>
        /// Sends a text by GET and returns the cleaned reply when it contains status:success,
        /// matched case-insensitively. Any other reply is thrown as an exception whose message is
        /// the reply. The exception is skipped when SMS is enabled and Send_SMS succeeds; the SMS
        /// gateway's reply is then returned instead.
        /// </summary>
        public string SendText(string f_MobileNo, string f_Message)
        {
            try
            {
                var URI = Conversions.ToString(ApiString_SendText);
                // Each value is URL-escaped before insertion, so a message such as a b&c becomes
                // a%20b%26c and cannot break the query.
                URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<mobile>", EscapeQueryValue(f_MobileNo), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<Message>", EscapeQueryValue(f_Message), 1, -1, CompareMethod.Text);

                ApiResult = WebClient_I.DownloadString(URI);
                // Quotes and braces are stripped so a JSON reply such as {"status":"success"}
                // becomes status:success, which the substring test below can find.
                ApiResult = Strings.Replace(ApiResult, "\"", "", 1, -1, CompareMethod.Binary);
                ApiResult = Strings.Replace(ApiResult, "{", "", 1, -1, CompareMethod.Binary);
                ApiResult = Strings.Replace(ApiResult, "}", "", 1, -1, CompareMethod.Binary);
                if (Strings.InStr(ApiResult, "status:success", CompareMethod.Text) > 0)
                {
                    return ApiResult;
                }
                else
                {
                    if (Is_SMSAllow_If_WhatsAppFailed)
                    {
                        // The SMS gets the same text and no file link.
                        if (Send_SMS(ref SMSApiResult, f_MobileNo, f_Message))
                        {
                            return SMSApiResult;
                        }
                        else
                        {
                            // When the SMS retry also fails, the original gateway reply is thrown,
                            // not the SMS error.
                            throw new Exception(ApiResult);
                        }
                    }
                    throw new Exception(ApiResult);
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised in the try block land here too, including the thrown reply
                // text. This retry is decided by the exception message alone. Only WebClient's
                // exact HTTP 400 message triggers an SMS attempt; every other exception is
                // rethrown.
                if (Operators.CompareString(ex.Message, "The remote server returned an error: (400) Bad Request.", false) == 0 && Send_SMS(ref SMSApiResult, f_MobileNo, f_Message))
                {
                    return SMSApiResult;
                }
                throw ex;
            }
        }

        /// <summary>
        /// Uploads a local file as a multipart POST to sendFiles, with token and phone as query
        /// parameters. It returns the reply when it contains status:success and otherwise throws
        /// the reply text. On HTTP 400 the file goes through Send_SMS with an empty message, so the
        /// SMS carries the SMS template plus a link to an FTP copy.
        /// </summary>
        public string SendFile(string f_MobileNo, string f_FileFullPath)
        {
            try
            {
                var V = new NameValueCollection();
                // Values are escaped here before WebClient appends the collection to the upload
                // address.
                V.Add("token", EscapeQueryValue(m_Access_Token));
                V.Add("phone", EscapeQueryValue(f_MobileNo));
                WebClient_I.QueryString = V;
                // The existence check runs after QueryString is set, but the catch below clears it
                // again, so a missing file leaves no stale query on the shared client.
                if (!File.Exists(f_FileFullPath))
                {
                    throw new Exception("File Not Found @ " + f_FileFullPath);
                }

                // UploadFile is invoked by name through late binding. On a WebClient it posts the
                // file as multipart form data to the address and returns the response body as
                // bytes.
                var resBytes = (byte[])Interaction.CallByName(WebClient_I, "UploadFile", CallType.Method, ApiPOSTString_SendFile, f_FileFullPath);
                // The recipient query is for this upload alone; later calls build their own.
                WebClient_I.QueryString.Clear();
                // Decoded as UTF-8 here whatever Encoding the shared client has.
                ApiResult = new UTF8Encoding().GetString(resBytes);
                ApiResult = Strings.Replace(ApiResult, "\"", "", 1, -1, CompareMethod.Binary);
                // Only quotes are stripped, which is enough for status:success to be found inside
                // the braces.
                if (Strings.InStr(ApiResult, "status:success", CompareMethod.Text) > 0)
                {
                    return ApiResult;
                }
                else
                {
                    throw new Exception(ApiResult);
                }
            }
            catch (Exception ex)
            {
                // Needed because an exception from UploadFile skips the clear in the try block.
                WebClient_I.QueryString.Clear();
                if (Operators.CompareString(ex.Message, "The remote server returned an error: (400) Bad Request.", false) == 0 && Send_SMS(ref SMSApiResult, f_MobileNo, "", f_FileFullPath))
                {
                    return SMSApiResult;
                }
                throw ex;
            }
        }

        /// <summary>
        /// Null becomes an empty value rather than an error, so an unset token or number yields an
        /// empty query parameter.
        /// </summary>
        private static string EscapeQueryValue(string f_Value)
        {
            return Uri.EscapeDataString(f_Value ?? "");
        }

        /// <summary>
        /// Sends an SMS through the gateway template, returns success as a bool and puts the
        /// gateway reply in f_Result. Every exception, FTP failures included, is swallowed and
        /// turned into false, so callers fall back to their own error. An empty f_Message is
        /// replaced by SMS_Template. A file path causes an FTP upload, and the file's public link
        /// is appended on a new line.
        /// </summary>
        private bool Send_SMS(ref string f_Result, string f_MobileNo, string f_Message, string f_FileFullPath = "")
        {
            try
            {
                string strSMSMsg;

                if ((f_Message ?? "") != "")
                {
                    strSMSMsg = f_Message;
                }
                else
                {
                    strSMSMsg = SMS_Template;
                }


                if ((f_FileFullPath ?? "") != "")
                {
                    // The stored name replaces spaces with underscores and puts a random number
                    // from 100000 to 999998 before the extension. For C:\docs\My Report.pdf the
                    // last piece after splitting on dots is pdf, so My Report.pdf becomes
                    // My_Report_123456.pdf. With no dot in the path the replacement finds nothing
                    // and the name only loses its spaces.
                    var objRandom = new Random();
                    var FileName1 = Path.GetFileName(f_FileFullPath);
                    FileName1 = Strings.Replace(FileName1, " ", "_", 1, -1, CompareMethod.Text);
                    FileName1 = Strings.Replace(FileName1, "." + Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1], "_" + Conversions.ToString(objRandom.Next(100000, 999999)) + "." + Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1], 1, -1, CompareMethod.Text);

                    var Temp_Result = "";
                    var objFtp = new FTP();
                    // The upload goes to the FTP URL plus the new name, but the link sent out uses
                    // the folder path setting with the same name, so the link works only if that
                    // folder serves the files uploaded to the FTP URL.
                    if (!objFtp.UploadFileToFTP(m_FtpURL + "/" + FileName1, f_FileFullPath, m_FtpUserName, m_FtpPassword, ref Temp_Result))
                    {
                        Temp_Result = Temp_Result + f_FileFullPath + "\r\n" + Temp_Result;
                        // This exception is caught below and becomes a false return with no
                        // message kept.
                        throw new Exception("Error In Upload File For Send WhatsApp.\r\nError: " + Temp_Result);
                    }

                    strSMSMsg = strSMSMsg + "\r\n" + m_FtpFolderPath + "/" + FileName1;
                }

                // Only the number and message are filled per call; both are escaped, so the line
                // break before a file link travels as %0D%0A.
                f_Result = WebClient_I.DownloadString(Strings.Replace(Strings.Replace(SMS_ApiString, "<MobileNo>", EscapeQueryValue(f_MobileNo), 1, -1, CompareMethod.Text), "<Message>", EscapeQueryValue(strSMSMsg), 1, -1, CompareMethod.Text));

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Write-only overrides for the FTP settings. Setting them after construction lets the bulk
        /// senders run when the settings file gives none. They change no template.
        /// </summary>
        public string FtpURL
        {
            set
            {
                m_FtpURL = value;
            }
        }

        public string FtpUserName
        {
            set
            {
                m_FtpUserName = value;
            }
        }

        public string FtpPassword
        {
            set
            {
                m_FtpPassword = value;
            }
        }

        public string FtpFolderPath
        {
            set
            {
                m_FtpFolderPath = value;
            }
        }

        /// <summary>
        /// Uploads the file once over FTP, then asks the gateway by GET to send its public link to
        /// each number in turn. Numbers whose reply lacks status:success are added to f_ErrorData
        /// as number : reply lines. The method returns true only when that text stays empty. A
        /// request exception, unlike a failure reply, ends the loop and propagates, leaving
        /// f_ErrorData with the failures found so far.
        /// </summary>
        public bool SendFile(string[] f_MobileNo, string f_FileFullPath, ref string f_ErrorData)
        {
            try
            {
                // | evaluates all four tests without short-circuiting; any empty setting stops the
                // method before anything is uploaded.
                if ((m_FtpURL ?? "") == "" | (m_FtpUserName ?? "") == "" | (m_FtpPassword ?? "") == "" | (m_FtpFolderPath ?? "") == "")
                {
                    throw new Exception("Please Set FTP Details First.");
                }


                var objRandom = new Random();
                var FileName = Path.GetFileName(f_FileFullPath);
                FileName = Strings.Replace(FileName, " ", "_", 1, -1, CompareMethod.Text);
                FileName = Strings.Replace(FileName, "." + Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1], "_" + Conversions.ToString(objRandom.Next(100000, 999999)) + "." + Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1], 1, -1, CompareMethod.Text);

                var Temp_Result = "";
                var objFtp = new FTP();
                if (!objFtp.UploadFileToFTP(m_FtpURL + "/" + FileName, f_FileFullPath, m_FtpUserName, m_FtpPassword, ref Temp_Result))
                {
                    Temp_Result = Temp_Result + f_FileFullPath + "\r\n" + Temp_Result;
                    throw new Exception("Error In Upload File For Send WhatsApp.\r\nError: " + Temp_Result);
                }


                // Reset only after the upload, so an upload error leaves the caller's earlier
                // value untouched.
                f_ErrorData = "";
                foreach (var Mobile_No_Loop in f_MobileNo)
                {
                    var Mobile_No = Mobile_No_Loop;
                    var URI = Conversions.ToString(ApiString_SendFile);
                    URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                    URI = Strings.Replace(URI, "<mobile>", EscapeQueryValue(Mobile_No), 1, -1, CompareMethod.Text);
                    // The link is the folder path plus the renamed file, such as
                    // <folder>/My_Report_123456.pdf, escaped as one query value.
                    URI = Strings.Replace(URI, "<URL>", EscapeQueryValue(m_FtpFolderPath + "/" + FileName), 1, -1, CompareMethod.Text);

                    ApiResult = WebClient_I.DownloadString(URI);
                    ApiResult = Strings.Replace(ApiResult, "\"", "", 1, -1, CompareMethod.Binary);
                    if (Strings.InStr(ApiResult, "status:success", CompareMethod.Text) <= 0)
                    {
                        f_ErrorData = f_ErrorData + Mobile_No + " : " + ApiResult + "\r\n";
                    }
                }

                if ((f_ErrorData ?? "") == "")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Follows the array overload but reads numbers from the MobileNO column and wraps each row
        /// in its own try, so a failing request is recorded as number : message and the loop goes
        /// on. The progress bar and counter label are updated before each request.
        /// </summary>
        public bool SendFile(DataTable f_DtMobileNo, string f_FileFullPath, ref ProgressBar f_PGBar, ref Label f_Label_Counter, ref string f_ErrorData)
        {
            try
            {
                if ((m_FtpURL ?? "") == "" | (m_FtpUserName ?? "") == "" | (m_FtpPassword ?? "") == "" | (m_FtpFolderPath ?? "") == "")
                {
                    throw new Exception("Please Set FTP Details First.");
                }
                // DataColumnCollection lookups ignore case, so a column named MobileNo passes this
                // check, and the MobileNO and MobileNo indexers below read the same column.
                if (!f_DtMobileNo.Columns.Contains("MobileNO"))
                {
                    throw new Exception("Please Pass DataTable With Columns As(MobileNo).");
                }


                var objRandom = new Random();
                var FileName = Path.GetFileName(f_FileFullPath);
                FileName = Strings.Replace(FileName, " ", "_", 1, -1, CompareMethod.Text);
                FileName = Strings.Replace(FileName, "." + Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1], "_" + Conversions.ToString(objRandom.Next(100000, 999999)) + "." + Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1], 1, -1, CompareMethod.Text);

                var Temp_Result = "";
                var objFtp = new FTP();
                if (!objFtp.UploadFileToFTP(m_FtpURL + "/" + FileName, f_FileFullPath, m_FtpUserName, m_FtpPassword, ref Temp_Result))
                {
                    Temp_Result = Temp_Result + f_FileFullPath + "\r\n" + Temp_Result;
                    throw new Exception("Error In Upload File For Send WhatsApp.\r\nError: " + Temp_Result);
                }

                int I = 0;
                f_ErrorData = "";
                foreach (System.Data.DataRow MobileDetailRow_Loop in f_DtMobileNo.Rows)
                {
                    var MobileDetailRow = MobileDetailRow_Loop;
                    try
                    {
                        I += 1;
                        // Percent done uses decimal rounding to even: at row 3 of 8, 300 / 8 =
                        // 37.5 rounds to 38, and the last row gives exactly 100. An empty table
                        // never enters the loop, so the division is never reached with a zero
                        // count.
                        f_PGBar.Value = (int)Math.Round((decimal)(I * 100) / f_DtMobileNo.Rows.Count);
                        f_Label_Counter.Text = Conversions.ToString(I) + " / " + Conversions.ToString(f_DtMobileNo.Rows.Count);

                        ApiResult = "";
                        var URI = Conversions.ToString(ApiString_SendFile);
                        URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                        URI = Strings.Replace(URI, "<mobile>", EscapeQueryValue(MobileDetailRow["MobileNO"].ToString()), 1, -1, CompareMethod.Text);
                        URI = Strings.Replace(URI, "<URL>", EscapeQueryValue(m_FtpFolderPath + "/" + FileName), 1, -1, CompareMethod.Text);

                        ApiResult = WebClient_I.DownloadString(URI);
                        ApiResult = Strings.Replace(ApiResult, "\"", "", 1, -1, CompareMethod.Binary);

                        if (Strings.InStr(ApiResult, "status:success", CompareMethod.Text) <= 0)
                        {
                            f_ErrorData = f_ErrorData + MobileDetailRow["MobileNo"].ToString() + " : " + ApiResult + "\r\n";
                        }
                    }
                    catch (Exception ex)
                    {
                        f_ErrorData = f_ErrorData + MobileDetailRow["MobileNo"].ToString() + " : " + ex.Message + "\r\n";
                    }
                }

                if ((f_ErrorData ?? "") == "")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Shorthand overload: no follow-up text, no country-code prefix, and 5 passed as the gap
        /// value.
        /// </summary>
        public void SendFile(ref DataTable f_DtMobileNo, DataTable f_DtFiles, ref ProgressBar f_PGBar, ref Label f_Label_Counter)
        {
            SendFile(ref f_DtMobileNo, f_DtFiles, ref f_PGBar, ref f_Label_Counter, "", "", 5);
        }

        /// <summary>
        /// Uploads every file in f_DtFiles over FTP and stores each public link in a new URL
        /// column. It then sends all the links, and the text when f_Message is not blank, to each
        /// row of f_DtMobileNo whose Select value is not false. Each processed row's Status is set
        /// to Success or to the collected error lines, so the caller reads outcomes from the table.
        /// Any upload failure aborts before a single message is sent.
        /// </summary>
        public void SendFile(ref DataTable f_DtMobileNo, DataTable f_DtFiles, ref ProgressBar f_PGBar, ref Label f_Label_Counter, string f_Message, string f_AddCountryCode, decimal f_BulkSendGapInSecond)
        {
            try
            {
                if ((m_FtpURL ?? "") == "" | (m_FtpUserName ?? "") == "" | (m_FtpPassword ?? "") == "" | (m_FtpFolderPath ?? "") == "")
                {
                    throw new Exception("Please Set FTP Details First.");
                }
                // All column checks run before anything is uploaded, so a table with a missing
                // column costs no FTP traffic.
                if (!f_DtMobileNo.Columns.Contains("Select"))
                {
                    throw new Exception("Please Pass f_DtMobileNo DataTable With Columns As(Select,MobileNo,Status).");
                }
                if (!f_DtMobileNo.Columns.Contains("MobileNO"))
                {
                    throw new Exception("Please Pass f_DtMobileNo DataTable With Columns As(Select,MobileNo,Status).");
                }
                if (!f_DtMobileNo.Columns.Contains("Status"))
                {
                    throw new Exception("Please Pass f_DtMobileNo DataTable With Columns As(Select,MobileNo,Status).");
                }
                if (!f_DtFiles.Columns.Contains("FileNameWithPath"))
                {
                    throw new Exception("Please Pass f_DtFiles DataTable With Columns As(FileNameWithPath).");
                }



                var objRandom = new Random();
                // Columns.Add throws if f_DtFiles already has a URL column, so the same files
                // table cannot be passed to this method twice.
                f_DtFiles.Columns.Add("URL");
                foreach (System.Data.DataRow DtFileRow_loop in f_DtFiles.Rows)
                {
                    var DtFileRow = DtFileRow_loop;
                    var FileName = Path.GetFileName(DtFileRow["FileNameWithPath"].ToString());
                    FileName = Strings.Replace(FileName, " ", "_", 1, -1, CompareMethod.Text);
                    FileName = Strings.Replace(FileName, "." + Strings.Split(DtFileRow["FileNameWithPath"].ToString(), ".", -1, CompareMethod.Binary)[Strings.Split(DtFileRow["FileNameWithPath"].ToString(), ".", -1, CompareMethod.Binary).Length - 1], "_" + Conversions.ToString(objRandom.Next(100000, 999999)) + "." + Strings.Split(DtFileRow["FileNameWithPath"].ToString(), ".", -1, CompareMethod.Binary)[Strings.Split(DtFileRow["FileNameWithPath"].ToString(), ".", -1, CompareMethod.Binary).Length - 1], 1, -1, CompareMethod.Text);

                    var Temp_Result = "";
                    var objFtp = new FTP();
                    if (objFtp.UploadFileToFTP(m_FtpURL + "/" + FileName, DtFileRow["FileNameWithPath"].ToString(), m_FtpUserName, m_FtpPassword, ref Temp_Result))
                    {
                        // This link is what every selected number receives for this file.
                        DtFileRow["URL"] = m_FtpFolderPath + "/" + FileName;
                    }
                    else
                    {
                        Temp_Result = Temp_Result + DtFileRow["FileNameWithPath"].ToString() + "\r\n" + Temp_Result;
                        throw new Exception("Error In Upload File For Send WhatsApp.\r\nError: " + Temp_Result);
                    }
                }

                var errors = "";
                var I = 0;
                string MsgText = "";
                // DefaultView.Table is the table itself, so rows are visited in storage order
                // regardless of any sort or filter on the view.
                foreach (DataRow MobileDetailRow_Loop in f_DtMobileNo.DefaultView.Table.Rows)
                {
                    var MobileDetailRow = MobileDetailRow_Loop;
                    try
                    {
                        // Rows whose Select value equals false are skipped before counting, and
                        // continue also skips the Status write below, so unselected rows keep
                        // their old Status.
                        if ((Operators.ConditionalCompareObjectEqual(MobileDetailRow["Select"], false, false) ? 1 : 0) == 1)
                        {
                            continue;
                        }


                        I += 1;
                        f_PGBar.Value = (int)Math.Round((decimal)(I * 100) / f_DtMobileNo.Rows.Count);
                        f_Label_Counter.Text = Conversions.ToString(I) + " / " + Conversions.ToString(f_DtMobileNo.Rows.Count);
                        // Reset per row so each Status shows only that number's failures.
                        errors = "";
                        foreach (DataRow DtFileRow_Loop in f_DtFiles.Rows)
                        {
                            var DtFileRow = DtFileRow_Loop;
                            ApiResult = "";
                            var URI = Conversions.ToString(ApiString_SendFile);
                            URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                            // The prefix is joined to the number before escaping; prefix 12 and
                            // number 345 give 12345.
                            URI = Strings.Replace(URI, "<mobile>", EscapeQueryValue(f_AddCountryCode + MobileDetailRow["MobileNO"].ToString()), 1, -1, CompareMethod.Text);
                            URI = Strings.Replace(URI, "<URL>", EscapeQueryValue(Conversions.ToString(DtFileRow["URL"])), 1, -1, CompareMethod.Text);

                            ApiResult = WebClient_I.DownloadString(URI);
                            ApiResult = Strings.Replace(ApiResult, "\"", "", 1, -1, CompareMethod.Binary);

                            if (Strings.InStr(ApiResult, "status:success", CompareMethod.Text) <= 0)
                            {
                                errors = errors + ApiResult + "\r\n";
                            }
                        }
                        try
                        {
                            // f_Message.Trim() throws on null; the surrounding try catches that
                            // and records it as a Send-Text error for the row.
                            if ((f_Message.Trim() ?? "") != "")
                            {
                                try
                                {
                                    MsgText = f_Message;
                                    // <Name> is filled only when the table has a Name column, and
                                    // since the replace ignores case, <name> is filled too;
                                    // otherwise the text goes out unchanged.
                                    if (f_DtMobileNo.Columns.Contains("Name"))
                                    {
                                        MsgText = Strings.Replace(MsgText, "<Name>", MobileDetailRow["Name"].ToString(), 1, -1, CompareMethod.Text);
                                    }
                                    // SendText may itself fall back to SMS; its reply overwrites
                                    // ApiResult, and any exception it throws is recorded for this
                                    // row.
                                    ApiResult = SendText(f_AddCountryCode + MobileDetailRow["MobileNo"].ToString(), MsgText);
                                }
                                catch (Exception ex)
                                {
                                    errors = errors + "Error In Send-Text:" + MobileDetailRow["MobileNo"].ToString() + "-" + ex.Message + "\r\n";
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            errors = errors + "Error In Send-Text:" + MobileDetailRow["MobileNo"].ToString() + "-" + ex.Message + "\r\n";
                        }
                    }
                    catch (Exception ex)
                    {
                        // A request exception during the file sends ends that row's remaining file
                        // sends and is recorded here; the row still gets its Status below.
                        errors = errors + ex.Message + "\r\n";
                    }

                    if ((errors ?? "") != "")
                    {
                        MobileDetailRow["Status"] = errors;
                    }
                    else
                    {
                        MobileDetailRow["Status"] = "Success";
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Uploads the file as a multipart POST to sendFileWithCaption, with token, phone and
        /// message as query parameters. On success, a non-empty message is also sent separately
        /// with SendText when the file is not one of the media types tested below, and that reply
        /// is appended to the upload reply. HTTP 400 falls back to Send_SMS with the message and a
        /// link to an FTP copy.
        /// </summary>
        public string SendFileWithText(string f_MobileNo, string f_FileFullPath, string f_Message)
        {
            try
            {
                var V = new NameValueCollection();
                V.Add("token", EscapeQueryValue(m_Access_Token));
                V.Add("phone", EscapeQueryValue(f_MobileNo));
                V.Add("message", EscapeQueryValue(f_Message));
                WebClient_I.QueryString = V;

                var resBytes = (byte[])Interaction.CallByName(WebClient_I, "UploadFile", CallType.Method, ApiPOSTString_SendFileWithText, f_FileFullPath);
                // The recipient query is for this upload alone; later calls build their own.
                WebClient_I.QueryString.Clear();
                ApiResult = new UTF8Encoding().GetString(resBytes);
                ApiResult = Strings.Replace(ApiResult, "\"", "", 1, -1, CompareMethod.Binary);
                if (Strings.InStr(ApiResult, "status:success", CompareMethod.Text) > 0)
                {
                    try
                    {
                        string strFileExt = "";
                        strFileExt = Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1];
                        // The tests are case-insensitive substring tests on the text after the
                        // last dot in the path. report.pdf gives pdf, matches none and triggers
                        // the extra SendText, while photo.JPG matches jpg and does not. &
                        // evaluates every test.
                        if (Strings.InStr(strFileExt, "jpg", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "jpeg", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "png", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "avi", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "mp4", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "gif", CompareMethod.Text) <= 0 & (f_Message ?? "") != "")
                        {
                            ApiResult += SendText(f_MobileNo, f_Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // throw; passes the SendText exception unchanged to the outer catch, which
                        // retries through SMS only when it carries the HTTP 400 message.
                        throw;
                    }
                    return ApiResult;
                }
                else
                {
                    throw new Exception(ApiResult);
                }
            }
            catch (Exception ex)
            {
                // An upload exception skips the clear in the try block, so the query is dropped
                // here before any retry.
                WebClient_I.QueryString.Clear();
                if (Operators.CompareString(ex.Message, "The remote server returned an error: (400) Bad Request.", false) == 0 && Send_SMS(ref SMSApiResult, f_MobileNo, f_Message, f_FileFullPath))
                {
                    return SMSApiResult;
                }
                throw ex;
            }
        }

        /// <summary>
        /// Uploads the file once over FTP, then sends the link with the caption by GET to each
        /// number, with the same extra-text rule as the single overload. Each number has its own
        /// try, so failures go into f_ErrorData as number : reply or message lines. The method
        /// returns true only when none occurred.
        /// </summary>
        public bool SendFileWithText(string[] f_MobileNo, string f_FileFullPath, string f_Message, ref ProgressBar f_PGBar, ref Label f_Label_Counter, ref string f_ErrorData)
        {
            try
            {
                if ((m_FtpURL ?? "") == "" | (m_FtpUserName ?? "") == "" | (m_FtpPassword ?? "") == "" | (m_FtpFolderPath ?? "") == "")
                {
                    throw new Exception("Please Set FTP Details First.");
                }

                var objRandom = new Random();
                var FileName = Path.GetFileName(f_FileFullPath);
                FileName = Strings.Replace(FileName, " ", "_", 1, -1, CompareMethod.Text);
                FileName = Strings.Replace(FileName, "." + Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1], "_" + Conversions.ToString(objRandom.Next(100000, 999999)) + "." + Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1], 1, -1, CompareMethod.Text);

                var Temp_Result = "";
                var objFtp = new FTP();
                if (!objFtp.UploadFileToFTP(m_FtpURL + "/" + FileName, f_FileFullPath, m_FtpUserName, m_FtpPassword, ref Temp_Result))
                {
                    Temp_Result = Temp_Result + f_FileFullPath + "\r\n" + Temp_Result;
                    throw new Exception("Error In Upload File For Send WhatsApp.\r\nError: " + Temp_Result);
                }


                var I = 0;
                f_ErrorData = "";
                foreach (var Mobile_No_Loop in f_MobileNo)
                {
                    var Mobile_No = Mobile_No_Loop;
                    try
                    {
                        I += 1;
                        // Here the divisor is the array length; for number 2 of 3, 200 / 3 = 66.67
                        // rounds to 67.
                        f_PGBar.Value = (int)Math.Round((decimal)(I * 100) / f_MobileNo.Length);
                        f_Label_Counter.Text = Conversions.ToString(I) + " / " + Conversions.ToString(f_MobileNo.Length);

                        ApiResult = "";
                        var URI = Conversions.ToString(ApiString_SendFileWithText);
                        URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                        URI = Strings.Replace(URI, "<mobile>", EscapeQueryValue(Mobile_No), 1, -1, CompareMethod.Text);
                        URI = Strings.Replace(URI, "<URL>", EscapeQueryValue(m_FtpFolderPath + "/" + FileName), 1, -1, CompareMethod.Text);
                        URI = Strings.Replace(URI, "<message>", EscapeQueryValue(f_Message), 1, -1, CompareMethod.Text);

                        ApiResult = WebClient_I.DownloadString(URI);
                        ApiResult = Strings.Replace(ApiResult, "\"", "", 1, -1, CompareMethod.Binary);

                        if (Strings.InStr(ApiResult, "status:success", CompareMethod.Text) > 0)
                        {
                            try
                            {
                                string strFileExt = "";
                                strFileExt = Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1];
                                if (Strings.InStr(strFileExt, "jpg", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "jpeg", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "png", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "avi", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "mp4", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "gif", CompareMethod.Text) <= 0 & (f_Message ?? "") != "")
                                {
                                    ApiResult += SendText(Mobile_No.ToString(), f_Message);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed extra SendText is recorded against the number even
                                // though the captioned file was accepted.
                                f_ErrorData = f_ErrorData + Mobile_No + " : " + ex.Message + "\r\n";
                            }
                        }
                        else
                        {
                            f_ErrorData = f_ErrorData + Mobile_No + " : " + ApiResult + "\r\n";
                        }
                    }
                    catch (Exception ex)
                    {
                        f_ErrorData = f_ErrorData + Mobile_No + " : " + ex.Message + "\r\n";
                    }
                }

                if ((f_ErrorData ?? "") == "")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Follows the array overload, but each row supplies its own number and caption from the
        /// MobileNo and Message columns, and the extra-text check uses that row's message.
        /// </summary>
        public bool SendFileWithText(DataTable f_DtMobileNoAndMessage, string f_FileFullPath, ref ProgressBar f_PGBar, ref Label f_Label_Counter, ref string f_ErrorData)
        {
            try
            {
                if ((m_FtpURL ?? "") == "" | (m_FtpUserName ?? "") == "" | (m_FtpPassword ?? "") == "" | (m_FtpFolderPath ?? "") == "")
                {
                    throw new Exception("Please Set FTP Details First.");
                }
                // | evaluates both Contains calls; a table missing either column is rejected
                // before any upload.
                if (!f_DtMobileNoAndMessage.Columns.Contains("MobileNo") | !f_DtMobileNoAndMessage.Columns.Contains("Message"))
                {
                    throw new Exception("Please Pass DataTable With Columns As(MobileNo,Message).");
                }


                var objRandom = new Random();
                var FileName = Path.GetFileName(f_FileFullPath);
                FileName = Strings.Replace(FileName, " ", "_", 1, -1, CompareMethod.Text);
                FileName = Strings.Replace(FileName, "." + Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1], "_" + Conversions.ToString(objRandom.Next(100000, 999999)) + "." + Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1], 1, -1, CompareMethod.Text);

                var Temp_Result = "";
                var objFtp = new FTP();
                if (!objFtp.UploadFileToFTP(m_FtpURL + "/" + FileName, f_FileFullPath, m_FtpUserName, m_FtpPassword, ref Temp_Result))
                {
                    Temp_Result = Temp_Result + f_FileFullPath + "\r\n" + Temp_Result;
                    throw new Exception("Error In Upload File For Send WhatsApp.\r\nError: " + Temp_Result);
                }


                int I = 0;
                f_ErrorData = "";
                foreach (System.Data.DataRow row in f_DtMobileNoAndMessage.Rows)
                {
                    try
                    {
                        I += 1;
                        f_PGBar.Value = (int)Math.Round((decimal)(I * 100) / f_DtMobileNoAndMessage.Rows.Count);
                        f_Label_Counter.Text = Conversions.ToString(I) + " / " + Conversions.ToString(f_DtMobileNoAndMessage.Rows.Count);

                        ApiResult = "";
                        var URI = Conversions.ToString(ApiString_SendFileWithText);
                        URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                        URI = Strings.Replace(URI, "<mobile>", EscapeQueryValue(row["MobileNo"].ToString()), 1, -1, CompareMethod.Text);
                        URI = Strings.Replace(URI, "<URL>", EscapeQueryValue(m_FtpFolderPath + "/" + FileName), 1, -1, CompareMethod.Text);
                        URI = Strings.Replace(URI, "<message>", EscapeQueryValue(row["Message"].ToString()), 1, -1, CompareMethod.Text);

                        ApiResult = WebClient_I.DownloadString(URI);
                        ApiResult = Strings.Replace(ApiResult, "\"", "", 1, -1, CompareMethod.Binary);

                        if (Strings.InStr(ApiResult, "status:success", CompareMethod.Text) > 0)
                        {
                            try
                            {
                                string strFileExt = "";
                                strFileExt = Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary)[Strings.Split(f_FileFullPath, ".", -1, CompareMethod.Binary).Length - 1];
                                if (Strings.InStr(strFileExt, "jpg", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "jpeg", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "png", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "avi", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "mp4", CompareMethod.Text) <= 0 & Strings.InStr(strFileExt, "gif", CompareMethod.Text) <= 0 & (row["Message"].ToString() ?? "") != "")
                                {
                                    ApiResult += SendText(row["MobileNo"].ToString(), row["Message"].ToString());
                                }
                            }
                            catch (Exception ex)
                            {
                                f_ErrorData = f_ErrorData + row["MobileNo"].ToString() + " : " + ex.Message + "\r\n";
                            }
                        }
                        else
                        {
                            f_ErrorData = f_ErrorData + row["MobileNo"].ToString() + " : " + ApiResult + "\r\n";
                        }
                    }
                    catch (Exception ex)
                    {
                        f_ErrorData = f_ErrorData + row["MobileNo"].ToString() + " : " + ex.Message + "\r\n";
                    }
                }

                if ((f_ErrorData ?? "") == "")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fills the location template and sends it by GET, returning the reply on status:success
        /// and throwing the reply otherwise; there is no SMS fallback. Optional arguments left at
        /// their defaults go out as empty query values.
        /// </summary>
        public string SendLocation(string f_MobileNo, string f_Latitude, string f_Longitude, string f_LocationName = "", string f_LocationAddress = "", string f_URL = "", string f_jpegThumbnail = "")
        {
            try
            {
                var URI = Conversions.ToString(ApiString_SendLocation);
                URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<mobile>", EscapeQueryValue(f_MobileNo), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<Latitude>", EscapeQueryValue(f_Latitude), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<Longitude>", EscapeQueryValue(f_Longitude), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<LocationName>", EscapeQueryValue(f_LocationName), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<LocationAddress>", EscapeQueryValue(f_LocationAddress), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<URL>", EscapeQueryValue(f_URL), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<jpegThumbnail>", EscapeQueryValue(f_jpegThumbnail), 1, -1, CompareMethod.Text);

                ApiResult = WebClient_I.DownloadString(URI);
                ApiResult = Strings.Replace(ApiResult, "\"", "", 1, -1, CompareMethod.Binary);
                if (Strings.InStr(ApiResult, "status:success", CompareMethod.Text) > 0)
                {
                    return ApiResult;
                }
                else
                {
                    throw new Exception(ApiResult);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends a contact card by GET with the same success test and no SMS fallback; the
        /// contact's name and phone are escaped like the recipient number.
        /// </summary>
        public string SendContact(string f_MobileNo, string f_ContactName, string f_ContactPhone)
        {
            try
            {
                var URI = Conversions.ToString(ApiString_SendContact);
                URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<mobile>", EscapeQueryValue(f_MobileNo), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<ContactName>", EscapeQueryValue(f_ContactName), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<ContactPhone>", EscapeQueryValue(f_ContactPhone), 1, -1, CompareMethod.Text);

                ApiResult = WebClient_I.DownloadString(URI);
                ApiResult = Strings.Replace(ApiResult, "\"", "", 1, -1, CompareMethod.Binary);
                if (Strings.InStr(ApiResult, "status:success", CompareMethod.Text) > 0)
                {
                    return ApiResult;
                }
                else
                {
                    throw new Exception(ApiResult);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Success here means the stripped reply contains status:active. The raw JSON is then
        /// returned unchanged, and any other reply is thrown as its stripped text.
        /// </summary>
        public string CheckBalance()
        {
            try
            {
                var URI = Conversions.ToString(ApiString_BalanceCheck);
                URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);

                ApiJSONResult = WebClient_I.DownloadString(URI);

                ApiResult = Strings.Replace(ApiJSONResult, "\"", "", 1, -1, CompareMethod.Binary);
                ApiResult = Strings.Replace(ApiResult, "{", "", 1, -1, CompareMethod.Binary);
                ApiResult = Strings.Replace(ApiResult, "}", "", 1, -1, CompareMethod.Binary);
                if (Strings.InStr(ApiResult, "status:active", CompareMethod.Text) > 0)
                {
                    return ApiJSONResult;
                }
                else
                {
                    throw new Exception(ApiResult);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the reply with quotes and braces removed and makes no status test, so an error
        /// reply comes back as an ordinary result.
        /// </summary>
        public string Get_CampaignStatus(string f_MessageId)
        {
            try
            {
                var URI = Conversions.ToString(ApiString_CampaignStatus);
                URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<message_id>", EscapeQueryValue(f_MessageId), 1, -1, CompareMethod.Text);

                ApiResult = WebClient_I.DownloadString(URI);
                ApiResult = Strings.Replace(ApiResult, "\"", "", 1, -1, CompareMethod.Binary);
                ApiResult = Strings.Replace(ApiResult, "{", "", 1, -1, CompareMethod.Binary);
                ApiResult = Strings.Replace(ApiResult, "}", "", 1, -1, CompareMethod.Binary);

                return ApiResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Maps the enums to the words the report endpoint takes and returns the raw reply. The
        /// words go in unescaped because they come from fixed literals; an enum value outside the
        /// defined ones leaves its parameter empty.
        /// </summary>
        public string Get_CampaignReport(CampaignType f_CampaignType, CampaignStatus f_CampaignStatus, string f_StartDate, string f_End_Date, int f_limit)
        {
            try
            {
                string C_Type = "";
                if (f_CampaignType == CampaignType.Quick)
                {
                    C_Type = "quick";
                }
                else if (f_CampaignType == CampaignType.Bulk)
                {
                    C_Type = "bulk";
                }
                else if (f_CampaignType == CampaignType.All)
                {
                    C_Type = "all";
                }


                string C_Status = "";
                if (f_CampaignStatus == CampaignStatus.Error_Status)
                {
                    C_Status = "error";
                }
                else if (f_CampaignStatus == CampaignStatus.Success_Status)
                {
                    C_Status = "success";
                }
                else if (f_CampaignStatus == CampaignStatus.All_Status)
                {
                    C_Status = "all";
                }

                var URI = Conversions.ToString(ApiString_CampaignReport);
                URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<campaign_type>", C_Type, 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<status>", C_Status, 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<start_date>", EscapeQueryValue(f_StartDate), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<end_date>", EscapeQueryValue(f_End_Date), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<limit>", Conversions.ToString(f_limit), 1, -1, CompareMethod.Text);

                // Setting UTF-8 decoding on the shared client also affects every later call on
                // this instance.
                WebClient_I.Encoding = Encoding.UTF8;
                ApiResult = WebClient_I.DownloadString(URI);
                return ApiResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the reply unchanged with no status test; the contacts and QR-code readers below
        /// do the same.
        /// </summary>
        public string Get_GroupList()
        {
            try
            {
                var URI = Conversions.ToString(ApiString_GroupList);
                URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);

                ApiResult = WebClient_I.DownloadString(URI);
                return ApiResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string Get_ContactsList()
        {
            try
            {
                var URI = Conversions.ToString(ApiString_ContactList);
                URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);

                ApiResult = WebClient_I.DownloadString(URI);
                return ApiResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string Get_QRCode()
        {
            try
            {
                var URI = Conversions.ToString(ApiString_QRCode);
                URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);

                ApiResult = WebClient_I.DownloadString(URI);
                return ApiResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the inbox messages for a specified date range.
        /// </summary>
        /// <param name="f_FromDate">Start date</param>
        /// <param name="f_ToDate">End date</param>
        /// <param name="f_OnlyNewMessage">True: Reads unseen messages. False: Reads previously seen messages.</param>
        /// <param name="f_ReadFromMessageId">Message-Id to read from</param>
        /// <param name="f_Limit">Num of messages to read</param>
        public string ReadInbox(string f_FromDate, string f_ToDate, bool f_OnlyNewMessage, string f_ReadFromMessageId, int f_Limit = 0)
        {
            try
            {
                // Same pattern as the other readers: the template is filled, read with UTF-8
                // decoding, and the raw reply is returned without a status test.
                var URI = Conversions.ToString(ApiString_GetInbox);
                URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<FromDate>", EscapeQueryValue(f_FromDate), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<ToDate>", EscapeQueryValue(f_ToDate), 1, -1, CompareMethod.Text);
                // The template spells <limit> in lower case, and the case-insensitive replace
                // still fills it, so the default 0 is sent as limit=0.
                URI = Strings.Replace(URI, "<Limit>", Conversions.ToString(f_Limit), 1, -1, CompareMethod.Text);
                // f_OnlyNewMessage true sends is_viewed=0, and false sends is_viewed=1.
                URI = Strings.Replace(URI, "<IsViewed>", Conversions.ToString(Interaction.IIf(f_OnlyNewMessage, 0, 1)), 1, -1, CompareMethod.Text);
                // The offset parameter carries the message id to read from, escaped like the
                // dates.
                URI = Strings.Replace(URI, "<Offset>", EscapeQueryValue(f_ReadFromMessageId), 1, -1, CompareMethod.Text);

                WebClient_I.Encoding = Encoding.UTF8;
                ApiResult = WebClient_I.DownloadString(URI);
                return ApiResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the messages from inbox from offset
        /// </summary>
        /// <param name="f_ReadFromMessageId">Message-Id to read from</param>
        /// <param name="f_Limit">Num of messages to read</param>
        public string ReadInbox_Offset(string f_ReadFromMessageId, int f_Limit = 0)
        {
            try
            {
                // Like ReadInbox but with only limit and offset, so no date range or viewed filter
                // is sent.
                var URI = Conversions.ToString(ApiString_GetInbox_Offset);
                URI = Strings.Replace(URI, "<access_token>", EscapeQueryValue(m_Access_Token), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<Limit>", Conversions.ToString(f_Limit), 1, -1, CompareMethod.Text);
                URI = Strings.Replace(URI, "<Offset>", EscapeQueryValue(f_ReadFromMessageId), 1, -1, CompareMethod.Text);

                WebClient_I.Encoding = Encoding.UTF8;
                ApiResult = WebClient_I.DownloadString(URI);
                return ApiResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
