using System.Collections;

namespace cyvera
{
    // The fonts a PDF uses: each base font is written once, and named /F<npdf> in the page text.
    public class Fonts
    {
        public ArrayList FontTable = new ArrayList();

        public FontOne GetFontByNum(XRef xref, TextFormat tf)
        {
            string name = tf.fontNamePdf.ToString();
            foreach (FontOne one in FontTable)
                if (one.name == name)
                    return one;
            FontOne font = new FontOne();
            font.name = name;
            font.npdf = FontTable.Count;
            font.obj = xref.AddObject("/Type /Font /Subtype /Type1 /BaseFont /" + name + " /Encoding /WinAnsiEncoding", null);
            FontTable.Add(font);
            return font;
        }
    }

    public class FontOne
    {
        public string name;
        public int npdf;    // n of /Fn
        public int obj;     // its object number
    }
}
