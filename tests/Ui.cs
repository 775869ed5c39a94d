using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the open windows from a WinForms Timer, as a user would: each step runs from the message
/// loop, so a step may open a modal window while the next steps go on.
/// </summary>
static class Ui
{
    public static void Run(Action show, params Action[] steps)
    {
        Exception error = null;
        var queue = new Queue<Action>(steps);
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            if (Application.OpenForms.Count == 0) return;
            if (error != null || queue.Count == 0)
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
                return;
            }
            var step = queue.Dequeue();
            Top.BeginInvoke((Action)(() => { try { step(); } catch (Exception ex) { error = error ?? ex; } }));
        };
        timer.Start();
        try { show(); }
        finally { timer.Dispose(); }
        if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        Assert.Empty(queue);
    }

    public static Form Top { get { return Application.OpenForms[Application.OpenForms.Count - 1]; } }

    public static T Find<T>(Control parent, string text = null) where T : Control
    {
        foreach (Control c in parent.Controls)
        {
            if (c is T && (text == null || c.Text == text)) return (T)c;
            var inner = Find<T>(c, text);
            if (inner != null) return inner;
        }
        return null;
    }

    /// <summary>Types the text into the prompt on top and clicks OK.</summary>
    public static void Answer(string text)
    {
        Find<TextBox>(Top).Text = text;
        Find<Button>(Top, "OK").PerformClick();
    }

    /// <summary>The text of the MessageBox on top, which is then closed.</summary>
    public static string Message()
    {
        var text = (string)Top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Top);
        Top.Close();
        return text;
    }

    public static DataGridDialog Dialog { get { return Application.OpenForms.OfType<DataGridDialog>().Single(); } }
    public static DataGridView Grid { get { return Find<DataGridView>(Dialog); } }

    public static string[][] Rows()
    {
        return Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray()).ToArray();
    }

    public static void Tool(string name) { Find<ToolStrip>(Dialog).Items[name].PerformClick(); }

    public static void DoubleClick(int row, int column) { Mouse("OnCellMouseDoubleClick", row, column, MouseButtons.Left); }
    public static void RightClick(int row, int column) { Mouse("OnCellMouseClick", row, column, MouseButtons.Right); }

    static void Mouse(string method, int row, int column, MouseButtons button)
    {
        var e = new DataGridViewCellMouseEventArgs(column, row, 1, 1, new MouseEventArgs(button, 1, 1, 1, 0));
        typeof(DataGridView).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Grid, new object[] { e });
    }

    static object Tracker
    {
        get { return typeof(Control).GetProperty("ActiveTracker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dialog, null); }
    }

    /// <summary>The context menu open over the dialog (Mono keeps it in the form's menu tracker), or null.</summary>
    public static Menu ContextMenu()
    {
        var tracker = Tracker;
        return tracker == null ? null : (Menu)tracker.GetType().GetField("TopMenu").GetValue(tracker);
    }

    /// <summary>Closes the open context menu and clicks its item.</summary>
    public static void MenuItem(string text)
    {
        var menu = ContextMenu();
        Tracker.GetType().GetMethod("Deactivate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Tracker, null);
        menu.MenuItems.Cast<MenuItem>().Single(i => i.Text == text).PerformClick();
    }
}
