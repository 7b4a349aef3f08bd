using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Fensanix;
using RfidDevice;
using Xunit;

namespace FrontEnd.Tests
{
    public class FensanixTests
    {
        class Listener : AbstractRfidEventListener
        {
            public readonly List<string> Tags = new List<string>();
            public readonly List<bool> Writes = new List<bool>();
            /// <summary>
            /// Locked because events arrive on the reader's thread while the test reads the list.
            /// The tag@antenna/distance form lets one string compare all three values.
            /// </summary>
            public override void handleData(string tagData, int antennaID, int scanDistance, string hostName) { lock (Tags) Tags.Add(tagData + "@" + antennaID + "/" + scanDistance); }
            public override void handleError(string error) { }
            public override void handleWriteStatus(bool writeStatus) { lock (Writes) Writes.Add(writeStatus); }
        }

        /// <summary>
        /// The OS picks a free port, which is released so a server started afterwards can bind it.
        /// </summary>
        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Polls up to 50 times at 100 ms, about 5 s. It returns quietly on timeout, leaving the
        /// assertions that follow to report the failure.
        /// </summary>
        static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 50 && !condition(); i++)
                Thread.Sleep(100);
        }

        [Fact]
        public void FactoryCachesByMakeAndHostAndGivesNullForAnUnknownMake()
        {
            RfidFactory factory = RfidFactory.getInstance();
            // Readers are cached by make and host: the same pair from any getInstance call gives
            // the same object.
            RfidReader reader = factory.getRfidReader(ReaderMake.Dotr_usb, "21");
            Assert.Same(reader, RfidFactory.getInstance().getRfidReader(ReaderMake.Dotr_usb, "21"));
            Assert.NotSame(reader, factory.getRfidReader(ReaderMake.Dotr_usb, "22"));
            Assert.Same(factory.getRfidWriter(WriterMake.Dotr_usb, "21"), factory.getRfidWriter(WriterMake.Dotr_usb, "21"));
            // A make value with no reader or writer behind it gives null, not an exception.
            Assert.Null(factory.getRfidReader((ReaderMake)9, "21"));
            Assert.Null(factory.getRfidWriter((WriterMake)9, "21"));
        }

        [Fact]
        public void BluetoothReaderIsRefusedWithoutALicenceEvenWhenItsWriterIsCached()
        {
            RfidFactory factory = RfidFactory.getInstance();
            // The writer is fetched first so the cache holds this address; the reader must still
            // be refused.
            Assert.NotNull(factory.getRfidWriter(WriterMake.Dotr_bluetooth, "00:11:22:33:44:99"));
            // IrysRFIDTesting's scan and battery buttons ask for this reader.
            Exception refusal = Assert.ThrowsAny<Exception>(() => factory.getRfidReader(ReaderMake.Dotr_bluetooth, "00:11:22:33:44:99"));
            // Checked by name, so the test needs no reference to the exception's type.
            Assert.Equal("LicenseExpiryException", refusal.GetType().Name);
            Assert.Contains("'00:11:22:33:44:99'", refusal.Message);
        }

        [Fact]
        public void BluetoothWriterWritesTheLabelToTheTagInTheField()
        {
            var field = new TagField(new[] { "3008000000000000000000AA" });
            int port = FreePort();
            using (new DotrReader(field).ListenTcp(port))
            {
                // Maps the device address to the TCP endpoint of the simulated reader, in the form
                // address=host:port.
                Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", "00:11:22:33:44:55=127.0.0.1:" + port);
                // As EPC2tags.WriteTag does it.
                RfidWriter writer = RfidFactory.getInstance().getRfidWriter(WriterMake.Dotr_bluetooth, "00:11:22:33:44:55");
                writer.setPower(-18);
                Assert.True(writer.writeDataToTag("4142"));
                // The written data goes to the start of the EPC, zero-filled to 32 hex digits:
                // "4142" followed by 28 zeros.
                Assert.Equal("41420000000000000000000000000000", field.Epcs[0]);
            }
            // For an address with no BLUETOOTH_DEVICES mapping, the write returns false instead of
            // throwing.
            Assert.False(RfidFactory.getInstance().getRfidWriter(WriterMake.Dotr_bluetooth, "00:11:22:33:44:56").writeDataToTag("4142"));
        }

        [Fact]
        public void UsbReaderScansTheFieldAndUsbWriterWritesTheTag()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fensanix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // socat joins two raw ptys: COM31 for the reader code and "device" for the simulated
            // reader. echo=0 keeps sent bytes from coming back.
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + folder + "/COM31 pty,raw,echo=0,link=" + folder + "/device") { UseShellExecute = false });
            try
            {
                // socat creates the links asynchronously, so the test waits for both.
                WaitFor(() => File.Exists(folder + "/device") && File.Exists(folder + "/COM31"));
                var field = new TagField(new[] { "3008000000000000000000AA", "E2000000000000000000BEEF" });
                using (new DotrReader(field).OpenSerial(folder + "/device"))
                {
                    // With this folder, id "31" reaches the COM31 link.
                    Environment.SetEnvironmentVariable("DOTR900_PORT_DIR", folder);
                    RfidReader reader = RfidFactory.getInstance().getRfidReader(ReaderMake.Dotr_usb, "31");
                    var listener = new Listener();
                    reader.registerListener(listener);
                    Assert.True(reader.startScan());
                    Assert.True(reader.isScanning());
                    // Tags repeat on every inventory round, so only distinct ones are counted.
                    WaitFor(() => listener.Tags.Distinct().Count() == 2);
                    Assert.True(reader.stopScan());
                    Assert.False(reader.isScanning());
                    // The USB reader reports antenna 1 and distance 0 for each tag.
                    Assert.Equal(new[] { "3008000000000000000000AA@1/0", "E2000000000000000000BEEF@1/0" }, listener.Tags.Distinct().OrderBy(t => t));
                    // Frees the serial link so the writer for the same id can open it.
                    reader.disconnect();

                    RfidWriter writer = RfidFactory.getInstance().getRfidWriter(WriterMake.Dotr_usb, "31");
                    Assert.True(writer.writeDataToTag("41424344000000000000000000000000"));
                    Assert.Equal("41424344000000000000000000000000", field.Epcs[0]);
                }
            }
            finally
            {
                // Waits for the exit so the pty links are gone before the folder is deleted.
                socat.Kill();
                socat.WaitForExit();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void MicroUhfWriterFromTheFactoryWritesTheTagWithTheCommandItsVersionTakes()
        {
            string folder = Path.Combine(Path.GetTempPath(), "microuhf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Mono's SerialPort sets modem lines, which a pty refuses: the shim answers for them (stubs/SerialDevice).
            Process.Start(new ProcessStartInfo("gcc", "-shared -fPIC -o " + folder + "/ptyshim.so " + DorteNexHostJobsTests.RepoFile("stubs/SerialDevice/ptyshim.c") + " -ldl") { UseShellExecute = false }).WaitForExit();
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + folder + "/COM9 pty,raw,echo=0,link=" + folder + "/device") { UseShellExecute = false });
            try
            {
                WaitFor(() => File.Exists(folder + "/device") && File.Exists(folder + "/COM9"));
                var field = new TagField(new[] { "3008000000000000000000AA" });
                var device = new MicroUhfReader(field);
                // As a host calls it: the factory, then its writer, then the write (examples/HostCall).
                Func<string, string> write = id =>
                {
                    // A separate mono process is used because LD_PRELOAD only takes effect when a
                    // process starts.
                    var start = new ProcessStartInfo("mono", DorteNexHostJobsTests.RepoFile("examples/HostCall/bin/Debug/net48/HostCall.exe") + " " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fensanix.dll")
                        + " Fensanix.RfidFactory getInstance then:getRfidWriter Microuhf " + folder + "/COM9,9600 then:writeDataToTag " + id) { UseShellExecute = false, RedirectStandardOutput = true };
                    start.EnvironmentVariables["LD_PRELOAD"] = folder + "/ptyshim.so";
                    using (Process host = Process.Start(start))
                    {
                        string output = host.StandardOutput.ReadToEnd();
                        host.WaitForExit();
                        return output;
                    }
                };
                using (device.OpenSerial(folder + "/device"))
                {
                    // At the default version the exchange is T. and then W with the ID. The ID is
                    // padded to 24 hex digits: ABC123 followed by 18 zeros.
                    Assert.Contains("T.\r\nWABC123000000000000000000\r\nok", write("ABC123"));
                    Assert.Equal("ABC123000000000000000000", field.Epcs[0]);
                    // At this version the writer sends W., followed by the ID instead.
                    device.Version = "2.10";
                    string older = write("E2001234");
                    Assert.Contains("W.,E20012340000000000000000", older);
                    // The host prints the call's return value; True means the reader confirmed the
                    // new ID.
                    Assert.EndsWith("return: True\n", older);
                    Assert.Equal("E20012340000000000000000", field.Epcs[0]);
                    // The reader refuses an ID that is not hex and still reports the old one: the write is not confirmed.
                    Assert.EndsWith("return: False\n", write("XYZ"));
                }
            }
            finally
            {
                socat.Kill();
                socat.WaitForExit();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ImpinjReaderReportsTagsWithAntennaAndSignalUntilStopped()
        {
            int port = FreePort();
            var field = new TagField(new[] { "3008000000000000000000AA", "E2000000000000000000BEEF0000CAFE" });
            using (LlrpReader.Listen(port, field))
            {
                // The host argument is host:port.
                RfidReader reader = RfidFactory.getInstance().getRfidReader(ReaderMake.Impinj, "127.0.0.1:" + port);
                var listener = new Listener();
                reader.registerListener(listener);
                Assert.True(reader.startScan());
                Assert.True(reader.isScanning());
                WaitFor(() => listener.Tags.Distinct().Count() == 2);
                Assert.True(reader.stopScan());
                Assert.False(reader.isScanning());
                // The reported distance carries the signal strength the field gives each tag: -50
                // and -51.
                Assert.Equal(new[] { "3008000000000000000000AA@1/-50", "E2000000000000000000BEEF0000CAFE@1/-51" }, listener.Tags.Distinct().OrderBy(t => t));
            }
            // Nothing listens on a fresh free port, so the factory throws
            // ReaderConnectionException instead of returning null.
            Assert.Throws<ReaderConnectionException>(() => RfidFactory.getInstance().getRfidReader(ReaderMake.Impinj, "127.0.0.1:" + FreePort()));
        }

        [Fact]
        public void ImpinjWriterWritesTheTagAndReportsTheResultLater()
        {
            int port = FreePort();
            var field = new TagField(new[] { "3008000000000000000000AA" });
            using (LlrpReader.Listen(port, field))
            {
                // The writer reads setReaderConfigWriting.xml from the working directory.
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                RfidWriter writer = RfidFactory.getInstance().getRfidWriter(WriterMake.Impinj, "127.0.0.1:" + port);
                var listener = new Listener();
                writer.registerListener(listener);
                Assert.True(writer.writeDataToTag("3008ABCD"));
                // A true from writeDataToTag only means the write was sent; the result arrives
                // later through handleWriteStatus.
                WaitFor(() => listener.Writes.Count > 0);
                Assert.Equal(new[] { true }, listener.Writes);
                // "3008ABCD" is zero-filled to 32 hex digits.
                Assert.Equal("3008ABCD000000000000000000000000", field.Epcs[0]);
                // A spec left on the reader by a write it never carried out does not take the next write's place.
                writer.setTargetMemoryBank(MemoryBank.User);
                Assert.True(writer.writeDataToTag("3008EEEE"));
                writer.setTargetMemoryBank(MemoryBank.EPC);
                Assert.True(writer.writeDataToTag("3008BBBB"));
                // Writes complete asynchronously, so the test waits for the EPC to change.
                WaitFor(() => field.Epcs[0].StartsWith("3008BBBB"));
                Assert.Equal("3008BBBB000000000000000000000000", field.Epcs[0]);
            }
        }

        [Fact]
        public void SatoPrinterSendsTheFilledLabelToThePrinterAsOneRawJob()
        {
            string folder = Path.Combine(Path.GetTempPath(), "printers-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Sato CL4NX"));
            Environment.SetEnvironmentVariable("RAW_PRINTER_DIR", folder);
            try
            {
                RfidPrinter printer = RfidFactory.getInstance().getRfidPrinter("sato", "Sato CL4NX");
                // |RFID| and |barcode| take the tag data and barcode. |P1| and |P2| take the array
                // items in order, so "|P2| |P1|" becomes "22K Ring".
                Assert.True(printer.printLable("^XA^RFW,H^FD|RFID|^FS^FD|barcode|^FS^FD|P2| |P1|^FS^XZ", "3008ABCD", "BC123", new[] { "Ring", "22K" }));
                string job = Directory.GetFiles(Path.Combine(folder, "Sato CL4NX")).Single();
                // The job file is named with a four-digit counter and the barcode, e.g.
                // 0001_BC123.prn.
                Assert.Equal("0001_BC123.prn", Path.GetFileName(job));
                Assert.Equal("^XA^RFW,H^FD3008ABCD^FS^FDBC123^FS^FD22K Ring^FS^XZ", File.ReadAllText(job));

                // A placeholder with no value (|P3| with only one value given) throws.
                Assert.Throws<PrinterConnectionException>(() => printer.printLable("^FD|P3|", "", "", new[] { "Ring" }));
                // A printer with no folder under RAW_PRINTER_DIR gives false.
                Assert.False(RfidFactory.getInstance().getRfidPrinter("sato", "Zebra ZT410").printLable("^XA^XZ", "", "B1", new string[0]));
                // Neither failure leaves a job behind.
                Assert.Single(Directory.GetFiles(Path.Combine(folder, "Sato CL4NX")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
