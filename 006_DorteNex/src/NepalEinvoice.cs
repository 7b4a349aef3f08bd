/*
 * Uploads one sales or sales-return document from MySQL to an e-invoice HTTP API and records the
 * result. GenerateIrdBill runs these steps in order: it reads a debug flag from an ini file,
 * resets the static per-bill fields, loads endpoint and keys from APISettings, adds a tracking row
 * in EInvoiceTable, looks up today's BS date and reads the document's type code. That code picks
 * the VAT-bill or sales-return query, whose rows are folded into the static fields, copied into
 * BillViewModel or BillViewModel2 and posted as JSON. A body of "200" marks the tracking row as
 * uploaded, StoreApiHistory logs each upload outcome, and a status string is returned.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace DorteNex
{
    /// <summary>
    /// All fields and methods are static, so the models, credentials and per-bill figures are
    /// class-level state that each call to GenerateIrdBill reads and overwrites.
    /// </summary>
    public class NepalEinvoice
    {

        public class res
        {
            public string Message { get; set; }
        }

        /// <summary>
        /// Request body for a VAT bill upload. Json.NET serializes properties under their exact
        /// names, so these lowercase identifiers are the JSON field names sent to the API; renaming
        /// one changes the payload.
        /// </summary>
        public class BillViewModel
        {
            /// <summary>
            /// Filled from Key1 and Key2, which come from APIKEY1 and APIKEY2 of APISettings, not
            /// from a user login.
            /// </summary>
            public string username { get; set; }
            public string password { get; set; }
            public string seller_pan { get; set; }
            public string buyer_pan { get; set; }
            public string buyer_name { get; set; }
            public string fiscal_year { get; set; }
            public string invoice_number { get; set; }
            /// <summary>
            /// BS date as year.month.day with two-digit month and day, built from the nepalidate
            /// column.
            /// </summary>
            public string invoice_date { get; set; }
            /// <summary>
            /// Sum over all item rows of Amount less StudedAmount and MultiMetalAmount, plus
            /// VatAddOnCharges and vatamount.
            /// </summary>
            public decimal total_sales { get; set; }
            public decimal taxable_sales_vat { get; set; }
            public decimal vat { get; set; }
            /// <summary>
            /// Comes from a constant 0 in the item query and is assigned rather than summed, so
            /// only the last row's value is sent.
            /// </summary>
            public decimal excisable_amount { get; set; }
            public decimal excise { get; set; }
            public decimal taxable_sales_hst { get; set; }
            public decimal hst { get; set; }
            public decimal amount_for_esf { get; set; }
            public decimal esf { get; set; }
            public decimal export_sales { get; set; }
            public decimal tax_exempted_sales { get; set; }
            /// <summary>
            /// true when GenerateIrdBill receives IsR "1", false for any other value.
            /// </summary>
            public bool isrealtime { get; set; }
            /// <summary>
            /// Client time taken when the model is built, formatted yyyy-MM-ddTHH:mm:ss with a
            /// literal T and a 24-hour clock.
            /// </summary>
            public string datetimeclient { get; set; }
        }

        /// <summary>
        /// Request body for a sales return (credit note). It carries the same amounts as
        /// BillViewModel but replaces invoice_number and invoice_date with ref_invoice_number,
        /// credit_note_number, credit_note_date and reason_for_return.
        /// </summary>
        public class BillViewModel2
        {
            public string username { get; set; }
            public string password { get; set; }
            public string seller_pan { get; set; }
            public string buyer_pan { get; set; }
            public string buyer_name { get; set; }
            public string fiscal_year { get; set; }
            /// <summary>
            /// Upper-cased DocumentNo from the item rows, taken from the last row where it is
            /// non-empty.
            /// </summary>
            public string ref_invoice_number { get; set; }
            /// <summary>
            /// Series plus document number of the return document itself.
            /// </summary>
            public string credit_note_number { get; set; }
            public string credit_note_date { get; set; }
            /// <summary>
            /// Set to "Sales Return" for each item row read; the query's reason_for_return column
            /// is not read.
            /// </summary>
            public string reason_for_return { get; set; }
            public decimal total_sales { get; set; }
            public decimal taxable_sales_vat { get; set; }
            public decimal vat { get; set; }
            public decimal excisable_amount { get; set; }
            public decimal excise { get; set; }
            public decimal taxable_sales_hst { get; set; }
            public decimal hst { get; set; }
            public decimal amount_for_esf { get; set; }
            public decimal esf { get; set; }
            public decimal export_sales { get; set; }
            public decimal tax_exempted_sales { get; set; }
            public bool isrealtime { get; set; }
            public string datetimeclient { get; set; }
        }


        /// <summary>
        /// Last request models built; each upload replaces the matching one with a new instance
        /// before sending.
        /// </summary>
        static BillViewModel p = new BillViewModel();
        static BillViewModel2 p1 = new BillViewModel2();

        /// <summary>
        /// Working copies of one bill. clearvalue resets them at the start of each GenerateIrdBill
        /// call, and the row loop then fills them or adds into them.
        /// </summary>
        static string username = "";
        static string password = "";
        static string seller_pan = "";
        static string buyer_pan = "";
        static string buyer_name = "";
        static string fiscalyear = "";
        static string invoice_number = "";
        static string invoice_date = "";
        /// <summary>
        /// The first three totals are accumulated with += over item rows, so they depend on
        /// clearvalue zeroing them first.
        /// </summary>
        static decimal total_sales;
        static decimal taxable_sales_vat;
        static decimal vat;
        static decimal excisable_amount;
        static decimal excise;
        static decimal taxable_sales_hst;
        static decimal hst;
        static decimal amount_for_esf;
        static decimal esf;
        static decimal export_sales;
        static decimal tax_exempted_sales;
        /// <summary>
        /// Not reset by clearvalue, but assigned from IsR on every call.
        /// </summary>
        static bool isrealtime;
        static DateTime datetime = DateTime.Now;
        /* for sales return */
        static string ref_invoice_number = "";
        /// <summary>
        /// Return-only fields; they are filled for every document type but sent only in
        /// BillViewModel2.
        /// </summary>
        static string credit_note_number = "";
        static string credit_note_date = "";
        static string reason_for_return = "";

        static string sqlstr11 = "";
        static string sqlstr12 = "";
        static string returnJsonstr = "";
        /// <summary>
        /// Today's BS date as year.month.day; it also forms the date part of ACKDT.
        /// </summary>
        static string CurrentDate = "";
        static string CurrentTime = "";
        /// <summary>
        /// Scratch value used to reformat each row's invoice_date.
        /// </summary>
        static string DemoInvDate = "";
        static string DemoCurDate = "";
        /// <summary>
        /// Set to "Y" from the ini file to show diagnostic message boxes.
        /// </summary>
        static string isDebugModeEnable = "";
        /// <summary>
        /// Base address for HttpClient; BillUrl or SalesReturnUrl is resolved against it.
        /// </summary>
        static string EndPointUrl = "";
        /// <summary>
        /// Path of the request in progress, either BillUrl or SalesReturnUrl; it is cleared after a
        /// successful upload.
        /// </summary>
        static string Url2 = "";
        /// <summary>
        /// Relative request path for VAT bills, read from HeaderKey1.
        /// </summary>
        static string BillUrl = "";
        /// <summary>
        /// Key1 and Key2 are sent as username and password in the request body.
        /// </summary>
        static string Key1 = "";
        static string Key2 = "";
        /// <summary>
        /// Relative request path for sales returns, read from HeaderKey2.
        /// </summary>
        static string SalesReturnUrl = "";


        /// <summary>
        /// Returns 1 for any pair of arguments without reading them.
        /// </summary>
        static int CheckUploadStatus(string A, string b)
        {
            return 1;
        }

        /// <summary>
        /// Type code of the document read from DocumentMainTable; it chooses between the VAT-bill
        /// branch (4, 5, 18, 36, 39) and the sales-return branch (28).
        /// </summary>
        static int DocumentTypeCode = 0;
        static string JsonResponse = "";
        static string RawJson = "";
        /// <summary>
        /// Status string returned by GenerateIrdBill and written to the API history log.
        /// </summary>
        static string Finalresponse = "";

        /* Serialize a request model with its password hidden */
        static string HidePassword(object model)
        {
            // Json.NET turns the model into a JObject using its property names, so the "password"
            // key matches the property and its value is replaced. This masked text is for display
            // and history only; the POST body is serialized separately from the model and carries
            // the real password.
            JObject json = JObject.FromObject(model);
            json["password"] = "****";
            // Formatting.None gives single-line JSON for message boxes and stored history.
            return json.ToString(Formatting.None);
        }

        /* Get Irinvoice debug mode */
        static void GetDebugStatus()
        {
            try
            {
                // Loads the ini file and reads GetValue("debug", "IRDinvoice"); only the exact
                // string "Y" turns on the diagnostic message boxes used in GenerateIrdBill.
                Ini myini = new Ini("acmesettings.ini");
                myini.Load();
                isDebugModeEnable = myini.GetValue("debug", "IRDinvoice");
                if (isDebugModeEnable == "Y")
                {
                    System.Windows.MessageBox.Show("e-Invoice IRD Portal Debug : " + isDebugModeEnable);
                }
            }
            catch (Exception ex)
            {
                // A missing or unreadable settings file is reported in a message box;
                // isDebugModeEnable then keeps its earlier value and the upload goes on.
                System.Windows.MessageBox.Show("Exception GetDebugStatus: " + ex.Message);
            }
        }

        /// <summary>
        /// Resets the per-bill fields because they are static and the totals are added with +=.
        /// Example: without this, a first bill totalling 1000 followed by a second of 500 would
        /// send total_sales 1500 for the second. Endpoint URLs, keys, CurrentDate, DocumentTypeCode
        /// and Finalresponse are not reset here.
        /// </summary>
        static void clearvalue()
        {
            username = "";
            password = "";
            seller_pan ="";
            buyer_pan = "";
            buyer_name ="";
            fiscalyear = "";
            invoice_number = "";
            invoice_date = "";
            total_sales = 0;
            taxable_sales_vat = 0;
            vat = 0;
            excisable_amount = 0;
            excise = 0;
            taxable_sales_hst = 0;
            hst = 0;
            amount_for_esf = 0;
            esf = 0;
            export_sales = 0;
            tax_exempted_sales = 0;

            /* for sales return */
            ref_invoice_number = "";
            credit_note_number = "";
            credit_note_date = "";
            reason_for_return = "";
}

        
        /// <summary>
        /// Uploads the document identified by OWNCODEstr and returns a status string. Each early
        /// step catches its own exception and shows a message box, so a failed step leaves its
        /// fields at their prior values and the later steps still run. IsR "1" means realtime; any
        /// other value means offline.
        /// </summary>
        public static string GenerateIrdBill(string connectionString,string OWNCODEstr,string IsR)
        {
            GetDebugStatus();
            clearvalue();

            CheckUploadStatus(connectionString, OWNCODEstr);
            if (IsR == "1")
            {
                isrealtime = true; //ird sync (online)
            }
            else
            {
                isrealtime = false; // ird sync off (offline)
            }
            // Parsed outside any try block, so a non-numeric OWNCODEstr throws FormatException to
            // the caller before anything is read or sent. The parsed number is what gets
            // concatenated into the SQL text below.
            long OWNCODE = long.Parse(OWNCODEstr);
            /*Get Endpoint URL*/
            try {
                // Reads the endpoint, the two request paths, the API credentials and the fiscal
                // year. If several rows match, the loop keeps the last; if none match, these
                // fields keep the values from an earlier call.
                string sqlstr = "SELECT ENDPOINT,HeaderKey1,HeaderKey2,APIKEY1,APIKEY2,APIKEY3 FROM APISettings WHERE OwnCode=61;";
                MySqlConnection conn = new MySqlConnection(connectionString);
                conn.Open();
                MySqlDataReader rlist = new MySqlCommand(sqlstr, conn).ExecuteReader();
                while (rlist.Read())
                {
                    EndPointUrl = rlist.GetString("ENDPOINT"); ;
                    BillUrl = rlist.GetString("HeaderKey1"); ;
                    SalesReturnUrl = rlist.GetString("HeaderKey2"); ;
                    Key1 = rlist.GetString("APIKEY1"); ;
                    Key2 = rlist.GetString("APIKEY2"); ;
                    fiscalyear = rlist.GetString("APIKEY3"); ;
                }
                conn.Close();
            }
            catch (Exception ex) {
                System.Windows.MessageBox.Show("Exception For Credentials:"+ex);
            }
            /*Insert IRD Bill*/
            try {
                // Creates the tracking row with INVOICEACTION 0, which a successful upload later
                // updates to 1. INSERT IGNORE turns a duplicate-key conflict into a no-op, so
                // calling again for a document that already has a row does not raise here.
                string sqlstr = "INSERT IGNORE INTO EInvoiceTable (COMPCODE,DOCUMENTOWNCODE,INVOICEACTION) VALUES (1," + OWNCODE + ",0);";
                MySqlConnection conn = new MySqlConnection(connectionString);
                MySqlCommand cmd = new MySqlCommand(sqlstr, conn);
                conn.Open();
                cmd.ExecuteReader();
                conn.Close();
            }
            catch (Exception ex) {
                System.Windows.MessageBox.Show("Exception data insertion:"+ex);
            }
            
            /* Get Current Nepali Date */
            try {
                // Matches today's date, formatted dd/MM/yyyy, against the AD column. In .NET
                // custom formats the / stands for the current culture's date separator, so the
                // text contains slashes only when the culture uses them.
                string sqlstr = "select BS from BS_AD_DATES where AD='" + DateTime.Now.ToString("dd/MM/yyyy") + "';";
                MySqlConnection conn = new MySqlConnection(connectionString);
                MySqlCommand cmd = new MySqlCommand(sqlstr, conn);
                conn.Open();
                MySqlDataReader mdr = cmd.ExecuteReader();
                // If several rows match, the last one wins; with no row, CurrentDate keeps its
                // previous value.
                while (mdr.Read())
                {
                    CurrentDate = mdr.GetString("BS");
                }
                conn.Close();

                // Expects the BS value as year-month-day separated by hyphens; fewer than three
                // parts throws IndexOutOfRangeException, which the catch below reports.
                string[] curParts = CurrentDate.Split('-');
                string year = curParts[0].ToString();
                string month = curParts[1].ToString();
                string day = curParts[2].ToString();
                 
                int DLength = day.Length;
                int MLength = month.Length;
                // Pads single-digit parts so the result has a fixed width. Example: month "7" and
                // day "3" become "07" and "03", and the year part is left as it is.
                if (DLength < 2)
                {
                    day = day.PadLeft(2, '0');
                }
                if (MLength < 2)
                {
                    month = month.PadLeft(2, '0');
                }

                          // Dots replace hyphens because the API's date format takes dots.
                          CurrentDate = year + "." + month + "." + day;
            }
             catch (Exception ex) {
                System.Windows.MessageBox.Show("Exception table Get Nepali Date:" + ex);
            }

            /* Get Document Type Code */
            try
            {
                // If more than one row is returned, the last one wins; with no row, the code from
                // a previous call stays in DocumentTypeCode.
                string sqlstr11 = " SELECT DocumentTypeCode FROM DocumentMainTable WHERE compcode=1 AND Owncode=" + OWNCODE + "; ";

                MySqlConnection conn = new MySqlConnection(connectionString);
                conn.Open();
                MySqlDataReader mdr = new MySqlCommand(sqlstr11, conn).ExecuteReader();
                while (mdr.Read())
                {
                    DocumentTypeCode = mdr.GetInt32("DocumentTypeCode");
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("getOurInfo : Database connection error :" + ex);
            }
           
            /* Get Item Details For Invoice Json  */
            try {
                /* For vat Bill */
                if (DocumentTypeCode == 4 || DocumentTypeCode == 5 || DocumentTypeCode == 18 || DocumentTypeCode == 39 || DocumentTypeCode == 36)
                {
                    /* amount = amount + vatamount */

                    sqlstr12 = @"SELECT  c2.fieldvalue AS SellerPan,CASE WHEN c3.fieldvalue IS NULL THEN '' ELSE c3.fieldvalue END AS BuyerPan,c1.FieldValue AS BuyerName,
                                 0 AS fiscal_year,b.DocumentNo AS ref_invoice_number,CONCAT(TRIM(a.series),TRIM(a.docno)) AS invoice_number,
                                 nepalidate AS invoice_date,(b.Amount-(b.StudedAmount+b.MultiMetalAmount) + b.VatAddOnCharges+b.vatamount) AS total_sales ,(b.Amount-(b.StudedAmount+b.MultiMetalAmount) + b.VatAddOnCharges) AS taxable_sales_vat,
                                 b.vatamount AS vat ,0 AS excisable_amount ,0 AS excise, 0 AS taxable_sales_hst,
                                 0 AS  hst , 0 AS amount_for_esf,0 AS esf,0 AS export_sales,0 AS tax_exempted_sales
                                 FROM DocumentMainTable a 
                                 JOIN InventoryTable b ON a.compcode = b.compcode AND a.owncode = b.documentowncode AND b.inventorySubType = 1 
                                 Left JOIN PrimeMasterDetails c1 ON a.compcode = c1.compcode AND a.PersonCode = c1.mastercode AND c1.mastertype = 7 AND c1.fieldno = 10 
                                 Left JOIN PrimeMasterDetails c2 ON a.compcode = c2.compcode AND c2.mastertype = 3 AND c2.fieldno = 60 
                                 Left JOIN PrimeMasterDetails c3 ON a.compcode = c3.compcode AND a.PersonCode = c3.mastercode AND c3.mastertype = 7 AND c3.fieldno = 200 
                                 Left JOIN PrimeMasterDetails c4 ON a.compcode = c4.compcode AND c4.mastertype = 3 AND c4.fieldno = 40 
                                 Left JOIN PrimeMasterDetails c5 ON a.compcode = c5.compcode AND c5.mastertype = 3 AND c5.fieldno = 50
                                 WHERE a.compcode = 1 AND a.owncode = " + OWNCODE + " ;";
                }

                /* For sales return Bill */
                if (DocumentTypeCode == 28)
                {
                    // Each item row of inventorySubType 1 gives one result row. total_sales is
                    // Amount minus StudedAmount and MultiMetalAmount, plus VatAddOnCharges and
                    // vatamount; taxable_sales_vat is the same without vatamount. Example: Amount
                    // 1000, StudedAmount 100, MultiMetalAmount 0, VatAddOnCharges 0 and vatamount
                    // 117 give taxable 900 and total 1017. BuyerPan is mapped from NULL to '' so
                    // the reader can test it as a string.
                    sqlstr12 = @"SELECT  c2.fieldvalue AS SellerPan,CASE WHEN c3.fieldvalue IS NULL THEN '' ELSE c3.fieldvalue END AS BuyerPan,c1.FieldValue AS BuyerName,
                                 0 AS fiscal_year,upper(b.DocumentNo) AS ref_invoice_number,
                                 CONCAT(TRIM(a.series),TRIM(a.docno)) invoice_number,
                                 nepalidate AS invoice_date,' ' AS reason_for_return ,(b.Amount-(b.StudedAmount+b.MultiMetalAmount) + b.VatAddOnCharges+b.vatamount) AS total_sales ,(b.Amount-(b.StudedAmount+b.MultiMetalAmount) + b.VatAddOnCharges) AS taxable_sales_vat,
                                 b.vatamount AS vat ,0 AS excisable_amount,0 AS excise, 0 AS taxable_sales_hst,
                                 0 AS hst, 0 AS amount_for_esf,0 AS esf,0 AS export_sales,0 AS tax_exempted_sales
                                 FROM DocumentMainTable a
                                 JOIN InventoryTable b ON a.compcode = b.compcode AND a.owncode = b.documentowncode AND b.inventorySubType = 1 
                                 LEFT JOIN PrimeMasterDetails c1 ON a.compcode = c1.compcode AND a.PersonCode = c1.mastercode AND c1.mastertype = 7 AND c1.fieldno = 10
                                 LEFT JOIN PrimeMasterDetails c2 ON a.compcode = c2.compcode AND c2.mastertype = 3 AND c2.fieldno = 60
                                 LEFT JOIN PrimeMasterDetails c3 ON a.compcode = c3.compcode AND a.PersonCode = c3.mastercode AND c3.mastertype = 7 AND c3.fieldno = 200
                                 LEFT JOIN PrimeMasterDetails c4 ON a.compcode = c4.compcode AND c4.mastertype = 3 AND c4.fieldno = 40
                                 LEFT JOIN PrimeMasterDetails c5 ON a.compcode = c5.compcode AND c5.mastertype = 3 AND c5.fieldno = 50
                                 WHERE a.compcode = 1 AND a.owncode = "+OWNCODE+";";
                }

                /* Function For Debug Mode */
                if (isDebugModeEnable == "Y")
                {
                    // In debug mode, shows the chosen query text before it runs.
                    System.Windows.MessageBox.Show("Item details - doctypecode(" + DocumentTypeCode + ") - " + sqlstr12);
                }

                // Runs the item query; each row read is one item line of the document.
                MySqlConnection conn = new MySqlConnection(connectionString);
                MySqlCommand cmd = new MySqlCommand(sqlstr12, conn);
                conn.Open();
                MySqlDataReader rlist = cmd.ExecuteReader();
                while (rlist.Read())
                {

                    // nepalidate is read as text and reformatted the same way as CurrentDate:
                    // split on hyphens, zero-padded, joined with dots.
                    DemoInvDate = rlist.GetString("invoice_date");

                    if (isDebugModeEnable == "Y")
                    {
                        System.Windows.MessageBox.Show("Invoice Date:" + rlist.GetString("invoice_date"));
                    }

                    // A value with fewer than three hyphen-separated parts throws here, which
                    // jumps to the outer catch and ends the upload with an "Error :" status.
                    string[] curParts = DemoInvDate.Split('-');
                    string year = curParts[0].ToString();
                    string month = curParts[1].ToString();
                    string day = curParts[2].ToString();

                    int DLength = day.Length;
                    int MLength = month.Length;
                    if (DLength < 2)
                    {
                        day = day.PadLeft(2, '0');
                    }
                    if (MLength < 2)
                    {
                        month = month.PadLeft(2, '0');
                    }

                    DemoInvDate = year + "." + month + "." + day;

                    // Text fields are overwritten on each row, so after the loop they hold the
                    // last row's values.
                    seller_pan = rlist.GetString("SellerPan");
                    // An empty BuyerPan becomes null, which Json.NET writes as a JSON null by
                    // default, instead of sending an empty string.
                    if (rlist.GetString("BuyerPan").Equals(""))
                    {
                        buyer_pan = null;
                    }
                    else
                    {
                        buyer_pan = rlist.GetString("BuyerPan");
                    }
                    buyer_name = rlist.GetString("BuyerName");
                    invoice_number = rlist.GetString("invoice_number");
                    invoice_date = DemoInvDate;

                    // Only non-empty references overwrite ref_invoice_number, so a blank
                    // DocumentNo on a later row keeps an earlier row's value.
                    if (!string.IsNullOrEmpty(rlist.GetString("ref_invoice_number")))
                    {
                        ref_invoice_number = rlist.GetString("ref_invoice_number"); ;
                    }

                    // The document's own number and date serve as the credit note number and date;
                    // they are set for every type but sent only in the sales-return model.
                    credit_note_number = rlist.GetString("invoice_number");
                    credit_note_date = DemoInvDate;
                    reason_for_return = "Sales Return";

                    // Amounts are summed over item rows so the request carries document totals.
                    // Example: rows with total_sales 1017 and 508.5 send 1525.5.
                    total_sales += rlist.GetDecimal("total_sales");
                    taxable_sales_vat += rlist.GetDecimal("taxable_sales_vat");
                    vat += rlist.GetDecimal("vat");
                    // These come from constant 0 in the query and are assigned, not summed, so
                    // only the last row's value is kept.
                    excisable_amount = rlist.GetDecimal("excisable_amount");
                    excise = rlist.GetDecimal("excise");
                    taxable_sales_hst = rlist.GetDecimal("taxable_sales_hst");
                    hst = rlist.GetDecimal("hst");
                    amount_for_esf = rlist.GetDecimal("amount_for_esf");
                    esf = rlist.GetDecimal("esf");
                    export_sales = rlist.GetDecimal("export_sales");
                    tax_exempted_sales = rlist.GetDecimal("tax_exempted_sales");
                }
                // Reader and connection are closed before the HTTP call, so the connection is not
                // held open during the upload.
                rlist.Close();
                conn.Close();

                /* For vat Bill */
                if (DocumentTypeCode == 4 || DocumentTypeCode == 5 || DocumentTypeCode == 18 || DocumentTypeCode == 39 || DocumentTypeCode == 36)
                {
                    // Built only after the loop so the summed totals are final. The password here
                    // is the real Key2, sent in the POST body.
                    p = new BillViewModel()
                    {
                        username = Key1,
                        password = Key2,
                        seller_pan = seller_pan,
                        buyer_pan = buyer_pan,
                        buyer_name = buyer_name,
                        fiscal_year = fiscalyear, // fiscal year
                        invoice_number = invoice_number, // invoice series
                        invoice_date = invoice_date.Replace('-', '.'), // Use Nepali Date Format and only accept dot (.) instead of slash (/) or hyphen (-).
                        total_sales = total_sales, /* Amount = (Amount - (StudedAmount+MultiMetalAmount))+VatAmount+VatAddOnCharges */
                        taxable_sales_vat = taxable_sales_vat,
                        vat = vat,
                        excisable_amount = excisable_amount,
                        excise = excise,
                        taxable_sales_hst = taxable_sales_hst,
                        hst = hst,
                        amount_for_esf = amount_for_esf,
                        esf = esf,
                        export_sales = export_sales,
                        tax_exempted_sales = tax_exempted_sales,
                        isrealtime = isrealtime, //true = realtime (online), false = offline (when internet isn't available)
                        datetimeclient = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss"),
                    };

                    // Masked copy for the debug message box; the request itself uses the unmasked
                    // model.
                    string returnJsonstr = HidePassword(p);
                    if (isDebugModeEnable == "Y")
                    {
                        System.Windows.MessageBox.Show("json :"+returnJsonstr);
                    }
                    
                    // Url2 holds the path for this request; it is relative and is resolved against
                    // EndPointUrl.
                    Url2 = BillUrl;
                    // A new HttpClient for each upload, disposed when the using block ends.
                    using (HttpClient httpClient = new HttpClient())
                    {
                        httpClient.DefaultRequestHeaders.Accept.Clear();
                        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                        // The relative path in Url2 is combined with this base by Uri rules: a
                        // relative path replaces the base's last segment unless the base ends with
                        // a slash.
                        httpClient.BaseAddress = new Uri(EndPointUrl);
                        //HTTP POST
                        var dataRequest = new HttpRequestMessage(HttpMethod.Post, Url2)
                        {
                            Content = new StringContent(JsonConvert.SerializeObject(p), Encoding.UTF8, "application/json")//CONTENT-TYPE header
                        };

                        // .Result blocks the calling thread until the response arrives; a network
                        // failure surfaces as an AggregateException, which the outer catch
                        // handles.
                        var response = httpClient.SendAsync(dataRequest).Result;
                        // Checks only the HTTP status; the API's own outcome code is in the body
                        // text checked next.
                        if (response.IsSuccessStatusCode)
                        {
                            var responseString = response.Content.ReadAsStringAsync();

                            // Compared as an exact string, so success needs the body to be the
                            // bare characters 200.
                            if (responseString.Result == "200")
                            {
                                Finalresponse = "Success";
                                // Marks the tracking row created earlier as uploaded:
                                // INVOICEACTION 1 and STATUS Success, with '-' placeholders in the
                                // other columns.
                                string IrdUpdateStr = " UPDATE EInvoiceTable SET INVOICEACTION = 1,ACKNO = '-',ACKDT = @ackdt,IRN = '-',SIGNEDINVOICE = '-',SIGNEDQRCODE = '-',STATUS = 'Success',ERRORCODE = '-',ERRORMESSAGE = '-',INFODTLS = '-',RESPONCESTRING = '-',USEDAPPKEY = @usedappkey,USEDPASSWORD = '-',USEDPUBLICKEY = '-',USEDSEK = '-',USEDDECRYPTEDSEK = '',USEDREQUESTSTRING = @requeststring WHERE compcode = 1 AND DocumentOwnCode  = " + OWNCODE + ";";

                                MySqlConnection IrdUpdateConn = new MySqlConnection(connectionString);
                                MySqlCommand IrdUpdateCmd = new MySqlCommand(IrdUpdateStr, IrdUpdateConn);
                                // ACKDT joins the BS date with a 12-hour local time, so the time
                                // part looks like "3:07:09 PM".
                                IrdUpdateCmd.Parameters.AddWithValue("@ackdt", CurrentDate + " " + DateTime.Now.ToString("h:mm:ss tt"));
                                // On the VAT path USEDAPPKEY records IsR, the realtime flag passed
                                // in; the sales-return update writes '-' there instead.
                                IrdUpdateCmd.Parameters.AddWithValue("@usedappkey", IsR);
                                IrdUpdateCmd.Parameters.AddWithValue("@requeststring", RawJson);
                                IrdUpdateConn.Open();
                                IrdUpdateCmd.ExecuteReader();
                                IrdUpdateConn.Close();
                                // Url2 is cleared only on success.
                                Url2 = "";
                                StoreApiHistory store = new StoreApiHistory();
                                // History gets the masked request, "=" as the second marker and
                                // the status; the failure calls below pass "-" in that place.
                                store.storeApiRequest(OWNCODEstr, connectionString, HidePassword(p), "=", Finalresponse, "IRD Uploaded", "Sales");
                            }
                            else
                            {
                                // Maps the API's numeric body codes to readable failure text; any
                                // other body is reported as "model invalid:" followed by the body.
                                if (responseString.Result == "102")
                                {
                                    Finalresponse = "[ Fail ]" + responseString.Result + " : exception while saving bill details, Please check model fields and values";
                                }
                                else if (responseString.Result == "101")
                                {
                                    Finalresponse = "[ Fail ]" + responseString.Result + " : bill does not exists";
                                }
                                else if (responseString.Result == "100")
                                {
                                    Finalresponse = "[ Fail ]" + responseString.Result + " : API credentials do not match";
                                }
                                else if (responseString.Result == "103")
                                {
                                    Finalresponse = "[ Fail ]" + responseString.Result + " : Unknown exceptions, Please check API URL and model fields and values";
                                }
                                else if (responseString.Result == "105")
                                {
                                    Finalresponse = "[ Fail ]" + responseString.Result + " : Bill does not exists (for Sales Return)";
                                }
                                else
                                {
                                    Finalresponse = "model invalid:"+responseString.Result;
                                }

                                StoreApiHistory store = new StoreApiHistory();
                                // Failure history stores the masked request along with the
                                // composed message.
                                store.storeApiRequest(OWNCODEstr, connectionString, HidePassword(p), "-", "Fail", Finalresponse, "Sales");
                            }
                        }
                        else
                        {
                            // A non-success HTTP status skips body parsing; the history row then
                            // stores RawJson instead of the masked request.
                            Finalresponse = "Faild Json model invalid.......";
                            StoreApiHistory store = new StoreApiHistory();
                            store.storeApiRequest(OWNCODEstr, connectionString, RawJson, "-", "Fail", Finalresponse,"Sales");
                        }
                    }
                }

                /* for sales return */
                if (DocumentTypeCode == 28)
                {
                    // Sales-return request built from the same accumulated fields;
                    // credit_note_date is the dotted document date.
                    p1 = new BillViewModel2()
                    {
                        username = Key1,
                        password = Key2,
                        seller_pan = seller_pan,
                        buyer_pan = buyer_pan,
                        buyer_name = buyer_name,
                        fiscal_year = fiscalyear,
                        ref_invoice_number = ref_invoice_number,
                        credit_note_number = credit_note_number,
                        credit_note_date = credit_note_date.Replace('-', '.'), // Use dot (.) instead of slash (/) or hyphen (-)
                        reason_for_return = reason_for_return,
                        total_sales = total_sales, /* Amount = (Amount - (StudedAmount+MultiMetalAmount))+VatAmount+VatAddOnCharges */
                        taxable_sales_vat = taxable_sales_vat,
                        vat = vat,
                        excisable_amount = excisable_amount,
                        excise = excise,
                        taxable_sales_hst = taxable_sales_hst,
                        hst = hst,
                        amount_for_esf = amount_for_esf,
                        esf = esf,
                        export_sales = export_sales,
                        tax_exempted_sales = tax_exempted_sales,
                        isrealtime = isrealtime, //true = realtime (online), false = offline (when internet isn't available)
                        datetimeclient = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss"),
                    };
                    // Path for returns, read from HeaderKey2 of APISettings.
                    Url2 = SalesReturnUrl;
                    string returnJsonstr = HidePassword(p1);
                    if (isDebugModeEnable == "Y")
                    {
                        System.Windows.MessageBox.Show("json :" + returnJsonstr);
                        // Debug mode also shows the request path here, which the VAT branch does
                        // not.
                        System.Windows.MessageBox.Show("uri :"+Url2);
                    }
                    // Same client setup and body-code handling as the VAT branch; only the path,
                    // model, update columns and history labels differ.
                    using (HttpClient httpClient = new HttpClient())
                    {
                        httpClient.DefaultRequestHeaders.Accept.Clear();
                        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                        httpClient.BaseAddress = new Uri(EndPointUrl);
                        //HTTP POST
                        var dataRequest = new HttpRequestMessage(HttpMethod.Post, Url2)
                        {
                            Content = new StringContent(JsonConvert.SerializeObject(p1), Encoding.UTF8, "application/json")//CONTENT-TYPE header
                        };

                        // .Result blocks the calling thread here as well.
                        var response = httpClient.SendAsync(dataRequest).Result;
                        if (response.IsSuccessStatusCode)
                        {
                            var responseString = response.Content.ReadAsStringAsync();

                            if (responseString.Result == "200")
                            {
                                Finalresponse = "Success";
                                // Same tracking-row update as the VAT branch, except that
                                // USEDAPPKEY is written as '-' rather than IsR.
                                string IrdUpdateStr = " UPDATE EInvoiceTable SET INVOICEACTION = 1,ACKNO = '-',ACKDT = @ackdt,IRN = '-',SIGNEDINVOICE = '-',SIGNEDQRCODE = '-',STATUS = 'Success',ERRORCODE = '-',ERRORMESSAGE = '-',INFODTLS = '-',RESPONCESTRING = '-',USEDAPPKEY = '-',USEDPASSWORD = '-',USEDPUBLICKEY = '-',USEDSEK = '-',USEDDECRYPTEDSEK = '',USEDREQUESTSTRING = @requeststring WHERE compcode = 1 AND DocumentOwnCode  = " + OWNCODE + ";";

                                MySqlConnection IrdUpdateConn = new MySqlConnection(connectionString);
                                MySqlCommand IrdUpdateCmd = new MySqlCommand(IrdUpdateStr, IrdUpdateConn);
                                IrdUpdateCmd.Parameters.AddWithValue("@ackdt", CurrentDate + " " + DateTime.Now.ToString("h:mm:ss tt"));
                                IrdUpdateCmd.Parameters.AddWithValue("@requeststring", RawJson);
                                IrdUpdateConn.Open();
                                IrdUpdateCmd.ExecuteReader();
                                IrdUpdateConn.Close();
                                Url2 = "";
                                StoreApiHistory store = new StoreApiHistory();
                                // History is labelled "Sales Return" for this branch.
                                store.storeApiRequest(OWNCODEstr, connectionString, HidePassword(p1), "=", Finalresponse, "IRD Sales Return Uploaded", "Sales Return");
                            }
                            else
                            {
                                if (responseString.Result == "102")
                                {
                                    Finalresponse = "[ Fail ]" + responseString.Result + " : exception while saving bill details, Please check model fields and values";
                                }
                                else if (responseString.Result == "101")
                                {
                                    // The text for code 101 here also mentions an already uploaded
                                    // bill, unlike the VAT branch.
                                    Finalresponse = "[ Fail ]" + responseString.Result + " : bill does not exists Or Bill Already Uploaded";
                                }
                                else if (responseString.Result == "100")
                                {
                                    Finalresponse = "[ Fail ]" + responseString.Result + " : API credentials do not match";
                                }
                                else if (responseString.Result == "103")
                                {
                                    Finalresponse = "[ Fail ]" + responseString.Result + " : Unknown exceptions, Please check API URL and model fields and values";
                                }
                                else if (responseString.Result == "105")
                                {
                                    Finalresponse = "[ Fail ]" + responseString.Result + " : Bill does not exists (for Sales Return)";
                                }
                                else
                                {
                                    Finalresponse = "model invalid:" + responseString.Result;
                                }

                                StoreApiHistory store = new StoreApiHistory();
                                store.storeApiRequest(OWNCODEstr, connectionString, HidePassword(p1), "-", "Fail", Finalresponse, "Sales Return");
                            }
                        }
                        else
                        {
                            Finalresponse = "Faild Json model invalid.......";
                            StoreApiHistory store = new StoreApiHistory();
                            store.storeApiRequest(OWNCODEstr, connectionString, RawJson, "-", "Fail", Finalresponse, "Sales Return");
                        }
                    }
                }
            }
             catch (Exception ex)
            {
                // Any exception from the item query onward, including HTTP and JSON failures,
                // lands here; the full exception text becomes the returned status and is logged
                // under "Upload IRD Bill".
                Finalresponse = "Error : " + ex;
                StoreApiHistory store = new StoreApiHistory();
                store.storeApiRequest(OWNCODEstr, connectionString, RawJson, "-", "Fail", Finalresponse, "Upload IRD Bill");
            }

            // Returns the status set by whichever branch ran: "Success", a failure message, or
            // "Error : " with the exception.
            return Finalresponse;
        }

    }
}
