// Stand-in for the camera tool (CameraConnectivityGUI.exe) that DorteNex's AlbeVikCallApi.callCamCaptureExe
// starts from the current folder; the tool itself is not shipped. It opens one window that says what it is
// and the folder it was started from; it drives no camera.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CameraConnectivityGUI
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.Run(new Form
            {
                Text = "CameraConnectivityGUI (stand-in)",
                ClientSize = new Size(460, 90),
                Controls = { new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = "Stand-in for the camera tool CameraConnectivityGUI.exe (no camera).\nStarted in " + Environment.CurrentDirectory } }
            });
        }
    }
}
