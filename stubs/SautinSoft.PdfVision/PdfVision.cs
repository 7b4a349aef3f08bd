// Stand-in for the SautinSoft.PdfVision assembly (no registry serves it): only the option classes
// and members that 015_cyvera reads (image, page and page-number styles), set by the caller.
namespace SautinSoft.PdfVision
{
    public class CImageStyle
    {
        public enum eCompressionType { Fastest, Normal }

        public eCompressionType CompressionType = eCompressionType.Normal;
        public int Quality = 100;       // JPEG quality, 100 keeps the image lossless
        public int Scale = 100;         // percent of the pixel size that is stored
        public int resolution = 100;    // percent of the pixel size that is drawn
        public CUnit Width = new CUnit(), Height = new CUnit();  // drawn size when above 0
        public bool HorizontalOrder;
        public float ImageInterval;
        public int HtmlTimeOut = 10;    // seconds
    }

    public class CUnit
    {
        public float ValuePx;
    }

    public class CPageStyle
    {
        public CPageSize PageSize = new CPageSize(595f, 842f);
    }

    // -1 as width or height: the page takes the size of its content
    public class CPageSize
    {
        float width, height;
        public CPageSize(float width, float height) { this.width = width; this.height = height; }
        public float EfBV1xZy6() { return width; }
        public float R9mGLYZSi() { return height; }
    }

    public class CPageNumbers
    {
        public CAlignment TextAligment = new CAlignment(1);
        public CColor FontColor = new CColor(0, 0, 0);
        public float FontSize = 10f;
        public float TopOffset, BottomOffset;
        public float GetTopOffset() { return TopOffset; }
        public float GetBottomOffset() { return BottomOffset; }
    }

    // 1 left, 2 centre, 3 right
    public class CAlignment
    {
        int value;
        public CAlignment(int value) { this.value = value; }
        public int EfBV1xZy6() { return value; }
    }

    public class CColor
    {
        int r, g, b;
        public CColor(int r, int g, int b) { this.r = r; this.g = g; this.b = b; }
        public int EfBV1xZy6() { return r; }
        public int R9mGLYZSi() { return g; }
        public int V71TTnhNA() { return b; }
    }
}
