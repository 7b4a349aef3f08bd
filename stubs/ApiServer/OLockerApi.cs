// Stand-in for the O Locker ornament registration API that 017 NorriVio's GalleDor calls: JSON bodies
// POSTed to <GalleDorBaseURL>/authenticate.aspx ({key, value} -> {result "OK", token}),
// /getOID.aspx ({token, ornament fields...} -> {result "0", OID}), /getImage.aspx (multipart: a "JSON"
// part {token, oid} and the image file) and /getPolicy.aspx ({token, oid} -> {policy, url}); a refusal
// is {result, message} with result first, as GalleDor tells them apart. One account (key YOUR_API_KEY,
// value YOUR_API_VALUE, as the menu sends them) is there from the start; tokens, ornaments, images and
// policies are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace ApiServer
{
    public class OLockerApi : IApiHandler
    {
        public class Ornament { public string Oid, Account, Id, Name, ImageFile, Policy; public int ImageLength; }

        public readonly Dictionary<string, string> Accounts = new Dictionary<string, string> { { "YOUR_API_KEY", "YOUR_API_VALUE" } };
        /// <summary>Token to the account key it was issued for.</summary>
        public readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
        public readonly List<Ornament> Ornaments = new List<Ornament>();
        static readonly string[] Paths = { "/authenticate.aspx", "/getOID.aspx", "/getImage.aspx", "/getPolicy.aspx" };

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            if (context.Request.HttpMethod != "POST" || !Paths.Contains(path))
                return false;
            string reply;
            lock (Ornaments)
                reply = Answer(path, context, body);
            Server.Reply(context, reply);
            return true;
        }

        string Answer(string path, HttpListenerContext context, string body)
        {
            IDictionary<string, object> request;
            Dictionary<string, string> image = null;
            if (path == "/getImage.aspx")
            {
                image = Parts(context.Request.ContentType, body);
                body = image.ContainsKey("JSON") ? image["JSON"] : "";
            }
            try { request = (IDictionary<string, object>)new JavaScriptSerializer().DeserializeObject(body); }
            catch (Exception) { request = null; }
            if (request == null)
                return Json("result", "ERROR", "message", "The request is not a JSON object");
            if (path == "/authenticate.aspx")
            {
                string key = Text(request, "key");
                if (!Accounts.TryGetValue(key, out string value) || value != Text(request, "value"))
                    return Json("result", "ERROR", "message", "Invalid API key or value");
                string token = Guid.NewGuid().ToString("N");
                Tokens[token] = key;
                return Json("result", "OK", "token", token);
            }
            if (!Tokens.TryGetValue(Text(request, "token"), out string account))
                return Json("result", "1", "message", "Invalid or expired token");
            if (path == "/getOID.aspx")
            {
                if (Text(request, "id") == "" || Text(request, "name") == "")
                    return Json("result", "2", "message", "Ornament id and name are required");
                var ornament = new Ornament { Oid = "OID" + (Ornaments.Count + 1).ToString("D6"), Account = account, Id = Text(request, "id"), Name = Text(request, "name") };
                Ornaments.Add(ornament);
                return Json("result", "0", "OID", ornament.Oid);
            }
            Ornament known = Ornaments.FirstOrDefault(o => o.Oid == Text(request, "oid") && o.Account == account);
            if (known == null)
                return Json("result", "3", "message", "Unknown OID '" + Text(request, "oid") + "'");
            if (path == "/getImage.aspx")
            {
                if (!image.ContainsKey("file:") || image["file:"].Length == 0)
                    return Json("result", "4", "message", "No image file in the request");
                known.ImageFile = image["filename"];
                known.ImageLength = image["file:"].Length;
                return Json("result", "0", "message", "Image " + known.ImageFile + " saved for " + known.Oid);
            }
            if (known.Policy == null)
                known.Policy = "OLP" + known.Oid.Substring(3);
            string url = "http://" + context.Request.Url.Authority + "/policies/" + known.Policy + ".pdf";
            return Json("policy", known.Policy, "url", url);
        }

        /// <summary>The named parts of a multipart body; the file part's content is under "file:" and its name under "filename".</summary>
        static Dictionary<string, string> Parts(string contentType, string body)
        {
            var parts = new Dictionary<string, string>();
            Match boundary = Regex.Match(contentType ?? "", "boundary=(.+)$");
            if (!boundary.Success)
                return parts;
            foreach (string part in body.Split(new[] { "--" + boundary.Groups[1].Value.Trim() }, StringSplitOptions.None))
            {
                int end = part.IndexOf("\r\n\r\n");
                if (end < 0)
                    continue;
                string head = part.Substring(0, end), content = part.Substring(end + 4);
                if (content.EndsWith("\r\n"))
                    content = content.Substring(0, content.Length - 2);
                Match file = Regex.Match(head, "filename=\"([^\"]*)\"");
                Match name = Regex.Match(head, "[^e]name=\"([^\"]*)\"");
                if (file.Success)
                {
                    parts["filename"] = file.Groups[1].Value;
                    parts["file:"] = content;
                }
                else if (name.Success)
                    parts[name.Groups[1].Value] = content;
            }
            return parts;
        }

        static string Text(IDictionary<string, object> request, string name) =>
            request.TryGetValue(name, out object value) && value != null ? value.ToString() : "";

        static string Json(params string[] pairs)
        {
            var row = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
                row[pairs[i]] = pairs[i + 1];
            return new JavaScriptSerializer().Serialize(row);
        }
    }
}
