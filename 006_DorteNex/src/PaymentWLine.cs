using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using MySql.Data.MySqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Runtime.InteropServices;
using Spire.Pdf;
using Spire.Pdf.Exporting;
using log4net;
using System.Drawing.Printing;
using System.Net.Mail;
using System.Net.Mime;
using System.Security.AccessControl;
using Encoding = System.Text.Encoding;

namespace DorteNex
{
    public class PaymentGateWayApi
    {
        static void GetDebugStatus()
        {
            try
            {
                var iniFile = new Ini("acmesettings.ini");
                iniFile.Load();
                isDebugModeEnable = iniFile.GetValue("debug", "WorldLinePaymentApi");
                if (isDebugModeEnable == "Y")
                {
                   MessageBox.Show("e-WorldLinePaymentApi Debug : " + isDebugModeEnable);
                }
            }
            catch (Exception msg)
            {
               MessageBox.Show("Exception GetDebugStatus: " + msg.Message);
            }
        }

        private static string isDebugModeEnable = "";

        private static string Urn = "";

        private static string EndPointForStatus = new Ini("acmesettings.ini").GetValue("WorldLineStatusCheck", "Urls", "https://esbuat.in.worldline-solutions.com:8443/retail/statusCheckType4?urn=");

        static string EndPointUrl = "";
        private static int Flag = 0;
        private static string Owncode = "";
        private static string PayTypestr = "";
        private static string JsonRes = "";

        private static string ConnectionString = "";
        private static string CodeException = "";

        private static string Finalresponse = "";

        private static string JsonResponse = "";

        private static string InitUrl = "";
        private static string StatusCheckUrl = "";
        private static readonly HttpClient client = new HttpClient();

        private static void GetUrls()
        {
            try
            {
                string sql =
                          "SELECT ENDPOINT,HeaderKey1,HeaderKey2 FROM APISettings WHERE OwnCode=69;";

                MySqlConnection con = new MySqlConnection(ConnectionString);

                con.Open();
                MySqlDataReader myReader;
                MySqlCommand cmdSel = new MySqlCommand(sql, con);

                myReader = cmdSel.ExecuteReader();

                while (myReader.Read())
                {
                    EndPointUrl = myReader.GetString("ENDPOINT");

                    InitUrl = myReader.GetString("HeaderKey1");
                    StatusCheckUrl = myReader.GetString("HeaderKey2");
                }

                con.Close();
            }
            catch (Exception msg)
            {
               MessageBox.Show("Exception DataBase: " + msg.Message);
            }
        }
        public static string WorldLinePaymentApi(string connectionString,string Json, string OwnCodestr,string PayType)
        {
            GetDebugStatus();
            ConnectionString = connectionString;
            Owncode = OwnCodestr;
            PayTypestr = PayType;
            Flag = 0;
            Finalresponse = "";
           if (isDebugModeEnable == "Y") MessageBox.Show("Json:" + Json);

            GetUrls();
            
            try
            {
                string InitResStr = "";
                for (int type = 1; type <= 10; type++)
                {
                    if (Flag == 0)
                    {
                       if (isDebugModeEnable == "Y") MessageBox.Show("Init Api CAlling...");
                        InitResStr = InitReq(Json,EndPointUrl+InitUrl);
                       if (isDebugModeEnable == "Y") MessageBox.Show("Init Response..");
                    }

                    if (InitResStr == "0")
                    {
                        Flag = 1;
                       if (isDebugModeEnable == "Y") MessageBox.Show("Status check Api CAlling...");
                        string Statusresponse = CallStatusApi();
                       if (isDebugModeEnable == "Y") MessageBox.Show("Status check Api response...");

                        if (Statusresponse == "Success" )
                        {
                            Finalresponse = "Success";
                            updatedata(Urn, Owncode, JsonRes,PayTypestr);
                            Flag = 0;
                            break;
                        }
                        if (type == 10 || Statusresponse == "EXPIRED" || Statusresponse == "Fail")
                        {
                            var messageBoxText = "Transaction Expire or Fail Do you Want To Retry This Transaction?";
                            var caption = "Retry";
                            var button = System.Windows.Forms.MessageBoxButtons.YesNo;
                            if (System.Windows.Forms.MessageBox.Show(messageBoxText, caption, button) == System.Windows.Forms.DialogResult.Yes)
                            {
                                Urn = "";
                                type = 1;
                                Flag = 0;
                            }
                            else
                            {
                                break;
                            }
                        }
                       
                       
                        Thread.Sleep(50);

                    }

                    else
                    {
                        string InitResponseCode = InitResStr;
                        Finalresponse = "Failed";
                        updatedata(Urn, Owncode, InitResponseCode + ":" + Finalresponse,PayTypestr);
                    }
                }
            }
            catch (Exception msg)
            {
                CodeException = "code exception : "+msg;
                Finalresponse = CodeException;
                updatedata(Urn,Owncode, CodeException,PayTypestr);
            }

            return Finalresponse;
        }
        public static string CallStatusApi()
        {
            string Status = "";
            string ResStatus = "";
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(EndPointUrl + StatusCheckUrl + Urn);
                webRequest.KeepAlive = false;
                webRequest.Method = "GET";
                webRequest.ContentType = "application/json";
                StreamReader sr = new StreamReader(webRequest.GetResponse().GetResponseStream());
                Status = sr.ReadToEnd();
                JsonRes = Status;
                JavaScriptSerializer ser1 = new JavaScriptSerializer();
                CheckStatus statusCheck = ser1.Deserialize<CheckStatus>(Status);
                if (statusCheck.response_code.ToString() == "1")
                {
                    ResStatus = "Fail";
                }
                else
                {
                    ResStatus = statusCheck.status.ToString();
                }
            }
            catch (Exception ex)
            {
                updatedata(Urn,Owncode,ex.ToString(),PayTypestr);
                ResStatus = "Fail";
                JsonRes=ex.ToString();
            }
            return ResStatus;
        }
        public static string InitReq(string ReqJson,string URL)
        {
            string responseCode = "";
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(URL);
                webRequest.KeepAlive = false;
                byte[] byteArray = Encoding.ASCII.GetBytes(ReqJson);

                webRequest.Method = "POST";
                webRequest.ContentType = "application/json";

                using (Stream dataStream = webRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }

                JsonResponse = new StreamReader(webRequest.GetResponse().GetResponseStream()).ReadToEnd();
                JavaScriptSerializer ser = new JavaScriptSerializer();
                InitRes initResp = ser.Deserialize<InitRes>(JsonResponse);
                Urn = initResp.urn;

                if (initResp.response_code.ToString() == "0")
                {
                    responseCode = initResp.response_code.ToString();
                    updatedata(Urn,Owncode,JsonRes,PayTypestr);
                }
                else
                {
                    responseCode = initResp.response_message;
                }

            }
            catch (Exception msg)
            {
                CodeException = "code exception : "+msg;
                responseCode = CodeException;
            }
            return responseCode;
        }
        public static void updatedata(string urn1, string owncode, string res,string ptype)
        {
            try
            {
                string sql =
                          "UPDATE AccPaymentDetails SET UrnNo =@urn,GateWayResponse=@res" +
                          " WHERE compcode=1 AND paymenttype=@ptype AND documentowncode=@owncode;";


                MySqlConnection con = new MySqlConnection(ConnectionString);

                MySqlCommand myCmd = new MySqlCommand(sql, con);
                myCmd.Parameters.AddWithValue("@urn", urn1);
                myCmd.Parameters.AddWithValue("@res", res);
                myCmd.Parameters.AddWithValue("@ptype", ptype);
                myCmd.Parameters.AddWithValue("@owncode", owncode);

                con.Open();
                MySqlDataReader myReader;
                myReader = myCmd.ExecuteReader();
                con.Close();
            }
            catch (Exception msg) { MessageBox.Show("Exception DataBase: " + msg.Message); }
        }
        public static void voidReq()
        {
            try
            {
                string res = "";
                string Json = "{\"tid\":\"0011114A\",\"amount\":\"28\",\"organization_code\":\"Retail\",\"additional_attribute1\":\"attribute1\",\"additional_attribute2\":\"attribute2\",\"additional_attribute3\":\"attribute3\",\"invoiceNumber\":\"64536547576\",\"rrn\":\"\",\"type\":\"VOID\",\"cb_amt\":\"\",\"tokenisedValue\":\"\",\"app_code\":\"\",\"actionId\":\"2\"}";
               
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(EndPointUrl+InitUrl);
                webRequest.KeepAlive = false;

                byte[] byteArray = Encoding.ASCII.GetBytes(Json);
                webRequest.Method = "POST";
                webRequest.ContentType = "application/json";
                using (Stream dataStream = webRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }

                res = new StreamReader(webRequest.GetResponse().GetResponseStream()).ReadToEnd();

                JavaScriptSerializer ser1 = new JavaScriptSerializer();
                InitRes initResp = ser1.Deserialize<InitRes>(res);

                string responseCode = "";

                responseCode = initResp.response_code.ToString();
            }
            catch (Exception)
            {
            }
        }
    }
}

namespace DorteNex
{ 
    public class InitRes
    {
        public int response_code { get; set; }
        public string response_message { get; set; }
        public string urn { get; set; }
        public string tid { get; set; }
        public string amount { get; set; }
        public string invoiceNumber { get; set; }
        public string rrn { get; set; }
        public string type { get; set; }
        public string cb_amt { get; set; }
        public string tokenisedValue { get; set; }
        public string app_code { get; set; }
        public string actionId { get; set; }
    }

    /// <summary>
    /// Status check reply: response_code 1 is a failure, otherwise status names the state
    /// ("Success", "EXPIRED", ...).
    /// </summary>
    public class CheckStatus
    {
        public int response_code { get; set; }
        public string status { get; set; }
    }
}

namespace DorteNex
{
  public  class PdfWithImg
    {

        private static string isDebugModeEnable = "";

        static void GetDebugStatus()
        {
            try
            {
                var iniFile = new Ini("acmesettings.ini");
                iniFile.Load();
                isDebugModeEnable = iniFile.GetValue("debug", "pdf");
                if (isDebugModeEnable == "Y")
                {
                    MessageBox.Show("DotNet Pdf Debug : " + isDebugModeEnable);
                }
            }
            catch (Exception msg)
            {
                MessageBox.Show("Exception GetDebugStatus: " + msg.Message);
            }
        }

        static int  ImgWidth = 595, ImgHeight =842; static int Flag = 0; static string tempPath = System.IO.Path.GetTempPath();
      public  static string PdfWithImage(string directory1,string Img1,string Img2,string Img3,string Img4,string Img5,string Img6,
           string Img7,string Img8)
        {
            GetDebugStatus();

            string tempPath = System.IO.Path.GetTempPath();
            if (isDebugModeEnable == "Y") {
                MessageBox.Show("tempPath folder path: " + tempPath);
            }

            PdfDocument pdftemp = new PdfDocument();
            pdftemp.Pages.Add();

            pdftemp.SaveToFile(tempPath + "\\" + "temp.pdf", FileFormat.PDF);
            pdftemp.Close();
           
            string[] str = { Img1, Img2, Img3, Img4, Img5, Img6, Img7, Img8 };
            PdfDocument pdf = new PdfDocument();
            pdf.LoadFromFile(tempPath + "\\" + "temp.pdf");

          foreach (string i in str)
            {

                if (i != "")
                {

                    if(Flag!=0){ pdf.Pages.Add(); }
                    try
                    {
                        WmfToPng(i);
                    
                        System.Drawing.Image image1 = System.Drawing.Image.FromFile(i+".jpg");
                
                        pdf.Pages[Flag].BackgroudOpacity = 1f;

                        pdf.Pages[Flag].BackgroundImage =image1;

                    }
                    catch(Exception msg) {
                        string ex = msg.ToString();
                        MessageBox.Show("Exception :" + ex);

                    }
                    Flag++;
                
                }
                 

           }
            pdf.SaveToFile(directory1, FileFormat.PDF);
            pdf.Close();         
            Flag = 0;
            return "Sucssesful";

        }

        
        static void WmfToPng1(string Img)
        {
            try
            {
                using (Metafile img = new Metafile(Img))
                {
                    var metafileHeader = img.GetMetafileHeader();
                    float renderingScale = (float)metafileHeader.DpiX / 72f;
                    using (var bmp = new System.Drawing.Bitmap((int)(renderingScale * img.Width / (metafileHeader.DpiX) * 80),(int)(renderingScale * img.Height / (metafileHeader.DpiY) * 80)))
                    {
                        try
                        {
                            using (var g = System.Drawing.Graphics.FromImage(bmp))
                            {
                                g.Clear(System.Drawing.Color.White);
                                g.ScaleTransform(renderingScale, renderingScale);
                                g.DrawImage(img, 0, 0);
                            }
                            bmp.Save(Img + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                            bmp.Dispose();
                        }
                        catch(Exception msg) {
                            string ex = msg.ToString();
                            MessageBox.Show("image save Exception :" + ex);
                           
                        }                        
                    }
                }
            }
            catch (Exception msg)
            {
                MessageBox.Show("File Path Exception File Not Found Or Wrong File Path....");
            }

        }
        static void WmfToPng(string Img)
        {
            var img = System.Drawing.Image.FromFile(Img, true);
            
            var bmp = new Bitmap(img);
            var g = Graphics.FromImage(bmp);
            g.Clear(System.Drawing.Color.White);
            g.DrawImage(img, 0,0, img.Width, img.Height);

            bmp.Save(Img + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
        }
        static ImageCodecInfo GetEncoder(ImageFormat format)
        {

            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();

            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }
    }
}

namespace DorteNex
{
    public static class SerialCommunication
    {
        private static SerialPort serialPort;
        private static byte _terminator = 0x04;
       public static string isDebugModeEnable = "";
        static void GetDebugStatus()
        {
            try
            {
                var iniFile = new Ini("acmesettings.ini");
                iniFile.Load();
                isDebugModeEnable = iniFile.GetValue("debug", "weighing");
                if (isDebugModeEnable == "Y")
                {
                    System.Windows.Forms.MessageBox.Show("weighing scale Debug : "  + isDebugModeEnable);
                }

            }
            catch (Exception msg)
            {
                System.Windows.Forms.MessageBox.Show("Exception GetDebugStatus: " + msg.Message);
            }
        }
        public static string ReadValueFromPort2(string portName, int buadRate, string paritybit, int dataBit,string stopBit,int debugFlag)
        {
            GetDebugStatus();
            string webResponse = "";
            try
            {
                serialPort = new SerialPort();
                if (isDebugModeEnable == "Y")
                {
                    System.Windows.Forms.MessageBox.Show("1.000:...\n Port name : "+ portName.Trim()+"\nBaudRate : "+buadRate+"\nDataBit : "+dataBit+"\nparity : "+ paritybit);
                }
                serialPort.PortName = portName;
                serialPort.BaudRate = buadRate;
                serialPort.DataBits = dataBit;
                StopBits stopBit1 =(StopBits) Enum.Parse(typeof(StopBits), stopBit, true);
                serialPort.StopBits = stopBit1;
                Parity paity1 = (Parity)Enum.Parse(typeof(Parity), paritybit, true);
                serialPort.Parity = paity1;
                if (isDebugModeEnable == "Y")
                {
                    System.Windows.Forms.MessageBox.Show("2.000:...Port Open : " +portName.Trim());
                }
                serialPort.Open();

                serialPort.DiscardInBuffer();
            
                if (isDebugModeEnable == "Y")
                {
                    System.Windows.Forms.MessageBox.Show("3.000:...[Clear BUffer]");
                }
                if (isDebugModeEnable == "R")
                {
                    serialPort.ReadTimeout = 10000;
                    if (isDebugModeEnable == "Y")
                    {
                        System.Windows.Forms.MessageBox.Show("4.000:...[Read Line Data]");
                    }
                    webResponse = serialPort.ReadLine();
                }
                else
                {
                    System.Threading.Thread.Sleep(200);
                    webResponse = serialPort.ReadExisting();
                }

                serialPort.DiscardInBuffer();
                Thread.Sleep(200);
                serialPort.Close();
                if (isDebugModeEnable == "Y")
                {
                    System.Windows.Forms.MessageBox.Show("5.000:...close Port Return str:" + webResponse);
                }
                return webResponse;
            }
            catch (Exception msg)
            {
                serialPort.Close();
                System.Windows.Forms.MessageBox.Show("Exception : " + msg.Message);
            }
            return "Error";
        }
    }
}

namespace DorteNex
{
    public class SMS
    {
        public string url;
        static void AllowAllSecurityPrototols()
        {
            int i, count;
            Array values = Enum.GetValues(typeof(SecurityProtocolType));

            SecurityProtocolType all = (SecurityProtocolType)0;

            count = values.Length;
            for (i = 0; i < count; i++)
            {
                SecurityProtocolType protocol = (SecurityProtocolType)values.GetValue(i);
                if (protocol != SecurityProtocolType.Ssl3)
                {
                    all |= protocol;
                }
            }

            ServicePointManager.SecurityProtocol = all;
        }
        public static string CallDotNet(string message)
        {
            System.Windows.Forms.MessageBox.Show(
                String.Format("Message Box in .NET showing {0} from Clarion.", message));

            return "This text returned from .NET";
        }

        private static string isDebugModeEnable = "";
      
        public static string SendSMSApi(string TxtUrl)
        {
            var iniFile = new Ini("acmesettings.ini");
            iniFile.Load();
            isDebugModeEnable = iniFile.GetValue("debug", "sms");
            string msg;
            var log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
            if (isDebugModeEnable == "Y")
            {
                log.Info("SendSMSApi : ************************************************");

                log.Info("URL: " + (TxtUrl ?? "").Split('?')[0]);
            }
            try
            {
                AllowAllSecurityPrototols();

                WebResponse response = WebRequest.Create(TxtUrl).GetResponse();
                Stream dataStream = response.GetResponseStream();
                Encoding encoding = Encoding.GetEncoding("utf-8");
                StreamReader reader = new StreamReader(dataStream, encoding);
                msg = reader.ReadToEnd();
                Console.WriteLine(msg);
                reader.Close();
                dataStream.Close();
                if (response != null)
                    response.Close();
            }
            catch (Exception ex)
           {
                msg = ex.Message.ToString();
            }
            return msg;

          
        }
    }
}

// WebCamClass stands twice; 013_DorteNex/src/DorteNex/WebCamClass.cs is the copy that is built.
#if WEBCAMCLASS_006
namespace DorteNex
{
  public  class WebCamClass
    {
        public class GlobalData2
        {
            public static string ImgPre { get; set; }
            public static string path { get; set; }
        }
        public static void ImageScan(string NameStr, string Path)
        {

            if (NameStr.Length > 0)
            {
                try
                {
                    GlobalData2.ImgPre = NameStr;
                    GlobalData2.path = Path;
                }
                catch (Exception msg)
                {
                    System.Windows.Forms.MessageBox.Show("Reading Args :" + msg.ToString());

                }

            }
            else
            {
                GlobalData2.ImgPre = "Test_";
                GlobalData2.path = "C:/AcmeTmpFiles"; 

            }
            System.Windows.Forms.Application.Run(new WebCamWindow());
        }
    }
}
#endif
