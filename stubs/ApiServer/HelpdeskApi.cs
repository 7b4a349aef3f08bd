// Stand-in for the helpdesk web API of AlbeVikCallApi.albeVikPostReq / albeVikGetReq (<Helpdesk>
// createticketsoftware.php, ticketdetails.php?id=&email=, ticketlist.php?email=). A ticket is
// opened from a JSON body {name, email, subject, message} (errorMsg "200", errorCode its number);
// the desk adds a private note to it. Details of an unknown ticket, or for another email, are an
// empty ticket. Tickets are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;

namespace ApiServer
{
    public class HelpdeskApi : IApiHandler
    {
        public readonly List<Dictionary<string, object>> Tickets = new List<Dictionary<string, object>>();
        readonly JavaScriptSerializer json = new JavaScriptSerializer();

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            if (!path.Contains("/helpdesk/api/"))
                return false;
            var query = context.Request.QueryString;
            object reply;
            lock (Tickets)
            {
                if (path.EndsWith("/createticketsoftware.php") && context.Request.HttpMethod == "POST")
                    reply = Create(body);
                else if (path.EndsWith("/ticketdetails.php"))
                    reply = Tickets.FirstOrDefault(t => t["id"].Equals(query["id"]) && t["email"].Equals(query["email"])) ?? new Dictionary<string, object>();
                else if (path.EndsWith("/ticketlist.php"))
                    reply = Tickets.Where(t => t["email"].Equals(query["email"])).Select(t => t.Where(p => p.Key != "messages").ToDictionary(p => p.Key, p => p.Value)).ToList();
                else
                    return false;
            }
            Server.Reply(context, json.Serialize(reply));
            return true;
        }

        object Create(string body)
        {
            Dictionary<string, object> f;
            try { f = json.DeserializeObject(body) as Dictionary<string, object>; }
            catch (Exception) { f = null; }
            string[] names = { "name", "email", "subject", "message" };
            if (f == null || names.Any(n => !f.ContainsKey(n) || string.IsNullOrWhiteSpace(Convert.ToString(f[n]))))
                return new Dictionary<string, object> { { "errorMsg", "400" }, { "errorCode", "name, email, subject and message are required" } };
            string id = (Tickets.Count + 1).ToString(), now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Tickets.Add(new Dictionary<string, object> {
                { "id", id }, { "unregname", f["name"] }, { "email", f["email"] }, { "body", f["message"] }, { "opened", now },
                { "convert_to", "" }, { "status", "Open" }, { "log", new[] { new { date = now, status = "Open", comment = "Opened by the software" } } },
                { "messages", new[] {
                    new { handler = "", subject = Convert.ToString(f["subject"]), body = Convert.ToString(f["message"]), posted = now, isprivate = "0" },
                    new { handler = "desk", subject = "Note", body = "Ticket " + id + " waits for an agent", posted = now, isprivate = "1" } } } });
            return new Dictionary<string, object> { { "errorMsg", "200" }, { "errorCode", id }, { "status", "Open" } };
        }
    }
}
