using System.Collections;
using System.Drawing;
using SautinSoft.PdfVision;

namespace cyvera
{
    // The images of a PDF: each is written as an image object; ImgTable[i] is the object number of /Ii.
    public class Pictures
    {
        public ArrayList ImgTable = new ArrayList();

        // JPEG bytes, kept as they are
        public void AddPicture(XRef xref, ByteClass jpeg, int width, int height, int nPage)
        {
            ImgTable.Add(xref.AddObject(ImageDict(width, height) + " /Filter /DCTDecode", jpeg));
        }

        // lossless: the bitmap's RGB samples
        public void AddPicture(XRef xref, Bitmap bitmap, int width, int height, TextFormat tf, CImageStyle ti)
        {
            ByteClass rgb = new ByteClass(bitmap.Width * bitmap.Height * 3);
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    rgb.Add(c.R);
                    rgb.Add(c.G);
                    rgb.Add(c.B);
                }
            ImgTable.Add(xref.AddObject(ImageDict(bitmap.Width, bitmap.Height), rgb));
        }

        static string ImageDict(int width, int height)
        {
            return "/Type /XObject /Subtype /Image /Width " + width + " /Height " + height + " /ColorSpace /DeviceRGB /BitsPerComponent 8";
        }
    }
}
