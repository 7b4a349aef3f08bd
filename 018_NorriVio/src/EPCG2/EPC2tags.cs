using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Fensanix;
using System.Windows.Forms;
using System.Threading;

namespace EPCG2
{
    [ProgId("EPCG2.EPC2tags")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class EPC2tags
    {
        /// <summary>
        /// Static, so all EPC2tags instances share one listener. StartScan replaces it, and
        /// ReadTags and ClearData read it.
        /// </summary>
        private static RfidEventListenerImpl1 listener = null;
        public int request { get; set; }
        public string PortNoTmp { get; set; }
        public string PortNo { get; set; }
        public int BaudRate { get; set; }
        public string LabelNo { get; set; }


        public int IsRegistered()
        {
            return 1;
        }

        public void TestReader()
        {
            // The read runs straight after the scan starts, so it returns only tags collected so
            // far. Its result is discarded.
            PortNo = PortNoTmp;

            Connect();
            StartScan();
            ReadMultiLabels();

        }

        public void Connect()
        {
            //not used
        }

        public void Disconnect()
        {
            //not used
        }

        public string ReadLabel()
        {

            string result = ReadTags(PortNo);
            return result;
        }

        public string ReadMultiLabels()
        {

            string result = ReadTags(PortNo);
            // Returns only the first tag. With no tags it returns "", since splitting "" yields
            // one empty element.
            string Value = result.Split(',')[0];
            return Value;
        }
        public int WriteLabel()
        {
            return WriteTag(PortNo, LabelNo);
        }

        public int StartScan()
        {
            //remove previous listeners and make new listener
            RfidReader rfidReader = RfidFactory.getInstance().getRfidReader(ReaderMake.IRYS, PortNo);

            if (listener != null)
                rfidReader.removeListener(listener);

            listener = new RfidEventListenerImpl1();
            rfidReader.registerListener(listener);

            rfidReader.setPower(0);
            Thread.Sleep(500);
            // Returns 0 when the reader refuses to start, otherwise 1.
            if (!rfidReader.startScan())
            {
                return 0;
            }

            return 1;

        }

        public int StopScan()
        {



            RfidReader rfidReader = RfidFactory.getInstance().getRfidReader(ReaderMake.IRYS, PortNo);
            rfidReader.stopScan();
            // The listener field stays set after stopping, so collected tags remain readable until
            // ClearData.
            rfidReader.removeListener(listener);
            rfidReader.dislink();
            Thread.Sleep(500);
            if (!rfidReader.disconnect())
            {
                return 0;
            }
            return 1;
            
            
        }

        public int ClearData()
        {
            if (listener != null)
                listener.clearData();
            return 1;

        }

        public string ReadTags(string portNo)
        {

            try
            {
                    string Tagid = string.Empty;

                if (listener != null)
                {
                    // This is the listener's own list, not a copy.
                    List<string> tags = listener.ReturnTags();

                    if (tags.Count != 0)
                    {
                        // Tags are joined in first-seen order, e.g. "A1,B2".
                        return Tagid = tags.Aggregate((x, y) => x + "," + y);
                    }
                }

                return Tagid;
            }
            catch (Exception ex)
            {
                MessageBox.Show("ReadTag: " + ex.Message);
                return string.Empty;
            }
        }

        public int WriteTag(string portNo, string labelNo)
        {
            // Null or empty arguments show a box and return 0 without touching the writer.
            if (portNo == string.Empty || portNo == null)
            {
                MessageBox.Show("Give PortNo Correct Value.", "Request", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 0;
            }

            if (labelNo == string.Empty || labelNo == null)
            {
                MessageBox.Show("Give labelNo Correct Value.", "Request", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 0;
            }

            try
            {
                RfidEventListenerImpl1 _listener = new RfidEventListenerImpl1();

                // Each ASCII character becomes two hex digits, e.g. "AB12" gives "41423132". A
                // non-ASCII character becomes "3F".
                byte[] buf = System.Text.Encoding.ASCII.GetBytes(labelNo);

                //this makes EPC combination of 2 digits
                string hex = System.BitConverter.ToString(buf);
                string nh = hex.Replace("-", "");
             
                RfidWriter rfidWriter = RfidFactory.getInstance().getRfidWriter(WriterMake.IRYS8800, portNo);

                rfidWriter.registerListener(_listener);

                // Write power is -18 and is set back to 0 afterwards. If writeDataToTag throws,
                // the listener and power stay as set.
                rfidWriter.setPower(-18);

                bool status = rfidWriter.writeDataToTag(nh);

                rfidWriter.removeListener(_listener);

                rfidWriter.setPower(0);

                if (status)
                    return 1;
                else
                    return 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }

    }

    /// <summary>
    /// Collects distinct decoded tag IDs for the whole session; the list grows until clearData.
    /// </summary>
    public class RfidEventListenerImpl1 : RfidEventListener
    {
        private List<string> tags = new List<string>();

        public void handleData(string tagData, int antennaID, int scanDistance, string hostName)
        {
            try
            {

                string strTagUID = "";
                // FormatTag's result is ignored. On a decode failure strTagUID stays "", and that
                // empty ID is recorded.
                FormatTag(tagData, ref strTagUID);

                // Repeat reads of the same tag are dropped, so each ID appears once.
                if (!tags.Contains(strTagUID))
                {
                    tags.Add(strTagUID);
                }

                Console.WriteLine("Read tag: " + strTagUID);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Handle Data:" + ex.Message);
            }
        }

        /// <summary>
        /// Dashes are removed first, e.g. "41-42" gives {0x41, 0x42}. An odd trailing digit is
        /// ignored because the length is halved.
        /// </summary>
        public static byte[] FromHex(string hex)
        {
            hex = hex.Replace("-", "");

            byte[] raw = new byte[hex.Length / 2];
            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return raw;
        }

        public void handleError(string error)
        {
            Console.WriteLine("Error: " + error);
        }

        public List<string> ReturnTags()
        {
            return tags;
        }

        public void handleWriteStatus(bool writeStatus)
        {
            // not used
        }

        public bool isEnabled()
        {
            return true;
        }

        public void setEnabled(bool isEnabled)
        {
            // not used
        }

        /// <summary>
        /// Reads hex pairs as characters, drops NUL characters and trims, e.g. "41420000" gives
        /// "AB". Odd-length input throws on the last pair and returns false.
        /// </summary>
        private bool FormatTag(string OriginTagID, ref string TagID)
        {
            try
            {
                string ID = "";
                for (int i = 0; i <= OriginTagID.Length - 1; i++, i++)
                {
                    char c1 = System.Convert.ToChar(System.Convert.ToInt32(OriginTagID.Substring(i, 2), 16));

                    if (c1 != 0)
                    {
                        ID += c1.ToString();
                    }
                }
                TagID = ID;
                TagID = TagID.Trim();

                return true;
            }

            catch (Exception)
            {
                return false;
            }
        }

        public void clearData()
        {
            
            tags.Clear();
        }
    }
}
