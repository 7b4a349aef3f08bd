using System;
using System.Windows.Forms;

namespace bluetooth
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs the test form; Main returns when the form closes.
            Application.Run(new NorriVio.IrysRFIDTesting());
        }
    }
}
