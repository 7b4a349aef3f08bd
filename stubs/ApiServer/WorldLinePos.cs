// Stand-in for Worldline's retail terminal API that DorteNex's PaymentWLine (PaymentGateWayApi) calls:
// POST /retail/saleType4 (the sale: tid, amount, organization_code, invoiceNumber, type SALE or VOID ...)
// answers {response_code 0, urn}; GET /retail/statusCheckType4?urn=<urn> answers {response_code 0, status}:
// PENDING while the terminal shows the sale, Success once it is paid (at status call PollsToPay), or
// response_code 1 for an unknown URN. Terminal tid 0011114A (organization Retail).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace ApiServer
{
    public class WorldLinePos : IApiHandler
    {
        public class Sale { public string Urn, Tid, Invoice, Amount, Status = "PENDING"; public int Polls; }
        public int PollsToPay = 2;
        public string Tid = "0011114A", Organization = "Retail";
        public readonly List<Sale> Sales = new List<Sale>();
        long lastUrn = 240000000000;

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            object reply;
            lock (Sales)
            {
                if (path == "/retail/saleType4" && context.Request.HttpMethod == "POST")
                {
                    Dictionary<string, object> req = null;
                    try { req = GstSystem.Parse(body); } catch (GstError) { }
                    Func<string, string> v = k => GstSystem.S(req, k);
                    if (v("tid") != Tid || v("organization_code") != Organization)
                        reply = new { response_code = 1, response_message = "INVALID TID" };
                    else if (!decimal.TryParse(v("amount"), out decimal amount) || amount <= 0 || v("invoiceNumber") == "" || (v("type") != "SALE" && v("type") != "VOID"))
                        reply = new { response_code = 1, response_message = "INVALID AMOUNT, INVOICE NUMBER OR TYPE" };
                    else if (Sales.Any(s => s.Invoice == v("invoiceNumber") && s.Status == "PENDING"))
                        reply = new { response_code = 1, response_message = "DUPLICATE INVOICE NUMBER" };
                    else
                    {
                        var sale = new Sale { Urn = (++lastUrn).ToString(), Tid = Tid, Invoice = v("invoiceNumber"), Amount = v("amount") };
                        Sales.Add(sale);
                        reply = new { response_code = 0, response_message = "SUCCESS", urn = sale.Urn, tid = sale.Tid, amount = sale.Amount, invoiceNumber = sale.Invoice, type = v("type") };
                    }
                }
                else if (path == "/retail/statusCheckType4" && context.Request.HttpMethod == "GET")
                {
                    var sale = Sales.FirstOrDefault(s => s.Urn == context.Request.QueryString["urn"]);
                    if (sale == null)
                        reply = new { response_code = 1, status = "Fail", response_message = "INVALID URN" };
                    else
                    {
                        if (sale.Status == "PENDING" && ++sale.Polls >= PollsToPay) sale.Status = "Success";
                        reply = new { response_code = 0, status = sale.Status, urn = sale.Urn, tid = sale.Tid, amount = sale.Amount, invoiceNumber = sale.Invoice, rrn = sale.Status == "Success" ? sale.Urn.Substring(0, 12) : "" };
                    }
                }
                else return false;
            }
            Server.Reply(context, GstSystem.Json.Serialize(reply));
            return true;
        }
    }
}
