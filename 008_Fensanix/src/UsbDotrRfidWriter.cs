using System;

namespace Fensanix{

    public class UsbDotrRfidWriter : RfidWriter
    {

        private DOTR900.Dotr900Reader dotrReader;
        private String hostname;
        private System.Collections.Generic.List<RfidEventListener> listeners = new System.Collections.Generic.List<RfidEventListener>();
        private MemoryBank targetMemory = MemoryBank.EPC;

        /// <summary>
        /// This constructor can activate the write operation for the specific Dotr USB device connected to a 
        /// system USB port.
        /// </summary>
        /// <param name="hostname"> Port number of UsbDotr reader as virtual serial port USB-interface</param>
        public UsbDotrRfidWriter(String hostname)
        {
            this.hostname = hostname;
            // The host name must be a numeric port that fits an unsigned 16 bit value, or Convert
            // throws here.
            dotrReader = new DOTR900.Dotr900Reader(Convert.ToUInt16(hostname));
            dotrReader.eventScannedData += new DOTR900.Dotr900Reader.ScannedDataHandler(handleScannedData);
            // Both scan and access events call the same handler, so either is reported as a
            // successful write.
            dotrReader.eventAccessData += new DOTR900.Dotr900Reader.AccessDataHandler(handleScannedData);
        }


        /// <summary>
        /// Write the specified data to the Rfid tag currently being scanned. 
        /// The Rfid Writer object will automatically connect to the Rfid device.
        /// </summary>
        /// <param name="data"><see cref="System.String"/> the data string to be writted</param>
        /// <returns><see cref="System.Boolean"/>Returns true if the data were succesfully written otherwise returns false</returns>

        public Boolean writeDataToTag(String data)
        {
          
               // Connects on demand, so a write works without an earlier explicit connect.
               if (!dotrReader.isConnected())
                    {
                    dotrReader.connect();
                }
               // Power is forced to this fixed value before every write; setPower has no effect on
               // it.
               dotrReader.setPowerControl(200);
             // A negative return means failure; zero or more counts as written.
             int writeStatus =  dotrReader.writeTag(data, (byte)targetMemory);
                
            foreach (RfidEventListener listener in listeners)
            {
                listener.handleWriteStatus(writeStatus >-1);
            }
            return writeStatus  > -1;
        }

        /// <summary>
        /// Every scan or access event reports success to all listeners, whatever the tag data is.
        /// </summary>
        private void handleScannedData(String tagData)
        {

            foreach (RfidEventListener listener in listeners)
            {
                listener.handleWriteStatus(true);
            }
        }

        public void registerListener(RfidEventListener listener)
        {
            listeners.Add(listener);
        }

        public void removeListener(RfidEventListener listener)
        {
            listeners.Remove(listener);
        }

        public void setPower(int power)
        {
            throw new NotImplementedException();
        }

        public void setTargetMemoryBank(MemoryBank targetMemory)
        {
            this.targetMemory = targetMemory;
        }

    }
}
