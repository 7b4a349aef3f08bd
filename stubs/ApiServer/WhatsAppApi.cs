// Stand-in for the WhatsApp messaging gateway that AlbeVikCallApi.SendWhatsApp calls with a GET URL
// carrying everything in its query: /whatsapp/api/send?apikey=&mobile=&message=. A wrong apikey gets
// 401, a number that is not 10-15 digits or an empty message 400; an accepted message is kept and
// answered with its id as JSON.
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace ApiServer
{
    public class WhatsAppApi : IApiHandler
    {
        public string ApiKey = "wakey1";
        public readonly List<KeyValuePair<string, string>> Sent = new List<KeyValuePair<string, string>>();

        public bool Handle(HttpListenerContext context, string body)
        {
            if (!context.Request.Url.AbsolutePath.EndsWith("/whatsapp/api/send"))
                return false;
            var query = context.Request.QueryString;
            string mobile = query["mobile"] ?? "", message = query["message"];
            if (query["apikey"] != ApiKey)
                Server.Reply(context, "{\"status\":\"error\",\"message\":\"Invalid API key\"}", 401);
            else if (mobile.Length < 10 || mobile.Length > 15 || !mobile.All(char.IsDigit) || string.IsNullOrEmpty(message))
                Server.Reply(context, "{\"status\":\"error\",\"message\":\"mobile (10-15 digits) and message are required\"}", 400);
            else
            {
                int id;
                lock (Sent)
                {
                    Sent.Add(new KeyValuePair<string, string>(mobile, message));
                    id = Sent.Count;
                }
                Server.Reply(context, "{\"status\":\"success\",\"messageId\":" + id + ",\"mobile\":\"" + mobile + "\"}");
            }
            return true;
        }
    }
}
