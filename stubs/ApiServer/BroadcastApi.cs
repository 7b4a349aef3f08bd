// Stand-in for the CRM back end of DorteNex's BroadCastApi (<BroadcastEndPoint>/broadcast_messages and
// /autologin?, both POST JSON with "Authorization: Bearer <Token>"; a wrong token gets 401). A
// customer asks with {messagetarget, customercode, companycode, rolecode} and gets {message, status 0,
// Data: the active messages meant for everyone (MessageTarget 0), its customer code or its role};
// autologin hands that customer a one-time login URL. Messages are written by the CRM's side, POST
// <BroadcastEndPoint>/admin/broadcast_messages with a message's fields; all is kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;

namespace ApiServer
{
    public class BroadcastApi : IApiHandler
    {
        public string Token = "YOUR_API_TOKEN";
        public readonly List<Dictionary<string, object>> Messages = new List<Dictionary<string, object>>();
        public readonly Dictionary<string, int> Logins = new Dictionary<string, int>();
        readonly JavaScriptSerializer json = new JavaScriptSerializer();

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            bool admin = path.EndsWith("/api/admin/broadcast_messages");
            if (context.Request.HttpMethod != "POST" || !(admin || path.EndsWith("/api/broadcast_messages") || path.EndsWith("/api/autologin")))
                return false;
            if (context.Request.Headers["Authorization"] != "Bearer " + Token)
            {
                Server.Reply(context, json.Serialize(new { message = "Unauthenticated", status = 1 }), 401);
                return true;
            }
            Dictionary<string, object> f;
            try { f = json.DeserializeObject(body) as Dictionary<string, object>; }
            catch (Exception) { f = null; }
            if (f == null)
            {
                Server.Reply(context, json.Serialize(new { message = "Request is not a JSON object", status = 1 }));
                return true;
            }
            lock (Messages)
            {
                if (admin && (!f.ContainsKey("MessageTitle") || !DateTime.TryParse(f.ContainsKey("DateFrom") ? f["DateFrom"] as string : null, out DateTime from)
                    || !DateTime.TryParse(f.ContainsKey("ToDate") ? f["ToDate"] as string : null, out DateTime to)))
                    Server.Reply(context, json.Serialize(new { message = "MessageTitle, DateFrom and ToDate are required", status = 1 }));
                else if (admin)
                {
                    f["id"] = Messages.Count + 1;
                    Messages.Add(f);
                    Server.Reply(context, json.Serialize(new { message = "Message " + f["id"] + " saved", status = 0 }));
                }
                else if (path.EndsWith("/api/autologin"))
                {
                    int customer = Int(f, "customercode");
                    string token = Guid.NewGuid().ToString("N");
                    if (customer != 0)
                        Logins[token] = customer;
                    Server.Reply(context, json.Serialize(customer == 0 ? (object)new { message = "customercode is required", status = 1 }
                        : new { message = "success", status = 0, URL = "http://" + context.Request.Url.Authority + path.Replace("/autologin", "/login") + "?token=" + token }));
                }
                else
                {
                    DateTime now = DateTime.Now;
                    var data = Messages.Where(m => Int(m, "Active") == 1 && DateTime.Parse((string)m["DateFrom"]) <= now && now <= DateTime.Parse((string)m["ToDate"])
                        && (Int(m, "MessageTarget") == 0 || Int(m, "CustomerCode") == Int(f, "customercode") || Int(m, "RoleCode") == Int(f, "rolecode"))).ToList();
                    Server.Reply(context, json.Serialize(new { message = data.Count + " messages", status = 0, Data = data }));
                }
            }
            return true;
        }

        static int Int(Dictionary<string, object> f, string name) => f.TryGetValue(name, out object v) && v != null ? Convert.ToInt32(v) : 0;
    }
}
