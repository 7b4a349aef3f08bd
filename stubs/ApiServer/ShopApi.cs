// Stand-in for the web shop's order export that AlbeVikCallApi.getOrderDetails reads
// (GET /opencart/index.php?route=export/order: a JSON array of orders, every value a string, each
// with its products). Orders come in through the shop's side, POST ?route=api/order/add with an
// order's JSON (firstname, email and products with quantity and price needed): the shop
// numbers the order and its lines and works out the line totals and the order total.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;

namespace ApiServer
{
    public class ShopApi : IApiHandler
    {
        public readonly List<Dictionary<string, object>> Orders = new List<Dictionary<string, object>>();
        int lines;
        readonly JavaScriptSerializer json = new JavaScriptSerializer();

        public bool Handle(HttpListenerContext context, string body)
        {
            if (!context.Request.Url.AbsolutePath.EndsWith("/opencart/index.php"))
                return false;
            string route = context.Request.QueryString["route"];
            lock (Orders)
            {
                if (route == "export/order" && context.Request.HttpMethod == "GET")
                    Server.Reply(context, json.Serialize(Orders));
                else if (route == "api/order/add" && context.Request.HttpMethod == "POST")
                    Server.Reply(context, json.Serialize(Add(body)));
                else
                    return false;
            }
            return true;
        }

        static string Money(decimal value) => value.ToString("0.0000", CultureInfo.InvariantCulture);

        Dictionary<string, object> Add(string body)
        {
            Dictionary<string, object> f;
            try { f = json.DeserializeObject(body) as Dictionary<string, object>; }
            catch (Exception) { f = null; }
            var products = f != null && f.TryGetValue("products", out object p) ? p as object[] : null;
            if (f == null || !f.ContainsKey("firstname") || !f.ContainsKey("email") || products == null || products.Length == 0
                || products.Any(x => !(x is Dictionary<string, object> d) || !d.ContainsKey("price") || !d.ContainsKey("quantity")))
                return new Dictionary<string, object> { { "error", "firstname, email and products are required" } };
            string id = (Orders.Count + 1).ToString(), now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var order = f.Where(e => !(e.Value is object[] || e.Value is Dictionary<string, object>)).ToDictionary(e => e.Key, e => (object)Convert.ToString(e.Value, CultureInfo.InvariantCulture));
            decimal total = 0;
            var rows = new List<Dictionary<string, object>>();
            foreach (Dictionary<string, object> product in products)
            {
                var row = product.ToDictionary(e => e.Key, e => (object)Convert.ToString(e.Value, CultureInfo.InvariantCulture));
                decimal price = Convert.ToDecimal(product["price"], CultureInfo.InvariantCulture), quantity = Convert.ToDecimal(product["quantity"], CultureInfo.InvariantCulture);
                row["order_product_id"] = (++lines).ToString();
                row["order_id"] = id;
                row["price"] = Money(price);
                row["total"] = Money(price * quantity);
                total += price * quantity;
                rows.Add(row);
            }
            order["order_id"] = id;
            order["total"] = Money(total);
            order["order_status_id"] = "1";
            order["date_added"] = order["date_modified"] = now;
            order["products"] = rows;
            Orders.Add(order);
            return new Dictionary<string, object> { { "success", "Order " + id + " added" }, { "order_id", id } };
        }
    }
}
