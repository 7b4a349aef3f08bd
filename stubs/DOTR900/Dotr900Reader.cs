// Stand-in for the DOT-R900 reader SDK's Dotr900Reader (a reader is a device; see README "Stand-ins").
// It drives the reader over its virtual serial port with the reader's text commands, each ending in a
// carriage return (the same commands the Bluetooth model takes). Port number n is "COMn"; the setting
// DOTR900_PORT_DIR puts it in a folder instead (e.g. a socat link /tmp/rfid/COM7 on Linux, opened as a
// file there: Mono's SerialPort cannot open a pseudo-terminal).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace DOTR900
{
    public class Dotr900Reader
    {
        public delegate void ScannedDataHandler(string data);
        public delegate void AccessDataHandler(string data);

        /// <summary>Raised with the EPC (hex) of each tag seen while reading.</summary>
        public event ScannedDataHandler eventScannedData;
        /// <summary>Raised with the data written after a successful writeTag.</summary>
        public event AccessDataHandler eventAccessData;

        const int ReplyTimeout = 2000;
        readonly string portName;
        Stream port;
        volatile Stream input;
        BlockingCollection<string> replies;
        volatile bool reading;
        ushort power;

        public Dotr900Reader(ushort comPort)
        {
            string folder = Environment.GetEnvironmentVariable("DOTR900_PORT_DIR");
            portName = string.IsNullOrEmpty(folder) ? "COM" + comPort : Path.Combine(folder, "COM" + comPort);
        }

        public bool isConnected() { return port != null; }

        /// <summary>Opens the port and wakes the reader; false when it does not answer.</summary>
        public bool connect()
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    var serial = new SerialPort(portName, 115200);
                    serial.Open();
                    port = input = serial.BaseStream;
                }
                else
                {
                    port = new FileStream(portName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
                    input = new FileStream(portName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
                }
                replies = new BlockingCollection<string>();
                Stream stream = input;
                BlockingCollection<string> queue = replies;
                new Thread(() => receive(stream, queue)) { IsBackground = true }.Start();
                command("");
                command("Ireport,0,0");
                if (power > 0)
                    command("Txp," + power);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is TimeoutException || ex is UnauthorizedAccessException)
            {
                close();
                return false;
            }
        }

        /// <summary>Tag lines (PC word, EPC, CRC in hex) go to eventScannedData while reading; other lines are replies.</summary>
        void receive(Stream stream, BlockingCollection<string> queue)
        {
            var line = new StringBuilder();
            try
            {
                int b;
                while ((b = stream.ReadByte()) >= 0)
                {
                    if (b != '\r')
                    {
                        line.Append((char)b);
                        continue;
                    }
                    string text = line.ToString();
                    line.Clear();
                    if ((text.Length == 32 || text.Length == 40) && !text.Contains("ok"))
                    {
                        if (reading && eventScannedData != null)
                            eventScannedData(text.Substring(4, text.Length - 8));
                    }
                    else
                    {
                        queue.Add(text);
                    }
                    if (stream != input)
                        return;
                }
            }
            catch (Exception)
            {
                // The port was closed (Mono's FileStream may fail in odd ways when closed under a read).
            }
        }

        void send(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text + "\r");
            port.Write(bytes, 0, bytes.Length);
            port.Flush();
        }

        string reply()
        {
            string text;
            if (!replies.TryTake(out text, ReplyTimeout))
                throw new TimeoutException("The reader did not answer on " + portName);
            return text;
        }

        string command(string text)
        {
            send(text);
            return reply();
        }

        public void setPowerControl(ushort value)
        {
            power = value;
            if (isConnected())
                command("Txp," + value);
        }

        /// <summary>Starts an inventory; tags come back through eventScannedData until stop (the reader
        /// reports each tag's EPC, whichever bank is named).</summary>
        public void startReading(byte memoryBank)
        {
            if (!isConnected())
                throw new IOException("Reader on " + portName + " is not connected");
            reading = true;
            command("I,0,0,0");
        }

        public void stop()
        {
            if (!isConnected())
                return;
            reading = false;
            command("s");
        }

        /// <summary>Writes hex data to the tag in the field from word 2 of the bank; 0 when the reader confirms it, -1 otherwise.</summary>
        public int writeTag(string data, byte memoryBank)
        {
            if (!isConnected())
                return -1;
            send("W,6," + memoryBank + ",2," + data + ",0,1,0,5000");
            reply();
            if (!reply().Contains("ok,e="))
                return -1;
            eventAccessData?.Invoke(data);
            return 0;
        }

        public void close()
        {
            if (port == null)
                return;
            reading = false;
            Stream closing = input;
            input = null;
            try
            {
                // The reader's answer also ends the receiving thread's pending read.
                command("bye");
            }
            catch (Exception ex) when (ex is IOException || ex is TimeoutException) { }
            port.Close();
            closing?.Close();
            port = null;
        }
    }
}
