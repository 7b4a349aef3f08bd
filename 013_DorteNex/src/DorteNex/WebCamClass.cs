/*
 * Native callers start a webcam window through ImageScan, which first stores an image name prefix
 * and folder in static properties of GlobalData2 for code elsewhere to read.
 */
using System;
using System.Windows.Forms;

namespace DorteNex
{
    public class WebCamClass
    {
        /// <summary>
        /// Exported under the name ImageScan with the stdcall convention, so unmanaged code can
        /// call this static method directly.
        /// </summary>
        [RGiesecke.DllExport.DllExport("ImageScan", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static void ImageScan(string NameStr, string Path)
        {
            if (NameStr.Length > 0)
            {
                try
                {
                    GlobalData2.ImgPre = NameStr;
                    GlobalData2.path = Path;
                }
                catch (Exception Ex)
                {
                    MessageBox.Show("Reading Args :" + Ex.ToString());
                }
            }
            else
            {
                GlobalData2.ImgPre = "Test_";
                GlobalData2.path = "C:/AcmeTmpFiles";
            }
            Application.EnableVisualStyles();
            // Application.Run blocks the calling thread until the window closes.
            Application.Run(new WebCamWindow());
        }
        public class GlobalData2
        {
            public static string ImgPre { get; set; }
            public static string path { get; set; }
        }
    }
}
