using System;

namespace Fensanix
{
    /// <summary>
    /// The numeric values are written straight into the Bluetooth write command as the bank
    /// argument, so they must not be renumbered.
    /// </summary>
    public enum MemoryBank
    {
        /// <summary>MemoryBank_Reserved</summary>
        Reserved = 0,
        /// <summary>MemoryBank_EPC</summary>
        EPC = 1,
        /// <summary>MemoryBank_TID</summary>
        TID = 2,
        /// <summary>MemoryBank_User</summary>
        User = 3

    }
#if FENSANIX_FIRST_INTERFACES // repeats: RfidReader stands fuller in RfidReader.Interface.cs, RfidWriter in RfidWriter.cs
    /// <summary>
    /// Interface for all implemented RFID Readers.
    /// </summary>
    public interface RfidReader
    {
        /// <summary>
        /// Make the reader scan for tags.
        /// </summary>
        bool startScan();

        /// <summary>
        /// Stop reader from scanning for tags.
        /// </summary>
        bool stopScan();

        /// <summary>
        /// Is the scan running?
        /// </summary>
        bool isScanning();

        /// <summary>
        /// Registers the incoming tag events to the incomming event listener.
        /// </summary>
        void registerListener(RfidEventListener listener);

        /// <summary>
        /// Dis-Registers the given event listener.
        /// </summary>
        void removeListener(RfidEventListener listener);
        /// <summary>
        /// Connects the reader and gets ready for listening to events.
        /// </summary>
        bool connect();

        /// <summary>
        /// Disconnects the reader client.
        /// </summary>
        bool disconnect();

        /// <summary>
        /// Reports whether the underlying transport is connected.
        /// </summary>
        bool isConnected();

        /// <summary>
        /// Sets the power used by the RFID reader for reading and writing.
        /// </summary>
        void setPower(int power);

    }
    /// <summary>
    /// Tag-writing and radio settings, implemented here by the Bluetooth reader.
    /// </summary>
    public interface RfidWriter
    {
        ///<summary>
        /// Sets the session used by the reader.
        ///</summary>
        ///<param name="session">Value between 0 - 3.</param>
        void setSession(int session);

        /// <summary>
        /// Sets the scan speed. Applicable only for Bluetooth DotR device.
        /// </summary>
        /// <param name="custom_setting_point1_percent">5 to 95</param>
        void setScanSpeed(int custom_setting_point1_percent);

        /// <summary>
        /// Selects which bank later writes go to.
        /// </summary>
        void setTargetMemoryBank(MemoryBank targetMemory);

        /// <summary>
        /// Returns true only when the reader confirmed the write.
        /// </summary>
        bool writeDataToTag(String dataToWrite);

    }
#endif
}
