using System;
using System.Collections.Generic;
using LLRP;

namespace Fensanix
{
     public class ImpinjRfidReader : RfidReader
    {
        private bool scanning = false;
        private LLRPClient client;

        public string hostName { get; private set; }

        /// <summary>
        /// Per instance, unlike the static lists of the DOTR readers.
        /// </summary>
        private List<RfidEventListener> incommingEventListeners = new List<RfidEventListener>();

        /// <summary>
        /// Constructor for the Impinj RFID Reader.
        /// </summary>
        /// <param name="host">The host IP of the reader.</param>
        internal ImpinjRfidReader(String host)
        {
            this.hostName = host;
            client = new LLRPClient();
        }

        /// <summary>
        /// Disconnects the reader client.
        /// </summary>
        public bool disconnect()
        {
            try
            {
                client.Close();
            }
            catch (LLRPClientException ex)
            {
                handleError(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Makes sure interrupt style reading is on
        /// </summary>
        public bool connect()
        {
            try
            {
                // A new client is made on each connect, replacing the one from the constructor.
                client = new LLRPClient();
                client.Open(this.hostName);
            }
            catch (LLRPClientException ex)
            {
                handleError(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if the reader is currently scanning tags.
        /// </summary>
        public bool isScanning()
        {
            return this.scanning;
		}

        /// <summary>
        /// Make the reader scan for tags.
        /// </summary>
        public bool startScan()
        {
            if(!client.IsConnected)
                if(!connect())
                    return false;

            // Tag reports are delivered through handleData, which passes them to this instance's
            // listeners.
            client.STARTROSPEC(handleData);

            Console.WriteLine("ScanStarted "+hostName);
            this.scanning = true;
            return scanning;
        }

        /// <summary>
        /// Stop reader from scanning for tags.
        /// </summary>
        /// <returns>Scanning status</returns>
        public bool stopScan()
        {
            client.STOPROSPEC();
            Console.WriteLine("Scan Stopped " + hostName);

            this.scanning = false;
            // Returns the connection state, not the scanning flag.
            return client.IsConnected;
        }

        /// <summary>
        /// Registers the incoming tag events to the incomming event listener.
        /// </summary>
        public void registerListener(RfidEventListener listener)
        {
            this.incommingEventListeners.Add(listener);
        }

        /// <summary>
        /// Dis-Registers the given event listener.
        /// </summary>
        public void removeListener(RfidEventListener listener)
        {
            this.incommingEventListeners.Remove(listener);
        }

        /// <summary>
        /// Event handler for incoming tag data. 
        /// </summary>
        /// <param name="tagEPCCode">read tag epc</param>
        public void handleData(string tagEPCCode, int antennaID, int scanDistance, String hostName)
        {
            foreach (RfidEventListener listener in this.incommingEventListeners)
            {
                listener.handleData(tagEPCCode, antennaID, scanDistance, hostName);
            }
        }

        /// <summary>
        /// Event handler for all exceptions faced by the RFID readers.
        /// </summary>
        /// <param name="error">exception object</param>
        public void handleError(string error)
        {
            foreach (RfidEventListener listener in  incommingEventListeners)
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
            foreach (RfidEventListener listener in this.incommingEventListeners)
            {
                listener.handleWriteStatus(writeStatus);
            }
        }

        public void setEnabled(bool isEnabled)
        {
            foreach (RfidEventListener listener in this.incommingEventListeners)
            {
                listener.setEnabled(isEnabled);
            }
        }
        public void setPower(int power)
        {
         return;   
        }
        public bool isConnected()
        {
            return client.IsConnected;
        }

		public int getInventoryStatus()
		{
			return this.scanning ? 1 : 0;
		}

        public String getVirtualReaderState()
        {
            // Always returns "up".
            return "up";
        }

        public String getName()
        {
            return this.hostName;
        }
    }
}
