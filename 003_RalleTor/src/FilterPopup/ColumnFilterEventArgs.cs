using System;

namespace FilterPopup {
	/// <summary>
	/// Arguments of ColumnFilterEventHandler.
	/// </summary>
	public class ColumnFilterEventArgs : EventArgs {
	}
}
