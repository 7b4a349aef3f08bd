// Stand-in for the Sellato CRM web API that DorteNex calls with the headers X-key, sProgramKey and
// Authorization (SellatoLoyalty: <url1>loyaltyCardDetails, loyaltySchemeDetails, loyaltyUnitConversion,
// performLoyaltyOperations, loyaltyPointRedeemOtpGeneration, loyaltySalesReturnPoints; AlbeVikCallApi:
// the endpoints it is handed for tokens, customer arrivals, coupons, document operations and the BI
// data under <endpoint>/bi/). Everything lives under /sellato/. Wrong keys get 401; a body that is not
// a JSON object or a request the CRM refuses gets {error: true, resCol: [{message}]}; the rest
// {error: false, data, resCol}. Cards, customers, documents, OTPs (printed on the console as if
// sent), arrivals, coupons and BI rows are kept in memory. One loyalty scheme (points per 100 of
// value: 1 on the item, 2 on labour, 0.5 on diamonds and stones; a point is worth 0.5) and two
// coupons (CPN10: 10 %, CPN5: 5 %) are there from the start. addCustomerArrival is the store
// kiosk's side that queues a customer for the arrival calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;

namespace ApiServer
{
    public class SellatoApi : IApiHandler
    {
        public class Card { public string CardNo, Mobile, Name, IssueDate, ExpiryDate; public long Points; }
        public class Line { public long InvOwnCode, ItemCode, Points; public string ItemName; public bool Returned; }
        public class Arrival { public string Token, Name, Tag; public long Mobile; public List<string> Items; }
        public class Coupon { public double Percent; public bool Locked, Used; }

        public string XKey = "xkey1", ProgramKey = "program1", Authorization = "Bearer token1";
        public double ItemPer = 1, LabourPer = 2, DiaPer = 0.5, StonePer = 0.5, PointValue = 0.5;
        public int NewMemberPoints = 100, RefFreePoints = 50, RedeemMinPoints = 100;
        public readonly Dictionary<string, string> Customers = new Dictionary<string, string>();
        public readonly List<Card> Cards = new List<Card>();
        public readonly Dictionary<long, List<Line>> Documents = new Dictionary<long, List<Line>>();
        public readonly Dictionary<long, string> DocumentCards = new Dictionary<long, string>();
        public readonly Dictionary<long, string[]> Otps = new Dictionary<long, string[]>();
        public readonly List<Arrival> Arrivals = new List<Arrival>();
        public readonly Dictionary<string, Coupon> Coupons = new Dictionary<string, Coupon> { { "CPN10", new Coupon { Percent = 10 } }, { "CPN5", new Coupon { Percent = 5 } } };
        public readonly HashSet<long> SavedDocuments = new HashSet<long>();
        public readonly List<Dictionary<string, object>> Sales = new List<Dictionary<string, object>>(), Accounts = new List<Dictionary<string, object>>();
        readonly JavaScriptSerializer json = new JavaScriptSerializer();
        readonly Random random = new Random();
        long otpTxn = 9000000;

        class Refused : Exception { public Refused(string message) : base(message) { } }

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath;
            int at = path.IndexOf("/sellato/", StringComparison.Ordinal);
            if (at < 0 || context.Request.HttpMethod != "POST" || path.Contains("/sellato/einv/"))
                return false;
            string action = path.Substring(at + 9);
            var h = context.Request.Headers;
            if (h["X-key"] != XKey || h["sProgramKey"] != ProgramKey || h["Authorization"] != Authorization)
            {
                Server.Reply(context, json.Serialize(Error(401, "Invalid X-key, sProgramKey or Authorization")), 401);
                return true;
            }
            object reply;
            try
            {
                var f = json.DeserializeObject(body) as Dictionary<string, object> ?? throw new Refused("Request body is not a JSON object");
                lock (Cards)
                    reply = Answer(action, f);
                if (reply == null)
                    return false;
            }
            catch (Exception ex) when (ex is Refused || ex is ArgumentException || ex is FormatException || ex is InvalidCastException)
            {
                reply = Error(400, ex.Message);
            }
            Server.Reply(context, json.Serialize(reply));
            return true;
        }

        static object Error(int code, string message) =>
            new { error = true, resCol = new[] { new { code, message, statusType = 1, moreInfoUrl = "" } } };

        static object Ok(object data) =>
            new { error = false, data, resCol = new[] { new { code = 200, message = "Success", statusType = 0, moreInfoUrl = "" } } };

        static string Text(Dictionary<string, object> f, string name) => f.TryGetValue(name, out object v) && v != null ? Convert.ToString(v, CultureInfo.InvariantCulture) : "";
        static double Number(Dictionary<string, object> f, string name) => f.TryGetValue(name, out object v) && v != null ? Convert.ToDouble(v, CultureInfo.InvariantCulture) : 0;
        static Dictionary<string, object>[] List(Dictionary<string, object> f, string name) =>
            (f.TryGetValue(name, out object v) ? v as object[] : null)?.OfType<Dictionary<string, object>>().ToArray() ?? throw new Refused(name + " is required");
        static string Required(Dictionary<string, object> f, string name) => Text(f, name) != "" ? Text(f, name) : throw new Refused(name + " is required");

        Card CardOf(string cardNo) => Cards.FirstOrDefault(c => c.CardNo == cardNo) ?? throw new Refused("Card " + cardNo + " not found");

        // Points per line: item value, labour, diamonds and stones each at their rate per 100.
        Dictionary<string, object> Points(Dictionary<string, object> item)
        {
            double itm = Number(item, "amount") * ItemPer / 100, lab = Number(item, "labour") * LabourPer / 100,
                dia = Number(item, "dia") * DiaPer / 100, stn = Number(item, "stone") * StonePer / 100;
            return new Dictionary<string, object> { { "lineItemNo", (int)Number(item, "lineItemNo") }, { "itemName", Text(item, "itemName") },
                { "itmPoint", itm }, { "itemPer", ItemPer }, { "labourPoint", lab }, { "labourPer", LabourPer }, { "diaPoint", dia }, { "diaPer", DiaPer },
                { "stnPoint", stn }, { "stonePer", StonePer }, { "lineItemPts", itm + lab + dia + stn } };
        }

        object Answer(string action, Dictionary<string, object> f)
        {
            switch (action)
            {
                case "loyaltyCardDetails":
                {
                    string cardNo = Text(f, "cardNo"), mobile = Text(f, "mobNo");
                    if (cardNo == "" && mobile == "")
                        throw new Refused("cardNo or mobNo is required");
                    Card card = Cards.FirstOrDefault(c => cardNo != "" ? c.CardNo == cardNo : c.Mobile == mobile);
                    return Ok(new { custExist = Customers.ContainsKey(card?.Mobile ?? mobile), cardExist = card != null, cardDetails = card == null ? null : new {
                        cardNo = card.CardNo, custNm = card.Name, mobNo = card.Mobile, cardType = "GOLD", loySchemeType = "POINTS",
                        balPoint = card.Points.ToString(), issueDate = card.IssueDate, expiryDate = card.ExpiryDate, familyFlag = "N" } });
                }
                case "loyaltySchemeDetails":
                {
                    var lines = f.ContainsKey("items") ? List(f, "items").Select(Points).ToList() : new List<Dictionary<string, object>>();
                    return Ok(new[] { new { refFreePnts = RefFreePoints, allowManualEntryCrdNo = false, schemeType = "POINTS", crdDuplIssueChrg = 100,
                        crdRedmMinPnts = RedeemMinPoints, crdIntialPntsPay = 0, privilagePnts = NewMemberPoints, cardSeries = "LC", pntsOnSchmNewMember = NewMemberPoints,
                        calTotalLytPts = lines.Sum(l => (double)l["lineItemPts"]), issueChrg = 0, lineItemWiseBreakPts = lines, notAllowDupliCrd = true } });
                }
                case "loyaltyUnitConversion":
                {
                    double value = Number(f, "value");
                    if (value <= 0)
                        throw new Refused("value is required");
                    return Ok(new { unitConvertedValue = Text(f, "pointsToAmt") == "True" ? value * PointValue : Math.Floor(value / PointValue) });
                }
                case "loyaltyPointRedeemOtpGeneration":
                {
                    Card card = CardOf(Required(f, "cardNo"));
                    long points = (long)Number(f, "redeemPts");
                    if (points < RedeemMinPoints || points > card.Points)
                        throw new Refused("Redeem between " + RedeemMinPoints + " and " + card.Points + " points");
                    string otp = random.Next(100000, 1000000).ToString();
                    Otps[++otpTxn] = new[] { card.CardNo, points.ToString(), otp };
                    Console.WriteLine("Sellato OTP " + otp + " sent to " + card.Mobile + " (transaction " + otpTxn + ")");
                    return Ok(new { otpTxnId = otpTxn });
                }
                case "performLoyaltyOperations":
                    return Ok(Perform(f));
                case "loyaltySalesReturnPoints":
                {
                    long doc = (long)Number(f, "docOwnCode");
                    if (!Documents.TryGetValue(doc, out var lines))
                        throw new Refused("Document " + doc + " has no loyalty points");
                    var returned = List(f, "items").Select(i => lines.FirstOrDefault(l => l.InvOwnCode == (long)Number(i, "itemInvOwnCode") && !l.Returned)
                        ?? throw new Refused("Item " + Text(i, "itemInvOwnCode") + " is not in document " + doc + " or was returned")).ToList();
                    returned.ForEach(l => l.Returned = true);
                    CardOf(DocumentCards[doc]).Points -= returned.Sum(l => l.Points);
                    return Ok(new { totSalesReturnLytPts = returned.Sum(l => l.Points), saleRetItemWiseBreakPts = returned.Select(l =>
                        new { itemInvOwnCode = l.InvOwnCode, itemCode = l.ItemCode, itemName = l.ItemName, points = l.Points }) });
                }
                case "addCustomerArrival":
                {
                    var arrival = new Arrival { Token = "T" + (Arrivals.Count + 1).ToString("0000"), Name = Required(f, "customerName"),
                        Mobile = long.Parse(Required(f, "mobileNo")), Tag = Required(f, "crmItemTag"),
                        Items = (f.TryGetValue("items", out object items) ? items as object[] : null)?.Select(Convert.ToString).ToList() ?? new List<string>() };
                    Arrivals.Add(arrival);
                    return Ok(new { token = arrival.Token });
                }
                case "getPendingTokensWithCustDetails":
                    return Ok(Arrivals.Select(a => new { customerName = a.Name, token = a.Token, mobileNo = a.Mobile }));
                case "customerArrivalItemDetails":
                    return Ok(Arrivals.GroupBy(a => a.Tag).Select(g => new { crmItemTag = g.Key, items = g.SelectMany(a => a.Items).Distinct() }));
                case "customerArrivalCount":
                    return Ok(Arrivals.GroupBy(a => a.Tag).Select(g => new { crmItemTag = g.Key, custCount = g.Count(), exception = "" }));
                case "lockUnlockCoupon":
                {
                    string number = Required(f, "couponNo");
                    if (!Coupons.TryGetValue(number, out Coupon coupon) || coupon.Used)
                        throw new Refused("Coupon " + number + " is not valid");
                    bool locking = Text(f, "lock") != "False";
                    if (locking && coupon.Locked)
                        throw new Refused("Coupon " + number + " is already locked");
                    coupon.Locked = locking;
                    return new { data = locking ? "LOCKED" : "UNLOCKED", error = false };
                }
                case "validateDiscountCoupon":
                    return Validate(f);
                case "performDocOperations":
                {
                    long doc = (long)Number(f, "docOwnCode");
                    var numbers = (f.TryGetValue("coupons", out object c) ? c as object[] : null)?.Select(Convert.ToString).ToList() ?? new List<string>();
                    string saved = doc == 0 ? "docOwnCode is required" : SavedDocuments.Contains(doc) ? "Document " + doc + " exists" : "";
                    string notLocked = numbers.FirstOrDefault(n => !Coupons.TryGetValue(n, out Coupon coupon) || coupon.Used || !coupon.Locked);
                    bool ok = saved == "" && notLocked == null;
                    if (ok)
                    {
                        SavedDocuments.Add(doc);
                        numbers.ForEach(n => { Coupons[n].Used = true; Coupons[n].Locked = false; });
                    }
                    return new { error = false, data = new[] {
                        new { ownCode = doc, activity = "DOCUMENT", subActivity = "SAVE", resp = ok ? "Success" : "Failed", expDetails = ok ? "Saved" : saved != "" ? saved : "Not saved" },
                        new { ownCode = doc, activity = "COUPON", subActivity = "REDEEM", resp = ok ? "Success" : "Failed",
                            expDetails = notLocked != null ? "Coupon " + notLocked + " is not locked" : ok ? numbers.Count + " coupons redeemed" : "Not redeemed" } } };
                }
                case "bi/saveBiDailySalesData":
                case "bi/saveBiAccMonthBalData":
                {
                    var rows = List(f, "data");
                    (action.Contains("Sales") ? Sales : Accounts).AddRange(rows);
                    return new { data = rows.Length + (action.Contains("Sales") ? " sales rows saved Successfully" : " account rows saved successfully") };
                }
                case "bi/deleteBiDailySalesData":
                case "bi/deleteBiAccMonthData":
                {
                    string key = action.Contains("Sales") ? "date" : "month", value = Required(f, key);
                    int removed = (action.Contains("Sales") ? Sales : Accounts).RemoveAll(r => Text(r, key) == value);
                    return new { data = removed + (action.Contains("Sales") ? " sales rows" : " account rows") + " deleted Successfully" };
                }
            }
            return null;
        }

        object Perform(Dictionary<string, object> f)
        {
            if (Text(f, "docAction") != "ADD")
                throw new Refused("docAction " + Text(f, "docAction") + " is not supported");
            long doc = (long)Number(f, "docOwnCode");
            string mobile = Required(f, "mobNo"), cardNo = Text(f, "cardNo");
            if (doc == 0 || Documents.ContainsKey(doc))
                throw new Refused(doc == 0 ? "docOwnCode is required" : "Document " + doc + " has points already");
            var items = List(f, "items");
            bool newCustomer = !Customers.ContainsKey(mobile), newCard = false;
            Card card = cardNo != "" ? CardOf(cardNo) : Cards.FirstOrDefault(c => c.Mobile == mobile);
            long redeem = (long)Number(f, "redeemPts"), privilege = 0, referral = 0;
            if (redeem > 0 && (!Otps.TryGetValue((long)Number(f, "otpTxnId"), out string[] otp) || card == null || otp[0] != card.CardNo || otp[1] != redeem.ToString() || otp[2] != Text(f, "otp")))
                throw new Refused("OTP not valid for this redemption");
            if (newCustomer)
                Customers[mobile] = Text(f, "custName");
            if (card == null)
            {
                card = new Card { CardNo = "LC" + (Cards.Count + 1).ToString("00000"), Mobile = mobile, Name = Customers[mobile], Points = NewMemberPoints,
                    IssueDate = DateTime.Today.ToString("dd/MM/yyyy"), ExpiryDate = DateTime.Today.AddYears(2).ToString("dd/MM/yyyy") };
                Cards.Add(card);
                newCard = true;
                privilege = NewMemberPoints;
            }
            if (redeem > card.Points)
                throw new Refused("Card " + card.CardNo + " has " + card.Points + " points");
            Otps.Remove((long)Number(f, "otpTxnId"));
            var lines = items.Select(i => new Line { InvOwnCode = (long)Number(i, "itemInvOwnCode"), ItemCode = (long)Number(i, "itemCode"), ItemName = Text(i, "itemName"),
                Points = (long)Math.Floor((double)Points(i)["lineItemPts"]) }).ToList();
            Card referrer = Cards.FirstOrDefault(c => c.Mobile == Text(f, "refMobNo") && c != card);
            if (referrer != null)
                referrer.Points += referral = RefFreePoints;
            card.Points += lines.Sum(l => l.Points) - redeem;
            Documents[doc] = lines;
            DocumentCards[doc] = card.CardNo;
            return new { OperationStatus = true, docAction = "ADD", docType = (long)Number(f, "docType"), docOwnCode = doc, docNo = Text(f, "docNo"),
                docCustName = Customers[mobile], docCustMobNo = mobile, cardNo = card.CardNo, cardBalPts = card.Points, newCustCreated = newCustomer, newCardIssued = newCard,
                refPersonPts = referral, otherPersonPts = 0, itemPtsAdded = lines.Sum(l => l.Points), itemPtsLessed = redeem, familyCardUsed = false, privilegePts = privilege };
        }

        object Validate(Dictionary<string, object> f)
        {
            var numbers = (f.TryGetValue("coupons", out object c) ? c as object[] : null)?.Select(Convert.ToString).ToList() ?? new List<string>();
            string invalid = numbers.Count == 0 ? "coupons are required" : numbers.Where(n => !Coupons.ContainsKey(n) || Coupons[n].Used).Select(n => "Coupon " + n + " is not valid").FirstOrDefault();
            if (invalid != null)
                return new { exception = invalid, data = (object)null, response = "Invalid" };
            var items = List(f, "items");
            string[] parts = { "itemValue", "wastage", "dia", "cStn", "labour" };
            // The discount of coupon n on one part of item i, and of all coupons on it.
            Func<Dictionary<string, object>, string, string, double> disc = (i, part, n) => Math.Round(Number(i, part) * Coupons[n].Percent / 100, 2);
            Func<Dictionary<string, object>, string, double> sum = (i, part) => Math.Round(numbers.Sum(n => disc(i, part, n)), 2);
            Func<Dictionary<string, object>, string, double> itemTotal = (i, n) => Math.Round(parts.Sum(p => disc(i, p, n)), 2);
            var couponList = numbers.Select(n => new { couponNo = n, couponTotalDisc = Math.Round(items.Sum(i => itemTotal(i, n)), 2), lineItems = items.Select(i => new {
                itemName = Text(i, "itemName"), catName = Text(i, "catName"), lineItemNo = (int)Number(i, "lineItemNo"), couponItemDisc = itemTotal(i, n), schemeList = new[] { new {
                    itemDisc = disc(i, "itemValue", n), wastageDisc = disc(i, "wastage", n), diaDisc = disc(i, "dia", n), cStnDisc = disc(i, "cStn", n),
                    schemeName = n, labourDisc = disc(i, "labour", n), schemeTotDisc = itemTotal(i, n) } } }) });
            var itemList = items.Select(i => new { itemDisc = sum(i, "itemValue"), wastageDisc = sum(i, "wastage"), itemName = Text(i, "itemName"), diaDisc = sum(i, "dia"),
                cStnDisc = sum(i, "cStn"), catName = Text(i, "catName"), labourDisc = sum(i, "labour"), couponItemDisc = Math.Round(parts.Sum(p => sum(i, p)), 2), lineItemNo = (int)Number(i, "lineItemNo") });
            return new { exception = false, response = "Valid", data = new { couponList, itemList, finalCouponDisc = Math.Round(items.Sum(i => parts.Sum(p => sum(i, p))), 2) } };
        }
    }
}
