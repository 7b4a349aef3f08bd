/*
 * Loads one user's row from UserMst by code, then the user's role and two access lists tied to
 * that role. Master access comes from DocumentMasterAccessTable rows with MasterType 1, and
 * document access from rows with MasterType 2. A failure while loading the user row or the role is
 * shown and rethrown. A failure while reading an access list is shown and leaves that list partly
 * filled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MysqlHelper;

namespace BasicClasses
{
    /// <summary>
    /// Represents the user for the underlying session.
    /// </summary>
    public class User
    {
        private int _UserCode;
        public int UserCode 
        {
            get { return _UserCode; }
        }

        private int _EmpCode;
        public int EmpCode
        {
            get { return _EmpCode; }
        }

        private string _Login = "";
        public string Login
        {
            get { return _Login; }
        }

        private string _Password = "";
        public string Password
        {
            get { return _Password; }
        }

        private int _CancelFlag;
        public int CancelFlag
        {
            get { return _CancelFlag; }
        }

        private int _roleCode;
        public int roleCode
        {
            get { return _roleCode; }
        }

        public Role UserRole { get; set; }
        public List<MasterAccess> UserMasterAccess { get; set; }
        public List<DocumentAccess> UserDocumentAccess { get; set; }

        #region Methods

        /// <summary>
        /// If no row matches, the fields keep their defaults and the role is built with code 0.
        /// </summary>
        public User(int PUserCode)
        {
            try
            {
                _UserCode = PUserCode;
                
                string sqlstr = "select * from UserMst where UserCode=" + PUserCode;
                MySqlDataReader rdr = MySQL_Helper.ExecuteReader(sqlstr);
                // Reads by column position, so UserMst must keep code, employee code, login,
                // password, role code and cancel flag as its first six columns; the flag is read
                // as a 16-bit integer.
                while (rdr.Read())
                {
                    _UserCode = rdr.GetInt32(0);
                    _EmpCode = rdr.GetInt32(1);
                    _Login  = rdr.GetString(2);
                    _Password = rdr.GetString(3);
                    _roleCode = rdr.GetInt32(4);
                    _CancelFlag = rdr.GetInt16(5); 
                }
                rdr.Close();
                rdr.Dispose();

                // The order matters: roleCode must be read before the role is built, and both fill
                // methods depend on the role code.
                UserRole = new Role(roleCode);
                UserMasterAccess = FillMasterAccess(UserRole);
                UserDocumentAccess  = FillDocumentAccess(this);

                
            }
            catch (Exception ex)
            {
                MessageBox.Show("Getting user Information:" + ex.Message.ToString());
                throw;
            }
        }

        private List<MasterAccess>  FillMasterAccess(Role PRoleMst)
        {
            List<MasterAccess> AccessList = new List<MasterAccess>();

            // The query selects two literal 'Y' columns, so the last argument, read from column 5,
            // is always 'Y', and the fifth argument is also a fixed 'Y'; only insert, change,
            // delete and print come from the table.
            string SqlString = " select DocumentMastercode,Allowinsert,AllowChange,AllowDelete," +
                " AllowPrint,'Y','Y' from DocumentMasterAccessTable where RoleCode=" +
                PRoleMst.RoleCode + " and MasterType =1";

            // The reader is opened outside the try, so a failing query throws to the constructor,
            // which reports it and rethrows; a failure during reading is only shown.
            MySqlDataReader rdr = MySQL_Helper.ExecuteReader(SqlString);
            try
            {
                while (rdr.Read())
                {
                    AccessList.Add   (new MasterAccess(
                              rdr.GetInt32(0),
                              rdr.GetChar(1),
                              rdr.GetChar(2),
                              rdr.GetChar(3),
                              'Y'  ,
                              rdr.GetChar(4),
                              rdr.GetChar(5) )
                        );                                       
                }
            }
            catch (Exception Ex)
            {
               MessageBox.Show(Ex.Message);
            }
            finally
            {
                rdr.Close();
            }
            return AccessList;
        }

        private List<DocumentAccess> FillDocumentAccess(User PUser)
        {
            List<DocumentAccess> AccessList = new List<DocumentAccess>();

            // The query has the same shape as the master query, but column 5 is AllowCancel from
            // the table, so only the fifth constructor argument is fixed to 'Y'.
            string SqlString = " select DocumentMastercode,Allowinsert,AllowChange," +
                "AllowDelete,AllowPrint," +"AllowCancel from DocumentMasterAccessTable where "+
                 "Mastertype = 2 and RoleCode=" + PUser.roleCode;

            MySqlDataReader rdr = MySQL_Helper.ExecuteReader(SqlString);

            try
            {
                while (rdr.Read())
                {
                    AccessList.Add(new DocumentAccess(
                              rdr.GetInt32(0),
                              rdr.GetChar(1),
                              rdr.GetChar(2),
                              rdr.GetChar(3),
                              'Y',
                              rdr.GetChar(4),
                              rdr.GetChar(5))
                        );
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(" Getting Document Access : " + Ex.Message.ToString());
            }
            finally
            {
                rdr.Close();
            }
            return AccessList;
        }
        #endregion
    }
}
