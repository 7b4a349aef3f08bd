/*
 * Runs a login dialog that checks a user name and password against the UserMst table over the
 * shared MySQL_Helper connection. On success it builds the static LoggedUser and sets IsLogged,
 * which the caller reads after the form closes. The password is scrambled by EncryptPassword
 * before it is compared with the stored value. GlobalData holds process-wide values, builds the
 * main and image database connections and switches screen resolution. Settings caches the
 * company's setting values on first use, and RegisterDll registers a COM library through regsvr32.
 */
using System;
using Acme.DisplaySettings;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MysqlHelper;
using Acme;

namespace BasicClasses
{
    /// <summary>
    /// Provides the interface to control login credentials.
    /// Used specifically to implement AcmeERP phases.
    /// </summary>
    public partial class Login : Form
    {
        /// <summary>
        /// Gets or sets the User object used to retain User properties.
        /// </summary>
        public static User LoggedUser { get; set; }

        /// <summary>
        /// Set only by CheckLogin on success, so it stays false when the dialog is cancelled or
        /// closed after failed attempts; this is how callers tell the two outcomes apart.
        /// </summary>
        private bool _IsLogged;
        
        /// <summary>
        /// Gets a bool value to represent whether the login was 
        /// successfull or not.
        /// </summary>
        public bool IsLogged
        {
            get { return _IsLogged; }
        }

        /// <summary>
        /// Counts calls to CheckLogin since the last success; it is reset only on success, so
        /// failures accumulate across clicks.
        /// </summary>
        private int AttemptoLoginCount;        

        public Login()
        {
            InitializeComponent();
        }

        #region Private Methods

        /// <summary>
        /// Encrypts the plain text password taken from the user in an 
        /// encrypted format.
        /// </summary>
        /// <param name="pwd">Plain text password.</param>
        /// <param name="len">Length of the password.</param>
        private string EncryptPassword(string pwd, int len)
        {
            // Pads the password with spaces to len characters, converts it to ASCII bytes and XORs
            // byte i with i + 1. The key would wrap to 0 at 123, but cannot for len 20. Example:
            // "ab" with len 20 becomes 'a'^1 and 'b'^2, both '`', followed by eighteen spaces
            // XORed with 3 to 20. A password longer than len throws in the copy loop, and
            // CheckLogin's catch reports it.
            byte[] Inputbytes = new byte[len];
            Byte ch = 0;
            int i = 0;
            char[] pwdchar = new char[len];

            for (i = 0; i < len; i++)
            {
                pwdchar[i] = ' ';
            }

            for (i = 0; i < pwd.Length; i++)
            {
                pwdchar[i] = Convert.ToChar(pwd.Substring(i, 1));
            }

            Inputbytes = ASCIIEncoding.ASCII.GetBytes(pwdchar);

            for (i = 0; i < len; i++)
            {
                ch = (byte)(ch + 1);
                if (ch >= 123)
                {
                    ch = 0;
                }
                Inputbytes[i] = Convert.ToByte(Inputbytes[i] ^ ch);
            }

            return ASCIIEncoding.ASCII.GetString(Inputbytes);
        }

        /// <summary>
        /// Checks the user login credentials.
        /// </summary>
        /// <param name="PUserName">User Name</param>
        /// <param name="PPassword">Password</param>
        public bool CheckLogin(string PUserName, string PPassword)
        {
            try
            {
                // The attempt is counted before any database work, so an attempt that ends in an
                // exception still counts.
                AttemptoLoginCount++;
                if (MySQL_Helper.conn.State != ConnectionState.Open)
                {
                    MySQL_Helper.conn.Open();
                }

				// The query compares pwd with the 20-character scrambled form plus one trailing
				// space, added where @Pwd is bound, and rows whose Cancelflag is 2 never match.
				string AcmePwd = EncryptPassword(PPassword, 20);
                string sqlstr = "select UserCode from UserMst where Upper(Login)= @Login" +
							" And pwd=@Pwd And Cancelflag <> 2";

                MySqlCommand sqlcmd = new MySqlCommand(sqlstr, MySQL_Helper.conn);
                // Trimming and upper-casing the name pairs with Upper(Login) in the SQL, so the
                // login match ignores case and outer spaces.
                sqlcmd.Parameters.AddWithValue("@Login", PUserName.Trim().ToUpper());
                sqlcmd.Parameters.AddWithValue("@Pwd", AcmePwd + " ");
                int UserCode = 0;
                // ExecuteScalar gives null when no row matches, and Convert.ToInt32 turns null
                // into 0, so 0 means bad credentials.
                UserCode = Convert.ToInt32(sqlcmd.ExecuteScalar());
                if (UserCode == 0)
                {
                    MessageBox.Show("Invalid User name or password, Please try again",
                         "Sorry..", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Only the third failure closes the form; IsLogged is still false at that
                    // point, so the caller sees a failed login.
                    if (AttemptoLoginCount == 3)
                    {
                        Close();
                    }
                    return false;
                }

                // Builds the full user with its role and access lists. If that constructor throws,
                // the catch below reports it and login fails even though the credentials matched.
                LoggedUser = new User(UserCode);
                _IsLogged = true;
                AttemptoLoginCount = 0;
                
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in Checking Login:" + ex.Message.ToString());
                return false;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Closes the dialog only on success; a failed attempt leaves it open for another try
        /// unless CheckLogin closed it on the third failure.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (CheckLogin(txtuserName.Text, txtpwd.Text) == true)
            {
                this.Close();
            }
        }

        private void btncancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// When focus enters the password box, looks up the typed login early. A missing or
        /// cancelled user is reported before any password is typed, and focus goes back to the name
        /// box. The check is skipped when the name is empty.
        /// </summary>
        private void txtpwd_Enter(object sender, EventArgs e)
        {
            if (txtuserName.Text.Length > 0)
            {
                try
                {
                    if (MySQL_Helper.conn.State != ConnectionState.Open)
                    {
                        MySQL_Helper.conn.Open();
                    }
                    // Adding 100 makes any existing user return a nonzero value even when
                    // CancelFlag is 0, while a missing row still gives null and so 0; for example,
                    // CancelFlag 2 reads as 102.
                    string SQLSTR = "select CancelFlag + 100 from UserMst where Upper(Login)= @Login ";
                    MySqlCommand SQLCMD = new MySqlCommand(SQLSTR, MySQL_Helper.conn);
                    SQLCMD.Parameters.AddWithValue("@Login", this.txtuserName.Text.Trim().ToUpper());

                    int USERCD = 0;
                    USERCD = Convert.ToInt32(SQLCMD.ExecuteScalar());
                    if (USERCD == 0)
                    {
                        MessageBox.Show("User with this login does not exists",
                             "Sorry..", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        txtuserName.Select();
                        return;
                    }
                    // Flag 2 is the value that CheckLogin's Cancelflag <> 2 rejects, so a
                    // cancelled user is warned here before trying a password.
                    if (USERCD == 102)
                    {
                        MessageBox.Show("User is canceled");
                        txtuserName.Select();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Validating user :" + ex.Message.ToString());
                }
            }
        }

        private void Login_Load(object sender, EventArgs e)
        {
        }

        private void txtuserName_TextChanged(object sender, EventArgs e)
        {

        }

        #endregion
    }
    /// <summary>
    /// Holds process-wide state in static members: company and user codes, the login form, saved
    /// display settings, connection parameters and the shared connections.
    /// </summary>
    public sealed class GlobalData
    {
        #region Public Members

        public static int compcode = 1;
        public static int userCode = 0;

        public static Login CurrentLogin;

        public static DisplaySettings CurrDisplaySettings;
        public static DisplaySettings ChangeDisplaySettings;

        public static int MainMdiHandle;
        public static int TodaysLongDate = 0;

        public static string DatabasePassword = "<database-password>";
        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Stores the database to be used in program when data is to 
        /// be represented with MySql database engine.
        /// </summary>
        public static string Database { get; set; }

        /// <summary>
        /// Stores the IP Address/Server name for used in program.
        /// To be used in case of connection using MySql database engine.
        /// </summary>
        public static string server { get; set; }

        public static string Image_Database { get; set; }
        public static string Image_server { get; set; }
        
        public static int DocumentOwnCode { get; set; }

        public static int SProgramOwnCode = 0;

        public static MySql.Data.MySqlClient.MySqlConnection ImageDataConn { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills TodaysLongDate and builds the image connection. Image_server and Image_Database
        /// must be set first, because Trim on a null value throws and the error is only shown in a
        /// message box.
        /// </summary>
        public static void Intitialization()
        {
            try
            {
                TodaysLongDate = RenraVex.DateFunction.GetLongDateValue(DateTime.Now);
                GetImageDatabase();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Intionliation :" + ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Only creates the connection object; opening it is left to whatever uses ImageDataConn.
        /// </summary>
        public static void  GetImageDatabase()
        {
         ImageDataConn = new MySql.Data.MySqlClient.MySqlConnection
                          ("Server="+  Image_server.Trim()  +";DataBase=" + Image_Database.Trim() + ";user=AcmeInfi;password=" +  DatabasePassword );
        }

        /// <summary>
        /// Provides the connectivity to underlying database.
        /// </summary>
        public static MySql.Data.MySqlClient.MySqlConnection GetConnection()
        {
            // Creates the shared connection on the first call and returns the same object
            // afterwards, without opening it; server and Database must be set before that first
            // call.
            if (MySQL_Helper.conn == null)
            {
                if (server.Length == 0 || Database.Length == 0)
                {
                    MessageBox.Show("Connection information is not available ");
                    Application.ExitThread();
                }
              return  MySQL_Helper.conn = new MySql.Data.MySqlClient.MySqlConnection(
                  "Server=" + server.Trim() + ";DataBase=" + Database.Trim() + ";user=AcmeInfi;password=" + DatabasePassword );
            }
            else
            {
                return MySQL_Helper.conn;
            }
        }
        /// <summary>
        /// With true, saves the current display mode and switches to 1024 x 768 only when both
        /// width and height are below that size. With false, restores the saved mode, so a true
        /// call must come first. Example: 800 x 600 is switched, while 1280 x 720 stays as it is
        /// because its width is not below 1024.
        /// </summary>
        public static void SetResolution(Boolean isSetorReset)
        {
            if (isSetorReset ==true )
            {
                CurrDisplaySettings = DisplayManager.GetCurrentSettings();
                ChangeDisplaySettings = DisplayManager.GetCurrentSettings();
                ChangeDisplaySettings.Width = 1024;
                ChangeDisplaySettings.Height = 768;
            
                if (CurrDisplaySettings.Width < 1024 && CurrDisplaySettings.Height < 768)
                {
                    DisplayManager.SetDisplaySettings(ChangeDisplaySettings);
                }
            }
            else
            {
                // Restores whatever the last true call saved, even if no switch happened then.
                DisplayManager.SetDisplaySettings(CurrDisplaySettings);
            }
        }
        /// <summary>
        /// Asks the server to turn a count of seconds into a time string; for example, 3661 gives
        /// "01:01:01".
        /// </summary>
        public static string GetTimeValue(int TM)
        {
            string SQLSTR= "SELECT SEC_TO_TIME('" + TM + "');";
            string TimeValue = MySQL_Helper.ExecuteScalar(SQLSTR).ToString ();
            return TimeValue;
        }
        /// <summary>
        /// Does the reverse of GetTimeValue, so "01:01:01" gives 3661; the input is escaped before
        /// it is placed inside the quoted SQL literal.
        /// </summary>
        public static int GetLongTimeValue(string TM)
        {
            string SQLSTR= "SELECT TIME_TO_SEC('" + MySqlHelper.EscapeString(TM) + "')";
            object TimeValue = MySQL_Helper.ExecuteScalar(SQLSTR);
            return Convert.ToInt32 ( TimeValue );
        }
    }

    public class RegisterDll
    {
        /// <summary>
        /// Register an activeX Dll
        /// </summary>
        /// <param name="dllPath">Dll Path location</param>
        public static void registerDLL(string dllPath)
        {
            try
            {

                // The /s switch makes regsvr32 run silently, and the quotes keep a path containing
                // spaces together as one argument; the call then blocks until regsvr32 exits.
                string param = @"/s " + '"' + dllPath + '"';

                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = @"regsvr32.exe";
                proc.StartInfo.Arguments = param;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.Start();
                proc.WaitForExit();
                proc.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }
    }
    /// <summary>
    /// Stores all the program settings values / properties for selected CompanyCode
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Maps setting field numbers to values for GlobalData.compcode. It is filled once and
        /// reused for the life of the process, so a later change of compcode does not reload it.
        /// </summary>
        private static Dictionary <int,string > ListSettings = new Dictionary <int,string >();
        /// <summary>
        /// Extracts the settings values according to FieldNumber
        /// </summary>
        public static string GetSettingsValue(int FieldNo)
        {
            // Only an empty cache triggers the load, so if the query returns no rows the load
            // repeats on every call.
            if (ListSettings.Count == 0)
            {
                ListSettings = new Dictionary<int, string>();
                ListSettings.Clear();

                string strSQL = " select Distinct FieldNo,FieldValue from PrimeMasterDetails Where compcode =" + GlobalData.compcode + " And MasterType = 2";
                MySqlDataReader RDR = null;
                try
                {
                    RDR = MySQL_Helper.ExecuteReader(strSQL);

                    while (RDR.Read())
                    {
                        // A field number that appears with two different values makes Add throw;
                        // the catch shows the message and keeps the rows read so far in the cache.
                        ListSettings.Add(RDR.GetInt32(0),RDR.GetString(1));
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
                finally
                {
                    if (RDR != null)
                    {
                        RDR.Close();
                    }
                }
            }
            // A field number that is not in the cache throws KeyNotFoundException to the caller.
            return ListSettings[FieldNo];
        }
    }
}
