// Stand-in for the two log services that 017 NorriVio's COM classes post to (text/plain bodies):
// AcmeAPILog -> /acme-infinity-galledor/StoreAcmeGalledorLog/1 and ExportJsonString (its JSON string)
// -> /acme-email-web/StoreAcmeLog/1. Each entry is kept in memory; the reply is the error flag the
// caller keeps: "0" when stored, else "1 " and the reason (an empty entry, or one for StoreAcmeLog that
// is not JSON).
using System;
using System.Collections.Generic;
using System.Net;
using System.Web.Script.Serialization;

namespace ApiServer
{
    public class AcmeLogApi : IApiHandler
    {
        /// <summary>Each stored entry: the log's path and the text.</summary>
        public readonly List<KeyValuePair<string, string>> Entries = new List<KeyValuePair<string, string>>();
        const string GalledorLog = "/acme-infinity-galledor/StoreAcmeGalledorLog/1", JsonLog = "/acme-email-web/StoreAcmeLog/1";

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            if (context.Request.HttpMethod != "POST" || (path != GalledorLog && path != JsonLog))
                return false;
            string error = null;
            if (string.IsNullOrWhiteSpace(body))
                error = "empty log entry";
            else if (path == JsonLog)
            {
                try { new JavaScriptSerializer().DeserializeObject(body); }
                catch (Exception ex) { error = "not a JSON string: " + ex.Message; }
            }
            if (error == null)
                lock (Entries)
                    Entries.Add(new KeyValuePair<string, string>(path, body));
            Server.Reply(context, error == null ? "0" : "1 " + error, 200, "text/plain");
            return true;
        }
    }
}
