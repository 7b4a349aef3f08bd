// Stand-in for the PDF library (namespace Spire.Pdf) that DorteNex's PdfWithImg calls: only the
// members it calls, the work handed on to PDFsharp. A page's BackgroundImage is drawn over the
// whole page, behind what the page already holds. Spire.Pdf.Graphics and Spire.Pdf.Exporting are
// named by using lines only and hold nothing.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;

namespace Spire.Pdf
{
    public enum FileFormat { PDF }

    public class PdfDocument
    {
        private PdfSharp.Pdf.PdfDocument document = new PdfSharp.Pdf.PdfDocument();

        public PdfPageCollection Pages { get { return new PdfPageCollection(document); } }

        public void LoadFromFile(string fileName)
        {
            document = PdfReader.Open(fileName, PdfDocumentOpenMode.Modify);
        }

        public void SaveToFile(string fileName, FileFormat fileFormat)
        {
            document.Save(fileName);
        }

        public void Close()
        {
            document.Close();
        }
    }

    public class PdfPageCollection
    {
        private readonly PdfSharp.Pdf.PdfDocument document;

        internal PdfPageCollection(PdfSharp.Pdf.PdfDocument document)
        {
            this.document = document;
        }

        public PdfPageBase this[int index] { get { return new PdfPageBase(document.Pages[index]); } }

        public PdfPageBase Add()
        {
            return new PdfPageBase(document.AddPage());
        }
    }

    public class PdfPageBase
    {
        private readonly PdfSharp.Pdf.PdfPage page;

        internal PdfPageBase(PdfSharp.Pdf.PdfPage page)
        {
            this.page = page;
        }

        public float BackgroudOpacity { get; set; }

        public Image BackgroundImage
        {
            set
            {
                var png = new MemoryStream();
                value.Save(png, ImageFormat.Png);
                png.Position = 0;
                using (var gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Prepend))
                using (var image = XImage.FromStream(png))
                    gfx.DrawImage(image, 0, 0, page.Width.Point, page.Height.Point);
            }
        }
    }
}

namespace Spire.Pdf.Graphics
{
    /// <summary>Holds the namespace that BroadCast names in a using line only.</summary>
    public static class NamespaceHolder
    {
    }
}

namespace Spire.Pdf.Exporting
{
    /// <summary>Holds the namespace that PaymentWLine names in a using line only.</summary>
    public static class NamespaceHolder
    {
    }
}
