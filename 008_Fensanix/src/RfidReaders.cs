/*
 * Maps a ReaderMake value to a reader for the given host: Impinj, Bluetooth DotR and USB DotR each
 * get their own class. No connection is opened here, and any other make yields null.
 */
using System;

namespace Fensanix
{
    public class RfidReaders
    {
        /// <summary>
        /// Resolves the reader make into a reader for the given host.
        /// </summary>
        internal static RfidReader resolve(ReaderMake readerType, String readerHostName)
        {
            if (ReaderMake.Impinj == readerType)
            {
                return new ImpinjRfidReader(readerHostName);
            }
            else if (ReaderMake.Dotr_bluetooth == readerType)
            {
                return new BluetoothDotrRfidReader(readerHostName);
            }
            else if (ReaderMake.Dotr_usb == readerType)
            {
                return new UsbDotrRfidReader(readerHostName);
            }
            return null;
        }
    }
}
