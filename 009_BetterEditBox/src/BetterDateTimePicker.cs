/*
 * A date-entry control that pairs a masked BetterEditBox, where the date can be typed, with a
 * narrow DateTimePicker used as a drop-down calendar. The current date is held in strValue, and
 * DBNull there means "no date". Typed text is parsed into the picker when the box loses focus. A
 * pick in the calendar writes the formatted date back into the box through the picker's
 * TextChanged event. The picker's ValueChanged is re-raised as this control's own ValueChanged
 * event. DateFormat sets the mask and picker format, and Load applies them again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace BetterEditBox
{
	public class BetterDateTimePicker : UserControl
	{
		
		// UserControl overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// components is only non-null when the designer added components; children are
			// disposed only on an explicit Dispose, not when disposing is false.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.

		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.txtDate = new BetterEditBox();
			this.dtpDate = new DateTimePicker();
			this.SuspendLayout();
			//
			//txtDate
			//
			this.txtDate.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtDate.Location = new System.Drawing.Point(1, 2);
			this.txtDate.Name = "txtDate";
			this.txtDate.TabIndex = 0;
			//
			//dtpDate
			//
			this.dtpDate.Location = new System.Drawing.Point(96, 2);
			this.dtpDate.Name = "dtpDate";
			this.dtpDate.Size = new System.Drawing.Size(20, 20);
			this.dtpDate.TabIndex = 1;
			this.dtpDate.TabStop = false;
			this.dtpDate.Value = new System.DateTime(2006, 3, 4, 0, 0, 0, 0);
			//
			//BetterDateTimePicker
			//
			this.Controls.Add(this.dtpDate);
			this.Controls.Add(this.txtDate);
			this.Name = "BetterDateTimePicker";
			this.Size = new System.Drawing.Size(120, 24);
			this.ResumeLayout(false);
        }

        private BetterEditBox _txtDate;
        public virtual BetterEditBox txtDate
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return _txtDate;
            }

            // Synchronized locks on this instance, so two swaps of the box cannot interleave their
            // unhook and rehook steps.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                // A fresh delegate over the same method and target compares equal to the one added
                // earlier, so the removal below detaches the old box's handler.
                BetterEditBox.LeaveEventHandler val = new BetterEditBox.LeaveEventHandler(this.txtDate_Leave);
                if (_txtDate != null)
                {
                    _txtDate.Leave -= val;
                }

                _txtDate = value;
                if (_txtDate != null)
                {
                    _txtDate.Leave += val;
                }
            }
        }

        private DateTimePicker _dtpDate;
        public virtual DateTimePicker dtpDate
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return _dtpDate;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                // Both picker handlers are rewired together so a replaced picker stops feeding the
                // text box and the ValueChanged event.
                System.EventHandler val = new System.EventHandler(this.dtpDate_ValueChanged);
                System.EventHandler val2 = new System.EventHandler(this.dtpDate_TextChanged);
                if (_dtpDate != null)
                {
                    _dtpDate.ValueChanged -= val;
                    _dtpDate.TextChanged -= val2;
                }

                _dtpDate = value;
                if (_dtpDate != null)
                {
                    _dtpDate.ValueChanged += val;
                    _dtpDate.TextChanged += val2;
                }
            }
        }

		public delegate void ValueChangedEventHandler(object sender, System.EventArgs e);
		public event ValueChangedEventHandler ValueChanged {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Combine with a null list just yields the new handler; dtpDate_ValueChanged
                // invokes the combined list.
                ValueChangedEvent = (ValueChangedEventHandler) System.Delegate.Combine(ValueChangedEvent, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                ValueChangedEvent = (ValueChangedEventHandler) System.Delegate.Remove(ValueChangedEvent, value);
            }
        }
		
		
		
		/// <summary>
		/// Holds whatever Value was given, or the DateTime from the picker after a Leave parse or a
		/// calendar pick; DBNull means empty.
		/// </summary>
		private object strValue;
		public enum DateFormatTypes : int
		{
			DMY = 0,
			MDY = 1,
			YMD = 2,
		}
		/// <summary>
		/// Holds the DateFormatTypes number as a short; the Value getter and Load switch on 0, 1
		/// and 2 directly.
		/// </summary>
		private short innerDateFormat;
		private bool boptional;
		private bool bAllowNull;
		/// <summary>
		/// Set false when a typed date fails to parse on Leave; set true again by a calendar pick
		/// or by clear().
		/// </summary>
		private bool ValidInput;
		
		public BetterDateTimePicker()
		{
			this.Load += new System.EventHandler(BetterDateTimePicker_Load);
			
			// Starts empty; because bAllowNull also starts true, Load leaves the text box blank.
			strValue = System.Convert.DBNull;
			boptional = false;
			bAllowNull = true;
			
			ValidInput = true;
			//This call is required by the Windows Form Designer.
			InitializeComponent();
			
		}
		public bool isValid {
			get { return ValidInput; }
		}
		public bool AllowNull {
			get { return bAllowNull; }
			set { bAllowNull = value;
				
				// With nulls allowed the box is blanked, otherwise it shows today's date padded by
				// getDTPFormatedValue.
				txtDate.Text = Conversions.ToString(Interaction.IIf(bAllowNull, "", getDTPFormatedValue(Conversions.ToString(DateAndTime.Today.Date))));
				if (bAllowNull) {
					// strValue is assigned DBNull first, and if the conversion then throws, the
					// setter's catch sets DBNull again, so it ends empty either way.
					Value = System.Convert.DBNull;
				}
			}
		}
		
		/// <summary>
		/// When true, txtDate_Leave skips parsing the typed text entirely.
		/// </summary>
		public bool Checked {
			get { return boptional; }
			set { boptional = value; }
		}
		
		public DateFormatTypes DateFormat {
			
			get {
				return (DateFormatTypes) innerDateFormat;
			}
			set {
				innerDateFormat = (short) value;
				// DMY and MDY share a mask, so the day/month order lives only in the picker's
				// CustomFormat and the Value getter.
				switch (value) {
					case DateFormatTypes.DMY:
					txtDate.Mask = "##s##s####";
					dtpDate.CustomFormat = "dd/MM/yyyy";
					break;
					case DateFormatTypes.MDY:
					txtDate.Mask = "##s##s####";
					dtpDate.CustomFormat = "MM/dd/yyyy";
					break;
					case DateFormatTypes.YMD:
					txtDate.Mask = "####s##s##";
					dtpDate.CustomFormat = "yyyy/MM/dd";
					break;
				}
			}
		}

		public short Day {
			// Reads the picker rather than strValue, so it assumes both hold the same date; 0 when
			// empty.
			get { return Conversions.ToShort(Interaction.IIf(Information.IsDBNull(strValue), 0, dtpDate.Value.Day)); }
		}
		
		public short Month {
			get { return Conversions.ToShort(Interaction.IIf(Information.IsDBNull(strValue), 0, dtpDate.Value.Month)); }
		}
		
		public short Year {
			get { return Conversions.ToShort(Interaction.IIf(Information.IsDBNull(strValue), 0, dtpDate.Value.Year)); }
		}

		public object Value {
			get {
                if (!Information.IsDBNull(strValue))
                {
                    // Example: day 4, month 3 comes out "04/03/yyyy" with format 0 and
                    // "03/04/yyyy" with format 1.
                    switch (innerDateFormat)
                    {
                        case 0:
                            return Strings.Format(strValue, "dd/MM/yyyy");
                        case 1:
                            return Strings.Format(strValue, "MM/dd/yyyy");
                        case 2:
                            return Strings.Format(strValue, "yyyy/MM/dd");
                    }
                }
                else
                {
                    return System.Convert.DBNull;
                }
                // Reached only when innerDateFormat is outside 0 to 2.
                return null;
			}
			set {
				try {
					// If the conversion or the picker rejects the value, the catch resets strValue
					// to DBNull and the text box keeps its old text.
					strValue = value;
                    dtpDate.Value = Conversions.ToDate(strValue);
                    txtDate.Text = getDTPFormatedValue(Conversions.ToString(strValue));

				} catch (Exception) {
					strValue = System.Convert.DBNull;
				}
			}
		}

		public object SQLValue {
			get {
                if (Information.IsDBNull(strValue))
                {
					return System.Convert.DBNull;
				} else {
					// Always year first, whatever DateFormat is set.
					return Strings.Format(strValue, "yyyy/MM/dd");
				}
			}
		}
		protected override void OnResize(System.EventArgs e)
		{
			// Leaves 22 pixels for the picker button; at width 120 the box is 98 wide and the
			// picker starts at x 98.
			txtDate.Width = this.Width - 22;
			dtpDate.Left = txtDate.Width;
			if (this.Height > 25)
				this.Height = 25;
		}
		/// <summary>
		/// Pads a one-digit day or month by length: "d/m/yyyy" (8) gets a zero at 0 and then at 3,
		/// giving "0d/0m/yyyy"; "d/mm/yyyy" (9) gets a zero at 0; "dd/m/yyyy" gets one at 3.
		/// </summary>
		private string getDTPFormatedValue(string val)
		{
			if (val.ToString().Length == 10)
				return val.ToString();
			else if (val.ToString().Length < 9) {
                string val1 = val.ToString().Insert(0, "0");
				return val1.Insert(3, "0");
			} else if (val.ToString().Length < 10) {
				if ((val.ToString().Split('/')[0].Length == 1)) {
					return val.ToString().Insert(0, "0");
				} else if ((val.ToString().Split('/')[1].Length == 1)) {
                    return val.ToString().Insert(3, "0");
				}
			}
			return null;
		}
		private void BetterDateTimePicker_Load(object sender, System.EventArgs e)
		{
			
			switch (innerDateFormat) {
                case 0:
				txtDate.Mask = "##s##s####";
				dtpDate.CustomFormat = "dd/MM/yyyy";
				break;
                case 1:
				txtDate.Mask = "##s##s####";
				dtpDate.CustomFormat = "MM/dd/yyyy";
				break;
                case 2:
				txtDate.Mask = "####s##s##";
				dtpDate.CustomFormat = "yyyy/MM/dd";
				break;
			}
			// CustomFormat only takes effect once Format is Custom.
			dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			dtpDate.DropDownAlign = LeftRightAlignment.Right;
			// When nulls are not allowed, the control starts on today's date.
			if (!bAllowNull) {
				dtpDate.Value = DateAndTime.Today.Date;
                txtDate.Text = getDTPFormatedValue(Conversions.ToString(dtpDate.Value));
			}
		}
		private void txtDate_Leave(object sender, System.EventArgs e)
		{
			try {
				
				// No parse happens when the text equals that literal or Checked is true; strValue
				// is then unchanged and the text is shown in black.
				if (!((txtDate.Text == "  /  /")) & !(Checked)) {
					// On a parse or picker failure the text turns red and isValid goes false,
					// while strValue keeps its previous date.
					dtpDate.Value = Conversions.ToDate(txtDate.Text);
					strValue = dtpDate.Value;
				}
				txtDate.ForeColor = System.Drawing.Color.Black;
			} catch (Exception) {
				txtDate.ForeColor = System.Drawing.Color.Red;
				ValidInput = false;
			}
		}


		
		private void dtpDate_TextChanged(object sender, System.EventArgs e)
		{
			try {
                // Copies the picked date into the box and strValue, and marks the input valid.
                txtDate.Text = getDTPFormatedValue(Conversions.ToString(dtpDate.Value));
                strValue = dtpDate.Value;
				txtDate.ForeColor = System.Drawing.Color.Black;
				ValidInput = true;
			} catch (Exception ex) {
				// Errors are shown in a message box titled with this control's Text.
				Interaction.MsgBox(ex.Message, MsgBoxStyle.Exclamation, this.Text);
			}
		}

		// Use the ValueChanged event, not the dtpDate_ValueChanged event!!!!!!
		private void dtpDate_ValueChanged(object sender, System.EventArgs e)
		{
			if (ValueChangedEvent != null) {
				// The sender passed on is the inner picker, not this control.
				ValueChangedEvent(System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(sender), e);
			}
		}
        /// <summary>
        /// Backing list for ValueChanged; null until a handler is added.
        /// </summary>
        private ValueChangedEventHandler ValueChangedEvent;

		public void clear()
        {
			// Without nulls, clearing resets to today through Value, which also updates the picker
			// and the box.
			if (bAllowNull) {
				txtDate.Text = "";
				Value = System.Convert.DBNull;
				ValidInput = true;
			} else {
				Value = DateAndTime.Today;
				ValidInput = true;
			}
			txtDate.ForeColor = System.Drawing.Color.Black;
		}

	}
}
