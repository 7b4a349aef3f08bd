/*
 * Holds one master code's permissions for insert, change, delete, view, print and cancel, taken
 * either from flag characters given by the caller or from the access table row whose master type
 * is 1, the same table the document permissions read with type 2. Only an exact uppercase 'Y'
 * turns a flag on. Values are fixed at construction and exposed read-only.
 */
using System;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MysqlHelper;

namespace BasicClasses
{
    public class MasterAccess
    {
        private int _DocumentMasterCode;
        private bool _AllowInsert;
        private bool _AllowChange;
        private bool _AllowDelete;
        private bool _AllowView;
        private bool _AllowPrint;
        private bool _AllowCancel;
        public int DocumentMasterCode
        {
            get
            {
                return _DocumentMasterCode;
            }
        }
        public bool AllowInsert
        {
            get
            {
                return _AllowInsert;
            }
        }
        public bool AllowChange
        {
            get
            {
                return _AllowChange;
            }
        }
        public bool AllowDelete
        {
            get
            {
                return _AllowDelete;
            }
        }
        public bool AllowView
        {
            get
            {
                return _AllowView;
            }
        }
        public bool AllowPrint
        {
            get
            {
                return _AllowPrint;
            }
        }
        public bool AllowCancel
        {
            get
            {
                return _AllowCancel;
            }
        }
        /// <summary>
        /// Maps each argument independently; e.g. ('N','Y','Y','Y','y','Y') sets change, delete,
        /// view and cancel true, and insert and print false.
        /// </summary>
        public MasterAccess(int PDocumentMaster, char PAllowInsert, char PAllowChange, char PAllowDelete, char PAllowView, char PAllowPrint, char PAllowCancel)
        {
            _DocumentMasterCode = PDocumentMaster;
            _AllowInsert = (PAllowInsert == 'Y' ? true : false);
            _AllowChange = (PAllowChange == 'Y' ? true : false);
            _AllowDelete = (PAllowDelete == 'Y' ? true : false);
            _AllowPrint = (PAllowPrint == 'Y' ? true : false);
            _AllowView = (PAllowView == 'Y' ? true : false);
            _AllowCancel = (PAllowCancel == 'Y' ? true : false);


        }
        /// <summary>
        /// The code is stored even when nothing is found; with no matching row all six flags remain
        /// false.
        /// </summary>
        public MasterAccess(int PDocumentMaster)
        {
            MySqlDataReader SQLReader = null;
            try
            {
                String strSQL = "select "
                             + "AllowInsert,AllowChange,AllowDelete,AllowPrint,AllowCancel "
                                + "from "
                                + "documentmasteraccesstable "
                                + "where "
                                + "MasterType =1 And  DocumentMasterCode ="
                                + PDocumentMaster
                                + "";
                SQLReader = MySQL_Helper.ExecuteReader(strSQL);
                _DocumentMasterCode = PDocumentMaster;
                // Fields come from ordinals 0 to 4, matching the select list order, and a later
                // matching row overwrites an earlier one.
                while (SQLReader.Read())
                {
                    _AllowInsert = (SQLReader.GetChar(0) == 'Y' ? true : false);
                    _AllowChange = (SQLReader.GetChar(1) == 'Y' ? true : false);
                    _AllowDelete = (SQLReader.GetChar(2) == 'Y' ? true : false);
                    _AllowPrint = (SQLReader.GetChar(3) == 'Y' ? true : false);
                    _AllowCancel = (SQLReader.GetChar(4) == 'Y' ? true : false);
                    // View has no column of its own here, so any matching row grants it.
                    _AllowView = true;

                }
            }
            catch (Exception ex)
            {
                // Failures are reported in a message box and swallowed, leaving flags as set
                // before the error.
                MessageBox.Show("Getting MasterAccess Information:" + ex.Message.ToString());
            }
            finally
            {
                // Null when the query call itself threw, so there is nothing to close.
                if (SQLReader != null)
                {
                    SQLReader.Close();
                }
            }

        }

    }
}
