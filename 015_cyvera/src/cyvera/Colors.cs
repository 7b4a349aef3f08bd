using System.Collections;
using System.Globalization;

namespace cyvera
{
    // The RTF colour table (\colortbl); GetColorByNum gives a colour as PDF "r g b" (0..1).
    public class Colors
    {
        public ArrayList ColorTable = new ArrayList();   // ColorOne; [0] is the auto colour

        public ByteClass GetColorByNum(TextFormat tf)
        {
            return GetColorByNum(((PosStruct)tf.arColor[tf.arColor.Count - 1]).item);
        }

        public ByteClass GetColorByNum(int num)
        {
            return GetColorByNum(num, 0);
        }

        // shading in hundredths of a percent tints the colour towards white (0: none)
        public ByteClass GetColorByNum(int num, int shading)
        {
            ColorOne c = num >= 0 && num < ColorTable.Count ? (ColorOne)ColorTable[num] : new ColorOne();
            float part = shading > 0 ? shading / 10000f : 1f;
            ByteClass bc = new ByteClass();
            bc.Add(Part(c.r, part) + " " + Part(c.g, part) + " " + Part(c.b, part));
            return bc;
        }

        static string Part(int value, float part)
        {
            return ((255 - (255 - value) * part) / 255f).ToString("0.###", CultureInfo.InvariantCulture);
        }
    }

    public class ColorOne
    {
        public int r, g, b;
    }
}
