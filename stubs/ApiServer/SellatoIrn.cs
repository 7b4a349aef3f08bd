// Stand-in for the Sellato e-invoice GSP that DorteNex's SellatoIRNApi calls, under /sellato/einv/:
// auth, gstin, generate, cancel, irnbydocdetails (POST, headers Authorization and X-key). The login
// sends the GSTIN with the user name and password shifted as the GSP asks (letters by 5, digits by 4);
// the GSP hands back the app key and the session key encrypted with it; payloads travel AES-encrypted
// with the session key, as the e-invoice protocol does (GstSystem in EInvoiceIrp.cs: shared taxpayer
// master; invoices, IRNs and signatures of its own). Authorization "Bearer acme-gsp", X-key acme-xkey,
// user acme_api / Acme@123 for GSTIN 27AAACA1234A1ZK. Replies {Status/status 1, Data} or {status 0, ErrorDetails}.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

namespace ApiServer
{
    public class SellatoIrn : GspIrn { }

    /// <summary>An e-invoice GSP's calls (SellatoIrn and InsightIrn differ in their address and keys).</summary>
    public abstract class GspIrn : IApiHandler
    {
        public readonly GstSystem Gst = new GstSystem();
        public string Authorization = "Bearer acme-gsp", XKey = "acme-xkey", User = "acme_api", Password = "Acme@123", Gstin = "27AAACA1234A1ZK";
        protected virtual string Prefix => "/sellato/einv/";

        /// <summary>Undoes the GSP's shift of the user name and password.</summary>
        static string Unshift(string text) => new string((text ?? "").Select(c =>
            c >= 'A' && c <= 'Z' ? (char)('A' + (c - 'A' + 21) % 26) : c >= 'a' && c <= 'z' ? (char)('a' + (c - 'a' + 21) % 26) : c >= '0' && c <= '9' ? (char)('0' + (c - '0' + 6) % 10) : c).ToArray());

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            if (!path.StartsWith(Prefix) || context.Request.HttpMethod != "POST") return false;
            string op = path.Substring(Prefix.Length);
            if (!new[] { "auth", "gstin", "generate", "cancel", "irnbydocdetails" }.Contains(op)) return false;
            object reply;
            try
            {
                if (context.Request.Headers["Authorization"] != Authorization || context.Request.Headers["X-key"] != XKey) throw new GstError("1004", "Invalid Authorization or X-key");
                var req = GstSystem.Parse(body);
                if (GstSystem.S(req, "gstin") != Gstin || Unshift(GstSystem.S(req, "userName")) != User) throw new GstError("1002", "Invalid GSTIN or user name");
                if (op == "auth")
                {
                    if (Unshift(GstSystem.S(req, "password")) != Password) throw new GstError("1002", "Invalid login credentials");
                    byte[] appKey = GstSystem.NewKey(), sek = GstSystem.NewKey();
                    var s = Gst.Open(User, Gstin, sek);
                    reply = new { Status = 1, Data = new { AppKey = Convert.ToBase64String(appKey), ClientId = "GSP" + Gstin, UserName = User, AuthToken = s.Token, Sek = Convert.ToBase64String(GstSystem.Aes(appKey, sek, true)), TokenExpiry = s.Expiry.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) } };
                }
                else
                {
                    var session = Gst.Check(GstSystem.S(req, "authToken"), User);
                    object result;
                    lock (Gst)
                    {
                        if (op == "gstin")
                            result = GstSystem.Details(GstSystem.Find(GstSystem.S(req, "gstinInfo")));
                        else if (op == "irnbydocdetails")
                            result = Gst.Invoices.LastOrDefault(i => i.Gstin == Gstin && i.DocTyp == GstSystem.S(req, "docType").ToUpperInvariant() && i.DocNo == GstSystem.S(req, "docNo"))?.Result
                                ?? throw new GstError("2283", "IRN details are not found for document " + GstSystem.S(req, "docNo"));
                        else
                        {
                            var data = GstSystem.Parse(GstSystem.Decrypt(session.Sek, GstSystem.S(req, "data")));
                            result = op == "generate" ? Gst.Generate(data, Gstin) : Gst.Cancel(data, Gstin);
                        }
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
    }
}
