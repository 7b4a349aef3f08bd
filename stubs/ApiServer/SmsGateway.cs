// Stand-in for the HTTP SMS gateway (GET /SMSApi/send?userid=&password=&mobile=&msg=&senderid=...)
// that 019 SolveNix, 010 notificationDll's SMS fall-back and DorteNex's SendSMSApi call.
// Keeps each message it accepts; a request without userid or mobile is refused.
using System.Collections.Generic;
using System.Net;

namespace ApiServer
{
    public class SmsGateway : IApiHandler
    {
        public readonly List<KeyValuePair<string, string>> Sent = new List<KeyValuePair<string, string>>();

        public bool Handle(HttpListenerContext context, string body)
        {
            if (!context.Request.Url.AbsolutePath.ToLowerInvariant().EndsWith("/smsapi/send"))
                return false;
            var query = context.Request.QueryString;
            string mobile = query["mobile"], message = query["msg"];
            if (string.IsNullOrEmpty(query["userid"]) || string.IsNullOrEmpty(mobile))
            {
                Server.Reply(context, "Error: userid and mobile are required", 400, "text/plain");
                return true;
            }
            int id;
            lock (Sent)
            {
                Sent.Add(new KeyValuePair<string, string>(mobile, message));
                id = Sent.Count;
            }
            Server.Reply(context, "Success: message " + id + " sent to " + mobile, 200, "text/plain");
            return true;
        }
    }
}
