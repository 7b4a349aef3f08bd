using System.Collections.Generic;

namespace DorteNex
{
    /// <summary>
    /// One order of the shop's order export (getOrderDetails); every member arrives as a string.
    /// </summary>
    public class RootObject
    {
        /// <summary>
        /// Member names follow the export's field names exactly, underscores and lower case
        /// included.
        /// </summary>
        public string order_id { get; set; }
        public string invoice_no { get; set; }
        public string invoice_prefix { get; set; }
        public string store_id { get; set; }
        public string store_name { get; set; }
        public string store_url { get; set; }
        public string customer_id { get; set; }
        public string customer_group_id { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string email { get; set; }
        public string telephone { get; set; }
        public string fax { get; set; }
        public string custom_field { get; set; }
        public string payment_firstname { get; set; }
        public string payment_lastname { get; set; }
        public string payment_company { get; set; }
        public string payment_address_1 { get; set; }
        public string payment_address_2 { get; set; }
        public string payment_city { get; set; }
        public string payment_postcode { get; set; }
        public string payment_country { get; set; }
        public string payment_country_id { get; set; }
        public string payment_zone { get; set; }
        public string payment_zone_id { get; set; }
        public string payment_address_format { get; set; }
        public string payment_custom_field { get; set; }
        public string payment_method { get; set; }
        public string payment_code { get; set; }
        public string shipping_firstname { get; set; }
        public string shipping_lastname { get; set; }
        public string shipping_company { get; set; }
        public string shipping_address_1 { get; set; }
        public string shipping_address_2 { get; set; }
        public string shipping_city { get; set; }
        public string shipping_postcode { get; set; }
        public string shipping_country { get; set; }
        public string shipping_country_id { get; set; }
        public string shipping_zone { get; set; }
        public string shipping_zone_id { get; set; }
        public string shipping_address_format { get; set; }
        public string shipping_custom_field { get; set; }
        public string shipping_method { get; set; }
        public string shipping_code { get; set; }
        public string comment { get; set; }
        /// <summary>
        /// total, commission and currency_value are numbers held as text; nothing here parses them.
        /// </summary>
        public string total { get; set; }
        public string order_status_id { get; set; }
        public string affiliate_id { get; set; }
        public string commission { get; set; }
        public string marketing_id { get; set; }
        public string tracking { get; set; }
        public string language_id { get; set; }
        public string currency_id { get; set; }
        public string currency_code { get; set; }
        public string currency_value { get; set; }
        public string ip { get; set; }
        public string forwarded_ip { get; set; }
        public string user_agent { get; set; }
        public string accept_language { get; set; }
        /// <summary>
        /// date_added and date_modified are also text, and no date conversion is done here.
        /// </summary>
        public string date_added { get; set; }
        public string date_modified { get; set; }
        /// <summary>
        /// Null until something assigns it; nothing here creates an empty list, so an order without
        /// products can leave it null.
        /// </summary>
        public List<Product> products { get; set; }
    }

    /// <summary>
    /// One product line of an exported order.
    /// </summary>
    public class Product
    {
        public string order_product_id { get; set; }
        /// <summary>
        /// Each product line carries its order's order_id as well.
        /// </summary>
        public string order_id { get; set; }
        public string product_id { get; set; }
        public string name { get; set; }
        public string model { get; set; }
        /// <summary>
        /// quantity, price, total and tax are strings; the line total is taken as given, not
        /// computed from quantity and price.
        /// </summary>
        public string quantity { get; set; }
        public string price { get; set; }
        public string total { get; set; }
        public string tax { get; set; }
        public string reward { get; set; }
        public string sku { get; set; }
    }
}
