using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace StartupUnblocker.Tests
{
    public class MainWindowTests : TestSupport
    {
        [Fact]
        public void ListsEachSourceWithItsStateAndGroup()
        {
            // These entries cover the user's Run key, its DisabledEntries subkey, the machine's
            // Run key and the all-users startup folder.
            SetValue(Registry.CurrentUser, RunKey, "Tool", MakeFile(Programs, "tool.exe") + " --quiet");
            SetValue(Registry.CurrentUser, RunKey, "Setup", MakeFile(Programs, "setup.exe"));
            SetValue(Registry.CurrentUser, RunKey + @"\DisabledEntries", "Off", MakeFile(Programs, "off.exe"));
            SetValue(Registry.LocalMachine, RunKey, "Agent", MakeFile(Programs, "agent.exe"));
            string folder = MakeAllUsersStartup();
            MakeFile(folder, "folder.exe");
            MakeFile(folder, ".hidden.exe");

            using (Form1 form = ShowMainWindow())
            {
                ListView lv = Field<ListView>(form, "lv");
                // The names are sorted before comparing, because the list's own order depends on
                // grouping and sorting.
                Assert.Equal(new[] { ".hidden.exe", "agent.exe", "folder.exe", "off.exe", "setup.exe", "tool.exe" },
                    lv.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
                // Group 0 holds all the user's Run entries, disabled or blocked ones included.
                // Group 2 holds the machine's Run key and group 3 the startup folder.
                AssertRow(form, "tool.exe", "Normal", 0);
                Assert.Contains("--quiet", Row(form, "tool.exe").ToolTipText);
                // An installer-like name makes the entry Blocked and puts its row in bold.
                AssertRow(form, "setup.exe", "Blocked", 0);
                Assert.True(Row(form, "setup.exe").Font.Bold);
                AssertRow(form, "off.exe", "Don't start", 0);
                AssertRow(form, "agent.exe", "Normal", 2);
                AssertRow(form, "folder.exe", "Normal", 3);
                // In the startup folder, a file whose name starts with a dot counts as Don't
                // start.
                AssertRow(form, ".hidden.exe", "Don't start", 3);
            }
        }

        static void AssertRow(Form1 form, string name, string state, int group)
        {
            ListViewItem row = Row(form, name);
            Assert.Equal(state, row.SubItems[2].Text);
            Assert.Equal(state, ((StartupItem)row.Tag).GetState());
            Assert.Same(Field<ListView>(form, "lv").Groups[group], row.Group);
        }

        [Fact]
        public void SelectingARowPutsTheSelectorOverItWithTheItemsActions()
        {
            SetValue(Registry.CurrentUser, RunKey, "Tool", MakeFile(Programs, "tool.exe"));

            using (Form1 form = ShowMainWindow())
            {
                ListViewItem row = Row(form, "tool.exe");
                row.Selected = true;
                // Pending window messages are processed before the selector is checked.
                Application.DoEvents();

                ComboBox selector = Field<ComboBox>(form, "selector");
                Assert.True(selector.Visible);
                Assert.Same(Field<ListView>(form, "lv"), selector.Parent);
                // The selector sits on the selected row, at the row's own top.
                Assert.Equal(row.Position.Y, selector.Top);
                Assert.Equal(((StartupItem)row.Tag).GetActions(), selector.Items.Cast<string>());
                Assert.Equal("Normal", selector.SelectedItem);
            }
        }

        [Fact]
        public void AColumnClickSortsByThatColumnAndASecondReverses()
        {
            SetValue(Registry.CurrentUser, RunKey, "B", MakeFile(Programs, "b.exe"));
            SetValue(Registry.CurrentUser, RunKey, "A", MakeFile(Programs, "a.exe"));
            SetValue(Registry.CurrentUser, RunKey + @"\DisabledEntries", "C", MakeFile(Programs, "c.exe"));

            using (Form1 form = ShowMainWindow())
            {
                ListView lv = Field<ListView>(form, "lv");
                // OnColumnClick is protected, so it is called through reflection to act like a
                // header click.
                ClickColumn(lv, 0);
                Assert.Equal(new[] { "a.exe", "b.exe", "c.exe" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text));
                ClickColumn(lv, 0);
                Assert.Equal(new[] { "c.exe", "b.exe", "a.exe" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text));
                // A click on another column sorts that column ascending, and "Don't start" comes
                // before "Normal".
                ClickColumn(lv, 2);
                Assert.Equal("Don't start", lv.Items[0].SubItems[2].Text);
            }
        }

        static void ClickColumn(ListView lv, int column)
        {
            typeof(ListView).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(lv, new object[] { new ColumnClickEventArgs(column) });
        }

        [Fact]
        public void UngroupingIsStoredAndANewWindowStartsUngrouped()
        {
            using (Form1 form = ShowMainWindow())
            {
                Assert.True(Field<ListView>(form, "lv").ShowGroups);
                Field<CheckBox>(form, "checkBox1").Checked = false;
                Assert.False(Field<ListView>(form, "lv").ShowGroups);
            }
            // Unchecking stores "0" under "group", and the next window reads it at start.
            Assert.Equal("0", Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Northwind Tools\Startup Unblocker", "group", null));

            using (Form1 form = ShowMainWindow())
            {
                Assert.False(Field<ListView>(form, "lv").ShowGroups);
                Assert.False(Field<CheckBox>(form, "checkBox1").Checked);
            }
        }

        [Fact]
        public void ChoosingDontStartThenNormalChangesAStartupFolderEntry()
        {
            MakeFile(MakeAllUsersStartup(), "folder.exe");

            using (Form1 form = ShowMainWindow())
            {
                ListViewItem row = Row(form, "folder.exe");
                row.Selected = true;
                ComboBox selector = Field<ComboBox>(form, "selector");

                // Setting SelectedItem applies the action at once and updates the state column.
                selector.SelectedItem = "Don't start";
                Assert.Equal("Don't start", row.SubItems[2].Text);
                selector.SelectedItem = "Normal";
                Assert.Equal("Normal", row.SubItems[2].Text);
            }
        }
    }
}
