using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using cyvera;
using SautinSoft.PdfVision;
using Xunit;

namespace FrontEnd.Tests
{
    public class CyveraTests
    {
        static readonly byte[] Rtf = File.ReadAllBytes(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data", "Cyvera", "table.rtf"));

        static int At(string keyword, int from = 0)
        {
            // ASCII gives one char per byte, so the string index is also the byte offset into Rtf.
            return System.Text.Encoding.ASCII.GetString(Rtf).IndexOf(keyword, from);
        }

        [Fact]
        public void ScanBellowGivesTheCellsOfATableRowWithTheirVerticalMerges()
        {
            var parser = new Parser();
            Assert.Equal(new byte[] { 0, 0, 0 }, parser.ScanBellow(Rtf, 0).Cast<byte>());
            // This is the row definition that follows the first "\row", so it belongs to the
            // second row, whose middle cell is merged from above.
            Assert.Equal(new byte[] { 0, 1, 0 }, parser.ScanBellow(Rtf, At("\\trowd", At("\\row"))).Cast<byte>());
            // An offset on a paragraph outside the table gives no cells.
            Assert.Empty(parser.ScanBellow(Rtf, At("\\pard Total")));
        }

        [Fact]
        public void ReadHexAndReadIntReadRtfParametersAndRefuseOtherBytes()
        {
            var parser = new Parser();
            byte[] rtf = System.Text.Encoding.ASCII.GetBytes("\\'e9x\\fs24 ");
            // In "\'e9x\fs24 ", pos 2 is the "e" of "e9".
            int pos = 2;
            Assert.Equal(0xE9, parser.ReadHex(rtf, ref pos, 2));
            // The ref overload leaves pos on the last hex digit it read (index 3), not after it.
            Assert.Equal(3, pos);
            Assert.Equal(24, parser.ReadInt(rtf, 8));
            // Index 4 is 'x' and index 5 is '\', so neither starts a parameter and both give -1.
            Assert.Equal(-1, parser.ReadHex(rtf, 4, 2));
            Assert.Equal(-1, parser.ReadInt(rtf, 5));
        }

        static byte[] Image(ImageFormat format)
        {
            using (var bitmap = new Bitmap(100, 100))
            using (var stream = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(Color.SteelBlue);
                bitmap.Save(stream, format);
                return stream.ToArray();
            }
        }

        static PageProperties Page(float width, float height)
        {
            return new PageProperties { pageWidth = width, pageHeight = height, pageMarginLeft = 10, pageMarginRight = 10, pageMarginTop = 10, pageMarginBottom = 10 };
        }

        static int Parse(Parser parser, XRef xref, ArrayList images, Pictures pictures, PageProperties pp, TextFormat tf, CImageStyle style)
        {
            return parser.Parse(xref, images, new Fonts(), new Colors(), pictures, pp, tf, 0, style, new CPageStyle(), new CPageNumbers());
        }

        [Fact]
        public void ParseDrawsImagesDownThePageAndAsksForANewPageWhenTheNextDoesNotFit()
        {
            var parser = new Parser();
            var xref = new XRef();
            var pictures = new Pictures();
            var tf = new TextFormat();
            var pp = Page(300, 260);
            var images = new ArrayList { Image(ImageFormat.Png), Image(ImageFormat.Jpeg), Image(ImageFormat.Png) };

            Assert.Equal(1, Parse(parser, xref, images, pictures, pp, tf, new CImageStyle()));
            // Only two of the three images fitted. curImage stays at 2, so the next Parse resumes
            // with the third image.
            Assert.Equal(2, tf.curImage);
            Assert.Equal(50f, pp.cury);
            Assert.Equal(2, Parse(parser, xref, images, pictures, pp, tf, new CImageStyle()));
            Assert.Equal(150f, pp.cury);
            Assert.Equal(3, pictures.ImgTable.Count);
            // Each of the three images becomes one table entry and one PDF object.
            Assert.Equal(3, xref.offsets.Count);
            // the JPEG source is kept as JPEG, the PNGs as lossless samples
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(xref.body.ToString(), "DCTDecode"));
            Assert.EndsWith("2" + EncodedText.ax("IABEAG8ADQBRAA0A"), parser.toStream.ToString());
        }

        [Fact]
        public void ParseInHorizontalOrderStartsANewRowWhenThePageIsFull()
        {
            var parser = new Parser();
            var pp = Page(300, 400);
            var images = new ArrayList { Image(ImageFormat.Png), Image(ImageFormat.Png), Image(ImageFormat.Png) };

            Assert.Equal(2, Parse(parser, new XRef(), images, new Pictures(), pp, new TextFormat(), new CImageStyle { HorizontalOrder = true }));
            // After a horizontal run the position is back at the left margin (10).
            Assert.Equal(10f, pp.curx);
            Assert.Equal(290f, pp.cury);
        }
    }
}
