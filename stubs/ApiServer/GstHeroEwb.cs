// Stand-in for the GSTHero connector that DorteNex's EwayBillGSTHero calls, under /gsthero/:
// POST .../oauth/token (form: grant_type=password, username, password, scope=ewbauth; Basic client
// credentials) gives the connector token; the other POSTs carry the header "action":
// ACCESSTOKEN ({"action","username","password"} of the GSTIN's e-way bill login; Bearer connector token)
// gives the e-way bill token; GENEWAYBILL (e-way bill JSON in NIC's layout) and CANEWB ({"ewbNo",
// "cancelRsnCode","cancelRmrk"}) need that token. Replies {status "1", data} or {status "0", error[...]};
// a refused login answers 401 {error, error_description}. Connector client acmehero / hero-secret, user
// acme_hero / Hero@123; e-way bill login acme_ewb / Ewb@123 for GSTIN 27AAACA1234A1ZK (shared master).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;

namespace ApiServer
{
    public class GstHeroEwb : IApiHandler
    {
        public readonly GstSystem Gst = new GstSystem();
        public string Client = "acmehero", ClientSecret = "hero-secret", User = "acme_hero", Password = "Hero@123", EwbUser = "acme_ewb", EwbPassword = "Ewb@123", Gstin = "27AAACA1234A1ZK";
        readonly Dictionary<string, DateTime> heroTokens = new Dictionary<string, DateTime>();

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            if (!path.StartsWith("/gsthero/") || context.Request.HttpMethod != "POST") return false;
            var h = context.Request.Headers;
            string bearer = (h["Authorization"] ?? "").Length > 7 ? h["Authorization"].Substring(7) : "";
            lock (Gst)
            {
                if (path.EndsWith("/oauth/token"))
                {
                    var f = Server.Form(body);
                    if (h["Authorization"] != "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(Client + ":" + ClientSecret)))
                        return Refuse(context, "invalid_client", "Bad client credentials");
                    if (f["grant_type"] != "password" || f["username"] != User || f["password"] != Password || f["scope"] != "ewbauth")
                        return Refuse(context, "invalid_grant", "Bad credentials");
                    string token = Guid.NewGuid().ToString("N");
                    heroTokens[token] = DateTime.Now.AddHours(1);
                    Server.Reply(context, GstSystem.Json.Serialize(new { access_token = token, token_type = "bearer", refresh_token = Guid.NewGuid().ToString("N"), expires_in = 3600, scope = "ewbauth" }));
                    return true;
                }
                if (h["action"] == "ACCESSTOKEN")
                {
                    if (!heroTokens.TryGetValue(bearer, out DateTime until) || until < DateTime.Now)
                        return Refuse(context, "invalid_token", "Connector token is missing or expired");
                    var login = GstSystem.Parse(body);
                    if (h["gstin"] != Gstin || GstSystem.S(login, "username") != EwbUser || GstSystem.S(login, "password") != EwbPassword)
                        return Refuse(context, "invalid_grant", "Invalid e-way bill username or password for GSTIN " + h["gstin"]);
                    var session = Gst.Open(EwbUser, Gstin, null);
                    Server.Reply(context, GstSystem.Json.Serialize(new { access_token = session.Token, token_type = "bearer", expires_in = 21600, scope = "ewb", availableApiHits = "1000" }));
                    return true;
                }
                object reply;
                try
                {
                    var session = Gst.Check(bearer, EwbUser);
                    if (h["gstin"] != session.Gstin) throw new GstError("238", "The gstin header is not the GSTIN of the token");
                    var data = GstSystem.Parse(body);
                    if (h["action"] == "GENEWAYBILL")
                    {
                        var bill = Gst.GenerateEwayBill(data, session.Gstin);
                        reply = new { status = "1", data = new { ewayBillNo = bill.No, ewayBillDate = bill.Date.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture), validUpto = bill.ValidUpto.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture), alert = "" } };
                    }
                    else if (h["action"] == "CANEWB")
                        reply = new { status = "1", data = new { ewayBillNo = Gst.CancelEwayBill(session.Gstin, GstSystem.S(data, "ewbNo")).No.ToString(), cancelDate = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture) } };
                    else return false;
                }
                catch (GstError e)
                {
                    if (e.Code == "1005") return Refuse(context, "invalid_token", "E-way bill token is missing or expired");
                    reply = new { status = "0", error = new[] { new { errorCodes = e.Code, errorMsg = e.Message } } };
                }
                Server.Reply(context, GstSystem.Json.Serialize(reply));
                return true;
            }
        }

        static bool Refuse(HttpListenerContext context, string error, string description)
        {
            Server.Reply(context, GstSystem.Json.Serialize(new { error, error_description = description }), 401);
            return true;
        }
    }
}
