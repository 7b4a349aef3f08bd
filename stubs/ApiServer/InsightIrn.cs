// Stand-in for the Insight e-invoice GSP that DorteNex's InsightIRNAPI calls (and, through it,
// SellatoIRNApi.GetIrnDetailsByDocNo): the same calls and login as the Sellato GSP (SellatoIrn.cs),
// under /insight/einv/, with invoices, sessions and a key pair of its own. Authorization "Bearer acme-insight",
// X-key insight-xkey, user acme_api / Acme@123 for GSTIN 27AAACA1234A1ZK.
namespace ApiServer
{
    public class InsightIrn : GspIrn
    {
        public InsightIrn() { Authorization = "Bearer acme-insight"; XKey = "insight-xkey"; }
        protected override string Prefix => "/insight/einv/";
    }
}
