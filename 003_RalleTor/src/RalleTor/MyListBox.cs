/*
 * Owner-draws a list box whose items take their text brush, font and optional image from
 * ColorInfoList, matched by index. Entry i of ColorInfoList styles Items[i]; items past the end of
 * that list are drawn in black with the control font. Images come from one static ImageList that
 * every instance shares, so it must be set before any item with a non-negative image index is
 * painted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RalleTor
{
    /// <summary>
    /// 色を変えたいならColorInfoListにColorInfoをAddするとリストアイテムに影響する
    /// ImglistにいつものImageをいれておけば、Imageをいれる事ができる
    /// </summary>
    public class MyListBox : ListBox
    {
        public MyListBox()
        {
            // OwnerDrawVariable makes the framework call OnMeasureItem and OnDrawItem for each
            // item.
            DrawMode = DrawMode.OwnerDrawVariable;
            HorizontalScrollbar = true;
        }
        public static ImageList Imglist { set; get; }
        public List<ListBase> ColorInfoList = new List<ListBase>();//すべてのアイテムの色情報を設定する。

        private Brush OrgBkcolor = Brushes.White;
        private Brush OrgForecolor = Brushes.Black;

        #region implement
        #region Event
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Index is -1 when there is no item to paint, for example in an empty but focused box,
            // so only the background and focus rectangle are drawn.
            if (e.Index == -1) return;
            try
            {
                var item = e.Index < ColorInfoList.Count ? ColorInfoList[e.Index] : null;
                var str = Items[e.Index].ToString();
                Size ss;
                if (item == null)
                {
                    e.Graphics.DrawString(str, e.Font, OrgForecolor, e.Bounds.Left, e.Bounds.Top);
                }
                else if (item.ImageIdex >= 0)
                {
                    // Text starts right after the image; with 16x16 images it is drawn 16 pixels
                    // right of the item's left edge.
                    ss = Imglist.ImageSize;
                    Imglist.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, item.ImageIdex);
                    if (item.ItemFont == null)
                        e.Graphics.DrawString(str, e.Font, item.ItemForeColor, e.Bounds.Left + ss.Width + 0, e.Bounds.Top);
                    else
                        e.Graphics.DrawString(str, item.ItemFont, item.ItemForeColor, e.Bounds.Left + ss.Width + 0, e.Bounds.Top);
                }
                else//画像無の場合
                {
                    if (item.ItemFont == null)
                    {
                        e.Graphics.DrawString(str, e.Font, item.ItemForeColor, e.Bounds.Left, e.Bounds.Top);
                    }
                    else
                    {
                        e.Graphics.DrawString(str, item.ItemFont, item.ItemForeColor, e.Bounds.Left, e.Bounds.Top);
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                // Placed in finally so the DrawItem event is still raised when drawing throws.
                base.OnDrawItem(e);
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            var g = e.Graphics;
            SizeF sz = g.MeasureString(Items[e.Index].ToString(), Font, this.Width);
            base.OnMeasureItem(e);
        }
        #endregion
        #endregion
    }
}
