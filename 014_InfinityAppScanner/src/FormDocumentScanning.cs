/*
 * Lets the user scan a page into a uniquely named file in the temp folder, preview it when it is a
 * PDF, and save it through Scan_Document, which stores pages under DocumentOwnCode. Three fields
 * carry state between the handlers. Scan sets FileName, View sets Owncode, and Save reads both,
 * inserting a new page when Owncode is 0 and updating that page otherwise. NewPage resets this
 * state after each successful save or delete, so Save only updates when View was clicked after the
 * last reset.
 */
using System;
using System.IO;
using System.Windows.Forms;
using RenraVex;

namespace Infinity_App_Scanner
{
    /// <summary>
    /// The pages scanned for one document (DocumentOwnCode): a page is scanned, then saved as a new
    /// page or over the page chosen with View; View shows the chosen page's stored PDF; Delete
    /// removes the chosen page. Without a DocumentOwnCode the form opens with no list.
    /// </summary>
    public partial class FormDocumentScanning : Form
    {
        /// <summary>
        /// Passed to every Scan_Document built here, so each listed, inserted, updated or deleted
        /// page belongs to this document.
        /// </summary>
        int DocumentOwnCode;

        // The page being changed after View; 0 while a new page is entered.
        int Owncode;

        /// <summary>
        /// Path of the last scanned file, handed to Insert or Update. NewPage resets it to "", so a
        /// Save after View gets "" unless a new scan came in between.
        /// </summary>
        string FileName = "";

        public FormDocumentScanning()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before the code is
        /// set.
        /// </summary>
        public FormDocumentScanning(int _documentowncode) : this()
        {
            DocumentOwnCode = _documentowncode;
        }

        private void FormDocumentScanning_Load(object sender, EventArgs e)
        {
            if (DocumentOwnCode != 0)
            {
                FillDocumentList();
            }
        }

        void FillDocumentList()
        {
            dgvDocuments.DataSource = Scan_Document.GetDocumentList(DocumentOwnCode);
            // The Owncode column stays in the grid, only hidden, because SelectedOwncode reads
            // each row's key from it; the list must therefore have a column of that name.
            dgvDocuments.Columns["Owncode"].Visible = false;
        }

        /// <summary>
        /// Gives 0 when no row is current, which View and Delete take as nothing chosen.
        /// </summary>
        int SelectedOwncode()
        {
            if (dgvDocuments.CurrentRow == null)
            {
                return 0;
            }
            return Convert.ToInt32(dgvDocuments.CurrentRow.Cells["Owncode"].Value);
        }

        /// <summary>
        /// Only the key, the file and two text boxes are cleared; series, document number, page
        /// number and date keep their values for the next page.
        /// </summary>
        void NewPage()
        {
            Owncode = 0;
            FileName = "";
            txtFileName.Text = "";
            txtDescription.Text = "";
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
            try
            {
                WIA.ImageFile image = new WIA.CommonDialog().ShowAcquireImage();
                // A null image ends the click with FileName and the preview unchanged.
                if (image == null)
                {
                    return;
                }
                string folder = Path.Combine(Path.GetTempPath(), "AcmeTmpFiles");
                Directory.CreateDirectory(folder);
                // The timestamp counts 100-nanosecond ticks, so successive scans get distinct
                // names in the shared folder.
                FileName = Path.Combine(folder, "Scan" + DateTime.Now.Ticks + "." + image.FileExtension);
                image.SaveFile(FileName);
                txtFileName.Text = FileName;
                // The check ignores case; an image in another format only fills the file name box
                // and gets no preview.
                if (image.FileExtension.ToUpper() == "PDF")
                {
                    axAcroPDF1.LoadFile(FileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            int docNo, pageNo;
            // A box that isn't a number leaves 0, so "12a" saves document number 0.
            int.TryParse(txtDocNo.Text, out docNo);
            int.TryParse(txtPageNo.Text, out pageNo);
            int docDate = DateFunction.GetLongDateValue(dtpDocDate.Value);
            bool saved;
            if (Owncode == 0)
            {
                saved = new Scan_Document(txtDescription.Text, txtSeries.Text, docNo, docDate, pageNo, DocumentOwnCode).Insert(FileName);
            }
            else
            {
                // This call passes the page number before the date, the reverse of the insert call
                // above.
                saved = new Scan_Document(Owncode, txtDescription.Text, txtSeries.Text, docNo, pageNo, docDate, DocumentOwnCode).Update(FileName);
            }
            // On a failed save the fields are kept, so the user can correct them and save again.
            if (saved)
            {
                NewPage();
                FillDocumentList();
            }
        }

        private void btnView_Click(object sender, EventArgs e)
        {
            int owncode = SelectedOwncode();
            if (owncode == 0)
            {
                return;
            }
            Scan_Document doc = new Scan_Document(owncode, "", DocumentOwnCode, axAcroPDF1);
            // NewPage zeroes Owncode, so the chosen key is set only after it, making the next Save
            // an update of this page.
            NewPage();
            Owncode = owncode;
            // Only description and page number are loaded; series, document number and date keep
            // what the boxes held, and an update saves them as shown.
            txtDescription.Text = doc.Description;
            txtPageNo.Text = doc.PageNo.ToString();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            int owncode = SelectedOwncode();
            if (owncode == 0)
            {
                return;
            }
            // Delete removes the rows whose owncode is the chosen page's Owncode.
            if (new Scan_Document(DocumentOwnCode) { Owncode = owncode }.Delete())
            {
                NewPage();
                FillDocumentList();
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            NewPage();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void dgvDocuments_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicking a row opens it in the same way as the View button.
            btnView_Click(sender, e);
        }
    }
}
