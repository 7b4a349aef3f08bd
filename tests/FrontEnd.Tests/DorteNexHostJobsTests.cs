/*
 * Runs the DorteNex calls against a local HTTP test server, a MySQL database named dortenex and,
 * for the hardware tests, child processes, then checks the strings they return. xUnit builds one
 * DorteNexApis for the whole class. It starts the server, writes acmesettings.ini with the
 * server's base URL into a temporary folder, makes that folder current and overwrites the static
 * URL fields that may already hold older addresses. Because the server is shared, tests either
 * clear the handler lists they count or use their own tenant ids. Quiet closes modal message boxes
 * with a WinForms timer and can record their text, and windows the code opens are driven through
 * Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ApiServer;
using DorteNex;
using MySql.Data.MySqlClient;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>The web API stand-ins, and a settings folder whose acmesettings.ini [Urls] points at them.</summary>
    public sealed class DorteNexApis : IDisposable
    {
        /// <summary>
        /// Started once per test class; its BaseUrl goes into the settings file and into the static
        /// URL fields below.
        /// </summary>
        public readonly Server Server = Server.Start();
        /// <summary>
        /// The Guid makes the folder name unique for each fixture instance, so the settings file
        /// written here is not shared with another run.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "dortenex-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The process-wide current folder and connection limit are saved here so Dispose can put
        /// them back for test classes that run later.
        /// </summary>
        readonly string before = Environment.CurrentDirectory;
        readonly int limit = System.Net.ServicePointManager.DefaultConnectionLimit;

        public DorteNexApis()
        {
            // The folder must exist before acmesettings.ini is written into it.
            Directory.CreateDirectory(Folder);
            // The calls leave their responses open; Mono keeps such a connection busy until it is collected.
            System.Net.ServicePointManager.DefaultConnectionLimit = 1000;
            string b = Server.BaseUrl;
            File.WriteAllText(Path.Combine(Folder, "acmesettings.ini"), "[Urls]\nAlbeVikUrl=" + b + "/InfinityAlbeVikrmationModule/\nHelpdesk=" + b
                + "/helpdesk/api/\nShopOrders=" + b + "/opencart/index.php?route=export/order\nBroadcastEndPoint=" + b + "/crm/api\n");
            // The code reads its settings from the current folder; the static addresses may have been read already.
            Environment.CurrentDirectory = Folder;
            // The private static fields are set by reflection. If a name no longer matches,
            // GetField returns null and SetValue throws, so the fixture fails instead of leaving
            // the old addresses in place.
            typeof(AlbeVikCallApi).GetField("url", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, b + "/InfinityAlbeVikrmationModule/");
            typeof(AlbeVikCallApi).GetField("helpdesk", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, b + "/helpdesk/api/");
            typeof(BroadCastApi).GetField("EndPoint", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, b + "/crm/api");
        }

        public void Dispose()
        {
            // The current folder is restored before the temporary folder is deleted, so the folder
            // being removed is no longer the working directory.
            Environment.CurrentDirectory = before;
            System.Net.ServicePointManager.DefaultConnectionLimit = limit;
            // The server is stopped before its settings folder is deleted.
            Server.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// IClassFixture hands every test the same DorteNexApis instance, so server-side lists and
    /// tokens carry over from test to test in whatever order xUnit runs them.
    /// </summary>
    public class DorteNexHostJobsTests : IClassFixture<DorteNexApis>
    {
        /// <summary>
        /// Connection string passed to the calls that log requests or keep state in MySQL tables;
        /// it points at the shared dortenex database.
        /// </summary>
        const string Db = "Server=127.0.0.1;user=AcmeInfi;password=acme;database=dortenex";
        readonly DorteNexApis apis;
        readonly string b;

        public DorteNexHostJobsTests(DorteNexApis apis)
        {
            this.apis = apis;
            // The base URL is cached so tests can build request addresses under the server.
            b = apis.Server.BaseUrl;
        }

        /// <summary>Runs the call, closing each message box it shows and keeping its text.</summary>
        static T Quiet<T>(Func<T> call, List<string> shown = null)
        {
            // A WinForms timer ticks on the thread that created it, and only while that thread
            // pumps messages. A modal message box runs its own message loop, so the tick still
            // fires while call() is blocked inside the box.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Only modal forms owned by this thread are closed. ToList takes a copy first,
                    // because closing a form removes it from OpenForms while the loop is still
                    // running.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !f.InvokeRequired).ToList())
                    {
                        // If the form's type has a private msgbox_text field, its value is
                        // recorded; otherwise the form's caption is. When shown is null, nothing
                        // is recorded.
                        shown?.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) ?? form.Text);
                        form.Close();
                    }
                };
                timer.Start();
                // The using block disposes the timer as soon as call returns, so no later tick
                // closes a form opened by another test.
                return call();
            }
        }

        internal static string RepoFile(string path)
        {
            // The search starts at the test binaries' folder and climbs one parent at a time until
            // it finds FrontEnd.sln.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "FrontEnd.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            // The given relative path is resolved against the folder that holds FrontEnd.sln.
            return Path.Combine(dir, path);
        }

        string Auth(string tenant)
        {
            // The first space-separated field of getToken's answer is taken as the token.
            string token = AlbeVikCallApi.getToken("{\"userName\":\"admin\",\"password\":\"admin123\"}").Split(' ')[0];
            // The JSON members are returned without braces so a caller can splice more members in,
            // for example "{" + a + ",\"userId\":\"x\"}".
            string a = "\"authToken\":\"" + token + "\",\"tenantId\":\"" + tenant + "\"";
            // The tenant is registered before any tenant call uses it. Each test passes its own
            // tenant id because the server is shared.
            AlbeVikCallApi.addTenant("{" + a + "}");
            return a;
        }

        [Fact]
        public void DashboardCallsTakeTheTokenFromGetTokenAndAnswerErrorMsgAndErrorCode()
        {
            // Wrong credentials come back as a single space, with neither status nor token.
            Assert.Equal(" ", AlbeVikCallApi.getToken("{\"userName\":\"admin\",\"password\":\"wrong\"}"));
            string token = AlbeVikCallApi.getToken("{\"userName\":\"admin\",\"password\":\"admin123\"}").Split(' ')[0];
            // The dashboard calls answer with the HTTP status code, a space, then the server's
            // message.
            Assert.Equal("200 Tenant A1 added", AlbeVikCallApi.addTenant("{\"authToken\":\"" + token + "\",\"tenantId\":\"A1\"}"));
            // An unknown token is refused with status 401 and the server's message.
            Assert.Equal("401 Invalid or expired token", AlbeVikCallApi.addTenant("{\"authToken\":\"stolen\",\"tenantId\":\"A2\"}"));
            // An empty body is refused with 400 before any tenant check.
            Assert.Equal("400 Request is not a JSON object", AlbeVikCallApi.addBranch(""));
        }

        [Fact]
        public void RatesComeBackAsFourteenPipeFieldsInTheCallersOrder()
        {
            string a = Auth("R1");
            // Three rates are posted, and the answer reports that count.
            Assert.Equal("200 3 rates saved", AlbeVikCallApi.uploadRateData("{" + a + ",\"userId\":\"asha\",\"goldRate\":\"6150.50\",\"silverRate\":\"78.20\",\"smithSilverRate\":\"76\"}"));
            // Splitting the answer on '|' gives 15 fields: status, tenant and user first, then
            // field 3, which is not checked here.
            string[] fields = AlbeVikCallApi.downloadRateData("{" + a + "}").Split('|');
            Assert.Equal(new[] { "200", "R1", "asha" }, fields.Take(3));
            // Fields 4 to 12 are the rate slots. The posted values land at 4, 5 and 12, with empty
            // slots between them; fields 13 and 14 are not checked.
            Assert.Equal(new[] { "6150.50", "78.20", "", "", "", "", "", "", "76" }, fields.Skip(4).Take(9));
            Assert.Equal(15, fields.Length);
        }

        [Fact]
        public void PendingRequestAndPassingDataComeAsFieldsAfterASpace()
        {
            string a = Auth("Q1");
            // With no pending request for the tenant, the answer is just "404".
            Assert.Equal("404", AlbeVikCallApi.GetUploadDownloadData("{" + a + "}"));
            // The request is added directly to the server handler's list rather than sent over
            // HTTP, with an empty status and numeric user and type values.
            apis.Server.Handler<AlbeVikApi>().Requests.Add(new Dictionary<string, object> { { "tenantId", "Q1" }, { "status", "" }, { "userId", 7 }, { "requestType", 2 },
                { "requestId", 41 }, { "reqparam1", "SALES" }, { "date", "30/04/2024" }, { "time", "10:00:00" } });
            // A found request comes back as a leading space followed by pipe-separated fields:
            // user, type, first parameter, empty parameter slots, request id, date and time.
            Assert.Equal(" 7|2|SALES||||||||||41|30/04/2024|10:00:00|", AlbeVikCallApi.GetUploadDownloadData("{" + a + "}"));

            AlbeVikCallApi.PostPassingData("{" + a + ",\"ownCode\":\"501\",\"passedBy\":\"7\",\"passingType\":\"2\"}");
            // Passing data is dated with today's date in dd/MM/yyyy and looked up by ownCode.
            Assert.Equal(" 7|2|" + DateTime.Now.ToString("dd/MM/yyyy") + "|501|", AlbeVikCallApi.downloadPassingData("{" + a + ",\"ownCode\":\"501\"}"));
            // An ownCode with no passing data answers an empty string.
            Assert.Equal("", AlbeVikCallApi.downloadPassingData("{" + a + ",\"ownCode\":\"502\"}"));
        }

        [Fact]
        public void HelpdeskTicketsArePostedByRequestTypeAndReadWithoutPrivateMessages()
        {
            // An unknown request type (9) answers "Wrong input parameters".
            Assert.Equal("Wrong input parameters", AlbeVikCallApi.albeVikPostReq("{}", 9));
            // Type 2 returns the server's raw JSON, while type 3 below returns only the ticket
            // number.
            string raw = AlbeVikCallApi.albeVikPostReq("{\"name\":\"Asha\",\"email\":\"asha@example.com\",\"subject\":\"Printer\",\"message\":\"Label printer stops\"}", 2);
            Assert.Contains("\"errorCode\":\"1\"", raw);
            Assert.Equal("2002", AlbeVikCallApi.albeVikPostReq("{\"name\":\"Asha\",\"email\":\"asha@example.com\",\"subject\":\"Rates\",\"message\":\"No rates\"}", 3));

            // Reads ticket 1 back by id and e-mail.
            string[] ticket = AlbeVikCallApi.albeVikGetReq("id=1&email=asha@example.com", 3).Split('|');
            Assert.Equal(new[] { "", "1", "Asha", "Label printer stops" }, ticket.Take(4));
            // Skip(6) covers fields 6 to 10, so field 7 must equal field 4; field 5 is not
            // checked.
            Assert.Equal(new[] { "Open", ticket[4], "Label printer stops", "Printer", "" }, ticket.Skip(6));
            // A ticket asked for with another e-mail comes back as eight empty fields (seven
            // pipes).
            Assert.Equal("|||||||", AlbeVikCallApi.albeVikGetReq("id=1&email=other@example.com", 3));
            // Request type 4 lists by e-mail and gives 15 fields.
            Assert.Equal(15, AlbeVikCallApi.albeVikGetReq("email=asha@example.com", 4).Split('|').Length);
        }

        [Fact]
        public void ShopOrdersComeAsPipeFieldsWithTheirProductsAfterCedillas()
        {
            // The shared order list is cleared so the order posted next is number 1.
            apis.Server.Handler<ShopApi>().Orders.Clear();
            // The order is placed by posting straight to the server, not through the code under
            // test.
            new System.Net.WebClient().UploadString(b + "/opencart/index.php?route=api/order/add",
                "{\"firstname\":\"Ravi\",\"email\":\"ravi@example.com\",\"products\":[{\"name\":\"Chain\",\"quantity\":\"2\",\"price\":\"35000\"}]}");
            string orders = AlbeVikCallApi.getOrderDetails();
            // 'Ç' separates parts of the answer; the first part is the order's own pipe-separated
            // fields.
            string[] order = orders.Split('Ç')[0].Split('|');
            Assert.Equal(new[] { "", "1" }, order.Take(2));
            Assert.Equal("Ravi", order[9]);
            // The order total is 2 × 35000 = 70000, printed with four decimals. It is found by
            // counting 16 fields back from the end of the order part.
            Assert.Equal("70000.0000", order[order.Length - 16]);
            // The part after the first 'Ç' holds the product line: its numbers, name, quantity 2,
            // unit price and line total.
            Assert.Equal(new[] { "1", "1", "", "Chain", "", "2", "35000.0000", "70000.0000", "", "", "", "" }, orders.Split('Ç').Skip(1));
        }

        /// <summary>
        /// Sends with the same three header values the tests pass to the code under test, which the
        /// server accepts.
        /// </summary>
        static string Send(string url, string body) =>
            new System.Net.WebClient { Headers = { ["Authorization"] = "Bearer token1", ["X-key"] = "xkey1", ["sProgramKey"] = "program1" } }.UploadString(url, body);

        [Fact]
        public void ArrivalsComeInFixedWidthFieldsAndRefusalsAfterAHash()
        {
            string s = b + "/sellato/";
            // Arrivals are cleared so the two added below get tokens T0001 and T0002.
            apis.Server.Handler<SellatoApi>().Arrivals.Clear();
            Send(s + "addCustomerArrival", "{\"customerName\":\"Ravi\",\"mobileNo\":\"9800000002\",\"crmItemTag\":\"RING\",\"items\":[\"R1\",\"R2\"]}");
            Send(s + "addCustomerArrival", "{\"customerName\":\"Meena\",\"mobileNo\":\"9800000003\",\"crmItemTag\":\"RING\",\"items\":[\"R2\"]}");
            string[] keys = { "Bearer token1", "xkey1", "program1" };
            // Each arrival is fixed width: the name padded to 51 characters, the token padded to
            // 11 ("T0001" plus six spaces), then the 10-digit mobile and a space.
            Assert.Equal("Ravi".PadRight(51) + "T0001      9800000002 " + "Meena".PadRight(51) + "T0002      9800000003 ",
                AlbeVikCallApi.getPendingTokensWithCustDetails("{}", keys[0], keys[1], keys[2], s + "getPendingTokensWithCustDetails", Db));
            // A body that is not JSON comes back as '#', the server's message and a comma.
            Assert.Equal("#Request body is not a JSON object,", AlbeVikCallApi.getPendingTokensWithCustDetails("", keys[0], keys[1], keys[2], s + "getPendingTokensWithCustDetails", Db));
            // A wrong Authorization value is reported with the same text as a server that does not
            // answer.
            Assert.Equal("# Server Not Responding . ", AlbeVikCallApi.getPendingTokensWithCustDetails("{}", "Bearer x", keys[1], keys[2], s + "getPendingTokensWithCustDetails", Db));
            // R2 arrives twice but is listed once under the RING tag. Items are joined with
            // commas, and '$' closes the tag's group.
            Assert.Equal("RING|R1,R2,$", AlbeVikCallApi.CustomerArrivalItemDetails("{}", keys[0], keys[1], keys[2], s + "customerArrivalItemDetails", Db));
            // The tag is padded to 20 characters and the count (2) to 5, followed by 30 blanks,
            // each field ending with a comma.
            Assert.Equal("RING".PadRight(20) + ",2    ," + new string(' ', 30) + ",", AlbeVikCallApi.CustomerArrivalCount("{}", keys[0], keys[1], keys[2], s + "customerArrivalCount", Db));
            // The same bad body gives a fixed "# Response Error" from the count call.
            Assert.Equal("# Response Error", AlbeVikCallApi.CustomerArrivalCount("", keys[0], keys[1], keys[2], s + "customerArrivalCount", Db));
        }

        [Fact]
        public void ACouponIsValidatedLockedAndRedeemedOnce()
        {
            string s = b + "/sellato/";
            string items = ",\"items\":[{\"lineItemNo\":1,\"itemName\":\"Ring\",\"catName\":\"RING\",\"itemValue\":50000,\"labour\":3000}]}";
            // The steps below run in order and depend on the coupon's state on the server:
            // validate, refuse an unlocked redemption, lock, refuse a second lock, redeem, then
            // fail validation.
            string valid = AlbeVikCallApi.ValidateDiscountCoupon("{\"coupons\":[\"CPN5\"]" + items, "Bearer token1", "xkey1", "program1", s + "validateDiscountCoupon", Db, 1, 1);
            // The expected answer lists coupon CPN5 with 2650, then fixed-width line fields padded
            // to 10 or 40 characters, where 2500 and 150 add up to the line's 2650. The total
            // follows '*'.
            Assert.Equal("CPN5,2650|$2500      ,0         ," + "Ring".PadRight(40) + ",0         ,0         ," + "RING".PadRight(40) + ",150       ,2650      ,1         |*2650      ,Valid     %          ", valid);
            // A wrong program key is reported as the server not responding.
            Assert.Equal("#Error ! server not responding", AlbeVikCallApi.PerformDocOperations("{}", "Bearer token1", "xkey1", "program2", s + "performDocOperations", Db));
            // Redemption is refused while the coupon is not locked.
            Assert.Equal("#Not saved,Coupon CPN5 is not locked", AlbeVikCallApi.PerformDocOperations("{\"docOwnCode\":9001,\"coupons\":[\"CPN5\"]}", "Bearer token1", "xkey1", "program1", s + "performDocOperations", Db));
            // The first lock answers "LOCKED"; locking again below answers with an "#Error" text.
            Assert.Equal("LOCKED", AlbeVikCallApi.LockUnlockCoupon("{\"couponNo\":\"CPN5\",\"lock\":true}", "Bearer token1", "xkey1", "program1", s + "lockUnlockCoupon", Db));
            Assert.StartsWith("#Error", AlbeVikCallApi.LockUnlockCoupon("{\"couponNo\":\"CPN5\",\"lock\":true}", "Bearer token1", "xkey1", "program1", s + "lockUnlockCoupon", Db));
            // After the lock, redemption answers "Success" followed by the document's own code.
            Assert.Equal("Success,9001", AlbeVikCallApi.PerformDocOperations("{\"docOwnCode\":9001,\"coupons\":[\"CPN5\"]}", "Bearer token1", "xkey1", "program1", s + "performDocOperations", Db));
            // A redeemed coupon no longer validates.
            Assert.Equal("#Coupon CPN5 is not valid%          ", AlbeVikCallApi.ValidateDiscountCoupon("{\"coupons\":[\"CPN5\"]" + items, "Bearer token1", "xkey1", "program1", s + "validateDiscountCoupon", Db, 1, 1));
        }

        [Fact]
        public void SalesDataIsKeptAndDeletedOnlyWithTheRightKeys()
        {
            string s = b + "/sellato";
            // A successful save answers "1".
            Assert.Equal("1", AlbeVikCallApi.AddSalesRecords("{\"data\":[{\"date\":\"2024-04-30\",\"amount\":125000}]}", "Bearer token1", "xkey1", "program1", s));
            var shown = new List<string>();
            // A wrong X-key makes the delete answer "0" and show exactly one message box carrying
            // the HTTP 401 status.
            Assert.Equal("0", Quiet(() => AlbeVikCallApi.DeleteSalesRecords("{\"date\":\"2024-04-30\"}", "Bearer token1", "bad", "program1", s), shown));
            Assert.Contains("(401)", Assert.Single(shown));
        }

        [Fact]
        public void MessagesGoOutThroughTheGatewaysAndRefusalsComeBack()
        {
            // An accepted send answers an empty string.
            Assert.Equal("", AlbeVikCallApi.SendWhatsApp(b + "/whatsapp/api/send?apikey=wakey1&mobile=919800000001&message=Order%20ready"));
            // A refused key comes back as text that includes the WebException message with status
            // 401.
            Assert.StartsWith("#Error in Customer Count ->Server Not Responding/System.Net.WebException: The remote server returned an error: (401)",
                AlbeVikCallApi.SendWhatsApp(b + "/whatsapp/api/send?apikey=wrong&mobile=919800000001&message=Hi"));
            // Only the accepted send is recorded, with its message URL-decoded from Order%20ready
            // to "Order ready".
            Assert.Equal(new KeyValuePair<string, string>("919800000001", "Order ready"), Assert.Single(apis.Server.Handler<WhatsAppApi>().Sent));

            Assert.Equal("Success: message 1 sent to 9800000001", SMS.SendSMSApi(b + "/SMSApi/send?userid=acme&password=p&mobile=9800000001&msg=Bill"));
            // A missing user id is refused with 400, and that status text is returned.
            Assert.Contains("(400) Bad Request", SMS.SendSMSApi(b + "/SMSApi/send?userid=&mobile=9800000001&msg=Bill"));
            var shown = new List<string>();
            // CallDotNet shows one message box with the passed text and returns a fixed string.
            Assert.Equal("This text returned from .NET", Quiet(() => SMS.CallDotNet("Hi"), shown));
            Assert.Equal(new[] { "Message Box in .NET showing Hi from Clarion." }, shown);
        }

        /// <summary>
        /// Split on '|', the three keys come out in order: X-key, program key, authorization.
        /// </summary>
        const string Keys = "xkey1|program1|Bearer token1";

        /// <summary>
        /// The keys are passed to the callback in the same order as in Keys.
        /// </summary>
        static string Loyalty(Func<string, string, string, string> call) { var k = Keys.Split('|'); return call(k[0], k[1], k[2]); }

        [Fact]
        public void ASaleIssuesACardAndItsPointsAreAskedForAndReturned()
        {
            string u = b + "/sellato/";
            // A sale document with two items, each with its own inventory code and amounts.
            string sale = "{\"docAction\":\"ADD\",\"docOwnCode\":8001,\"docNo\":\"S/8001\",\"custName\":\"Ravi\",\"mobNo\":\"9811111111\",\"items\":["
                + "{\"itemInvOwnCode\":1,\"itemCode\":714,\"itemName\":\"Ring\",\"amount\":50000,\"labour\":3000},{\"itemInvOwnCode\":2,\"itemCode\":744,\"itemName\":\"Stud\",\"amount\":20000,\"dia\":12000}]}";
            string done = Loyalty((x, p, a) => SellatoLoyalty.PerformLoyaltyOps(x, p, a, sale, u, Db));
            // The answer is pipe-separated, opening and closing with a pipe, and carries the card
            // number LC00001 issued for the sale.
            Assert.Equal("|True|ADD|8001|S/8001|Ravi|9811111111|LC00001|920|True|True|0|0|820|0|False|100|", done);
            using (var con = new MySqlConnection(Db))
            {
                con.Open();
                // The same answer is also logged in APIRequestTable under the module name shown.
                // The newest row for this exact request body is the one compared.
                var cmd = new MySqlCommand("SELECT Response FROM APIRequestTable WHERE ApiModule='Sellato Loyalty-PerformLoyatyOps' AND RequestJson=@r ORDER BY Apiowncode DESC LIMIT 1", con);
                cmd.Parameters.AddWithValue("@r", sale);
                Assert.Equal(done, cmd.ExecuteScalar());
            }
            // The card is dated from today and runs two years.
            Assert.Equal("|cardExist:True|custExist:True|LC00001|Ravi|9811111111|GOLD|POINTS|920|" + DateTime.Today.ToString("dd/MM/yyyy") + "|" + DateTime.Today.AddYears(2).ToString("dd/MM/yyyy") + "|N|",
                Loyalty((x, p, a) => SellatoLoyalty.GetLoyaltyCardDetails(x, p, a, "{\"mobNo\":\"9811111111\"}", "true", u, Db)));
            // An unknown mobile gives only "|cardExist:False|".
            Assert.Equal("|cardExist:False|", Loyalty((x, p, a) => SellatoLoyalty.GetLoyaltyCardDetails(x, p, a, "{\"mobNo\":\"9800009999\"}", "false", u, Db)));
            // A flag that is neither "true" nor "false" gives an empty string.
            Assert.Equal("", Loyalty((x, p, a) => SellatoLoyalty.GetLoyaltyCardDetails(x, p, a, "{\"mobNo\":\"9811111111\"}", "yes", u, Db)));

            Assert.Equal("9000001", Loyalty((x, p, a) => SellatoLoyalty.OtpGenerationApiSellatoLoyalty(x, p, a, "{\"cardNo\":\"LC00001\",\"redeemPts\":300}", u, Db)));

            var shown = new List<string>();
            // Returning item 2 of sale 8001 gives its points (260) without showing any message
            // box.
            Assert.Equal("|260|2|Stud|260|", Quiet(() => Loyalty((x, p, a) => SellatoLoyalty.LoyaltySalesReturn(x, p, a, "{\"docOwnCode\":8001,\"items\":[{\"itemInvOwnCode\":2}]}", u, Db)), shown));
            Assert.Empty(shown);
        }

        [Fact]
        public void LoyaltySchemeAndConversionAnswerAndRefusalsComeBetweenPipes()
        {
            string u = b + "/sellato/";
            // Scheme details for two lines, returned as pipe-separated fields.
            Assert.Equal("|50|False|POINTS|100|100|0|100|LC|100|570|0|True|", Loyalty((x, p, a) => SellatoLoyalty.GetLoyaltySchemeDetails(x, p, a,
                "{\"items\":[{\"lineItemNo\":1,\"amount\":50000,\"labour\":3000},{\"lineItemNo\":2,\"amount\":1000}]}", false, u, Db)));
            // 250 points convert to an amount of 125.
            Assert.Equal("125", Loyalty((x, p, a) => SellatoLoyalty.LUnitConversion(x, p, a, "{\"pointsToAmt\":true,\"value\":250}", true, u, Db)));
            // Refusals come back as |Error:True| followed by the server's message and a closing
            // pipe.
            Assert.Equal("|Error:True|Request body is not a JSON object|", Loyalty((x, p, a) => SellatoLoyalty.LUnitConversion(x, p, a, "", true, u, Db)));
            Assert.Equal("|Error:True|Invalid X-key, sProgramKey or Authorization|", SellatoLoyalty.GetLoyaltySchemeDetails("xkey1", "program1", "Bearer stolen", "{}", false, u, Db));
            // Port 1 on the local host is not served, so the call fails and answers with an
            // |Exception| prefix.
            Assert.StartsWith("|Exception|", Loyalty((x, p, a) => SellatoLoyalty.LUnitConversion(x, p, a, "{}", true, "http://127.0.0.1:1/", Db)));
        }

        [Fact]
        public void ABroadcastMessageIsStoredShownOnceAndMarkedReadFromItsWindow()
        {
            using (var con = new MySqlConnection(Db))
            {
                con.Open();
                // The local table is emptied so message id 1 counts as new and is shown.
                new MySqlCommand("DELETE FROM BroadcastDetailsTable", con).ExecuteNonQuery();
            }
            var crm = apis.Server.Handler<BroadcastApi>();
            crm.Messages.Clear();
            // The message is active from one day before now to one day after.
            crm.Messages.Add(new Dictionary<string, object> { { "id", 1 }, { "MessageTarget", 1 }, { "CustomerCode", 501 }, { "RoleCode", 2 }, { "MessageTitle", "Price list" },
                { "MessageDesc", "New rates" }, { "DateFrom", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss") }, { "ToDate", DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss") }, { "Active", 1 } });
            string ask = "{\"messagetarget\":1,\"customercode\":501,\"companycode\":1,\"rolecode\":2}";
            string shown = null;
            // BroadCastMsg does not return while the window is open, so a background task watches
            // for the window. It checks every 100 ms for at most 200 rounds (20 s) and stops once
            // shown is set.
            Task reader = Task.Run(() =>
            {
                for (int i = 0; i < 200 && shown == null; i++, Thread.Sleep(100))
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is broadcastform && f.Visible).ToList())
                        form.Invoke((Action)(() =>
                        {
                            if (form.Controls.OfType<TextBox>().First().Text == "")
                                return; // not loaded yet
                            // The window's caption and first text box supply the title and the
                            // description.
                            shown = form.Text + ": " + form.Controls.OfType<TextBox>().First().Text;
                            form.Controls.OfType<Button>().First(c => c.Text == "Mark as read").PerformClick();
                        }));
            });
            Assert.Equal("success", BroadCastApi.BroadCastMsg(ask, Db));
            // The reader has finished by now, so shown can be checked without a race.
            reader.Wait();
            Assert.Equal("Price list: New rates", shown);
            shown = "not again";
            Assert.Equal("success", BroadCastApi.BroadCastMsg(ask, Db));
            using (var con = new MySqlConnection(Db))
            {
                con.Open();
                // Clicking "Mark as read" stored 'Y' for message 1, so the second BroadCastMsg
                // above returned without showing it.
                Assert.Equal("Y", new MySqlCommand("SELECT AllowToMarkAsRead FROM BroadcastDetailsTable WHERE Id=1", con).ExecuteScalar());
            }
            // An empty request answers "Error".
            Assert.Equal("Error", BroadCastApi.BroadCastMsg("", Db));
            Assert.StartsWith(b + "/crm/api/login?token=", BroadCastApi.AutoLogin(ask, Db));
            // Changing the server's token makes AutoLogin fail; it is reset afterwards because the
            // server is shared with other tests.
            crm.Token = "rotated";
            Assert.Equal("Error", BroadCastApi.AutoLogin(ask, Db));
            crm.Token = "YOUR_API_TOKEN";
        }

        [Fact]
        public void ImagesBecomePdfPagesOneEach()
        {
            string stub = RepoFile("stubs/PresentationFramework/bin/Debug/net48/PresentationFramework.dll");
            // PresentationFramework is loaded from the repository's build when the runtime asks
            // for it.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => new AssemblyName(e.Name).Name == "PresentationFramework" ? Assembly.LoadFrom(stub) : null;
            string a = Path.Combine(apis.Folder, "a.png"), c = Path.Combine(apis.Folder, "c.png"), pdf = Path.Combine(apis.Folder, "out.pdf");
            // Two 40×30 images are saved, one placed in the second argument and one in the fourth.
            using (var bmp = new System.Drawing.Bitmap(40, 30)) { bmp.Save(a); bmp.Save(c); }
            Assert.Equal("Sucssesful", PdfWithImg.PdfWithImage(pdf, a, "", c, "", "", "", "", ""));
            // Empty path arguments add no page, so two images give two pages.
            Assert.Equal(2, PdfSharp.Pdf.IO.PdfReader.Open(pdf, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).PageCount);
        }

        [Fact]
        public void TheCaptureButtonSavesThePictureUnderTheGivenPrefix()
        {
            string folder = Path.Combine(apis.Folder, "cam");
            var started = DateTime.Now;
            // The timer waits until a WebCamWindow is open and 2 s have passed, then clicks
            // Capture on every tick until the window closes.
            using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    var window = Application.OpenForms.OfType<WebCamWindow>().FirstOrDefault();
                    if (window != null && DateTime.Now - started > TimeSpan.FromSeconds(2))
                        window.Controls.OfType<Button>().First(c => c.Text == "Capture").PerformClick();
                };
                timer.Start();
                // ImageScan blocks until its window closes, and the timer ticks meanwhile in its
                // message loop.
                WebCamClass.ImageScan("Ring_", folder);
            }
            // Exactly one picture is saved, named with the prefix, 14 digits and .jpg.
            string file = Assert.Single(Directory.GetFiles(folder));
            Assert.Matches(@"Ring_\d{14}\.jpg$", file);
            using (var picture = System.Drawing.Image.FromFile(file))
                Assert.Equal(320, picture.Width);
        }

        [Fact]
        public void TheScaleReadingComesThroughTheSerialPort()
        {
            string shim = Path.Combine(apis.Folder, "ptyshim.so"), port = Path.Combine(apis.Folder, "scale1"), device = Path.Combine(apis.Folder, "scale2");
            // Builds the preload library from the repository's C source.
            Process.Start(new ProcessStartInfo("gcc", "-shared -fPIC -o " + shim + " " + RepoFile("stubs/SerialDevice/ptyshim.c") + " -ldl") { UseShellExecute = false }).WaitForExit();
            // socat creates a linked pair of pseudo-terminals: the code reads from the port link
            // while the device script writes to the other end.
            Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + port + " pty,raw,echo=0,link=" + device) { UseShellExecute = false });
            Process scale = null;
            try
            {
                // Waits up to 50 × 100 ms for socat to create the device link.
                for (int i = 0; i < 50 && !File.Exists(device); i++)
                    Thread.Sleep(100);
                // The device script is given the device path and the reading 12.345.
                scale = Process.Start(new ProcessStartInfo("/usr/bin/python3", RepoFile("stubs/SerialDevice/scale.py") + " " + device + " 12.345") { UseShellExecute = false });
                Func<string, string, string> read = (reader, name) =>
                {
                    // HostCall.exe runs under mono in a separate process. Its arguments are the
                    // assembly path and type, the method ReadValueFromPort2, the port, and the
                    // settings 9600, None, 8, One, 0.
                    var start = new ProcessStartInfo("mono", RepoFile("examples/HostCall/bin/Debug/net48/HostCall.exe") + " " + reader
                        + " ReadValueFromPort2 " + name + " 9600 None 8 One 0") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
                    start.EnvironmentVariables["LD_PRELOAD"] = shim;
                    start.EnvironmentVariables["HOSTCALL_SECONDS"] = "1";
                    using (Process host = Process.Start(start))
                    {
                        // The host is killed after 30 s so a stuck read cannot hang the test. Its
                        // output is read once it has exited.
                        if (!host.WaitForExit(30000))
                            host.Kill();
                        return host.StandardOutput.ReadToEnd();
                    }
                };
                // The reader argument is an assembly path followed by a type name, separated by a
                // space.
                string dorteNex = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorteNex.dll") + " DorteNex.SerialCommunication";
                // The reading arrives as a full line ending in CRLF.
                Assert.Contains("ST,GS,    12.345 kg\r\n", read(dorteNex, port));
                // A port that does not exist makes the host print "return: Error".
                Assert.EndsWith("return: Error\n", read(dorteNex, port + "-missing"));
                // 007's line read gives up on a scale that has gone quiet.
                scale.Kill();
                // Waits until the device process is gone before the second library reads.
                scale.WaitForExit();
                Assert.EndsWith("return: Error\n", read(RepoFile("007_SerialPortProjectClassLib/bin/Debug/net48/SerialPortProjectClassLib.dll") + " SerialPortProjectClassLib.readfromport", port));
            }
            finally
            {
                // The finally block kills the device script if it still runs, and socat in every
                // case.
                if (scale?.HasExited == false) scale.Kill();
                socat.Kill();
            }
        }
    }
}
