using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
namespace BetterEditBox
{
	/// <summary>
	/// The text field of BetterDateTimePicker. It keeps its text to Mask: each '#' takes a digit,
	/// each 's' shows the date separator '/', unfilled places are blanks and trailing blanks are
	/// dropped, so an empty "##s##s####" box reads "  /  /".
	/// </summary>
	public class BetterEditBox : TextBox
	{
		private string mask;
		private bool masking;

		public delegate void LeaveEventHandler(object sender, System.EventArgs e);
		public new event LeaveEventHandler Leave;

		public string Mask {
			get { return mask; }
			set {
				mask = value;
				KeepToMask();
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Only digits are typed; the separators are the mask's.
			if (mask != null && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
				e.Handled = true;
			base.OnKeyPress(e);
		}

		protected override void OnTextChanged(System.EventArgs e)
		{
			// When the text is laid out anew, that change has raised the event already.
			if (!KeepToMask())
				base.OnTextChanged(e);
		}

		protected override void OnLeave(System.EventArgs e)
		{
			base.OnLeave(e);
			Leave?.Invoke(this, e);
		}

		private bool KeepToMask()
		{
			if (mask == null || masking)
				return false;
			string digits = new string(Text.Where(char.IsDigit).ToArray());
			StringBuilder masked = new StringBuilder();
			int next = 0;
			int caret = 0;
			foreach (char place in mask) {
				if (place == '#') {
					masked.Append(next < digits.Length ? digits[next] : ' ');
					if (next++ < digits.Length)
						caret = masked.Length;
				} else {
					masked.Append(place == 's' ? '/' : place);
				}
			}
			string text = masked.ToString().TrimEnd();
			if (text == Text)
				return false;
			masking = true;
			Text = text;
			SelectionStart = caret;
			masking = false;
			return true;
		}
	}
}
