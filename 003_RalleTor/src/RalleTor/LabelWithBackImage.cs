/*
 * Paints a label by clearing it to BackColor, optionally overlaying BackImage against the
 * control's right edge, then drawing Text vertically centered with ellipsis trimming. ResizeRedraw
 * makes a resize repaint the whole control.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace RalleTor
{
	public class LabelWithBackImage : System.Windows.Forms.Label
	{
		internal System.Drawing.Image BackImage;

		public LabelWithBackImage()
		{
			this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
		}

		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
			// Explicitly declared for emphasis
			base.OnPaintBackground(e);
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.Clear(this.BackColor);

			if (BackImage != null)
			{
				// This is the client x where a right-aligned image starts; for example, a width of
				// 200 and an image width of 50 give 150.
				int limitLeft = this.Right - BackImage.Width - this.Left;

				// e.ClipRectangle is the area of the control
				// that needs to paint (including any invalid child controls)
				Rectangle rect = e.ClipRectangle;

				// Narrows drawing to the image's columns: a clip at X 100 with width 100 becomes X
				// 150 with width 50, read from source column 0.
				if (rect.X < limitLeft)
				{
					rect.Width -= limitLeft - rect.X;
					rect.X = limitLeft;
				}

				ImageAttributes iAttrib = new ImageAttributes();

				// Source rows are shifted down by the control's Top.
				e.Graphics.DrawImage(BackImage, rect, rect.X - limitLeft, e.ClipRectangle.Y + this.Top, rect.Width, rect.Height,
										GraphicsUnit.Pixel, iAttrib);
			}
			Rectangle rect2 = this.ClientRectangle;
			Rectangle r = new Rectangle(rect2.Location, this.ClientRectangle.Size);
			// Leaves 5 pixels of padding on each side of the text.
			r.X += 5;
			r.Width -= 10;

			StringFormat stringFormat = new StringFormat();
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			stringFormat.FormatFlags = StringFormatFlags.LineLimit;

			using (SolidBrush TextBrush = new SolidBrush(this.ForeColor))
			{
				e.Graphics.DrawString(Text, Font, TextBrush, r, stringFormat);
			}
			stringFormat.Dispose();
		}
	}
}
