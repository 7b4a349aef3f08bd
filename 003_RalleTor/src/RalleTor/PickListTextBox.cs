/*
 * A MyTextBox that, each time it is entered, opens a MultiColumnComboPopup as a modal dialog over
 * itself and then moves focus on. Its string and flag properties describe the table, fields,
 * filter or query a pick list draws from and which data operations are allowed. This class only
 * stores these settings, and the popup is handed the box itself. After the dialog closes,
 * SelectedValue decides whether focus stays on a Required box or passes to the next control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace RalleTor
{
	/// <summary>
	/// Description of PicklistTexBox.
	/// </summary>
	[ToolboxBitmap(typeof(TextBox))]
	public class PickListTextBox : MyTextBox
	{		
		#region component Object
		private System.ComponentModel.Container components;
		#endregion
		
		#region Constructor and destructor
		public PickListTextBox()
		{
			// The Designer must call this It initializes component
			this.InitializeComponent();			
			// Each source setting starts as an empty string, so none is null unless a caller
			// assigns null. AdditionalFields, UpdateForm and the flags keep their defaults of null
			// and false.
			this.ValueMember= "";
			this.DisplayMember = "";
			this.TableName = "";
			this.Filter = "";
			this.QueryString = "";
		}
		#endregion
		
		#region Events
		[System.ComponentModel.Description("Field from table which is used to store(Code)")]
		[System.ComponentModel.Category("My Properties")]
		public string ValueMember { get; set; }
		[System.ComponentModel.Category("My Properties")]
		[System.ComponentModel.Description("Field from table which is used to Show")]
		public string DisplayMember { get; set; }
		[System.ComponentModel.Category("My Properties")]
		[System.ComponentModel.Description("table name from which we want to fill picklist")]
		public string TableName { get; set; }
		[System.ComponentModel.Description("filter string to filter table data")]
		[System.ComponentModel.Category("My Properties")]
		public string Filter { get; set; }
		
		/// <summary>
		/// if want to take data from more than one table then write query here for fill picklist
		/// </summary>
		[System.ComponentModel.Category("My Properties")]
		[System.ComponentModel.Description("if want to take data from more than one table then write query here for fill picklist")]
		public string QueryString { get; set; }
		
		[System.ComponentModel.Category("My Properties")]
		[System.ComponentModel.Description("Form for Master (Assign this using setUpdateForm property)")]
		public Update UpdateForm { get; set; }
		
		[System.ComponentModel.Description("Array of table fields additional to Display Member(Used to show on picklist)")]
		[System.ComponentModel.Category("My Properties")]
		public string[] AdditionalFields { get; set; }
		
		[System.ComponentModel.Category("My Properties")]
		[System.ComponentModel.Description("Fill Picklist after typing characters (mention charachers to fill in LengthtoFill property)")]
		public bool FillAfterTyping { get; set; }
		
		
		[System.ComponentModel.Category("My Properties")]
		[System.ComponentModel.Description("Length of charachers needs to be type to fill Picklist (works only when AdditionalFields property is true)")]
		public short LengthtoFill { get; set; }
		
		[System.ComponentModel.Description("Update form Name")]
		[System.ComponentModel.Category("My Properties")]
		public string UpdateFormName { get; set; }
		
		/// <summary>
		/// Browsable(false) hides this from the designer's property grid, so it can only be set in
		/// code.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public object[] UpdateFormConstructorParam { get; set; }
		
		/// <summary>
		/// SelectedValue only stores what is assigned; it raises no event and does not change Text.
		/// </summary>
		private object _SelectedValue;
		/// <summary>
		/// Value Selected From PickList
		/// </summary>
		[System.ComponentModel.Category("My Properties")]
		[System.ComponentModel.Description("Value Selected From PickList")]
		public object SelectedValue
		{
			get{return _SelectedValue;}
			set{
				_SelectedValue = value;
			}
		}
		public bool AllowInsert{get;set;}
		[System.ComponentModel.Category("My Properties")]
		public bool AllowChange{get;set;}
		[System.ComponentModel.Category("My Properties")]
		public bool AllowDelete{get;set;}
		[System.ComponentModel.Category("My Properties")]
		public bool AllowView{get;set;}
		[System.ComponentModel.Category("My Properties")]
		public bool AllowCancel{get;set;}
		[System.ComponentModel.Category("My Properties")]
		public bool AllowDataOperations{get;set;}
		
	  
		/// <summary>
		/// The picklist runs before the base OnEnter, so the MyTextBox highlight and number
		/// selection happen only after the modal popup has closed.
		/// </summary>
		protected override void OnEnter(System.EventArgs e)
		{
			this.callPicklist();
			base.OnEnter(e);
		}
		protected override void OnLostFocus(System.EventArgs e)
		{
			base.OnLostFocus(e);
		}
		
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
		}
		#endregion
		
		private void callPicklist()
		{	
			Form f = this.FindForm();
			f.FindForm();
			MultiColumnComboPopup dd = new MultiColumnComboPopup(this);
			// PointToScreen at (0,0) gives the box's top-left corner in screen coordinates, so the
			// popup opens over the box.
			dd.Location = this.PointToScreen(new Point(0, 0));
			dd.ShowDialog();
			
			// The check reads the host form's DialogResult, not the popup's. A Required box with a
			// null or empty SelectedValue takes focus back unless that form is marked Cancel. In
			// every other case, focus moves forward through tab stops, into nested controls, and
			// wraps past the last one.
			if (this.Required &&( this.FindForm().DialogResult != DialogResult.Cancel) && (this.SelectedValue == null || this.SelectedValue.ToString().Length==0)) {
				this.Focus();			
				return;
			}
			this.FindForm().SelectNextControl(this,true,true,true,true);
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
