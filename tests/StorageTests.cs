/*
 * Exercises NetworkFile and NetworkFilePackage against a new temporary folder per test, with a
 * "sec" section folder made up front. Files are stored with and without gzip and AES, where Keys
 * holds the 16-character IV and the 32-character key, then read back, renamed, copied out and
 * gathered into packages. Failure cases expect null or false rather than exceptions. Dispose
 * deletes the whole folder, so no test sees another's files.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Utils;
using Xunit;

public class StorageTests : IDisposable
{
    static readonly string[] Keys = { "0123456789abcdef", "0123456789abcdef0123456789abcdef" };
    readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    public StorageTests()
    {
        Directory.CreateDirectory(Path.Combine(dir, "sec"));
        // NetworkFile.Path is static, so every NetworkFile call in the test resolves under this
        // folder.
        NetworkFile.Path = dir;
    }

    public void Dispose() { Directory.Delete(dir, true); }

    string Disk(string name, string text)
    {
        string path = Path.Combine(dir, name);
        File.WriteAllText(path, text);
        return path;
    }

    static DateTime Day(int day) { return new DateTime(2026, 12, day); }

    [Fact]
    public void StoresBytesAndReadsThemBack()
    {
        var p = new NetworkFileParams("sec", null, new DTime(Day(1)), "t", true, true, Keys) { Ext = "bin" };
        var f = NetworkFile.Save(new byte[] { 1, 2, 3 }, p);
        // The stored file is named by its UID inside the section folder.
        Assert.True(File.Exists(Path.Combine(dir, "sec", f.UID)));
        var g = NetworkFile.Get("sec", f.UID, Keys);
        Assert.Equal(new byte[] { 1, 2, 3 }, g.Data);
        Assert.Equal(new object[] { "t", "bin", "sec", true, true, Day(1) }, new object[] { g.Title, g.Ext, g.Section, g.GZip, g.Crypt, g.EffectiveDate.Value });
        // Swapped keys or no keys read as null rather than throwing.
        Assert.Null(NetworkFile.Get("sec", f.UID, Keys.Reverse().ToArray()));
        Assert.Null(NetworkFile.Get("sec", f.UID, null));
        Assert.Null(NetworkFile.Get("sec", "none", Keys));
    }

    [Fact]
    public void RefusesWhatItCannotStoreOrFind()
    {
        // A first key too short to be the IV makes Save give null.
        Assert.Null(NetworkFile.Save(new byte[] { 1 }, new NetworkFileParams("sec", null, null, null, true, true, new[] { "short", Keys[1] })));
        Assert.Null(NetworkFile.Save(new byte[] { 1 }, new NetworkFileParams("nosection", null)));
        var f = NetworkFile.Save(new byte[] { 1 }, new NetworkFileParams("sec", null, null, null, false, false));
        Assert.Equal(new byte[] { 1 }, NetworkFile.Get("sec", f.UID, null).Data);
        // A byte-for-byte copy under another name reads as null.
        File.Copy(Path.Combine(dir, "sec", f.UID), Path.Combine(dir, "sec", "other"));
        Assert.Null(NetworkFile.Get("sec", "other", null));
    }

    [Fact]
    public void StoresAFileFromDisk()
    {
        var f = NetworkFile.Save(Disk("a.tar.gz", "abc"), new NetworkFileParams("sec", null));
        // The name splits at its last dot: Ext is "gz", Title and FileName are "a.tar".
        Assert.Equal(new[] { "gz", "a.tar", "a.tar" }, new[] { f.Ext, f.Title, f.FileName });
        Assert.Null(NetworkFile.Save(Path.Combine(dir, "missing"), new NetworkFileParams("sec", null)));
        f.Title = "renamed";
        Assert.True(f.Save());
        var g = NetworkFile.Get("sec", f.UID, null);
        // FullTitle joins the new title and the extension with a dot.
        Assert.Equal("renamed.gz", g.FullTitle);
        Assert.Equal("abc", Encoding.UTF8.GetString(g.Data));
    }

    [Fact]
    public void UsesAStoredFile()
    {
        var png = new MemoryStream();
        new Bitmap(3, 2).Save(png, ImageFormat.Png);
        var image = NetworkFile.Save(png.ToArray(), new NetworkFileParams("sec", null) { Ext = "png" });
        Assert.Equal(new Size(3, 2), NetworkFile.Get("sec", image.UID, null).AsImage.Size);
        Assert.Equal(DateTime.Today, image.Modified().Value.Date);

        var page = NetworkFile.Save(Disk("p.html", "<script type=\"text/javascript src=\"http://x\">"), new NetworkFileParams("sec", null));
        // The temporary HTML copy is changed ("text/javascript" loses its slash and "src=" becomes
        // "tmp="), while the PNG copy is byte-equal.
        Assert.Equal("<script type=\"textjavascript tmp=\"http://x\">", File.ReadAllText(page.SaveTemporary()));
        Assert.Equal(png.ToArray(), File.ReadAllBytes(image.SaveTemporary()));
    }

    [Fact]
    public void KeepsFilesInAPackage()
    {
        var p = new NetworkFileParams("sec", "pack", new DTime(Day(13)), null, true, true, Keys);
        // Add succeeds though one path is missing; only a.txt is stored.
        Assert.True(NetworkFilePackage.Add(p, new[] { Disk("a.txt", "a"), Path.Combine(dir, "missing") }));
        p.EffectiveDate = null;
        Assert.True(NetworkFilePackage.Add(p, new[] { Disk("b.txt", "b") }));
        var pack = NetworkFilePackage.Get("sec", "pack", null);
        // Files(Keys) decrypts both members; Files() without keys gives none, as they are
        // encrypted.
        Assert.Equal(new[] { "a", "b" }, pack.Files(Keys).Select(f => f.Title));
        Assert.Equal(2, pack.UIDS.Length);
        Assert.Empty(pack.Files());
        Assert.False(NetworkFilePackage.Add(new NetworkFileParams("nosection", "pack", null), new[] { Disk("c.txt", "c") }));

        // Copies the decrypted data unencrypted into a new package titled "Plain", keeping each
        // member's date.
        NetworkFilePackage.Make(pack.Files(Keys).Select(f => NetworkFile.Save(f.Data, new NetworkFileParams("sec", null, f.EffectiveDate)).UID).ToArray(), "sec", "plain", "Plain");
        var plain = NetworkFilePackage.Get("sec", "plain", null);
        // Member dates are shown in MM/dd/yy form joined by " | ", and a member with no date shows
        // "NONE".
        Assert.Equal("12/13/26 | NONE", plain.TimesInfo);
        Assert.Equal("12/13/26 | NONE", plain.Info);
        Assert.Equal("Plain", plain.Title);
    }

    [Fact]
    public void AsksTheDateOfAddedFiles()
    {
        var p = new NetworkFileParams("sec", "pack", null);
        bool added = false;
        Ui.Run(() => added = NetworkFilePackage.AddWithDate(p, new[] { Disk("a.txt", "a") }), () =>
        {
            ((Utils.Dialog.AskDate)Ui.Top).Date = new DTime(Day(2));
            Ui.Find<Button>(Ui.Top, "OK").PerformClick();
        });
        Assert.True(added);
        Assert.Equal("12/02/26", NetworkFilePackage.Get("sec", "pack", null).Info);

        // Cancel makes AddWithDate return false and adds nothing, so the package keeps one UID.
        Ui.Run(() => added = NetworkFilePackage.AddWithDate(p, new[] { Disk("b.txt", "b") }), () => Ui.Find<Button>(Ui.Top, "Cancel").PerformClick());
        Assert.False(added);
        Assert.Single(NetworkFilePackage.Get("sec", "pack", null).UIDS);
    }

    [Fact]
    public void RemovesFilesFromAPackage()
    {
        var p = new NetworkFileParams("sec", "pack", null);
        NetworkFilePackage.Add(p, new[] { Disk("a.txt", "a"), Disk("b.txt", "b"), Disk("c.txt", "c") });
        var pack = NetworkFilePackage.Get("sec", "pack", null);
        string[] uids = pack.UIDS;
        Assert.True(pack.RemoveFromPackage(uids[0]));
        // A removed member's file remains with ".del" appended to its path.
        Assert.True(File.Exists(NetworkFile.FilePath("sec", uids[0]) + ".del"));
        Assert.Equal(uids.Skip(1), NetworkFilePackage.Get("sec", "pack", null).UIDS);

        // ClearAll empties the UID list, and all three files end up with the ".del" suffix.
        Assert.True(pack.ClearAll());
        Assert.Empty(NetworkFilePackage.Get("sec", "pack", null).UIDS);
        Assert.Equal(3, Directory.GetFiles(Path.Combine(dir, "sec"), "*.del").Length);
    }
}
