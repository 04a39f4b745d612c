using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Xunit;

namespace PerformanceWindow.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Reads a private field of the window, as the designer code names it.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void MainFormOpensAtTheDesktopLevel()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                ObjectListView levels = Field<ObjectListView>(form, "ListViewLevels");
                TreeListView tree = Field<TreeListView>(form, "treeView");

                Assert.Equal(new[] { "Desktop", "Workspace", "Chart Analysis", "Analysis Technique" },
                    levels.Items.Cast<ListViewItem>().Select(item => item.Text));
                Assert.Equal(0, levels.SelectedIndex);
                Assert.Equal(new[] { "Desktop", "Calc. Distribution", "Avg. Time", "Max. Time", "Total Time", "Avg. Calls", "Max. Calls", "Total Calls" },
                    tree.Columns.Cast<ColumnHeader>().OrderBy(column => column.DisplayIndex).Select(column => column.Text));
            }
        }
    }
}
