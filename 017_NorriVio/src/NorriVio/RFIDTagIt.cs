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
        /// Returns the printer's result (false when it refuses, e.g. past its expiry date) and false
        /// on any printer exception, without reporting the cause.
        /// </summary>
        public bool TagItPrintTagsT2()
        {
            try
            {
                return lobjTagitICE.PrintTagsT2(dataToPrint);
            }
            catch
            {
                return false;
            }

        }


        public bool TagItPrintTagsT18() {
            try
            {
                return lobjTagitICE.PrintTagsT18(dataToPrint);
            }
            catch
            {
                return false;
            }

        }

    }//classclose
}
