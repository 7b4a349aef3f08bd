using System.Drawing;
using System.Windows.Forms;

namespace RalleTor
{
    /// <summary>
    /// Shows a MyMsChart maximized: the chart moves into this form while it is open (its menu and
    /// keys keep working there) and goes back to its place when the form closes (Escape closes).
    /// </summary>
    public class FullScreenchart : Form
    {
        public FullScreenchart(MyMsChart chart)
        {
            Control parent = chart.Parent;
            Rectangle bounds = chart.Bounds;
            DockStyle dock = chart.Dock;
            int index = parent == null ? 0 : parent.Controls.GetChildIndex(chart);
            Text = chart.ChartTitle;
            WindowState = FormWindowState.Maximized;
            ShowInTaskbar = false;
            KeyPreview = true;
            chart.Dock = DockStyle.Fill;
            Controls.Add(chart);
            KeyDown += (sender, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            FormClosed += (sender, e) =>
            {
                Controls.Remove(chart);
                chart.Dock = dock;
                chart.Bounds = bounds;
                if (parent != null)
                {
                    parent.Controls.Add(chart);
                    parent.Controls.SetChildIndex(chart, index);
                }
            };
        }
    }
}
