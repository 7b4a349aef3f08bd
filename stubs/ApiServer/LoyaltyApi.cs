// Stand-in for the loyalty web API that 011 VelleTra's WebSync posts to: form-encoded POSTs to
// <IloyalityUrl>/<action>/ (ch_login, ch_login2, ch_addmember, ch_getmemberpoints,
// ch_saverewardpoints, seg_saveredeempoints, ch_getmemberotp, ch_validateotp, ch_get_rewardpoints_new,
// reversepoints[.php], redeempointsreverse, seg_calculateredeempointsvalue), answered in the shapes
// WebSync parses. Merchants, members, points, OTPs and receipts are kept in memory; one merchant
// (store1 / store1pass, id 101) is there from the start. A wrong merchant login gets merchantid "0".
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;

namespace ApiServer
{
    public class LoyaltyApi : IApiHandler
    {
        public class Merchant { public int Id; public string UserName, Password; public decimal PointsPer100 = 1, PointValue = 0.5m; }
        public class Member { public int Id, MerchantId; public string FirstName, LastName, Mobile, Email, Card, Password, Otp; public decimal Points; }
        public class Receipt { public int Id, MerchantId, MemberId; public string Number; public bool Redeem, Reversed; public decimal Points; }

        public readonly List<Merchant> Merchants = new List<Merchant> { new Merchant { Id = 101, UserName = "store1", Password = "store1pass" } };
        public readonly List<Member> Members = new List<Member>();
        public readonly List<Receipt> Receipts = new List<Receipt>();
        readonly Random random = new Random();
        static readonly string[] Actions = { "ch_login", "ch_login2", "ch_addmember", "ch_getmemberpoints",
            "ch_saverewardpoints", "seg_saveredeempoints", "ch_getmemberotp", "ch_validateotp", "ch_get_rewardpoints_new",
            "reversepoints", "redeempointsreverse", "seg_calculateredeempointsvalue" };
        // Replies to the reverse calls end in 24 blank characters, which the callers cut off.
        static readonly string Trailer = string.Concat(Enumerable.Repeat("\r\n", 12));

        public bool Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            string action = path.Substring(path.LastIndexOf('/') + 1);
            if (action.EndsWith(".php"))
                action = action.Substring(0, action.Length - 4);
            if (context.Request.HttpMethod != "POST" || !Actions.Contains(action))
                return false;
            string reply;
            lock (Members)
                reply = Answer(action, Server.Form(body));
            Server.Reply(context, reply);
            return true;
        }

        string Answer(string action, NameValueCollection f)
        {
            Merchant merchant = Merchants.FirstOrDefault(m => m.Id.ToString() == (f["merchantid"] ?? f["storeid"] ?? f["sid"]));
            Member member = Members.FirstOrDefault(m => m.Id.ToString() == f["userid"] && (merchant == null || m.MerchantId == merchant.Id));
            switch (action)
            {
                case "ch_login":
                    Merchant login = Merchants.FirstOrDefault(m => m.UserName == f["username"] && m.Password == f["password"]);
                    return login == null ? Json(Row("merchantid", "0", "Msg", "Invalid username or password")) : Json(Row("merchantid", login.Id.ToString()));
                case "ch_login2":
                    Member user = Members.FirstOrDefault(m => new[] { m.Mobile, m.Email, m.Card }.Contains(f["username"]) && m.Password == f["password"]);
                    return user == null ? Json(Row("id", "0", "Msg", "Invalid username or password")) : Json(Row("id", user.Id.ToString(), "points", user.Points));
                case "ch_addmember":
                    if (merchant == null || string.IsNullOrEmpty(f["mobileno"]))
                        return "Failure\n" + Json(Row("id", "0", "Msg", "merchantid and mobileno are required"));
                    if (Members.Any(m => m.MerchantId == merchant.Id && m.Mobile == f["mobileno"]))
                        return "Failure\n" + Json(Row("id", "0", "Msg", "Mobile No " + f["mobileno"] + " is already a member"));
                    member = new Member { Id = Members.Count + 1, MerchantId = merchant.Id, FirstName = f["firstname"], LastName = f["lastname"],
                        Mobile = f["mobileno"], Email = f["emailid"], Card = f["cardno"], Password = f["password"] };
                    Members.Add(member);
                    return "Success\n" + Json(Row("id", member.Id.ToString()));
                case "ch_getmemberpoints":
                    member = Members.FirstOrDefault(m => merchant != null && m.MerchantId == merchant.Id
                        && (Same(m.Email, f["emailid"]) || Same(m.Mobile, f["mobileno"]) || Same(m.Card, f["cardno"])));
                    return member == null ? "[]" : Json(Row("id", member.Id.ToString(), "points", member.Points, "firstname", member.FirstName, "mobileno", member.Mobile));
                case "ch_getmemberotp":
                    if (member == null || member.Mobile != f["mobile"])
                        return Json(Row("Msg", "No member " + f["userid"] + " with Mobile No " + f["mobile"]));
                    member.Otp = random.Next(100000, 1000000).ToString();
                    Console.WriteLine("loyalty: OTP " + member.Otp + " for member " + member.Id + " sent to " + member.Mobile);
                    return Json(Row("OTP", member.Otp));
                case "ch_validateotp":
                    return member != null && member.Otp != null && member.Otp == f["otp"] ? Json(Row("id", member.Id.ToString())) : Json(Row("id", "0", "Msg", "Invalid OTP"));
                case "ch_get_rewardpoints_new":
                    if (merchant == null || !Number(f["purchasevalue"], out decimal purchase))
                        return Json(Row("Msg", "merchantid and purchasevalue are required"));
                    return Json(Row("v_reward_points", purchase * merchant.PointsPer100 / 100));
                case "seg_calculateredeempointsvalue":
                    if (merchant == null || !Number(f["redeempoints"], out decimal redeem))
                        return new JavaScriptSerializer().Serialize(Row("Msg", "storeid and redeempoints are required"));
                    return new JavaScriptSerializer().Serialize(Row("discount_on_redeempoints", redeem * merchant.PointValue));
                case "ch_saverewardpoints":
                case "seg_saveredeempoints":
                    bool isRedeem = action == "seg_saveredeempoints";
                    if (member == null || merchant == null)
                        return Json(Row("Msg", "No member " + f["userid"] + " for merchant " + f["merchantid"]));
                    if (!Number(isRedeem ? f["redeempoints"] : f["rewardpoints"], out decimal points) || points <= 0)
                        return Json(Row("Msg", "Invalid points"));
                    if (isRedeem && (member.Otp == null || member.Otp != f["otp"]))
                        return Json(Row("Msg", "Invalid OTP"));
                    if (isRedeem && points > member.Points)
                        return Json(Row("Msg", "Only " + member.Points + " points to redeem"));
                    member.Points += isRedeem ? -points : points;
                    if (isRedeem)
                        member.Otp = null;
                    var receipt = new Receipt { Id = Receipts.Count + 1, MerchantId = merchant.Id, MemberId = member.Id, Redeem = isRedeem, Points = points,
                        Number = isRedeem ? f["receiptno"] : f["recieptnumber"] };
                    Receipts.Add(receipt);
                    return Json(Row("id", receipt.Id.ToString(), isRedeem ? "Redeem Points" : "Points", points, "totalpoints", member.Points));
                default: // reversepoints, redeempointsreverse
                    string number = f["receiptno"] ?? f["recieptnumber"];
                    Receipt done = Receipts.LastOrDefault(r => merchant != null && r.MerchantId == merchant.Id && !string.IsNullOrEmpty(number)
                        && r.Number == number && r.Redeem == (action == "redeempointsreverse") && !r.Reversed);
                    if (done == null)
                        return Json(Row("Msg", "No Transaction Of Receipt No  .")) + Trailer;
                    done.Reversed = true;
                    Members.First(m => m.Id == done.MemberId).Points += done.Redeem ? done.Points : -done.Points;
                    return Json(Row("id", done.Id.ToString(), "Msg", "Points Of Receipt No " + number + " Reversed .")) + Trailer;
            }
        }

        static bool Same(string kept, string asked) => !string.IsNullOrEmpty(asked) && kept == asked;

        static bool Number(string text, out decimal value) => decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value);

        static Dictionary<string, object> Row(params object[] pairs)
        {
            var row = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
                row[(string)pairs[i]] = pairs[i + 1];
            return row;
        }

        static string Json(Dictionary<string, object> row) => new JavaScriptSerializer().Serialize(new[] { row });
    }
}
