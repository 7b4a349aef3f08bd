/*
 * Fills the clipped area with Image repeated horizontally, drawing into an offscreen bitmap first
 * and copying it to the screen in one call.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace RalleTor
{
	public class TiledPictureBox : PictureBox
	{
		public TiledPictureBox()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (Image != null)
			{
				using (Bitmap bmp = new Bitmap(e.ClipRectangle.Width, e.ClipRectangle.Height))
				{
					using (Graphics g = Graphics.FromImage(bmp))
					{
						ImageAttributes ia = new ImageAttributes();
						// Tiles start at clip-local x 0, so a clip 250 wide with a 100-wide image
						// gets tiles at 0, 100 and 200.
						for (int x = 0; x < e.ClipRectangle.Width; x += Image.Width)
						{
							g.DrawImage(Image,
														new Rectangle(x, 0, Image.Width, e.ClipRectangle.Height), 0, e.ClipRectangle.Y, Image.Width, e.ClipRectangle.Height, GraphicsUnit.Pixel, ia);
						}
						e.Graphics.DrawImage(bmp, e.ClipRectangle, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, ia);
					}
				}
			}
		}

		/// <summary>
		/// Left empty so PictureBox draws nothing over the tiled background.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
		}
	}
}
