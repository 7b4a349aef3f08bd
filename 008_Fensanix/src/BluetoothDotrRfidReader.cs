/*
 * Drives a DotR RFID reader over a Bluetooth serial-port link with a line-based ASCII protocol,
 * where every command and reply ends in a carriage return. connect opens the socket and runs
 * initializeReader's command sequence. startScan then sends power and inventory settings, starts a
 * background thread running processInputStream, and issues the inventory command. That thread
 * splits incoming text into lines and passes tag lines to handleDataMsg and the rest to
 * handleCommandMsg, which reacts to trigger and offline notices. The flags scanning, stopped,
 * connectionInitialized and deviceLinked are shared between the calling thread and that thread,
 * and they decide which steps each public method takes. Most errors are caught and passed to the
 * static listener list as strings rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Net.Sockets;
using InTheHand.Net.Bluetooth;
using InTheHand.Net;
using InTheHand.Net.Sockets;

namespace Fensanix
{
    /// <summary>
    /// Reading, writing, the battery query and link mode all share one socket and stream, and each
    /// of them connects on demand.
    /// </summary>
    public class BluetoothDotrRfidReader : RfidReader, RfidWriter
    {
        /// <summary>
        /// Static, so every instance notifies the same listeners. It is replaced rather than edited
        /// on register and remove, so a loop on the reader thread keeps enumerating its own
        /// unchanged list instead of failing on a concurrent modification.
        /// </summary>
        private static List<RfidEventListener> listeners = new List<RfidEventListener>();

        /// <summary>
        /// scanning becomes true only after initiateScanning succeeds. connectionInitialized is
        /// true once initializeReader has finished on the current stream, and it is cleared by
        /// disconnect or by an offline notice.
        /// </summary>
        private bool scanning = false, connectionInitialized = false;
        private string comPort;
        private int baudRate;
        private string hostName;
        /// <summary>
        /// Set by createDeviceStream on each connect and used by every read and write in this
        /// class.
        /// </summary>
        private NetworkStream stream = null;
        private BluetoothClient bClient = null;
        private BluetoothEndPoint bEndPoint = null;
        private Thread inputStreamProcessor;
        private delegate void exceptionHandler(Exception ex);

        /// <summary>
        /// Every command sent ends in this character, and incoming text is split into messages on
        /// it.
        /// </summary>
        private static string MESSAGE_TERMINATOR = "\r";
        private static string MESSAGE_SEPARATOR = ",";
        /// <summary>
        /// Q and TARGET go into the iparam command after the session; with the defaults the command
        /// reads iparam,1,5,0 plus a carriage return.
        /// </summary>
        private static string Q = "5";
        private static string TARGET = "0";

        /// <summary>
        /// These fixed write arguments are placed by performWrite after the bank number and the
        /// data. WRITE_TIMEOUT is sent to the device as text and is not used as a local timeout.
        /// </summary>
        private static string ACCESS_PWD = "0";
        private static int WRITE_OFFSET = 2;
        private static int WRITE_END_FLAG = 1;
        private static int APPLY_ACCESS_MASK = 0;
        private static int WRITE_TIMEOUT = 5000;
        private static string SET_INVENTORY_PARAM = "iparam";
        private static string WRITE_TAG = "W,6";

        private static byte[] BEEP_OFF_MSG = System.Text.Encoding.ASCII.GetBytes("Br.vol,0,0" + MESSAGE_TERMINATOR);
        /// <summary>
        /// Eight bare carriage returns, sent first during initialization; the single reply line to
        /// it is read and discarded.
        /// </summary>
        private static byte[] openInterfaceMsg = System.Text.Encoding.ASCII.GetBytes(MESSAGE_TERMINATOR + MESSAGE_TERMINATOR + MESSAGE_TERMINATOR + MESSAGE_TERMINATOR + MESSAGE_TERMINATOR + MESSAGE_TERMINATOR + MESSAGE_TERMINATOR + MESSAGE_TERMINATOR);
        private static byte[] closeInterfaceMsg = System.Text.Encoding.ASCII.GetBytes("bye" + MESSAGE_TERMINATOR);
        private static byte[] inventoryReportMsg = System.Text.Encoding.ASCII.GetBytes("Ireport,0,0" + MESSAGE_TERMINATOR);
        private static byte[] startInventoryMsg = System.Text.Encoding.ASCII.GetBytes("I,0,0,0" + MESSAGE_TERMINATOR);
        private static byte[] stopInventoryMsg = System.Text.Encoding.ASCII.GetBytes("s" + MESSAGE_TERMINATOR);
        private static byte[] getPowerMsg = System.Text.Encoding.ASCII.GetBytes("g,Txp" + MESSAGE_TERMINATOR);
        private static byte[] GET_BATTERY_LIFE = System.Text.Encoding.ASCII.GetBytes("Br.batt,0" + MESSAGE_TERMINATOR);
        private static byte[] AUTO_POWER_OFF_DELAY_MSG = System.Text.Encoding.ASCII.GetBytes("Br.autooff,0,0" + MESSAGE_TERMINATOR);

        private static string okResponseMsg = "ok$>";
        /// <summary>
        /// Any line containing this character is treated as a notice and never as tag data.
        /// </summary>
        private static char commandMsgStartScan = '$';
        private static string triggerOnMsg = "$trigger=1";
        private static string triggerOffMsg = "$trigger=0";
        private static string onlineMsg = "$online=1";
        private static string offlineMsg = "$online=0";
        private static string pwrOnMsg = "$pwr=1";
        private static string pwrOffMsg = "$pwr=0";
        private static string setPowerMsg = "Txp,";
        private static string setCustomDutyCycleMsg = "Txc,";

        /// <summary>
        /// Sent as Txp, followed by this value at every scan start and write; it stays 0 until
        /// setPower is called and is not range-checked.
        /// </summary>
        private int powerToApply = 0;
        private int dutyCyclePercentage = 95; //95%
        private int session = 1;
        private bool appendLastPartOfPrevious = false;
        /// <summary>
        /// Holds the unterminated tail of the last read so it can be put in front of the next read;
        /// it is empty when the last read ended on a carriage return.
        /// </summary>
        private string lastPartOfPrevious = "";
        /// <summary>
        /// Its enum number becomes the bank field of the write command, which is 1 for the default
        /// EPC.
        /// </summary>
        private MemoryBank targetMemory = MemoryBank.EPC;

        /// <summary>
        /// stopped is the reader thread's loop condition and is true whenever no thread should run.
        /// deviceLinked keeps that thread alive across stopScan so trigger notices are still
        /// handled.
        /// </summary>
        private bool stopped = true, deviceLinked = false;

        internal BluetoothDotrRfidReader(string host)
        {
            // Only stores the trimmed address. Nothing is opened until connect, where the address
            // is parsed as a Bluetooth address.
            this.hostName = host.Trim();
        }

        private void createDeviceStream(String host)
        {
            // Opens an RFCOMM link to the device's serial-port service and keeps its stream. Any
            // failure, including an unparsable address, is rethrown as ReaderConnectionException
            // with the original message.
            try
            {
                BluetoothAddress bA = BluetoothAddress.Parse(host);
                this.bEndPoint = new BluetoothEndPoint(bA,
                    InTheHand.Net.Bluetooth.BluetoothService.SerialPort);
                this.bClient = new BluetoothClient();
                this.bClient.Connect(this.bEndPoint);
                this.stream = bClient.GetStream();
            }
            catch (Exception ex)
            {
                throw new ReaderConnectionException(ex.Message);
            }
        }

        private void handleException(Exception ex)
        {
            throw ex;
        }

        private void processInputStream()
        {
            // Runs on the thread created by startProcessing until stopped is set. Each pass takes
            // only what has already arrived, so with no data it returns at once and the loop
            // checks again.
            while (!stopped)
            {
                try
                {
                    readAndBroadcastInventoryResponseMsg();
                }
                catch (TimeoutException ex)
                {
                    Console.WriteLine("Got timeout exception");
                    if (!initiateScanning())
                    {
                        Console.WriteLine("Failed to re-initiate scanning ");
                        foreach (RfidEventListener listener in listeners)
                        {
                            if (listener.isEnabled())
                            {
                                listener.handleError(ex.Message);
                            }
                        }
                        stopped = true;
                        scanning = false;
                    }
                }
                catch (IOException ex)
                {
                    // An IO error after stopped was set, such as the stream being closed by
                    // disconnect, ends the loop; otherwise the error is logged and reading
                    // continues.
                    if (stopped)
                    {
                        break;
                    }
                    else
                    {
                        Console.WriteLine("Got IO exception in processing: " + ex.StackTrace);
                    }
                }
            }
        }

        private void abortReading()
        {
            try
            {
                Console.WriteLine("Aborting reading");
                try
                {
                    // Two-second timeouts keep the stop command and drain from blocking forever.
                    // scanning becomes false only if every step finishes without an exception, and
                    // all exceptions are swallowed.
                    stream.WriteTimeout = 2000;
                    stream.ReadTimeout = 2000;

                    // Sends s, then waits 500 ms so that replies still in transit arrive before
                    // the drain discards them.
                    stream.Write(stopInventoryMsg, 0, stopInventoryMsg.Length);
                    Thread.Sleep(500);
                    String remainingBytes = readAllDataOnStream();
                    Console.WriteLine("Remaining Bytes: '" + remainingBytes + "'");

                    // -1 restores infinite timeouts for the blocking reads used by later commands.
                    stream.ReadTimeout = -1;
                    stream.WriteTimeout = -1;
                    scanning = false;
                }
                catch (TimeoutException ex)
                {
                    Console.WriteLine("Got timeout exception in abort reading");
                }
                catch (IOException ex)
                {
                }
            }
            catch (Exception ex)
            {
            }
        }

        private String readAllDataOnStream()
        {
            // Reads only bytes that are already buffered and never waits for more, so it returns
            // an empty string when nothing is waiting; the bytes are decoded as UTF-8.
            MemoryStream stream2Bytes = new MemoryStream();
            while (this.stream.DataAvailable)
            {
                stream2Bytes.WriteByte((byte)this.stream.ReadByte());
            }
            return System.Text.Encoding.UTF8.GetString(stream2Bytes.ToArray());
        }


        private void readAndBroadcastInventoryResponseMsg()
        {
            // Null means nothing was waiting or the read failed. Each returned line has had its
            // carriage return removed.
            List<String> lines = readStringMessagesFromStream();
            if (lines == null)
            {
                return;
            }
            foreach (String line in lines)
            {
                String msg = line;
                Console.WriteLine("'" + line + "'");
                // A line counts as tag data only when it has none of the command markers and is
                // exactly 32 or 40 characters long. Everything else goes to handleCommandMsg,
                // including the empty string left after a trailing carriage return, and that
                // method ignores text it does not recognise.
                if (!msg.Contains(commandMsgStartScan) && !msg.Contains("Txp")
                    && !msg.Contains("ok") && !msg.Contains("end") && !msg.Contains("error")
                     && !msg.Contains("connect") && (msg.Length == 32 || msg.Length == 40))
                {
                    handleDataMsg(msg);

                }
                else
                {
                    handleCommandMsg(msg);
                }
            }
        }
        /// <summary>
        /// Turns hex text into characters two digits at a time and drops zero characters, so
        /// 41004200 gives AB. A non-hex digit or an odd length throws inside the loop, so the
        /// method returns false and leaves TagID as it was.
        /// </summary>
        bool FormatData(String OriginTagID, ref String TagID)
        {
            try
            {
                String TempID = "";
                for (int i = 0; i < (OriginTagID.Length); i += 2)
                {
                    char character = Convert.ToChar(Convert.ToInt32(OriginTagID.Substring(i, 2), 16));
                    if (character != 0)
                    {
                        TempID += character.ToString();
                    }
                }
                TagID = TempID;
                TagID.Trim();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private List<String> readStringMessagesFromStream()
        {
            try
            {
                // Joins any pending tail to the new text and splits on carriage returns. Reading
                // abc\rde yields [abc] and keeps de as the tail; a next read of f\r makes def\r,
                // which yields [def, ""] and clears the tail.
                String str = readAllDataOnStream();
                // An empty read returns null before the tail is used, so a pending tail waits for
                // the next non-empty read.
                if ("".Equals(str))
                {
                    return null;
                }
                if (!"".Equals(lastPartOfPrevious) && !"".Equals(str))
                {
                    str = lastPartOfPrevious + str;
                }
                List<String> messages = new List<string>(str.Split('\r'));
                if (!str.EndsWith("\r") && messages.Count > 0)
                {
                    this.appendLastPartOfPrevious = true;
                    this.lastPartOfPrevious = messages[messages.Count - 1];
                    messages.RemoveAt(messages.Count - 1);
                }
                else if (messages.Count > 0)
                {
                    this.appendLastPartOfPrevious = false;
                    this.lastPartOfPrevious = "";
                }
                return messages;
            }
            catch (Exception ex)
            {
                // Any read failure is reported as null, and the tail is left as it was.
                return null;
            }
        }
        /// <summary>
        /// Blocks until a carriage return arrives and returns the bytes including it. Command code
        /// calls it once per reply line it expects, so replies are consumed strictly in the order
        /// the commands were sent.
        /// </summary>
        private byte[] readMsgFromStream()
        {
            MemoryStream str = new MemoryStream();
            int b = stream.ReadByte();
            str.WriteByte((byte)b);
            while (b != '\r')
            {
                b = stream.ReadByte();
                if (b == -1)
                {
                    throw new IOException("Stream ended while awaiting a reply");
                }
                str.WriteByte((byte)b);
            }
            return str.ToArray();
        }

        private void handleDataMsg(String msg)
        {
            // Drops four characters from each end: a 32-character line leaves 24 and a
            // 40-character line leaves 32. Every registered listener gets the result with antenna
            // 1, distance 0 and this reader's address.
            String cuttedMsg = msg.Substring(4, msg.Length - 8);

            foreach (RfidEventListener listener in listeners)
            {
                listener.handleData(cuttedMsg, 1, 0, hostName);
            }
        }

        private void handleCommandMsg(String msg)
        {
            // Trigger press and release notices start or stop a scan only in link mode; during an
            // unlinked scan they are ignored.
            if ((msg.Contains(triggerOnMsg) || msg.Contains(triggerOffMsg)) && deviceLinked)
            {
                if (msg.Contains(triggerOffMsg))
                {
                    stopScan();
                }
                else if (msg.Contains(triggerOnMsg))
                {
                    startScan();
                }
            }
            else if (msg.Contains(offlineMsg) || msg.Contains(pwrOffMsg))
            {
                stopScan();
                connectionInitialized = false;
                if (deviceLinked)
                {
                    stopProcessing();
                    deviceLinked = false;
                }
                foreach (RfidEventListener listener in listeners)
                {
                    listener.handleError("Reader at host: '" + hostName + "' is either switched off or has gone out of range.");
                }
            }
        }
        public bool isConnected()
        {
            try
            {
                // bClient is null before the first connect, and the resulting exception is
                // reported as false.
                return this.bClient.Connected;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool connect()
        {
            try
            {
                // An active scan implies a live connection, so no new socket is opened.
                if (scanning)
                {
                    return true;
                }
                try
                {
                    this.createDeviceStream(hostName);
                }
                catch (Exception ex)
                {
                    // A failed socket open returns false without notifying listeners.
                    return connectionInitialized = false;
                }
                // Two-second timeouts bound each reply read during initialization, so a silent
                // device fails instead of hanging.
                stream.WriteTimeout = 2000;
                stream.ReadTimeout = 2000;

                if (initializeReader())
                {
                    this.connectionInitialized = true;
                }
                else
                {
                    this.connectionInitialized = false;
                    // When initialization fails, the new socket is closed here so that the next
                    // connect opens a new one.
                    this.stream.Close();
                    this.bClient.Dispose();
                    return false;
                }

                stream.WriteTimeout = -1;
                stream.ReadTimeout = -1;
                // Discards anything the device sent during setup so the reader thread starts on
                // new data.
                readAllDataOnStream();
                return connectionInitialized;
            }
            catch (Exception ex)
            {
                foreach (RfidEventListener listener in listeners)
                {
                    listener.handleError(ex.Message);
                }
                return false;
            }
        }


        public bool disconnect()
        {
            try
            {
                try
                {
                    // stopped is false while a reader thread runs, and in that case the scan is
                    // aborted before bye is sent.
                    if (!stopped)
                    {
                        stopScan();
                    }
                    if (this.stream != null)
                    {
                        stream.WriteTimeout = 2000;
                        stream.ReadTimeout = 2000;
                        // connectionInitialized is cleared only if the bye write succeeds. If the
                        // write fails, listeners are told and false is returned, and the finally
                        // block still closes the stream and the client.
                        stream.Write(closeInterfaceMsg, 0, closeInterfaceMsg.Length);
                        this.connectionInitialized = false;
                        readAllDataOnStream();
                        stream.WriteTimeout = -1;
                        stream.ReadTimeout = -1;
                    }
                }
                catch (Exception ex)
                {
                    foreach (RfidEventListener listener in listeners)
                    {
                        listener.handleError(ex.Message);
                    }
                    return false;
                }
            }
            finally
            {
                if (this.stream != null)
                {
                    this.stream.Close();
                }
                if (this.bClient != null)
                {
                    this.bClient.Dispose();
                }
            }

            return true;
        }
        /// <summary>
        /// Connects first if needed and waits 500 ms after a fresh connect before sending commands.
        /// scanning becomes true only when initiateScanning succeeds.
        /// </summary>
        public bool startScan()
        {
            if (scanning)
            {
                return true;
            }
            try
            {
                if (connectionInitialized)
                {
                    this.scanning = this.initiateScanning();
                }
                else if (connect())
                {
                    Thread.Sleep(500);
                    this.scanning = this.initiateScanning();
                }
                else
                {
                    throw new ReaderConnectionException("Unable to connect to device '" + this.hostName + "'");
                }
                // Reached on both connect paths, and it leaves the write timeout infinite for the
                // running scan.
                stream.WriteTimeout = -1;
                return scanning;
            }
            catch (Exception ex)
            {
                foreach (RfidEventListener listener in listeners)
                {
                    listener.handleError(ex.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// The stream is drained first because stale bytes would otherwise be read as the reply to
        /// the first command. After that, each command is followed by exactly one reply read so the
        /// replies stay paired with their commands.
        /// </summary>
        private bool initializeReader()
        {
            Console.WriteLine("Initializing Reader");
            try
            {
                readAllDataOnStream(); // in the reader's buffer
                stream.Write(openInterfaceMsg, 0, openInterfaceMsg.Length);
                readMsgFromStream();
                stream.Write(inventoryReportMsg, 0, inventoryReportMsg.Length);
                readMsgFromStream();
                stream.Write(BEEP_OFF_MSG, 0, BEEP_OFF_MSG.Length);
                readMsgFromStream();
                stream.Write(AUTO_POWER_OFF_DELAY_MSG, 0, AUTO_POWER_OFF_DELAY_MSG.Length);
                readMsgFromStream();
                // The duty cycle is sent as two doubled numbers: 95 gives Txc,190,10 and 5 gives
                // Txc,10,190, so the pair always sums to 200.
                Byte[] customDutyCyclePointOne = System.Text.Encoding.ASCII.GetBytes(setCustomDutyCycleMsg + (this.dutyCyclePercentage * 2) + MESSAGE_SEPARATOR + ((100 - this.dutyCyclePercentage) * 2) + MESSAGE_TERMINATOR);
                stream.Write(customDutyCyclePointOne, 0, customDutyCyclePointOne.Length);
                readMsgFromStream();
            }
            catch (Exception ex)
            {
                foreach (RfidEventListener listener in listeners)
                {
                    listener.handleError(ex.Message);
                }
                // Any failure is reported to listeners and returns false, which makes connect
                // close the socket.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Repeats the connect-and-initialize sequence on a new socket, but skips the auto-off
        /// command and lets every exception propagate to its caller.
        /// </summary>
        private void reInitializeAfterDisconnect()
        {
            Console.WriteLine("Re-Initializing Reader");
            this.createDeviceStream(hostName);
            stream.WriteTimeout = 2000;
            stream.ReadTimeout = 2000;
            readAllDataOnStream(); // in the reader's buffer
            stream.Write(openInterfaceMsg, 0, openInterfaceMsg.Length);
            readMsgFromStream();
            stream.Write(inventoryReportMsg, 0, inventoryReportMsg.Length);
            readMsgFromStream();
            stream.Write(BEEP_OFF_MSG, 0, BEEP_OFF_MSG.Length);
            readMsgFromStream();
            Byte[] customDutyCyclePointOne = System.Text.Encoding.ASCII.GetBytes(setCustomDutyCycleMsg + (this.dutyCyclePercentage * 2) + MESSAGE_SEPARATOR + ((100 - this.dutyCyclePercentage) * 2) + MESSAGE_TERMINATOR);
            stream.Write(customDutyCyclePointOne, 0, customDutyCyclePointOne.Length);
            readMsgFromStream();
            readAllDataOnStream();
        }

        private bool initiateScanning()
        {
            try
            {
                if (stream != null)
                {
                    // Power and inventory settings are resent at every scan start, so changes from
                    // setPower and setSession take effect at the next startScan.
                    Byte[] setPower = System.Text.Encoding.ASCII.GetBytes(setPowerMsg + this.powerToApply + MESSAGE_TERMINATOR);
                    stream.Write(setPower, 0, setPower.Length);
                    readMsgFromStream();
                    Byte[] setInvnetoryMsg = System.Text.Encoding.ASCII.GetBytes(SET_INVENTORY_PARAM + MESSAGE_SEPARATOR + this.session + MESSAGE_SEPARATOR + BluetoothDotrRfidReader.Q + MESSAGE_SEPARATOR + BluetoothDotrRfidReader.TARGET + MESSAGE_TERMINATOR);
                    stream.Write(setInvnetoryMsg, 0, setInvnetoryMsg.Length);
                    readMsgFromStream();
                    // The reader thread is started before the start command so that tag lines are
                    // consumed as soon as they arrive. The drain afterwards discards whatever is
                    // already buffered at that moment.
                    startProcessing();
                    stream.Write(startInventoryMsg, 0, startInventoryMsg.Length);
                    readAllDataOnStream();
                }
            }
            catch (Exception ex)
            {
                foreach (RfidEventListener listener in listeners)
                {
                    listener.handleError(ex.Message);
                }
                return false;
            }
            return true;
        }

        private void startProcessing()
        {
            // In link mode the thread started by link keeps running and no second thread is
            // created; otherwise a new thread is started for this scan.
            if (!deviceLinked)
            {
                this.inputStreamProcessor = new Thread(new ThreadStart(processInputStream));
                this.stopped = false;
                this.inputStreamProcessor.Start();
            }
        }

        public bool stopScan()
        {
            if (this.stream != null)
            {
                // The stop command is sent whenever a stream exists, and in link mode the reader
                // thread stays alive to keep handling trigger notices. The method returns false
                // when abortReading completed and true if it failed partway.
                abortReading();
                if (!deviceLinked)
                {
                    stopProcessing();
                }
            }

            return this.scanning;
        }

        private void stopProcessing()
        {
            // Only sets the flag; the reader thread leaves its loop at its next check.
            this.stopped = true;
        }

        /// <summary>
        /// Only stored; the value is sent at the next scan start or write.
        /// </summary>
        public void setPower(int power)
        {
            this.powerToApply = power;
        }

        public bool isScanning()
        {
            return this.scanning;
        }

        public void registerListener(RfidEventListener listener)
        {
            List<RfidEventListener> updated = new List<RfidEventListener>(listeners);
            updated.Add(listener);
            listeners = updated;
        }

        public void removeListener(RfidEventListener listener)
        {
            List<RfidEventListener> updated = new List<RfidEventListener>(listeners);
            updated.Remove(listener);
            listeners = updated;
        }

        private static int bytesToInt(Byte[] lengthBytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                lengthBytes.Reverse();
            }
            if (lengthBytes.Length == 2)
            {
                return BitConverter.ToInt16(lengthBytes, 0);
            }
            else if (lengthBytes.Length == 4)
            {
                return BitConverter.ToInt32(lengthBytes, 0);
            }
            // Accepts only 2-byte or 4-byte arrays; any other length throws
            // InvalidOperationException.
            throw new InvalidOperationException("Length of byte array must be either 2 or 4");
        }
        /// <summary>
        /// Refused during a scan or while linked, and connects if needed. The reply text after the first comma, up
        /// to the carriage return, is parsed as the level. The reader is disconnected afterwards.
        /// Returns -1 on any failure.
        /// </summary>
        public int getBatteryLife()
        {
            try
            {
                if (this.isScanning())
                {
                    throw new ReaderConnectionException("Cannot query battery life during scanning");
                }
                if (deviceLinked)
                {
                    throw new ReaderConnectionException("Cannot query battery life while the device is linked");
                }
                if (!connectionInitialized)
                {
                    if (!connect())
                    {
                        throw new ReaderConnectionException("Unable to connect to device '" + hostName + "'");
                    }
                }
                stream.Write(BluetoothDotrRfidReader.GET_BATTERY_LIFE, 0, GET_BATTERY_LIFE.Length);
                // Gives the device 200 ms to answer before the blocking read of one reply line.
                Thread.Sleep(200);
                String readString = System.Text.Encoding.Default.GetString(this.readMsgFromStream());
                String[] batteryLifeMsg = readString.Split(',');
                String battryLifeStr = batteryLifeMsg[1];
                String[] battryLifeStr1 = battryLifeStr.Split('\r');
                // Disconnects before parsing, so a value that fails to convert still leaves the
                // link closed. A reply with no comma throws at the index before this line and
                // returns -1.
                this.disconnect();
                return Convert.ToInt32(battryLifeStr1[0]);
            }
            catch (Exception ex)
            {
                foreach (RfidEventListener listener in listeners)
                {
                    listener.handleError(ex.Message);
                }
                return (-1);
            }
        }

        /// <summary>
        /// Stored and sent as the first iparam value at the next scan start; it is not
        /// range-checked.
        /// </summary>
        public void setSession(int session)
        {
            this.session = session;
        }

        public void setTargetMemoryBank(MemoryBank targetMemory)
        {
            this.targetMemory = targetMemory;
        }

        public void setScanSpeed(int dutyCyclePercentage)
        {
            // The bounds are inclusive, so 5 and 95 pass while 4 and 96 throw. The new value is
            // used only at the next initialization sequence, since only that sends Txc.
            if (!(dutyCyclePercentage <= 95 && dutyCyclePercentage >= 5))
            {
                throw new ReaderConnectionException("DutyCycle must be between 5% and 95%");
            }
            this.dutyCyclePercentage = dutyCyclePercentage;
        }

        public bool writeDataToTag(String dataToWrite)
        {
            bool writeStatus = false;
            // Short data is padded with '0' to 32 characters, so ABCD becomes ABCD followed by 28
            // zeros. Longer data is sent unchanged.
            dataToWrite = dataToWrite.PadRight(32, '0');
            // A write is refused while scanning and returns false without notifying listeners.
            if (!scanning)
            {
                try
                {
                    if (connectionInitialized)
                    {
                        writeStatus = performWrite(dataToWrite);
                    }
                    else
                    {
                        if (!connect())
                        {
                            throw new ReaderConnectionException("Unable to connect to device '" + hostName + "'");
                        }
                        Thread.Sleep(500);
                        writeStatus = performWrite(dataToWrite);
                    }
                    stream.WriteTimeout = -1;
                    // The link is always torn down after a write, so the next operation
                    // reconnects. stopped is set first so that disconnect does not try to stop a
                    // scan.
                    this.stopped = true;
                    disconnect();
                    this.stream.Close();
                    return writeStatus;
                }
                catch (Exception ex)
                {
                    foreach (RfidEventListener listener in listeners)
                    {
                        listener.handleError(ex.Message);
                    }
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private bool performWrite(String dataToWrite)
        {
            // After 200 ms, leftover bytes are drained and logged so the following reads see only
            // replies to these commands.
            Thread.Sleep(200);
            Console.WriteLine("Entire stream before setting power: " + readAllDataOnStream());
            Byte[] setPower = System.Text.Encoding.ASCII.GetBytes(setPowerMsg + this.powerToApply + MESSAGE_TERMINATOR);
            stream.Write(setPower, 0, setPower.Length);
            String setPowerResponse = System.Text.Encoding.Default.GetString(this.readMsgFromStream());
            Console.WriteLine("Set power response: " + setPowerResponse);
            // With the defaults and the EPC bank this is W,6,1,2,<data>,0,1,0,5000 followed by a
            // carriage return.
            String writeStr = WRITE_TAG + MESSAGE_SEPARATOR + ((byte)targetMemory) + MESSAGE_SEPARATOR +
                WRITE_OFFSET + MESSAGE_SEPARATOR + dataToWrite + MESSAGE_SEPARATOR + ACCESS_PWD + MESSAGE_SEPARATOR +
                WRITE_END_FLAG + MESSAGE_SEPARATOR + APPLY_ACCESS_MASK + MESSAGE_SEPARATOR +
                WRITE_TIMEOUT + MESSAGE_TERMINATOR;
            Console.WriteLine("Write message: " + writeStr);
            Byte[] writeBytes = System.Text.Encoding.ASCII.GetBytes(writeStr);
            stream.Write(writeBytes, 0, writeBytes.Length);
            String writeResponse = "";
            // The device answers with two lines, and only the second is kept and checked for ok,e=
            // to decide success.
            byte[] transportedMsg = this.readMsgFromStream();
            writeResponse = System.Text.Encoding.Default.GetString(transportedMsg);
            transportedMsg = this.readMsgFromStream();
            writeResponse = System.Text.Encoding.Default.GetString(transportedMsg);
            Console.WriteLine("Write response: " + writeResponse);
            return writeResponse.Contains("ok,e=");
        }

        public bool link()
        {
            try
            {
                if (this.isScanning())
                {
                    throw new ReaderConnectionException("Cannot query battery life during scanning");
                }
                if (!connectionInitialized)
                {
                    if (!connect())
                    {
                        throw new ReaderConnectionException("Unable to connect to device '" + hostName + "'");
                    }
                }
                // Starts the reader thread without a scan so that trigger notices from the device
                // can start and stop scans. deviceLinked then mirrors connectionInitialized.
                startProcessing();
                return (deviceLinked = connectionInitialized);
            }
            catch (Exception ex)
            {
                foreach (RfidEventListener listener in listeners)
                {
                    listener.handleError(ex.Message);
                }
                return false;
            }
        }

        public bool dislink()
        {
            try
            {
                // Unlinking is allowed only in link mode with no scan running, and every other
                // case throws and is reported to listeners.
                if (deviceLinked && !isScanning())
                {
                    disconnect();
                    stopProcessing();
                    // disconnect clears connectionInitialized only when bye was sent, so true is
                    // returned only in that case; the thread is told to stop either way.
                    deviceLinked = connectionInitialized;
                    return !deviceLinked;
                }
                else if (!deviceLinked)
                {
                    throw new ReaderConnectionException("Device must be linked before dislinking.");
                }
                else
                {
                    throw new ReaderConnectionException("Scanning must be stopped before dislinking.");
                }
            }
            catch (Exception ex)
            {
                foreach (RfidEventListener listener in listeners)
                {
                    listener.handleError(ex.Message);
                }
                return false;
            }
        }
    }
}
