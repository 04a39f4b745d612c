/*
 * Drives MainForm through reflection on its private fields and methods: records go straight into
 * the form's PerformanceData, and the timer handler is invoked by hand so each refresh happens at
 * a known point rather than on a clock. Most tests start from Open, then change a level, a menu
 * entry or an input, tick, and compare the tree's rows or headers. The last tests reach past the
 * form: native standard output is redirected through libc to catch the host's help call, an
 * environment variable sets the UI language, and a named mutex held on another thread makes
 * Program.Main return early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using BrightIdeasSoftware;
using PerformanceCommon;
using Xunit;

namespace PerformanceWindow.Tests
{
    /// <summary>
    /// The window's jobs, each through MainForm as Program creates it.
    /// </summary>
    public class WindowTests
    {
        #region Helpers
        /// <summary>
        /// Covers private members, both instance and static; GetField and GetMethod with these
        /// flags see private members of the given type only, not of its bases, which is why Call
        /// takes the type to search.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private static T Field<T>(object owner, string name)
        {
            // A wrong name makes GetField return null and this line throw NullReferenceException;
            // a wrong T throws InvalidCastException.
            return (T)owner.GetType().GetField(name, Private).GetValue(owner);
        }

        private static object Call(object owner, Type type, string name, params object[] args)
        {
            // A null owner calls a static method; a name with several overloads would make
            // GetMethod throw AmbiguousMatchException.
            return type.GetMethod(name, Private).Invoke(owner, args);
        }

        /// <summary>
        /// The window, shown, with a technique on two desktops and its first tick done.
        /// </summary>
        private static MainForm Open()
        {
            MainForm form = new MainForm();
            form.Show();
            PerformanceData data = Field<PerformanceData>(form, "_data");
            // Two techniques on separate desktops with loads 0.25 and 0.75, so their shares come
            // out as 25% and 75%.
            ATData first = DataTests.Record(1, "D1", "W1", 7, 0.25);
            first.StrategyNames = "LE, SE";
            // The cell test below expects this value to show as 1:2:3:4 in the Total Time column.
            first.TotalExecTime = 3723004000;
            data.Update(first);
            data.Update(DataTests.Record(2, "D2", "W2", 8, 0.75));
            // Without this first tick the records sit in the data but the tree shows nothing yet.
            Tick(form);
            return form;
        }

        private static void Tick(MainForm form)
        {
            // The form is passed as sender, as the handler would receive from its timer.
            Call(form, typeof(MainForm), "readDataTimer_Tick", form, EventArgs.Empty);
        }

        private static string[] Headers(MainForm form)
        {
            // Ordered by DisplayIndex to get the order on screen, which can differ from the order
            // of the Columns collection.
            return Field<TreeListView>(form, "treeView").Columns.Cast<ColumnHeader>()
                .OrderBy(column => column.DisplayIndex).Select(column => column.Text).ToArray();
        }

        private static ToolStripItem ColumnsEntry(MainForm form, int index)
        {
            return Field<ToolStripMenuItem>(form, "columnsToolStripMenuItem").DropDownItems[index];
        }

        private static string[] Rows(TreeListView tree)
        {
            // An item's Text is its first column, so this lists the names the rows show, expanded
            // children included.
            return Enumerable.Range(0, tree.Items.Count).Select(i => tree.Items[i].Text).ToArray();
        }
        #endregion Helpers

        [Fact]
        public void MainFormOpensAtTheDesktopLevel()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                ObjectListView levels = Field<ObjectListView>(form, "ListViewLevels");

                // All four levels are listed, and the first, Desktop, is selected when the form
                // opens.
                Assert.Equal(new[] { "Desktop", "Workspace", "Chart Analysis", "Analysis Technique" },
                    levels.Items.Cast<ListViewItem>().Select(item => item.Text));
                Assert.Equal(0, levels.SelectedIndex);
                // At Desktop level the level's own column comes first, followed by the seven
                // figure columns.
                Assert.Equal(new[] { "Desktop", "Calc. Distribution", "Avg. Time", "Max. Time", "Total Time", "Avg. Calls", "Max. Calls", "Total Calls" },
                    Headers(form));
            }
        }

        [Theory]
        [InlineData(1, "W1|W2", "Workspace|Desktop")]
        [InlineData(2, "Chart7|Chart8", "Chart|Desktop|Workspace")]
        [InlineData(3, "AT1|AT2", "Analysis Technique|Desktop|Workspace|Chart")]
        public void ChoosingALevelShowsItsRowsAndColumnsByTheNextTick(int level, string roots, string headers)
        {
            using (MainForm form = Open())
            {
                // A new level takes effect on the following tick, not at once.
                Field<ObjectListView>(form, "ListViewLevels").SelectedIndex = level;
                Tick(form);

                TreeListView tree = Field<TreeListView>(form, "treeView");
                Assert.Equal(roots.Split('|'), DataTests.Names(tree.Roots));
                Assert.Equal(roots.Split('|'), Rows(tree));
                // The level's own column comes first, then one column per level above it, then the
                // same seven figure columns.
                Assert.Equal(headers.Split('|').Concat(new[] { "Calc. Distribution", "Avg. Time", "Max. Time", "Total Time", "Avg. Calls", "Max. Calls", "Total Calls" }),
                    Headers(form));
            }
        }

        [Fact]
        public void ColumnsEntriesShowAndHideTheirColumns()
        {
            using (MainForm form = Open())
            {
                ObjectListView levels = Field<ObjectListView>(form, "ListViewLevels");
                // At Desktop level the first two Columns entries are hidden (Available false).
                Assert.False(ColumnsEntry(form, 0).Available);
                Assert.False(ColumnsEntry(form, 1).Available);

                levels.SelectedIndex = 2;
                Tick(form);
                // At the Chart level both entries are offered; clicking entry 0 removes Desktop
                // and entry 3 removes Avg. Time, as the headers below show.
                Assert.True(ColumnsEntry(form, 0).Available);
                Assert.True(ColumnsEntry(form, 1).Available);
                ColumnsEntry(form, 0).PerformClick();
                ColumnsEntry(form, 3).PerformClick();
                Tick(form);
                Tick(form);
                Assert.Equal(new[] { "Chart", "Workspace", "Calc. Distribution", "Max. Time", "Total Time", "Avg. Calls", "Max. Calls", "Total Calls" }, Headers(form));

                // At the Workspace level the Workspace entry goes, and Desktop keeps its check mark.
                levels.SelectedIndex = 1;
                Tick(form);
                Assert.True(ColumnsEntry(form, 0).Available);
                Assert.False(ColumnsEntry(form, 1).Available);
                // Both removed columns stay removed after the level changes, so the choice
                // outlives the level.
                Assert.Equal(new[] { "Workspace", "Calc. Distribution", "Max. Time", "Total Time", "Avg. Calls", "Max. Calls", "Total Calls" }, Headers(form));

                ColumnsEntry(form, 0).PerformClick();
                Tick(form);
                // Clicking entry 0 again brings Desktop back, directly after the level's own
                // column.
                Assert.Equal("Desktop", Headers(form)[1]);
            }
        }

        [Fact]
        public void AlwaysOnTopSetsTopMost()
        {
            using (MainForm form = Open())
            {
                ToolStripMenuItem alwaysOnTop = Field<ToolStripMenuItem>(form, "alwaysOnTopToolStripMenuItem");
                // Always on top starts checked, and each click flips TopMost.
                Assert.True(alwaysOnTop.Checked);
                Assert.True(form.TopMost);

                alwaysOnTop.PerformClick();
                Assert.False(form.TopMost);
                alwaysOnTop.PerformClick();
                Assert.True(form.TopMost);
            }
        }

        [Fact]
        public void ExpandAllAndCollapseAllOpenAndCloseEveryRow()
        {
            using (MainForm form = Open())
            {
                TreeListView tree = Field<TreeListView>(form, "treeView");
                ToolStripMenuItem expandAll = Field<ToolStripMenuItem>(form, "expandAllToolStripMenuItem");
                ToolStripMenuItem collapseAll = Field<ToolStripMenuItem>(form, "collapseAllToolStripMenuItem");
                // The context-menu handler sets the entries' Enabled state, so it is invoked
                // before they are read; with every row collapsed only Expand All is enabled.
                Call(form, typeof(MainForm), "OnContextMenu", form, EventArgs.Empty);
                Assert.True(expandAll.Enabled);
                Assert.False(collapseAll.Enabled);

                expandAll.PerformClick();
                Tick(form);
                // Rows come depth first: each desktop, then its workspace, chart and technique,
                // before the next desktop.
                Assert.Equal(new[] { "D1", "W1", "Chart7", "AT1", "D2", "W2", "Chart8", "AT2" }, Rows(tree));
                Call(form, typeof(MainForm), "OnContextMenu", form, EventArgs.Empty);
                Assert.False(expandAll.Enabled);
                Assert.True(collapseAll.Enabled);

                collapseAll.PerformClick();
                Tick(form);
                // Collapsing leaves only the two desktop roots.
                Assert.Equal(new[] { "D1", "D2" }, Rows(tree));
            }
        }

        [Fact]
        public void TooltipsExplainHeadersAndNameStrategies()
        {
            using (MainForm form = Open())
            {
                TreeListView tree = Field<TreeListView>(form, "treeView");
                List<ToolTipShowingEventArgs> shown = new List<ToolTipShowingEventArgs>();
                tree.HeaderToolTipShowing += (sender, e) => shown.Add(e);
                tree.CellToolTipShowing += (sender, e) => shown.Add(e);

                // Hovering the header of the second column, through ListView's own header control.
                Control header = (Control)typeof(ListView).GetField("header_control", Private).GetValue(tree);
                // X lands 5 pixels past the first column's right edge, inside the second column,
                // Calc. Distribution.
                Call(header, typeof(Control), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, tree.Columns[0].Width + 5, 5, 0));
                Assert.Equal("% Load", shown.Last().Text);
                // The header tip text is "% Load" and it stays up for 30000 ms, 30 seconds.
                Assert.Equal(30000, shown.Last().AutoPopDelay);

                Field<ObjectListView>(form, "ListViewLevels").SelectedIndex = 3;
                Tick(form);
                // At Analysis Technique level row 0 is AT1, which carries "LE, SE", and row 1 is
                // AT2, whose strategy names are empty.
                foreach (int row in new[] { 0, 1 })
                {
                    Rectangle bounds = tree.Items[row].Bounds;
                    Call(tree, typeof(ObjectListView), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, bounds.Left + 5, bounds.Top + 2, 0));
                }
                // Skip(1) drops the header tip; AT2's empty strategy names give a tip text of
                // null.
                Assert.Equal(new[] { "LE, SE", null }, shown.Skip(1).Select(e => e.Text));
            }
        }

        [Fact]
        public void CellsShowTimesAndSharesAndRowsTheirDepthsColour()
        {
            using (MainForm form = Open())
            {
                TreeListView tree = Field<TreeListView>(form, "treeView");
                // Called on the tree directly, so the rows exist at once without a tick.
                tree.ExpandAll();
                ListViewItem desktop = tree.Items[0];
                int time = Array.IndexOf(Headers(form), "Total Time");
                int percent = Array.IndexOf(Headers(form), "Calc. Distribution");
                // The desktop row's Total Time is its single technique's exec time set in Open.
                Assert.Equal("1:2:3:4", desktop.SubItems[time].Text);
                // Built with the same P format the cell uses, so the text matches under any
                // current culture.
                Assert.Equal(string.Format("{0:P}", 0.25), desktop.SubItems[percent].Text);

                // Depths 0, 1 and 2 get greys of 40, 80 and 120, and the technique row at depth 3
                // keeps the tree's own BackColor.
                Assert.Equal(new[] { Color.FromArgb(40, 40, 40), Color.FromArgb(80, 80, 80), Color.FromArgb(120, 120, 120), tree.BackColor },
                    Enumerable.Range(0, 4).Select(i => tree.Items[i].BackColor));
                Assert.Equal(Color.White, desktop.ForeColor);
            }
        }

        #region Native standard output
        /// <summary>
        /// These libc imports bind only where a libc library exists, as on Linux or Mono.
        /// </summary>
        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);

        [DllImport("libc")]
        private static extern int close(int fd);

        [DllImport("libc")]
        private static extern int open(string path, int flags, int mode);

        /// <summary>
        /// What the host DLLs print on standard output while the action runs.
        /// </summary>
        private static string NativeOutput(Action action)
        {
            // The temporary file receives whatever is written to descriptor 1 while the action
            // runs.
            string path = Path.GetTempFileName();
            // A duplicate of standard output is kept so descriptor 1 can be put back afterwards.
            int saved = dup(1);
            // Mode 420 is octal 0644.
            int file = open(path, 0x241, 420); // O_WRONLY | O_CREAT | O_TRUNC, 0644
            // Points descriptor 1 at the file, so native code printing to standard output writes
            // into it.
            dup2(file, 1);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally so a throwing action does not leave standard output pointed
                // at the file.
                dup2(saved, 1);
                close(file);
                close(saved);
            }
            // Read only after the file descriptor is closed and standard output restored.
            string output = File.ReadAllText(path);
            File.Delete(path);
            return output;
        }
        #endregion Native standard output

        [Fact]
        public void F1CallsTheHostsHelp()
        {
            using (MainForm form = Open())
            {
                // OnKeyDown is protected on Control, so it is looked up there; F1 must reach the
                // host's help function, whose call shows up as printed output.
                string output = NativeOutput(() => Call(form, typeof(Control), "OnKeyDown", new KeyEventArgs(Keys.F1)));
                Assert.Equal("ClientDisplayHelpURL(151055, 0)\n", output);
            }
        }

        [Theory]
        [InlineData("1025", true)]
        [InlineData("1033", false)]
        public void ArabicUiLanguageStartsRightToLeft(string lcid, bool rightToLeft)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // Program.GetUILCID reads this variable; 1025 is the Arabic (Saudi Arabia) locale
            // identifier and 1033 is English (United States).
            Environment.SetEnvironmentVariable("HOST_UILCID", lcid);
            try
            {
                // The culture is set on this thread before the form is made, so the form's layout
                // follows it.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo((int)Call(null, typeof(Program), "GetUILCID"));
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Assert.Equal(rightToLeft ? RightToLeft.Yes : RightToLeft.No, form.RightToLeft);
                    Assert.Equal(rightToLeft, form.RightToLeftLayout);
                }
            }
            finally
            {
                // Both are restored so later tests on this thread keep the default language.
                Environment.SetEnvironmentVariable("HOST_UILCID", null);
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void MainReturnsWhileAnotherInstanceHoldsTheMutex()
        {
            // The same name Program.Main uses for its single-instance mutex.
            string id = (string)typeof(Program).GetField("mutex_id", Private).GetValue(null);
            using (Mutex mutex = new Mutex(false, id))
            using (ManualResetEvent held = new ManualResetEvent(false))
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // A Mutex is owned by the thread that takes it and only that thread may release
                // it, so one thread takes it, signals held, and waits on done before releasing.
                Thread holder = new Thread(() =>
                {
                    mutex.WaitOne();
                    held.Set();
                    done.WaitOne();
                    mutex.ReleaseMutex();
                });
                holder.Start();
                // Main starts only once the mutex is certainly held.
                held.WaitOne();

                int forms = Application.OpenForms.Count;
                // Main runs on its own STA thread, as Windows Forms needs.
                Thread main = new Thread(() => Call(null, typeof(Program), "Main"));
                main.SetApartmentState(ApartmentState.STA);
                main.Start();
                // Join returning within 5 seconds shows Main came back instead of running a
                // message loop, and the unchanged form count shows it opened no window.
                Assert.True(main.Join(5000));
                Assert.Equal(forms, Application.OpenForms.Count);
                // Lets the holder release the mutex it took, then waits for it to finish.
                done.Set();
                holder.Join();
            }
        }
    }
}
