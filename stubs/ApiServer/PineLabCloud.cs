// Stand-in for Pine Labs' cloud card-terminal API that DorteNex's PineLabApi calls:
// POST /API/CloudBasedIntegration/V1/UploadBilledTransaction (the bill: TransactionNumber, Amount in
// paise, AllowedPaymentMode, MerchantID, SecurityToken, IMEI, MerchantStorePosCode),
// .../GetCloudBasedTxnStatus and .../CancelTransaction ({MerchantID, SecurityToken, IMEI,
// MerchantStorePosCode, PlutusTransactionReferenceID}). The terminal shows an uploaded bill on the
// first status call (1001 TXN UPLOADED) and has it paid by card on the next (0 TXN APPROVED). A terminal
// holding an open bill refuses a new one (PLEASE APPROVE OPEN TXN FIRST, its reference in AdditionalInfo).
// Terminal: MerchantID 29610, SecurityToken acme-pl-token, IMEI ACMEPOS01, MerchantStorePosCode 1221258270.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace ApiServer
{
    public class PineLabCloud : IApiHandler
    {
        public class Txn { public int Id, Polls; public string Number, Status = "UPLOADED"; public decimal Amount; }
        public string MerchantId = "29610", SecurityToken = "acme-pl-token", Imei = "ACMEPOS01", PosCode = "1221258270";
        public readonly List<Txn> Txns = new List<Txn>();
        int lastId = 6700000;
        const string Prefix = "/API/CloudBasedIntegration/V1/";

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            if (context.Request.HttpMethod != "POST" || !path.StartsWith(Prefix)) return false;
            string op = path.Substring(Prefix.Length);
            if (op != "UploadBilledTransaction" && op != "GetCloudBasedTxnStatus" && op != "CancelTransaction") return false;
            object reply;
            lock (Txns)
            {
                Dictionary<string, object> req = null;
                try { req = GstSystem.Parse(body); } catch (GstError) { }
                Func<string, string> v = k => GstSystem.S(req, k);
                Txn txn = Txns.FirstOrDefault(t => t.Id.ToString() == v("PlutusTransactionReferenceID"));
                if (req == null || v("MerchantID") != MerchantId || v("SecurityToken") != SecurityToken || v("IMEI") != Imei || v("MerchantStorePosCode") != PosCode)
                    reply = new { ResponseCode = 1, ResponseMessage = "INVALID MERCHANT OR TERMINAL" };
                else if (op == "UploadBilledTransaction")
                {
                    Txn open = Txns.FirstOrDefault(t => t.Status == "UPLOADED");
                    if (open != null)
                        reply = new { ResponseCode = 1, ResponseMessage = "PLEASE APPROVE OPEN TXN FIRST", PlutusTransactionReferenceID = 0, AdditionalInfo = new[] { new { Tag = "ExistingReferenceId", Value = open.Id.ToString() } } };
                    else if (!decimal.TryParse(v("Amount"), out decimal amount) || amount <= 0 || v("TransactionNumber") == "")
                        reply = new { ResponseCode = 1, ResponseMessage = "INVALID TRANSACTION NUMBER OR AMOUNT" };
                    else
                    {
                        txn = new Txn { Id = ++lastId, Number = v("TransactionNumber"), Amount = amount };
                        Txns.Add(txn);
                        reply = new { ResponseCode = 0, ResponseMessage = "APPROVED", PlutusTransactionReferenceID = txn.Id, AdditionalInfo = (object)null };
                    }
                }
                else if (txn == null)
                    reply = new { ResponseCode = 1, ResponseMessage = "INVALID PLUTUS TXN REF ID" };
                else if (op == "CancelTransaction")
                {
                    if (txn.Status == "UPLOADED") txn.Status = "CANCELLED";
                    reply = txn.Status == "CANCELLED" ? new { ResponseCode = 0, ResponseMessage = "TXN CANCELLED" } : new { ResponseCode = 1, ResponseMessage = "TXN " + txn.Status + ", CANNOT BE CANCELLED" };
                }
                else
                {
                    // A real terminal approves a bill only once the card is paid at it. Here the
                    // second status call approves any open bill, and the approval code is the
                    // reference number's last six digits, so reference 6700001 gives 700001.
                    if (txn.Status == "UPLOADED" && ++txn.Polls > 1) txn.Status = "APPROVED";
                    if (txn.Status == "UPLOADED")
                        reply = new { ResponseCode = 1001, ResponseMessage = "TXN UPLOADED", PlutusTransactionReferenceID = txn.Id, TransactionData = new object[0] };
                    else if (txn.Status == "APPROVED")
                        reply = new { ResponseCode = 0, ResponseMessage = "TXN APPROVED", PlutusTransactionReferenceID = txn.Id, TransactionData = new[] {
                            new { Tag = "TransactionNumber", Value = txn.Number }, new { Tag = "Amount", Value = txn.Amount.ToString() },
                            new { Tag = "PaymentMode", Value = "CARD" }, new { Tag = "ApprovalCode", Value = (txn.Id % 1000000).ToString("D6") } } };
                    else
                        reply = new { ResponseCode = 1, ResponseMessage = "TXN " + txn.Status, PlutusTransactionReferenceID = txn.Id, TransactionData = new object[0] };
                }
            }
            Server.Reply(context, GstSystem.Json.Serialize(reply));
            return true;
        }
    }
}
