/*
 * Turns semicolon-separated label records into ZPL print jobs for an RFID label printer, so that
 * each label carries an encoded tag ID in its chip along with printed text and a barcode or QR
 * code. Each of the five public print methods parses the records and passes the prefix plus serial
 * to EncodeTheTag. It then appends one ^XA…^XZ label per record, shows a PrintDialog and sends the
 * whole job as one raw string. EncodeTheTag ends the serial with '?' and pads it to 16 characters
 * with a counter-chosen filler and random digits. It then maps each character to two octal digits,
 * expands each digit to 3 bits and regroups the 96 bits into 24 hex digits; PerformDecodeOperation
 * runs this chain backwards. The tag prefix, the filler tables AddSPC builds on first use, the
 * counter gi_DataPrinted and ErrorMessage are instance state shared across calls, so results
 * depend on earlier calls on the same control.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.IO.Ports;
using GarvaBex;
using System.Data;
using RawPrinterHelper = Fensanix.clsRawPrinterHelper;

namespace GarvaBex
{
    public partial class TagitDevices : UserControl
    {
        /// <summary>
        /// Column name for gdt_RandomNumber and gdt_TotalRandomNumber. AddSPC reads values back
        /// through index 0, so this single column is the only one that carries data.
        /// </summary>
        private const string gs_RandomNo = "RandomNo";
        /// <summary>
        /// Prepended to every serial before encoding, and it counts toward the 16-character tag
        /// budget. It starts as "AP". PrintTagsDiamond, PrintTagsGold and PrintTagsSilver overwrite
        /// it with "RD", and nothing in this class sets it back, so later PrintTagsT2 or
        /// PrintTagsT18 calls on the same control also encode with "RD".
        /// </summary>
        private string gs_TagPrefix = "AP"; 
        /// <summary>
        /// Column name that the constructor gives to gdt_HexData and LiveTagIds.
        /// </summary>
        private string gs_TID = "TID";
        /// <summary>
        /// Holds the 62 single characters built by AddSPC: ten digits, 26 letters and 26 symbols.
        /// EncodeTheTag treats an empty row count as the sign that the filler tables are not built
        /// yet, so they are filled once per control, on the first encode.
        /// </summary>
        private DataTable gdt_RandomNumber=new DataTable();
        /// <summary>
        /// AddSPC fills this with the 62 single characters at rows 0–61, then every ordered pair of
        /// them (62 × 62 = 3844 two-character rows) at rows 62–3905. EncodeTheTag reads row
        /// gi_DataPrinted from here as the filler that follows the '?' marker.
        /// </summary>
        private DataTable gdt_TotalRandomNumber = new DataTable();
        /// <summary>
        /// Public table with a single TID column; the constructor only creates the column.
        /// </summary>
        public DataTable LiveTagIds = new DataTable();
        /// <summary>
        /// Same single-column shape as LiveTagIds, created in the constructor.
        /// </summary>
        private DataTable gdt_HexData = new DataTable();
        private bool gb_EncodeStatus = false;
        private bool gb_TcbLoginStatus = false;
        private bool gb_TcbScanStatus = false;
        /// <summary>
        /// Row index into gdt_TotalRandomNumber for the next filler. EncodeTheTag advances it by
        /// one for each input of 14 characters or fewer (prefix included). Once it has reached 3844
        /// it drops back to 62, so after the first pass only two-character entries are drawn. It is
        /// per control instance and starts again at 0 for a new control.
        /// </summary>
        private int gi_DataPrinted = 0;
        /// <summary>
        /// Cutoff compared with DateTime.Now at the start of every print method. Once local time is
        /// past it, each of them returns false before printing anything and without touching
        /// ErrorMessage.
        /// </summary>
        private DateTime gdt_ExpireDate = new DateTime(2024, 04, 28);

        /// <summary>
        /// Failure text from the last print call. Each print method clears it only after its cutoff
        /// (and client) checks pass. It is then set on printing, encoding, dialog or exception
        /// failures, and left empty when the call returns false for an over-long serial.
        /// </summary>
        public string ErrorMessage = "";
        /// <summary>
        /// Public field that this class only clears, here in the constructor.
        /// </summary>
        public string ScannedData = "";

        /// <summary>
        /// Gives each table its single column before anything can add rows. AddSPC and EncodeTheTag
        /// address column 0, which exists only after these calls.
        /// </summary>
        public TagitDevices()
        {
            // Runs the designer setup, which sets font scaling, the control's name and size, and
            // hooks GarrivelUC1_Load to the Load event.
            InitializeComponent();
            ScannedData = "";
            gdt_HexData.Columns.Add(gs_TID);
            LiveTagIds.Columns.Add(gs_TID);
            gdt_RandomNumber.Columns.Add(gs_RandomNo);
            gdt_TotalRandomNumber.Columns.Add(gs_RandomNo);
        }
        /// <summary>
        /// Attached to Load by InitializeComponent. With an empty body, loading the control sets
        /// nothing up, and the filler tables stay empty until the first encode.
        /// </summary>
        private void GarrivelUC1_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Prints one label per record in a rotated layout. A record has six comma-separated fields
        /// (serial, MRP, code, item name, GRID, expiry) and ends with ';', for example "12345,MRP
        /// 99,C1,RING,G7,E1;". The result is true only when the user confirms the dialog and the
        /// raw send succeeds; every other path returns false.
        /// </summary>
        public bool PrintTagsT2(string ls_StringToPrint)
        {

            try
            {
                // Checked before anything else. Past the cutoff the method returns false without
                // clearing ErrorMessage, so the message from an earlier call is still there.
                if (DateTime.Now > this.gdt_ExpireDate)
                {
                    return false;
                }
                // Cleared only once the call may proceed. From here on, a false result with an
                // empty message means a serial was longer than 13 characters.
                this.ErrorMessage = "";
                // Shows the wait cursor while labels are built and sent; this method does not set
                // it back.
                Cursor.Current = Cursors.WaitCursor;
                // Collects every label of the batch. The job is sent in one piece after the loop,
                // so a failure on any record means no label from this call is printed.
                string s_AllRids = "";
                string s_Serial = "";
                string s_MRP = "";
                string s_Code = "";
                string _ItemName = "";
                string _GRID = "";
                string _ExpiryDate = "";
                string s_DatatoPrint = "";
                // Records are separated by ';'. For example "a;b;" splits into "a", "b" and an
                // empty trailing segment.
                string[] _StringToPrint = ls_StringToPrint.Split(';');
                // The bound Length - 1 skips the last segment, which is the empty piece after the
                // final ';'. Every record therefore needs its own terminating ';', and a record
                // not followed by one is not printed. Input with no ';' at all builds nothing and
                // still goes on to the dialog with an empty job.
                for (int i = 0; i < _StringToPrint.Length - 1; i++)
                {
                    string item = _StringToPrint[i];
                    // Fields are positional, so a comma inside any value shifts every later field.
                    // A record with fewer than six fields throws IndexOutOfRangeException, which
                    // the catch reports through ErrorMessage; fields after the sixth are ignored.
                    string[] split = item.Split(',');
                    s_Serial = split[0].ToString();
                    s_MRP = split[1].ToString();
                    s_Code = split[2].ToString();
                    _ItemName = split[3].ToString();
                    _GRID = split[4].ToString();
                    _ExpiryDate = split[5].ToString();
                    // With the two-character prefix, this keeps prefix plus serial at 15
                    // characters at most, so the '?' that EncodeTheTag adds brings the total to 16
                    // at most. For example, a 13-character serial becomes "AP" + 13 + "?" = 16
                    // characters with no padding. Returning here also discards the labels built
                    // for earlier records.
                    if (s_Serial.Length > 13)
                    {
                        return false;
                    }
                    // Yields the 24 hex digits for the RFID write. Each call also moves
                    // gi_DataPrinted on (for inputs of 14 characters or fewer) and draws random
                    // digits, so the same serial printed twice gets different tag data.
                    s_DatatoPrint = EncodeTheTag(this.gs_TagPrefix + s_Serial);
                    // EncodeTheTag yields null for empty input or when a conversion step fails. An
                    // example is a lowercase letter in the serial: it passes through every table
                    // unchanged, so a 16-character tag gives 90 bits plus 1 raw character = 91
                    // characters, and regrouping by 4 fails on the last 3.
                    if (s_DatatoPrint == null)
                    {
                        this.ErrorMessage = "Error While Encoding";
                        return false;
                    }
                    // Each record becomes a complete ZPL label from ^XA to ^XZ, and all the labels
                    // are concatenated into one job.
                    s_AllRids += "^XA";
                    // ^RS sets up RFID encoding, and ^RFW,H writes the following ^FD data to the
                    // tag as hexadecimal. This sends the 24 hex digits from EncodeTheTag to the
                    // chip rather than onto the paper.
                    s_AllRids += "^RS8";
                    s_AllRids += "^RFW,H";
                    s_AllRids += "^FD" + s_DatatoPrint;
                    s_AllRids += "^FS";
                    //For Barcode
                    s_AllRids += "^FO170,415";
                    // Font D in rotated (R) orientation. In this rotated layout every field shares
                    // y 415, and the lines are stacked by their x origin.
                    s_AllRids += "^ADR,5,5";
                    // Text fields get a space after ^FD, while the barcode field below receives
                    // the bare serial, so the barcode encodes exactly the serial without that
                    // space.
                    s_AllRids += "^FD " + s_Serial;
                    s_AllRids += "^FS";
                    s_AllRids += "^FO142,415";
                    // ^BY1 sets a one-dot module width for the barcode that follows.
                    s_AllRids += "^BY1";
                    // Code 128, rotated, 30 dots high, with no interpretation line (the readable
                    // serial is printed separately at x 170), no check-digit option and automatic
                    // subset selection.
                    s_AllRids += "^BCR,30,N,N,N,A";
                    s_AllRids += "^FD" + s_Serial;
                    s_AllRids += "^FS";
                    s_AllRids += "^FO100,415";
                    s_AllRids += "^ADR,5,5";
                    // ^FB200,2 turns the MRP into a field block 200 dots wide with up to two
                    // lines, so a long value wraps instead of running past the block.
                    s_AllRids += "^FB200,2";
                    s_AllRids += "^FD " + s_MRP;
                    s_AllRids += "^FS";
                    // Code, item name, GRID and expiry sit at x 275, 255, 235 and 215, 20 dots
                    // apart. Moving one means checking it against its neighbours and against the
                    // barcode and serial at x 142–170.
                    s_AllRids += "^FO275,415";
                    s_AllRids += "^ADR,5,5";
                    s_AllRids += "^FD " + s_Code;
                    s_AllRids += "^FS";
                    s_AllRids += "^FO255,415";
                    s_AllRids += "^ADR,5,5";
                    s_AllRids += "^FD " + _ItemName;
                    s_AllRids += "^FS";
                    s_AllRids += "^FO235,415";
                    s_AllRids += "^ADR,5,5";
                    s_AllRids += "^FD " + _GRID;
                    s_AllRids += "^FS";
                    //For _ExpiryDate
                    s_AllRids += "^FO215,415";
                    s_AllRids += "^ADR,5,5";
                    s_AllRids += "^FD " + _ExpiryDate;
                    s_AllRids += "^FS";
                    // Closes this label; the next record starts with a fresh ^XA.
                    s_AllRids += "^XZ";
                }
                // The dialog is used only to choose a printer. Only PrinterName is passed on, and
                // no other setting from it affects the ZPL.
                PrintDialog pd = new PrintDialog();
                pd.PrinterSettings = new PrinterSettings();
                // Cancelling or closing the dialog prints nothing, even though every label has
                // already been built and the filler counter has already advanced for each record.
                if (DialogResult.OK == pd.ShowDialog())
                {
                    RawPrinterHelper RPH = new RawPrinterHelper();
                    // Sends the whole job as one raw string to the chosen printer, so the printer
                    // receives the ZPL text unchanged. A false result from the send sets "Error
                    // While Printing" and the method returns false.
                    if (RawPrinterHelper.SendStringToPrinter(pd.PrinterSettings.PrinterName, s_AllRids))
                    {
                        bool BHasClosedhandle = RawPrinterHelper.ClosePrinter(new IntPtr());
                    }
                    else
                    {
                        this.ErrorMessage = "Error While Printing";
                        return false;
                    }
                    // Returns true only when SendStringToPrinter succeeds.
                    return true;
                }
                else
                {
                    this.ErrorMessage = "DialogResult";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Every exception ends here, such as IndexOutOfRangeException from a short record
                // or NullReferenceException from a null input string. Its message goes into
                // ErrorMessage and the method returns false.
                this.ErrorMessage = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Same record format, checks and print flow as PrintTagsT2, but with an unrotated layout.
        /// The serial, barcode and MRP stack down a left column at x 60, and item name and expiry
        /// share rows with code and GRID in a right column at x 230.
        /// </summary>
        public bool PrintTagsT18(string ls_StringToPrint)
        {

            try
            {
                // Same cutoff rule as PrintTagsT2: returns false before ErrorMessage is cleared.
                if (DateTime.Now > this.gdt_ExpireDate)
                {
                    return false;
                }
                // From here a false result with an empty message means a serial over 13
                // characters.
                this.ErrorMessage = "";
                Cursor.Current = Cursors.WaitCursor;
                string s_AllRids = "";
                string s_Serial = "";
                string s_MRP = "";
                string s_Code = "";
                string _ItemName = "";
                string _GRID = "";
                string _ExpiryDate = "";
                string s_DatatoPrint = "";
                // Only segments followed by a ';' are printed, exactly as in PrintTagsT2.
                string[] _StringToPrint = ls_StringToPrint.Split(';');
                for (int i = 0; i < _StringToPrint.Length - 1; i++)
                {
                    string item = _StringToPrint[i];
                    // Six positional fields are required; a shorter record throws and is reported
                    // through the catch.
                    string[] split = item.Split(',');
                    s_Serial = split[0].ToString();
                    s_MRP = split[1].ToString();
                    s_Code = split[2].ToString();
                    _ItemName = split[3].ToString();
                    _GRID = split[4].ToString();
                    _ExpiryDate = split[5].ToString();
                    // The same limit of 13, so that prefix, serial and '?' fit into 16 characters.
                    if (s_Serial.Length > 13)
                    {
                        return false;
                    }
                    // Uses the shared gs_TagPrefix, which is "RD" rather than "AP" if a
                    // client-checked print method already ran on this control.
                    s_DatatoPrint = EncodeTheTag(this.gs_TagPrefix + s_Serial);
                    if (s_DatatoPrint == null)
                    {
                        this.ErrorMessage = "Error While Encoding";
                        return false;
                    }

                    // Same RFID write as PrintTagsT2: ^RFW,H puts the 24 hex digits from
                    // EncodeTheTag into the chip.
                    s_AllRids += "^XA";
                    s_AllRids += "^RS8";
                    s_AllRids += "^RFW,H";
                    s_AllRids += "^FD" + s_DatatoPrint;
                    s_AllRids += "^FS";
                    //For Barcode
                    s_AllRids += "^FO60,75";
                    // ^A0N,22,22 is scalable font 0, normal orientation, 22 dots high and 22 wide.
                    // Rows are 20–25 dots apart, which leaves room for this font size.
                    s_AllRids += "^A0N,22,22";
                    s_AllRids += "^FD " + s_Serial;
                    s_AllRids += "^FS";
                    // The barcode starts at y 95 and is 30 dots tall, so it ends at y 125, just
                    // above the MRP line at y 130 and below the serial text at y 75.
                    s_AllRids += "^FO60,95";
                    s_AllRids += "^BY1";
                    // Code 128 with the orientation parameter left empty, so it takes the default
                    // field orientation. It is 30 dots high, has no interpretation line and uses
                    // automatic subset selection.
                    s_AllRids += "^BC,30,N,N,N,A";
                    s_AllRids += "^FD" + s_Serial;
                    s_AllRids += "^FS";
                    s_AllRids += "^FO60,130";
                    s_AllRids += "^A0N,22,22";
                    s_AllRids += "^FD " + s_MRP;
                    s_AllRids += "^FS";
                    s_AllRids += "^FO60,150";
                    s_AllRids += "^A0N,22,22";
                    s_AllRids += "^FD " + s_Code;
                    s_AllRids += "^FS";
                    // Item name shares row y 150 with the code but starts at x 230, so a long code
                    // can run into it.
                    s_AllRids += "^FO230,150";
                    s_AllRids += "^A0N,22,22";
                    s_AllRids += "^FD " + _ItemName;
                    s_AllRids += "^FS";
                    s_AllRids += "^FO60,175";
                    s_AllRids += "^A0N,22,22";
                    s_AllRids += "^FD " + _GRID;
                    s_AllRids += "^FS";
                    // Expiry shares row y 175 with GRID in the right column.
                    s_AllRids += "^FO230,175";
                    s_AllRids += "^A0N,22,22";
                    s_AllRids += "^FD " + _ExpiryDate;
                    s_AllRids += "^FS";
                    s_AllRids += "^XZ";
                }
                // As in PrintTagsT2, only the printer name from the dialog is used, and cancelling
                // prints nothing after all labels and counters have been processed.
                PrintDialog pd = new PrintDialog();
                pd.PrinterSettings = new PrinterSettings();
                if (DialogResult.OK == pd.ShowDialog())
                {
                    RawPrinterHelper RPH = new RawPrinterHelper();
                    // One raw send for the whole batch; a false result sets "Error While
                    // Printing".
                    if (RawPrinterHelper.SendStringToPrinter(pd.PrinterSettings.PrinterName, s_AllRids))
                    {
                        bool BHasClosedhandle = RawPrinterHelper.ClosePrinter(new IntPtr());
                    }
                    else
                    {
                        this.ErrorMessage = "Error While Printing";
                        return false;
                    }
                    return true;
                }
                else
                {
                    this.ErrorMessage = "DialogResult";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Short records, a null input and any other exception end here with the exception
                // message in ErrorMessage.
                this.ErrorMessage = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Prints square labels with a QR code for records of 11 comma-separated fields, and only
        /// for the one client name the method accepts. Before encoding it switches the shared tag
        /// prefix to "RD", so every tag from this method starts with "RD" followed by the serial.
        /// </summary>
        public bool PrintTagsDiamond(string ls_StringToPrint, string clientName)
        {

            try
            {
                // Cutoff check first; past it the method returns false with ErrorMessage
                // unchanged.
                if (DateTime.Now > this.gdt_ExpireDate)
                {
                    return false;
                }

                // clientName is upper-cased before comparing, so any casing of the accepted name
                // passes. A null clientName throws and is reported through the catch. Any other
                // name returns false before ErrorMessage is cleared.
                if (clientName.ToUpper() == "NORTHSTAR")
                {
                    // This is written to the field, not to a local, so "RD" remains the prefix for
                    // every later call on this control, including PrintTagsT2 and PrintTagsT18.
                    this.gs_TagPrefix = "RD";
                }
                else
                {
                    return false;
                }
                this.ErrorMessage = "";
                Cursor.Current = Cursors.WaitCursor;
                string s_AllRids = "";
                string s_Serial = "";
                string s_MRP = "";
                string s_Code = "";
                string _ItemName = "";
                string _GRID = "";
                string _ExpiryDate = "";
                string _DispatchQty = "";
                string _Order = "";
                string _SPC = "";
                string _Pcs = "";
                string _PcsMRP = "";

                string s_DatatoPrint = "";
                string[] _StringToPrint = ls_StringToPrint.Split(';');
                for (int i = 0; i < _StringToPrint.Length - 1; i++)
                {
                    string item = _StringToPrint[i];
                    // Eleven positional fields, split[0] through split[10]. A record with fewer
                    // throws IndexOutOfRangeException.
                    string[] split = item.Split(',');
                    s_Serial = split[0].ToString();
                    s_MRP = split[1].ToString();
                    s_Code = split[2].ToString();
                    _ItemName = split[3].ToString();
                    _GRID = split[4].ToString();
                    _ExpiryDate = split[5].ToString();
                    _DispatchQty = split[6].ToString();
                    _Order = split[7].ToString();
                    _SPC = split[8].ToString();
                    _Pcs = split[9].ToString();
                    _PcsMRP = split[10].ToString();

                    // "RD" is also two characters, so the same 13-character serial limit keeps the
                    // tag within 16 characters.
                    if (s_Serial.Length > 13)
                    {
                        return false;
                    }
                    // With prefix "RD", every tag from this method begins with the hex digits
                    // "6CD". R and D map to "33" and "15", and "3315" is the bits 011 011 001 101,
                    // which regroup as 0110 1100 1101.
                    s_DatatoPrint = EncodeTheTag(this.gs_TagPrefix + s_Serial);
                    if (s_DatatoPrint == null)
                    {
                        this.ErrorMessage = "Error While Encoding";
                        return false;
                    }
                    // Same RFID write block as the other print methods.
                    s_AllRids += "^XA";
                    s_AllRids += "^RS8";
                    s_AllRids += "^RFW,H";
                    s_AllRids += "^FD" + s_DatatoPrint;
                    s_AllRids += "^FS";
                    //For Barcode
                    s_AllRids += "^FO60,115";
                    // ^BY2 sets the module width, and ^BQN,2,2 is a QR code in normal orientation,
                    // model 2, magnification 2, with the serial as its data.
                    s_AllRids += "^BY2";
                    s_AllRids += "^BQN,2,2";
                    s_AllRids += "^FD" + s_Serial;
                    s_AllRids += "^FS";
                    //For Normal Text Printing
                    s_AllRids += "^FO140,120";
                    // Font P, normal orientation. Unlike PrintTagsT2, these text fields have no
                    // space after ^FD.
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + s_MRP;
                    s_AllRids += "^FS";
                    s_AllRids += "^FO140,140";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + s_Code;
                    s_AllRids += "^FS";
                    // The serial is printed top-left at 45,25 with the item name on the same row
                    // at x 165. GRID, expiry and dispatch quantity then run down the left column
                    // at y 45, 65 and 85.
                    s_AllRids += "^FO45,25";
                    s_AllRids += "^ADN,5.5";
                    s_AllRids += "^FD" + s_Serial;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO165,25";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _ItemName;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO45,45";
                    s_AllRids += "^ADN,5.5";
                    s_AllRids += "^FD" + _GRID;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO45,65";
                    s_AllRids += "^ADN,5.5";
                    s_AllRids += "^FD" + _ExpiryDate;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO45,85";
                    s_AllRids += "^ADN,5.5";
                    s_AllRids += "^FD" + _DispatchQty;
                    s_AllRids += "^FS";

                    // The captions go by field position: split[7] is printed after "Pcs:" at
                    // 145,50, and split[8] after "MRP :" at 145,70.
                    s_AllRids += "^FO145,50";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FDPcs:" + _Order;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO145,70";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FDMRP :" + _SPC;
                    s_AllRids += "^FS";

                    // Bottom row at y 170: split[9] at x 180 and split[10] at x 45, below the QR
                    // code that starts at y 115.
                    s_AllRids += "^FO180,170";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _Pcs;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO45,170";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _PcsMRP;
                    s_AllRids += "^FS";

                    // Closes the label for this record.
                    s_AllRids += "^XZ";
                }
                // Only the chosen printer's name is used. Cancelling still leaves the prefix
                // changed and the filler counter advanced.
                PrintDialog pd = new PrintDialog();
                pd.PrinterSettings = new PrinterSettings();
                if (DialogResult.OK == pd.ShowDialog())
                {
                    RawPrinterHelper RPH = new RawPrinterHelper();
                    // The whole batch goes out in one raw send; a false result sets "Error While
                    // Printing".
                    if (RawPrinterHelper.SendStringToPrinter(pd.PrinterSettings.PrinterName, s_AllRids))
                    {
                        bool BHasClosedhandle = RawPrinterHelper.ClosePrinter(new IntPtr());
                    }
                    else
                    {
                        this.ErrorMessage = "Error While Printing";
                        return false;
                    }
                    return true;
                }
                else
                {
                    this.ErrorMessage = "DialogResult";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // A short record, a null input string or a null clientName all end here with their
                // exception message.
                this.ErrorMessage = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Same gate, prefix change and QR layout as PrintTagsDiamond, but records need 15 fields.
        /// MRP and code are printed rotated beside the QR code, "ct" is appended to the item name,
        /// and three more fields fill a right-hand column.
        /// </summary>
        public bool PrintTagsGold(string ls_StringToPrint, string clientName)
        {

            try
            {
                // Cutoff check first; past it the method returns false with ErrorMessage
                // unchanged.
                if (DateTime.Now > this.gdt_ExpireDate)
                {
                    return false;
                }

                // Same client check as PrintTagsDiamond: case-insensitive, and any other name
                // returns false before ErrorMessage is cleared.
                if (clientName.ToUpper() == "NORTHSTAR")
                {
                    // Sets the shared prefix to "RD" for this and all later calls on the control.
                    this.gs_TagPrefix = "RD";
                }
                else
                {
                    return false;
                }
                this.ErrorMessage = "";
                Cursor.Current = Cursors.WaitCursor;
                string s_AllRids = "";
                string s_Serial = "";
                string s_MRP = "";
                string s_Code = "";
                string _ItemName = "";
                string _GRID = "";
                string _ExpiryDate = "";
                string _DispatchQty = "";
                string _Order = "";
                string _SPC = "";
                string _Pcs = "";
                string _PcsMRP = "";

                string s_DatatoPrint = "";
                string _CtsStyle = "";
                string _CtsSizes = "";
                string _Colour = "";
                string _Ctsgrid = "";

                string[] _StringToPrint = ls_StringToPrint.Split(';');
                for (int i = 0; i < _StringToPrint.Length - 1; i++)
                {
                    string item = _StringToPrint[i];
                    // Fifteen positional fields, split[0] through split[14]. A record with fewer
                    // throws, and the catch reports it.
                    string[] split = item.Split(',');
                    s_Serial = split[0].ToString();
                    s_MRP = split[1].ToString();
                    s_Code = split[2].ToString();
                    _ItemName = split[3].ToString();
                    _GRID = split[4].ToString();
                    _ExpiryDate = split[5].ToString();
                    _DispatchQty = split[6].ToString();
                    _Order = split[7].ToString();
                    _SPC = split[8].ToString();
                    _Pcs = split[9].ToString();
                    _PcsMRP = split[10].ToString();
                    _CtsStyle = split[11].ToString();
                    _CtsSizes = split[12].ToString();
                    _Colour = split[13].ToString();
                    _Ctsgrid = split[14].ToString();

                    // Same 13-character limit, so "RD" + serial + '?' fits 16 characters.
                    if (s_Serial.Length > 13)
                    {
                        return false;
                    }
                    // As in PrintTagsDiamond, the hex for every tag here starts with "6CD" because
                    // of the "RD" prefix.
                    s_DatatoPrint = EncodeTheTag(this.gs_TagPrefix + s_Serial);
                    if (s_DatatoPrint == null)
                    {
                        this.ErrorMessage = "Error While Encoding";
                        return false;
                    }
                    // Same RFID write block as the other print methods.
                    s_AllRids += "^XA";
                    s_AllRids += "^RS8";
                    s_AllRids += "^RFW,H";
                    s_AllRids += "^FD" + s_DatatoPrint;
                    s_AllRids += "^FS";
                    //For Barcode
                    s_AllRids += "^FO60,115";
                    // QR code with the same settings as PrintTagsDiamond, placed at 60,115.
                    s_AllRids += "^BY2";
                    s_AllRids += "^BQN,2,2";
                    s_AllRids += "^FD" + s_Serial;
                    s_AllRids += "^FS";
                    //For Normal Text Printing
                    s_AllRids += "^FO190,110";
                    // MRP and code use font P in rotated orientation (R) at x 190 and 210 from y
                    // 110, so they read sideways down the right of the QR code.
                    s_AllRids += "^APR,5.5";
                    s_AllRids += "^FD" + s_MRP;
                    s_AllRids += "^FS";
                    s_AllRids += "^FO210,110";
                    s_AllRids += "^APR,5.5";
                    s_AllRids += "^FD" + s_Code;
                    s_AllRids += "^FS";
                    s_AllRids += "^FO45,25"; //For Serial Number
                    s_AllRids += "^ADN,5.5";
                    s_AllRids += "^FD" + s_Serial;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO165,25";
                    s_AllRids += "^APN,5.5";
                    // The literal "ct" is appended right after the item name, with no space.
                    s_AllRids += "^FD" + _ItemName + "ct";
                    s_AllRids += "^FS";

                    // The left column at x 45 holds GRID, expiry and dispatch quantity at y 45, 65
                    // and 85, level with the right column at x 145.
                    s_AllRids += "^FO45,45";
                    s_AllRids += "^ADN,5.5";
                    s_AllRids += "^FD" + _GRID;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO45,65";
                    s_AllRids += "^ADN,5.5";
                    s_AllRids += "^FD" + _ExpiryDate;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO45,85";
                    s_AllRids += "^ADN,5.5";
                    s_AllRids += "^FD" + _DispatchQty;
                    s_AllRids += "^FS";


                    // split[7] is printed after the caption "PCS:" at 115,125, with split[11]
                    // below it at 115,145.
                    s_AllRids += "^FO115,125";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FDPCS:" + _Order;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO115,145";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _CtsStyle;
                    s_AllRids += "^FS";

                    // Bottom row at y 170: split[9] at x 180 and split[10] at x 45.
                    s_AllRids += "^FO180,170";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _Pcs;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO45,170";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _PcsMRP;
                    s_AllRids += "^FS";

                    // Right column at x 145: split[13] at y 45, split[12] at y 65 and split[14] at
                    // y 85, each level with a left-column field.
                    s_AllRids += "^FO145,65";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _CtsSizes;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO145,45";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _Colour;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO145,85";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _Ctsgrid;
                    s_AllRids += "^FS";

                    s_AllRids += "^XZ";
                }
                // Only the printer name is used from the dialog; cancelling prints nothing after
                // the counters and prefix have already changed.
                PrintDialog pd = new PrintDialog();
                pd.PrinterSettings = new PrinterSettings();
                if (DialogResult.OK == pd.ShowDialog())
                {
                    RawPrinterHelper RPH = new RawPrinterHelper();
                    // One raw send for the batch; a false result sets "Error While Printing".
                    if (RawPrinterHelper.SendStringToPrinter(pd.PrinterSettings.PrinterName, s_AllRids))
                    {
                        bool BHasClosedhandle = RawPrinterHelper.ClosePrinter(new IntPtr());
                    }
                    else
                    {
                        this.ErrorMessage = "Error While Printing";
                        return false;
                    }
                    return true;
                }
                else
                {
                    this.ErrorMessage = "DialogResult";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from short records, null input or a null clientName end here.
                this.ErrorMessage = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Same gate, prefix change and QR code as PrintTagsDiamond, but records need 14 fields.
        /// This layout prints the serial, GRID, expiry and dispatch quantity on the left, and
        /// captioned fields beside and below the QR code.
        /// </summary>
        public bool PrintTagsSilver(string ls_StringToPrint, string clientName)
        {
            try
            {

                // Cutoff check first; past it the method returns false with ErrorMessage
                // unchanged.
                if (DateTime.Now > this.gdt_ExpireDate)
                {
                    return false;
                }
                // Case-insensitive client check as in PrintTagsDiamond; any other name returns
                // false before ErrorMessage is cleared.
                if (clientName.ToUpper() == "NORTHSTAR")
                {
                    // Sets the shared prefix to "RD" for this and all later calls on the control.
                    this.gs_TagPrefix = "RD";
                }
                else
                {
                    return false;
                }
                this.ErrorMessage = "";
                Cursor.Current = Cursors.WaitCursor;
                string s_AllRids = "";
                string s_Serial = "";
                string s_MRP = "";
                string s_Code = "";
                string _ItemName = "";
                string _GRID = "";
                string _ExpiryDate = "";
                string _DispatchQty = "";
                string _Order = "";
                string _SPC = "";
                string _Pcs = "";
                string _PcsMRP = "";

                string s_DatatoPrint = "";
                string _CtsStyle = "";
                string _CtsSizes = "";
                string _Colour = "";
                string[] _StringToPrint = ls_StringToPrint.Split(';');
                for (int i = 0; i < _StringToPrint.Length - 1; i++)
                {
                    string item = _StringToPrint[i];
                    // Fourteen positional fields, split[0] through split[13]. A record with fewer
                    // throws IndexOutOfRangeException, which the catch reports.
                    string[] split = item.Split(',');
                    s_Serial = split[0].ToString();
                    s_MRP = split[1].ToString();
                    s_Code = split[2].ToString();
                    _ItemName = split[3].ToString();
                    _GRID = split[4].ToString();
                    _ExpiryDate = split[5].ToString();
                    _DispatchQty = split[6].ToString();
                    _Order = split[7].ToString();
                    _SPC = split[8].ToString();
                    _Pcs = split[9].ToString();
                    _PcsMRP = split[10].ToString();
                    _CtsStyle = split[11].ToString();
                    _CtsSizes = split[12].ToString();
                    _Colour = split[13].ToString();

                    // Same 13-character limit, which keeps "RD", the serial and '?' within 16
                    // characters.
                    if (s_Serial.Length > 13)
                    {
                        return false;
                    }
                    s_DatatoPrint = EncodeTheTag(this.gs_TagPrefix + s_Serial);
                    if (s_DatatoPrint == null)
                    {
                        this.ErrorMessage = "Error While Encoding";
                        return false;
                    }
                    // Same RFID write block as the other print methods.
                    s_AllRids += "^XA";
                    s_AllRids += "^RS8";
                    s_AllRids += "^RFW,H";
                    s_AllRids += "^FD" + s_DatatoPrint;
                    s_AllRids += "^FS";
                    //For Barcode
                    s_AllRids += "^FO60,115";
                    // QR code with model 2 and magnification 2 at 60,115, holding the serial.
                    s_AllRids += "^BY2";
                    s_AllRids += "^BQN,2,2";
                    s_AllRids += "^FD" + s_Serial;
                    s_AllRids += "^FS";

                    // The serial text uses font P with its own size parameter, where
                    // PrintTagsDiamond and PrintTagsGold use font D for it.
                    s_AllRids += "^FO45,25";
                    s_AllRids += "^APN,6.5";
                    s_AllRids += "^FD" + s_Serial;
                    s_AllRids += "^FS";

                    // The left column at x 45 holds GRID, expiry and dispatch quantity at y 45, 65
                    // and 85.
                    s_AllRids += "^FO45,45";
                    s_AllRids += "^ADN,5.5";
                    s_AllRids += "^FD" + _GRID;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO45,65";
                    s_AllRids += "^ADN,5.5";
                    s_AllRids += "^FD" + _ExpiryDate;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO45,85";
                    s_AllRids += "^ADN,5.5";
                    s_AllRids += "^FD" + _DispatchQty;
                    s_AllRids += "^FS";

                    // split[7] is printed after "PCS :" at y 145, below split[8] after "MRP :" at
                    // y 125, both at x 125 beside the QR code.
                    s_AllRids += "^FO125,145";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FDPCS :" + _Order;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO125,125";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FDMRP :" + _SPC;
                    s_AllRids += "^FS";

                    // split[10] sits alone on the bottom row at 45,170.
                    s_AllRids += "^FO45,170";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _PcsMRP;
                    s_AllRids += "^FS";

                    // Right column at x 145: split[13] at y 40, "LP :" with split[11] at y 60, and
                    // split[9] at y 80.
                    s_AllRids += "^FO145,60";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FDLP :" + _CtsStyle;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO145,40";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _Colour;
                    s_AllRids += "^FS";

                    s_AllRids += "^FO145,80";
                    s_AllRids += "^APN,5.5";
                    s_AllRids += "^FD" + _Pcs;
                    s_AllRids += "^FS";

                    s_AllRids += "^XZ";
                }
                // Only the printer name is used from the dialog; cancelling prints nothing after
                // the counters and prefix have already changed.
                PrintDialog pd = new PrintDialog();
                pd.PrinterSettings = new PrinterSettings();
                if (DialogResult.OK == pd.ShowDialog())
                {
                    RawPrinterHelper RPH = new RawPrinterHelper();
                    // One raw send for the batch; a false result sets "Error While Printing".
                    if (RawPrinterHelper.SendStringToPrinter(pd.PrinterSettings.PrinterName, s_AllRids))
                    {
                        bool BHasClosedhandle = RawPrinterHelper.ClosePrinter(new IntPtr());
                    }
                    else
                    {
                        this.ErrorMessage = "Error While Printing";
                        return false;
                    }
                    return true;
                }
                else
                {
                    this.ErrorMessage = "DialogResult";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from short records, null input or a null clientName end here.
                this.ErrorMessage = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Maps each character to a two-digit code: '0'–'9' become 00–11, 'A'–'Z' continue from 12
        /// to 43, space is 44, and the listed symbols run up to '=' at 77, with '?' at 75. The
        /// codes count upward in octal, so each one is a value from 0 to 63 and each digit fits in
        /// three bits. For example, "AP?" becomes "12" "31" "75" = "123175".
        /// </summary>
        private string ConvertToGARRIVELDefinedCode(string Ps_ChangeToGarrivelDefinedCode)
        {
            try
            {
                // Starts as null. In C#, null + string gives the string, so the first append
                // produces the code alone, and empty input returns null.
                string lstr_Return = null;
                char[] lc_ChangeToGarrivelDefinedCode = Ps_ChangeToGarrivelDefinedCode.ToCharArray();
                char lc_ChangeToGarrivelDefinedCodeChar;
                foreach (char c in lc_ChangeToGarrivelDefinedCode)
                {
                    lc_ChangeToGarrivelDefinedCodeChar = c;
                    switch (lc_ChangeToGarrivelDefinedCodeChar)
                    {
                        case '0':
                            lstr_Return = lstr_Return + "00";
                            break;
                        case '1':
                            lstr_Return = lstr_Return + "01";
                            break;
                        case '2':
                            lstr_Return = lstr_Return + "02";
                            break;
                        case '3':
                            lstr_Return = lstr_Return + "03";
                            break;
                        case '4':
                            lstr_Return = lstr_Return + "04";
                            break;
                        case '5':
                            lstr_Return = lstr_Return + "05";
                            break;
                        case '6':
                            lstr_Return = lstr_Return + "06";
                            break;
                        case '7':
                            lstr_Return = lstr_Return + "07";
                            break;
                        case '8':
                            lstr_Return = lstr_Return + "10";
                            break;
                        case '9':
                            lstr_Return = lstr_Return + "11";
                            break;
                        case 'A':
                            lstr_Return = lstr_Return + "12";
                            break;
                        case 'B':
                            lstr_Return = lstr_Return + "13";
                            break;
                        case 'C':
                            lstr_Return = lstr_Return + "14";
                            break;
                        case 'D':
                            lstr_Return = lstr_Return + "15";
                            break;
                        case 'E':
                            lstr_Return = lstr_Return + "16";
                            break;
                        case 'F':
                            lstr_Return = lstr_Return + "17";
                            break;
                        case 'G':
                            lstr_Return = lstr_Return + "20";
                            break;
                        case 'H':
                            lstr_Return = lstr_Return + "21";
                            break;
                        case 'I':
                            lstr_Return = lstr_Return + "22";
                            break;
                        case 'J':
                            lstr_Return = lstr_Return + "23";
                            break;
                        case 'K':
                            lstr_Return = lstr_Return + "24";
                            break;
                        case 'L':
                            lstr_Return = lstr_Return + "25";
                            break;
                        case 'M':
                            lstr_Return = lstr_Return + "26";
                            break;
                        case 'N':
                            lstr_Return = lstr_Return + "27";
                            break;
                        case 'O':
                            lstr_Return = lstr_Return + "30";
                            break;
                        case 'P':
                            lstr_Return = lstr_Return + "31";
                            break;
                        case 'Q':
                            lstr_Return = lstr_Return + "32";
                            break;
                        case 'R':
                            lstr_Return = lstr_Return + "33";
                            break;
                        case 'S':
                            lstr_Return = lstr_Return + "34";
                            break;
                        case 'T':
                            lstr_Return = lstr_Return + "35";
                            break;
                        case 'U':
                            lstr_Return = lstr_Return + "36";
                            break;
                        case 'V':
                            lstr_Return = lstr_Return + "37";
                            break;
                        case 'W':
                            lstr_Return = lstr_Return + "40";
                            break;
                        case 'X':
                            lstr_Return = lstr_Return + "41";
                            break;
                        case 'Y':
                            lstr_Return = lstr_Return + "42";
                            break;
                        case 'Z':
                            lstr_Return = lstr_Return + "43";
                            break;
                        case ' ':
                            lstr_Return = lstr_Return + "44";
                            break;
                        case '[':
                            lstr_Return = lstr_Return + "45";
                            break;
                        case '\\':
                            lstr_Return = lstr_Return + "46";
                            break;
                        case ']':
                            lstr_Return = lstr_Return + "47";
                            break;
                        case '^':
                            lstr_Return = lstr_Return + "50";
                            break;
                        case '_':
                            lstr_Return = lstr_Return + "51";
                            break;
                        case '{':
                            lstr_Return = lstr_Return + "52";
                            break;
                        case '|':
                            lstr_Return = lstr_Return + "53";
                            break;
                        case '}':
                            lstr_Return = lstr_Return + "54";
                            break;
                        case '~':
                            lstr_Return = lstr_Return + "55";
                            break;
                        case '!':
                            lstr_Return = lstr_Return + "56";
                            break;
                        case '#':
                            lstr_Return = lstr_Return + "57";
                            break;
                        case '$':
                            lstr_Return = lstr_Return + "60";
                            break;
                        case '%':
                            lstr_Return = lstr_Return + "61";
                            break;
                        case '&':
                            lstr_Return = lstr_Return + "62";
                            break;
                        case '(':
                            lstr_Return = lstr_Return + "63";
                            break;
                        case ')':
                            lstr_Return = lstr_Return + "64";
                            break;
                        case '*':
                            lstr_Return = lstr_Return + "65";
                            break;
                        case '+':
                            lstr_Return = lstr_Return + "66";
                            break;
                        case ',':
                            lstr_Return = lstr_Return + "67";
                            break;
                        case '-':
                            lstr_Return = lstr_Return + "70";
                            break;
                        case '.':
                            lstr_Return = lstr_Return + "71";
                            break;
                        case '/':
                            lstr_Return = lstr_Return + "72";
                            break;
                        case ':':
                            lstr_Return = lstr_Return + "73";
                            break;
                        case ';':
                            lstr_Return = lstr_Return + "74";
                            break;
                        case '?':
                            lstr_Return = lstr_Return + "75";
                            break;
                        case '@':
                            lstr_Return = lstr_Return + "76";
                            break;
                        case '=':
                            lstr_Return = lstr_Return + "77";
                            break;
                        default:
                            // A character with no code, such as a lowercase letter, '<', '>' or a
                            // quote, is copied through as one character instead of two digits. The
                            // output then no longer holds exactly two digits per character, and
                            // the later fixed-width steps depend on that.
                            lstr_Return = lstr_Return + lc_ChangeToGarrivelDefinedCodeChar;
                            break;
                    }
                }
                return lstr_Return;
            }
            catch (Exception)
            {
                // Only a null input reaches this handler, since nothing else in the loop can
                // throw; the result is then null.
                return null;
            }
        }
        /// <summary>
        /// Reverses ConvertToGARRIVELDefinedCode two characters at a time. It stops at the first
        /// "75" ("?"), so the random padding after the marker is dropped. Input of odd length makes
        /// Substring throw, and the method then returns null.
        /// </summary>
        private string ConvertFromGARRIVELDefinedCodeToActualData(string Ps_ChangeToGarrivelDefinedCode)
        {
            try
            {
                // Starts as null. If the input is empty or its first pair is "75", null is
                // returned, and PerformDecodeOperation reports that as "Error in Decoding.".
                string lstr_Return = null;
                string lstr_ChangeToGarrivelDefinedCode = Ps_ChangeToGarrivelDefinedCode;
                string lstr_ChangeToGarrivelDefinedCodeValue = "";
                while (lstr_ChangeToGarrivelDefinedCode.Length != 0)
                {
                    // Reads the next two-digit code. For example, "123175" decodes "12" to 'A' and
                    // "31" to 'P', then stops at "75", giving "AP".
                    lstr_ChangeToGarrivelDefinedCodeValue = lstr_ChangeToGarrivelDefinedCode.Substring(0, 2);
                    switch (lstr_ChangeToGarrivelDefinedCodeValue)
                    {
                        case "00":
                            lstr_Return = lstr_Return + "0";
                            break;
                        case "01":
                            lstr_Return = lstr_Return + "1";
                            break;
                        case "02":
                            lstr_Return = lstr_Return + "2";
                            break;
                        case "03":
                            lstr_Return = lstr_Return + "3";
                            break;
                        case "04":
                            lstr_Return = lstr_Return + "4";
                            break;
                        case "05":
                            lstr_Return = lstr_Return + "5";
                            break;
                        case "06":
                            lstr_Return = lstr_Return + "6";
                            break;
                        case "07":
                            lstr_Return = lstr_Return + "7";
                            break;
                        case "10":
                            lstr_Return = lstr_Return + "8";
                            break;
                        case "11":
                            lstr_Return = lstr_Return + "9";
                            break;
                        case "12":
                            lstr_Return = lstr_Return + "A";
                            break;
                        case "13":
                            lstr_Return = lstr_Return + "B";
                            break;
                        case "14":
                            lstr_Return = lstr_Return + "C";
                            break;
                        case "15":
                            lstr_Return = lstr_Return + "D";
                            break;
                        case "16":
                            lstr_Return = lstr_Return + "E";
                            break;
                        case "17":
                            lstr_Return = lstr_Return + "F";
                            break;
                        case "20":
                            lstr_Return = lstr_Return + "G";
                            break;
                        case "21":
                            lstr_Return = lstr_Return + "H";
                            break;
                        case "22":
                            lstr_Return = lstr_Return + "I";
                            break;
                        case "23":
                            lstr_Return = lstr_Return + "J";
                            break;
                        case "24":
                            lstr_Return = lstr_Return + "K";
                            break;
                        case "25":
                            lstr_Return = lstr_Return + "L";
                            break;
                        case "26":
                            lstr_Return = lstr_Return + "M";
                            break;
                        case "27":
                            lstr_Return = lstr_Return + "N";
                            break;
                        case "30":
                            lstr_Return = lstr_Return + "O";
                            break;
                        case "31":
                            lstr_Return = lstr_Return + "P";
                            break;
                        case "32":
                            lstr_Return = lstr_Return + "Q";
                            break;
                        case "33":
                            lstr_Return = lstr_Return + "R";
                            break;
                        case "34":
                            lstr_Return = lstr_Return + "S";
                            break;
                        case "35":
                            lstr_Return = lstr_Return + "T";
                            break;
                        case "36":
                            lstr_Return = lstr_Return + "U";
                            break;
                        case "37":
                            lstr_Return = lstr_Return + "V";
                            break;
                        case "40":
                            lstr_Return = lstr_Return + "W";
                            break;
                        case "41":
                            lstr_Return = lstr_Return + "X";
                            break;
                        case "42":
                            lstr_Return = lstr_Return + "Y";
                            break;
                        case "43":
                            lstr_Return = lstr_Return + "Z";
                            break;
                        case "44":
                            lstr_Return = lstr_Return + " ";
                            break;
                        case "45":
                            lstr_Return = lstr_Return + "[";
                            break;
                        case "46":
                            lstr_Return = lstr_Return + "\\";
                            break;
                        case "47":
                            lstr_Return = lstr_Return + "]";
                            break;
                        case "50":
                            lstr_Return = lstr_Return + "^";
                            break;
                        case "51":
                            lstr_Return = lstr_Return + "_";
                            break;
                        case "52":
                            lstr_Return = lstr_Return + "{";
                            break;
                        case "53":
                            lstr_Return = lstr_Return + "|";
                            break;
                        case "54":
                            lstr_Return = lstr_Return + "}";
                            break;
                        case "55":
                            lstr_Return = lstr_Return + "~";
                            break;
                        case "56":
                            lstr_Return = lstr_Return + "!";
                            break;
                        case "57":
                            lstr_Return = lstr_Return + "#";
                            break;
                        case "60":
                            lstr_Return = lstr_Return + "$";
                            break;
                        case "61":
                            lstr_Return = lstr_Return + "%";
                            break;
                        case "62":
                            lstr_Return = lstr_Return + "&";
                            break;
                        case "63":
                            lstr_Return = lstr_Return + "(";
                            break;
                        case "64":
                            lstr_Return = lstr_Return + ")";
                            break;
                        case "65":
                            lstr_Return = lstr_Return + "*";
                            break;
                        case "66":
                            lstr_Return = lstr_Return + "+";
                            break;
                        case "67":
                            lstr_Return = lstr_Return + ",";
                            break;
                        case "70":
                            lstr_Return = lstr_Return + "-";
                            break;
                        case "71":
                            lstr_Return = lstr_Return + ".";
                            break;
                        case "72":
                            lstr_Return = lstr_Return + "/";
                            break;
                        case "73":
                            lstr_Return = lstr_Return + ":";
                            break;
                        case "74":
                            lstr_Return = lstr_Return + ";";
                            break;
                        case "75":
                            return lstr_Return;
                        case "76":
                            lstr_Return = lstr_Return + "@";
                            break;
                        case "77":
                            lstr_Return = lstr_Return + "=";
                            break;

                        default:
                            // A pair that is not in the table, such as one containing 8, 9 or a
                            // non-digit, is appended as its two raw characters.
                            lstr_Return = lstr_Return + lstr_ChangeToGarrivelDefinedCodeValue;
                            break;
                    }
                    // Drops the pair just handled; the loop ends once the string is empty.
                    lstr_ChangeToGarrivelDefinedCode = lstr_ChangeToGarrivelDefinedCode.Remove(0, 2);
                }
                return lstr_Return;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Uses the same table as the one-argument overload, except that "75" becomes '?' and
        /// decoding carries on to the end. The result therefore includes the marker and all the
        /// filler after it; for example, "123175" gives "AP?".
        /// </summary>
        private string ConvertFromGARRIVELDefinedCodeToActualData(string Ps_ChangeToGarrivelDefinedCode, bool Pb_ReturnFullNumber)
        {
            try
            {
                // Starts as null, so empty input returns null.
                string lstr_Return = null;
                string lstr_ChangeToGarrivelDefinedCode = Ps_ChangeToGarrivelDefinedCode;
                string lstr_ChangeToGarrivelDefinedCodeValue = "";
                while (lstr_ChangeToGarrivelDefinedCode.Length != 0)
                {
                    lstr_ChangeToGarrivelDefinedCodeValue = lstr_ChangeToGarrivelDefinedCode.Substring(0, 2);
                    switch (lstr_ChangeToGarrivelDefinedCodeValue)
                    {
                        case "00":
                            lstr_Return = lstr_Return + "0";
                            break;
                        case "01":
                            lstr_Return = lstr_Return + "1";
                            break;
                        case "02":
                            lstr_Return = lstr_Return + "2";
                            break;
                        case "03":
                            lstr_Return = lstr_Return + "3";
                            break;
                        case "04":
                            lstr_Return = lstr_Return + "4";
                            break;
                        case "05":
                            lstr_Return = lstr_Return + "5";
                            break;
                        case "06":
                            lstr_Return = lstr_Return + "6";
                            break;
                        case "07":
                            lstr_Return = lstr_Return + "7";
                            break;
                        case "10":
                            lstr_Return = lstr_Return + "8";
                            break;
                        case "11":
                            lstr_Return = lstr_Return + "9";
                            break;
                        case "12":
                            lstr_Return = lstr_Return + "A";
                            break;
                        case "13":
                            lstr_Return = lstr_Return + "B";
                            break;
                        case "14":
                            lstr_Return = lstr_Return + "C";
                            break;
                        case "15":
                            lstr_Return = lstr_Return + "D";
                            break;
                        case "16":
                            lstr_Return = lstr_Return + "E";
                            break;
                        case "17":
                            lstr_Return = lstr_Return + "F";
                            break;
                        case "20":
                            lstr_Return = lstr_Return + "G";
                            break;
                        case "21":
                            lstr_Return = lstr_Return + "H";
                            break;
                        case "22":
                            lstr_Return = lstr_Return + "I";
                            break;
                        case "23":
                            lstr_Return = lstr_Return + "J";
                            break;
                        case "24":
                            lstr_Return = lstr_Return + "K";
                            break;
                        case "25":
                            lstr_Return = lstr_Return + "L";
                            break;
                        case "26":
                            lstr_Return = lstr_Return + "M";
                            break;
                        case "27":
                            lstr_Return = lstr_Return + "N";
                            break;
                        case "30":
                            lstr_Return = lstr_Return + "O";
                            break;
                        case "31":
                            lstr_Return = lstr_Return + "P";
                            break;
                        case "32":
                            lstr_Return = lstr_Return + "Q";
                            break;
                        case "33":
                            lstr_Return = lstr_Return + "R";
                            break;
                        case "34":
                            lstr_Return = lstr_Return + "S";
                            break;
                        case "35":
                            lstr_Return = lstr_Return + "T";
                            break;
                        case "36":
                            lstr_Return = lstr_Return + "U";
                            break;
                        case "37":
                            lstr_Return = lstr_Return + "V";
                            break;
                        case "40":
                            lstr_Return = lstr_Return + "W";
                            break;
                        case "41":
                            lstr_Return = lstr_Return + "X";
                            break;
                        case "42":
                            lstr_Return = lstr_Return + "Y";
                            break;
                        case "43":
                            lstr_Return = lstr_Return + "Z";
                            break;
                        case "44":
                            lstr_Return = lstr_Return + " ";
                            break;
                        case "45":
                            lstr_Return = lstr_Return + "[";
                            break;
                        case "46":
                            lstr_Return = lstr_Return + "\\";
                            break;
                        case "47":
                            lstr_Return = lstr_Return + "]";
                            break;
                        case "50":
                            lstr_Return = lstr_Return + "^";
                            break;
                        case "51":
                            lstr_Return = lstr_Return + "_";
                            break;
                        case "52":
                            lstr_Return = lstr_Return + "{";
                            break;
                        case "53":
                            lstr_Return = lstr_Return + "|";
                            break;
                        case "54":
                            lstr_Return = lstr_Return + "}";
                            break;
                        case "55":
                            lstr_Return = lstr_Return + "~";
                            break;
                        case "56":
                            lstr_Return = lstr_Return + "!";
                            break;
                        case "57":
                            lstr_Return = lstr_Return + "#";
                            break;
                        case "60":
                            lstr_Return = lstr_Return + "$";
                            break;
                        case "61":
                            lstr_Return = lstr_Return + "%";
                            break;
                        case "62":
                            lstr_Return = lstr_Return + "&";
                            break;
                        case "63":
                            lstr_Return = lstr_Return + "(";
                            break;
                        case "64":
                            lstr_Return = lstr_Return + ")";
                            break;
                        case "65":
                            lstr_Return = lstr_Return + "*";
                            break;
                        case "66":
                            lstr_Return = lstr_Return + "+";
                            break;
                        case "67":
                            lstr_Return = lstr_Return + ",";
                            break;
                        case "70":
                            lstr_Return = lstr_Return + "-";
                            break;
                        case "71":
                            lstr_Return = lstr_Return + ".";
                            break;
                        case "72":
                            lstr_Return = lstr_Return + "/";
                            break;
                        case "73":
                            lstr_Return = lstr_Return + ":";
                            break;
                        case "74":
                            lstr_Return = lstr_Return + ";";
                            break;
                        case "75":
                            // Here the marker becomes a character like any other, which is what
                            // keeps the filler and random digits in the output.
                            lstr_Return = lstr_Return + "?";
                            break;
                        case "76":
                            lstr_Return = lstr_Return + "@";
                            break;
                        case "77":
                            lstr_Return = lstr_Return + "=";
                            break;

                        default:
                            // Pairs outside the table are copied as two raw characters, as in the
                            // other overload.
                            lstr_Return = lstr_Return + lstr_ChangeToGarrivelDefinedCodeValue;
                            break;
                    }
                    lstr_ChangeToGarrivelDefinedCode = lstr_ChangeToGarrivelDefinedCode.Remove(0, 2);
                }
                return lstr_Return;
            }
            catch (Exception)
            {
                // Null input or an odd-length input (Substring cannot take 2 from 1) ends here
                // with null.
                return null;
            }
        }
        /// <summary>
        /// Expands each octal digit into its three-bit form. For example, "1231" becomes "001"
        /// "010" "011" "001" = "001010011001". The 32 digits of a 16-character tag become exactly
        /// 96 bits.
        /// </summary>
        private string ConvertToBinary3Bits(string Ps_ChangeToBinaryCode)
        {
            try
            {
                // Starts as null, so empty input returns null.
                string lstr_Return = null;
                char[] lc_ChangeToBinaryCode = Ps_ChangeToBinaryCode.ToCharArray();
                char lc_CodingToBinaryCode;
                foreach (char c in lc_ChangeToBinaryCode)
                {
                    lc_CodingToBinaryCode = c;
                    switch (lc_CodingToBinaryCode)
                    {
                        case '0':
                            lstr_Return = lstr_Return + "000";
                            break;
                        case '1':
                            lstr_Return = lstr_Return + "001";
                            break;
                        case '2':
                            lstr_Return = lstr_Return + "010";
                            break;
                        case '3':
                            lstr_Return = lstr_Return + "011";
                            break;
                        case '4':
                            lstr_Return = lstr_Return + "100";
                            break;
                        case '5':
                            lstr_Return = lstr_Return + "101";
                            break;
                        case '6':
                            lstr_Return = lstr_Return + "110";
                            break;
                        case '7':
                            lstr_Return = lstr_Return + "111";
                            break;


                        default:
                            // Any other character, such as 8, 9 or a letter passed through by the
                            // earlier step, is copied as-is. The result is then no longer pure
                            // bits, and it is two characters shorter than three bits per digit
                            // would give.
                            lstr_Return = lstr_Return + lc_CodingToBinaryCode;
                            break;
                    }
                }
                return lstr_Return;
            }
            catch (Exception)
            {
                // Only a null input reaches here, and the result is null.
                return null;
            }
        }
        /// <summary>
        /// Reads six bits at a time and writes each group as two octal digits; for example,
        /// "001010" becomes "12". This does the work of ConvertFromBinary3ToGARRIVELDefinedCode for
        /// two three-bit groups at once. Input whose length is not a multiple of 6 makes Substring
        /// throw on the last piece, and the method returns null.
        /// </summary>
        private string ConvertFromBinary6ToGARRIVELDefinedCode(string Ps_ChangeToGarrivelDefinedCode)
        {
            try
            {
                // Starts as null, so empty input returns null.
                string lstr_Return = null;
                string lstr_ChangeToGarrivelDefinedCode = Ps_ChangeToGarrivelDefinedCode;
                string lstr_ChangeToGarrivelDefinedCodeValue = "";
                while (lstr_ChangeToGarrivelDefinedCode.Length != 0)
                {
                    lstr_ChangeToGarrivelDefinedCodeValue = lstr_ChangeToGarrivelDefinedCode.Substring(0, 6);
                    switch (lstr_ChangeToGarrivelDefinedCodeValue)
                    {
                        case "000000":
                            lstr_Return = lstr_Return + "00";
                            break;
                        case "000001":
                            lstr_Return = lstr_Return + "01";
                            break;
                        case "000010":
                            lstr_Return = lstr_Return + "02";
                            break;
                        case "000011":
                            lstr_Return = lstr_Return + "03";
                            break;
                        case "000100":
                            lstr_Return = lstr_Return + "04";
                            break;
                        case "000101":
                            lstr_Return = lstr_Return + "05";
                            break;
                        case "000110":
                            lstr_Return = lstr_Return + "06";
                            break;
                        case "000111":
                            lstr_Return = lstr_Return + "07";
                            break;
                        case "001000":
                            lstr_Return = lstr_Return + "10";
                            break;
                        case "001001":
                            lstr_Return = lstr_Return + "11";
                            break;
                        case "001010":
                            lstr_Return = lstr_Return + "12";
                            break;
                        case "001011":
                            lstr_Return = lstr_Return + "13";
                            break;
                        case "001100":
                            lstr_Return = lstr_Return + "14";
                            break;
                        case "001101":
                            lstr_Return = lstr_Return + "15";
                            break;
                        case "001110":
                            lstr_Return = lstr_Return + "16";
                            break;
                        case "001111":
                            lstr_Return = lstr_Return + "17";
                            break;
                        case "010000":
                            lstr_Return = lstr_Return + "20";
                            break;
                        case "010001":
                            lstr_Return = lstr_Return + "21";
                            break;
                        case "010010":
                            lstr_Return = lstr_Return + "22";
                            break;
                        case "010011":
                            lstr_Return = lstr_Return + "23";
                            break;
                        case "010100":
                            lstr_Return = lstr_Return + "24";
                            break;
                        case "010101":
                            lstr_Return = lstr_Return + "25";
                            break;
                        case "010110":
                            lstr_Return = lstr_Return + "26";
                            break;
                        case "010111":
                            lstr_Return = lstr_Return + "27";
                            break;
                        case "011000":
                            lstr_Return = lstr_Return + "30";
                            break;
                        case "011001":
                            lstr_Return = lstr_Return + "31";
                            break;
                        case "011010":
                            lstr_Return = lstr_Return + "32";
                            break;
                        case "011011":
                            lstr_Return = lstr_Return + "33";
                            break;
                        case "011100":
                            lstr_Return = lstr_Return + "34";
                            break;
                        case "011101":
                            lstr_Return = lstr_Return + "35";
                            break;
                        case "011110":
                            lstr_Return = lstr_Return + "36";
                            break;
                        case "011111":
                            lstr_Return = lstr_Return + "37";
                            break;
                        case "100000":
                            lstr_Return = lstr_Return + "40";
                            break;
                        case "100001":
                            lstr_Return = lstr_Return + "41";
                            break;
                        case "100010":
                            lstr_Return = lstr_Return + "42";
                            break;
                        case "100011":
                            lstr_Return = lstr_Return + "43";
                            break;
                        case "100100":
                            lstr_Return = lstr_Return + "44";
                            break;
                        case "100101":
                            lstr_Return = lstr_Return + "45";
                            break;
                        case "100110":
                            lstr_Return = lstr_Return + "46";
                            break;
                        case "100111":
                            lstr_Return = lstr_Return + "47";
                            break;
                        case "101000":
                            lstr_Return = lstr_Return + "50";
                            break;
                        case "101001":
                            lstr_Return = lstr_Return + "51";
                            break;
                        case "101010":
                            lstr_Return = lstr_Return + "52";
                            break;
                        case "101011":
                            lstr_Return = lstr_Return + "53";
                            break;
                        case "101100":
                            lstr_Return = lstr_Return + "54";
                            break;
                        case "101101":
                            lstr_Return = lstr_Return + "55";
                            break;
                        case "101110":
                            lstr_Return = lstr_Return + "56";
                            break;
                        case "101111":
                            lstr_Return = lstr_Return + "57";
                            break;
                        case "110000":
                            lstr_Return = lstr_Return + "60";
                            break;
                        case "110001":
                            lstr_Return = lstr_Return + "61";
                            break;
                        case "110010":
                            lstr_Return = lstr_Return + "62";
                            break;
                        case "110011":
                            lstr_Return = lstr_Return + "63";
                            break;
                        case "110100":
                            lstr_Return = lstr_Return + "64";
                            break;
                        case "110101":
                            lstr_Return = lstr_Return + "65";
                            break;
                        case "110110":
                            lstr_Return = lstr_Return + "66";
                            break;
                        case "110111":
                            lstr_Return = lstr_Return + "67";
                            break;
                        case "111000":
                            lstr_Return = lstr_Return + "70";
                            break;
                        case "111001":
                            lstr_Return = lstr_Return + "71";
                            break;
                        case "111010":
                            lstr_Return = lstr_Return + "72";
                            break;
                        case "111011":
                            lstr_Return = lstr_Return + "73";
                            break;
                        case "111100":
                            lstr_Return = lstr_Return + "74";
                            break;
                        case "111101":
                            lstr_Return = lstr_Return + "75";
                            break;
                        case "111110":
                            lstr_Return = lstr_Return + "76";
                            break;
                        case "111111":
                            lstr_Return = lstr_Return + "77";
                            break;

                        default:
                            // A group that contains anything other than 0 and 1 is copied as its
                            // six raw characters.
                            lstr_Return = lstr_Return + lstr_ChangeToGarrivelDefinedCodeValue;
                            break;
                    }
                    // Drops the six characters just read; the loop ends when nothing is left.
                    lstr_ChangeToGarrivelDefinedCode = lstr_ChangeToGarrivelDefinedCode.Remove(0, 6);
                }
                return lstr_Return;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Inverse of ConvertToBinary3Bits: each three-bit group becomes one octal digit. 96 bits
        /// give 32 digits, two per tag character; for example, "001010" becomes "12". A length that
        /// is not a multiple of 3 makes Substring throw, and the result is null.
        /// </summary>
        private string ConvertFromBinary3ToGARRIVELDefinedCode(string Ps_ChangeToGarrivelDefinedCode)
        {
            try
            {
                // Starts as null, so empty input returns null, and the next stage turns that into
                // a decoding error.
                string lstr_Return = null;
                string lstr_ChangeToGarrivelDefinedCode = Ps_ChangeToGarrivelDefinedCode;
                string lstr_ChangeToGarrivelDefinedCodeValue = "";
                while (lstr_ChangeToGarrivelDefinedCode.Length != 0)
                {
                    lstr_ChangeToGarrivelDefinedCodeValue = lstr_ChangeToGarrivelDefinedCode.Substring(0, 3);

                    switch (lstr_ChangeToGarrivelDefinedCodeValue)
                    {
                        case "000":
                            lstr_Return = lstr_Return + "0";
                            break;
                        case "001":
                            lstr_Return = lstr_Return + "1";
                            break;
                        case "010":
                            lstr_Return = lstr_Return + "2";
                            break;
                        case "011":
                            lstr_Return = lstr_Return + "3";
                            break;
                        case "100":
                            lstr_Return = lstr_Return + "4";
                            break;
                        case "101":
                            lstr_Return = lstr_Return + "5";
                            break;
                        case "110":
                            lstr_Return = lstr_Return + "6";
                            break;
                        case "111":
                            lstr_Return = lstr_Return + "7";
                            break;
                        default:
                            // A group holding anything other than bits is copied as its three raw
                            // characters, which upsets the two-digit pairing in the next step.
                            lstr_Return = lstr_Return + lstr_ChangeToGarrivelDefinedCodeValue;
                            break;
                    }
                    // Drops the three characters just read.
                    lstr_ChangeToGarrivelDefinedCode = lstr_ChangeToGarrivelDefinedCode.Remove(0, 3);
                }
                return lstr_Return;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Expands each hex digit into four bits, so 24 hex digits become 96 bits. Only uppercase
        /// 'A'–'F' are matched; lowercase hex digits are copied as single characters, which
        /// shortens the result by three and shifts every later three-bit group.
        /// </summary>
        private string ConvertToBinary4Bits(string Ps_ChangeToBinaryCode)
        {
            try
            {
                // Starts as null, so empty input returns null.
                string lstr_Return = null;
                char[] lc_ChangeToBinaryCode = Ps_ChangeToBinaryCode.ToCharArray();
                char lc_CodingToBinaryCode;
                foreach (char c in lc_ChangeToBinaryCode)
                {
                    lc_CodingToBinaryCode = c;
                    switch (lc_CodingToBinaryCode)
                    {
                        case '0':
                            lstr_Return = lstr_Return + "0000";
                            break;
                        case '1':
                            lstr_Return = lstr_Return + "0001";
                            break;
                        case '2':
                            lstr_Return = lstr_Return + "0010";
                            break;
                        case '3':
                            lstr_Return = lstr_Return + "0011";
                            break;
                        case '4':
                            lstr_Return = lstr_Return + "0100";
                            break;
                        case '5':
                            lstr_Return = lstr_Return + "0101";
                            break;
                        case '6':
                            lstr_Return = lstr_Return + "0110";
                            break;
                        case '7':
                            lstr_Return = lstr_Return + "0111";
                            break;
                        case '8':
                            lstr_Return = lstr_Return + "1000";
                            break;
                        case '9':
                            lstr_Return = lstr_Return + "1001";
                            break;
                        case 'A':
                            lstr_Return = lstr_Return + "1010";
                            break;
                        case 'B':
                            lstr_Return = lstr_Return + "1011";
                            break;
                        case 'C':
                            lstr_Return = lstr_Return + "1100";
                            break;
                        case 'D':
                            lstr_Return = lstr_Return + "1101";
                            break;
                        case 'E':
                            lstr_Return = lstr_Return + "1110";
                            break;
                        case 'F':
                            lstr_Return = lstr_Return + "1111";
                            break;
                        default:
                            lstr_Return = lstr_Return + lc_CodingToBinaryCode;
                            break;
                    }
                }
                return lstr_Return;
            }
            catch (Exception)
            {
                // Only a null input reaches here, and the result is null.
                return null;
            }
        }
        /// <summary>
        /// Regroups a bit string four bits at a time into uppercase hex digits, so 96 bits give 24
        /// digits. For example, "001010011001" becomes "299", which is why every tag with the
        /// prefix "AP" begins with 299. A length that is not a multiple of 4 makes Substring throw
        /// on the last piece and returns null.
        /// </summary>
        private string ConvertToHexaDecimal(string Ps_ChangeToHexCode)
        {
            try
            {
                // Starts as null, so empty input returns null.
                string lstr_Return = null;
                string lstr_ChangeToHexCode = Ps_ChangeToHexCode;
                string lstr_CodingToHex = "";

                while (lstr_ChangeToHexCode.Length != 0)
                {
                    lstr_CodingToHex = lstr_ChangeToHexCode.Substring(0, 4);
                    switch (lstr_CodingToHex)
                    {
                        case "0000":
                            lstr_Return = lstr_Return + "0";
                            break;
                        case "0001":
                            lstr_Return = lstr_Return + "1";
                            break;
                        case "0010":
                            lstr_Return = lstr_Return + "2";
                            break;
                        case "0011":
                            lstr_Return = lstr_Return + "3";
                            break;
                        case "0100":
                            lstr_Return = lstr_Return + "4";
                            break;
                        case "0101":
                            lstr_Return = lstr_Return + "5";
                            break;
                        case "0110":
                            lstr_Return = lstr_Return + "6";
                            break;
                        case "0111":
                            lstr_Return = lstr_Return + "7";
                            break;
                        case "1000":
                            lstr_Return = lstr_Return + "8";
                            break;
                        case "1001":
                            lstr_Return = lstr_Return + "9";
                            break;
                        case "1010":
                            lstr_Return = lstr_Return + "A";
                            break;
                        case "1011":
                            lstr_Return = lstr_Return + "B";
                            break;
                        case "1100":
                            lstr_Return = lstr_Return + "C";
                            break;
                        case "1101":
                            lstr_Return = lstr_Return + "D";
                            break;
                        case "1110":
                            lstr_Return = lstr_Return + "E";
                            break;
                        case "1111":
                            lstr_Return = lstr_Return + "F";
                            break;
                        default:
                            // A group that contains anything other than bits is copied as its four
                            // raw characters.
                            lstr_Return = lstr_Return + lstr_CodingToHex;
                            break;
                    }
                    // Drops the four characters just converted.
                    lstr_ChangeToHexCode = lstr_ChangeToHexCode.Remove(0, 4);
                }
                return lstr_Return;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns a value from min up to max - 1, because Random.Next excludes its upper bound.
        /// For example, (111111, 999999) always gives six digits, and (1, 9) gives 1 to 8, never 0
        /// or 9.
        /// </summary>
        private int RandomNumber(int min, int max)
        {
            // A new Random is created on every call. On .NET Framework its default seed comes from
            // the system tick count, so instances made in quick succession can produce equal
            // values; the 50 ms pauses in EncodeTheTag put time between such calls.
            System.Random random = new System.Random();
            return random.Next(min, max);
        }
        /// <summary>
        /// Decodes a 24-hex-digit tag back to text: hex to 96 bits, bits to 32 octal digits, then
        /// digit pairs to characters up to the '?' marker, which drops the filler and random
        /// digits. A tag encoded from "AP12345" therefore comes back as "AP12345". Callers must
        /// tell a null result (bad length or null input) apart from the literal "Error in
        /// Decoding.".
        /// </summary>
        private string PerformDecodeOperation(string Ps_TagToDecode)
        {
            try
            {
                string ls_TagToDecode, ls_ActualData, ls_BinaryData, ls_GarrivelAsciiData;
                int buff;
                // 24 hex digits are 96 bits, which is 16 characters of six bits each; any other
                // length is rejected with null.
                if (Ps_TagToDecode.Length != 24)
                {
                    return null;
                }
                ls_TagToDecode = Ps_TagToDecode;
                // Only uppercase hex is handled cleanly; see ConvertToBinary4Bits for what
                // lowercase digits do.
                ls_BinaryData = ConvertToBinary4Bits(ls_TagToDecode);
                ls_GarrivelAsciiData = ConvertFromBinary3ToGARRIVELDefinedCode(ls_BinaryData);
                ls_ActualData = ConvertFromGARRIVELDefinedCodeToActualData(ls_GarrivelAsciiData);
                // A null from the final stage, including a tag whose first character is '?',
                // becomes the fixed text "Error in Decoding." rather than null.
                if (ls_ActualData == null)
                {
                    return "Error in Decoding.";
                }
                else
                {
                    return ls_ActualData;
                }
            }
            catch (Exception)
            {
                // A null input throws on Length and ends here with null.
                return null;
            }
        }
        /// <summary>
        /// Runs the same decode chain but through the two-argument conversion, which keeps '?' and
        /// everything after it. A well-formed tag therefore decodes to all 16 characters, such as
        /// "AP12345?0" followed by seven random digits.
        /// </summary>
        private string PerformDecodeOperation(string Ps_TagToDecode, bool Pb_ReturnFullNumber)
        {
            try
            {
                string ls_TagToDecode, ls_ActualData, ls_BinaryData, ls_GarrivelAsciiData;
                int buff;
                // Same length rule: anything other than 24 hex digits returns null.
                if (Ps_TagToDecode.Length != 24)
                {
                    return null;
                }
                ls_TagToDecode = Ps_TagToDecode;
                ls_BinaryData = ConvertToBinary4Bits(ls_TagToDecode);
                ls_GarrivelAsciiData = ConvertFromBinary3ToGARRIVELDefinedCode(ls_BinaryData);
                ls_ActualData = ConvertFromGARRIVELDefinedCodeToActualData(ls_GarrivelAsciiData, Pb_ReturnFullNumber);
                // A failed conversion becomes the text "Error in Decoding.", as in the
                // one-argument overload.
                if (ls_ActualData == null)
                {
                    return "Error in Decoding.";
                }
                else
                {
                    return ls_ActualData;
                }
            }
            catch (Exception)
            {
                // A null input ends here with null.
                return null;
            }
        }
        /// <summary>
        /// Maps one two-hex-digit string to a single character. For 00–0F the result is the hex
        /// digit itself (0A gives "A"), while G–Z, a–y and the listed symbols use their ASCII codes
        /// (47 gives "G", 3F gives "?"). Any string not listed, including longer or lowercase-hex
        /// input, returns null.
        /// </summary>
        private string DecodeFromHexToActualValue(string Ps_EncodedData)
        {
            try
            {
                // Stays null when no case matches. Because only one case runs, appending to null
                // in the later cases gives the same single character as assigning it.
                string lstr_Return = null;
                switch (Ps_EncodedData)
                {
                    case "00":
                        lstr_Return = "0";
                        break;
                    case "01":
                        lstr_Return = "1";
                        break;
                    case "02":
                        lstr_Return = "2";
                        break;
                    case "03":
                        lstr_Return = "3";
                        break;
                    case "04":
                        lstr_Return = "4";
                        break;
                    case "05":
                        lstr_Return = "5";
                        break;
                    case "06":
                        lstr_Return = "6";
                        break;
                    case "07":
                        lstr_Return = "7";
                        break;
                    case "08":
                        lstr_Return = "8";
                        break;
                    case "09":
                        lstr_Return = "9";
                        break;
                    case "0A":
                        lstr_Return = "A";
                        break;
                    case "0B":
                        lstr_Return = "B";
                        break;
                    case "0C":
                        lstr_Return = "C";
                        break;
                    case "0D":
                        lstr_Return = "D";
                        break;
                    case "0E":
                        lstr_Return = "E";
                        break;
                    case "0F":
                        lstr_Return = "F";
                        break;
                    case "47":
                        lstr_Return = "G";
                        break;
                    case "48":
                        lstr_Return = "H";
                        break;
                    case "49":
                        lstr_Return = "I";
                        break;
                    case "4A":
                        lstr_Return = "J";
                        break;
                    case "4B":
                        lstr_Return = "K";
                        break;
                    case "4C":
                        lstr_Return = "L";
                        break;
                    case "4D":
                        lstr_Return = "M";
                        break;
                    case "4E":
                        lstr_Return = "N";
                        break;
                    case "4F":
                        lstr_Return = "O";
                        break;
                    case "50":
                        lstr_Return = "P";
                        break;
                    case "51":
                        lstr_Return = "Q";
                        break;
                    case "52":
                        lstr_Return = "R";
                        break;
                    case "53":
                        lstr_Return = "S";
                        break;
                    case "54":
                        lstr_Return = "T";
                        break;
                    case "55":
                        lstr_Return = "U";
                        break;
                    case "56":
                        lstr_Return = "V";
                        break;
                    case "57":
                        lstr_Return = "W";
                        break;
                    case "58":
                        lstr_Return = "X";
                        break;
                    case "59":
                        lstr_Return = "Y";
                        break;
                    case "5A":
                        lstr_Return = "Z";
                        break;
                    case "61":
                        lstr_Return = lstr_Return + "a";
                        break;
                    case "62":
                        lstr_Return = lstr_Return + "b";
                        break;
                    case "63":
                        lstr_Return = lstr_Return + "c";
                        break;
                    case "64":
                        lstr_Return = lstr_Return + "d";
                        break;
                    case "65":
                        lstr_Return = lstr_Return + "e";
                        break;
                    case "66":
                        lstr_Return = lstr_Return + "f";
                        break;
                    case "67":
                        lstr_Return = lstr_Return + "g";
                        break;
                    case "68":
                        lstr_Return = lstr_Return + "h";
                        break;
                    case "69":
                        lstr_Return = lstr_Return + "i";
                        break;
                    case "6A":
                        lstr_Return = lstr_Return + "j";
                        break;
                    case "6B":
                        lstr_Return = lstr_Return + "k";
                        break;
                    case "6C":
                        lstr_Return = lstr_Return + "l";
                        break;
                    case "6D":
                        lstr_Return = lstr_Return + "m";
                        break;
                    case "6E":
                        lstr_Return = lstr_Return + "n";
                        break;
                    case "6F":
                        lstr_Return = lstr_Return + "o";
                        break;
                    case "70":
                        lstr_Return = lstr_Return + "p";
                        break;
                    case "71":
                        lstr_Return = lstr_Return + "q";
                        break;
                    case "72":
                        lstr_Return = lstr_Return + "r";
                        break;
                    case "73":
                        lstr_Return = lstr_Return + "s";
                        break;
                    case "74":
                        lstr_Return = lstr_Return + "t";
                        break;
                    case "75":
                        lstr_Return = lstr_Return + "u";
                        break;
                    case "76":
                        lstr_Return = lstr_Return + "v";
                        break;
                    case "77":
                        lstr_Return = lstr_Return + "w";
                        break;
                    case "78":
                        lstr_Return = lstr_Return + "x";
                        break;
                    case "79":
                        lstr_Return = lstr_Return + "y";
                        break;
                    case "8A":
                        lstr_Return = lstr_Return + "z";
                        break;
                    case "5B":
                        lstr_Return = lstr_Return + "[";
                        break;
                    case "5C":
                        lstr_Return = lstr_Return + "\\";
                        break;
                    case "5D":
                        lstr_Return = lstr_Return + "]";
                        break;
                    case "5E":
                        lstr_Return = lstr_Return + "^";
                        break;
                    case "5F":
                        lstr_Return = lstr_Return + "_";
                        break;
                    case "7B":
                        lstr_Return = lstr_Return + "{";
                        break;
                    case "7C":
                        lstr_Return = lstr_Return + "|";
                        break;
                    case "7D":
                        lstr_Return = lstr_Return + "}";
                        break;
                    case "7E":
                        lstr_Return = lstr_Return + "~";
                        break;
                    case "21":
                        lstr_Return = lstr_Return + "!";
                        break;
                    case "23":
                        lstr_Return = lstr_Return + "#";
                        break;
                    case "24":
                        lstr_Return = lstr_Return + "$";
                        break;
                    case "25":
                        lstr_Return = lstr_Return + "%";
                        break;
                    case "26":
                        lstr_Return = lstr_Return + "&";
                        break;
                    case "28":
                        lstr_Return = lstr_Return + "(";
                        break;
                    case "29":
                        lstr_Return = lstr_Return + ")";
                        break;
                    case "2A":
                        lstr_Return = lstr_Return + "*";
                        break;
                    case "2B":
                        lstr_Return = lstr_Return + "+";
                        break;
                    case "2C":
                        lstr_Return = lstr_Return + ",";
                        break;
                    case "2D":
                        lstr_Return = lstr_Return + "-";
                        break;
                    case "2E":
                        lstr_Return = lstr_Return + ".";
                        break;
                    case "2F":
                        lstr_Return = lstr_Return + "/";
                        break;
                    case "3A":
                        lstr_Return = lstr_Return + ":";
                        break;
                    case "3B":
                        lstr_Return = lstr_Return + ";";
                        break;
                    case "3C":
                        lstr_Return = lstr_Return + "<";
                        break;
                    case "3D":
                        lstr_Return = lstr_Return + "=";
                        break;
                    case "3E":
                        lstr_Return = lstr_Return + ">";
                        break;
                    case "3F":
                        lstr_Return = lstr_Return + "?";
                        break;
                    case "40":
                        lstr_Return = lstr_Return + "@";
                        break;

                }
                // Returns the one mapped character, or null for an unlisted code.
                return lstr_Return;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Builds the filler tables used by EncodeTheTag. gdt_RandomNumber gets 62 single
        /// characters (ten digits, 26 letters, 26 symbols). gdt_TotalRandomNumber then gets those
        /// 62 at rows 0–61, followed by every ordered pair, 3844 rows, for 3906 rows in all. Every
        /// symbol here has a code in ConvertToGARRIVELDefinedCode, and '?' is not among them, so a
        /// filler never contains the end marker.
        /// </summary>
        private void AddSPC()
        {
            try
            {
                string num = null;
                // Digits go first, so rows 0–9 are '0'–'9'. The first encode on a control, with
                // gi_DataPrinted at 0, draws "0".
                for (int i = 0; i <= 9; i++)
                {
                    this.gdt_RandomNumber.Rows.Add(i.ToString());
                }
                // Letters A–Z fill rows 10–35.
                for (char c = 'A'; c <= 'Z'; c = (char)(c + 1))
                {
                    this.gdt_RandomNumber.Rows.Add(c.ToString());
                }
                // The 26 symbols fill rows 36–61. Each one maps to a two-digit code, so a filler
                // always adds exactly two octal digits per character.
                num = " ";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "[";
                this.gdt_RandomNumber.Rows.Add(num);
                num = @"\";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "]";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "^";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "_";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "{";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "|";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "}";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "~";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "!";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "#";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "$";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "%";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "&";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "(";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "*";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "+";
                this.gdt_RandomNumber.Rows.Add(num);
                num = ",";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "-";
                this.gdt_RandomNumber.Rows.Add(num);
                num = ".";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "/";
                this.gdt_RandomNumber.Rows.Add(num);
                num = ":";
                this.gdt_RandomNumber.Rows.Add(num);
                num = ";";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "@";
                this.gdt_RandomNumber.Rows.Add(num);
                num = "=";
                this.gdt_RandomNumber.Rows.Add(num);
                string ls_SecondChar = null;
                string ls_FullStr = null;

                // The singles are copied first, so rows 0–61 of both tables hold the same
                // characters.
                foreach (DataRow dr in this.gdt_RandomNumber.Rows)
                {
                    this.gdt_TotalRandomNumber.Rows.Add(dr[0].ToString());
                }
                // The outer row gives the first character and the inner row the second. Row 62 is
                // "00", row 63 is "01", and row 62 + 62·a + b holds entry a followed by entry b;
                // for example, row 682 = 62 + 62·10 + 0 is "A0".
                foreach (DataRow dr1 in this.gdt_RandomNumber.Rows)
                {
                    ls_SecondChar = dr1[0].ToString();

                    foreach (DataRow dr11 in this.gdt_RandomNumber.Rows)
                    {
                        ls_FullStr = ls_SecondChar + dr11[0].ToString();
                        this.gdt_TotalRandomNumber.Rows.Add(ls_FullStr);
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Turns prefix plus serial into the 24 hex digits written to the tag. It appends '?', adds
        /// a filler chosen by gi_DataPrinted, tops up to 16 characters with random digits, then
        /// maps characters to octal pairs, pairs to bits, and bits to hex. For example, "AP12345"
        /// becomes "AP12345?" (8 characters), takes filler "0" (9), then gets six random digits
        /// plus one more (16), giving 32 octal digits, 96 bits and 24 hex digits.
        /// </summary>
        private string EncodeTheTag(string Ps_SerialNo)
        {
            try
            {
                string finalTag,
                  matchingChars,
                  altCode,
                  binaryCode;
                // Empty input returns null, which the print methods report as "Error While
                // Encoding". They always pass at least the two-character prefix.
                if (Ps_SerialNo == "")
                {
                    return null;
                }
                int stringLength, randomone, randomtwo, randomthree;
                string missingchars = "";

                randomone = 0;
                randomtwo = 0;
                randomthree = 0;
                // The first encode on this control builds the filler tables; later calls reuse
                // them.
                if (this.gdt_RandomNumber.Rows.Count == 0)
                {
                    AddSPC();
                }
                // The marker ends the real data. The one-argument decoder stops at its code "75",
                // so everything after it is padding, and a serial that itself contains '?' decodes
                // only up to that point.
                Ps_SerialNo = Ps_SerialNo + "?";
                // An input of 15 characters is 16 with the marker, so it skips this block: it
                // takes no filler and does not advance the counter.
                if (Ps_SerialNo.Length <= 15)
                {
                    // An input of 14 characters is 15 here and has room for only one more
                    // character, so only the last character of the entry is kept; for example, row
                    // 62 "00" adds "0".
                    if (Ps_SerialNo.Length == 15)
                    {
                        string newString = this.gdt_TotalRandomNumber.Rows[gi_DataPrinted][0].ToString();
                        newString = newString.Substring(newString.Length - 1, 1);
                        Ps_SerialNo += newString;
                    }
                    else
                    {
                        // Shorter inputs take the whole entry: one character while the counter is
                        // below 62, two characters after that.
                        Ps_SerialNo = Ps_SerialNo + this.gdt_TotalRandomNumber.Rows[gi_DataPrinted][0].ToString();
                    }

                    // Once the counter has reached 3844 it returns to 62, so after the first 3845
                    // encodes it cycles through the two-character rows 62 to 3844.
                    if (gi_DataPrinted >= 3844)
                    {
                        this.gi_DataPrinted = 62;
                    }
                    else
                    {
                        this.gi_DataPrinted = this.gi_DataPrinted + 1;
                    }
                }

                // For inputs of up to 15 characters the length here is between 3 and 16; only an
                // input longer than 15 can exceed 16.
                stringLength = Ps_SerialNo.Length;
                if (stringLength != 16)
                {
                    // Each case fills exactly the gap to 16 with digits. For example, length 9
                    // gets 6 + 1 = 7 digits, and length 5 gets 6 + 5 = 11. The lower bounds such
                    // as 111111 and 11111 keep each random number at its full digit count, so the
                    // sum always comes out at 16.
                    switch (stringLength)
                    {
                        case 2:
                            randomone = RandomNumber(111111, 999999);
                            // Spaces out the Random instances created by RandomNumber, which on
                            // .NET Framework are seeded from the tick count; without the pause,
                            // two draws in a row can return the same number.
                            System.Threading.Thread.Sleep(50);
                            randomtwo = RandomNumber(111111, 999999);
                            System.Threading.Thread.Sleep(50);
                            randomthree = RandomNumber(11, 99);
                            missingchars = randomone.ToString() + randomtwo.ToString() + randomthree.ToString();
                            break;
                        case 3:
                            randomone = RandomNumber(111111, 999999);
                            System.Threading.Thread.Sleep(50);
                            randomtwo = RandomNumber(111111, 999999);
                            System.Threading.Thread.Sleep(50);
                            randomthree = RandomNumber(1, 9);
                            missingchars = randomone.ToString() + randomtwo.ToString() + randomthree.ToString();
                            break;
                        case 4:
                            randomone = RandomNumber(111111, 999999);
                            System.Threading.Thread.Sleep(50);
                            randomtwo = RandomNumber(111111, 999999);
                            missingchars = randomone.ToString() + randomtwo.ToString();
                            break;
                        case 5:
                            randomone = RandomNumber(111111, 999999);
                            System.Threading.Thread.Sleep(50);
                            randomtwo = RandomNumber(11111, 99999);
                            missingchars = randomone.ToString() + randomtwo.ToString();
                            break;
                        case 6:
                            randomone = RandomNumber(111111, 999999);
                            System.Threading.Thread.Sleep(50);
                            randomtwo = RandomNumber(1111, 9999);
                            missingchars = randomone.ToString() + randomtwo.ToString();
                            break;
                        case 7:
                            randomone = RandomNumber(111111, 999999);
                            System.Threading.Thread.Sleep(50);
                            randomtwo = RandomNumber(111, 999);
                            missingchars = randomone.ToString() + randomtwo.ToString();
                            break;
                        case 8:
                            randomone = RandomNumber(111111, 999999);
                            System.Threading.Thread.Sleep(50);
                            randomtwo = RandomNumber(11, 99);
                            missingchars = randomone.ToString() + randomtwo.ToString();
                            break;
                        case 9:
                            randomone = RandomNumber(111111, 999999);
                            System.Threading.Thread.Sleep(50);
                            randomtwo = RandomNumber(1, 9);
                            missingchars = randomone.ToString() + randomtwo.ToString();
                            break;
                        case 10:
                            randomone = RandomNumber(111111, 999999);
                            missingchars = randomone.ToString();
                            break;
                        case 11:
                            randomone = RandomNumber(11111, 99999);
                            missingchars = randomone.ToString();
                            break;
                        case 12:
                            randomone = RandomNumber(1111, 9999);
                            missingchars = randomone.ToString();
                            break;
                        case 13:
                            randomone = RandomNumber(111, 999);
                            missingchars = randomone.ToString();
                            break;
                        case 14:
                            randomone = RandomNumber(11, 99);
                            missingchars = randomone.ToString();
                            break;
                        case 15:
                            randomone = RandomNumber(1, 9);
                            missingchars = randomone.ToString();
                            break;
                        default:
                            // Lengths over 16 get no padding, and with no truncation the result
                            // then has more than 24 hex digits.
                            missingchars = "";
                            break;
                    }
                    finalTag = Ps_SerialNo + missingchars;
                }
                else
                {
                    finalTag = Ps_SerialNo;
                }
                // Each of the 16 characters becomes two octal digits, 32 in all, as long as every
                // character has a code.
                altCode = ConvertToGARRIVELDefinedCode(finalTag);

                // 32 octal digits become 96 bits.
                binaryCode = ConvertToBinary3Bits(altCode);
                // 96 bits regroup into 24 hex digits. A failure in any step shows up as null here,
                // because each converter returns null when it throws.
                matchingChars = ConvertToHexaDecimal(binaryCode);
                return matchingChars;
            }
            catch (Exception ex)
            {
                // Any exception, for example from indexing filler tables that were not fully
                // built, makes the encode return null, which the print methods report as "Error
                // While Encoding".
                return null;
            }
        }
    }
}
