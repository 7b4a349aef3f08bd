// Stand-in for the messaging web API that 010 notificationDll's ClsNotificationApp calls at
// http://<API_DominName>/api/<call>?token=...: sendText, sendFiles and sendFileWithCaption (GET with a link,
// or a multipart POST with the file), sendLocation, sendContact, checkBal, inboxReport, inboxReportOffset,
// campaignStatus, campaignReport, groups, contacts, qrCodeLink. Answers JSON with "status":"success"
// ("active" for checkBal) as the caller looks for. Keeps every send (id, phone, kind, text, link or file,
// status) and the account's credits in memory; Inbox and Groups hold what the account received and made.
// One account (token "token1", 100 credits) is there from the start; another token is refused with 401.
// A phone that is not 10 to 15 digits is refused with 400 Bad Request (the number is not on the service);
// a send without credits answers "status":"error".
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace ApiServer
{
    public class MessagingApi : IApiHandler
    {
        public class Message { public int Id; public string Phone, Kind, Text, Link, File, Status; public DateTime Date = DateTime.Now; public bool Viewed; }
        public class Group { public int Id; public string Name; public List<string> Phones = new List<string>(); }

        public string Token = "token1";
        public int Credits = 100;
        public readonly List<Message> Sent = new List<Message>();
        public readonly List<Message> Inbox = new List<Message>();
        public readonly List<Group> Groups = new List<Group>();
        static readonly string[] Sends = { "sendText", "sendFiles", "sendFileWithCaption", "sendLocation", "sendContact" };
        static readonly string[] Reads = { "checkBal", "inboxReport", "inboxReportOffset", "campaignStatus", "campaignReport", "groups", "contacts", "qrCodeLink" };

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            string call = path.StartsWith("/api/") ? path.Substring(5) : "";
            if (!Sends.Contains(call) && !Reads.Contains(call))
                return false;
            NameValueCollection q = context.Request.QueryString;
            lock (Sent)
            {
                if (q["token"] != Token)
                    Server.Reply(context, Json("status", "error", "message", "Invalid token"), 401);
                else if (Sends.Contains(call))
                    Send(context, call, q, body);
                else
                    Server.Reply(context, Read(context, call, q));
            }
            return true;
        }

        void Send(HttpListenerContext context, string call, NameValueCollection q, string body)
        {
            var message = new Message { Id = Sent.Count + 1, Phone = q["phone"], Kind = call, Text = q["message"], Link = q["link"], Status = "error" };
            string file = null, error = null;
            if (context.Request.HttpMethod == "POST")
            {
                Match part = Regex.Match(body, "filename=\"([^\"]*)\"[^\\r]*\\r\\n(?:[^\\r]+\\r\\n)*\\r\\n(.*?)\\r\\n--", RegexOptions.Singleline);
                if (part.Success)
                    message.File = System.IO.Path.GetFileName(part.Groups[1].Value);
                file = part.Success ? part.Groups[2].Value : null;
            }
            if (call == "sendText" && string.IsNullOrEmpty(message.Text))
                error = "message is required";
            else if ((call == "sendFiles" || call == "sendFileWithCaption") && string.IsNullOrEmpty(message.Link) && file == null)
                error = "link or file is required";
            else if (call == "sendLocation" && !(double.TryParse(q["degreesLatitude"], out double lat) && Math.Abs(lat) <= 90
                && double.TryParse(q["degreesLongitude"], out double lon) && Math.Abs(lon) <= 180))
                error = "invalid location";
            else if (call == "sendContact" && (string.IsNullOrEmpty(q["contactName"]) || string.IsNullOrEmpty(q["contactPhone"])))
                error = "contactName and contactPhone are required";
            else if (Credits <= 0)
                error = "Insufficient balance";
            if (call == "sendLocation")
                message.Text = q["name"] + " (" + q["degreesLatitude"] + "," + q["degreesLongitude"] + ")";
            if (call == "sendContact")
                message.Text = q["contactName"] + " " + q["contactPhone"];
            Sent.Add(message);
            if (!Regex.IsMatch(message.Phone ?? "", "^[0-9]{10,15}$"))
            {
                Server.Reply(context, Json("status", "error", "message", (message.Phone ?? "") + " is not on the service"), 400);
                return;
            }
            if (error != null)
            {
                Server.Reply(context, Json("status", "error", "message", error, "msg_id", message.Id));
                return;
            }
            message.Status = "success";
            Credits--;
            var reply = new Dictionary<string, object> { { "status", "success" }, { "msg_id", message.Id }, { "phone", message.Phone } };
            if (message.File != null)
                reply["file"] = message.File + " (" + file.Length + " bytes)";
            if (message.Link != null)
                reply["link"] = message.Link;
            Server.Reply(context, new JavaScriptSerializer().Serialize(reply));
        }

        string Read(HttpListenerContext context, string call, NameValueCollection q)
        {
            switch (call)
            {
                case "checkBal":
                    return Json("status", Credits > 0 ? "active" : "inactive", "balance", Credits);
                case "campaignStatus":
                    Message sent = Sent.FirstOrDefault(m => m.Id.ToString() == q["msg_id"]);
                    return sent == null ? Json("status", "error", "message", "No message " + q["msg_id"])
                        : Json("status", "success", "msg_id", sent.Id, "phone", sent.Phone, "msg_status", sent.Status);
                case "campaignReport":
                    // Every send through this API is a quick (one number) campaign.
                    IEnumerable<Message> report = Sent.Where(m => (q["campaign_type"] == "quick" || q["campaign_type"] == "all")
                        && (q["status"] == "all" || q["status"] == m.Status) && InDates(m, q["start_date"], q["end_date"]));
                    return List(Limit(report, q["limit"]).Select(m => Row(m)));
                case "inboxReport":
                case "inboxReportOffset":
                    int.TryParse(q["offset"], out int offset);
                    IEnumerable<Message> inbox = Inbox.Where(m => m.Id > offset && InDates(m, q["start_date"], q["end_date"])
                        && (q["is_viewed"] == null || m.Viewed == (q["is_viewed"] == "1")));
                    List<Message> read = Limit(inbox, q["limit"]).ToList();
                    read.ForEach(m => m.Viewed = true);
                    return List(read.Select(m => Row(m)));
                case "groups":
                    return List(Groups.Select(g => new Dictionary<string, object> { { "group_id", g.Id }, { "name", g.Name }, { "members", g.Phones.Count } }));
                case "contacts":
                    return List(Sent.Where(m => m.Status == "success").GroupBy(m => m.Phone)
                        .Select(g => new Dictionary<string, object> { { "phone", g.Key }, { "messages", g.Count() } }));
                default:
                    return Json("status", "success", "qrCodeLink", "http://" + context.Request.Url.Authority + "/qr/" + Math.Abs(Token.GetHashCode()) + ".png");
            }
        }

        static bool InDates(Message m, string start, string end) =>
            (!DateTime.TryParse(start, out DateTime from) || m.Date.Date >= from.Date) && (!DateTime.TryParse(end, out DateTime to) || m.Date.Date <= to.Date);

        static IEnumerable<Message> Limit(IEnumerable<Message> messages, string limit) =>
            int.TryParse(limit, out int n) && n > 0 ? messages.Take(n) : messages;

        static Dictionary<string, object> Row(Message m) => new Dictionary<string, object>
            { { "msg_id", m.Id }, { "phone", m.Phone }, { "type", m.Kind }, { "message", m.Text ?? m.Link ?? m.File }, { "status", m.Status }, { "date", m.Date.ToString("yyyy-MM-dd HH:mm:ss") } };

        static string List(IEnumerable<Dictionary<string, object>> rows) =>
            new JavaScriptSerializer().Serialize(new Dictionary<string, object> { { "status", "success" }, { "data", rows.ToList() } });

        static string Json(params object[] pairs)
        {
            var values = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
                values[(string)pairs[i]] = pairs[i + 1];
            return new JavaScriptSerializer().Serialize(values);
        }
    }
}
