/*
 * Starts the scanning program. It registers two libraries from the program's own folder and fills
 * the shared GlobalData settings from nine command-line arguments, or from built-in defaults when
 * fewer are given. It then makes short dates put the day first on this thread, opens the main
 * database connection and runs FormDocumentScanning. All settings are assigned before
 * GetConnection and Intitialization are called. MySQL errors and any other exception end in a
 * message box rather than an unhandled crash.
 */
using System;
using System.Windows.Forms;
using RalleTor;
using BasicClasses;
using MySql.Data.MySqlClient;
using System.Threading;
using System.Globalization;
using MysqlHelper;

namespace Infinity_App_Scanner
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);


                // Both paths are built from the executable's folder, so the two DLLs must sit
                // beside it.
                string stratuppath = Application.StartupPath + "/wiaaut.dll";
                RegisterDll.registerDLL(stratuppath);
                string path_acro =Application.StartupPath + "/AcroPDF.dll";
                RegisterDll.registerDLL(path_acro);

                // Nine arguments are read, index 0 through 8; with fewer the defaults below are used.
                if (args.Length > 8)
                {
                    GlobalData.server = args[0];
                    GlobalData.Database = args[1];
                    // Convert.ToInt32 throws FormatException on non-numeric text. That exception
                    // goes to the general catch, and the form never opens.
                    GlobalData.userCode = Convert.ToInt32(args[2]);
                    GlobalData.compcode = Convert.ToInt32(args[3]);
                    GlobalData.SProgramOwnCode = Convert.ToInt32(args[4]);
                    GlobalData.DatabasePassword = args[5];
                    GlobalData.DocumentOwnCode = Convert.ToInt32(args[6]);
                    GlobalData.Image_Database = args[7];
                    GlobalData.Image_server = args[8];
                }
                else
                {
                    GlobalData.server = "devhost.example";

                    GlobalData.Database = "png280411";

                    GlobalData.userCode = 1;

                    GlobalData.compcode = 1;

                    GlobalData.SProgramOwnCode = 71;

                    GlobalData.DatabasePassword = "<DB_PASSWORD>";

                    GlobalData.DocumentOwnCode = 0;

                    GlobalData.Image_Database = "Images";

                    GlobalData.Image_server = "192.168.1.3";

                }

                // Only CurrentCulture is replaced. Date parsing and ToShortDateString on this
                // thread then read dd/MM/yyyy, which also shapes the folder names that
                // Scan_Document builds.
                CultureInfo newCi = new CultureInfo("en-US");

                newCi.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";

                newCi.DateTimeFormat.LongDatePattern = "dd/MM/yyyy hh:mm:ss t";

                Thread.CurrentThread.CurrentCulture = newCi;

                MySQL_Helper.conn = GlobalData.GetConnection();

                GlobalData.Intitialization();
                

                // A nonzero code (args[6] or the default) opens the form for that one document.
                // Zero opens it with no document chosen.
                if (GlobalData.DocumentOwnCode != 0)
                {
                Application.Run(new FormDocumentScanning(GlobalData.DocumentOwnCode));
                              

                }
                else
                {
                    Application.Run(new FormDocumentScanning());
                }

            }
            catch (MySqlException ex)
            {
                MessageBox.Show("Entry point :"+ex.Message);

            }
            catch (System.Exception ex)
            {

                MessageBox.Show(ex.Message);

            }

        }
    }
}
