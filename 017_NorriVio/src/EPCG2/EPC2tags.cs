/*
 * Wraps a Bluetooth RFID reader and writer behind a COM-visible class whose settings are plain
 * properties. StartScan gets a reader for PortNo, attaches a new listener, sets the power and
 * starts scanning. The listener then gathers decoded tags as the reader hands them to handleData,
 * and ReadLabel, ReadMultiLabels and ReadTags return what it has gathered so far. The listener is
 * static, so every EPC2tags instance shares one tag list, and no read returns anything until
 * StartScan has run. WriteLabel hex-encodes LabelNo and writes it through a separate writer
 * object.
 */
namespace EPCG2
{
    using System;
    using System.Collections.Generic;
    using Fensanix;
    using System.IO.Ports;
    using System.Threading;
    using System.Linq;
    using System.Text;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;


    [ProgId("EPCG2.EPC2tags")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class EPC2tags
    {
        /// <summary>
        /// Null until the first StartScan. StartScan replaces it, and StopScan detaches it from the
        /// reader without setting it to null, so reads after StopScan still return the tags
        /// gathered before.
        /// </summary>
        static RfidEventListenerImpl1 listener;

        public int request { get; set; }

        /// <summary>
        /// Copied into PortNo only by TestReader.
        /// </summary>
        public string PortNoTmp { get; set; }

        public string PortNo { get; set; }

        public int BaudRate { get; set; }
        public string LabelNo { get; set; }

        /// <summary>
        /// Passed to reader.setPower in StartScan; nothing here checks its range.
        /// </summary>
        public int Power { get; set; }


        public int IsRegistered()
        {
            return 1;
        }

        public void TestReader()
        {
            // The scan is left running and the label ReadMultiLabels returns is discarded.
            this.PortNo = this.PortNoTmp;

            this.Connect();
            this.StartScan();
            this.ReadMultiLabels();
        }

        /// <summary>
        /// Both bodies are empty: StartScan connects through the factory and StopScan disconnects.
        /// </summary>
        public void Connect() {    }
        public void Disconnect()
        {    }

        public string ReadLabel()
        {
            // The port argument plays no part in the result; this returns every gathered tag
            // joined by commas, or an empty string.
            string outputData = this.ReadTags(PortNo);
            return  outputData;
        }

        public string ReadMultiLabels()
        {
            string outputData = this.ReadTags(PortNo);
            // Keeps only the first tag, e.g. "A,B" gives "A"; an empty list splits to [""] and
            // gives "".
            string strLabel = outputData.Split(',')[0];
            return strLabel;
        }

        /// <summary>
        /// Write Tag information to RFID tag.
        /// </summary>
        public int WriteLabel()
        {
            return (this.WriteTag(this.PortNo, this.LabelNo));
        }

        public int StartScan()
        {
            RfidReader reader = RfidFactory.getInstance().getRfidReader(ReaderMake.Dotr_bluetooth, this.PortNo);

            // Detaches the old listener from the reader obtained here before a fresh one replaces
            // it. Tags gathered before are dropped with it.
            if (listener != null)
            {
                reader.removeListener(listener);
            }

            listener = new RfidEventListenerImpl1();
            reader.registerListener(listener);

            reader.setPower(this.Power);
            // Pauses for half a second between setting power and starting the scan.
            Thread.Sleep(500);

            // The new listener stays registered even when the scan fails to start and 0 is
            // returned.
            if (!reader.startScan())
            {
                return 0;
            }

            return 1;
        }

        public int StopScan()
        {
            RfidReader reader = RfidFactory.getInstance().getRfidReader(ReaderMake.Dotr_bluetooth, this.PortNo);
            // Stops, detaches, unlinks, waits half a second, then disconnects; only the disconnect
            // result decides between 1 and 0.
            reader.stopScan();
            reader.removeListener(listener);
            reader.dislink();
            Thread.Sleep(500);

            if (!reader.disconnect())
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Does nothing when no scan has been started yet (no listener).
        /// </summary>
        public int ClearData()
        {
            if (listener != null)
            listener.clearData();
            // Returns 1 whether or not there was anything to clear.
            return 1;
        }

        public string ReadTags(string portNo)
        {
            try
            {
                string strLabels = string.Empty;
                if (listener != null)
                {
                    List<string> Tags = listener.ReturnTags();

                    if (Tags.Count != 0)
                    {
                        // The Count check is needed because Aggregate without a seed throws on an
                        // empty list; ["A","B","C"] gives "A,B,C".
                        strLabels = Tags.Aggregate((x, y) => x + "," + y);
                    }
                }

                return strLabels;
            }
            catch (Exception ex)
            {
                MessageBox.Show("ReadTag: " + ex.Message);
                return string.Empty;
            }
        }

        public int WriteTag(string portNo, string labelNo)
        {
            // A null or empty port shows a dialog and returns 0 before any device call; labelNo
            // gets the same check below.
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
                // This local listener hides the static field and is attached only for the duration
                // of this write.
                RfidEventListenerImpl1 listener = new RfidEventListenerImpl1();

                // Example: labelNo "AB" gives bytes 41 42, BitConverter gives "41-42", and
                // removing the dashes gives TagID "4142".
                byte[] txHexBuf = System.Text.ASCIIEncoding.ASCII.GetBytes(labelNo);

                string strBytes = BitConverter.ToString(txHexBuf);

                string TagID = strBytes.Replace("-", "");
                RfidWriter writer = RfidFactory.getInstance().getRfidWriter(WriterMake.Dotr_bluetooth, portNo);
                writer.registerListener(listener);
                // The write uses a fixed power setting, and power is reset to 0 afterwards. If
                // writeDataToTag throws, removeListener and setPower(0) are skipped and the catch
                // returns 0.
                writer.setPower(-18);
                bool status = writer.writeDataToTag(TagID);
                writer.removeListener(listener);
                writer.setPower(0);
                return status ? 1 : 0;

            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
                return 0;
            }
        }


    }

    /// <summary>
    /// Keeps each distinct decoded tag once, in the order it first arrived.
    /// </summary>
    public class RfidEventListenerImpl1 : RfidEventListener
    {
        List<string> tags = new List<string>();

        public void handleData(string tagData, int antennaID, int scanDistance, string hostName)
        {
            try
            {
                string tag = "";
                // FormatTag's result is ignored; if decoding fails, tag stays "" and "" is added
                // once.
                this.FormatTag(tagData, ref tag);
                if (!this.tags.Contains(tag))
                {
                    this.tags.Add(tag);
                }

                Console.WriteLine("Read tag: " + tag);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Handle Data:" + ex.Message);
            }
        }

        /// <summary>
        /// Strips dashes and turns each hex pair into a byte, e.g. "41-42" gives {0x41, 0x42}; an
        /// odd trailing character is dropped by the halved length.
        /// </summary>
        public static Byte[] FromHex(string hex)
        {
            hex = hex.Replace("-", "");
            Byte[] raw = new Byte[hex.Length / 2];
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
            // Returns the live list rather than a copy, so clearData also empties any list a
            // caller holds.
            return this.tags;
        }

        public void handleWriteStatus(bool writeStatus)
        {
        }

        public bool isEnabled()
        {
            return true;
        }

        public void setEnabled(bool isEnabled) { }


        #region otherUtilities
        /// <summary>
        /// Reads the input as hex pairs, turns each pair into a character, skips NULs and trims.
        /// For example "41420000" gives "AB". A non-hex pair or an odd length throws inside the
        /// loop, which returns false and leaves TagID unchanged.
        /// </summary>
        private bool FormatTag(string OriginTagID, ref string TagID)
        {
            try
            {
                string strTag = "";
                for (int i = 0; i <= OriginTagID.Length - 1; i++, i++)
                {
                    char MyChar = System.Convert.ToChar(System.Convert.ToInt32(OriginTagID.Substring(i, 2), 16));
                    if (MyChar != 0)
                    {
                        strTag = strTag + MyChar.ToString();
                    }
                }
                TagID = strTag;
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
            this.tags.Clear();
        }

        #endregion


    }



}
