using System;
using System.IO;
using DorteNex;
using MySql.Data.MySqlClient;
using Xunit;

namespace FrontEnd.Tests
{
    public class DorteNexTests
    {
        /// <summary>
        /// This runs against the shipped dortenex database, which these tests do not rebuild.
        /// </summary>
        const string Db = "Server=127.0.0.1;user=AcmeInfi;password=acme;database=dortenex";

        [Fact]
        public void ShippedSettingsAreReadTheWayTheCallersAsk()
        {
            // Every caller does new Ini(file), then Load() again, then GetValue("debug", module).
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "acmesettings.ini");
            var ini = new Ini(file);
            ini.Load();
            foreach (string module in new[] { "broadcast", "einvoice", "BuyerLocalAdd", "QrCode", "ewaybill", "IRDinvoice", "WorldLinePaymentApi", "PineLabApi", "pdf", "weighing", "sms" })
                Assert.Equal("N", ini.GetValue("debug", module));
            var insight = new Ini(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Einvoicesettings.ini"));
            insight.Load();
            Assert.Equal("N", insight.GetValue("debug", "einvoice"));
            Assert.Equal("N", insight.GetValue("debug", "qrcode"));
        }

        [Fact]
        public void IniLooksUpKeysBySectionIgnoringCaseAndSplitsAtTheFirstEquals()
        {
            string file = Path.GetTempFileName();
            // This covers a key before any section, a ';' comment line, a value that holds '=' and
            // a key with no '='.
            File.WriteAllText(file, "top=1\r\n; note=x\r\n[Weighing]\r\nDebug=R\r\nurl=http://h/a?b=c\r\nflag\r\n");
            var ini = new Ini(file);
            Assert.Equal("1", ini.GetValue("top"));
            Assert.Equal("R", ini.GetValue("debug", "weighing"));
            Assert.Equal("http://h/a?b=c", ini.GetValue("URL", "WEIGHING"));
            // A key with no '=' exists with an empty value, so the default is not used.
            Assert.Equal("", ini.GetValue("flag", "weighing", "none"));
            Assert.Equal("none", ini.GetValue("debug", "sms", "none"));
            // An unknown section gives the default, "" here. Keys before any section belong to the
            // "" section only.
            Assert.Equal("", ini.GetValue("debug", "top"));
            Assert.DoesNotContain("note", ini.GetKeys(""));
            // The unnamed top section is not listed among the sections.
            Assert.Equal(new[] { "Weighing" }, ini.GetSections());
            File.Delete(file);
        }

        [Fact]
        public void StoreApiHistoryWritesTheCallToApiRequestTable()
        {
            // A unique module name keeps rows from earlier runs out of the query.
            string module = "test-" + Guid.NewGuid().ToString("N");
            new StoreApiHistory().storeApiRequest("7", Db, "{\"a\":1}", "{\"b\":2}", "ok", "none", module);
            using (var con = new MySqlConnection(Db))
            {
                con.Open();
                var cmd = new MySqlCommand("SELECT Compcode, RequestJson, ResponseJson, Response, Exception, DateTime FROM APIRequestTable WHERE ApiModule=@m", con);
                cmd.Parameters.AddWithValue("@m", module);
                using (var r = cmd.ExecuteReader())
                {
                    Assert.True(r.Read());
                    Assert.Equal("7", r.GetString(0));
                    Assert.Equal("{\"a\":1}", r.GetString(1));
                    Assert.Equal("{\"b\":2}", r.GetString(2));
                    Assert.Equal("ok", r.GetString(3));
                    Assert.Equal("none", r.GetString(4));
                    Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), r.GetString(5).Substring(0, 10));
                    Assert.False(r.Read());
                }
            }
        }
    }
}
