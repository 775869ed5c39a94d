/*
 * Stores the files named on the command line in one package under a fixed section, prints each
 * member and the package's date info, then shows the members in an editable grid and then in a
 * single-pick grid. The store root from the first argument must be set before the section folder
 * is created and anything is stored. Pack() looks the package up again on every call, so the
 * grid's loader, Save and delete always work on the current member list. Save adds a new member by
 * remaking the package with its existing UIDs plus one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Utils;

/// <summary>
/// Example: Example.exe STORE FILE... stores the files in a package under STORE, shows its members
/// in the grid, then lets one be picked.
/// </summary>
static class Program
{
    const string Section = "example";
    const string Package = "files";

    [STAThread]
    static void Main(string[] args)
    {
        // The store root is set first because SectionPath on the next line and every later
        // NetworkFile call here build on it.
        NetworkFile.Path = args[0];
        Directory.CreateDirectory(NetworkFile.SectionPath(Section));
        string[] files = args.Skip(1).ToArray();
        // With no file arguments null is passed instead of an empty array; a false result is only
        // printed, and the run goes on to show whatever the package already holds.
        if (!NetworkFilePackage.AddWithDate(new NetworkFileParams(Section, Package, null), files.Length > 0 ? files : null, true))
            Console.WriteLine("Nothing stored");
        var pack = Pack();
        foreach (var f in pack.Files()) Console.WriteLine(f.FullTitle + ": " + f.Data.Length + " bytes");
        Console.WriteLine("Package dates: " + pack.Info);

        // Members() is called once per dialog so each gets its own DataGrid; SelectSingle gives
        // null when the dialog closes without a pick.
        DataGridDialog.Open(Members());
        var picked = DataGridDialog.SelectSingle(Members());
        Console.WriteLine(picked == null ? "Nothing picked" : "Picked " + picked.FullTitle + ", copied to " + picked.SaveTemporary());
    }

    static NetworkFilePackage Pack()
    {
        // When Get finds no package, one is made with no member UIDs.
        return NetworkFilePackage.Get(Section, Package, null) ?? NetworkFilePackage.Make(null, Section, Package);
    }

    static DataGrid<NetworkFile> Members()
    {
        // The loader reads the filter box's text each time it runs, so a rebind after Enter uses
        // the current text; an empty box matches every title.
        var filter = new TitleFilter();
        var columns = new List<DataGridColumn>
        {
            new DataGridColumn(typeof(NetworkFile).GetProperty("Title"), "Title", true),
            new DataGridColumn(typeof(NetworkFile).GetProperty("Ext"), "Ext"),
            new DataGridColumn(typeof(NetworkFile).GetProperty("FileName"), "File name"),
            new DataGridColumn(typeof(NetworkFile).GetProperty("Section"), "Section", false, f => ((NetworkFile)f).Section = Section),
        };
        // Delete returns null when RemoveFromPackage succeeds, otherwise the message the grid
        // shows.
        return new DataGrid<NetworkFile>("Package " + Package, columns,
            () => Pack().Files().Where(f => f.Title.Contains(filter.Box.Text)),
            Save,
            f => Pack().RemoveFromPackage(f.UID) ? null : "Could not remove " + f.FullTitle,
            filter);
    }

    /// <summary>
    /// An edited member is saved as it is; a new row becomes an empty file listed in the package.
    /// </summary>
    static string Save(NetworkFile f)
    {
        // A member with a UID is already stored, so it is saved in place.
        if (f.UID != null) return f.Save() ? null : "Could not save " + f.FullTitle;
        // A new row has no UID yet: an empty file is stored with the row's title and extension,
        // then the package is remade with its old UIDs plus the new one, keeping its title.
        var stored = NetworkFile.Save(new byte[0], new NetworkFileParams(Section, Package, null, f.Title) { Ext = f.Ext });
        var pack = Pack();
        if (stored == null || NetworkFilePackage.Make(pack.UIDS.Concat(new[] { stored.UID }).ToArray(), Section, Package, pack.Title) == null)
            return "Could not store " + f.Title;
        return null;
    }

    /// <summary>
    /// A text box; Enter filters the members by title.
    /// </summary>
    class TitleFilter : IDataGridFilterPanel
    {
        public TextBox Box;
        public event Action OnFilter;

        public Control Create()
        {
            Box = new TextBox();
            // Enter raises OnFilter, which the dialog handles by rebinding; a handler has to be
            // attached before the box receives keys.
            Box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) OnFilter(); };
            return Box;
        }
    }
}
