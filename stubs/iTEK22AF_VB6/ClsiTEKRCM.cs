// Stand-in for the RFID reader's COM library iTEK22AF_VB6 (ClsiTEKRCM / ClsiTEKRCMClass), a device
// SDK that no registry serves. No reader is attached here: a run says where the reader sits and
// which tags are in its field through two environment variables:
//   ITEK22AF_PORT  the serial port number (COMn) the reader answers on; unset: no reader connected
//   ITEK22AF_TAGS  the tags in the field, comma-separated, read at each Inventory
using System;

namespace iTEK22AF_VB6
{
    public interface ClsiTEKRCM
    {
        bool ConnectSerial(short PortNo, string BaudRate, string Parity, int DataBits, int StopBits, ref string strErr);
        bool Inventory(ref Array Matrix, ref string strErr);
    }

    public class ClsiTEKRCMClass : ClsiTEKRCM
    {
        private short connectedPort;

        public bool ConnectSerial(short PortNo, string BaudRate, string Parity, int DataBits, int StopBits, ref string strErr)
        {
            short readerPort;
            if (!short.TryParse(Environment.GetEnvironmentVariable("ITEK22AF_PORT"), out readerPort) || readerPort != PortNo)
            {
                strErr = "No reader on COM" + PortNo;
                return false;
            }
            connectedPort = PortNo;
            strErr = "";
            return true;
        }

        // Like a VB6 array dimensioned to the tag count: tags at 0..n-1 and one empty slot at n.
        public bool Inventory(ref Array Matrix, ref string strErr)
        {
            if (connectedPort == 0)
            {
                strErr = "Reader not connected";
                return false;
            }
            string tags = Environment.GetEnvironmentVariable("ITEK22AF_TAGS") ?? "";
            string[] seen = tags.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] result = new string[seen.Length + 1];
            Array.Copy(seen, result, seen.Length);
            result[seen.Length] = "";
            Matrix = result;
            strErr = "";
            return true;
        }
    }
}
