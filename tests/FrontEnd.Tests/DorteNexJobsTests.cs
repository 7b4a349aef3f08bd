/*
 * Rebuilds a private MySQL database and starts a new local HTTP server for each test. It then
 * drives the e-invoice, e-way bill, Nepal bill and card-payment calls, checking their answers, the
 * rows they write and what the server received. xUnit creates a new instance for each test, so the
 * constructor and Dispose run around every one. The constructor writes the settings file, makes
 * its folder current, runs the schema script under the test database name, and runs the seed
 * script with @base holding the server URL. Tests change settings rows with Sql, read results with
 * Row, and wrap calls that may show message boxes in Quiet.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ApiServer;
using DorteNex;
using MySql.Data.MySqlClient;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// DorteNex's e-invoice, e-way bill, IRD and card-terminal jobs against the stand-ins in
    /// stubs/ApiServer and a database of their own (dortenex_jobs_test, db/dortenex.sql plus
    /// Data/DorteNexJobs/seed.sql), made afresh for each test; the current folder holds an
    /// acmesettings.ini whose [Urls] point at the stand-in.
    /// </summary>
    public class DorteNexJobsTests : IDisposable
    {
        /// <summary>
        /// Every helper and every call under test uses this database, which the constructor
        /// recreates before each test.
        /// </summary>
        const string Db = "Server=127.0.0.1;user=AcmeInfi;password=acme;database=dortenex_jobs_test";
        /// <summary>
        /// Computed once per run, before the static constructor needs it.
        /// </summary>
        static readonly string Root = FindRoot();
        /// <summary>
        /// Each test gets its own server, so handler lists start empty and Single() checks hold.
        /// </summary>
        readonly Server server = Server.Start();
        readonly string folder = Path.Combine(Path.GetTempPath(), "dnjobs-" + Guid.NewGuid().ToString("N"));
        readonly string oldFolder = Environment.CurrentDirectory;

        /// <summary>
        /// Runs once before the first instance, so the resolve handler is added only once.
        /// </summary>
        static DorteNexJobsTests()
        {
            // WPF's MessageBox (PresentationFramework) does not exist on Mono: the stand-in prints the text.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => new AssemblyName(e.Name).Name == "PresentationFramework"
                ? Assembly.LoadFrom(Path.Combine(Root, "stubs/PresentationFramework/bin/Debug/net48/PresentationFramework.dll")) : null;
            // Mono holds a connection until its response is closed, which the callers never do.
            ServicePointManager.DefaultConnectionLimit = 64;
        }

        public DorteNexJobsTests()
        {
            Directory.CreateDirectory(folder);
            // Only the EwayBillByIrn address comes from the file; the other addresses come from
            // seeded rows that use @base.
            File.WriteAllText(Path.Combine(folder, "acmesettings.ini"), "[Urls]\r\nEwayBillByIrn=" + server.BaseUrl + "/eiewb/v1.03/ewaybill\r\n");
            Environment.CurrentDirectory = folder;
            // Allow User Variables=true lets the connector accept @base both in the SET and in the
            // seed script.
            using (var con = new MySqlConnection("Server=127.0.0.1;user=AcmeInfi;password=acme;Allow User Variables=true"))
            {
                con.Open();
                // Dropping first clears anything left behind by an earlier run that did not
                // finish.
                new MySqlCommand("DROP DATABASE IF EXISTS dortenex_jobs_test", con).ExecuteNonQuery();
                // Every "dortenex;" in the schema script is renamed, so its statements act on the
                // test database rather than the shared one.
                new MySqlScript(con, File.ReadAllText(Path.Combine(Root, "db/dortenex.sql")).Replace("dortenex;", "dortenex_jobs_test;")).Execute();
                // @base is set on the same connection the seed script uses next, which lets seeded
                // rows hold the server's URL.
                new MySqlCommand("SET @base = '" + server.BaseUrl + "'", con).ExecuteNonQuery();
                new MySqlScript(con, File.ReadAllText(Path.Combine(Root, "tests/FrontEnd.Tests/Data/DorteNexJobs/seed.sql"))).Execute();
            }
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldFolder;
            server.Dispose();
            Directory.Delete(folder, true);
        }

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "db/dortenex.sql"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        static void Sql(string sql)
        {
            // Each statement opens and closes its own connection.
            using (var con = new MySqlConnection(Db)) { con.Open(); new MySqlCommand(sql, con).ExecuteNonQuery(); }
        }

        static string[] Row(string sql)
        {
            using (var con = new MySqlConnection(Db))
            {
                con.Open();
                using (var r = new MySqlCommand(sql, con).ExecuteReader())
                    return r.Read() ? Enumerable.Range(0, r.FieldCount).Select(i => r.IsDBNull(i) ? null : r.GetValue(i).ToString()).ToArray() : null;
            }
        }

        /// <summary>Runs the call, closing each WinForms message box it shows.</summary>
        static T Quiet<T>(Func<T> call)
        {
            // Uses the same timer approach as the class's other Quiet, without recording text.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        if (!form.InvokeRequired && form.Modal) form.Close();
                };
                timer.Start();
                return call();
            }
        }

        /// <summary>
        /// Decodes the middle part of a JWT from base64url. '-' and '_' become '+' and '/', and the
        /// text is padded with '=' to a multiple of 4: a length of 10 becomes (10+3)/4*4 = 12,
        /// adding two '='.
        /// </summary>
        static string Payload(string jwt) => Encoding.UTF8.GetString(Convert.FromBase64String(jwt.Split('.')[1].Replace('-', '+').Replace('_', '/').PadRight((jwt.Split('.')[1].Length + 3) / 4 * 4, '=')));

        [Fact]
        public void IrnIsGeneratedFromTheInvoiceRowsThenGivesAnEwayBillAndIsCancelled()
        {
            // A quote in the customer's name travels escaped.
            Sql("UPDATE PrimeMasterDetails SET FieldValue = 'BHAVYA \"GOLD\" TRADERS' WHERE mastertype = 7 AND mastercode = 501 AND FieldNo = 10");
            // The server's public key is stored in settings row 61 so the request can be encrypted
            // for it.
            Sql("UPDATE APISettings SET ApiKey4 = '" + server.Handler<EInvoiceIrp>().Gst.PublicKey + "' WHERE owncode = 61");
            Assert.Equal("Success", Quiet(() => IRNApi.GenerateIRNAPI(Db, "1001")));
            var row = Row("SELECT IRN, ACKNO, SIGNEDQRCODE, USEDREQUESTSTRING FROM EInvoiceTable WHERE DOCUMENTOWNCODE = 1001 AND INVOICEACTION = 1");
            // The stored IRN must be the single invoice the server issued.
            Assert.Equal(row[0], server.Handler<EInvoiceIrp>().Gst.Invoices.Single().Irn);
            Assert.Equal("112010000000001", row[1]);
            // The signed QR code's payload carries the document number, escaped inside JSON.
            Assert.Contains("\\\"DocNo\\\":\\\"SI/101\\\"", Payload(row[2]));
            // The invoice total is the document's net amount.
            Assert.Contains("\"TotInvVal\":10300.00", row[3]);
            // 10000 plus 150 CGST plus 150 SGST gives the 10300 total above.
            Assert.Contains("\"AssVal\":10000.00,\"CgstVal\":150.00,\"SgstVal\":150.00", row[3]);
            Assert.Contains("\"LglNm\":\"BHAVYA \\\"GOLD\\\" TRADERS\"", row[3]);

            string qr = Path.Combine(folder, "qr.jpg");
            // "0" means the image was written; the QR image comes out square.
            Assert.Equal("0", IRNApi.GenerateQrCode(row[2], qr));
            using (var image = System.Drawing.Image.FromFile(qr)) Assert.Equal(image.Width, image.Height);

            // The e-way bill request for the IRN travels encrypted with the session key.
            string sek = Row("SELECT ApiKey2 FROM APISettings WHERE owncode = 61")[0];
            // Drops the first 9 and the last 2 characters of the request, leaving only the
            // encrypted text to decrypt with the stored session key.
            string request = IRNApi.GetEwaybillIRNJson(Db, 1001, row[0]);
            Assert.StartsWith("{\"Irn\":\"" + row[0] + "\",", IRNApi.DecryptBySymmetricKeyjson(request.Substring(9, request.Length - 11), sek));
            // Answers "pass", and the bill number is logged in APIRequestTable.
            Assert.Equal("pass", IRNApi.EwayBillAPI(Db, 1001, "{\"Irn\":\"" + row[0] + "\",\"Distance\":350,\"TransMode\":\"1\",\"VehNo\":\"MH12AB1234\"}"));
            Assert.StartsWith("{\"EwbNo\":331000000001,", Row("SELECT ResponseJson FROM APIRequestTable WHERE ApiModule = 'Eway bill'")[0]);
            // An IRN of 64 zeros is unknown to the server and answers "Failed".
            Assert.Equal("Failed", IRNApi.EwayBillAPI(Db, 1001, "{\"Irn\":\"" + new string('0', 64) + "\",\"Distance\":350,\"TransMode\":\"1\",\"VehNo\":\"MH12AB1234\"}"));

            // The IRP's session has run out: the cancel logs in again (with the registration's public key) and encrypts with the new key.
            server.Handler<EInvoiceIrp>().Gst.Sessions.Clear();
            Sql("UPDATE APISettings SET TokenExpiryDate = '2000-01-01 00:00:00' WHERE owncode = 61");
            Sql("UPDATE PrimeMasterDetails SET FieldValue = '" + server.Handler<EInvoiceIrp>().Gst.PublicKey + "' WHERE mastertype = 155 AND FieldNo = 80");
            Assert.Equal("Success", Quiet(() => IRNApi.CancelIRNAPI(Db, "1001")));
            // The cancellation is stored as its own row with INVOICEACTION 2 and CancelFlag 2.
            Assert.Equal(row[0], Row("SELECT IRN FROM EInvoiceTable WHERE DOCUMENTOWNCODE = 1001 AND INVOICEACTION = 2 AND CancelFlag = 2")[0]);
            // A second cancel is refused because the invoice is no longer active.
            Assert.Equal("Failed:Invoice is not active", IRNApi.CancelIRNAPI(Db, "1001"));
        }

        [Fact]
        public void InvoiceOfACustomerWithoutGstinIsRefused()
        {
            Sql("UPDATE APISettings SET ApiKey4 = '" + server.Handler<EInvoiceIrp>().Gst.PublicKey + "' WHERE owncode = 61");
            // The GST lookup of the missing GSTIN fails, the buyer's pin code stays empty and the IRP refuses the request.
            Assert.Equal("Failed :Invalid JSON,", Quiet(() => IRNApi.GenerateIRNAPI(Db, "1002")));
            // A refused request writes no EInvoiceTable row.
            Assert.Null(Row("SELECT * FROM EInvoiceTable"));
            // The GSP callers stop at the failed lookup and hand back "0".
            Assert.Equal("0", Quiet(() => SellatoIRNApi.GenerateSellatoIRNAPI(Db, "1002")));
        }

        [Fact]
        public void EwayBillApiSendsTheDocumentsEwayBillStoresItsNumberAndCancelsItOnce()
        {
            // Points settings row 51 at the server's e-way bill paths and its public key.
            Sql("UPDATE APISettings SET EndPoint = '" + server.BaseUrl + "', HeaderKey1 = '/ewaybillapi/v1.03/auth', HeaderKey2 = '/ewaybillapi/v1.03/genewaybill', HeaderKey3 = '/ewaybillapi/v1.03/canewb', "
                + "HeaderKey4 = '/ewaybillapi/v1.03/GetGSTINDetails/', ApiKey4 = '" + server.Handler<EwayBillNic>().Gst.PublicKey + "' WHERE owncode = 51");
            // Both items of the invoice, and totals the stand-in finds equal to their sums.
            Assert.Equal("Success", Quiet(() => EwayBillApi.GenerateEwayBillAPI(Db, "1004")));
            var row = Row("SELECT IRN, STATUS, ACKDT, USEDREQUESTSTRING FROM EInvoiceTable WHERE DOCUMENTOWNCODE = 1004");
            // The row holds the bill number and a validity ending at 11:59:59 PM tomorrow.
            Assert.Equal(new[] { "331000000001", DateTime.Today.AddDays(1).ToString("dd/MM/yyyy") + " 11:59:59 PM" }, row.Take(2));
            Assert.StartsWith(DateTime.Today.ToString("dd/MM/yyyy"), row[2]);
            Assert.Contains("\"docNo\":\"SI/104\",\"docDate\":\"" + DateTime.Today.ToString("dd/MM/yyyy") + "\",\"fromGstin\":\"27AAACA1234A1ZK\"", row[3]);
            // 15000 plus 225 plus 225 gives the 15450 invoice value.
            Assert.Contains("\"totalValue\":15000.00,\"cgstValue\":225.00,\"sgstValue\":225.00,\"igstValue\":0.00,\"cessValue\":0.00,\"cessNonAdvolValue\":0,\"totInvValue\":15450.00", row[3]);
            Assert.Contains("\"productDesc\":\"Gold ring 22K\",\"hsnCode\":711319,\"quantity\":10", row[3]);
            Assert.Contains("\"productDesc\":\"Silver chain\",\"hsnCode\":711319,\"quantity\":50", row[3]);

            // The session has run out before the cancel, as the IRP's does above.
            server.Handler<EwayBillNic>().Gst.Sessions.Clear();
            Sql("UPDATE APISettings SET TokenExpiryDate = '2000-01-01 00:00:00' WHERE owncode = 51");
            Sql("UPDATE PrimeMasterDetails SET FieldValue = '" + server.Handler<EwayBillNic>().Gst.PublicKey + "' WHERE mastertype IN (143, 155) AND FieldNo = 80");
            // The cancel succeeds after logging in again.
            Assert.Equal("Success", Quiet(() => EwayBillApi.CancelEwayBillAPI(Db, "1004")));
            // The server marks the bill CNL.
            Assert.Equal("CNL", server.Handler<EwayBillNic>().Gst.EwayBills.Single().Status);
            Assert.Equal("331000000001", Row("SELECT IRN FROM EInvoiceTable WHERE DOCUMENTOWNCODE = 1004 AND INVOICEACTION = 2 AND CancelFlag = 2")[0]);
            // A second cancel returns the server's refusal after "Failed:".
            Assert.Equal("Failed:E-way bill 331000000001 can no longer be cancelled", EwayBillApi.CancelEwayBillAPI(Db, "1004"));
        }

        [Fact]
        public void GstHeroEwayBillIsGeneratedStoredAndCancelledOnce()
        {
            // The bill JSON is built by the test, with one item line and today's date.
            string bill = "{\"supplyType\":\"O\",\"subSupplyType\":\"1\",\"docType\":\"INV\",\"docNo\":\"SI/101\",\"docDate\":\"" + DateTime.Today.ToString("dd/MM/yyyy")
                + "\",\"fromGstin\":\"27AAACA1234A1ZK\",\"toGstin\":\"27AABCB5678B1ZS\",\"transMode\":\"1\",\"transDistance\":\"450\",\"vehicleNo\":\"MH12AB1234\",\"itemList\":[{\"hsnCode\":711319,\"taxableAmount\":10000}]}";
            Assert.Equal("Success", EwayBillGSTHero.GenerateEWBGstHero(Db, "1001", bill, "1"));
            var row = Row("SELECT StatusFlag, ewayBillNo, validUpto FROM EWayBillDetails WHERE DocumentOwnCode = 1001");
            // StatusFlag 1, the bill number, and a validity ending at 11:59:59 PM three days from
            // today.
            Assert.Equal(new[] { "1", "331000000001", DateTime.Today.AddDays(3).ToString("dd/MM/yyyy") + " 11:59:59 PM" }, row);

            string cancel = "{\"ewbNo\":331000000001,\"cancelRsnCode\":2,\"cancelRmrk\":\"Order cancelled\"}";
            Assert.Equal("Success", EwayBillGSTHero.CancelEWBGstHero(Db, "1001", cancel, "1"));
            // The cancel sets StatusFlag to 2.
            Assert.Equal("2", Row("SELECT StatusFlag FROM EWayBillDetails")[0]);
            Assert.Equal("Failed", EwayBillGSTHero.CancelEWBGstHero(Db, "1001", cancel, "1"));
            // The refused second cancel keeps the server's error code 315 in the alert column.
            Assert.Contains("'errorCodes':315", Row("SELECT alert FROM EWayBillDetails")[0]);
            // The logins are kept in the history without their passwords.
            Assert.Contains("&password=*****&", Row("SELECT ResponseJson FROM APIRequestTable WHERE ApiModule = 'GstHero Auth Api'")[0]);
            // Neither seeded password appears in any logged column of APIRequestTable.
            Assert.Null(Row("SELECT * FROM APIRequestTable WHERE CONCAT_WS(' ', RequestJson, ResponseJson, Response, Exception) LIKE '%Hero@123%' OR CONCAT_WS(' ', RequestJson, ResponseJson, Response, Exception) LIKE '%Ewb@123%'"));
        }

        [Fact]
        public void SellatoGeneratesOnceThenFindsTheIrnByDocumentAndCancels()
        {
            Sql("UPDATE PrimeMasters SET Description = 'Gold ring \"22K\"' WHERE mastertype = 5 AND mastercode = 601");
            Assert.Equal("Success", Quiet(() => SellatoIRNApi.GenerateSellatoIRNAPI(Db, "1001")));
            string irn = server.Handler<SellatoIrn>().Gst.Invoices.Single().Irn;
            Assert.Equal(irn, Row("SELECT IRN FROM EInvoiceTable WHERE DOCUMENTOWNCODE = 1001 AND INVOICEACTION = 1")[0]);
            // A quote in the product's name travels escaped.
            Assert.Contains("\"PrdDesc\":\"Gold ring \\\"22K\\\"\"", Row("SELECT USEDREQUESTSTRING FROM EInvoiceTable WHERE DOCUMENTOWNCODE = 1001 AND INVOICEACTION = 1")[0]);
            // A second generate for the same document is answered as a duplicate, and the server
            // still holds a single invoice.
            Assert.Equal("Duplicate IRN Data Updated", Quiet(() => SellatoIRNApi.GenerateSellatoIRNAPI(Db, "1001")));
            // The GSP's session has run out: the cancel logs in again and sends the new token and key.
            server.Handler<SellatoIrn>().Gst.Sessions.Clear();
            Sql("UPDATE APISettings SET TokenExpiryDate = '2000-01-01 00:00:00' WHERE owncode = 51");
            Assert.Equal("Success", Quiet(() => SellatoIRNApi.CancelSellatoIRNAPI(Db, "1001")));
            Assert.Equal("CNL", server.Handler<SellatoIrn>().Gst.Invoices.Single().Status);
        }

        [Fact]
        public void InsightGeneratesAndCancelsThroughItsOwnMasters()
        {
            // Points settings row 51 at the server's /insight path and sets the two header values.
            Sql("UPDATE APISettings SET EndPoint = '" + server.BaseUrl + "/insight', HeaderKey5 = 'Bearer acme-insight', HeaderKey6 = 'insight-xkey' WHERE owncode = 51");
            // A second registration of the company, with another API user: the document's own one logs in.
            Sql("INSERT INTO PrimeMasterDetails (compcode, mastertype, mastercode, FieldNo, FieldValue) SELECT compcode, mastertype, 12, FieldNo, IF(FieldNo = 60, 'other_api', FieldValue) FROM PrimeMasterDetails WHERE mastertype = 143 AND mastercode = 11");
            Assert.Equal("Success", Quiet(() => InsightIRNAPI.GenerateInsightIRNAPI(Db, "1003", "1")));
            Assert.Contains("\"No\":\"SI103\"", Row("SELECT USEDREQUESTSTRING FROM EInvoiceTable WHERE DOCUMENTOWNCODE = 1003 AND INVOICEACTION = 1")[0]);
            // Its session runs out before the cancel, as Sellato's does above.
            server.Handler<InsightIrn>().Gst.Sessions.Clear();
            Sql("UPDATE APISettings SET TokenExpiryDate = '2000-01-01 00:00:00' WHERE owncode = 51");
            Assert.Equal("Success", Quiet(() => InsightIRNAPI.CancelInsightIRNAPI(Db, "1003", "1")));
            Assert.Equal("CNL", server.Handler<InsightIrn>().Gst.Invoices.Single().Status);
            // An e-way bill the portal refuses is reported as failed.
            Assert.Equal("Failed", InsightIRNAPI.EwayBillAPI(Db, 1003, "{\"Irn\":\"" + new string('0', 64) + "\",\"Distance\":350}"));

            // A GST form (18) of two lines: the invoice total is the sum of their totals.
            Sql("INSERT INTO DocumentMainTable (compcode, owncode, DocumentTypeCode, series, docno, docdate, nepalidate, PersonCode, OurGstCode, PartyGstCode, netamount) VALUES (1, 1005, 18, 'GF', '105', DATEDIFF(CURDATE(), '1800-12-28'), '', 501, 11, 21, 0)");
            Sql("INSERT INTO AccountsTable (compcode, owncode, documentowncode, GSTApplicable, Amount) VALUES (1, 71, 1005, 1, 1030), (1, 72, 1005, 1, 2060)");
            // Each line is taxed at 1.5% CGST and 1.5% SGST: 1000 gives 15 + 15 and a total of
            // 1030, and 2000 gives 30 + 30 and 2060.
            Sql("INSERT INTO UpdateGSTFormTable (compcode, accountowncode, TransactionTypeCode, PartyAccCode, PartyGstCode, OurGstCode, HSNCode, UQCCode, UQCqty, Taxableamount, TotalAmount, cgstper, sgstper, cgstamount, sgstamount) "
                + "VALUES (1, 71, 1, 801, 21, 11, 1, 1, 1, 1000, 1030, 1.5, 1.5, 15, 15), (1, 72, 1, 801, 21, 11, 1, 1, 1, 2000, 2060, 1.5, 1.5, 30, 30)");
            Sql("INSERT INTO PrimeMasters (compcode, mastertype, mastercode, Description) VALUES (1, 6, 801, 'Bhavya \"Gold\" Traders')");
            Sql("INSERT INTO PrimeMasterDetails (compcode, mastertype, mastercode, FieldNo, FieldValue) VALUES (1, 6, 801, 360, '9800000001')");
            Sql("INSERT INTO SecondaryMasterDetails (compcode, mastertype, mastercode, FieldNo, FieldValue) VALUES (1, 145, 21, 20, '27'), (1, 145, 21, 50, '27AABCB5678B1ZS')");
            Assert.Equal("Success", Quiet(() => InsightIRNAPI.GenerateInsightIRNAPI(Db, "1005", "1")));
            string form = Row("SELECT USEDREQUESTSTRING FROM EInvoiceTable WHERE DOCUMENTOWNCODE = 1005 AND INVOICEACTION = 1")[0];
            // 1030 plus 2060 gives 3090, even though the document's own netamount is 0.
            Assert.Contains("\"TotInvVal\":3090.00", form);
            // Its document type is the portal's upper-case code, and the party's quoted name travels escaped.
            Assert.Contains("\"Typ\":\"INV\"", form);
            Assert.Contains("\"LglNm\":\"Bhavya \\\"Gold\\\" Traders\"", form);
        }

        [Fact]
        public void NepalBillIsUploadedOnceAndItsReturnAfterIt()
        {
            // Points settings row 61 at the server's bill and return paths, with login values.
            Sql("UPDATE APISettings SET EndPoint = '" + server.BaseUrl + "/ird/', HeaderKey1 = 'api/bill', HeaderKey2 = 'api/billreturn', APIKey1 = 'acme_ird', APIKey2 = 'Ird@123', APIKey3 = '2081.082' WHERE owncode = 61");
            // The return (2002) is refused while its bill has not been uploaded.
            Assert.Equal("[ Fail ]105 : Bill does not exists (for Sales Return)", NepalEinvoice.GenerateIrdBill(Db, "2002", "1"));
            Assert.Equal("Success", NepalEinvoice.GenerateIrdBill(Db, "2001", "1"));
            var bill = server.Handler<NepalIrd>().Bills.Single();
            // The amounts come back as decimals: total 11300 including 1300 VAT.
            Assert.Equal(new object[] { "NB201", "2081.04.15", 11300m, 1300m }, new[] { bill["invoice_number"], bill["invoice_date"], bill["total_sales"], bill["vat"] });
            Assert.Equal(new[] { "1", "Success", "1" }, Row("SELECT INVOICEACTION, STATUS, USEDAPPKEY FROM EInvoiceTable WHERE DOCUMENTOWNCODE = 2001"));
            // A second upload of the same bill is refused with code 101.
            Assert.StartsWith("[ Fail ]101", NepalEinvoice.GenerateIrdBill(Db, "2001", "1"));
            // After the bill, the return uploads.
            Assert.Equal("Success", NepalEinvoice.GenerateIrdBill(Db, "2002", "0"));
        }

        [Fact]
        public void PineLabPaymentPicksUpTheTerminalsOpenBillAndWaitsForApproval()
        {
            string bill = "{\"TransactionNumber\":\"SI101\",\"SequenceNumber\":1,\"AllowedPaymentMode\":\"1\",\"Amount\":1030000,\"UserID\":\"cashier\",\"MerchantID\":29610,"
                + "\"SecurityToken\":\"acme-pl-token\",\"IMEI\":\"ACMEPOS01\",\"MerchantStorePosCode\":\"1221258270\",\"AutoCancelDurationInMinutes\":5}";
            string url = server.BaseUrl + "/API/CloudBasedIntegration/V1/";
            // Uploading the bill directly answers "0".
            Assert.Equal("0", PineLabApi.UploadTransaction(bill, url + "UploadBilledTransaction"));
            Assert.Equal("Success", PineLabApi.PineLabApiReq(Db, bill, "1001", "CARD"));
            var txn = server.Handler<PineLabCloud>().Txns.Single();
            Assert.Equal("APPROVED", txn.Status);
            // The transaction is approved on the second status poll.
            Assert.Equal(2, txn.Polls);
            // A bill the terminal refuses comes back with the refusal, not as a completed transaction.
            Assert.Equal("INVALID TRANSACTION NUMBER OR AMOUNT", PineLabApi.PineLabApiReq(Db, bill.Replace("1030000", "0"), "1001", "CARD"));
        }

        [Fact]
        public void WorldLineSaleIsPaidOrRefusedAndTheAnswerKeptWithThePayment()
        {
            string sale = "{\"tid\":\"0011114A\",\"amount\":\"10300\",\"organization_code\":\"Retail\",\"invoiceNumber\":\"SI101\",\"rrn\":\"\",\"type\":\"SALE\",\"actionId\":\"1\"}";
            // The sale is paid, and the answer is stored with the payment row of type WLCARD.
            Assert.Equal("Success", PaymentGateWayApi.WorldLinePaymentApi(Db, sale, "1001", "WLCARD"));
            var row = Row("SELECT UrnNo, GateWayResponse FROM AccPaymentDetails WHERE paymenttype = 'WLCARD'");
            // The stored URN matches the one the server issued for the sale.
            Assert.Equal(server.Handler<WorldLinePos>().Sales.Single().Urn, row[0]);
            Assert.Contains("\"status\":\"Success\"", row[1]);
            Assert.Equal("Failed", PaymentGateWayApi.WorldLinePaymentApi(Db, sale.Replace("0011114A", "0099999Z"), "1001", "CARD"));
            // An unknown terminal id answers "Failed", and the refusal is stored with the payment
            // as "INVALID TID:Failed".
            Assert.Equal("INVALID TID:Failed", Row("SELECT GateWayResponse FROM AccPaymentDetails WHERE paymenttype = 'CARD'")[0]);
            // A sale paid only at the third status call is not reported paid before it; one never paid is not reported paid.
            server.Handler<WorldLinePos>().PollsToPay = 3;
            // The status is polled until the third call reports payment.
            Assert.Equal("Success", PaymentGateWayApi.WorldLinePaymentApi(Db, sale.Replace("SI101", "SI102"), "1001", "WLCARD"));
            Assert.Equal(3, server.Handler<WorldLinePos>().Sales.Last().Polls);
            server.Handler<WorldLinePos>().PollsToPay = 100;
            // With 100 polls needed the sale never pays; run under MessageBoxes.Answer with
            // DialogResult.No, the call answers an empty string.
            MessageBoxes.Answer(DialogResult.No, () => Assert.Equal("", PaymentGateWayApi.WorldLinePaymentApi(Db, sale.Replace("SI101", "SI103"), "1001", "WLCARD")));
        }
    }
}
