namespace NorriVio {
    using System.Runtime.InteropServices;
    using GarvaBex;
    using System.Drawing.Printing;
    using System.Windows.Forms;

    [ProgId("RFIDTagIt")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class RFIDTagIt {

        GarvaBex.TagitDevices lobjTagitICE = new TagitDevices();
        public string registered = string.Empty;
        public string dataToPrint = "";

        public int isregistered() {
            registered = "1";
            return 1;
        }

        /// <summary>
        /// Returns false on any printer exception and does not report the cause.
        /// </summary>
        public bool TagItPrintTagsT2()
        {
            try
            {
                lobjTagitICE.PrintTagsT2(dataToPrint);
                return true;
            }
            catch
            {
                return false;
            }

        }


        public bool TagItPrintTagsT18() {
            try
            {
                lobjTagitICE.PrintTagsT18(dataToPrint);
                return true;
            }
            catch
            {
                return false;
            }

        }

    }//classclose
}
