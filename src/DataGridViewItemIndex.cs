using System.Windows.Forms;

namespace Utils
{
    /// <summary>
    /// Keeps which item stands in which row of the grid, in the row's Tag.
    /// </summary>
    public class DataGridViewItemIndex
    {
        readonly DataGridView grid_;

        public DataGridViewItemIndex(DataGridView grid) { grid_ = grid; }

        public int Add(object item)
        {
            int row = grid_.Rows.Add();
            grid_.Rows[row].Tag = item;
            return row;
        }

        public object Item(int row) { return grid_.Rows[row].Tag; }

        public int IndexOf(object item)
        {
            foreach (DataGridViewRow r in grid_.Rows) if (r.Tag == item) return r.Index;
            return -1;
        }

        public void Remove(object item) { grid_.Rows.RemoveAt(IndexOf(item)); }

        public void Clear() { grid_.Rows.Clear(); }
    }
}
