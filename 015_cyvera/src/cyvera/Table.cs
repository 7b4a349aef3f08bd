using System.Collections;

namespace cyvera
{
    // An RTF table: arTrow holds one ArrayList of Cell per row (\trowd ... \row).
    public class Table
    {
        public ArrayList arTrow = new ArrayList();
        public int currentRow;

        public Cell GetCell(int row, int col)
        {
            return (Cell)((ArrayList)arTrow[row])[col];
        }
    }

    // A cell's box in PDF points; color/width per border: 0 left, 1 top, 2 right, 3 bottom (-1 = no border).
    public class Cell
    {
        public float x1, y1, x2, y2;
        public int[] color = { -1, -1, -1, -1 };
        public double[] width = { 0.5, 0.5, 0.5, 0.5 };
    }
}
