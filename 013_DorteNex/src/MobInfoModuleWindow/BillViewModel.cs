/*
 * Holds one invoice's buyer, seller, tax and sales figures, together with the username and
 * password sent with them.
 */
namespace MobInfoModuleWindow
{
    class BillViewModel
    {
        /// <summary>
        /// Every amount is an int, so fractional amounts cannot be held.
        /// </summary>
        public int amount_for_esf { get; set; }
        /// <summary>
        /// The names use snake case, so a serializer that maps property names unchanged produces
        /// these exact keys.
        /// </summary>
        public string buyer_name { get; set; }
        public string buyer_pan { get; set; }
        public string datetimeclient { get; set; }
        public int esf { get; set; }
        public int excisable_amount { get; set; }
        public int excise { get; set; }
        public int export_sales { get; set; }
        public string fiscal_year { get; set; }
        public int hst { get; set; }
        public string invoice_date { get; set; }
        public string invoice_number { get; set; }
        public bool isrealtime { get; set; }
        public string password { get; set; }
        public string seller_pan { get; set; }
        public int taxable_sales_hst { get; set; }
        public int taxable_sales_vat { get; set; }
        public int tax_exempted_sales { get; set; }
        public int total_sales { get; set; }
        public string username { get; set; }
        public int vat { get; set; }
    }
}
