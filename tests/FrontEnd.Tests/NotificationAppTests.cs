/*
 * Tests the notification library's send, list, inbox and fallback calls against a local messaging
 * and SMS API, started per test, and an FTP server shared by the whole class. App writes the
 * library's settings file next to its dll, rewritten from the shipped copy to point at these
 * servers, and then creates the client. Tests read what the servers recorded through Messages, Sms
 * and the FTP root. Setting Messages.Credits limits how many sends the API accepts, and that is
 * how most tests force a later step to fail.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using ApiServer;
using notificationDll;
using Xunit;

namespace FrontEnd.Tests
{
    public class NotificationAppTests : IClassFixture<LocalFtpServer>, IDisposable
    {
        /// <summary>
        /// The FTP server is a class fixture shared by every test here, so the constructor empties
        /// its root. Each test then finds only its own uploads.
        /// </summary>
        readonly LocalFtpServer ftp;
        readonly Server api = Server.Start();
        /// <summary>
        /// Notify.Lib is the settings file the client reads from beside its own dll. Dispose
        /// deletes it so no test inherits another's settings.
        /// </summary>
        readonly string lib = Path.Combine(Path.GetDirectoryName(typeof(ClsNotificationApp).Assembly.Location), "Notify.Lib");
        /// <summary>
        /// The file name contains a space, and the FTP path turns it into "bill_7_" plus a suffix
        /// on upload.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "bill 7.pdf");
        MessagingApi Messages => api.Handler<MessagingApi>();
        SmsGateway Sms => api.Handler<SmsGateway>();

        public NotificationAppTests(LocalFtpServer ftp)
        {
            this.ftp = ftp;
            foreach (string uploaded in Directory.GetFiles(ftp.Root))
                File.Delete(uploaded);
            File.WriteAllText(file, "%PDF bill");
        }

        public void Dispose()
        {
            api.Dispose();
            File.Delete(lib);
            File.Delete(file);
        }

        /// <summary>Writes Notify.Lib beside the dll (the shipped form, pointed at the local servers) and creates the class as a host does.</summary>
        ClsNotificationApp App(bool smsAllowed = true, string ftpPassword = "secret", string token = "token1")
        {
            // Copies the shipped Notify.Lib, found five folders above the test output. Lines
            // starting with SMS_ are dropped when SMS is not allowed, and each server address and
            // the FTP user and password are replaced. The file is rewritten on every call, so the
            // settings written last are in place when each client is constructed.
            File.WriteAllLines(lib, File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../010_notificationDll/Notify.Lib"))
                .Where(line => smsAllowed || !line.StartsWith("SMS_"))
                .Select(line => line.Replace("127.0.0.1:8085", "127.0.0.1:" + api.Port).Replace("127.0.0.1:2121", "127.0.0.1:" + ftp.Port).Replace("FTPUSERNAME-notify", "FTPUSERNAME-ftpuser").Replace("notifypass", ftpPassword)));
            return new ClsNotificationApp(token, "127.0.0.1:" + api.Port);
        }

        [Fact]
        public void SendTextSendsTheMessage()
        {
            // The reply is flattened to key:value pairs, and the ampersand in the text reaches the
            // server intact.
            Assert.Equal("status:success,msg_id:1,phone:919800000001", App().SendText("919800000001", "Bill & due"));
            Assert.Equal("Bill & due", Messages.Sent.Single().Text);
        }

        [Fact]
        public void SendFilePostsTheFile()
        {
            Assert.Contains("status:success", App().SendFile("919800000001", file));
            // A single recipient gets the file posted directly, under its original name with the
            // space kept.
            Assert.Equal("bill 7.pdf", Messages.Sent.Single().File);
        }

        [Fact]
        public void SendFileToSeveralNumbersUploadsByFtpAndSendsTheLink()
        {
            // errors starts non-empty to show that the by-ref string is passed in as well as out.
            string errors = "x";
            Assert.True(App().SendFile(new[] { "919800000001", "919800000002" }, file, ref errors));
            // Several recipients get one FTP upload, and each message carries a link to that
            // uploaded name on the API host.
            string uploaded = Path.GetFileName(Directory.GetFiles(ftp.Root, "bill_7_*.pdf").Single());
            Assert.Equal("%PDF bill", File.ReadAllText(Path.Combine(ftp.Root, uploaded)));
            Assert.All(Messages.Sent, m => Assert.Equal($"http://127.0.0.1:{api.Port}/files/{uploaded}", m.Link));
            Assert.Equal(new[] { "919800000001", "919800000002" }, Messages.Sent.Select(m => m.Phone));
        }

        [Fact]
        public void DataTableOverloadsSendToEachRowAndShowProgress()
        {
            var app = App();
            var bar = new ProgressBar();
            var label = new Label();
            string errors = null;
            var numbers = new DataTable();
            numbers.Columns.Add("MobileNo");
            numbers.Rows.Add("919800000001");
            numbers.Rows.Add("123");
            // The second row's number "123" is rejected with a 400. The method returns false,
            // errors starts with that number and the failure, and the label reads "2 / 2" after
            // both rows.
            Assert.False(app.SendFile(numbers, file, ref bar, ref label, ref errors));
            Assert.StartsWith("123 : The remote server returned an error: (400) Bad Request.", errors);
            Assert.Equal("2 / 2", label.Text);

            var messages = new DataTable();
            messages.Columns.Add("MobileNo");
            messages.Columns.Add("Message");
            messages.Rows.Add("919800000003", "Your bill");
            Assert.True(app.SendFileWithText(messages, file, ref bar, ref label, ref errors));
            // Skip(2) passes over the two sends from the first table, the failed one included,
            // because the API records refused sends too. A document with a message becomes a
            // captioned file followed by a separate text.
            Assert.Equal(new[] { "sendFileWithCaption", "sendText" }, Messages.Sent.Skip(2).Select(m => m.Kind));

            var select = new DataTable();
            select.Columns.Add("Select", typeof(bool));
            select.Columns.Add("MobileNo");
            select.Columns.Add("Status");
            select.Rows.Add(true, "9800000004");
            select.Rows.Add(false, "9800000005");
            var files = new DataTable();
            files.Columns.Add("FileNameWithPath");
            files.Rows.Add(file);
            // Only rows whose Select is true are sent. "91" is prefixed to their numbers and the
            // row's Status becomes "Success", so the one selected row yields a file and a "Hi"
            // text to 919800000004, and the unselected row's Status stays empty.
            app.SendFile(ref select, files, ref bar, ref label, "Hi", "91", 0);
            Assert.Equal(new[] { "Success", "" }, select.Rows.Cast<DataRow>().Select(r => r["Status"].ToString()));
            Assert.Equal(new[] { "919800000004", "919800000004" }, Messages.Sent.Skip(4).Select(m => m.Phone));
            Assert.Equal(50, bar.Value);
        }

        [Fact]
        public void ARowWhoseTextFailsAfterItsFilesIsNotMarkedSuccess()
        {
            var app = App(smsAllowed: false);
            var bar = new ProgressBar();
            var label = new Label();
            var select = new DataTable();
            select.Columns.Add("Select", typeof(bool));
            select.Columns.Add("MobileNo");
            select.Columns.Add("Status");
            select.Rows.Add(true, "9800000006");
            var files = new DataTable();
            files.Columns.Add("FileNameWithPath");
            files.Rows.Add(file);
            // One credit lets the file through and refuses the text. With SMS lines removed there
            // is no fallback, so the row's Status records the text failure with the number as
            // entered.
            Messages.Credits = 1;
            app.SendFile(ref select, files, ref bar, ref label, "Hi", "91", 0);
            Assert.Equal(new[] { "success", "error" }, Messages.Sent.Select(m => m.Status));
            Assert.StartsWith("Error In Send-Text:9800000006-", select.Rows[0]["Status"].ToString());
        }

        [Fact]
        public void SendFileWithTextAddsTheTextOnlyForDocuments()
        {
            string errors = null;
            var bar = new ProgressBar();
            var label = new Label();
            Assert.Contains("status:success", App().SendFileWithText("919800000001", file, "Your bill"));
            // A PDF with text is sent as a captioned file plus a separate text message.
            Assert.Equal(new[] { "sendFileWithCaption", "sendText" }, Messages.Sent.Select(m => m.Kind));
            string photo = Path.ChangeExtension(file, ".jpg");
            File.Copy(file, photo, true);
            // A JPG gets only a captioned file, and the bar reaches 100 after its single number.
            Assert.True(App().SendFileWithText(new[] { "919800000002" }, photo, "Photo", ref bar, ref label, ref errors));
            File.Delete(photo);
            Assert.Equal("sendFileWithCaption", Messages.Sent.Last().Kind);
            Assert.Equal(100, bar.Value);
        }

        [Fact]
        public void SendFileWithTextReportsATextThatFailsAfterTheDocument()
        {
            var app = App(smsAllowed: false);
            string errors = null;
            var bar = new ProgressBar();
            var label = new Label();
            Messages.Credits = 1;
            // With one credit, the single-number overload throws an Exception carrying the API's
            // insufficient-balance reply after the document has gone.
            Assert.Contains("Insufficient balance", Assert.Throws<Exception>(() => app.SendFileWithText("919800000001", file, "Your bill")).Message);
            Messages.Credits = 1;
            // The array and DataTable overloads report the same failure by returning false, with
            // errors starting with the number. Each pair of sends leaves a success followed by an
            // error.
            Assert.False(app.SendFileWithText(new[] { "919800000002" }, file, "Your bill", ref bar, ref label, ref errors));
            Assert.StartsWith("919800000002 : ", errors);
            var messages = new DataTable();
            messages.Columns.Add("MobileNo");
            messages.Columns.Add("Message");
            messages.Rows.Add("919800000003", "Your bill");
            Messages.Credits = 1;
            Assert.False(app.SendFileWithText(messages, file, ref bar, ref label, ref errors));
            Assert.StartsWith("919800000003 : ", errors);
            Assert.Equal(new[] { "success", "error", "success", "error", "success", "error" }, Messages.Sent.Select(m => m.Status));
        }

        [Fact]
        public void SendLocationAndSendContactPassTheirFields()
        {
            var app = App();
            Assert.Contains("status:success", app.SendLocation("919800000001", "19.07", "72.87", "Office"));
            Assert.Contains("status:success", app.SendContact("919800000001", "Asha", "919800000009"));
            Assert.Equal(new[] { "Office (19.07,72.87)", "Asha 919800000009" }, Messages.Sent.Select(m => m.Text));
            // A latitude of 95 is refused. The exception message is the server's reply flattened
            // into braces, and it is the third send recorded.
            Assert.Equal("{status:error,message:invalid location,msg_id:3}", Assert.Throws<Exception>(() => app.SendLocation("919800000001", "95", "0")).Message);
        }

        [Fact]
        public void CheckBalanceNeedsAnActiveAccount()
        {
            var app = App();
            // An active account's reply comes back as raw JSON. An inactive one, at zero credits,
            // is thrown as a flattened Exception, and an unknown token fails over HTTP with 401.
            Assert.Equal("{\"status\":\"active\",\"balance\":100}", app.CheckBalance());
            Messages.Credits = 0;
            Assert.Equal("status:inactive,balance:0", Assert.Throws<Exception>(() => app.CheckBalance()).Message);
            Assert.Contains("(401) Unauthorized", Assert.Throws<WebException>(() => App(token: "stolen").CheckBalance()).Message);
        }

        [Fact]
        public void CampaignCallsReportTheSends()
        {
            var app = App(smsAllowed: false);
            app.SendText("919800000001", "One");
            // With SMS disabled, the bad number's 400 surfaces as a WebException, but the API
            // still records it as message 2 with an error status.
            Assert.Throws<WebException>(() => app.SendText("12", "Two"));
            Assert.Equal("status:success,msg_id:2,phone:12,msg_status:error", app.Get_CampaignStatus("2"));
            // The Success filter across a wide date range returns the delivered "One" and leaves
            // out the failed "Two".
            string report = app.Get_CampaignReport(ClsNotificationApp.CampaignType.Quick, ClsNotificationApp.CampaignStatus.Success_Status, "2000-01-01", "2100-01-01", 10);
            Assert.Contains("\"message\":\"One\"", report);
            Assert.DoesNotContain("Two", report);
        }

        [Fact]
        public void ListCallsReturnTheApiAnswer()
        {
            var app = App();
            app.SendText("919800000001", "One");
            Messages.Groups.Add(new MessagingApi.Group { Id = 1, Name = "Dealers", Phones = { "919800000001" } });
            Assert.Equal("{\"status\":\"success\",\"data\":[{\"group_id\":1,\"name\":\"Dealers\",\"members\":1}]}", app.Get_GroupList());
            Assert.Equal("{\"status\":\"success\",\"data\":[{\"phone\":\"919800000001\",\"messages\":1}]}", app.Get_ContactsList());
            Assert.StartsWith($"{{\"status\":\"success\",\"qrCodeLink\":\"http://127.0.0.1:{api.Port}/qr/", app.Get_QRCode());
        }

        [Fact]
        public void ReadInboxReadsNewMessagesOnceAndFromTheOffset()
        {
            var app = App();
            for (int i = 1; i <= 3; i++)
                Messages.Inbox.Add(new MessagingApi.Message { Id = i, Phone = "91980000000" + i, Text = "Reply " + i });
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // Asks for new messages after offset "1" with a limit of 1, so only Reply 2 comes
            // back. The next new-only call no longer includes it.
            string first = app.ReadInbox(today, today, true, "1", 1);
            Assert.True(first.Contains("Reply 2") && !first.Contains("Reply 3"));
            Assert.DoesNotContain("Reply 2", app.ReadInbox(today, today, true, "1"));
            // With the new-only flag off, everything after offset "0" except Reply 1 returns,
            // including the already-read Reply 2, and ReadInbox_Offset("1") matches.
            string seen = app.ReadInbox(today, today, false, "0");
            Assert.True(seen.Contains("Reply 2") && seen.Contains("Reply 3") && !seen.Contains("Reply 1"));
            string fromOffset = app.ReadInbox_Offset("1");
            Assert.True(fromOffset.Contains("Reply 2") && fromOffset.Contains("Reply 3") && !fromOffset.Contains("Reply 1"));
        }

        [Fact]
        public void NotifyLibBesideTheDllGivesTheLogSettings()
        {
            var app = App();
            // The log flag and path come from the Notify.Lib written by App.
            Assert.True(app.WriteLogInFile__ForCommandLineOnly);
            Assert.Equal("/tmp/notify/", app.WriteLogFilePath__ForCommandLineOnly);
        }

        [Fact]
        public void AFailedSendFallsBackToSmsWhenAllowed()
        {
            // When SMS settings are present, a number the API rejects, or an account with no
            // credits, is sent by SMS instead, and the SMS reply is returned.
            Assert.Equal("Success: message 1 sent to 123", App().SendText("123", "Bill due"));
            Assert.Equal("Bill due", Sms.Sent.Single().Value);

            Messages.Credits = 0;
            Assert.Equal("Success: message 2 sent to 919800000001", App().SendText("919800000001", "No credit"));

            // A file that falls back to SMS is uploaded by FTP first, and the SMS text is a fixed
            // heading, a CRLF and the link.
            Assert.Equal("Success: message 3 sent to 123", App().SendFile("123", file));
            string uploaded = Path.GetFileName(Directory.GetFiles(ftp.Root, "bill_7_*.pdf").Single());
            Assert.Equal($"Your document from ACME:\r\nhttp://127.0.0.1:{api.Port}/files/{uploaded}", Sms.Sent.Last().Value);

            // Without SMS lines the 400 is thrown, and the SMS count stays at the three sent
            // above.
            Assert.Contains("(400) Bad Request", Assert.Throws<WebException>(() => App(smsAllowed: false).SendText("123", "x")).Message);
            Assert.Equal(3, Sms.Sent.Count);
        }

        [Fact]
        public void AFailedFtpUploadStopsTheSend()
        {
            string errors = null;
            // A wrong FTP password makes the several-number overload throw before any message is
            // sent.
            var error = Assert.Throws<Exception>(() => App(ftpPassword: "wrong").SendFile(new[] { "919800000001" }, file, ref errors));
            Assert.StartsWith("Error In Upload File For Send WhatsApp.", error.Message);
            Assert.Empty(Messages.Sent);
        }
    }
}
