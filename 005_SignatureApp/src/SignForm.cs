/*
 * Collects up to two handwritten signatures for one document record in a MySQL table, in a modal
 * Windows Forms dialog that hosts two WPF ink canvases. A caller sets the public connection,
 * column and file fields, then calls BeginInit. BeginInit builds the canvases and, when everything
 * is set, calls Display, which loads any existing row and opens the dialog. Changes to ink or
 * names clear isLastSaved. Saving writes each canvas to an ISF file and buffer and a cropped JPEG
 * under ImagePath, then inserts or updates the row depending on InsertFlag; Exit and Escape run
 * this save flow while edits are unsaved.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Drawing.Imaging;
using System.Data;
using MySql.Data.MySqlClient;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using InkCanvas = System.Windows.Controls.InkCanvas;
using InkCanvasStrokeCollectedEventHandler = System.Windows.Controls.InkCanvasStrokeCollectedEventHandler;
using InkCanvasStrokeCollectedEventArgs = System.Windows.Controls.InkCanvasStrokeCollectedEventArgs;

namespace SignatureApp
{
    /// <summary>
    /// AutoDual exposes the class to COM callers through a dual interface, so its public fields and
    /// methods are what such a caller sets before calling BeginInit.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class SignForm : Form
    {
        /// <summary>
        /// Hosts that place the WPF ink canvases inside the Windows Forms tab pages; host1 carries
        /// ic1 on tab A and host2 carries ic2 on tab B.
        /// </summary>
        ElementHost host1;
        ElementHost host2;
        /// <summary>
        /// Canvas for person A; the save flow requires ink here before anything is written.
        /// </summary>
        InkCanvas ic1;
        /// <summary>
        /// Canvas for person B; it may stay blank when person B's name is also blank.
        /// </summary>
        InkCanvas ic2;
        System.Windows.Media.SolidColorBrush m_brushBack;
        /// <summary>
        /// Window handle of the intended parent, held as decimal text; SignForm_Load converts it
        /// with Convert.ToInt32, so non-numeric text throws there.
        /// </summary>
        public string MdiHandle;
        /// <summary>
        /// These buffers are replaced wholesale by GetISFbytes after a save, and reset when a
        /// canvas is cleared. An ISF buffer with no ink stays empty, so a blank canvas is stored
        /// as no bytes and loads back empty; the JPEG sizes are only a placeholder length.
        /// </summary>
        private byte[] ISFbytesA = new byte[0];
        private byte[] JPEGbytesA = new byte[10000];
        private byte[] ISFbytesB = new byte[0];
        private byte[] JPEGbytesB = new byte[10000];

        /// <summary>
        /// Stamp values written as creation date, time and user by InsertSignature and reused as
        /// the modified stamp by UpdateSignature, so the caller sets them to the current values
        /// before saving.
        /// </summary>
        public int CreationDate;
        public int CreationTime;
        public int CreationUserCode;
        /// <summary>
        /// Rebuilt from the four credential fields in both BeginInit and Display, so changes to
        /// those fields take effect at the next Display.
        /// </summary>
        string ConnectionString;
        MySqlConnection cn = new MySqlConnection();
        /// <summary>
        /// Receives the query result in Display; only row 0 is read.
        /// </summary>
        DataTable dt;
        public string ServerName = "";
        public string UserID = "";
        public string Password = "";
        public string DatabaseName = "";
        /// <summary>
        /// Table and column names are spliced directly into the INSERT and UPDATE text, so they
        /// must be valid identifiers in the target table.
        /// </summary>
        public string TableName="SignatureTable";
        public string IDColumnName = "DocumentOwnCode";
        //person A
        public string PersonColumnNameA="PersonNameA";
        /// <summary>
        /// The Display query selects fixed column names, so dr[ISFImageColumnNameA] only resolves
        /// while this field matches the selected name SignatureA; the same holds for
        /// ISFImageColumnNameB.
        /// </summary>
        public string ISFImageColumnNameA="SignatureA";
        public string SignaturePathColNameA="SignatureFileNameA";
        public string ImagePathColNameA="ImageFileNameA";
        //person B
        public string PersonColumnNameB = "PersonNameB";
        public string ISFImageColumnNameB="SignatureB";
        public string SignaturePathColNameB="SignatureFileNameB";
        public string ImagePathColNameB="ImageFileNameB";

        Label label1;
        Label label2;
        Label label3;
        Label label4;
        Label label5;
        Label label6;
        Label lbl_CreatedBy;
        Label lbl_Modifiedby;
        Label lbl_createdOn;
        Label lbl_ModifiedOn;
        Label lbl_CreatedAt;
        Button SaveButton;
        Label lbl_ModifiedAt;
        Button Cancel_Button;
        Panel InfoPanel;
        /// <summary>
        /// Key of the row to load and save; BeginInit only proceeds when it is greater than zero,
        /// and it is reported as unset when it is exactly zero.
        /// </summary>
        public int DocumentOwnCode=0;
        /// <summary>
        /// 1 makes the dialog read-only (canvases and name boxes disabled, Save hidden) and also
        /// stops Exit from triggering a save.
        /// </summary>
        public int ViewOnlyFlag=0;
        /// <summary>
        /// Root folder; ISF files go in its ISF subfolder and JPEG files in its JPEG subfolder,
        /// both created on demand.
        /// </summary>
        public string ImagePath="";
        /// <summary>
        /// Base of every saved file name (suffixes _A.isf, _B.isf, _A.jpg, _B.jpg) and the source
        /// of the window title and the save prompt text.
        /// </summary>
        public string ImageFileName="";
        TabControl tab_Main;
        TabPage tab_PersonA;
        TabPage tab_PersonB;
        /// <summary>
        /// Becomes the header text of tab A in BeginInit, so it must be set before that call.
        /// </summary>
        public string CompName="Company";

        Label lbl_PersonName_A;
        TextBox txt_PersonName_A;
        TextBox txt_PersonName_B;
        Label lbl_PersonName_B;
        Label lbl_Person1;
        Label lbl_Person2;
        /// <summary>
        /// Database that holds the UserMst table, joined in Display to turn creator and modifier
        /// user codes into login names.
        /// </summary>
        public string ProgramDatabaseName="";
        /// <summary>
        /// Win32 SetParent re-parents the form's native window under another window handle.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// 1 means no row exists yet and a save inserts; Display sets it to 0 once a row is found,
        /// so later saves update.
        /// </summary>
        int InsertFlag = 1;
        /// <summary>
        /// False once ink is collected or a name is typed; true again after a successful insert or
        /// update, or right after Display fills the names.
        /// </summary>
        bool isLastSaved = true;

        Button ClearButton1;
        Button ClearButton2;

        private System.ComponentModel.IContainer components = null;

        public SignForm()
        {
            // The designer controls must exist before BeginInit runs, because BeginInit writes
            // tab_PersonA.Text and adds hosts to the tab pages.
            InitializeComponent();
            dt = new DataTable();
        }
        /// <summary>
        /// Reads every public field once, so the caller must set them all first. When the fields
        /// are complete, control passes to Display, which ends in ShowDialog; BeginInit therefore
        /// does not return until the dialog closes.
        /// </summary>
        public void BeginInit()
        {
            try
            {
                //set tab A header to CompName
                tab_PersonA.Text = CompName;

                m_brushBack = new System.Windows.Media.SolidColorBrush();
                ConnectionString = "server=" + ServerName + ";user = "
                + UserID + ";Password=" + Password
                + ";database=" + DatabaseName;
                ic1 = new InkCanvas();
                ic2 = new InkCanvas();//standardised for both persons to use
                host1 = new ElementHost();
                host2 = new ElementHost();//standardised for both persons to use
                // Uses non-short-circuit &, so every condition is evaluated; the result matches &&
                // because each operand is a plain bool.
                if ((ServerName.Length > 0 &
                    UserID.Length > 0 &
                    Password.Length > 0 &
                    DatabaseName.Length > 0 &
                    DocumentOwnCode > 0))
                {
                    cn = new MySqlConnection(ConnectionString);
                
                    ImageBrush myBrush = new ImageBrush();
                    // The background picture is loaded from the process's current working
                    // directory, not the executable's folder; a missing file throws and is
                    // reported by the catch below.
                    myBrush.ImageSource = new BitmapImage(new Uri(Directory.GetCurrentDirectory() + "\\sigimg.jpg", System.UriKind.Absolute));
                    // UniformToFill scales the picture to cover the whole 750 by 370 canvas,
                    // cropping any overflow.
                    myBrush.Stretch = Stretch.UniformToFill;
                
                    ImageBrush mybrush2 = new ImageBrush();
                    mybrush2.ImageSource = new BitmapImage(new Uri(Directory.GetCurrentDirectory() + "\\sigimg.jpg", System.UriKind.Absolute));
                    mybrush2.Stretch = Stretch.UniformToFill;
                    ic1.Width = 750;
                    ic1.Height = 370;
                    // Pen tip of 4 by 4 device-independent units for every new stroke.
                    ic1.DefaultDrawingAttributes.Width = 4;
                    ic1.DefaultDrawingAttributes.Height = 4;
                    ic1.Background = myBrush;
                    ic1.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    ic1.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    // Both canvases share the same three handlers; the handlers tell them apart by
                    // comparing the sender with ic1 and ic2.
                    ic1.StrokeCollected += new InkCanvasStrokeCollectedEventHandler(Canvas_StrokeCollected);
                
                    ic1.StylusUp += new System.Windows.Input.StylusEventHandler(Canvas_StylusUp);
                    ic1.MouseUp += new System.Windows.Input.MouseButtonEventHandler(Canvas_MouseUp);
                
                    host1.Width = 750;
                    host1.Height = 370;
                    // Offset 50 pixels down leaves room for the name box at the top of the tab and
                    // puts the canvas under the "(Sign Here)" label at the same point.
                    host1.Location = new System.Drawing.Point(20, 50);
                    host1.Child = ic1;
                    tab_PersonA.Controls.Add(host1);
                    tab_PersonA.BorderStyle = BorderStyle.FixedSingle;
                
                    ic2.Width = 750;
                    ic2.Height = 370;
                    ic2.DefaultDrawingAttributes.Width = 4;
                    ic2.DefaultDrawingAttributes.Height = 4;
                    ic2.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    ic2.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    ic2.StrokeCollected += new InkCanvasStrokeCollectedEventHandler(Canvas_StrokeCollected);
                    ic2.StylusUp += new System.Windows.Input.StylusEventHandler(Canvas_StylusUp);
                    ic2.MouseUp += new System.Windows.Input.MouseButtonEventHandler(Canvas_MouseUp);
                    ic2.Background = mybrush2;
                    host2.Width = 750;
                    host2.Height = 370;
                    host2.Location = new System.Drawing.Point(20, 50);
                    host2.Child = ic2;
                
                    tab_PersonB.Controls.Add(host2);
                    // Read-only mode hides the prompts, Clear and Save, and disables ink input, so
                    // the loaded signatures can only be viewed.
                    if (ViewOnlyFlag == 1)
                    {
                        lbl_Person1.Visible = false;
                        lbl_Person2.Visible = false;
                        ClearButton1.Visible = false;
                        ClearButton2.Visible = false;
                        ic1.IsEnabled=false;
                        ic2.IsEnabled=false;
                        txt_PersonName_A.Enabled = false;
                        txt_PersonName_B.Enabled = false;
                        SaveButton.Visible=false;
                        SaveButton.Enabled = false;
                    }
                
                
                    // The title is set before Display, because Display blocks in ShowDialog until
                    // the form closes.
                    SetWindowTitle();
                    Display();
                }
                else if(DocumentOwnCode == 0)
                {
                    System.Windows.MessageBox.Show("Document Code not set.");
                
                }
                else
                {
                    // Collects the names of the empty credential fields. For example, empty
                    // ServerName and Password give "ServerName,Password,", which is trimmed to
                    // "ServerName,Password" and, because it holds a comma, produces "...as
                    // ServerName,Password are not set".
                    String cantOpenReason=null;
                    if (ServerName.Length == 0)
                        cantOpenReason = "ServerName,";
                    if (UserID.Length == 0)
                        cantOpenReason += "UserId,";
                    if (Password.Length == 0)
                        cantOpenReason += "Password,";
                    if (DatabaseName.Length == 0)
                        cantOpenReason += "DatabaseName";
                        
                    cantOpenReason = cantOpenReason.EndsWith(",") ? cantOpenReason.Substring(0, cantOpenReason.Length - 1) : cantOpenReason;
                    if (cantOpenReason.Contains(','))
                        cantOpenReason += " are";
                    else
                        cantOpenReason += " is";
                    System.Windows.MessageBox.Show("Cannot open connection as " + cantOpenReason + " not set");

                }
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show(this.Name + " : " + Ex.Message, Ex.GetType().ToString());
            }
        }
        /// <summary>
        /// A mouse release on either canvas moves focus to person A's name box.
        /// </summary>
        private void Canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Focus lands on person A's box even when the ink was on canvas B.
            txt_PersonName_A.Focus();
        }
        /// <summary>
        /// A stylus lift on either canvas moves focus to Save, so Enter or Space can trigger the
        /// save next.
        /// </summary>
        private void Canvas_StylusUp(object sender, System.Windows.Input.StylusEventArgs e)
        {
            SaveButton.Focus();
        }
        /// <summary>
        /// Each finished stroke enables the Clear button of the canvas that raised it and marks the
        /// form as having unsaved changes.
        /// </summary>
        private void Canvas_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            try
            {   
                InkCanvas i = (InkCanvas)sender;
                if (i.Equals(ic1))
                    ClearButton1.Enabled = true;
                else if (i.Equals(ic2))
                    ClearButton2.Enabled = true;
                if (isLastSaved == true)
                    isLastSaved = false;
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show(this.Name + " : " + Ex.Message, Ex.GetType().ToString());
            }
        }

        /// <summary>
        /// Shared by both Clear buttons. The canvas is picked by button name, so any button not
        /// named ClearButton1 clears ic2. Nothing happens, not even a prompt, when that canvas
        /// already has no strokes.
        /// </summary>
        private void ClearButton_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            InkCanvas FItoClear;
            MessageBoxResult result;
            if (b.Name.ToString().Equals("ClearButton1"))
                FItoClear = ic1;
            else
                FItoClear = ic2;
            if (FItoClear.Strokes.Count > 0)
            {
                result = MessageBoxResult.None;
                result = System.Windows.MessageBox.Show("Do you really want to Clear the Signature?",
                    "Clear Signature", MessageBoxButton.YesNo);
                // Compares the enum's name text, which is "Yes" only for MessageBoxResult.Yes.
                if (result.ToString() == "Yes")
                {
                    FItoClear.Strokes.Clear();
                    
                    // With the canvas now empty there is nothing left to clear, so the button
                    // stays disabled until the next stroke.
                    b.Enabled=false;
                    if (b.Name.ToString().Equals("ClearButton1"))
                    {
                        // Resetting the buffer matters because GetISFbytes leaves the buffer
                        // untouched for a blank canvas; without this reset, a later save would
                        // store the cleared ink again.
                        ISFbytesA = new byte[0];
                        JPEGbytesA = new byte[10000];
                    }
                    else
                    {
                        ISFbytesB = new byte[0];
                        JPEGbytesB = new byte[10000];
                    }

                }
            }
        }
        /// <summary>
        /// Queries the row for DocumentOwnCode, fills both canvases, names and audit labels when a
        /// row exists, and then shows the form modally. In read-only mode a missing row returns
        /// after a message, without showing the form.
        /// </summary>
        public void Display()
        {
            try
            {
                ConnectionString = "server=" + ServerName + ";user = "
                + UserID + ";Password=" + Password
                + ";database=" + DatabaseName;
                cn = new MySqlConnection(ConnectionString);
                // The connection is closed again before ShowDialog, so it is not held open while
                // the user signs.
                cn.Open();
                MySqlCommand cmd = new MySqlCommand("", cn);

                // Dates are stored as a day count added in SQL to a fixed base date, and times as
                // hundredths of a second. For example, CreationTime 4500000 becomes 45000 seconds,
                // which %r shows as 12:30:00 PM. The user table is left-joined twice, once for the
                // creator and once for the modifier, so a missing user gives an empty name rather
                // than dropping the row.
                cmd.CommandText = @"select PersonNameA,SignatureA,PersonNameB,SignatureB,U1.Login as CreateUserName," +
                		@"DATE_FORMAT(INTERVAL CreationDate DAY + '1800-12-28','%D %b %Y') as CreationDate," +
                		@"DATE_FORMAT(INTERVAL (CreationTime/100) SECOND + INTERVAL CreationDate DAY + '1800-12-2','%r') as CreationTime," +
                		@"U2.Login as ModifiedUserName,DATE_FORMAT(INTERVAL ModifiedDate DAY + '1800-12-28','%D %b %Y') as ModifiedDate," +
                		@"DATE_FORMAT(INTERVAL (ModifiedTime/100) SECOND + INTERVAL ModifiedDate DAY + '1800-12-2','%r')as ModifiedTime from " +
                		TableName + " S left outer join " +
                		ProgramDatabaseName + ".UserMst U1 on (U1.UserCode = S.UserCode) left outer join " +
                		ProgramDatabaseName + ".UserMst U2 on (U2.UserCode = S.ModifiedUserCode)" +
                		" where S.DocumentOwnCode=" + 
                		DocumentOwnCode.ToString() + ";";
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                // Fill adds to dt without clearing it, and only row 0 is read below.
                da.Fill(dt);
                if (dt.Rows.Count == 0 && ViewOnlyFlag == 1)
                {
                    InsertFlag = 1;
                    System.Windows.MessageBox.Show("No Signature Found");
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    InsertFlag = 0;
                    DataRow dr = dt.Rows[0];
                    // Each load call also refreshes both Clear buttons, so their state is only
                    // final after the second call.
                    ShowImageOnCanvas((byte[])dr[ISFImageColumnNameA], ic1);
                    ShowImageOnCanvas((byte[])dr[ISFImageColumnNameB], ic2);
                    txt_PersonName_A.Text = dr["PersonNameA"].ToString();
                    txt_PersonName_B.Text = dr["PersonNameB"].ToString();
                    // The stored names are not an edit.
                    isLastSaved = true;
                    //
                    lbl_CreatedBy.Text = dr["CreateUserName"].ToString();
                    lbl_createdOn.Text = dr["CreationDate"].ToString();
                    lbl_CreatedAt.Text = dr["CreationTime"].ToString();
                    //
                    lbl_Modifiedby.Text = dr["ModifiedUserName"].ToString();
                    lbl_ModifiedOn.Text = dr["ModifiedDate"].ToString();
                    lbl_ModifiedAt.Text = dr["ModifiedTime"].ToString();
                }
                cn.Close();
                txt_PersonName_A.Focus();
                // Modal: this call returns only when the form is closed by Save, No or Exit.
                ShowDialog();
            }
            catch (Exception Ex)
            {
                    System.Windows.MessageBox.Show(this.Name + " : " + Ex.Message, "Exception!");
            }
        }
        /// <summary>
        /// Writes the blob to a fixed temporary ISF file, reads it back, and parses it as ink when
        /// it is non-empty, so an empty blob leaves the canvas blank. It then sets each Clear
        /// button from its own canvas's stroke count, not only from the canvas passed in.
        /// </summary>
        public void ShowImageOnCanvas(byte[] Imagebytes, InkCanvas inkcanvas)
        {
            try
            {
                FileStream fStream = new FileStream(@"C:\AcmeTmpFiles\tmpfile.isf", FileMode.Create, FileAccess.Write);
                inkcanvas.Strokes.Clear();
                BinaryWriter n2 = new BinaryWriter(fStream);
                n2.Write(Imagebytes);
                fStream.Close();
                inkcanvas.Strokes.Clear();
                //      Opening value of ISF Blob in Ink Canvas as Image
                fStream = new FileStream(@"C:\AcmeTmpFiles\tmpfile.isf", FileMode.Open, FileAccess.Read);
                // An empty file cannot be parsed as ISF, so the canvas is left with the cleared,
                // empty collection.
                if (fStream.Length > 0)
                {
                    inkcanvas.Strokes = new StrokeCollection(fStream);
                }
                fStream.Close();
                if (ic1.Strokes.Count == 0)
                    ClearButton1.Enabled = false;
                else
                    ClearButton1.Enabled = true;
                if (ic2.Strokes.Count == 0)
                    ClearButton2.Enabled = false;
                else
                    ClearButton2.Enabled = true;
                
                
            }
            catch (Exception Ex)
            {
                    System.Windows.MessageBox.Show(this.Name + " : " + Ex.Message, "Exception!");
            }
        }
        
        /// <summary>
        /// Bound to Exit and, through the form's CancelButton, to Escape. In edit mode with unsaved
        /// changes, it runs the save flow instead of closing.
        /// </summary>
        private void Cancel_Button_Click(object sender, EventArgs e)
        {
            if (!isLastSaved && ViewOnlyFlag==0)
            {
                // The button's Cancel result would close the form after this handler; only the save closes it.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                // SaveButton_Click closes the form on Yes and No; on Cancel or a failed check the
                // form stays open.
                SaveButton_Click(SaveButton, new System.EventArgs());
            }
            else
            {
                this.Close();
            }
        }
        /// <summary>
        /// The checks run in a fixed order, and the first one that fails stops the save. Person A
        /// needs both a name and ink. Person B must have both a name and ink, or neither. An empty
        /// name A with a blank canvas A only moves focus, with no message.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                bool saveSuccess = false;
                if (txt_PersonName_A.Text == "")
                {
                    if (ic1.Strokes.Count > 0) 
                    {
                        System.Windows.MessageBox.Show("Enter Name of Person A");
                    }
                    txt_PersonName_A.Focus();
                }
                else if (ic1.Strokes.Count == 0)
                {
                    System.Windows.MessageBox.Show("Cannot Save blank signature for Person A");
                }
                else if (ic2.Strokes.Count == 0 && txt_PersonName_B.Text != "")
                {
                    System.Windows.MessageBox.Show("Cannot Save blank signature for Person B");
                }
                else if (txt_PersonName_B.Text == "" && ic2.Strokes.Count > 0)
                {
                    System.Windows.MessageBox.Show("Enter Name of Person B");
                    txt_PersonName_B.Focus();
                }
                else
                {
                    // Underscores are shown as hyphens in the prompt; the file names themselves
                    // keep the underscores.
                    string NonIncDocumentID2 = ImageFileName.Replace('_', '-');
                    MessageBoxResult result = System.Windows.MessageBox.Show("Save signature to Document " + NonIncDocumentID2 + "?", "Save signature", MessageBoxButton.YesNoCancel);
                
                    if (result.ToString().Equals("Yes"))
                    {
                        
                        // Person A's ISF must be written before its JPEG, and both must succeed.
                        // GetJPEGbytes returns false for a canvas without strokes, which the
                        // checks above already exclude for A.
                        saveSuccess=GetISFbytes(ic1);            
                        if (saveSuccess)
                            saveSuccess = GetJPEGbytes(ic1);
                        if (!saveSuccess)
                            return;//breaks out of the save when the signature isn't saved.
                        //save 2nd signature as well
                        GetISFbytes(ic2);
                        GetJPEGbytes(ic2);
                            
                        if (InsertFlag == 1)
                        {
                            if (!InsertSignature())
                                return;
                            // The form closes below only after the database write succeeds; a
                            // failed write returns and keeps the form open with the edits.
                            isLastSaved = true;
                        }
                        else
                        {
                            if (!UpdateSignature())
                                return;
                            isLastSaved = true;
                        }
                        this.Close();
                    }
                    else if (result.ToString().Equals("No"))
                    {
                        this.Close();
                    }
                    }
            }
            catch (Exception Ex)
            {
                    System.Windows.MessageBox.Show(this.Name + " : " + Ex.Message, "Exception!");
            }
        }
        /// <summary>
        /// Saves the canvas ink as ImagePath\ISF\&lt;ImageFileName&gt;_A.isf or _B.isf and reads
        /// the file back into ISFbytesA or ISFbytesB. Any existing file is deleted first, so a
        /// blank canvas leaves no file, keeps the buffer unchanged and still reports success.
        /// Returns false only when an exception occurs.
        /// </summary>
        private bool GetISFbytes(InkCanvas inkcanvas)
        {
            bool saveSuccess = false;
            try
            {
                BinaryReader n1;
                string pathup;
                byte[] data = new Byte[10000];
                FileStream fStream;
                if (!Directory.Exists(ImagePath))
                {
                    //If No any such directory then creates the new one
                    Directory.CreateDirectory(ImagePath);
                }
                pathup = ImagePath + "\\ISF";
                if (!Directory.Exists(pathup))
                {
                    //If No any such directory then creates the new one
                    Directory.CreateDirectory(pathup);
                }
                // The canvas is identified by reference; any other canvas would leave pathup as
                // the folder itself.
                if (inkcanvas.Equals(ic1))
                    pathup = pathup + "\\" + ImageFileName + "_A.isf";
                else if (inkcanvas.Equals(ic2))
                    pathup = pathup + "\\" + ImageFileName + "_B.isf";
                if (File.Exists(pathup))
                {
                    File.Delete(pathup);
                }
                if (inkcanvas.Strokes.Count > 0)
                {
                    fStream = new FileStream(pathup, FileMode.Create, FileAccess.Write);
                    inkcanvas.Strokes.Save(fStream);
                    fStream.Close();
                    //     Opening value of ISF Inkcanvas as Blob
                    fStream = new FileStream(pathup, FileMode.Open, FileAccess.Read);
                    n1 = new BinaryReader(fStream);
                    // Reads the whole file in one call, so the buffer is exactly the serialised
                    // ink.
                    data = n1.ReadBytes((int)fStream.Length);
                    fStream.Close();
                
                    if (inkcanvas.Equals(ic1))
                        ISFbytesA = data;
                    else if (inkcanvas.Equals(ic2))
                        ISFbytesB = data;
                   
                }
                saveSuccess = true;
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show(this.Name + " : " + Ex.Message, "Exception!");
                 
                saveSuccess = false;
            }
            return saveSuccess;
        }
        /// <summary>
        /// Renders the canvas to a JPEG at 96 DPI in a temporary file, crops that image to the
        /// stroke bounds, and saves the crop as ImagePath\JPEG\&lt;ImageFileName&gt;_A.jpg or
        /// _B.jpg. Returns true only when the canvas has a non-zero size and at least one stroke.
        /// </summary>
        private bool GetJPEGbytes(InkCanvas inkcanvas)
        {
            bool saveSuccess = false;
            FileStream fStream=null;
            try
            {
                string pathup;
                string path;
                Rectangle imgSize;
                RenderTargetBitmap renderBitmap;
                BitmapEncoder destinationBitmapEncoder;
                System.Drawing.Bitmap Bitmap;
                System.Drawing.Bitmap clone2;
                if (inkcanvas.ActualWidth > 0 && inkcanvas.ActualHeight > 0)
                {
                    // Stroke bounds are doubles cast to int, which truncates: bounds 12.7, 30.2,
                    // 200.9 by 80.5 become the rectangle 12, 30, 200 by 80.
                    imgSize = new Rectangle((int)inkcanvas.Strokes.GetBounds().X, (int)(inkcanvas.Strokes.GetBounds().Y), (int)(inkcanvas.Strokes.GetBounds().Width), (int)(inkcanvas.Strokes.GetBounds().Height));
                    if (!Directory.Exists(ImagePath))
                    {
                        //If No any such directory then creates the new one
                        Directory.CreateDirectory(ImagePath);
                    }
                
                    path = ImagePath + "\\JPEG";
                    pathup = ImagePath + "\\JPEG";
                    if (!Directory.Exists(path))
                    {
                        //If No any such directory then creates the new one
                        Directory.CreateDirectory(path);
                    }
                    if (inkcanvas.Equals(ic1))
                    {
                        path = path + "\\" + ImageFileName + "_A.jpg";
                        pathup = pathup + "\\" + ImageFileName + "_Atmp.jpg";
                    }
                    else if (inkcanvas.Equals(ic2))
                    {
                        path = path + "\\" + ImageFileName + "_B.jpg";
                        pathup = pathup + "\\" + ImageFileName + "_Btmp.jpg";
                    }
                    // Both the final and the temporary file are removed up front, so a canvas
                    // without strokes leaves no JPEG from an earlier save.
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    if (File.Exists(pathup))
                    {
                        File.Delete(pathup);
                    }
                    if (inkcanvas.Strokes.Count > 0)
                    {
                        fStream = new FileStream(pathup, FileMode.Create, FileAccess.Write);
                        //rendering image and saving for future checking
                        renderBitmap = new RenderTargetBitmap((int)inkcanvas.ActualWidth, (int)inkcanvas.ActualHeight, 96d, 96d, PixelFormats.Default);
                        renderBitmap.Render(inkcanvas);
                        destinationBitmapEncoder = null;
                        destinationBitmapEncoder = new JpegBitmapEncoder();
                        destinationBitmapEncoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                        destinationBitmapEncoder.Save(fStream);
                        fStream.Close();
                
                        fStream = new FileStream(pathup, FileMode.Open, FileAccess.Read);
                        Bitmap = new System.Drawing.Bitmap(fStream);
                        // Bitmap.Clone throws OutOfMemoryException when the crop rectangle is not
                        // inside the bitmap, which is the case when ink runs past the canvas edge;
                        // the first catch below handles it.
                        clone2 = Bitmap.Clone(imgSize, Bitmap.PixelFormat);
                        clone2.Save(path, ImageFormat.Jpeg);
                        fStream.Close();
                        // The temporary render is removed once the cropped copy is written.
                        File.Delete(pathup);
                
                        saveSuccess = true;
                    }
                
                }
            }
            catch (OutOfMemoryException)
            {
                // Ink that runs past the edge clears the whole canvas, and false aborts the save,
                // so the user must sign again inside the area.
                System.Windows.MessageBox.Show("Signature must not go out of Signature area!", "Signature out of bounds.");
                inkcanvas.Strokes.Clear();
                fStream.Close();
                return false;
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show(Ex.ToString()+ "\nGetJPEGbytes : " + Ex.Message, "Exception!");
                fStream.Close ();
                return false;
            }
            return saveSuccess;
        }
        /// <summary>
        /// Inserts one row with both persons' names, ISF blobs and file names, plus the creation
        /// stamp. The modified date and time are left null and the modified user is 0. Only file
        /// names are stored, not the ImagePath folder. Shows a message and returns false on any
        /// exception.
        /// </summary>
        private bool InsertSignature()
        {
            try
            {
                // Opens the connection only when it is not already open.
                if (cn.State != System.Data.ConnectionState.Open) cn.Open();
                MySqlCommand cmd = new MySqlCommand("", cn);
                cmd.CommandText = @"insert into " + TableName + "("+IDColumnName+","+PersonColumnNameA+","+ISFImageColumnNameA
                    +","+SignaturePathColNameA+","+ImagePathColNameA+","+PersonColumnNameB+","+ISFImageColumnNameB+","+SignaturePathColNameB
                    +","+ImagePathColNameB+",CreationDate,CreationTime,UserCode,ModifiedDate,ModifiedTime,ModifiedUserCode) values(@DocumentOwnCode,@PersonNameA,@ISFblobA,@SignaturePathA,@ImagePathA,@PersonNameB,@ISFblobB,@SignaturePathB,@ImagePathB,@CreationDate,@CreationTime,@UserCode,null,null,0);";
                // Parameters are added without the @ prefix and still bind to the @names in the
                // SQL text.
                cmd.Parameters.Add("DocumentOwnCode", MySqlDbType.Int32); //document ID                 
                cmd.Parameters.Add("PersonNameA", MySqlDbType.VarChar, 100);
                cmd.Parameters.Add("ISFblobA", MySqlDbType.Blob);
                cmd.Parameters.Add("SignaturePathA", MySqlDbType.VarChar, 100);
                cmd.Parameters.Add("ImagePathA", MySqlDbType.VarChar, 100);
                //
                cmd.Parameters.Add("PersonNameB", MySqlDbType.VarChar, 100);
                cmd.Parameters.Add("ISFblobB", MySqlDbType.Blob);
                cmd.Parameters.Add("SignaturePathB", MySqlDbType.VarChar, 100);
                cmd.Parameters.Add("ImagePathB", MySqlDbType.VarChar, 100);
                //
                cmd.Parameters.Add("CreationDate", MySqlDbType.Int32);
                cmd.Parameters.Add("CreationTime", MySqlDbType.Int32);
                // Int16, so the creation user code must fit in a 16-bit range.
                cmd.Parameters.Add("UserCode", MySqlDbType.Int16);
                cmd.Parameters["DocumentOwnCode"].Value = DocumentOwnCode;
                //person A
                cmd.Parameters["PersonNameA"].Value = txt_PersonName_A.Text;
                cmd.Parameters["ISFblobA"].Value = ISFbytesA;
                cmd.Parameters ["SignaturePathA"].Value = ImageFileName+"_A.isf";
                cmd.Parameters ["ImagePathA"].Value = ImageFileName+"_A.jpg";

                //person B
                cmd.Parameters["PersonNameB"].Value = txt_PersonName_B.Text;
                cmd.Parameters["ISFblobB"].Value = ISFbytesB;
                cmd.Parameters ["SignaturePathB"].Value = ImageFileName+"_B.isf";
                cmd.Parameters ["ImagePathB"].Value = ImageFileName+"_B.jpg";

                cmd.Parameters["CreationDate"].Value = this.CreationDate;
                cmd.Parameters["CreationTime"].Value = this.CreationTime;
                cmd.Parameters["UserCode"].Value = this.CreationUserCode;
                cmd.Prepare();
                cmd.ExecuteNonQuery();
                cn.Close();
                System.Windows.MessageBox.Show("Signature Saved.");
                return true;
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show(Ex.Message, Ex.GetType().ToString());
                return false;
            }
        }
        /// <summary>
        /// Updates the row keyed by IDColumnName with the names, ISF blobs, person A's signature
        /// file name and the modified stamp. The stamp values come from the Creation* fields, so
        /// the caller sets them to the current values.
        /// </summary>
        private bool UpdateSignature()
        {
            try
            {
                // Opens the connection without checking its state; Display closes it before
                // ShowDialog, so it is closed on the normal path here.
                cn.Open();
                MySqlCommand cmd = new MySqlCommand("", cn);
                cmd.CommandText = @"update " + TableName + " set "+PersonColumnNameA+" = @PersonNameA,"+
                	ISFImageColumnNameA+" = @ISFblobA,"+
                	SignaturePathColNameA+" = @SignaturePathA,"+
                	PersonColumnNameB+" = @PersonNameB,"+
                	ISFImageColumnNameB+" = @ISFblobB,"+
                	"ModifiedDate = @ModifiedDate,"+
                	"ModifiedTime = @ModifiedTime,"+
                	"ModifiedUserCode = @ModifiedUserCode "+
                	"where "+IDColumnName+" = @DocumentOwnCode;";
                cmd.Parameters.Add("DocumentOwnCode", MySqlDbType.Int32);
                //person A
                cmd.Parameters.Add("PersonNameA", MySqlDbType.VarChar, 100);
                cmd.Parameters.Add("ISFblobA", MySqlDbType.Blob);
                cmd.Parameters.Add("SignaturePathA", MySqlDbType.VarChar, 100);
                cmd.Parameters.Add("JPEGblobA", MySqlDbType.Blob);
                cmd.Parameters.Add("ImagePathA", MySqlDbType.VarChar, 100);
                //person B
                cmd.Parameters.Add("PersonNameB", MySqlDbType.VarChar, 100);
                cmd.Parameters.Add("ISFblobB", MySqlDbType.Blob);
                cmd.Parameters.Add("SignaturePathB", MySqlDbType.VarChar, 100);
                cmd.Parameters.Add("JPEGblobB", MySqlDbType.Blob);
                cmd.Parameters.Add("ImagePathB", MySqlDbType.VarChar, 100);
                //common
                cmd.Parameters.Add("ModifiedDate", MySqlDbType.Int32);
                cmd.Parameters.Add("ModifiedTime", MySqlDbType.Int32);
                cmd.Parameters.Add("ModifiedUserCode", MySqlDbType.Int16);
                cmd.Parameters["DocumentOwnCode"].Value = DocumentOwnCode;
                //person A
                cmd.Parameters["PersonNameA"].Value = txt_PersonName_A.Text;
                cmd.Parameters["ISFblobA"].Value = ISFbytesA;
                cmd.Parameters ["SignaturePathA"].Value = ImageFileName+"_A.isf";
                cmd.Parameters["JPEGblobA"].Value = JPEGbytesA;
                cmd.Parameters ["ImagePathA"].Value = ImageFileName+"_A.jpg";
                //person B
                cmd.Parameters["PersonNameB"].Value = txt_PersonName_B.Text;
                cmd.Parameters["ISFblobB"].Value = ISFbytesB;
                cmd.Parameters ["SignaturePathB"].Value = ImageFileName+"_B.isf";
                cmd.Parameters["JPEGblobB"].Value = JPEGbytesB;
                cmd.Parameters ["ImagePathB"].Value = ImageFileName+"_B.jpg";
                //
                cmd.Parameters["ModifiedDate"].Value = this.CreationDate;
                cmd.Parameters["ModifiedTime"].Value = this.CreationTime;
                cmd.Parameters["ModifiedUserCode"].Value = this.CreationUserCode;
                cmd.ExecuteNonQuery();
                cn.Close();
                System.Windows.MessageBox.Show("Signature Updated!");
                return true;
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show(Ex.Message, Ex.Source.ToString());
                return false;
            }
        }
        private void SignForm_Load(object sender, EventArgs e)
        {
            
            // Re-parents the form's native window under the window given by MdiHandle as soon as
            // the form loads, then puts the caret in person A's name box.
            SetParent(this.Handle, (System.IntPtr)System.Convert.ToInt32(MdiHandle));
            txt_PersonName_A.Select();
           
        }
        /// <summary>
        /// Turns underscores into hyphens, then drops the first character and the last eight. For
        /// example, "xAB_CD12345678" (14 characters) becomes "xAB-CD12345678" and then Substring(1,
        /// 5) gives "AB-CD". A name shorter than nine characters throws, and BeginInit's catch
        /// reports it.
        /// </summary>
        private void SetWindowTitle()//function to set the window title
        {
            string DocumentNo2 = ImageFileName.Replace('_', '-');
            DocumentNo2 = DocumentNo2.Substring(1, DocumentNo2.Length - 9);
            this.Text = "Signature for Document " + DocumentNo2;//set window title
 
        }
        /// <summary>
        /// Shared by both name boxes. The text set by Display also fires this handler, which is why
        /// Display sets isLastSaved back to true afterwards.
        /// </summary>
        private void txt_PersonName_TextChanged(object sender, EventArgs e)
        {
            if (isLastSaved == true)
                isLastSaved = false;
 
 
        }
        private void TabA_Clicked(object sender, EventArgs e)
        {
            txt_PersonName_A.Select();
        }
        /// <summary>
        /// Also bound to tab B's Enter event, so switching to tab B puts the caret in person B's
        /// name box.
        /// </summary>
        private void TabB_Clicked(object sender, EventArgs e)
        {
            txt_PersonName_B.Select();
        }
        /// <summary>
        /// Releases the designer component container, then lets the base Form dispose its controls
        /// and window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: two tab pages, each holding a name box, a "(Sign Here)" label and a
        /// Clear button, sit above an info panel with Save, Exit and the audit labels. Exit returns
        /// DialogResult.Cancel and is the form's CancelButton, and Load triggers SignForm_Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lbl_CreatedBy = new System.Windows.Forms.Label();
            this.lbl_Modifiedby = new System.Windows.Forms.Label();
            this.lbl_createdOn = new System.Windows.Forms.Label();
            this.lbl_ModifiedOn = new System.Windows.Forms.Label();
            this.lbl_CreatedAt = new System.Windows.Forms.Label();
            this.SaveButton = new System.Windows.Forms.Button();
            this.lbl_ModifiedAt = new System.Windows.Forms.Label();
            this.Cancel_Button = new System.Windows.Forms.Button();
            this.InfoPanel = new System.Windows.Forms.Panel();
            this.tab_Main = new System.Windows.Forms.TabControl();
            this.tab_PersonA = new System.Windows.Forms.TabPage();
            this.ClearButton1 = new System.Windows.Forms.Button();
            this.lbl_Person1 = new System.Windows.Forms.Label();
            this.txt_PersonName_A = new System.Windows.Forms.TextBox();
            this.lbl_PersonName_A = new System.Windows.Forms.Label();
            this.tab_PersonB = new System.Windows.Forms.TabPage();
            this.ClearButton2 = new System.Windows.Forms.Button();
            this.lbl_Person2 = new System.Windows.Forms.Label();
            this.txt_PersonName_B = new System.Windows.Forms.TextBox();
            this.lbl_PersonName_B = new System.Windows.Forms.Label();
            this.InfoPanel.SuspendLayout();
            this.tab_Main.SuspendLayout();
            this.tab_PersonA.SuspendLayout();
            this.tab_PersonB.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(220, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 16);
            this.label1.TabIndex = 100;
            this.label1.Text = "Created by:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(220, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(99, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Creation Date:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(220, 55);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(102, 16);
            this.label3.TabIndex = 2;
            this.label3.Text = "Creation Time:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(500, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(86, 16);
            this.label4.TabIndex = 3;
            this.label4.Text = "Modified by:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(500, 35);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(123, 16);
            this.label5.TabIndex = 4;
            this.label5.Text = "Modification Date:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(500, 55);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(126, 16);
            this.label6.TabIndex = 5;
            this.label6.Text = "Modification Time:";
            // 
            // lbl_CreatedBy
            // 
            this.lbl_CreatedBy.AutoSize = true;
            this.lbl_CreatedBy.BackColor = System.Drawing.Color.Transparent;
            this.lbl_CreatedBy.Location = new System.Drawing.Point(320, 10);
            this.lbl_CreatedBy.Name = "lbl_CreatedBy";
            this.lbl_CreatedBy.Size = new System.Drawing.Size(0, 16);
            this.lbl_CreatedBy.TabIndex = 6;
            this.lbl_CreatedBy.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lbl_Modifiedby
            // 
            this.lbl_Modifiedby.AutoSize = true;
            this.lbl_Modifiedby.BackColor = System.Drawing.Color.Transparent;
            this.lbl_Modifiedby.Location = new System.Drawing.Point(625, 10);
            this.lbl_Modifiedby.Name = "lbl_Modifiedby";
            this.lbl_Modifiedby.Size = new System.Drawing.Size(0, 16);
            this.lbl_Modifiedby.TabIndex = 7;
            this.lbl_Modifiedby.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lbl_createdOn
            // 
            this.lbl_createdOn.AutoSize = true;
            this.lbl_createdOn.BackColor = System.Drawing.Color.Transparent;
            this.lbl_createdOn.Location = new System.Drawing.Point(320, 30);
            this.lbl_createdOn.Name = "lbl_createdOn";
            this.lbl_createdOn.Size = new System.Drawing.Size(0, 16);
            this.lbl_createdOn.TabIndex = 8;
            this.lbl_createdOn.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lbl_ModifiedOn
            // 
            this.lbl_ModifiedOn.AutoSize = true;
            this.lbl_ModifiedOn.BackColor = System.Drawing.Color.Transparent;
            this.lbl_ModifiedOn.Location = new System.Drawing.Point(625, 30);
            this.lbl_ModifiedOn.Name = "lbl_ModifiedOn";
            this.lbl_ModifiedOn.Size = new System.Drawing.Size(0, 16);
            this.lbl_ModifiedOn.TabIndex = 9;
            this.lbl_ModifiedOn.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lbl_CreatedAt
            // 
            this.lbl_CreatedAt.AutoSize = true;
            this.lbl_CreatedAt.BackColor = System.Drawing.Color.Transparent;
            this.lbl_CreatedAt.Location = new System.Drawing.Point(320, 50);
            this.lbl_CreatedAt.Name = "lbl_CreatedAt";
            this.lbl_CreatedAt.Size = new System.Drawing.Size(0, 16);
            this.lbl_CreatedAt.TabIndex = 10;
            this.lbl_CreatedAt.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // SaveButton
            // 
            this.SaveButton.BackColor = System.Drawing.Color.Transparent;
            this.SaveButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SaveButton.BackgroundImage")));
            this.SaveButton.FlatAppearance.BorderSize = 0;
            this.SaveButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
            this.SaveButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ButtonShadow;
            this.SaveButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.SaveButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SaveButton.Location = new System.Drawing.Point(25, 40);
            this.SaveButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(80, 25);
            this.SaveButton.TabIndex = 2;
            this.SaveButton.Text = "Save";
            this.SaveButton.UseVisualStyleBackColor = false;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // lbl_ModifiedAt
            // 
            this.lbl_ModifiedAt.AutoSize = true;
            this.lbl_ModifiedAt.BackColor = System.Drawing.Color.Transparent;
            this.lbl_ModifiedAt.Location = new System.Drawing.Point(625, 50);
            this.lbl_ModifiedAt.Name = "lbl_ModifiedAt";
            this.lbl_ModifiedAt.Size = new System.Drawing.Size(0, 16);
            this.lbl_ModifiedAt.TabIndex = 11;
            this.lbl_ModifiedAt.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // Cancel_Button
            // 
            this.Cancel_Button.BackColor = System.Drawing.Color.Transparent;
            this.Cancel_Button.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Cancel_Button.BackgroundImage")));
            this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_Button.FlatAppearance.BorderSize = 0;
            this.Cancel_Button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Cancel_Button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Cancel_Button.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Cancel_Button.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Cancel_Button.Location = new System.Drawing.Point(130, 40);
            this.Cancel_Button.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.Size = new System.Drawing.Size(80, 25);
            this.Cancel_Button.TabIndex = 3;
            this.Cancel_Button.Text = "Exit";
            this.Cancel_Button.UseVisualStyleBackColor = false;
            this.Cancel_Button.Click += new System.EventHandler(this.Cancel_Button_Click);
            // 
            // InfoPanel
            // 
            this.InfoPanel.BackColor = System.Drawing.Color.AliceBlue;
            this.InfoPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("InfoPanel.BackgroundImage")));
            this.InfoPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.InfoPanel.Controls.Add(this.Cancel_Button);
            this.InfoPanel.Controls.Add(this.lbl_ModifiedAt);
            this.InfoPanel.Controls.Add(this.SaveButton);
            this.InfoPanel.Controls.Add(this.lbl_CreatedAt);
            this.InfoPanel.Controls.Add(this.lbl_ModifiedOn);
            this.InfoPanel.Controls.Add(this.lbl_createdOn);
            this.InfoPanel.Controls.Add(this.lbl_Modifiedby);
            this.InfoPanel.Controls.Add(this.lbl_CreatedBy);
            this.InfoPanel.Controls.Add(this.label6);
            this.InfoPanel.Controls.Add(this.label5);
            this.InfoPanel.Controls.Add(this.label4);
            this.InfoPanel.Controls.Add(this.label3);
            this.InfoPanel.Controls.Add(this.label2);
            this.InfoPanel.Controls.Add(this.label1);
            this.InfoPanel.Location = new System.Drawing.Point(0, 490);
            this.InfoPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.InfoPanel.Name = "InfoPanel";
            this.InfoPanel.Size = new System.Drawing.Size(933, 80);
            this.InfoPanel.TabIndex = 2;
            // 
            // tab_Main
            // 
            this.tab_Main.Controls.Add(this.tab_PersonA);
            this.tab_Main.Controls.Add(this.tab_PersonB);
            this.tab_Main.Location = new System.Drawing.Point(0, 0);
            this.tab_Main.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tab_Main.Name = "tab_Main";
            this.tab_Main.SelectedIndex = 0;
            this.tab_Main.Size = new System.Drawing.Size(800, 500);
            this.tab_Main.TabIndex = 4;
            // 
            // tab_PersonA
            // 
            this.tab_PersonA.BackColor = System.Drawing.SystemColors.MenuBar;
            this.tab_PersonA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tab_PersonA.Controls.Add(this.ClearButton1);
            this.tab_PersonA.Controls.Add(this.lbl_Person1);
            this.tab_PersonA.Controls.Add(this.txt_PersonName_A);
            this.tab_PersonA.Controls.Add(this.lbl_PersonName_A);
            this.tab_PersonA.Location = new System.Drawing.Point(4, 25);
            this.tab_PersonA.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tab_PersonA.Name = "tab_PersonA";
            this.tab_PersonA.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tab_PersonA.Size = new System.Drawing.Size(792, 471);
            this.tab_PersonA.TabIndex = 1;
            this.tab_PersonA.Text = "Person A";
            this.tab_PersonA.Click += new System.EventHandler(this.TabA_Clicked);
            // 
            // ClearButton1
            // 
            this.ClearButton1.FlatAppearance.BorderSize = 0;
            this.ClearButton1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ClearButton1.Location = new System.Drawing.Point(20, 430);
            this.ClearButton1.Name = "ClearButton1";
            this.ClearButton1.Size = new System.Drawing.Size(80, 25);
            this.ClearButton1.TabIndex = 6;
            this.ClearButton1.Text = "Clear";
            this.ClearButton1.UseVisualStyleBackColor = true;
            this.ClearButton1.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // lbl_Person1
            // 
            this.lbl_Person1.AutoSize = true;
            this.lbl_Person1.BackColor = System.Drawing.Color.White;
            this.lbl_Person1.ForeColor = System.Drawing.Color.Gray;
            this.lbl_Person1.Location = new System.Drawing.Point(20, 50);
            this.lbl_Person1.Name = "lbl_Person1";
            this.lbl_Person1.Size = new System.Drawing.Size(73, 16);
            this.lbl_Person1.TabIndex = 4;
            this.lbl_Person1.Text = "(Sign Here)";
            // 
            // txt_PersonName_A
            // 
            this.txt_PersonName_A.Location = new System.Drawing.Point(70, 10);
            this.txt_PersonName_A.Name = "txt_PersonName_A";
            this.txt_PersonName_A.Size = new System.Drawing.Size(250, 22);
            this.txt_PersonName_A.TabIndex = 1;
            this.txt_PersonName_A.TextChanged += new System.EventHandler(this.txt_PersonName_TextChanged);
            // 
            // lbl_PersonName_A
            // 
            this.lbl_PersonName_A.AutoSize = true;
            this.lbl_PersonName_A.Location = new System.Drawing.Point(20, 15);
            this.lbl_PersonName_A.Name = "lbl_PersonName_A";
            this.lbl_PersonName_A.Size = new System.Drawing.Size(46, 16);
            this.lbl_PersonName_A.TabIndex = 101;
            this.lbl_PersonName_A.Text = "Name:";
            // 
            // tab_PersonB
            // 
            this.tab_PersonB.BackColor = System.Drawing.SystemColors.MenuBar;
            this.tab_PersonB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tab_PersonB.Controls.Add(this.ClearButton2);
            this.tab_PersonB.Controls.Add(this.lbl_Person2);
            this.tab_PersonB.Controls.Add(this.txt_PersonName_B);
            this.tab_PersonB.Controls.Add(this.lbl_PersonName_B);
            this.tab_PersonB.Location = new System.Drawing.Point(4, 25);
            this.tab_PersonB.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tab_PersonB.Name = "tab_PersonB";
            this.tab_PersonB.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tab_PersonB.Size = new System.Drawing.Size(792, 471);
            this.tab_PersonB.TabIndex = 1;
            this.tab_PersonB.Text = "Karagir";
            this.tab_PersonB.Click += new System.EventHandler(this.TabB_Clicked);
            this.tab_PersonB.Enter += new System.EventHandler(this.TabB_Clicked);
            // 
            // ClearButton2
            // 
            this.ClearButton2.FlatAppearance.BorderSize = 0;
            this.ClearButton2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ClearButton2.Location = new System.Drawing.Point(20, 430);
            this.ClearButton2.Name = "ClearButton2";
            this.ClearButton2.Size = new System.Drawing.Size(80, 25);
            this.ClearButton2.TabIndex = 90;
            this.ClearButton2.Text = "Clear";
            this.ClearButton2.UseVisualStyleBackColor = true;
            this.ClearButton2.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // lbl_Person2
            // 
            this.lbl_Person2.AutoSize = true;
            this.lbl_Person2.BackColor = System.Drawing.Color.White;
            this.lbl_Person2.ForeColor = System.Drawing.Color.Gray;
            this.lbl_Person2.Location = new System.Drawing.Point(20, 50);
            this.lbl_Person2.Name = "lbl_Person2";
            this.lbl_Person2.Size = new System.Drawing.Size(73, 16);
            this.lbl_Person2.TabIndex = 3;
            this.lbl_Person2.Text = "(Sign Here)";
            // 
            // txt_PersonName_B
            // 
            this.txt_PersonName_B.Location = new System.Drawing.Point(70, 10);
            this.txt_PersonName_B.Name = "txt_PersonName_B";
            this.txt_PersonName_B.Size = new System.Drawing.Size(250, 22);
            this.txt_PersonName_B.TabIndex = 5;
            this.txt_PersonName_B.TextChanged += new System.EventHandler(this.txt_PersonName_TextChanged);
            // 
            // lbl_PersonName_B
            // 
            this.lbl_PersonName_B.AutoSize = true;
            this.lbl_PersonName_B.Location = new System.Drawing.Point(20, 15);
            this.lbl_PersonName_B.Name = "lbl_PersonName_B";
            this.lbl_PersonName_B.Size = new System.Drawing.Size(46, 16);
            this.lbl_PersonName_B.TabIndex = 99;
            this.lbl_PersonName_B.Text = "Name:";
            // 
            // SignForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel_Button;
            this.ClientSize = new System.Drawing.Size(792, 566);
            this.Controls.Add(this.tab_Main);
            this.Controls.Add(this.InfoPanel);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "SignForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Signature Window";
            this.Load += new System.EventHandler(this.SignForm_Load);
            this.InfoPanel.ResumeLayout(false);
            this.InfoPanel.PerformLayout();
            this.tab_Main.ResumeLayout(false);
            this.tab_PersonA.ResumeLayout(false);
            this.tab_PersonA.PerformLayout();
            this.tab_PersonB.ResumeLayout(false);
            this.tab_PersonB.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
