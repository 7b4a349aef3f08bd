/*
 * A ComboBox that highlights itself and its linked label while it has focus, opens its list on
 * focus, uppercases typed letters and auto-completes the text from its items. OnEnter saves the
 * label's font and colour in OrgFont and OrgColor, and OnLeave puts them back, so the two must run
 * as a pair. Each key release passes the text typed so far to AutoCompleteCombo.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace RalleTor
{
    [ToolboxBitmap(typeof(ComboBox))]
    public class MyBasePickListBox : ComboBox
    {
        /// <summary>
        /// Label font and fore colour saved by OnEnter and restored by OnLeave.
        /// </summary>
        Font OrgFont;
        Color OrgColor = new Color();

        public MyBasePickListBox()
        {
            DropDownWidth = 20;
        }

        [Description("Related Label")]
        [Category("My Properties")]

        public Label RelatedLabel { get; set; }
        /// <summary>
        /// When the box is enabled and visible, tints it pink and flips the label's boldness (bold
        /// goes regular, regular goes bold), adds a 3D border and turns its text navy; any
        /// exception is shown in a message box rather than thrown.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            if ((this.Enabled) && (this.Visible))
            {
                try
                {
                    this.BackColor = Color.FromArgb(255, 192, 255);

                    if (RelatedLabel != null)
                    {
                        // Saved before the font is swapped so that OnLeave can restore it.
                        OrgFont = RelatedLabel.Font;
                        Font font1;
                        if (RelatedLabel.Font.Bold)
                        {
                            font1 = new Font(RelatedLabel.Font, FontStyle.Regular);
                        }
                        else
                        { font1 = new Font(RelatedLabel.Font, FontStyle.Bold); }
                        RelatedLabel.BorderStyle = BorderStyle.Fixed3D;
                        RelatedLabel.Font = font1;
                        OrgColor = RelatedLabel.ForeColor;
                        RelatedLabel.ForeColor = Color.Navy;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message.ToString());
                }
            }
            base.OnEnter(e);
        }


        protected override void OnGotFocus(EventArgs e)
        {
            // Opening the list on focus shows the choices as soon as the user tabs or clicks into
            // the box.
            this.DroppedDown = true;

            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {            
            base.OnLostFocus(e);
        }
        /// <summary>
        /// Undoes OnEnter: white background, the saved font and colour back on the label, and no
        /// border, under the same enabled and visible guard as OnEnter.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            if ((this.Enabled) && (this.Visible))
            {
                try
                {
                    this.BackColor = Color.White;

                    if (RelatedLabel != null)
                    {
                        RelatedLabel.Font = OrgFont;
                        RelatedLabel.ForeColor = OrgColor;
                        RelatedLabel.BorderStyle = BorderStyle.None;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message.ToString());
                }

            }
            base.OnLeave(e);
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            AutoCompleteCombo(this, e);
            base.OnKeyUp(e);
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // 97 to 122 are the ASCII codes of 'a' to 'z', so only lowercase ASCII letters are
            // raised to capitals before the base handler inserts them.
            if (e.KeyChar >= 97 && e.KeyChar <= 122)
            {
                e.KeyChar = Char.ToUpper(e.KeyChar);
            }
            base.OnKeyPress(e);
        }
        /// <summary>
        /// Runs on key release, so cbo.Text already holds the typed character. Example: the items
        /// include "APPLE" and the text is "AP"; FindString returns the first item starting with
        /// "AP", newText is "PLE", the text becomes "APPLE" and "PLE" is selected so the next
        /// keystroke replaces it.
        /// </summary>
        static void AutoCompleteCombo(ComboBox cbo, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Backspace and cursor keys leave the text as edited; other keys run auto-completion below.
                case Keys.Back:
                    return;       // backspace 
                // Tab and Delete fall through to the completion below.
                case Keys.Tab:
                    break; // tab key
                case Keys.Left:
                    return;   // cursor keys  
                case Keys.Up:
                    return;
                case Keys.Right:
                    return;
                case Keys.Down:
                    return;
                case Keys.Delete:
                    break; // delete
            }
            string currentFilter = cbo.Text;

            int foundIndex = cbo.FindString(currentFilter);
            if (foundIndex >= 0)
            {
                object currentItem = cbo.Items[foundIndex];
                string currentString = cbo.GetItemText(currentItem);
                string newText = currentString.Substring(currentFilter.Length);
                cbo.Text = cbo.Text + newText;
                cbo.SelectionStart = currentFilter.Length;
                cbo.SelectionLength = newText.Length;
                // An exact match adds nothing, so the whole text is selected instead.
                if ((cbo.SelectionLength == 0))
                {
                    cbo.SelectionStart = 0;
                    cbo.SelectionLength = cbo.Text.Length;
                }
            }
        }
    }
}
