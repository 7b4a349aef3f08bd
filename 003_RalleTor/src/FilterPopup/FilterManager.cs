using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace FilterPopup {
	/// <summary>
	/// Column filter of a bound grid: a right click on a column header opens a box; the text typed
	/// there (Enter) keeps only the rows whose value in that column contains it. Filters of several
	/// columns apply together; an empty text removes the column's filter.
	/// </summary>
	public class FilterManager {
		readonly DataGridView grid;
		readonly Dictionary<string, string> filters = new Dictionary<string, string>();

		public FilterManager(DataGridView grid) {
			this.grid = grid;
			grid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
		}

		void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
			DataGridViewColumn column = grid.Columns[e.ColumnIndex];
			if (e.Button != MouseButtons.Right || View == null || column.DataPropertyName.Length == 0)
				return;
			string text;
			filters.TryGetValue(column.DataPropertyName, out text);
			ToolStripTextBox box = new ToolStripTextBox { Text = text ?? "" };
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add(new ToolStripLabel("Filter " + column.HeaderText));
			menu.Items.Add(box);
			box.KeyDown += (s, k) => {
				if (k.KeyCode != Keys.Enter) return;
				k.Handled = k.SuppressKeyPress = true;
				menu.Close();
				SetFilter(column.DataPropertyName, box.Text);
			};
			menu.Show(grid, grid.PointToClient(Control.MousePosition));
			box.Focus();
		}

		DataView View {
			get {
				if (grid.DataSource == null || grid.BindingContext == null) return null;
				return ((CurrencyManager)grid.BindingContext[grid.DataSource, grid.DataMember]).List as DataView;
			}
		}

		void SetFilter(string column, string text) {
			if (text.Trim().Length == 0) filters.Remove(column);
			else filters[column] = text.Trim();
			View.RowFilter = string.Join(" AND ", filters.Select(f =>
				"Convert([" + f.Key.Replace("]", "\\]") + "], 'System.String') LIKE '%" + Escape(f.Value) + "%'"));
		}

		static string Escape(string value) {
			StringBuilder escaped = new StringBuilder();
			foreach (char c in value)
				escaped.Append(c == '\'' ? "''" : "[]*%".IndexOf(c) >= 0 ? "[" + c + "]" : c.ToString());
			return escaped.ToString();
		}
	}
}
