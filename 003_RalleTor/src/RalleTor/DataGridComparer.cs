using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RalleTor
{
    /// <summary>
    /// Orders the rows of an unbound grid by one or more columns. A plain header click sorts by
    /// that column alone (again on the first column reverses it); with Shift or Ctrl held the
    /// column is added as a further key, or reversed if it is one already.
    /// </summary>
    public class DataGridComparer : IComparer
    {
        readonly DataGridView grid;
        /// <summary>
        /// Sort keys in order: column index and whether it sorts descending.
        /// </summary>
        readonly List<KeyValuePair<int, bool>> keys = new List<KeyValuePair<int, bool>>();

        public DataGridComparer(DataGridView grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// 0 means no limit; a column past the limit is not added.
        /// </summary>
        public int MaxSortColumns { get; set; }

        public void SetSortColumn(int column, Keys modifierKeys)
        {
            int at = keys.FindIndex(k => k.Key == column);
            if ((modifierKeys & (Keys.Shift | Keys.Control)) != 0)
            {
                if (at >= 0)
                    keys[at] = new KeyValuePair<int, bool>(column, !keys[at].Value);
                else if (MaxSortColumns == 0 || keys.Count < MaxSortColumns)
                    keys.Add(new KeyValuePair<int, bool>(column, false));
            }
            else
            {
                bool descending = at == 0 && !keys[0].Value;
                keys.Clear();
                keys.Add(new KeyValuePair<int, bool>(column, descending));
            }
        }

        public string SortOrderDescription
        {
            get
            {
                if (keys.Count == 0) return "Not sorted";
                return "Sorted by " + string.Join(", ", keys.Select(k =>
                    grid.Columns[k.Key].HeaderText + (k.Value ? " (descending)" : " (ascending)")));
            }
        }

        public int Compare(object x, object y)
        {
            DataGridViewRow a = (DataGridViewRow)x, b = (DataGridViewRow)y;
            foreach (KeyValuePair<int, bool> k in keys)
            {
                int result = CompareValues(a.Cells[k.Key].Value, b.Cells[k.Key].Value);
                if (result != 0) return k.Value ? -result : result;
            }
            return a.Index.CompareTo(b.Index);
        }

        /// <summary>
        /// Empty cells come first; numbers compare as numbers, values of one comparable type by
        /// that type, anything else as text without regard to case.
        /// </summary>
        static int CompareValues(object a, object b)
        {
            bool aEmpty = a == null || a == DBNull.Value, bEmpty = b == null || b == DBNull.Value;
            if (aEmpty || bEmpty) return aEmpty.CompareTo(bEmpty) * -1;
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        static bool IsNumber(object value)
        {
            TypeCode code = Type.GetTypeCode(value.GetType());
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }
    }
}
