/*
 * Wraps a deviceHeadset object for a DotR reader on a serial port, configured from a host string
 * of the form port or port:baud. The constructor connects the headset's exception callback and its
 * receive and recovery events to this class. connect applies the port and baud before calling the
 * headset's Connect, and startScan connects and then asks deviceStartedScanning up to twice.
 * Listeners live in a static list shared by all instances, and each handle method forwards its
 * event to every one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;

namespace Fensanix
{
    public partial class UsbDotrRfidReader : RfidReader
    {
        /// <summary>
        /// Static and modified in place, so every instance shares the same listeners.
        /// </summary>
        static List<RfidEventListener> listeners = new List<RfidEventListener>();

        deviceHeadset headset;
        bool scanning = false, started = false;
        string comPort;
        int baudRate;

        private delegate void exceptionHandler(Exception ex);
        
        static string okResponseMsg = "ok$>";
        static string commandMsgStartScan = "$";
        
        int power = 0;


        internal UsbDotrRfidReader(string host)
        {
            // Port and baud come from the host split on colons: COM3:115200 gives COM3 and 115200,
            // and COM3 alone gives 57600. A non-numeric baud throws FormatException here.
            char[] sep = { ':' };
            string[] pieces = host.Split(sep);
            this.comPort = pieces[0];
            this.baudRate = pieces.Length > 1 ? Convert.ToInt32(pieces[1]) : 57600;

            // The headset receives the full host string, while connectDevice applies the port and
            // baud separately.
            headset = new deviceHeadset(host);
            // Exceptions reported by the headset are rethrown by handleException.
            headset.ExceptionHandler = handleException;
            headset.RxThingMagic += readTags;
            headset.ConnRecoverThingMagic += recoverConnection;
        }

        void connectDevice()
        {
            headset.SerialPort = comPort;
            headset.BaudRate = baudRate;
            headset.Connect();
        }

        void disconnectDevice()
        {
            headset.Close();
        }

        void handleException(Exception ex)
        {
            throw ex;
        }

        void readTags(byte[] rxBytes)
        {
            return;
        }
        public bool stopScan()
        {
            // The stop command is sent only when the headset reports a connection; scanning is
            // cleared and false is returned either way.
            if (headset.ConnectionStatus)
            {
                byte[] stopScanByteArray = System.Text.Encoding.ASCII.GetBytes("s\r");
                headset.RawWriteToChannel(stopScanByteArray);
            }
            Console.WriteLine("stop scan: ");
            this.scanning = false;
            return this.scanning;
        }
        private bool performSetPowerComInteraction(int power)
        {
            return true;
        }
        public void setPower(int power)
        {
        }
        public bool isScanning()
        {
            return this.scanning;
        }

        public void registerListener(RfidEventListener listener)
        {
            listeners.Add(listener);
        }

        public void removeListener(RfidEventListener listener)
        {
            listeners.Remove(listener);
        }

        public bool isConnected()
        {
            return headset.ConnectionStatus;
        }
        /// <summary>
        /// Makes sure interrupt style reading is on
        /// </summary>
        public bool connect()
        {
            try
            {
                // Any connection failure is passed to listeners as a message and reported as
                // false.
                connectDevice();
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

        private static int bytesToInt(byte[] lengthBytes)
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
            // Accepts only 2-byte or 4-byte arrays; other lengths throw ReaderCodeException, whose
            // code is then 0.
            throw new ReaderCodeException("Length of byte array must be either 2 or 4");
        }

        public bool startScan()
        {
            // scanning is set before connecting, and the result then rests on
            // deviceStartedScanning, which is tried a second time if the first call returns false.
            this.scanning = true;
            connect();
            if (deviceStartedScanning())
            {
            }
            else if (deviceStartedScanning())
            {
            }
            else
            {
               
                // Both attempts failed, so scanning is reset and false is returned.
                scanning = false;
                return scanning;
            }
            Console.WriteLine("start scan: " + scanning);
            
            // Power is applied only when the stored value is 10 or more.
            if (this.power >= 10)
            {
                this.performSetPowerComInteraction(this.power);
            }

            return scanning;
        }
        public void setEnabled(bool isEnabled)
        {
            foreach (RfidEventListener listener in listeners)
            {
                listener.setEnabled(isEnabled);
            }
        }
        /// <summary>
        /// Disconnects the reader client.
        /// </summary>
        public bool disconnect()
        {
            // Closes the headset and always reports true.
            disconnectDevice();
            return true;
        }
        /// <summary>
        /// Event handler for incoming tag data. Implement this method to extract the read tag EPC
        /// code.
        /// </summary>
        /// <param name="tagEpcCode">read tag epc</param>
        public void handleData(string tagEpcCode, int antennaID, int scanDistance, String hostName)
        {
            foreach (RfidEventListener listener in listeners)
            {
                listener.handleData(tagEpcCode, antennaID, scanDistance, hostName);
            }
        }

        /// <summary>
        /// Event handler for all exceptions faced by the RFID readers. Client applications should implement this
        /// method to handle errors that may come.
        /// </summary>
        /// <param name="error">exception object</param>
        public void handleError(string error)
        {
            foreach (RfidEventListener listener in listeners)
            {
                listener.handleError(error);
            }
        }

        /// <summary>
        /// Handles write status
        /// </summary>
        /// <param name="writeStatus">true if write status is passed else false</param>
        public void handleWriteStatus(Boolean writeStatus)
        {
            foreach (RfidEventListener listener in listeners)
            {
                listener.handleWriteStatus(writeStatus);
            }
        }
    }
}
