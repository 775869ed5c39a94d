/*
 * Drives a grid dialog over a DataGrid of Items and checks both what the grid shows and what
 * reached the data. The store list is the data behind the loader, save and delete delegates, and
 * saved collects every item save_ accepted. Save refuses the name "bad" and delete refuses "keep",
 * giving each test a case where the caller says no. Each test passes the call that opens the
 * dialog followed by actions and checks run against it, then asserts on the lists after it closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Utils;
using Xunit;

public class GridTests
{
    public class Item
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public string Kind { get; set; }
    }

    class Filter : IDataGridFilterPanel
    {
        public TextBox Box = new TextBox();
        public Control Create() { return Box; }
        public event Action OnFilter;
        public void Fire() { OnFilter(); }
    }

    /// <summary>
    /// xUnit makes a new instance per test, so every test starts from the same two items "a" and
    /// "keep".
    /// </summary>
    List<Item> store = new List<Item> { new Item { Name = "a", Count = 1, Kind = "x" }, new Item { Name = "keep", Count = 2, Kind = "x" } };
    List<Item> saved = new List<Item>();
    Filter filter = new Filter();

    /// <summary>
    /// Name is required, so its header gets a star; Kind has a default setter, so it is hidden and
    /// new items start with "default".
    /// </summary>
    DataGrid<Item> Data(bool withFilter = false)
    {
        var columns = new List<DataGridColumn>
        {
            new DataGridColumn(typeof(Item).GetProperty("Name"), "Name", true),
            new DataGridColumn(typeof(Item).GetProperty("Count"), "Count"),
            new DataGridColumn(typeof(Item).GetProperty("Kind"), "Kind", false, i => ((Item)i).Kind = "default"),
        };
        return new DataGrid<Item>("Items", columns,
            () => store.Where(i => i.Name.Contains(filter.Box.Text)).ToList(),
            i => { if (i.Name == "bad") return "refused"; saved.Add(i); if (!store.Contains(i)) store.Add(i); return null; },
            i => i.Name == "keep" ? "in use" : (store.Remove(i) ? null : "missing"),
            withFilter ? filter : null);
    }

    [Fact]
    public void ShowsTheDataSet()
    {
        Ui.Run(() => DataGridDialog.Open(Data(), DataGridDialogSelectMode.None, false, 500, 300), () =>
        {
            var d = Ui.Dialog;
            Assert.Equal("Items", d.Text);
            Assert.Equal(new[] { "Name", "Count", "Kind" }, Ui.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
            Assert.Equal(new[] { "*Name", "Count", "Kind" }, Ui.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Assert.Equal(new[] { true, true, false }, Ui.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Visible));
            // Count is shown through ToString, so 1 appears as "1".
            Assert.Equal(new[] { new[] { "a", "1", "x" }, new[] { "keep", "2", "x" } }, Ui.Rows());
            Assert.Equal(new[] { 500, 300 }, new[] { d.Width, d.Height });
            Assert.False(Ui.Find<ToolStrip>(d).Visible);
        });
        // With width 0 the dialog's width is expected to be the row-header width plus 100 plus
        // each column's width plus 5.
        Ui.Run(() => DataGridDialog.Open(Data(), DataGridDialogSelectMode.None, true, 0), () =>
            Assert.Equal(Ui.Grid.RowHeadersWidth + 100 + Ui.Grid.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width + 5), Ui.Dialog.Width));
    }

    [Fact]
    public void FiltersThroughTheLoader()
    {
        // Both the Find button and the filter's own event rebind; "ee" matches only "keep", and
        // "a" only "a".
        Ui.Run(() => DataGridDialog.Open(Data(true)),
            () => { filter.Box.Text = "ee"; Ui.Find<Button>(Ui.Dialog, "Find").PerformClick(); },
            () => Assert.Equal(new[] { "keep" }, Ui.Rows().Select(r => r[0])),
            () => { filter.Box.Text = "a"; filter.Fire(); },
            () => Assert.Equal(new[] { "a" }, Ui.Rows().Select(r => r[0])));
    }

    [Fact]
    public void AddsAnItem()
    {
        Ui.Run(() => DataGridDialog.Open(Data()),
            () => Ui.Tool("tbNewItem"),
            () =>
            {
                // The new row comes after the two stored ones: a null Name shows "", Count is 0
                // and Kind holds its default.
                Assert.Equal(new[] { "", "0", "default" }, Ui.Rows()[2]);
                var items = Ui.Find<ToolStrip>(Ui.Dialog).Items;
                Assert.Equal(new[] { false, true, true }, new[] { items["tbNewItem"].Visible, items["tbSaveItem"].Visible, items["tbCancelItem"].Visible });
                Assert.Null(Ui.ContextMenu());
                // Cell edits on the new row are not saved until tbSaveItem, so saved holds exactly
                // one item afterwards.
                Ui.DoubleClick(2, 0);
            },
            () => Ui.Answer("new"),
            () => Ui.DoubleClick(2, 1),
            () => Ui.Answer("5"),
            () => Ui.Tool("tbSaveItem"),
            () =>
            {
                Assert.Equal(new[] { "new", "5", "default" }, Ui.Rows()[2]);
                Assert.Equal("new", saved.Single().Name);
                Assert.True(Ui.Find<ToolStrip>(Ui.Dialog).Items["tbNewItem"].Visible);
            });
        Assert.Equal(3, store.Count);
    }

    [Fact]
    public void RefusesAnItemWithoutItsRequiredColumnOrWhenTheCallerRefuses()
    {
        // The first save fails because Name is empty, the second because the caller refuses "bad";
        // cancelling drops the row and nothing is saved.
        Ui.Run(() => DataGridDialog.Open(Data()),
            () => Ui.Tool("tbNewItem"),
            () => Ui.Tool("tbSaveItem"),
            () => Assert.Contains("Name", Ui.Message()),
            () => Ui.DoubleClick(2, 0),
            () => Ui.Answer("bad"),
            () => Ui.Tool("tbSaveItem"),
            () => Assert.Equal("refused", Ui.Message()),
            () => Ui.Tool("tbCancelItem"),
            () =>
            {
                Assert.Equal(2, Ui.Rows().Length);
                Assert.True(Ui.Find<ToolStrip>(Ui.Dialog).Items["tbNewItem"].Visible);
            });
        Assert.Equal(2, store.Count);
        Assert.Empty(saved);
    }

    [Fact]
    public void EditsACell()
    {
        // "b" for Name is saved at once on the same object, while "many" cannot convert to Count,
        // so its message is shown and the row keeps 1.
        Ui.Run(() => DataGridDialog.Open(Data()),
            () => Ui.DoubleClick(0, 0),
            () => Ui.Answer("b"),
            () => Ui.RightClick(0, 1),
            () => Ui.MenuItem("Edit"),
            () => Ui.Answer("many"),
            () => Assert.Contains("many", Ui.Message()),
            () => Assert.Equal(new[] { "b", "1", "x" }, Ui.Rows()[0]));
        Assert.Equal("b", store[0].Name);
        Assert.Same(store[0], saved.Single());
    }

    [Fact]
    public void DeletesAnItemOrSaysWhyNot()
    {
        // Deleting row 0 removes "a"; "keep" then moves to row 0 and its delete is refused with
        // "in use".
        Ui.Run(() => DataGridDialog.Open(Data()),
            () => Ui.RightClick(0, 0),
            () => Ui.MenuItem("Delete"),
            () => Assert.Equal(new[] { "keep" }, Ui.Rows().Select(r => r[0])),
            () => Ui.RightClick(0, 0),
            () => Ui.MenuItem("Delete"),
            () => Assert.Equal("in use", Ui.Message()),
            () => Assert.Equal(new[] { "keep" }, Ui.Rows().Select(r => r[0])));
        Assert.Equal("keep", store.Single().Name);
    }

    [Fact]
    public void PicksOneItem()
    {
        Item picked = null;
        // In single-pick mode a right-click gives no menu, and double-clicking row 1 returns that
        // stored item itself.
        Ui.Run(() => picked = DataGridDialog.SelectSingle(Data()),
            () => Ui.RightClick(0, 0),
            () => Assert.Null(Ui.ContextMenu()),
            () => Ui.Tool("tbNewItem"),
            () => Ui.DoubleClick(1, 0));
        Assert.Same(store[1], picked);
        // Closing without a pick gives null.
        Ui.Run(() => picked = DataGridDialog.SelectSingle(Data()), () => Ui.Dialog.Close());
        Assert.Null(picked);
    }
}
