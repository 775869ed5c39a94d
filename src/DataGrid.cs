/*
 * Adapts a caller's typed data and delegates to the IDataGrid calls a grid dialog makes. The
 * dialog sets ItemIndex and subscribes to the events, then calls Init to receive the columns and
 * Bind to fill the rows; each row keeps its item through the index, and every shown value goes out
 * through OnCellBound as both the raw value and its text. A new item lives only in NewItem and its
 * row until SaveNewItem hands it to save_ or CancelNewItem drops it. Edits to stored items are
 * saved at once and rolled back when save_ refuses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Utils
{
    /// <summary>
    /// A data set for DataGridDialog. The caller hands in its title, columns, filter panel if any, and its
    /// data as delegates: load gives the items, save stores an item (new or edited), delete removes one;
    /// save and delete give null, or the message to show.
    /// </summary>
    public class DataGrid<T> : IDataGrid where T : new()
    {
        readonly List<DataGridColumn> columns_;
        readonly Func<IEnumerable<T>> load_;
        readonly Func<T, string> save_;
        readonly Func<T, string> delete_;

        public DataGrid(string title, List<DataGridColumn> columns, Func<IEnumerable<T>> load, Func<T, string> save, Func<T, string> delete, IDataGridFilterPanel filterPanel = null)
        {
            Title = title;
            columns_ = columns;
            load_ = load;
            save_ = save;
            delete_ = delete;
            GetFilterPanel = filterPanel;
        }

        public string Title { get; private set; }
        public IDataGridFilterPanel GetFilterPanel { get; private set; }
        /// <summary>
        /// Set by the dialog before Bind; every row operation goes through it.
        /// </summary>
        public DataGridViewItemIndex ItemIndex { get; set; }
        public object NewItem { get; private set; }
        public bool IsNewItemMode { get { return NewItem != null; } }

        public event Action<List<DataGridColumn>> OnInit;
        public event Action<object, int, object, string> OnCellBound;
        public event Action NewItemModeChanged;

        public void Init()
        {
            if (OnInit != null) OnInit(columns_);
        }

        public void Bind()
        {
            // All rows are rebuilt from the loader, so after a filter change or a save the grid
            // shows exactly what load_ returns.
            ItemIndex.Clear();
            foreach (T item in load_()) AddRow(item);
            // The unsaved new item is not in the loaded data, so it is appended last to survive a
            // rebind.
            if (IsNewItemMode) AddRow(NewItem);
        }

        void AddRow(object item)
        {
            ItemIndex.Add(item);
            ShowCells(item);
        }

        void ShowCells(object item)
        {
            for (int i = 0; i < columns_.Count; i++)
            {
                // Column i of the event matches columns_[i]; the value is read through the
                // column's PropertyInfo.
                object value = columns_[i].Property.Property.GetValue(item, null);
                if (OnCellBound != null) OnCellBound(item, i, value, Text(value));
            }
        }

        /// <summary>
        /// A value as the grid shows it: "" for null.
        /// </summary>
        static string Text(object value)
        {
            return value == null ? "" : value.ToString();
        }

        void SetNewItem(object item)
        {
            NewItem = item;
            if (NewItemModeChanged != null) NewItemModeChanged();
        }

        public object GetItem(int row) { return ItemIndex.Item(row); }

        public int GetIndex(object item) { return ItemIndex.IndexOf(item); }

        public void CreateNewItem()
        {
            object item = new T();
            // Defaults are set before the row is shown, so the first OnCellBound already carries
            // them, e.g. "default" in the tests' Kind column.
            foreach (var c in columns_) if (c.SetDefaultValue != null) c.SetDefaultValue(item);
            AddRow(item);
            SetNewItem(item);
        }

        public bool SaveNewItem(ref string message)
        {
            foreach (var c in columns_)
            {
                // The check compares shown text, so both null and "" fail; an int 0 shows as "0"
                // and passes.
                if (c.IsNotNull && Text(c.Property.Property.GetValue(NewItem, null)) == "")
                {
                    message = "\"" + c.Caption + "\" must be filled in";
                    return false;
                }
            }
            string refusal = save_((T)NewItem);
            if (refusal != null)
            {
                message = refusal;
                return false;
            }
            // New-item mode ends before Bind, so Bind does not append the item again after the
            // loader has returned it as stored.
            SetNewItem(null);
            Bind();
            return true;
        }

        public void CancelNewItem()
        {
            // The row is removed while NewItem still names it; clearing NewItem first would leave
            // no item to find.
            ItemIndex.Remove(NewItem);
            SetNewItem(null);
        }

        public void EditCell(object item, int column)
        {
            var c = columns_[column];
            PropertyInfo p = c.Property.Property;
            object old = p.GetValue(item, null);
            string text = Interaction.InputBox(c.Caption, Title, Text(old));
            // InputBox gives "" when it is cancelled.
            if (text == "") return;
            object value;
            try
            {
                // A text the property type cannot convert from, such as "many" for an int, throws;
                // its message is shown and the item is left unchanged.
                value = TypeDescriptor.GetConverter(p.PropertyType).ConvertFromString(text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            p.SetValue(item, value, null);
            // A new item is not saved cell by cell; it waits for SaveNewItem.
            if (item != NewItem)
            {
                string refusal = save_((T)item);
                if (refusal != null)
                {
                    // On refusal the old value is put back so the item again matches what is
                    // stored.
                    p.SetValue(item, old, null);
                    MessageBox.Show(refusal);
                }
            }
            ShowCells(item);
        }

        public bool Delete(object item, ref string message)
        {
            string refusal = delete_((T)item);
            if (refusal != null)
            {
                message = refusal;
                return false;
            }
            // Only this item's row is removed; there is no rebind.
            ItemIndex.Remove(item);
            return true;
        }
    }
}
