// Stand-in for the DOT-R900 reader SDK's Dotr900Reader (a reader is a device; see README "Stand-ins").
// It drives the reader over its virtual serial port with the reader's text commands, each ending in a
// carriage return (the same commands the Bluetooth model takes). Port number n is "COMn"; the setting
// DOTR900_PORT_DIR puts it in a folder instead (e.g. a socat link /tmp/rfid/COM7 on Linux).
using System;
using System.IO;
using System.IO.Ports;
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

        readonly string portName;
        readonly object sending = new object();
        SerialPort port;
        Thread readingThread;
        volatile bool reading;
        ushort power;

        public Dotr900Reader(ushort comPort)
        {
            string folder = Environment.GetEnvironmentVariable("DOTR900_PORT_DIR");
            portName = string.IsNullOrEmpty(folder) ? "COM" + comPort : Path.Combine(folder, "COM" + comPort);
        }

        public bool isConnected() { return port != null && port.IsOpen; }

        /// <summary>Opens the port and wakes the reader; false when it does not answer.</summary>
        public bool connect()
        {
            try
            {
                port = new SerialPort(portName, 115200) { ReadTimeout = 2000, WriteTimeout = 2000, NewLine = "\r" };
                port.Open();
                port.DiscardInBuffer();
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

        string command(string text)
        {
            lock (sending)
            {
                port.Write(text + "\r");
                return port.ReadLine();
            }
        }

        public void setPowerControl(ushort value)
        {
            power = value;
            if (isConnected() && !reading)
                command("Txp," + value);
        }

        /// <summary>Starts an inventory; tags come back through eventScannedData until stop.</summary>
        public void startReading(byte memoryBank)
        {
            command("I,0,0,0");
            reading = true;
            readingThread = new Thread(readTags) { IsBackground = true };
            readingThread.Start();
        }

        void readTags()
        {
            while (reading)
            {
                string line;
                try { line = port.ReadLine(); }
                catch (TimeoutException) { continue; }
                catch (Exception) { return; }
                // A tag line is its PC word, the EPC and its CRC, all hex.
                if ((line.Length == 32 || line.Length == 40) && !line.Contains("ok") && eventScannedData != null)
                    eventScannedData(line.Substring(4, line.Length - 8));
            }
        }

        public void stop()
        {
            if (!isConnected())
                return;
            reading = false;
            if (readingThread != null)
                readingThread.Join();
            port.Write("s\r");
            Thread.Sleep(200);
            port.DiscardInBuffer();
        }

        /// <summary>Writes hex data to the tag in the field from word 2 of the bank; 0 when the reader confirms it, -1 otherwise.</summary>
        public int writeTag(string data, byte memoryBank)
        {
            if (!isConnected())
                return -1;
            lock (sending)
            {
                port.Write("W,6," + memoryBank + ",2," + data + ",0,1,0,5000\r");
                port.ReadLine();
                if (!port.ReadLine().Contains("ok,e="))
                    return -1;
            }
            eventAccessData?.Invoke(data);
            return 0;
        }

        public void close()
        {
            if (port == null)
                return;
            try
            {
                reading = false;
                if (port.IsOpen)
                    port.Write("bye\r");
                port.Close();
            }
            catch (IOException) { }
            port = null;
        }
    }
}
