/*
 * Loads one role's name and level from the RoleMst row with the given code, reading it once in the
 * constructor and exposing the values read-only. Any failure is reported in a message box and not
 * rethrown.
 */
using System;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MysqlHelper;

namespace BasicClasses
{
    public class Role
    {
        private int _RoleCode;
        /// <summary>
        /// Name and level keep these defaults when no row matches, while the role code keeps the
        /// value passed in.
        /// </summary>
        private string _RoleName = "";
        private int _Level = 0;
        private int _defaultLocation;
        private char _selectDefaultLocationAutomatically = 'N';
        private int _locked;
        private int _LockedDate;
        public int RoleCode
        {
            get
            {
                return _RoleCode;
            }
        }
        public string RoleName
        {
            get
            {
                return _RoleName;
            }
        }

        public int Level
        {
            get
            {
                return _Level;
            }
        }
        public int defaultLocation
        {
            get
            {
                return _defaultLocation;
            }
        }
        public char selectDefaultLocationAutomatically
        {
            get
            {
                return _selectDefaultLocationAutomatically;
            }
        }
        public int locked
        {
            get
            {
                return _locked;
            }
        }
        public int LockedDate
        {
            get
            {
                return _LockedDate;
            }
        }
        public Role(int PRoleCode)
        {
            try
            {
                _RoleCode = PRoleCode;
                String strSQL = "select * from RoleMst where RoleCode=" + PRoleCode + "";
                MySqlDataReader SQLReader = MySQL_Helper.ExecuteReader(strSQL);
                while (SQLReader.Read())
                {
                    // Columns 0 to 2 are read by position, so they rely on the table's column
                    // order being code, name, level; several matching rows leave the last one's
                    // values.
                    _RoleCode = SQLReader.GetInt32(0);
                    _RoleName = (string)SQLReader.GetString(1);
                    _Level = SQLReader.GetInt32(2);
                    // Reading this column by name throws if the table lacks it, landing in the
                    // catch after the earlier fields are already set.
                    int designationCode_INDEX = SQLReader.GetInt32("DesignationCode");
                }
                SQLReader.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Getting Role Information:" + ex.Message.ToString());
            }
        }
    }
}
