// Stand-in for Nepal's IRD (CBMS) bill API that DorteNex's NepalEinvoice posts to: POST /ird/api/bill
// (a sales bill) and POST /ird/api/billreturn (a credit note for a bill), JSON bodies with username and
// password. The answer is the bare code: 200 taken, 100 credentials do not match, 101 the bill already
// exists (or the credit note), 102 a field is missing or malformed, 105 the returned bill does not exist.
// Bills are kept per seller PAN and fiscal year. API user acme_ird / Ird@123.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace ApiServer
{
    public class NepalIrd : IApiHandler
    {
        public string User = "acme_ird", Password = "Ird@123";
        public readonly List<Dictionary<string, object>> Bills = new List<Dictionary<string, object>>(), Returns = new List<Dictionary<string, object>>();

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            if (context.Request.HttpMethod != "POST" || (path != "/ird/api/bill" && path != "/ird/api/billreturn")) return false;
            lock (Bills) Server.Reply(context, Answer(path.EndsWith("return"), body));
            return true;
        }

        string Answer(bool isReturn, string body)
        {
            Dictionary<string, object> bill;
            try { bill = GstSystem.Parse(body); } catch (GstError) { return "102"; }
            Func<string, string> v = k => GstSystem.S(bill, k);
            if (v("username") != User || v("password") != Password) return "100";
            string number = v(isReturn ? "credit_note_number" : "invoice_number"), date = v(isReturn ? "credit_note_date" : "invoice_date");
            if (!Regex.IsMatch(v("seller_pan"), "^[0-9]{9}$") || !Regex.IsMatch(v("fiscal_year"), @"^\d{4}\.\d{3}$") || number == "" || v("buyer_name") == ""
                || !Regex.IsMatch(date, @"^\d{4}\.\d{2}\.\d{2}$") || !decimal.TryParse(v("total_sales"), out decimal total) || total <= 0
                || (v("buyer_pan") != "" && !Regex.IsMatch(v("buyer_pan"), "^[0-9]{9}$")) || (isReturn && v("reason_for_return") == ""))
                return "102";
            Func<Dictionary<string, object>, string, bool> same = (b, key) => GstSystem.S(b, "seller_pan") == v("seller_pan") && GstSystem.S(b, "fiscal_year") == v("fiscal_year") && GstSystem.S(b, key) == v(key);
            if (isReturn)
            {
                if (!Bills.Any(b => GstSystem.S(b, "seller_pan") == v("seller_pan") && GstSystem.S(b, "invoice_number").Equals(v("ref_invoice_number"), StringComparison.OrdinalIgnoreCase))) return "105";
                if (Returns.Any(b => same(b, "credit_note_number"))) return "101";
                Returns.Add(bill);
            }
            else
            {
                if (Bills.Any(b => same(b, "invoice_number"))) return "101";
                Bills.Add(bill);
            }
            return "200";
        }
    }
}
