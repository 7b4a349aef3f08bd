using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace RalleTor
{
    /// <summary>
    /// Prints a grid's visible columns and rows, in display order, shrunk to the page width, in a
    /// print preview from which the user prints.
    /// </summary>
    public static class PrintDGV
    {
        public static void Print_DataGridView(DataGridView grid)
        {
            PrintDocument document = new PrintDocument();
            document.DocumentName = grid.Name;
            int nextRow = 0;
            // The preview renders every page once, and printing from it runs the document again.
            // BeginPrint sets the start back to row 0 for each run.
            document.BeginPrint += (sender, e) => nextRow = 0;
            // Each page starts from the row where the previous page stopped.
            document.PrintPage += (sender, e) => nextRow = PrintPage(grid, e, nextRow);
            using (PrintPreviewDialog preview = new PrintPreviewDialog())
            {
                preview.Document = document;
                preview.WindowState = FormWindowState.Maximized;
                preview.ShowDialog();
            }
        }

        /// <summary>
        /// Draws the header and as many rows from firstRow as fit; returns the next row to print.
        /// </summary>
        static int PrintPage(DataGridView grid, PrintPageEventArgs e, int firstRow)
        {
            List<DataGridViewColumn> columns = grid.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            Rectangle margins = e.MarginBounds;
            // Example: columns totalling 1000 wide on a 750-wide page give a scale of 0.75. The
            // scale never goes above 1, and Max(1, …) avoids division by zero when no column is
            // visible.
            float scale = Math.Min(1f, margins.Width / (float)Math.Max(1, columns.Sum(c => c.Width)));
            // The font shrinks with the scale but never below 60%. At a scale of 0.4 the text may
            // be clipped in its narrow cells.
            using (Font font = new Font(grid.Font.FontFamily, grid.Font.Size * Math.Max(scale, 0.6f)))
            using (Font headerFont = new Font(font, FontStyle.Bold))
            {
                // The extra 4 covers the 2-pixel inset on each side that DrawLine leaves.
                float lineHeight = headerFont.GetHeight(e.Graphics) + 4;
                float y = margins.Top;
                DrawLine(e.Graphics, columns, c => c.HeaderText, headerFont, margins.Left, y, scale, lineHeight);
                y += lineHeight;
                int row = firstRow;
                // The header repeats on every page. Rows stop when the next line would pass the
                // bottom margin.
                for (; row < grid.Rows.Count && y + lineHeight <= margins.Bottom; row++)
                {
                    DataGridViewRow gridRow = grid.Rows[row];
                    // The new-row placeholder uses up no height.
                    if (gridRow.IsNewRow) continue;
                    DrawLine(e.Graphics, columns, c => Convert.ToString(gridRow.Cells[c.Index].FormattedValue), font, margins.Left, y, scale, lineHeight);
                    y += lineHeight;
                }
                e.HasMorePages = row < grid.Rows.Count;
                return row;
            }
        }

        static void DrawLine(Graphics g, List<DataGridViewColumn> columns, Func<DataGridViewColumn, string> text,
            Font font, float x, float y, float scale, float height)
        {
            foreach (DataGridViewColumn column in columns)
            {
                RectangleF cell = new RectangleF(x, y, column.Width * scale, height);
                g.DrawRectangle(Pens.Gray, cell.X, cell.Y, cell.Width, cell.Height);
                // Text is inset 2 pixels inside the cell border and clipped to the cell.
                g.DrawString(text(column), font, Brushes.Black, new RectangleF(cell.X + 2, cell.Y + 2, cell.Width - 4, cell.Height - 4));
                x += cell.Width;
            }
        }
    }
}
