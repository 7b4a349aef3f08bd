/*
 * Runs the Windows Forms app on an STA thread, with FormMenu as its main window.
 */
namespace bluetooth {
    using NorriVio;
    using System;
    using System.Windows.Forms;

    internal static class Program {
        [STAThread]
        private static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMenu());
        }
    }
}
