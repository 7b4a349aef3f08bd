/*
 * Wraps a DOTR900 device on a USB virtual serial port whose number is passed in as the host name.
 * The constructor routes both scanned-data and access-data events to one handler, which forwards
 * each tag string to every listener. startScan connects when needed and starts reading the
 * selected memory bank. The scanning flag tracks only start and stop calls, not the device state.
 */
using System;
using System.Collections.Generic;

namespace Fensanix{
    public class UsbDotrRfidReader:RfidReader
    {
        private DOTR900.Dotr900Reader dotrReader;
        private String hostname;
        private System.Collections.Generic.List<RfidEventListener> listeners = new System.Collections.Generic.List<RfidEventListener>();
        private MemoryBank targetMemory = MemoryBank.EPC;
        private bool scanning = false;

    public UsbDotrRfidReader(String hostname)
    {
        this.hostname = hostname;

        // Convert.ToUInt16 throws FormatException for non-numeric text and OverflowException for
        // values outside 0 to 65535, so a bad port fails at construction.
        dotrReader = new DOTR900.Dotr900Reader(Convert.ToUInt16(hostname));

        // Both events feed handleScannedData, so listeners cannot tell a plain read from an access
        // result.
        dotrReader.eventScannedData += new DOTR900.Dotr900Reader.ScannedDataHandler(handleScannedData);
        dotrReader.eventAccessData += new DOTR900.Dotr900Reader.AccessDataHandler(handleScannedData);
    }

    public Boolean startScan()
    {
        // Connects only when needed; the result of connect is not checked before reading starts.
        if (!dotrReader.isConnected())
        {
            dotrReader.connect();
        }

        // Reads the memory bank last set by setTargetMemoryBank (EPC by default) and passes the
        // enum's value as a byte.
        dotrReader.startReading((byte)targetMemory);
        // Set without asking the device, so isScanning reflects only calls to startScan and
        // stopScan.
        scanning = true;
        return true;
    }

    public Boolean stopScan()
    {
        dotrReader.stop();
        scanning = false;
        return true;
    }

    public void setPower(int power)
    {
       // A negative value or one above 65535 makes Convert.ToUInt16 throw OverflowException before
       // the device is touched.
       dotrReader.setPowerControl(Convert.ToUInt16(power));
       return;
    }

    // Carried over from UsbDotrRfidReader.Repeat.cs.
    public Boolean isScanning()
    {
        return scanning;
    }

    public Boolean connect()
    {
          return dotrReader.connect();
    }

    public Boolean disconnect()
    {
        dotrReader.close();
        return true;
    }

    private void handleScannedData(String tagData)
    {

        foreach (RfidEventListener listener in listeners)
        {
            // Antenna is fixed at 1 and distance at 0, since the device event supplies only the
            // tag string.
            listener.handleData(tagData, 1, 0, hostname);
        }
    }

    public void registerListener(RfidEventListener listener)
    {
        // Copy-on-write as in the Impinj reader, so a dispatch in progress keeps its snapshot;
        // duplicates are allowed.
        System.Collections.Generic.List<RfidEventListener> updated = new System.Collections.Generic.List<RfidEventListener>(listeners);
        updated.Add(listener);
        listeners = updated;
    }

    public void removeListener(RfidEventListener listener)
    {
        System.Collections.Generic.List<RfidEventListener> updated = new System.Collections.Generic.List<RfidEventListener>(listeners);
        updated.Remove(listener);
        listeners = updated;
    }

    public Boolean isConnected()
    {

        return dotrReader.isConnected();
    }

    public void setSession(int session)

    {
        throw new NotImplementedException();
    }

    public void setTargetMemoryBank(MemoryBank targetMemory)
    {
        // Takes effect at the next startScan, which reads this field.
        this.targetMemory = targetMemory;
    }

    public int getBatteryLife()
    {
        throw new NotImplementedException();
    }

    public void setScanSpeed(int percentageDutyCycle)
    {
        throw new NotImplementedException();
    }

    public Boolean link()
    {
        throw new NotImplementedException();
    }

    public Boolean dislink()
    {
        throw new NotImplementedException();
    }

    // Carried over from UsbDotrRfidReader.Repeat.cs, the repeat left out of the build.
    public void setEnabled(bool isEnabled)
    {
        // Sets the flag on every listener, but handleScannedData does not check isEnabled, so
        // disabled listeners still receive tags.
        foreach (RfidEventListener listener in listeners)
        {
            listener.setEnabled(isEnabled);
        }
    }

    /// <summary>
    /// Event handler for incoming tag data. Implement this method to extract the read tag EPC
    /// code.
    /// </summary>
    /// <param name="tagEpcCode">read tag epc</param>
    public void handleData(string tagEpcCode, int antennaID, int scanDistance, String hostName)
    {
        // Forwards straight to all listeners; device events reach them through handleScannedData
        // instead.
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
