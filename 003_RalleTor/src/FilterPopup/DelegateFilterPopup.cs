/*
 * Defines the handler signature for column filter events: sender plus filter arguments.
 */
using System.Windows.Forms;

namespace FilterPopup {
	public delegate void ColumnFilterEventHandler(object sender, ColumnFilterEventArgs e);
		
}
