/*
 * A static helper that runs MySQL commands and queries through MySql.Data, mostly over the shared
 * static conn. checkConnection opens that connection when it is not open. PrepareCommand opens
 * whichever connection it is given and binds the command text, type, optional transaction and
 * parameters. On failure, every public method shows a message box with the error text and the
 * command text. Most then rethrow; the ExecuteReader overloads and the parameterized
 * shared-connection ExecuteScalar return null instead. The transaction helpers send plain SQL
 * statements over one connection, so only statements run on that same connection belong to the
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using MySql.Data.MySqlClient;

namespace MysqlHelper
{
    public class MySQL_Helper
    {

        /// <summary>
        /// Shared connection used by every overload that takes no connection or transaction. It
        /// must be assigned before first use, and it stays open between calls unless a method
        /// closes it.
        /// </summary>
        public static MySqlConnection conn;

        #region "encapsulated functions which set up the command parameters"
        //Connections need to be opened before usage and closed after usage.
        //stored procedure, create, show, insert, update, delete etc queries. 

        private static void checkConnection()
        {
            // A failure here is only shown, not rethrown, so the caller carries on and fails later
            // when it executes its command.
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
            }
            catch (Exception EX)
            { MessageBox.Show("Checking Connection:" + EX.Message.ToString()); }
        }

        public static int ExecuteNonQuery(CommandType cmdType, string cmdText, params MySqlParameter[] cmdParms)
        {

            try
            {
                checkConnection();
                MySqlCommand cmd = new MySqlCommand();
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                int val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return val;
            }
            catch (Exception ex)
            {
                // Convert.ToChar(13) is a carriage return, which puts the failing SQL on its own
                // line below the error text.
                MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText);
                throw;
            }

        }

        //a connection has to be created for this
        public static int ExecuteNonQuery(string cmdText)
        {

            try
            {
                checkConnection();
                MySqlCommand cmd = new MySqlCommand(cmdText, conn);
                int val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return val;

            }
            catch (Exception ex)
            {                
                MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText);
                throw;
            }
        }

        /// <summary>
        /// This overload uses the connection passed in rather than the shared one, and
        /// PrepareCommand opens it if needed. The transaction helpers below rely on this overload.
        /// </summary>
        public static int ExecuteNonQuery(MySqlConnection conn, CommandType cmdType, string cmdText, params MySqlParameter[] cmdParms)
        {
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                int val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return val;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText);
                throw;
            }

        }

        public static int ExecuteNonQuery(MySqlTransaction trans, CommandType cmdType, string cmdText, params MySqlParameter[] cmdParms)
        {
            //a mysqltransaction begins with the start Transaction and has to be committed or rolled back otherwise no further actions can be made. 

            MySqlCommand cmd = new MySqlCommand();
            try
            {
                // The command runs on the transaction's own connection, so the statement becomes
                // part of that transaction.
                PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, cmdParms);
                int val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return val;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText);
                throw;
            }
        }

        public static DataSet GetDataSet(CommandType cmdType, string cmdText, string tabName, params MySqlParameter[] sqlparam)
        {

            DataSet set = new DataSet();
            checkConnection();
            MySqlCommand mysqlcmd = new MySqlCommand();
            mysqlcmd.CommandText = cmdText;
            mysqlcmd.CommandType = cmdType;
            mysqlcmd.Connection = conn;
            // PrepareCommand sets the connection, text and type again and adds the parameters, so
            // the three assignments above are repeated by this call.
            PrepareCommand(mysqlcmd, conn, null, cmdType, cmdText, sqlparam);
            MySqlDataAdapter adap = new MySqlDataAdapter(mysqlcmd);
            try { adap.Fill(set, tabName); return set; }
            catch (Exception ex)
            {
                // Closes the shared connection after a failed fill. The next call reopens it
                // through checkConnection.
                conn.Close();
                MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText);
                throw;
            }
        }

        // for select queries only
        public static MySqlDataReader ExecuteReader(string cmdText)
        {
            checkConnection();
            MySqlCommand cmd = new MySqlCommand(cmdText, conn);
            MySqlDataReader rdr;
            // The reader is opened without CloseConnection, so the shared connection stays busy
            // until the caller closes the reader, and it stays open afterwards. On failure the
            // method returns null, and callers have to check for it.
            try { rdr = cmd.ExecuteReader(); cmd.Parameters.Clear(); return rdr; }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText); rdr = null; return rdr; }

        }

        //to avoind nested reader conflicts use 2 connections
        public static MySqlDataReader ExecuteReader(CommandType cmdType, string cmdText, params MySqlParameter[] cmdParms)
        {
            checkConnection();
            MySqlCommand cmd = new MySqlCommand();
            MySqlDataReader rdr;
            try
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                // With CloseConnection, closing this reader also closes the shared connection. The
                // next helper call reopens it through checkConnection.
                rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return rdr;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText);
                rdr = null;
                return rdr;
            }

        }

        //to execute queries for which single value returned. Only first col and row is considered - supports stored procedures too.
        public static object ExecuteScalar(CommandType cmdType, string cmdText, params MySqlParameter[] cmdParms)
        {
            checkConnection();
            MySqlCommand cmd = new MySqlCommand();

            try
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                // ExecuteScalar returns the first column of the first row: null when there are no
                // rows, and DBNull when that value is SQL NULL. Failures also produce null here,
                // because the catch returns null instead of rethrowing.
                object obj = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return obj;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText);
                return null;
            }
        }

        //for executing simple queries for which only a single value is returned

        public static object ExecuteScalar(string cmdText)
        {
            try
            {
                // checkConnection reopens conn here if it was closed.
                checkConnection();
                MySqlCommand cmd = new MySqlCommand(cmdText, conn);
                object val = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return val;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText);
                throw;
            }


        }

        public static object ExecuteScalar(MySqlConnection conn, CommandType cmdType, string cmdText, params MySqlParameter[] cmdParms)
        {
            MySqlCommand cmd = new MySqlCommand();

            try
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                object obj = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return obj;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText);
                throw;
            }
        }

        //for filling into dataset without parameters
        public static DataSet GetDataSet(CommandType cmdType, string cmdText, string tabName)
        {
            checkConnection();
            DataSet set = new DataSet();

            // The adapter is built from the text alone, so cmdType is not applied and the query
            // always runs as plain text.
            MySqlDataAdapter adap = new MySqlDataAdapter(cmdText, conn);
            try { adap.Fill(set, tabName); return set; }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText);
                throw;
            }

        }

        /// <summary>
        /// This is the common setup for the parameterized overloads. A params argument given no
        /// values arrives as an empty array, so the null check only matters when null is passed
        /// explicitly.
        /// </summary>
        private static void PrepareCommand(MySqlCommand cmd, MySqlConnection conn, MySqlTransaction trans, CommandType cmdType, string cmdText, MySqlParameter[] cmdParms)
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                { conn.Open(); }
                cmd.Connection = conn;
                cmd.CommandText = cmdText;
                if (trans != null) { cmd.Transaction = trans; }
                cmd.CommandType = cmdType;
                if (cmdParms != null)
                {
                    foreach (MySqlParameter parm in cmdParms)
                    { cmd.Parameters.Add(parm); }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString() + System.Convert.ToChar(13) + cmdText); throw; }
        }

        #endregion

        #region "Transaction functions to wrap inside try catch"
        //use these functions inside the try catch.

        public static bool StartTransaction()
        {
            // This overload works on the shared conn, so Commit and Rollback must also use the
            // shared conn to end the same transaction.
            return StartTransaction(conn);
        }

        public static bool StartTransaction(MySqlConnection conn)
        {
            try
            {
                // ExecuteNonQuery shows its own message and rethrows, so a failure here shows two
                // message boxes before this method returns false.
                ExecuteNonQuery(conn, CommandType.Text, "start Transaction");
                return true;
            }
            catch (Exception error)
            {
                MessageBox.Show("Start Transaction :" + error.Message.ToString());
                return false;
            }
        }

        public static bool CommitTransaction()
        {
            return CommitTransaction(conn);
        }

        public static bool CommitTransaction(MySqlConnection conn)
        {
            try
            {
                ExecuteNonQuery(conn, CommandType.Text, "Commit");
                return true;
            }
            catch (Exception error)
            {
                MessageBox.Show("Commit Transaction :" + error.Message.ToString());
                return false;
            }
        }

        public static bool RollbackTransaction()
        {
            return RollbackTransaction(conn);
        }

        public static bool RollbackTransaction(MySqlConnection conn)
        {

            try
            {
                ExecuteNonQuery(conn, CommandType.Text, "Rollback");
                return true;
            }
            catch (Exception error)
            {
                MessageBox.Show("Rollback Transaction :" + error.Message.ToString());
                return false;
            }
        }

        #endregion

        //this is used to check the given values is in the table or not

        public static bool CheckDuplicate(string Tablename, string Field, string Value, string IDField, int ExcludeID, bool IsCaseSensitive)
        {
            // Example: Tablename "items", Field "name", Value " abc ", IDField "id", ExcludeID 5,
            // IsCaseSensitive true. This builds "select Count(*) from items where
            // Trim(Upper(name))= @Value  And id <> @ExcludeID" with @Value "ABC" and @ExcludeID
            // "5".
            string str = "";
            string onconv = "";
            List<MySqlParameter> parms = new List<MySqlParameter>();
            // With an empty IDField no row is excluded, which suits checking a new record. Passing
            // the record's own ID keeps an edited record from counting as its own duplicate.
            if (IDField.Length > 0)
            {
                onconv = " And " + IDField + " <> @ExcludeID";
                parms.Add(new MySqlParameter("@ExcludeID", ExcludeID.ToString()));
            }

            // When true, both sides are trimmed and upper-cased before comparing. When false, the
            // trimmed values are compared as they are.
            if (IsCaseSensitive)
            {
                // Tablename, Field and IDField go into the SQL text exactly as given; only the
                // compared value and the excluded ID are bound as parameters.
                str = "select Count(*) from " + Tablename + " where Trim(Upper(" + Field + "))= @Value ";
                parms.Add(new MySqlParameter("@Value", Value.Trim().ToUpper()));
            }
            else
            {
                str = "select Count(*) from " + Tablename + " where Trim(" + Field + ")= @Value ";
                parms.Add(new MySqlParameter("@Value", Value.Trim()));
            }

            str = str + onconv;
            // This call rethrows on failure. Convert.ToInt16 throws OverflowException if the count
            // is above 32767.
            Int16 cnt = Convert.ToInt16(ExecuteScalar(conn, CommandType.Text, str, parms.ToArray()));
            if (cnt == 0)
            { return false; }
            else
            { return true; }
        }

        public static DataTable ReturnDatatable(string Qstr, string TableName)
        {
            // The three-argument GetDataSet overload is chosen over the params form. Tables[0] is
            // the one table filled, named TableName.
            return GetDataSet(CommandType.Text, Qstr, TableName).Tables[0];
        }
    }
}
