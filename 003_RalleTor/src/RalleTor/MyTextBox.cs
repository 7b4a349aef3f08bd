/*
 * A TextBox that limits typed characters by CharacherType, will not let focus leave while a
 * Required value is blank, and highlights itself and an optional RelatedLabel while focused.
 * OnEnter saves the label's font and colour in OrgFont and OrgColor, and OnLostFocus puts them
 * back, so the two are expected to run in that order. InitializeComponent must run in the
 * constructor because OnValidating uses the ErrorProvider it creates.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace RalleTor
{
	[ToolboxBitmap(typeof(TextBox))]
	public class MyTextBox : TextBox
	{
		public ErrorProvider errorProvider1;						
		#region components decleration
		private System.ComponentModel.Container components;
		#endregion
		
		#region Constructors
		public MyTextBox()
		{
			Required = false;
			InitializeComponent();
            Description = "";
			// Going through the property setter means Numeric and Decimal right-align the text;
			// other kinds leave the alignment as it is, and switching away does not reset it.
			CharacherType = charachterType.Alphanumeric;
		}
		#endregion
        private charachterType _CharacherType;
        private Font OrgFont;
        private Color OrgColor;
		#region Properties
		[System.ComponentModel.Category("My Properties")]
		[System.ComponentModel.Description("Value must be required...")]
		public bool Required { get; set; }
		[System.ComponentModel.Description("Description about textbox and value stored in textbox...")]
		[System.ComponentModel.Category("My Properties")]
        public string Description { get; set; }
		[System.ComponentModel.Description("Related Label")]
		[System.ComponentModel.Category("My Properties")]
		public Label RelatedLabel{ get; set; }
		[System.ComponentModel.Category("My Properties")]
		[System.ComponentModel.Description("Charachters allowed to type .")]
        public charachterType CharacherType
        {
            get
            {
                return this._CharacherType;
            }
            set
            {
                if (this != null)
                {
                    this._CharacherType = value;
                    if (this._CharacherType == charachterType.Numeric || this._CharacherType == charachterType.Decimal)
                    {
                        this.TextAlign = HorizontalAlignment.Right;
                    }
                }
            }
        }
		#endregion
		
		#region Events
		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			// The trimmed text is written back, so surrounding spaces are dropped on every
			// validation. The old error is cleared first so a corrected value loses its mark.
			this.Text = this.Text.Trim();
			errorProvider1.SetError(this, "");
			if (Required == true && this.Text.Trim().Length == 0) {
				// The message uses Description, or the control Name when Description is empty.
				// Cancelling keeps focus in the box until a value is typed.
				errorProvider1.SetError(this,"Value Required for "+ (string.IsNullOrEmpty(this.Description) ? this.Name : this.Description));
				e.Cancel = true;
				this.Focus();
			}
			base.OnValidating(e);
		}

		protected override void OnEnter(System.EventArgs e)
		{			
			if (this.Enabled == true && this.ReadOnly == false && this.Visible == true) {
				try {
					this.BackColor = Color.FromArgb(255, 192, 255);					
					if (RelatedLabel != null) {
						OrgFont = RelatedLabel.Font;
                        Font font;
						// Toggling the label's boldness, rather than always setting bold, keeps
						// the change visible even for a label that is already bold.
						if (RelatedLabel.Font.Bold) {
                            font = new Font(RelatedLabel.Font, FontStyle.Regular);
						} else {
                            font = new Font(RelatedLabel.Font, FontStyle.Bold);
						}
						RelatedLabel.Font = font;
						OrgColor = RelatedLabel.ForeColor;
						RelatedLabel.ForeColor = Color.Navy;
						RelatedLabel.BorderStyle = BorderStyle.Fixed3D;
					}
				} catch(Exception ex) {
					MessageBox.Show(ex.Message.ToString());
				}					
			}
			// For number boxes, an empty or zero value is selected so the first keystroke replaces
			// it.
			if (this.CharacherType == charachterType.Numeric || this.CharacherType == charachterType.Decimal) {
				if (this.Text.Length == 0 || this.Text.Trim() == "0") {
					this.SelectAll();
					this.SelectionLength = this.Text.Length;
				}
			}			
			base.OnEnter(e);
		}

		protected override void OnLostFocus(System.EventArgs e)
		{
			// The reset applies only under the same enabled, editable, visible test as the
			// highlight. The box goes back to white, not to any earlier back colour.
			if (this.Enabled == true && this.ReadOnly == false && this.Visible == true) {
				try {
					this.BackColor = Color.White;
					if (RelatedLabel != null) {
						RelatedLabel.Font = OrgFont;
						RelatedLabel.ForeColor = OrgColor;
						RelatedLabel.BorderStyle = BorderStyle.None;
					}
				} catch(Exception ex) {
					MessageBox.Show(ex.Message.ToString());
				}					
			}
			base.OnLostFocus(e);
		}
		
		protected override void OnKeyPress(KeyPressEventArgs e)
		{	
			// Codes 48 to 57 are '0' to '9', and 8 is backspace. Alphbets blocks only digits,
			// Numeric allows digits and backspace, and Decimal also allows '.'. Alphanumeric
			// accepts every key, and setting Handled keeps a refused character out of the text.
			switch (this.CharacherType) {
				case charachterType.Alphbets:
				if(e.KeyChar > 47 && e.KeyChar < 58)
				e.Handled = true;
				break;
				case charachterType.Numeric:
				if(e.KeyChar < 48 || e.KeyChar > 57)
				{
					if(e.KeyChar != 8)
						e.Handled = true;
				}					
				break;
				case charachterType.Decimal:
				if(e.KeyChar < 48 || e.KeyChar > 57)
				{
					if(e.KeyChar != 8 && e.KeyChar != (char)('.'))
						e.Handled = true;
				}					
				break;
			}
			base.OnKeyPress(e);
		}	
		#endregion
		private void InitializeComponent()
		{
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			this.errorProvider1.SetError(this, "");
			this.components = new System.ComponentModel.Container();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			//
			// errorProvider1
			//
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
