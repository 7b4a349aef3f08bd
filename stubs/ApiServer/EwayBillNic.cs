// Stand-in for the e-way bill system (NIC's e-way bill API) that DorteNex's EwayBillApi calls; the same
// login protocol as the e-invoice system (EInvoiceIrp.cs: app key and password encrypted with this run's
// public key, payloads with the session key), its own key pair and sessions, the shared taxpayer master.
// Paths: GET /ewaybillapi/v1.03/publickey, POST /ewaybillapi/v1.03/auth, GET /ewaybillapi/v1.03/GetGSTINDetails/<gstin>,
// POST /ewaybillapi/v1.03/genewaybill ({"Data": e-way bill JSON}), POST /ewaybillapi/v1.03/canewb
// ({"Data": {"ewbNo","cancelRsnCode","cancelRmrk"}}). Replies {status, Data} or {status 0, ErrorDetails}
// as the client reads them. API user (the GSTIN's GST API login): client id ACMEDEMOCLIENT / acme-secret, user acme_api / Acme@123.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;

namespace ApiServer
{
    public class EwayBillNic : IApiHandler
    {
        public readonly GstSystem Gst = new GstSystem();
        public string ClientId = "ACMEDEMOCLIENT", ClientSecret = "acme-secret", User = "acme_api", Password = "Acme@123", Gstin = "27AAACA1234A1ZK";
        const string Prefix = "/ewaybillapi/v1.03/";

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            if (!path.StartsWith(Prefix)) return false;
            string op = path.Substring(Prefix.Length);
            var headers = context.Request.Headers;
            object reply;
            try
            {
                if (op == "publickey") { Server.Reply(context, Gst.PublicKey, 200, "text/plain"); return true; }
                if (headers["client_id"] != ClientId || headers["client_secret"] != ClientSecret) throw new GstError("108", "Invalid client id or client secret");
                if (op == "auth")
                    reply = Auth(GstSystem.G(GstSystem.Parse(body), "data"));
                else
                {
                    var session = Gst.Check(headers["AuthToken"], headers["user_name"]);
                    if (headers["Gstin"] != session.Gstin) throw new GstError("238", "The Gstin header is not the GSTIN of the user");
                    var data = context.Request.HttpMethod == "POST" ? GstSystem.Parse(GstSystem.Decrypt(session.Sek, GstSystem.S(GstSystem.Parse(body), "Data"))) : null;
                    object result;
                    lock (Gst)
                    {
                        if (op.StartsWith("GetGSTINDetails/"))
                        {
                            var t = GstSystem.Find(op.Substring(16));
                            result = new { gstin = t.Gstin, tradeName = t.TradeName, legalName = t.LegalName, address1 = t.Bno + " " + t.Bnm + " " + t.Flno, address2 = t.St + " " + t.Loc, stateCode = t.StateCode.ToString(), pinCode = t.Pin.ToString(), txpType = "REG", status = t.Status == "ACT" ? "ACT" : "CNL", blkStatus = "U" };
                        }
                        else if (op == "genewaybill")
                        {
                            var bill = Gst.GenerateEwayBill(data, session.Gstin);
                            result = new { ewayBillNo = bill.No, ewayBillDate = bill.Date.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture), validUpto = bill.ValidUpto.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture), alert = "" };
                        }
                        else if (op == "canewb")
                            result = new { ewayBillNo = Gst.CancelEwayBill(session.Gstin, GstSystem.S(data, "ewbNo")).No, cancelDate = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture) };
                        else return false;
                    }
                    reply = new { status = 1, Data = GstSystem.Encrypt(session.Sek, GstSystem.Json.Serialize(result)) };
                }
            }
            catch (GstError e)
            {
                reply = new { status = 0, ErrorDetails = new[] { new { ErrorCode = e.Code, ErrorMessage = e.Message } } };
            }
            Server.Reply(context, GstSystem.Json.Serialize(reply));
            return true;
        }

        object Auth(object data)
        {
            byte[] appKey;
            string password;
            try
            {
                appKey = Gst.Rsa.Decrypt(Convert.FromBase64String(GstSystem.S(data, "AppKey")), false);
                password = Encoding.UTF8.GetString(Gst.Rsa.Decrypt(Convert.FromBase64String(GstSystem.S(data, "Password")), false));
            }
            catch (Exception) { throw new GstError("105", "AppKey and Password must be encrypted with the public key"); }
            if (appKey.Length != 32 || GstSystem.S(data, "UserName") != User || password != Password) throw new GstError("106", "Invalid login credentials");
            byte[] sek = GstSystem.NewKey();
            var session = Gst.Open(User, Gstin, sek);
            return new { Status = 1, Data = new { ClientId, UserName = User, AuthToken = session.Token, Sek = Convert.ToBase64String(GstSystem.Aes(appKey, sek, true)), TokenExpiry = session.Expiry.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) } };
        }
    }
}
