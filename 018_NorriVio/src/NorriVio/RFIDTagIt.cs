using System.Runtime.InteropServices;
using System.Windows.Forms;
using GarvaBex;

namespace NorriVio
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("RFIDTagIt")]
    [ComVisible(true)]
    public class RFIDTagIt
    {
        public int isregistered()
        {
            registered = "1";
            return 1;
        }
        private TagitDevices lobjTagitICE = new TagitDevices();
        public string dataToPrint = "";
        public string registered = string.Empty;

        /// <summary>
        /// Returns false on any exception. On success the data box blocks the caller before true is
        /// returned.
        /// </summary>
        public bool TagItPrintTagsT2()
        {
            try
            {
                lobjTagitICE.PrintTagsT2(dataToPrint);
                MessageBox.Show(dataToPrint);
                return true;

            }
            catch 
            {
                return false;
            }

        }


        public bool TagItPrintTagsT18()
        {
            try
            {
                lobjTagitICE.PrintTagsT18(dataToPrint);
                MessageBox.Show(dataToPrint);
                return true;
            }
            catch
            {
                return false;
            }

        }
    }
}
