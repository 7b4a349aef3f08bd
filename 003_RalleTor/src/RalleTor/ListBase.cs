/*
 * Holds per-item display settings; an image index of -1 makes MyListBox draw the item's text
 * without an image.
 */
using System.Drawing;

namespace RalleTor
{
    public class ListBase//listなどのbase基本となるクラス
    {
        public int ImageIdex = -1;
        public bool IsChecked;
        public Brush ItemBackColor;
        public Brush ItemForeColor;
        public bool Bold;
        public Font ItemFont;
    }
}
