/*
 * Keeps scanned-document records in a ScanDocuments table held in two databases. The main database
 * is reached through MySQL_Helper's shared connection and holds the metadata.
 * GlobalData.ImageDataConn reaches the image database, which also stores the file bytes. Insert
 * and Update stamp the current date and time, then DataOperation opens a transaction on each
 * connection, writes both rows, copies the file into a dated folder, and commits both only if
 * every step succeeded. Get_BY_Blob reads a stored file back into a PDF viewer, and Delete removes
 * a record from both databases by Owncode.
 */
using System;
using System.ComponentModel;
using MysqlHelper;
using BasicClasses;
using MySql.Data.MySqlClient;
using RenraVex;
using System.Data;
using System.IO;
using RalleTor;
using System.Windows.Forms;
using AxAcroPDFLib;

namespace Infinity_App_Scanner
{
    public class Scan_Document
    {
        /// <summary>
        /// Company whose start and end years make up FinicialYear. Only the two descriptive
        /// constructors set it.
        /// </summary>
        Company c = null;

        public int Owncode { get; set; }

        public int DocumentOwnCode { get; set; }

        public string Description { get; set; }

        public int CreationDate { get; set; }

        public string CreationTime { get; set; }

        public int DocNo { get; set; }

        public int DocDate { get; set; }

        public string Series { get; set; }

        public int PageNo { get; set; }

        public string FinicialYear { get; set; }

        public string FromDate { get; set; }

        public string ToDate { get; set; }

        /// <summary>
        /// Escapes values before they go inside quoted SQL text. Null becomes an empty string
        /// rather than being passed to EscapeString.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Fetches the rows for this Owncode and the current user from the image database. Zero
        /// rows does nothing, and with several rows the last one is shown. ImageDataConn is closed
        /// in finally once the query has run, so callers find it closed afterwards.
        /// </summary>
        public static void Get_BY_Blob(int Owncode, AxAcroPDF pdfViewer1)
        {
            String strTempPath = Path.Combine(Path.GetTempPath(), "AcmeTmpFiles", "Software_Use_Data");
            if (GlobalData.ImageDataConn.State != ConnectionState.Open)
            {
                GlobalData.ImageDataConn.Open();
            }

            if (Directory.Exists(strTempPath) == false)
            {
                System.IO.Directory.CreateDirectory(strTempPath);
            }
            string sSQL = "select scanimage,fileextension From ScanDocuments where owncode =" + Owncode + " and usercode= " + GlobalData.userCode;
            MySqlCommand cmd = new MySqlCommand(sSQL, GlobalData.ImageDataConn);
            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            DataSet ds = new DataSet();

             da.Fill(ds,"EmpPhoto");
            int Count = ds.Tables["EmpPhoto"].Rows.Count;
            try
            {
               
                if (Count > 0)
                {
                   
                    byte[] arrImage = new byte[0];
                    // DataOperation stores FileInfo.Extension, so the value includes the dot.
                    // After ToUpper, ".pdf" and ".Pdf" both match the ".PDF" test below; any other
                    // extension is loaded but not displayed.
                    string sFileExtension = (string)ds.Tables["EmpPhoto"].Rows[Count-1]["fileextension"];
                    arrImage = (byte[])ds.Tables["EmpPhoto"].Rows[Count - 1]["scanimage"];
                    MemoryStream mst = new MemoryStream(arrImage);
                    if (sFileExtension.ToUpper() == ".PDF")
                    {
                        pdfViewer1.Visible = true;
                        pdfViewer1.BringToFront();
                        // A single fixed temp file name is reused. Any old copy is deleted first,
                        // because FileMode.CreateNew throws IOException when the file exists.
                        string strPath = Path.Combine(strTempPath, "BlobFile.pdf");
                        if (File.Exists(strPath))
                        {
                            File.Delete(strPath);
                        }
                        FileStream fs = new FileStream(strPath, FileMode.CreateNew, FileAccess.ReadWrite);
                        BinaryWriter bw = new BinaryWriter(fs);
                        bw.Write(arrImage, 0, arrImage.Length);
                        bw.Flush();
                        fs.Close();
                        // Win32Exception and AccessViolationException from the viewer are ignored,
                        // so the viewer stays visible. Any other error reaches the outer catch and
                        // is shown as a message.
                        try
                        {
                            pdfViewer1.LoadFile(strPath);
                        }
                        catch (Win32Exception)
                        {
                        }
                        catch (AccessViolationException)
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                GlobalData.ImageDataConn.Close();
            }
            
        }

        public static DataTable GetDocumentList(int owncode)
        {
            // creationdate holds a day count that ADDDATE adds to a fixed base date. A value of 0
            // gives a null ScanDate. Rows are limited to the given document code and the current
            // company.
            string sqlstr = " select Description as Description,(CASE WHEN creationdate = 0 THEN null else cast(ADDDATE('1800/12/28', creationdate)as date)   end) as ScanDate ,creationtime as ScanTime ,pageno as TotalPage ,finacialyear as Financial ,Owncode  from ScanDocuments where documentowncode=" + owncode + " and compcode=" + GlobalData.compcode + " ";
            return ReturnDatatable (sqlstr, "Document").Tables[0];
        }

        /// <summary>
        /// Runs the text query on MySQL_Helper's connection and names the result table TableName.
        /// </summary>
        public static DataSet ReturnDatatable(String Qstr, string TableName)
        {
            return MySQL_Helper.GetDataSet(CommandType.Text, Qstr, TableName);
        }

        public Scan_Document()
        {
            
        }

        public Scan_Document(int _documentowncode)
        {
            DocumentOwnCode = _documentowncode;
        }
        
        /// <summary>
        /// The next constructor takes the same values with pageno before docdate. Both are int, so
        /// passing them in the wrong order still compiles and silently swaps the two fields. Both
        /// constructors load the current company to build FinicialYear.
        /// </summary>
        public Scan_Document(String _description, String _series, int _docno, int _docdate, int _pageno, int _owncode)
        {
            
            Description = _description;
            Series = _series;
            DocNo = _docno;
            DocDate = _docdate;
            PageNo = _pageno;
            DocumentOwnCode = _owncode;

            c = new Company(GlobalData.compcode);

            // Joins the company's start and end years with a hyphen. That text is also a folder
            // name and the prefix of the stored file name.
            FinicialYear = c.CompanyFromDate.Year.ToString() + "-" + c.CompanyToDate.Year.ToString();
        }

        public Scan_Document(int _ownc, String _description, String _series, int _docno, int _pageno,int _docdate, int _owncode)
        {
            Description = _description;
            Series = _series;
            DocNo = _docno;
            DocDate = _docdate;
            PageNo = _pageno;
            DocumentOwnCode = _owncode;
            Owncode = _ownc;
            c = new Company(GlobalData.compcode);

            FinicialYear = c.CompanyFromDate.Year.ToString() + "-" + c.CompanyToDate.Year.ToString();

        }

        /// <summary>
        /// First shows the stored file through Get_BY_Blob, which opens and then closes
        /// ImageDataConn. Then it reads Description and PageNo from the main database; if several
        /// rows match, the last one read wins.
        /// </summary>
        public Scan_Document(int _owncode, String _imagelocation, int _documentowncode,AxAcroPDF pdfviwer)
        {
        
            MySqlDataReader dr = null;

             Owncode = _owncode;
             DocumentOwnCode = _documentowncode;
            Get_BY_Blob(Owncode,pdfviwer);


            string sSQL = "select * from ScanDocuments where owncode =" + Owncode;
            try
            {
                dr = MySQL_Helper.ExecuteReader(sSQL);
                while (dr.Read())
                {
                    Description = Convert.ToString(dr["Description"]);
                    PageNo = Convert.ToInt32(dr["pageno"]);
                }
            }
            catch (Exception ec)
            {
                MessageBox.Show("Not Set DocumentOwnCode :\n" + ec.ToString());
                
            }
            finally
            {
                // If ExecuteReader throws, dr is still null here, so it is closed only when set.
                if (dr != null)
                {
                    dr.Close();
                }
            }

        }

        /// <summary>
        /// Next code is the largest OwnCode in the main table plus one, so an empty table gives 1.
        /// If the query fails, a message is shown and Owncode keeps its previous value.
        /// </summary>
        public void GetOwnCode()
        {
            try
            {
                string sSQL = "SELECT IFNULL(MAX(OwnCode),0)+1 FROM ScanDocuments";
                this.Owncode = Convert.ToInt32(MySQL_Helper.ExecuteScalar(sSQL));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
           
        }

        /// <summary>
        /// CreationDate is the integer form that DateFunction gives for today. CreationTime is the
        /// short time string in the thread's culture.
        /// </summary>
        public void checkingtime()
        {
            
            DateTime dtprd = System.DateTime.Now;
            CreationDate = Convert.ToInt32(DateFunction.GetLongDateValue(dtprd));
            CreationTime = Convert.ToString(dtprd.ToShortTimeString());
        }

        /// <summary>
        /// A code already set by the caller is kept; only 0 triggers GetOwnCode, which runs before
        /// the transactions open. The result is whatever DataOperation returns.
        /// </summary>
        public bool Insert(string FileName)
        {
            checkingtime();
            if (this.Owncode == 0)
            {
                GetOwnCode();
            }
            if (DataOperation(FormRequest.InsertRecord, FileName) == true)
            {
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// No new code is fetched. Owncode must already match an existing row, since every UPDATE
        /// filters on it.
        /// </summary>
        public bool Update(string FileName)
        {
            checkingtime();
            if (DataOperation(FormRequest.UpdateRecord, FileName) == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes by Owncode from both the main and the image database. Any failure shows the
        /// message and returns false.
        /// </summary>
        public bool Delete()
        {
           
            try
            {
                // The main-database delete runs first. If it throws, the image-database delete is
                // skipped.
                MySQL_Helper.ExecuteNonQuery("Delete from ScanDocuments where owncode ="+Owncode);
                if (GlobalData.ImageDataConn.State != ConnectionState.Open)
                {
                    GlobalData.ImageDataConn.Open();
                }
                MySQL_Helper.ExecuteNonQuery(GlobalData.ImageDataConn, CommandType.Text, "Delete from ScanDocuments where owncode =" + Owncode, new MySqlParameter[0]);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
                return false;
            }
            return true;

        }



        /// <summary>
        /// Both transactions start before the try, and every path through the method ends them. The
        /// empty-file exit rolls back, any exception rolls back, and success commits main first and
        /// then image. ImageDataConn is closed on each of these paths. A request other than insert
        /// or update writes nothing and commits two empty transactions.
        /// </summary>
        public bool DataOperation(FormRequest Request, string FileName)
        {
            if (GlobalData.ImageDataConn.State != ConnectionState.Open)
            {
                GlobalData.ImageDataConn.Open();
            }
            MySQL_Helper.StartTransaction();
            MySQL_Helper.StartTransaction(GlobalData.ImageDataConn);
            try
            {
                if (Request == FormRequest.InsertRecord || Request == FormRequest.UpdateRecord)
                {
                    string sSQL;
                    // The root folder comes from a numbered setting. Files go under Documents/,
                    // then FinicialYear, then the document date with slashes replaced.
                    string strTempPath = Settings.GetSettingsValue(700);
                    const string Folder = "/Documents/";
                    DateTime ap;
                    ap = System.Convert.ToDateTime(DateFunction.GetDateValue(DocDate));


                    // With the dd/MM/yyyy pattern set at startup, a DocDate of 5 March becomes
                    // 05/03 plus the year. The Replace then turns it into a folder name such as
                    // 05-03 plus the year.
                    string path = ap.ToShortDateString();
                    path = path.Replace("/", "-");



                    if (!System.IO.Directory.Exists(strTempPath + Folder + FinicialYear + "/" + path))
                    {
                        System.IO.Directory.CreateDirectory(strTempPath + Folder + FinicialYear + "/" + path);
                    }

                    string movepath = strTempPath + Folder + FinicialYear + "/" + path;


                    // Base name FinicialYear-Series-DocNo. Every use appends -OC- and Owncode, so
                    // Series INV, DocNo 12 and Owncode 7 end in INV-12-OC-7.
                    string filenamesatus = FinicialYear + "-" + Series + "-" + DocNo;

                    if (!System.IO.Directory.Exists(strTempPath))
                    {
                        System.IO.Directory.CreateDirectory(strTempPath);
                    }

                    if (Request == FormRequest.InsertRecord)
                    {
                        // An insert with no file stops here, before any row is written. The open
                        // transactions are rolled back and ImageDataConn is closed on this path.
                        if (FileName.Length == 0)
                        {
                            MySQL_Helper.RollbackTransaction(GlobalData.ImageDataConn);
                            MySQL_Helper.RollbackTransaction();
                            GlobalData.ImageDataConn.Close();
                            MessageBox.Show("Please select File");
                            return false;
                        }
                        else
                        {                            
                            // The main row holds metadata and the generated file name but no
                            // bytes, docdate, series or docno. compcode is written only here and
                            // in the main update.
                            sSQL = "Insert into ScanDocuments(OwnCode,Description,documentowncode,creationdate,creationtime,finacialyear,usercode,pageno,compcode,filename) values ("
                                + Owncode + ",'" + SqlText(Description) + "'," + DocumentOwnCode + "," + CreationDate + ",'" + SqlText(CreationTime) + "','" + SqlText(FinicialYear) + "'," + GlobalData.userCode + "," + PageNo + "," + GlobalData.compcode + ",'" + SqlText(filenamesatus) + "-OC-" + Owncode + "') ";
                            MySQL_Helper.ExecuteNonQuery(sSQL);                            
                        }

                    }
                    else
                    {
                        // Update rewrites the main row even when no new file is given. In that
                        // case the image row and the copied file stay as they were.
                        sSQL = "Update ScanDocuments set Description='" + SqlText(Description) + "', filename= '" + SqlText(filenamesatus) +"-OC-"+Owncode + "',documentowncode=" + DocumentOwnCode + ",creationdate=" + CreationDate
                            + ",creationtime='" + SqlText(CreationTime) + "',finacialyear ='" + SqlText(FinicialYear) + "',usercode=" + GlobalData.userCode + ",pageno=" + PageNo + ",compcode=" + GlobalData.compcode + " Where Owncode = " + Owncode;
                        MySQL_Helper.ExecuteNonQuery(sSQL);
                    }

                    if (FileName.Trim().Length > 0)
                    {
                        // The whole file is read into memory, with the array sized from the stream
                        // length, before the image row is written.
                        FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                        byte[] image = new byte[fs.Length];
                        fs.Read(image, 0, image.Length);
                        fs.Close();
                        string ext = new FileInfo(FileName).Extension;
                        MemoryStream memoryStream = new MemoryStream(image);
                        MySqlCommand mysqlcommand = null;

                        // The image row carries the bytes plus fileextension, docdate, series and
                        // docno, which the main row lacks.
                        if (Request == FormRequest.UpdateRecord)
                        {
                            sSQL = "Update ScanDocuments set description='" + SqlText(Description)
                                + "',filename = '" + SqlText(filenamesatus) +"-OC-"+Owncode+"',documentowncode =" + DocumentOwnCode + ",fileextension='" + SqlText(ext) + "', scanimage=@DocScan,scandate=" + CreationDate + ",scantime='" + SqlText(CreationTime)
                                + "',docdate=" + DocDate + ",series='" + SqlText(Series) + "',docno=" + DocNo + ",pageno=" + PageNo + ",finacialyear ='" + SqlText(FinicialYear) + "',usercode=" + GlobalData.userCode + " Where owncode = " + Owncode;
                            mysqlcommand = new MySqlCommand(sSQL);
                        }
                        else
                        {
                            sSQL = "Insert into ScanDocuments(description,OwnCode,scanimage,fileextension,documentowncode,scandate,scantime,docdate,series,docno,finacialyear,pageno,usercode,filename) values ('" + SqlText(Description) + "'," + Owncode
                            + ",@DocScan,'" + SqlText(ext) + "'," + DocumentOwnCode + "," + CreationDate + ",'" + SqlText(CreationTime) + "'," + DocDate + ",'" + SqlText(Series) + "'," + DocNo + ",'" + SqlText(FinicialYear) + "'," + PageNo + "," + GlobalData.userCode + ",'" + SqlText(filenamesatus) + "-OC-" + Owncode + "')";
                            mysqlcommand = new MySqlCommand(sSQL);
                        }

                        if (GlobalData.ImageDataConn.State != ConnectionState.Open)
                        {
                            GlobalData.ImageDataConn.Open();
                        }

                        mysqlcommand.Connection = GlobalData.ImageDataConn;                        
                        // The bytes go in as the VarBinary parameter @DocScan, sized to the file
                        // length, rather than as SQL text.
                        MySqlParameter paramImage = new MySqlParameter("@DocScan", MySqlDbType.VarBinary, image.Length, ParameterDirection.Input, false, 0, 0, null, DataRowVersion.Current, image);                        
                        mysqlcommand.Parameters.Add(paramImage);
                        mysqlcommand.ExecuteNonQuery();                        
                    }

                    // The copy is always named .pdf, whatever the source extension. An existing
                    // target is deleted first, because File.Copy without overwrite throws when the
                    // target exists.
                    if (FileName.Length > 0)
                    {
                        if (File.Exists(movepath + "/" + filenamesatus +"-OC-"+Owncode+".pdf"))
                        {
                            File.Delete(movepath + "/" + filenamesatus+"-OC-"+Owncode + ".pdf");
                        }
                        File.Copy(FileName, movepath + "/" + filenamesatus +"-OC-"+Owncode+".pdf");
                    }

                }
            }
            catch (Exception ex)
            {
                // Rollback covers only the database writes. Folders created above remain, and so
                // does a file already copied.
                MySQL_Helper.RollbackTransaction(GlobalData.ImageDataConn);
                MySQL_Helper.RollbackTransaction();
                MessageBox.Show(ex.Message);
                GlobalData.ImageDataConn.Close();
                return false;
            }
            MySQL_Helper.CommitTransaction();
            MySQL_Helper.CommitTransaction(GlobalData.ImageDataConn);
            GlobalData.ImageDataConn.Close();
            return true;
        }

        


    }
}
