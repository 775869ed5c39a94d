/*
 * Shows an IDataGrid source in a modal, read-only grid window. Depending on the select mode, the
 * user either edits, deletes and adds items, or picks one item with a double-click. Open builds
 * the form, calls Init to wire the source's events and let it describe its columns, then shows the
 * dialog; the source's Bind runs on Load and fills cells through OnCellBound. All changes go
 * through the source (EditCell, Delete, CreateNewItem, SaveNewItem, CancelNewItem); the form only
 * mirrors its state, for example by swapping toolbar buttons when new-item mode changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Utils
{
    public partial class DataGridDialog : Form
    {
        /// <summary>
        /// Opens the dialog in Single mode and casts the item the user double-clicked to T; width
        /// and height are passed on to Open unchanged.
        /// </summary>
        static public T SelectSingle<T>(DataGrid<T> data, bool canAddNewItem = true, int? width = null, int? height = null)
            where T:new()
        {
            return (T)Open(data, DataGridDialogSelectMode.Single, canAddNewItem, width, height);
        }
        
        /// <summary>
        /// Runs the whole lifecycle in order: construct, Init with the source, title from
        /// data.Title, modal ShowDialog, then Dispose. SelectedItem is a plain auto-property, so it
        /// can still be read after Dispose. It stays null unless a double-click in Single mode set
        /// it.
        /// </summary>
        static public object Open(IDataGrid data, DataGridDialogSelectMode mode = DataGridDialogSelectMode.None, bool canAddNewItem = true, int? width = null, int? height = null)
        {
            DataGridDialog d = new DataGridDialog(mode,canAddNewItem,width,height);
            d.Init(data);
            d.Text = data.Title;
            d.ShowDialog();
            d.Dispose();
            return d.SelectedItem;
        }
        public object SelectedItem { get; set;}

        /// <summary>
        /// None makes the grid editable; any other mode turns editing off (see CanEditItem).
        /// </summary>
        DataGridDialogSelectMode mode_ = DataGridDialogSelectMode.None;
        /// <summary>
        /// A null width maximizes the window, 0 sizes it to the columns, and a positive value is
        /// used as the width (see DataGridDialog_Load).
        /// </summary>
        int? width_;
        int? height_;
        IDataGrid data_;
        /// <summary>
        /// Menu of the latest right-click, kept so it can be disposed when the next one is built.
        /// </summary>
        ContextMenu menu_;
        bool canAddNewItem_ = true;
        
        private DataGridDialog(DataGridDialogSelectMode mode,bool canAddNewItem, int? width = null, int? height = null)
        {
            InitializeComponent();
            width_ = width;
            height_ = height;
            mode_ = mode;
            canAddNewItem_ = canAddNewItem;
            // Only a given width leaves the window in Normal state, so that Load can size and
            // centre it; otherwise it opens maximized.
            WindowState = width_ != null ? FormWindowState.Normal : FormWindowState.Maximized;
            StartPosition = FormStartPosition.CenterScreen;
        }

        public bool CanAddNewItem
        {
            get
            {
                return canAddNewItem_;
            }
        }
        /// <summary>
        /// Editing and the context menu are allowed only in mode None; in other modes only the
        /// pending new item can still be edited.
        /// </summary>
        public bool CanEditItem
        {
            get
            {
                return mode_ == DataGridDialogSelectMode.None;
            }
        }
        /// <summary>
        /// Runs only when the source supplies a filter panel factory. The panel fills row 1, column
        /// 0, between the toolbar in row 0 and the grid in row 2, and a Find button sits in column
        /// 1. Both the button and the panel's OnFilter event rebind the source, so the grid shows
        /// the filtered rows.
        /// </summary>
        void CreateFilterPanel()
        {
            if (data_.GetFilterPanel != null)
            {
                var p = data_.GetFilterPanel.Create();
                p.Dock = DockStyle.Fill;
                layout.Controls.Add(p, 0, 1);
                Button findbtn = new Button();
                findbtn.Text = "Find";
                findbtn.Dock = DockStyle.Fill;
                findbtn.AutoSize = true;
                layout.Controls.Add(findbtn, 1, 1);
                findbtn.Click += (s, e) => data_.Bind();
                data_.GetFilterPanel.OnFilter += () => data_.Bind();
                p.Focus();
            }
        }
        /// <summary>
        /// Handlers and the item index are set before data_.Init(), because Init raises OnInit,
        /// whose handler builds the grid columns; filling the rows waits until Bind in the Load
        /// handler.
        /// </summary>
        public void Init(IDataGrid data)
        {
            data_ = data;
            
            CreateFilterPanel();

            tsNewItemPanel.Visible = CanAddNewItem;
            
            data_.NewItemModeChanged += data__NewItemModeChanged;
            data_.OnCellBound += data__OnCellBound;
            data_.OnInit += data__OnInit;
            data_.ItemIndex = new DataGridViewItemIndex(grid);
            data_.Init();
            
        }
        /// <summary>
        /// Builds one text column per source column. The column is named after the bound property,
        /// its header gets a leading "*" when IsNotNull is set, and Tag keeps the DataGridColumn.
        /// Example: Name (not null) and Id (with SetDefaultValue) give a visible "*Name" and a
        /// hidden "Id".
        /// </summary>
        void data__OnInit(List<DataGridColumn> columns)
        {
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToOrderColumns = false;
            grid.ReadOnly = true;
            grid.AutoSize = true;

            foreach (DataGridColumn c in columns)
            {
                var column = new DataGridViewTextBoxColumn() { Name = c.Property.Property.Name, HeaderText = (c.IsNotNull ? "*" : "") + c.Caption , Tag = c};
                grid.Columns.Add(column);
                // Hidden columns stay in grid.Columns, so a columnIndex from the source still
                // lines up with the grid column at the same position.
                if (c.SetDefaultValue != null) column.Visible = false;
            }
            // Mouse handlers are attached once per OnInit event, after the columns exist.
            grid.CellMouseDoubleClick += grid_CellMouseDoubleClick;
            grid.CellMouseClick += grid_CellMouseClick;
        }

        void grid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            int rowindex = e.RowIndex;
            int colindex = e.ColumnIndex;
            
            // Only right-clicks on a data row open the menu, because header rows have index -1.
            // The pending new item and the select modes get no menu.
            if (rowindex >= 0 && e.Button == MouseButtons.Right)
            {   
                var item = data_.GetItem(rowindex);
                if (data_.IsNewItemMode && item == data_.NewItem) return;
                if (!CanEditItem) return;

                // The menu of the previous right-click is closed by now.
                if (menu_ != null) menu_.Dispose();
                ContextMenu m = menu_ = new ContextMenu();
                var deleteItem = m.MenuItems.Add("Delete");
                deleteItem.Click += DeleteItem;
                deleteItem.Tag = rowindex;
                
                var editItem = m.MenuItems.Add("Edit");
                editItem.Click += EditItem;
                editItem.Tag = new int[] { rowindex, colindex };
                // A right-click on the row header (column -1) can delete the row but edits no cell.
                editItem.Enabled = colindex >= 0;


                // The menu opens at the top-left of the clicked cell; for column -1 this is the
                // row header's rectangle.
                var cr = grid.GetCellDisplayRectangle(colindex, rowindex, false);
                m.Show(grid, new Point(cr.X, cr.Y));

            }
            
        }

        /// <summary>
        /// Deletes the item of the row stored in the menu item's Tag. Delete reports failure by
        /// returning false and filling message, which is then shown.
        /// </summary>
        void DeleteItem(object sender, EventArgs e)
        {
            string message = string.Empty;
            
            int rowindex = (int)(sender as MenuItem).Tag;
            
            var o = data_.GetItem(rowindex);
            if (!data_.Delete(o, ref message))
            {
                MessageBox.Show(message);
            }
            
            
            
        }

        void EditItem(object sender, EventArgs e)
        {
            // Tag holds {row, column} from the right-click; the source then edits that cell of the
            // row's item.
            int[] tags = (int[])(sender as MenuItem).Tag;

            var o = data_.GetItem(tags[0]);
            
            data_.EditCell(o, tags[1]);
                
        }

        void grid_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            
            int rowindex = e.RowIndex;
            int colindex = e.ColumnIndex;

            // Acts only on a left double-click inside a data cell, never on a header (index -1).
            if (colindex >= 0 && rowindex >= 0 && e.Button == MouseButtons.Left)
            {
                // New-item mode allows editing the new row even in a select mode, so that it can be
                // filled in.
                if (CanEditItem || (data_.IsNewItemMode && data_.GetItem(rowindex) == data_.NewItem))
                {
                    var item = data_.GetItem(rowindex);

                    data_.EditCell(item, colindex);
                    
                }
                else if (mode_ == DataGridDialogSelectMode.Single)
                {
                    // In Single mode, a double-click on a row that isn't editable picks its item
                    // and closes the form, which ends ShowDialog in Open.
                    SelectedItem = data_.GetItem(rowindex);
                    Close();
                }
            }
        }
        /// <summary>
        /// The source calls this for each bound cell. The row comes from the item's position
        /// (GetIndex), and the cell shows displayedValue rather than the raw value.
        /// </summary>
        void data__OnCellBound(object item, int columnIndex, object value, string displayedValue)
        {
            grid[columnIndex, data_.GetIndex(item)].Value = displayedValue;
        }
        /// <summary>
        /// Entering new-item mode shows Save and Cancel and hides New; leaving it reverses this.
        /// </summary>
        void data__NewItemModeChanged()
        {
            tbCancelItem.Visible = data_.IsNewItemMode;
            tbSaveItem.Visible = data_.IsNewItemMode;
            tbNewItem.Visible = !data_.IsNewItemMode;
        }

        /// <summary>
        /// Binding runs here, after Init has built the columns, so the rows are filled before the
        /// width-0 case sums the column widths. A positive width is used as given, with height_ or
        /// three quarters of the working-area height, centred both ways: a working area 1040 high
        /// gives Height 780 and Top 130. A null or negative width keeps the state set in the
        /// constructor.
        /// </summary>
        private void DataGridDialog_Load(object sender, EventArgs e)
        {
            data_.Bind();

            if (width_.HasValue && width_.Value > 0)
            {
                Height = height_.HasValue ? height_.Value : Screen.PrimaryScreen.WorkingArea.Height * 3 / 4;
                Top = (Screen.PrimaryScreen.WorkingArea.Height - Height)/2;
                Width = width_.Value;
                Left = (Screen.PrimaryScreen.WorkingArea.Width - width_.Value)/2;
            }
            else if (width_.HasValue && width_.Value == 0)
            {
                // Row headers plus 100, plus each column's width plus 5, whether visible or not:
                // row headers 41 and columns 100 and 150 give 41 + 100 + 105 + 155 = 401.
                int w = grid.RowHeadersWidth + 100;
                foreach (DataGridViewColumn c in grid.Columns) w += c.Width + 5;
                Width = w;
                Height = height_.HasValue ? height_.Value : Screen.PrimaryScreen.WorkingArea.Height * 3 / 4;
                Top = (Screen.PrimaryScreen.WorkingArea.Height - Height) / 2;
                Left = (Screen.PrimaryScreen.WorkingArea.Width - w) / 2;
            }
            
        }

        private void tbNewItem_Click(object sender, EventArgs e)
        {
            data_.CreateNewItem();
        }

        private void tbSaveItem_Click(object sender, EventArgs e)
        {
            string message = string.Empty;
            // SaveNewItem returns false and fills message when the new item cannot be saved.
            if (!data_.SaveNewItem(ref message)) MessageBox.Show(message);
        }

        private void tbCancelItem_Click(object sender, EventArgs e)
        {
            data_.CancelNewItem();
        }

    }
}
