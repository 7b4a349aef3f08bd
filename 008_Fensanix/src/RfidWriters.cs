/*
 * Picks a writer class by comparing the requested make against each known make in turn and builds
 * it for the given host name.
 */
namespace Fensanix{
    public class RfidWriters
    {

        internal static RfidWriter resolve(WriterMake writerType, string writerHostName)
        {
            if (WriterMake.Impinj == writerType)
            {
                return new ImpinjRfidWriter(writerHostName);
            }
            else if (WriterMake.Microuhf == writerType)
            {
                return new MicroUhfRfidWriter(writerHostName);
            }
            else if (WriterMake.Dotr_usb == writerType)
            {
                return new UsbDotrRfidWriter(writerHostName);
            }
            else if (WriterMake.Dotr_bluetooth == writerType)
            {
                return new BluetoothDotrRfidReader(writerHostName);
            }
            // A make that matches no branch yields null, so callers must check the result.
            return null;

        }
    }
}
