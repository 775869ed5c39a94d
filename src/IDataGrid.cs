using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Utils
{
    public enum DataGridDialogSelectMode { None, Single }

    /// <summary>
    /// A filter panel that the caller puts above the grid; OnFilter rebinds the grid.
    /// </summary>
    public interface IDataGridFilterPanel
    {
        Control Create();
        event Action OnFilter;
    }

    /// <summary>
    /// The data set that DataGridDialog shows.
    /// </summary>
    public interface IDataGrid
    {
        string Title { get; }
        IDataGridFilterPanel GetFilterPanel { get; }
        DataGridViewItemIndex ItemIndex { set; }
        bool IsNewItemMode { get; }
        object NewItem { get; }

        event Action<List<DataGridColumn>> OnInit;
        event Action<object, int, object, string> OnCellBound;
        event Action NewItemModeChanged;

        void Init();
        void Bind();
        object GetItem(int row);
        int GetIndex(object item);
        void CreateNewItem();
        bool SaveNewItem(ref string message);
        void CancelNewItem();
        void EditCell(object item, int column);
        bool Delete(object item, ref string message);
    }
}
