using System.Windows.Forms;

namespace RalleTor
{
    /// <summary>
    /// Shows the text typed into a SortedDataGridView for its find-as-you-type search; the grid
    /// writes and clears it.
    /// </summary>
    public class TracerTextBox : TextBox
    {
        public TracerTextBox()
        {
            ReadOnly = true;
            TabStop = false;
        }
    }
}
