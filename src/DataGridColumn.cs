using System;
using System.Reflection;

namespace Utils
{
    public class DataGridColumnProperty
    {
        public PropertyInfo Property;

        public DataGridColumnProperty(PropertyInfo property) { Property = property; }
    }

    /// <summary>
    /// A column of a DataGrid: the item's property it shows, its caption, whether it must be filled
    /// in, and an optional action that sets its value on a new item (such a column is hidden).
    /// </summary>
    public class DataGridColumn
    {
        public DataGridColumnProperty Property;
        public string Caption;
        public bool IsNotNull;
        public Action<object> SetDefaultValue;

        public DataGridColumn(PropertyInfo property, string caption, bool isNotNull = false, Action<object> setDefaultValue = null)
        {
            Property = new DataGridColumnProperty(property);
            Caption = caption;
            IsNotNull = isNotNull;
            SetDefaultValue = setDefaultValue;
        }
    }
}
