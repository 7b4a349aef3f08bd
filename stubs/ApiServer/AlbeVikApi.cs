// Stand-in for the AlbeVik dashboard web API that DorteNex's AlbeVikCallApi posts JSON to
// (<AlbeVikUrl>c1/GetToken, c1/AddTenant, c2/AddBranch ... bhishi/updateDeviceInfo, c9/changeOfDevice).
// Replies carry errorMsg (the status: "200", "401", "404", ...) and errorCode (its text), the shape
// the callers read. c1/GetToken takes {userName, password} (account admin / admin123, and every user
// added by c2/AddUser) and hands out an authToken; every other call needs a valid authToken and a
// tenantId in its body. Tenants, branches, users, rates, summaries, requests, passing data and
// devices are kept in memory. c3/LabelInfoData takes what uploadLabelInfoData is pointed at;
// c8/addUploadDownloadRequest is the dashboard's side that queues a request for
// c8/postUploadDownloadData to hand out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;

namespace ApiServer
{
    public class AlbeVikApi : IApiHandler
    {
        const string Prefix = "/InfinityAlbeVikrmationModule/";
        static readonly string[] RateNames = { "goldRate", "silverRate", "silverSecondRate", "silverThirdRate", "silverFourthRate",
            "platinumRate", "platinumSecondRate", "smithGoldRate", "smithSilverRate" };
        static readonly string[] Summaries = { "c6/GetStockSummary", "c6/GetSaleSummary", "c6/GetRDPurchaseSummary", "c6/GetURDPurchaseSummary",
            "c6/GetCreditSale", "c6/GetPaymentSummary", "c6/GetAdvRecAgainstOrder", "c6/GetOrderStatus", "c6/GetItemWiseStock",
            "c7/GetLocationDetails", "c9/postPartyData", "c3/LabelInfoData" };

        public readonly Dictionary<string, string> Passwords = new Dictionary<string, string> { { "admin", "admin123" } };
        public readonly Dictionary<string, DateTime> Tokens = new Dictionary<string, DateTime>();
        public readonly Dictionary<string, string> Tenants = new Dictionary<string, string>();
        public readonly HashSet<string> Branches = new HashSet<string>();
        public readonly Dictionary<string, List<string>> Menus = new Dictionary<string, List<string>>();
        public readonly Dictionary<string, Dictionary<string, object>> Rates = new Dictionary<string, Dictionary<string, object>>();
        public readonly List<KeyValuePair<string, Dictionary<string, object>>> Posted = new List<KeyValuePair<string, Dictionary<string, object>>>();
        public readonly List<Dictionary<string, object>> Requests = new List<Dictionary<string, object>>();
        public readonly Dictionary<string, Dictionary<string, object>> Passing = new Dictionary<string, Dictionary<string, object>>();
        public readonly Dictionary<string, Dictionary<string, object>> Devices = new Dictionary<string, Dictionary<string, object>>();
        int nextId;
        readonly JavaScriptSerializer json = new JavaScriptSerializer();

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            int at = path.IndexOf(Prefix, StringComparison.Ordinal);
            if (at < 0 || context.Request.HttpMethod != "POST")
                return false;
            Dictionary<string, object> f;
            try { f = json.DeserializeObject(body) as Dictionary<string, object>; }
            catch (Exception) { f = null; }
            Dictionary<string, object> reply;
            lock (Tenants)
                try { reply = f == null ? Status("400", "Request is not a JSON object") : Answer(path.Substring(at + Prefix.Length), f); }
                catch (FormatException) { reply = Status("400", "A number is missing or wrong"); }
            Server.Reply(context, json.Serialize(reply));
            return true;
        }

        static Dictionary<string, object> Status(string code, string text) => new Dictionary<string, object> { { "errorMsg", code }, { "errorCode", text } };

        static string Text(Dictionary<string, object> f, string name) => f.TryGetValue(name, out object v) && v != null ? Convert.ToString(v) : "";

        Dictionary<string, object> Answer(string action, Dictionary<string, object> f)
        {
            if (action == "c1/GetToken")
            {
                if (!Passwords.TryGetValue(Text(f, "userName"), out string password) || password != Text(f, "password"))
                    return Status("401", "Invalid user name or password");
                string token = Guid.NewGuid().ToString("N");
                Tokens[token] = DateTime.Now.AddDays(1);
                return new Dictionary<string, object> { { "authToken", token }, { "tokenExpiry", Tokens[token].ToString("yyyy-MM-dd HH:mm:ss") } };
            }
            if (!Tokens.TryGetValue(Text(f, "authToken"), out DateTime expiry) || expiry < DateTime.Now)
                return Status("401", "Invalid or expired token");
            string tenant = Text(f, "tenantId");
            if (tenant == "")
                return Status("400", "tenantId is required");
            if (action == "c1/AddTenant")
            {
                if (Tenants.ContainsKey(tenant))
                    return Status("409", "Tenant " + tenant + " exists");
                Tenants[tenant] = Text(f, "tenantName");
                return Status("200", "Tenant " + tenant + " added");
            }
            if (!Tenants.ContainsKey(tenant))
                return Status("404", "Unknown tenant " + tenant);
            string user = Text(f, "userName");
            switch (action)
            {
                case "c2/AddBranch":
                    return Branches.Add(tenant + "/" + Text(f, "branchId")) ? Status("200", "Branch " + Text(f, "branchId") + " added") : Status("409", "Branch exists");
                case "c2/AddUser":
                    if (user == "" || Text(f, "password") == "")
                        return Status("400", "userName and password are required");
                    if (Passwords.ContainsKey(user))
                        return Status("409", "User " + user + " exists");
                    Passwords[user] = Text(f, "password");
                    Menus[user] = new List<string>();
                    return Status("200", "User " + user + " added");
                case "c2/AllocateMenu":
                    if (!Menus.ContainsKey(user))
                        return Status("404", "Unknown user " + user);
                    Menus[user] = ((f.TryGetValue("menus", out object m) ? m as object[] : null) ?? new object[0]).Select(Convert.ToString).ToList();
                    return Status("200", Menus[user].Count + " menus allocated to " + user);
                case "c1/RateData":
                    var rates = RateNames.Where(f.ContainsKey).ToDictionary(n => n, n => (object)Text(f, n));
                    if (rates.Count == 0)
                        return Status("400", "No rates given");
                    rates["tenantId"] = tenant;
                    rates["rateUpatedByUserId"] = Text(f, "userId");
                    rates["timestampLastUpdated"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    rates["requestId"] = (++nextId).ToString();
                    Rates[tenant] = rates;
                    return Status("200", rates.Count - 4 + " rates saved");
                case "c4/DownRateData":
                    if (!Rates.TryGetValue(tenant, out var saved))
                        return Status("404", "No rates for " + tenant);
                    var reply = new Dictionary<string, object>(saved);
                    reply["errorMsg"] = "200";
                    reply["errorCode"] = "Rates of " + tenant;
                    return reply;
                case "kj/testapi":
                    return Status("200", f.Count + " members received");
                case "c8/addUploadDownloadRequest":
                    var request = new Dictionary<string, object> { { "userId", int.Parse(Text(f, "userId")) }, { "requestType", int.Parse(Text(f, "requestType")) },
                        { "requestId", ++nextId }, { "date", DateTime.Now.ToString("dd/MM/yyyy") }, { "time", DateTime.Now.ToString("HH:mm:ss") }, { "tenantId", tenant }, { "status", "" } };
                    for (int i = 1; i <= 10; i++)
                        request["reqparam" + i] = Text(f, "reqparam" + i);
                    Requests.Add(request);
                    return Status("200", nextId.ToString());
                case "c8/postUploadDownloadData":
                    var pending = Requests.FirstOrDefault(r => (string)r["tenantId"] == tenant && (string)r["status"] == "");
                    if (pending == null)
                        return new Dictionary<string, object> { { "errorMsg", "404" }, { "error", Status("404", "No pending request") } };
                    return new Dictionary<string, object> { { "errorMsg", "200" }, { "downloadData", pending } };
                case "c9/updateRequestStatus":
                    var done = Requests.FirstOrDefault(r => (string)r["tenantId"] == tenant && r["requestId"].ToString() == Text(f, "requestId"));
                    if (done == null)
                        return Status("404", "Unknown request " + Text(f, "requestId"));
                    done["status"] = Text(f, "status") == "" ? "done" : Text(f, "status");
                    return Status("200", "Request " + done["requestId"] + " " + done["status"]);
                case "c9/postPassingData":
                    Passing[tenant + "/" + Text(f, "ownCode")] = new Dictionary<string, object> { { "errorMsg", "200" }, { "ownCode", int.Parse(Text(f, "ownCode")) },
                        { "passedBy", int.Parse(Text(f, "passedBy")) }, { "passingType", int.Parse(Text(f, "passingType")) }, { "passsedDate", DateTime.Now.ToString("dd/MM/yyyy") } };
                    return Status("200", "Passing of " + Text(f, "ownCode") + " saved");
                case "c9/downloadPassingData":
                    return Passing.TryGetValue(tenant + "/" + Text(f, "ownCode"), out var passing) ? passing : Status("404", "No passing for " + Text(f, "ownCode"));
                case "bhishi/postDeviceInfo":
                    string device = Text(f, "deviceId");
                    if (device == "" || Devices.ContainsKey(device))
                        return Status(device == "" ? "400" : "409", device == "" ? "deviceId is required" : "Device " + device + " exists");
                    Devices[device] = f;
                    return Status("200", "Device " + device + " registered");
                case "bhishi/updateDeviceInfo":
                case "c9/changeOfDevice":
                    if (!Devices.TryGetValue(Text(f, "deviceId"), out var known) || Text(known, "tenantId") != tenant)
                        return Status("404", "Unknown device " + Text(f, "deviceId"));
                    Devices.Remove(Text(f, "deviceId"));
                    string newId = action == "c9/changeOfDevice" ? Text(f, "newDeviceId") : Text(f, "deviceId");
                    if (newId == "")
                        return Status("400", "newDeviceId is required");
                    foreach (var pair in f)
                        known[pair.Key] = pair.Value;
                    known["deviceId"] = newId;
                    Devices[newId] = known;
                    return Status("200", "Device " + newId + (action == "c9/changeOfDevice" ? " replaces " + Text(f, "deviceId") : " updated"));
            }
            if (!Summaries.Contains(action))
                return Status("404", "Unknown call " + action);
            Posted.Add(new KeyValuePair<string, Dictionary<string, object>>(action, f));
            object data = f.TryGetValue("data", out object d) ? d : null;
            return Status("200", (data is object[] list ? list.Length : 1) + " records of " + action.Substring(3) + " saved");
        }
    }
}
