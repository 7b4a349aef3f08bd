using System;
using System.Windows.Forms;
using System.Drawing;

namespace RalleTor
{
	[global::System.Drawing.ToolboxBitmap(typeof(DataGridView))]
	[global::System.ComponentModel.Designer(typeof(global::System.Windows.Forms.Design.ControlDesigner))]
	public class MyBaseDataGridView : DataGridView
	{
		public FilterPopup.FilterManager FilterMnr { get; set; }				
		protected ContextMenu cmenu = new ContextMenu();
		public MyBaseDataGridView()
		{
			// Read-only, no new-row line and whole-row selection suit a grid that only shows,
			// exports and prints data.
			this.ReadOnly = true;
            AllowUserToAddRows =false;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			AllowUserToOrderColumns = true;
		}
		
		/// <summary>
		/// Exports the Records in the Grid into an Excel Sheet 
		/// Ctrl+F5 or Right Click
		///	Ctrl+F6 for Print
		/// </summary>
		protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F5 && e.Control)
			{
				// Ctrl+F5 and Ctrl+F6 are handled here and do not reach the base key handling.
				ToolStripMenuItem_Click(null, null);
			}
			else if (e.KeyCode == Keys.F6 && e.Control)
			{
				PrintDGV.Print_DataGridView(this);	
			}
			else
				base.OnKeyUp(e);
		}
		
		protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
		{
			// A right click on the header row (RowIndex -1) shows no menu.
			if (e.Button == System.Windows.Forms.MouseButtons.Right && e.RowIndex >=0 ) {				
				
				// The menu is rebuilt on each right click; one already shown is disposed first so its
				// items are not added twice, while one a derived grid has just filled is kept.
				if (this.cmenu == null || this.cmenu.SourceControl != null) {
					if (this.cmenu != null)
						this.cmenu.Dispose();
					this.cmenu = new ContextMenu();
				}				
				MenuItem myMenuItem = new MenuItem("Export Data to Excel");
				myMenuItem.Click+= new System.EventHandler(this.ToolStripMenuItem_Click);
				cmenu.MenuItems.Add(myMenuItem);
				
				myMenuItem = new MenuItem("Print");
				myMenuItem.Click+= new System.EventHandler(this.Print_Click);
				
				cmenu.MenuItems.Add(myMenuItem);			
				this.cmenu.Show(this,e.Location);	
			}
			base.OnCellMouseClick(e);
		}
		
		/// <summary>
		/// Click in Right click
		/// Export The Data in DataGridView to Excel
		/// </summary>
		private void ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The wait cursor is not restored if the export throws.
			this.Cursor = Cursors.WaitCursor;
			ExcelExporter.ExportGridToExcel(this);
			this.Cursor = Cursors.Default;
		}
		
		private void Print_Click(object sender, EventArgs e)
		{
			PrintDGV.Print_DataGridView(this);
		}
		
		
		protected override void OnDataSourceChanged(EventArgs e)
		{
			// The filter manager is created once, on the first data source change, and reused for
			// later ones.
			if(this.FilterMnr == null)
			{
				this.FilterMnr = new FilterPopup.FilterManager(this);
			}
			base.OnDataSourceChanged(e);
		}
	}
}
