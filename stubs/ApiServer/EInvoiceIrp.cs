// Stand-in for the GST e-invoice system (the IRP, NIC's sandbox) that DorteNex's IRNApi calls, and the
// GST system the other GST stand-ins share (GstSystem: taxpayer master, a key pair made for the run,
// sessions, invoices and e-way bills). Paths: GET /eivital/v1.04/publickey (the public key, base64 DER,
// that a run stores in APISettings.ApiKey4), POST /eivital/v1.04/auth, GET /eivital/v1.03/Master/gstin/<gstin>,
// POST /eicore/v1.03/Invoice, POST /eicore/v1.03/Invoice/Cancel, GET /eicore/v1.03/Invoice/irn/<irn>,
// POST /eiewb/v1.03/ewaybill. As the protocol does, the client sends its app key and password encrypted
// with the public key, gets the session key (SEK) encrypted with its app key, and every payload travels
// AES-encrypted with the SEK. API user: client id ACMEDEMOCLIENT / acme-secret, user acme_api / Acme@123.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace ApiServer
{
    public class GstError : Exception
    {
        public readonly string Code;
        public GstError(string code, string message) : base(message) { Code = code; }
    }

    public class GstSystem
    {
        public class Taxpayer { public string Gstin, LegalName, TradeName, Bnm, Bno, Flno, St, Loc, Status = "ACT"; public int StateCode, Pin; }
        public class Session { public string Token, User, Gstin; public byte[] Sek; public DateTime Expiry; }
        public class Invoice { public string Irn, Gstin, DocTyp, DocNo, Status = "ACT"; public DateTime AckDt; public Dictionary<string, object> Result; }
        public class EwayBill { public long No; public string Gstin, DocKey, Status = "ACT"; public DateTime Date, ValidUpto; }

        public static readonly List<Taxpayer> Taxpayers = new List<Taxpayer>
        {
            new Taxpayer { Gstin = "27AAACA1234A1ZK", LegalName = "ACME JEWELLERS PRIVATE LIMITED", TradeName = "ACME JEWELLERS", Bnm = "Acme House", Bno = "12", Flno = "1st Floor", St = "FC Road", Loc = "Pune", StateCode = 27, Pin = 411004 },
            new Taxpayer { Gstin = "27AABCB5678B1ZS", LegalName = "BHAVYA TRADERS", TradeName = "BHAVYA TRADERS", Bnm = "Shanti Bhavan", Bno = "7", Flno = "", St = "Linking Road", Loc = "Mumbai", StateCode = 27, Pin = 400050 },
            new Taxpayer { Gstin = "29AACCC9012C1Z0", LegalName = "CHANDRA GEMS LLP", TradeName = "CHANDRA GEMS", Bnm = "Gem Plaza", Bno = "44", Flno = "2nd Floor", St = "MG Road", Loc = "Bengaluru", StateCode = 29, Pin = 560001 },
        };
        public static readonly JavaScriptSerializer Json = new JavaScriptSerializer();
        // The key pair is made as the stand-in is created, in the background (Mono would make it on first use, one per concurrent first login).
        readonly Task<RSACryptoServiceProvider> keyPair = Task.Run(() => { var rsa = new RSACryptoServiceProvider(2048); rsa.ExportParameters(false); return rsa; });
        public RSACryptoServiceProvider Rsa => keyPair.Result;
        public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        public readonly List<Invoice> Invoices = new List<Invoice>();
        public readonly List<EwayBill> EwayBills = new List<EwayBill>();
        long lastAck = 112010000000000, lastEwb = 331000000000;

        public string PublicKey => Convert.ToBase64String(SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(DotNetUtilities.GetRsaPublicKey(Rsa)).GetDerEncoded());

        public static byte[] Aes(byte[] key, byte[] data, bool encrypt)
        {
            using (var aes = new AesManaged { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
                return (encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor()).TransformFinalBlock(data, 0, data.Length);
        }

        public static string Encrypt(byte[] key, string text) => Convert.ToBase64String(Aes(key, Encoding.UTF8.GetBytes(text), true));

        public static string Decrypt(byte[] key, string base64)
        {
            try { return Encoding.UTF8.GetString(Aes(key, Convert.FromBase64String(base64 ?? ""), false)); }
            catch (Exception) { throw new GstError("2172", "Data could not be decrypted with the session key"); }
        }

        public static byte[] NewKey() { var key = new byte[32]; using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(key); return key; }

        public static Dictionary<string, object> Parse(string json)
        {
            try { return Json.DeserializeObject(json) as Dictionary<string, object> ?? throw new FormatException(); }
            catch (Exception) { throw new GstError("5002", "Invalid JSON"); }
        }

        public static object G(object map, string key) => map is Dictionary<string, object> d && d.TryGetValue(key, out object v) ? v : null;

        public static string S(object map, string key) => Convert.ToString(G(map, key) ?? "", CultureInfo.InvariantCulture).Trim();

        public static Taxpayer Find(string gstin)
        {
            // The master here holds only these three taxpayers, so any other GSTIN fails with
            // 3028, whereas the IRP looks a GSTIN up in the full GST taxpayer register.
            var payer = Taxpayers.FirstOrDefault(t => t.Gstin == gstin);
            if (payer == null) throw new GstError("3028", string.IsNullOrEmpty(gstin) ? "GSTIN is required" : "GSTIN " + gstin + " is not present in the taxpayer master");
            return payer;
        }

        public static object Details(Taxpayer t) => new { Gstin = t.Gstin, TradeName = t.TradeName, LegalName = t.LegalName, AddrBnm = t.Bnm, AddrBno = t.Bno, AddrFlno = t.Flno, AddrSt = t.St, AddrLoc = t.Loc, StateCode = t.StateCode, AddrPncd = t.Pin, TxpType = "REG", Status = t.Status, BlkStatus = "U" };

        public Session Open(string user, string gstin, byte[] sek)
        {
            var session = new Session { Token = Guid.NewGuid().ToString("N").Substring(0, 20), User = user, Gstin = gstin, Sek = sek, Expiry = DateTime.Now.AddHours(6) };
            lock (Sessions) Sessions[session.Token] = session;
            return session;
        }

        public Session Check(string token, string user)
        {
            Session session;
            lock (Sessions) Sessions.TryGetValue(token ?? "", out session);
            if (session == null || session.Expiry < DateTime.Now || session.User != user) throw new GstError("1005", "Invalid Token");
            return session;
        }

        static DateTime Date(string text, string field)
        {
            if (!DateTime.TryParseExact(text, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) || date > DateTime.Today)
                throw new GstError("2232", field + " must be a date (dd/MM/yyyy) not later than today");
            return date;
        }

        string Sign(string data)
        {
            Func<byte[], string> b64 = b => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            string head = b64(Encoding.UTF8.GetBytes("{\"alg\":\"RS256\",\"typ\":\"JWT\"}"));
            string body = b64(Encoding.UTF8.GetBytes(Json.Serialize(new { data, iss = "NIC" })));
            // Signed with the key pair made for this run, the same one that decrypts logins, so
            // these signatures verify only against this run's public key and not against the IRP's
            // signing certificate.
            return head + "." + body + "." + b64(Rsa.SignData(Encoding.ASCII.GetBytes(head + "." + body), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        }

        /// <summary>Checks an invoice (schema 1.1) from the seller <paramref name="gstin"/> and gives it its IRN, ack number and signatures.</summary>
        public Dictionary<string, object> Generate(Dictionary<string, object> inv, string gstin)
        {
            var doc = G(inv, "DocDtls");
            string seller = S(G(inv, "SellerDtls"), "Gstin"), buyer = S(G(inv, "BuyerDtls"), "Gstin");
            if (seller == "") throw new GstError("2265", "Seller GSTIN (SellerDtls.Gstin) is required");
            if (seller != gstin) throw new GstError("2163", "The seller GSTIN " + seller + " is not the GSTIN of the user " + gstin);
            Find(seller);
            if (buyer == "") throw new GstError("2266", "Buyer GSTIN (BuyerDtls.Gstin) is required for a B2B supply");
            // A buyer GSTIN of URP is refused here as absent from the master, while the IRP
            // accepts URP as the buyer of an export supply.
            Find(buyer);
            string typ = S(doc, "Typ").ToUpperInvariant(), no = S(doc, "No");
            if (!new[] { "INV", "CRN", "DBN" }.Contains(typ) || no == "") throw new GstError("2150", "DocDtls needs Typ (INV, CRN or DBN) and No");
            DateTime date = Date(S(doc, "Dt"), "DocDtls.Dt");
            var items = G(inv, "ItemList") as object[];
            if (items == null || items.Length == 0) throw new GstError("2189", "ItemList must hold at least one item");
            // Only the seller, buyer, document and HSN fields are checked here; the IRP validates
            // the whole payload, including item values and tax totals.
            if (items.Any(i => S(i, "HsnCd") == "")) throw new GstError("2148", "Each item needs its HsnCd");
            int year = date.Month >= 4 ? date.Year : date.Year - 1;
            string irn = string.Concat(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(seller + year + "-" + (year + 1) % 100 + typ + no)).Select(b => b.ToString("x2")));
            lock (Invoices)
            {
                // Only active IRNs count as duplicates, so a cancelled document can get an IRN
                // again here; the IRP does not let a cancelled document number get a new IRN.
                if (Invoices.Any(i => i.Irn == irn && i.Status == "ACT")) throw new GstError("2150", "Duplicate IRN");
                var now = DateTime.Now;
                string ackDt = now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                var qr = new { SellerGstin = seller, BuyerGstin = buyer, DocNo = no, DocTyp = typ, DocDt = S(doc, "Dt"), TotInvVal = S(G(inv, "ValDtls"), "TotInvVal"), ItemCnt = items.Length, MainHsnCode = S(items[0], "HsnCd"), Irn = irn, IrnDt = ackDt };
                inv["Irn"] = irn;
                var result = new Dictionary<string, object> { ["AckNo"] = ++lastAck, ["AckDt"] = ackDt, ["Irn"] = irn, ["SignedInvoice"] = Sign(Json.Serialize(inv)), ["SignedQRCode"] = Sign(Json.Serialize(qr)), ["Status"] = "ACT", ["EwbNo"] = null, ["EwbDt"] = null, ["EwbValidTill"] = null };
                Invoices.Add(new Invoice { Irn = irn, Gstin = seller, DocTyp = typ, DocNo = no, AckDt = now, Result = result });
                return result;
            }
        }

        public Invoice Active(string irn, string gstin)
        {
            var invoice = Invoices.FirstOrDefault(i => i.Irn == irn && i.Gstin == gstin);
            if (invoice == null) throw new GstError("2283", "IRN " + irn + " is not found for GSTIN " + gstin);
            if (invoice.Status != "ACT") throw new GstError("9999", "Invoice is not active");
            return invoice;
        }

        public Dictionary<string, object> Cancel(Dictionary<string, object> req, string gstin)
        {
            lock (Invoices)
            {
                var invoice = Active(S(req, "Irn"), gstin);
                if (!new[] { "1", "2", "3", "4" }.Contains(S(req, "CnlRsn"))) throw new GstError("2270", "CnlRsn must be 1, 2, 3 or 4");
                if (invoice.AckDt.AddHours(24) < DateTime.Now) throw new GstError("2230", "An IRN can only be cancelled within 24 hours");
                invoice.Status = "CNL";
                return new Dictionary<string, object> { ["Irn"] = invoice.Irn, ["CancelDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) };
            }
        }

        /// <summary>Records an e-way bill for a document; distance gives its validity (a day per 200 km begun).</summary>
        public EwayBill NewEwayBill(string gstin, string docKey, string distance, string mode, string vehicle, string transporter)
        {
            if (!int.TryParse(distance == "" ? "0" : distance, out int km) || km < 0 || km > 4000) throw new GstError("4011", "Distance must be 0 to 4000 km");
            if (mode != "" && !new[] { "1", "2", "3", "4" }.Contains(mode)) throw new GstError("4012", "TransMode must be 1 (road), 2 (rail), 3 (air) or 4 (ship)");
            if (mode == "1" && vehicle == "" && transporter == "") throw new GstError("4013", "Road transport needs a vehicle number or a transporter id");
            lock (EwayBills)
            {
                if (EwayBills.Any(e => e.Gstin == gstin && e.DocKey == docKey && e.Status == "ACT")) throw new GstError("604", "An e-way bill is already generated for this document");
                var now = DateTime.Now;
                var bill = new EwayBill { No = ++lastEwb, Gstin = gstin, DocKey = docKey, Date = now, ValidUpto = now.Date.AddDays(Math.Max(1, (km + 199) / 200) + 1).AddSeconds(-1) };
                EwayBills.Add(bill);
                return bill;
            }
        }

        public EwayBill CancelEwayBill(string gstin, string ewbNo)
        {
            lock (EwayBills)
            {
                var bill = EwayBills.FirstOrDefault(e => e.No.ToString() == ewbNo && e.Gstin == gstin);
                if (bill == null) throw new GstError("312", ewbNo == "" ? "ewbNo is required" : "E-way bill " + ewbNo + " is not found for GSTIN " + gstin);
                if (bill.Status != "ACT" || bill.Date.AddHours(24) < DateTime.Now) throw new GstError("315", "E-way bill " + ewbNo + " can no longer be cancelled");
                bill.Status = "CNL";
                return bill;
            }
        }

        /// <summary>Checks an e-way bill request in the NIC layout (fromGstin, toGstin, docNo, itemList, trans..., totals when given).</summary>
        public EwayBill GenerateEwayBill(Dictionary<string, object> b, string gstin)
        {
            string from = S(b, "fromGstin"), to = S(b, "toGstin");
            if (from == "") throw new GstError("201", "fromGstin is required");
            if (from != gstin) throw new GstError("238", "fromGstin " + from + " is not the GSTIN of the user " + gstin);
            Find(from);
            if (to == "") throw new GstError("202", "toGstin is required (URP for an unregistered person)");
            if (to != "URP") Find(to);
            if (S(b, "docNo") == "") throw new GstError("203", "docNo is required");
            Date(S(b, "docDate"), "docDate");
            var items = G(b, "itemList") as object[];
            if (items == null || items.Length == 0 || items.Any(i => S(i, "hsnCode") == "")) throw new GstError("205", "itemList needs at least one item, each with its hsnCode");
            Func<object, string, decimal> n = (m, k) => decimal.TryParse(S(m, k), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal v) ? v : 0;
            if (S(b, "totInvValue") != "" && (n(b, "totalValue") != items.Sum(i => n(i, "taxableAmount")) || n(b, "totInvValue") != new[] { "totalValue", "cgstValue", "sgstValue", "igstValue", "cessValue", "cessNonAdvolValue", "otherValue" }.Sum(k => n(b, k))))
                throw new GstError("206", "totalValue must be the sum of the items' taxableAmount, and totInvValue totalValue plus the tax, cess and other values");
            return NewEwayBill(from, S(b, "docType") + "/" + S(b, "docNo"), S(b, "transDistance"), S(b, "transMode"), S(b, "vehicleNo"), S(b, "transporterId"));
        }
    }

    public class EInvoiceIrp : IApiHandler
    {
        public readonly GstSystem Gst = new GstSystem();
        public string ClientId = "ACMEDEMOCLIENT", ClientSecret = "acme-secret", User = "acme_api", Password = "Acme@123", Gstin = "27AAACA1234A1ZK";

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            var h = context.Request.Headers;
            if (!path.StartsWith("/eivital/") && !path.StartsWith("/eicore/") && !path.StartsWith("/eiewb/")) return false;
            object reply;
            try
            {
                if (path == "/eivital/v1.04/publickey") { Server.Reply(context, Gst.PublicKey, 200, "text/plain"); return true; }
                if (h["client_id"] != ClientId || h["client_secret"] != ClientSecret) throw new GstError("1004", "Invalid client id or client secret");
                if (path == "/eivital/v1.04/auth")
                    reply = Auth(GstSystem.Parse(body));
                else
                {
                    var session = Gst.Check(h["AuthToken"], h["user_name"]);
                    if (h["Gstin"] != session.Gstin) throw new GstError("2163", "The Gstin header is not the GSTIN of the user");
                    Dictionary<string, object> data = context.Request.HttpMethod == "POST" ? GstSystem.Parse(GstSystem.Decrypt(session.Sek, GstSystem.S(GstSystem.Parse(body), "Data"))) : null;
                    object result;
                    lock (Gst)
                    {
                        if (path.StartsWith("/eivital/v1.03/Master/gstin/"))
                            result = GstSystem.Details(GstSystem.Find(path.Substring(28)));
                        else if (path == "/eicore/v1.03/Invoice")
                            result = Gst.Generate(data, session.Gstin);
                        else if (path == "/eicore/v1.03/Invoice/Cancel")
                            result = Gst.Cancel(data, session.Gstin);
                        else if (path.StartsWith("/eicore/v1.03/Invoice/irn/"))
                            result = Gst.Invoices.FirstOrDefault(i => i.Irn == path.Substring(26) && i.Gstin == session.Gstin)?.Result ?? throw new GstError("2283", "IRN is not found");
                        else if (path == "/eiewb/v1.03/ewaybill")
                            result = EwayBill(data, session.Gstin);
                        else return false;
                    }
                    reply = new { Status = 1, Data = GstSystem.Encrypt(session.Sek, GstSystem.Json.Serialize(result)) };
                }
            }
            catch (GstError e)
            {
                reply = new { Status = 0, Data = (string)null, ErrorDetails = new[] { new { ErrorCode = e.Code, ErrorMessage = e.Message } } };
            }
            Server.Reply(context, GstSystem.Json.Serialize(reply));
            return true;
        }

        object Auth(Dictionary<string, object> body)
        {
            var data = GstSystem.G(body, "data");
            byte[] appKey;
            string password;
            try
            {
                appKey = Gst.Rsa.Decrypt(Convert.FromBase64String(GstSystem.S(data, "AppKey")), false);
                password = Encoding.UTF8.GetString(Gst.Rsa.Decrypt(Convert.FromBase64String(GstSystem.S(data, "Password")), false));
            }
            catch (Exception) { throw new GstError("1003", "AppKey and Password must be encrypted with the public key"); }
            if (appKey.Length != 32) throw new GstError("1006", "AppKey must be a 256-bit key");
            if (GstSystem.S(data, "UserName") != User || password != Password) throw new GstError("1002", "Invalid login credentials");
            byte[] sek = GstSystem.NewKey();
            var session = Gst.Open(User, Gstin, sek);
            return new { Status = 1, Data = new { ClientId, UserName = User, AuthToken = session.Token, Sek = Convert.ToBase64String(GstSystem.Aes(appKey, sek, true)), TokenExpiry = session.Expiry.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) } };
        }

        object EwayBill(Dictionary<string, object> req, string gstin)
        {
            var invoice = Gst.Active(GstSystem.S(req, "Irn"), gstin);
            var bill = Gst.NewEwayBill(gstin, invoice.DocTyp + "/" + invoice.DocNo, GstSystem.S(req, "Distance"), GstSystem.S(req, "TransMode"), GstSystem.S(req, "VehNo"), GstSystem.S(req, "TransId"));
            invoice.Result["EwbNo"] = bill.No;
            invoice.Result["EwbDt"] = bill.Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            invoice.Result["EwbValidTill"] = bill.ValidUpto.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return new { EwbNo = bill.No, EwbDt = invoice.Result["EwbDt"], EwbValidTill = invoice.Result["EwbValidTill"] };
        }
    }
}
