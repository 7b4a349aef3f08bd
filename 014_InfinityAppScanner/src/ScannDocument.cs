/*
 * A COM-visible wrapper, exposed through an AutoDual class interface, lets a host program start
 * the scanning form. The host sets the public fields and then calls BeginScan, which copies them
 * into GlobalData, sets the day-first date culture, opens the main connection and shows
 * FormDocumentScanning modally. Unlike the command-line start, it registers no DLLs and also
 * passes MainMdiHandle. The fields must be set before BeginScan, because it reads them only at
 * that moment.
 */
using System;
using System.Runtime.InteropServices;
using RalleTor;
using BasicClasses;
using MySql.Data.MySqlClient;
using System.Threading;
using System.Globalization;
using MysqlHelper;

namespace Infinity_App_Scanner
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ScannDocument
    {
        public string Server;
        public string Database;
        public string DatabasePassword;
        public string Image_Database;
        public string Image_server;
        public int userCode;
        public int compcode;
        public int SProgramOwnCode;
        public int DocumentOwnCode;
        public int MainMdiHandle;

        /// <summary>
        /// Fields start empty or zero, except compcode, which starts at 1.
        /// SetCompatibleTextRenderingDefault throws InvalidOperationException once a window exists
        /// in the process, and the empty catch lets construction succeed in that case.
        /// </summary>
        public ScannDocument()
        {
            try
            {
                Server = "";
                Database = "";
                DatabasePassword = "";
                Image_Database = "";
                Image_server = "";
                userCode = 0;
                compcode = 1;
                SProgramOwnCode = 0;
                DocumentOwnCode = 0;
                MainMdiHandle = 0;
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            }
            catch (Exception)
            {

            }

        }

        public void BeginScan() 
        {
            GlobalData.server =Server ;

            GlobalData.Database = Database;

            // These fields are already int, so Convert.ToInt32 just copies the value.
            GlobalData.userCode = Convert.ToInt32(userCode);

            GlobalData.compcode = Convert.ToInt32(compcode);

            GlobalData.SProgramOwnCode = Convert.ToInt32(SProgramOwnCode);

            GlobalData.DatabasePassword = DatabasePassword;

            GlobalData.DocumentOwnCode = Convert.ToInt32(DocumentOwnCode);

            GlobalData.Image_Database = Image_Database;

            GlobalData.Image_server = Image_server;

            GlobalData.MainMdiHandle = Convert.ToInt32(MainMdiHandle);

            
            try
            {
                CultureInfo newCi = new CultureInfo("en-US");

                newCi.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";

                newCi.DateTimeFormat.LongDatePattern = "dd/MM/yyyy hh:mm:ss t";

                Thread.CurrentThread.CurrentCulture = newCi;

                MySQL_Helper.conn = GlobalData.GetConnection();

                GlobalData.Intitialization();

                FormDocumentScanning FDoc;

                // A nonzero DocumentOwnCode opens the form for that document, the same choice
                // Program.Main makes.
                if (GlobalData.DocumentOwnCode != 0)
                {

                     FDoc= new FormDocumentScanning(GlobalData.DocumentOwnCode);


                }
                else
                {
                    FDoc= new FormDocumentScanning();
                }

                FDoc.BringToFront();

                FDoc.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

                FDoc.ShowInTaskbar = true;

                // ShowDialog blocks the caller until the form closes. Errors are only shown as a
                // message, and nothing is returned to the host.
                FDoc.ShowDialog();

            }
            catch (System.Exception ex)
            {

                System.Windows.Forms.MessageBox.Show(ex.Message);

            }

        }

        /// <summary>
        /// Returns true without any check.
        /// </summary>
        public bool OleInstalled()
        {
            return true;

        }


    }
}
