using System.Collections;

namespace cyvera
{
    // The text state while Parser walks the RTF: stacks of values that hold until an RTF position (epos / posClose).
    public class TextFormat
    {
        public ArrayList arFs = new ArrayList();          // font size in points
        public ArrayList arSuperSub = new ArrayList();    // 1, or the divisor of the size for super-/subscript
        public ArrayList arUpDn = new ArrayList();        // raise (+) or lower (-) of the text
        public ArrayList arColor = new ArrayList();       // text colour, index into Colors.ColorTable
        public ArrayList arUline = new ArrayList();       // underlines: 1 open, 3 to draw
        public ArrayList arColorBk = new ArrayList();     // ColorBkStruct, [0] is the page
        public ArrayList arColorBk2 = new ArrayList();    // ColorBkStruct (shading), [0] is the page
        public ArrayList arColorBkWidth = new ArrayList();
        public ArrayList arImage = new ArrayList();       // ImgStruct of \pict groups still to draw
        public ByteClass fontNamePdf = new ByteClass();   // base font name of the current font
        public float maxHeightLine, maxUpAdd, maxDnAdd, lineSpacing, posEndWordPdf;
        public bool endLine, imageWrite;
        public int posRtf, curImage;
        public int pnTif = -1;                            // frame of the current TIFF, -1 none
        public string trace = "";                         // trace file path, "" no trace

        public TextFormat()
        {
            arFs.Add(new PosStruct(0, int.MaxValue, 12));
            arSuperSub.Add(new PosStruct(0, int.MaxValue, 1));
            arColor.Add(new PosStruct(0, int.MaxValue, 0));
            arColorBk.Add(new ColorBkStruct());
            arColorBk2.Add(new ColorBkStruct());
        }
    }

    public class PosStruct
    {
        public float bpos;
        public int epos;
        public int item;

        public PosStruct(float bpos, int epos, int item)
        {
            this.bpos = bpos;
            this.epos = epos;
            this.item = item;
        }
    }

    public class ColorBkStruct
    {
        public float bposx, bposy, dposx, dposy;
        public int color, shading, posClose;
    }

    public class ImgStruct
    {
        public ByteClass image = new ByteClass();   // hex digits of the picture, then its JPEG bytes
        public int width, height;
        public float bposx, bposy, dposx, dposy;
    }

    public class PageProperties
    {
        public float pageWidth, pageHeight, pageMarginLeft, pageMarginRight, pageMarginTop, pageMarginBottom;
        public float curx, cury;
    }
}
