/*
 * Tests the document-scanning program against live MySQL databases. Each test works under a random
 * document code, and Dispose removes that code's rows and page copies. Tests either call the
 * program's non-public Main through reflection with command-line arguments, or set GlobalData
 * themselves and open FormDocumentScanning, then drive its text boxes and buttons. Quiet closes
 * message boxes while a call runs and records their text, and it passes a visible scanning form to
 * a callback before closing it. Shared static state such as MySQL_Helper.conn, GlobalData, the
 * settings cache and the thread culture is reset before or after use, because it outlives a single
 * test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AxAcroPDFLib;
using BasicClasses;
using Infinity_App_Scanner;
using MySql.Data.MySqlClient;
using MysqlHelper;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// 014 against the shipped databases `infinity` and `Images` (db/), each test on a document code
    /// of its own; Settings 700 (/tmp/AcmeInfinity) holds the copied pages.
    /// </summary>
    public class InfinityAppScannerTests : IDisposable
    {
        /// <summary>
        /// No database is named here; Sql appends one.
        /// </summary>
        const string Cs = "Server=127.0.0.1;user=AcmeInfi;password=acme;";
        /// <summary>
        /// Five levels up from the test output folder is the repository root, where the stubs
        /// folder lives.
        /// </summary>
        static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        /// <summary>
        /// A code between 100000 and 899999 keeps each test's rows and files apart, and all cleanup
        /// is keyed on it.
        /// </summary>
        readonly int doc = new Random().Next(100000, 900000);
        readonly string pages = Path.Combine(Path.GetTempPath(), "scanpages-" + Guid.NewGuid().ToString("N"));
        readonly List<string> shown = new List<string>();
        /// <summary>
        /// Captured so Dispose can restore the culture that OpenForm replaces.
        /// </summary>
        readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        FormDocumentScanning opened;

        public InfinityAppScannerTests()
        {
            Directory.CreateDirectory(pages);
            string path = Environment.GetEnvironmentVariable("PATH");
            // The PATH change is process-wide, so the stub folder is put in front only once.
            if (!path.Contains("stubs/regsvr32"))
                Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs", "regsvr32") + ":" + path);
        }

        public void Dispose()
        {
            opened?.Dispose();
            // Pages are stored in both databases, so both are cleaned.
            foreach (string db in new[] { "infinity", "Images" })
                Sql(db, "delete from ScanDocuments where documentowncode=" + doc);
            // Page copies carry "-T" plus the code in their file names, because AddPage uses
            // series "T" + doc.
            foreach (string f in Directory.GetFiles("/tmp/AcmeInfinity", "*-T" + doc + "-*", SearchOption.AllDirectories))
                File.Delete(f);
            Directory.Delete(pages, true);
            Environment.SetEnvironmentVariable("WIA_SCAN_FILES", null);
            Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// Opens a new connection each time and returns the first column of the first row, so MySQL
        /// counts come back as long (hence 2L in the asserts).
        /// </summary>
        static object Sql(string db, string sql)
        {
            using (var c = new MySqlConnection(Cs + "database=" + db))
            {
                c.Open();
                return new MySqlCommand(sql, c).ExecuteScalar();
            }
        }

        /// <summary>Runs call while a timer closes each message box (noted in shown) and hands the open scanning form to onForm.</summary>
        T Quiet<T>(Func<T> call, Action<FormDocumentScanning> onForm = null)
        {
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        if (form is FormDocumentScanning scanning && onForm != null && scanning.Visible)
                        {
                            onForm(scanning);
                            form.Close();
                        }
                        else if (!(form is FormDocumentScanning) && form.Modal)
                        {
                            // Reads the private msgbox_text field when the form type has one;
                            // otherwise it records the caption.
                            shown.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) ?? form.Text);
                            form.Close();
                        }
                };
                timer.Start();
                return call();
            }
        }

        static void StartProgram(params string[] args)
        {
            // Clearing the shared connection makes Main build its own from the arguments.
            MySQL_Helper.conn = null;
            // Main is static and non-public, so it is found through the assembly that holds
            // ScannDocument.
            typeof(ScannDocument).Assembly.GetType("Infinity_App_Scanner.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Searches all nested controls; [0] throws if no control has that name.
            return (T)form.Controls.Find(name, true)[0];
        }

        static DataGridView Grid(Form form)
        {
            return Find<DataGridView>(form, "dgvDocuments");
        }

        /// <summary>Connects the way Main does, for this test's document, and shows the form.</summary>
        FormDocumentScanning OpenForm()
        {
            GlobalData.server = "127.0.0.1"; GlobalData.Database = "infinity"; GlobalData.DatabasePassword = "acme";
            GlobalData.Image_server = "127.0.0.1"; GlobalData.Image_Database = "Images";
            GlobalData.userCode = 1; GlobalData.compcode = 1; GlobalData.DocumentOwnCode = doc;
            var ci = new CultureInfo("en-US");
            // A fixed culture with day-first short dates makes date text the same on any machine;
            // Dispose restores the old one.
            ci.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
            Thread.CurrentThread.CurrentCulture = ci;
            MySQL_Helper.conn = null;
            // Replaces any connection left by an earlier test with one built from the GlobalData
            // values above.
            MySQL_Helper.conn = GlobalData.GetConnection();
            GlobalData.Intitialization();
            // Replaced with an empty dictionary so settings cached by an earlier test don't carry
            // over.
            typeof(Settings).GetField("ListSettings", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Dictionary<int, string>());
            // Kept in opened so Dispose can dispose it.
            opened = new FormDocumentScanning(doc);
            opened.Show();
            return opened;
        }

        string Page(string name, string text)
        {
            string path = Path.Combine(pages, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Scans (the WIA stand-in hands over file) and saves it as a new page of series T+doc, doc no 7.</summary>
        void AddPage(FormDocumentScanning form, string description, string file)
        {
            // The series and doc number end up in the copied file's name, for example
            // "…-T123456-7-OC-…".
            Find<TextBox>(form, "txtDescription").Text = description;
            Find<TextBox>(form, "txtSeries").Text = "T" + doc;
            Find<TextBox>(form, "txtDocNo").Text = "7";
            Environment.SetEnvironmentVariable("WIA_SCAN_FILES", file);
            Find<Button>(form, "btnScan").PerformClick();
            // Only the save is wrapped in Quiet, since that is the step that can show message
            // boxes.
            Quiet(() => { Find<Button>(form, "btnSave").PerformClick(); return 0; });
        }

        void Choose(FormDocumentScanning form, int row)
        {
            // Setting CurrentCell selects the row that View and Delete act on.
            Grid(form).CurrentCell = Grid(form).Rows[row].Cells[0];
        }

        [Fact]
        public void StartWithNineArgumentsOpensTheFormListingThatDocumentsPages()
        {
            // The row's own code is doc plus 1000000, so it always differs from the document code;
            // for example, 123456 gives 1123456.
            Sql("infinity", "insert into ScanDocuments(OwnCode,Description,documentowncode,creationdate,pageno,compcode) values ("
                + (doc + 1000000) + ",'cover'," + doc + ",82530,1,1)");
            var listed = new List<string>();
            // Nine positional arguments; the last two are the image database and image server,
            // which the asserts check afterwards.
            Quiet(() => { StartProgram("127.0.0.1", "infinity", "1", "1", "71", "acme", doc.ToString(), "Images", "127.0.0.1"); return 0; },
                form => listed.AddRange(Grid(form).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Description"].Value + " " + r.Cells["ScanDate"].Value)));
            Assert.Empty(shown);
            // The ScanDate cell's text must match the test's DateTime.ToString under the current
            // culture.
            Assert.Equal(new[] { "cover " + new DateTime(2026, 12, 13) }, listed);
            Assert.Equal("Images", GlobalData.Image_Database);
            Assert.Equal("127.0.0.1", GlobalData.Image_server);
        }

        [Fact]
        public void StartWithEightArgumentsTakesTheDefaultsAndOpensTheFormWithoutADocument()
        {
            int rows = -1;
            // With only eight arguments, the assertions show that Main uses its own default
            // servers and document code 0 instead of the values passed.
            Quiet(() => { StartProgram("127.0.0.1", "infinity", "1", "1", "71", "acme", doc.ToString(), "Images"); return 0; },
                form => rows = Grid(form).Rows.Count);
            Assert.Empty(shown);
            // Document code 0 has no pages, so the grid is empty.
            Assert.Equal(0, rows);
            Assert.Equal("devhost.example", GlobalData.server);
            Assert.Equal(0, GlobalData.DocumentOwnCode);
            Assert.Equal("192.168.1.3", GlobalData.Image_server);
        }

        [Fact]
        public void AddingTwoPagesStoresTwoRowsTwoBlobsAndTwoFilesAndListsThem()
        {
            var form = OpenForm();
            AddPage(form, "page one", Page("one.pdf", "%PDF-1.4 one"));
            AddPage(form, "page two", Page("two.pdf", "%PDF-1.4 two"));
            Assert.Empty(shown);

            Assert.Equal(new[] { "page one", "page two" }, Grid(form).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Description"].Value));
            // Each save adds one row, with the financial year column filled.
            Assert.Equal(2L, Sql("infinity", "select count(*) from ScanDocuments where documentowncode=" + doc + " and finacialyear='2024-2025'"));
            // The page bytes go into the Images database as a blob, and casting to char lets the
            // test compare them as text.
            Assert.Equal("%PDF-1.4 two", Sql("Images", "select cast(scanimage as char) from ScanDocuments where documentowncode=" + doc + " and description='page two'"));
            int own = Convert.ToInt32(Sql("infinity", "select owncode from ScanDocuments where documentowncode=" + doc + " and description='page two'"));
            // The copy goes under the year folder, then today's dd-MM-yyyy folder, and is named
            // year-series-docno-OC-owncode.pdf.
            string copy = Path.Combine("/tmp/AcmeInfinity/Documents/2024-2025", DateTime.Now.ToString("dd-MM-yyyy"), "2024-2025-T" + doc + "-7-OC-" + own + ".pdf");
            Assert.Equal("%PDF-1.4 two", File.ReadAllText(copy));
            // Exactly one copied file exists per saved page.
            Assert.Equal(2, Directory.GetFiles("/tmp/AcmeInfinity", "*-T" + doc + "-*", SearchOption.AllDirectories).Length);
        }

        [Fact]
        public void SavingWithoutAScanAsksForAFileAndStoresNothing()
        {
            var form = OpenForm();
            Find<TextBox>(form, "txtDescription").Text = "no file";
            Quiet(() => { Find<Button>(form, "btnSave").PerformClick(); return 0; });
            Assert.Contains(shown, s => s.Contains("Please select File"));
            // Nothing is inserted when no file was scanned.
            Assert.Equal(0L, Sql("infinity", "select count(*) from ScanDocuments where documentowncode=" + doc));
        }

        [Fact]
        public void ViewLoadsTheChosenPagesPdfAndSaveThenChangesThatPage()
        {
            var form = OpenForm();
            AddPage(form, "page one", Page("one.pdf", "%PDF-1.4 one"));
            AddPage(form, "page two", Page("two.pdf", "%PDF-1.4 two"));
            Choose(form, 0);
            Find<Button>(form, "btnView").PerformClick();
            // View writes the page's PDF to a file and sets the viewer's src to it, so reading src
            // gives the stored bytes back.
            Assert.Equal("%PDF-1.4 one", File.ReadAllText(Find<AxAcroPDF>(form, "axAcroPDF1").src));
            Assert.Equal("page one", Find<TextBox>(form, "txtDescription").Text);

            Find<TextBox>(form, "txtDescription").Text = "page one, again";
            // Saving after View updates the viewed page instead of adding a new one, so the Images
            // database still holds two rows.
            Quiet(() => { Find<Button>(form, "btnSave").PerformClick(); return 0; });
            Assert.Empty(shown);
            Assert.Equal(new[] { "page one, again", "page two" }, Grid(form).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Description"].Value));
            Assert.Equal(2L, Sql("Images", "select count(*) from ScanDocuments where documentowncode=" + doc));
        }

        [Fact]
        public void ViewLeavesTheViewerAloneForAPageThatIsNotAPdf()
        {
            var form = OpenForm();
            AddPage(form, "photo", Page("photo.jpg", "JPEG bytes"));
            Choose(form, 0);
            Find<Button>(form, "btnView").PerformClick();
            // A page that is not a PDF leaves src unset but still loads its description.
            Assert.Null(Find<AxAcroPDF>(form, "axAcroPDF1").src);
            Assert.Equal("photo", Find<TextBox>(form, "txtDescription").Text);
        }

        [Fact]
        public void DeleteRemovesTheChosenPageFromBothDatabases()
        {
            var form = OpenForm();
            AddPage(form, "page one", Page("one.pdf", "%PDF-1.4 one"));
            AddPage(form, "page two", Page("two.pdf", "%PDF-1.4 two"));
            // Row 1 is "page two".
            Choose(form, 1);
            Quiet(() => { Find<Button>(form, "btnDelete").PerformClick(); return 0; });
            Assert.Empty(shown);
            Assert.Equal(new[] { "page one" }, Grid(form).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Description"].Value));
            // group_concat returns the only remaining description.
            Assert.Equal("page one", Sql("Images", "select group_concat(description) from ScanDocuments where documentowncode=" + doc));

            // A page loaded with its document's code deletes itself, not the row numbered like the document.
            int own = Convert.ToInt32(Sql("infinity", "select owncode from ScanDocuments where documentowncode=" + doc));
            // Built with the page's own code, an empty description, the document code and the
            // viewer, Delete returns true and leaves no row for this document in either database.
            Assert.True(Quiet(() => new Scan_Document(own, "", doc, Find<AxAcroPDF>(form, "axAcroPDF1")).Delete()));
            Assert.Empty(shown);
            foreach (string db in new[] { "infinity", "Images" })
                Assert.Equal(0L, Sql(db, "select count(*) from ScanDocuments where documentowncode=" + doc));
        }

        [Fact]
        public void BeginScanConnectsWithTheHostsFieldsAndShowsTheDocumentsPages()
        {
            // creationdate 0 gives an empty ScanDate cell, hence the trailing space in the
            // expected text.
            Sql("infinity", "insert into ScanDocuments(OwnCode,Description,documentowncode,creationdate,pageno,compcode) values ("
                + (doc + 1000000) + ",'from host'," + doc + ",0,1,1)");
            var listed = new List<string>();
            var host = new ScannDocument
            {
                Server = "127.0.0.1", Database = "infinity", DatabasePassword = "acme", Image_Database = "Images",
                Image_server = "127.0.0.1", userCode = 1, DocumentOwnCode = doc
            };
            // Cleared so BeginScan connects using the host object's own fields.
            MySQL_Helper.conn = null;
            Quiet(() => { host.BeginScan(); return 0; },
                form => listed.AddRange(Grid(form).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Description"].Value + " " + r.Cells["ScanDate"].Value)));
            Assert.Empty(shown);
            Assert.Equal(new[] { "from host " }, listed);
        }
    }
}
