/*
 * Drives the NorriVio menu form, its dialogs and its COM-facing classes against a local API
 * server, and checks what each button or call shows and what the server records. xUnit builds a
 * new instance for each test, so every test gets its own server, and the constructor points the
 * application's server settings at it before any form is created. Shown runs a handler while a
 * timer records and closes the modal forms it opens. Click calls a private handler directly and
 * Field reads private controls, so the forms are driven without a user.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using ApiServer;
using EPCG2;
using NorriVio;
using RfidDevice;
using Xunit;

namespace FrontEnd.Tests
{
    public class NorriVioTests : IDisposable
    {
        /// <summary>
        /// Started per test instance and stopped in Dispose, so the records one test reads through
        /// Handler&lt;T&gt;() hold only that test's calls.
        /// </summary>
        readonly Server server = Server.Start();

        public NorriVioTests()
        {
            // The menu's and the COM classes' servers are settings (NorriVio.exe.config); here the stand-in.
            var settings = (ApplicationSettingsBase)typeof(FormMenu).Assembly.GetType("NorriVio.Properties.Settings").GetProperty("Default").GetValue(null);
            foreach (string name in new[] { "GalleDorBaseURL", "KatariaServer", "AcmeAPILogServer", "ExportJsonStringServer" })
                settings[name] = server.BaseUrl;
        }

        public void Dispose() => server.Dispose();

        /// <summary>Runs the call and closes each modal form it opens (a dialog other than a message box
        /// goes to answer when given), returning the text of each.</summary>
        static List<string> Shown(Action call, Action<Form> answer = null)
        {
            var shown = new List<string>();
            // seen.Add returns false for a form that was already handled, so a form still open on
            // a later tick is not recorded or closed a second time.
            var seen = new HashSet<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList copies the matching forms first, because closing a form inside the
                    // loop changes Application.OpenForms while it is being enumerated.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && seen.Add(f)).ToList())
                    {
                        // A form type with a private msgbox_text field is treated as a message
                        // box, and its text is recorded as it stands. Any other form is recorded
                        // as its type name, a colon and its title, such as "FtpForm: FTP Upload /
                        // Download".
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        shown.Add(text != null ? (string)text.GetValue(form) : form.GetType().Name + ": " + form.Text);
                        // When an answer is given, it decides how each non-message-box dialog ends
                        // and must close the dialog or set its DialogResult itself. Message boxes
                        // are always closed here.
                        if (text == null && answer != null)
                            answer(form);
                        else
                            form.Close();
                    }
                };
                timer.Start();
                call();
            }
            return shown;
        }

        static void Click(Form form, string handler)
        {
            // Handlers are called with a null sender and empty event args. An exception thrown
            // inside the handler reaches the caller wrapped by reflection, so the inner exception
            // is rethrown with its original stack, and Assert.ThrowsAny sees the handler's own
            // exception type.
            try { form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty }); }
            catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
        }

        /// <summary>
        /// Reads a private instance field of the form, such as a TextBox or Button, by name. It
        /// throws if no field has that name.
        /// </summary>
        static T Field<T>(Form form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);


        static void PickFirstDevice(Form dialog)
        {
            ((ListBox)dialog.Controls["devices"]).SelectedIndex = 0;
            // Setting DialogResult on a modal form closes it and returns OK to the code that
            // opened it, after the first listed device has been selected.
            dialog.DialogResult = DialogResult.OK;
        }

        [Fact]
        public void OLockerButtonRegistersTheOrnamentThreeTimesAndShowsOidPolicyAndUrl()
        {
            // A unique temporary folder holds a "Sample Pictures" subfolder with a small picture
            // file. The current directory is switched to it so that the handler's relative image
            // path resolves.
            string folder = Path.Combine(Path.GetTempPath(), "norrivio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Sample Pictures"));
            File.WriteAllText(Path.Combine(folder, "Sample Pictures", "Tulips.jpg"), "JFIF picture");
            string before = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                // The handler shows three message boxes, one for each registration. The third
                // reports the third OID and policy numbers and the policy URL on this server.
                List<string> shown = Shown(() => Click(new FormMenu(), "button1_Click"));
                Assert.Equal(3, shown.Count);
                Assert.StartsWith("RetVal : 1 , oid: OID000003,  Policy : OLP000003 , url: " + server.BaseUrl + "/policies/OLP000003.pdf, ReturnString: {\"result\":\"0\"", shown[2]);
                OLockerApi.Ornament ornament = server.Handler<OLockerApi>().Ornaments[2];
                Assert.Equal(new[] { "NS0012", "Necklace", "Tulips.jpg" }, new[] { ornament.Id, ornament.Name, ornament.ImageFile });
            }
            finally
            {
                // The current directory belongs to the whole process, so it is restored before the
                // folder is deleted, even when an assertion fails.
                Environment.CurrentDirectory = before;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void KatariaButtonInsuresTheInvoiceAndShowsTheReply()
        {
            // Exactly one message box is expected, and the server records a single certificate
            // built from the handler's invoice, name and coverage values.
            List<string> shown = Shown(() => Click(new FormMenu(), "button3_Click"));
            Assert.Equal(new[] { "RetVal : 1 ,  ReturnString: {\"flag\":\"success\",\"pdf_url\":\"" + server.BaseUrl + "/app/certificates/JA000001.pdf\",\"error_msg\":\"\"}" }, shown);
            KatariaApi.Certificate certificate = server.Handler<KatariaApi>().Certificates.Single();
            Assert.Equal("xxINV-001 Test Customer 25582.12", certificate.InvoiceNo + " " + certificate.InsuredName + " " + certificate.Coverage);
        }

        [Fact]
        public void TagItButtonPrintsNothingPastThePrintersExpiryDate()
        {
            // RAW_PRINTER_DIR points the printing code at a temporary folder with one printer
            // subfolder. The button passes if no file appears anywhere under that folder and no
            // message box is shown.
            string printers = Path.Combine(Path.GetTempPath(), "norrivio-printers-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(printers, "Zebra"));
            Environment.SetEnvironmentVariable("RAW_PRINTER_DIR", printers);
            try
            {
                Assert.Empty(Shown(() => Click(new FormMenu(), "button2_Click")));
                Assert.Empty(Directory.GetFiles(printers, "*", SearchOption.AllDirectories));
                // The COM caller sees GarvaBex's refusal.
                var tagIt = new RFIDTagIt { dataToPrint = "AB123,100,C1,Ring,G1,2025;" };
                // Both print methods return false for a valid-looking tag line.
                Assert.False(tagIt.TagItPrintTagsT2());
                Assert.False(tagIt.TagItPrintTagsT18());
            }
            finally
            {
                // Environment variables belong to the process, so the variable is cleared again
                // and the folder is removed even when an assertion fails.
                Environment.SetEnvironmentVariable("RAW_PRINTER_DIR", null);
                Directory.Delete(printers, true);
            }
        }

        [Fact]
        public void IrysButtonOpensTheDevicePickerAndFtpButtonTheFtpForm()
        {
            // BLUETOOTH_DEVICES lists a device as MAC=host:port. The picker shows the MAC without
            // colons, followed by the endpoint in brackets.
            Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", "00:11:22:AA:BB:CC=127.0.0.1:1");
            var devices = new List<string>();
            List<string> shown = Shown(() => Click(new FormMenu(), "RFIDIRIS_Click"),
                dialog => { devices.AddRange(((ListBox)dialog.Controls["devices"]).Items.Cast<string>()); dialog.Close(); });
            Assert.Equal(new[] { "Form: Select Bluetooth Device" }, shown);
            Assert.Equal(new[] { "001122AABBCC  (127.0.0.1:1)" }, devices);

            Assert.Equal(new[] { "FtpForm: FTP Upload / Download" }, Shown(() => Click(new FormMenu(), "ButtonFtp_Click")));
        }

        [Fact]
        public void IrysTestingPairsADeviceAndItsReaderButtonsAreRefusedWithoutALicence()
        {
            Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", "00:11:22:AA:BB:CC=127.0.0.1:1");
            var form = new IrysRFIDTesting();
            // The first Pair is dismissed without a choice, which leaves a no-device message after
            // the picker and keeps the MAC box empty.
            Assert.Equal(new[] { "Form: Select Bluetooth Device", "No device selected.Bluetooth Device Pairing" },
                Shown(() => Click(form, "cmdPair_Click"), dialog => dialog.Close()));
            Assert.Equal("", Field<TextBox>(form, "txtDevMACID").Text);

            // The second Pair picks the first device. The MAC box then holds it with colons, and
            // the three reader buttons become enabled.
            Shown(() => Click(form, "cmdPair_Click"), PickFirstDevice);
            Assert.Equal("00:11:22:AA:BB:CC", Field<TextBox>(form, "txtDevMACID").Text);
            Assert.True(Field<Button>(form, "cmdStartScan").Enabled && Field<Button>(form, "cmdBatteryLife").Enabled && Field<Button>(form, "cmdClear").Enabled);

            // Clear before any scan has nothing to clear.
            Click(form, "cmdClear_Click");
            foreach (string button in new[] { "cmdStartScan_Click", "cmdBatteryLife_Click", "cmdStopScan_Click" })
            {
                // Each reader action is refused with a LicenseExpiryException that names the
                // paired MAC. The check goes by type name because that type is not referenced
                // here.
                Exception refusal = Assert.ThrowsAny<Exception>(() => Click(form, button));
                Assert.Equal("LicenseExpiryException", refusal.GetType().Name);
                Assert.Contains("'00:11:22:AA:BB:CC'", refusal.Message);
            }
        }

        [Fact]
        public void EpcTagsWritesTheLabelAsAsciiHexAndRefusesAMissingPortOrAScanWithoutLicence()
        {
            // The field starts with one EPC. WriteLabel replaces it with the label's character
            // codes in hex, zero-padded to 32 hex digits: the 4 characters of "AB12" fill 8 digits
            // and 24 zeros follow.
            var field = new TagField(new[] { "3008000000000000000000AA" });
            // The reader listens on a free local port that the device entry below points to, and
            // it stops when the using block ends.
            int port = FensanixTests.FreePort();
            using (new DotrReader(field).ListenTcp(port))
            {
                Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", "00:11:22:AA:BB:17=127.0.0.1:" + port);
                Assert.Equal(1, new EPC2tags { PortNo = "00:11:22:AA:BB:17", LabelNo = "AB12" }.WriteLabel());
                Assert.Equal("41423132000000000000000000000000", field.Epcs[0]);
            }
            // A missing PortNo or LabelNo each show one message box and make WriteLabel return 0
            // without contacting any reader.
            Assert.Equal(new[] { "Give PortNo Correct Value." }, Shown(() => Assert.Equal(0, new EPC2tags { LabelNo = "AB12" }.WriteLabel())));
            Assert.Equal(new[] { "Give labelNo Correct Value." }, Shown(() => Assert.Equal(0, new EPC2tags { PortNo = "00:11:22:AA:BB:17" }.WriteLabel())));
            Assert.Equal("LicenseExpiryException", Assert.ThrowsAny<Exception>(() => new EPC2tags { PortNo = "00:11:22:AA:BB:17" }.StartScan()).GetType().Name);
            // A new instance with nothing scanned reads back an empty string.
            Assert.Equal("", new EPC2tags().ReadMultiLabels());
        }

        [Fact]
        public void ListenerDecodesEachTagOnceDroppingZeroPaddingAndSpaces()
        {
            var listener = new RfidEventListenerImpl1();
            // A payload and a later one that differ only in trailing zero bytes and spaces decode
            // to the same "AB12" and are listed once. "4344" adds "CD", and tags come back in the
            // order first seen.
            listener.handleData("41423132000000000000", 1, 0, "");
            listener.handleData("4142313220200000", 1, 0, "");
            listener.handleData("4344", 1, 0, "");
            Assert.Equal(new[] { "AB12", "CD" }, listener.ReturnTags());
            // FromHex also accepts hex pairs separated by dashes.
            Assert.Equal(new byte[] { 0x41, 0x42 }, RfidEventListenerImpl1.FromHex("41-42"));
        }

        [Fact]
        public void GalleDorStopsAtTheFirstRefusedStepWithItsMessage()
        {
            // GalleDorSendOrnamentDetails returns 0 when every step succeeds and 1 when a step is
            // refused, while RetVal is "1" only after success. The wrong API value stops it at the
            // token step, with a debug message box and a step-numbered ReturnString.
            var galleDor = new GalleDor { GalleDorBaseURL = server.BaseUrl, APIKey = "YOUR_API_KEY", APIValue = "wrong" };
            Assert.Equal(new[] { "Debug : 11.112 Value Return Zero From GetToken" }, Shown(() => Assert.Equal(1, galleDor.GalleDorSendOrnamentDetails())));
            Assert.Equal("0", galleDor.RetVal);
            Assert.Equal("3.000 Galledor Returned : Invalid API key or value", galleDor.ReturnString.Trim());

            galleDor.APIValue = "YOUR_API_VALUE";
            // An ornament string without an id passes the token step but is refused by the server
            // at step 6, and the token request is echoed in ReturnString.
            galleDor.OrnamentString = ", \"name\": \"Ring\"";
            Assert.Equal(1, galleDor.GalleDorSendOrnamentDetails());
            Assert.Equal("0", galleDor.RetVal);
            Assert.StartsWith("6.000Ornament id and name are required {\"token\": \"", galleDor.ReturnString);

            // Without an image path the policy is asked for straight after the OID.
            galleDor.OrnamentString = ", \"id\": \"R1\", \"name\": \"Ring\"";
            Assert.Equal(0, galleDor.GalleDorSendOrnamentDetails());
            // The first successful registration gets OID000001 and OLP000001. With no image, the
            // server keeps a null ImageFile for it.
            Assert.Equal("1 OID000001 OLP000001", galleDor.RetVal + " " + galleDor.oid + " " + galleDor.policy);
            Assert.Null(server.Handler<OLockerApi>().Ornaments[0].ImageFile);

            galleDor.oid = "OID999999";
            // getPolicy on its own also returns 1, and it reports the server's unknown-OID message
            // under step 8.
            Assert.Equal(1, galleDor.getPolicy());
            Assert.Equal("8.000Unknown OID 'OID999999'", galleDor.ReturnString.Trim());

            // An image upload the server refuses (an empty picture) stops before the policy.
            string emptyImage = Path.GetTempFileName();
            try
            {
                galleDor.OrnamentImagePath = emptyImage;
                Assert.Equal(1, galleDor.GalleDorSendOrnamentDetails());
                // The OID is assigned before the upload fails, so oid becomes OID000002 while
                // policy stays empty and the server's second ornament gets no policy.
                Assert.Equal("0 OID000002 ", galleDor.RetVal + " " + galleDor.oid + " " + galleDor.policy);
                Assert.Contains("No image file in the request", galleDor.ReturnString);
                Assert.Null(server.Handler<OLockerApi>().Ornaments[1].Policy);
            }
            finally
            {
                // Clears the image path so the unreachable-server run below fails on the
                // connection, not on the file.
                galleDor.OrnamentImagePath = "";
                File.Delete(emptyImage);
            }

            // A server that cannot be reached is a failure, not a success.
            galleDor.GalleDorBaseURL = "http://127.0.0.1:1";
            // Any message box the failure shows is closed by Shown and ignored. Only the return
            // code and RetVal are checked.
            Shown(() => Assert.Equal(1, galleDor.GalleDorSendOrnamentDetails()));
            Assert.Equal("0", galleDor.RetVal);
        }

        [Fact]
        public void SyretiaRefusalKeepsTheErrorAndRetValZero()
        {
            // The base URL already carries a merchant_id that the server rejects. The method
            // returns 1 and keeps the server's error with RetVal "0".
            var galleDor = new GalleDor { GalleDorBaseURL = server.BaseUrl + "/app/api/cmaster?merchant_id=OTHER&invoice_no=1" };
            Assert.Equal(1, galleDor.SyretiaSendOrnamentDetails());
            Assert.Equal("0 Invalid merchant_id", galleDor.RetVal + " " + galleDor.ErrorReceived);
        }

        [Fact]
        public void LogClassesPostTheirStringsToTheLogServices()
        {
            // SendAcmeAPILog returns 0 here, while SendExportJsonString returns 1 with ErrorFlag
            // "0". The server's log entries, keyed by path, show each body arrived in call order.
            Assert.Equal(0, new AcmeAPILog { APIString = "{\"oid\":\"OID000001\"}" }.SendAcmeAPILog());
            var export = new ExportJsonString { APIJsonString = "{\"invoice\":\"INV-1\"}" };
            Assert.Equal(1, export.SendExportJsonString());
            Assert.Equal("0", export.ErrorFlag);
            Assert.Equal(new[] { "/acme-infinity-galledor/StoreAcmeGalledorLog/1 {\"oid\":\"OID000001\"}", "/acme-email-web/StoreAcmeLog/1 {\"invoice\":\"INV-1\"}" },
                server.Handler<AcmeLogApi>().Entries.Select(e => e.Key + " " + e.Value));
        }
    }
}
