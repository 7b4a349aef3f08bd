// Stand-in for the jewellery insurance API that 017 NorriVio's menu (Kataria) calls through
// GalleDor.SyretiaSendOrnamentDetails: a form POST to /app/api/cmaster with every value in the query
// string (merchant_id, invoice_no, invoice_date, insured_name, coverage_value, premium, ...), answered
// {flag, pdf_url, error_msg}: "success" with the certificate's PDF address, or "failure" with the
// reason. One merchant (YOUR_MERCHANT_ID, as the menu sends it) is there from the start; certificates
// are kept in memory.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;

namespace ApiServer
{
    public class KatariaApi : IApiHandler
    {
        public class Certificate { public string Number, Merchant, InvoiceNo, InsuredName; public decimal Coverage, Premium; }

        public readonly List<string> Merchants = new List<string> { "YOUR_MERCHANT_ID" };
        public readonly List<Certificate> Certificates = new List<Certificate>();
        static readonly string[] Required = { "invoice_no", "invoice_date", "insured_name", "coverage_value", "premium" };

        public bool Handle(HttpListenerContext context, string body)
        {
            if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/app/api/cmaster")
                return false;
            NameValueCollection q = context.Request.QueryString;
            string error = null;
            if (!Merchants.Contains(q["merchant_id"]))
                error = "Invalid merchant_id";
            else if (Required.Any(name => string.IsNullOrEmpty(q[name])))
                error = string.Join(", ", Required.Where(name => string.IsNullOrEmpty(q[name]))) + " required";
            else if (!decimal.TryParse(q["coverage_value"], NumberStyles.Number, CultureInfo.InvariantCulture, out decimal coverage) || coverage <= 0
                || !decimal.TryParse(q["premium"], NumberStyles.Number, CultureInfo.InvariantCulture, out decimal premium))
                error = "coverage_value and premium must be numbers";
            else
            {
                Certificate certificate;
                lock (Certificates)
                {
                    certificate = new Certificate { Number = "JA" + (Certificates.Count + 1).ToString("D6"), Merchant = q["merchant_id"],
                        InvoiceNo = q["invoice_no"], InsuredName = q["insured_name"], Coverage = coverage, Premium = premium };
                    Certificates.Add(certificate);
                }
                Server.Reply(context, Json("success", "http://" + context.Request.Url.Authority + "/app/certificates/" + certificate.Number + ".pdf", ""));
                return true;
            }
            Server.Reply(context, Json("failure", "", error));
            return true;
        }

        static string Json(string flag, string pdfUrl, string error) =>
            new JavaScriptSerializer().Serialize(new Dictionary<string, object> { { "flag", flag }, { "pdf_url", pdfUrl }, { "error_msg", error } });
    }
}
