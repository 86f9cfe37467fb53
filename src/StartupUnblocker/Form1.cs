/*
 * Builds and runs the startup-program manager window. On load it refuses to run on Windows with a
 * major version below 6, then fills the list view from five sources in turn: the per-user Run key,
 * per-user Task Scheduler tasks, the per-machine Run key, the per-user Startup folder and the
 * common Startup folder. LoadItem builds every row. Each row's Tag holds a StartupItem whose
 * GetActions, GetState and DoAction drive the drop-down selector, and the chosen state is written
 * back into the third column. The list, selection, scroll, resize, sort and group handlers all
 * reposition that selector over the selected row's Enabled cell, using the same offset arithmetic.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Security;
using System.Security.Principal;
using Win32 = Microsoft.Win32;
using StartupUnblocker.Properties;

namespace StartupUnblocker
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        private const int ITEMHEIGHT = 13;

        /// <summary>
        /// Rows normally use the regular font; rows whose state is the blocked resource string are
        /// switched to the bold font, both at load and after an action.
        /// </summary>
        Font font                                       = new Font("Segoe UI", 9);
        Font fontbold                                   = new Font("Segoe UI", 9, FontStyle.Bold);
        /// <summary>
        /// Exec-action arguments of a recognized startup task start with this prefix, including its
        /// trailing space; whatever follows it is parsed as the entry's command line.
        /// </summary>
        private const string ActionPrefix               = @"shell32.dll,ShellExec_RunDLL ";
        /// <summary>
        /// Index of the item whose tooltip is showing, or -1 when none; OnItemMouseHover sets it
        /// and OnLVMouseMove clears it.
        /// </summary>
        int ttItem                                      = -1;
        /// <summary>
        /// Smallest row Y, in list-view client coordinates, at which the selector is still drawn;
        /// it is 0 until Form1_Load sets it to 23, so rows scrolled under the column header hide
        /// the selector.
        /// </summary>
        private int top;
        private ListViewColumnSorter lvwColumnSorter;

        public Form1()
        {
            InitializeComponent();

            // Create an instance of a ListView column sorter and assign it
            // to the Listview control
            lvwColumnSorter = new ListViewColumnSorter();
            // From here on, lv.Sort() orders rows through lvwColumnSorter, whose SortColumn and
            // Order are changed by Form1_Load and OnLVColumnClick.
            this.lv.ListViewItemSorter = lvwColumnSorter;

            // Exposes the most recently constructed form through the static curInstance field.
            curInstance = this;
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            /* check OS version */
            System.OperatingSystem osInfo = System.Environment.OSVersion;
            // Below major version 6 the form shows an error and closes before any registry, task
            // or folder is read.
            if (osInfo.Version.Major < 6)
            {
                MessageBox.Show(StartupUnblocker.Properties.Resources.vistaRequired, StartupUnblocker.Properties.Resources.startupUnblocker,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            // The selector is moved out of the form and into the list view's own controls, so its
            // Location uses the same client coordinates as ListViewItem.Position; it stays hidden
            // until a single row is selected.
            selector.Visible = false;
            selector.SelectedIndex = 0;
            Controls.Remove(selector);
            lv.Controls.Add(selector);

            // SendMessage passes the double-buffer flag as both mask and value, so only that
            // extended style bit is turned on.
            SetWindowTheme(lv.Handle, "explorer", null);
            SendMessage(lv.Handle, LVM.SETEXTENDEDLISTVIEWSTYLE,
                    (IntPtr)LVS_EX.DOUBLEBUFFER, (IntPtr)LVS_EX.DOUBLEBUFFER);

            AppCompat.LoadDatabases();

            // Loading order is user Run key, user tasks, machine Run key, user folder, machine
            // folder; it only fixes insertion order, because the sort below reorders the rows.
            LoadUserKey (false);
            LoadUserKeyTasks ();
            LoadUserKey(true);
            LoadUserStartups (false);
            LoadUserStartups (true);

            top = 23;

            /* trick to cause the sorting to flip and remain flipped on the Enabled column */
            lvwColumnSorter.Order = SortOrder.Ascending;
            // Ending on column 2 (Enabled) descending means the first user click on that column
            // flips it to ascending in OnLVColumnClick, instead of starting a fresh ascending
            // sort.
            lvwColumnSorter.SortColumn = 0;
            lv.Sort();
            lvwColumnSorter.Order = SortOrder.Descending;
            lvwColumnSorter.SortColumn = 2;
            lv.Sort();

            // Positions the selector for the current selection; with no selected row this does
            // nothing.
            OnLVScroll(null, null);

            // The check box starts checked, so only a stored "0" changes it; setting Checked
            // raises CheckedChanged, which hides the groups and writes "0" back.
            if (PropBag.Get("group") == "0")
            {
                checkBox1.Checked = false;
            }
        }

        /// <summary>
        /// Builds a three-column row: filename, vendor and state. It defaults to group 0 and image
        /// 0, and callers then overwrite the Tag, group and, usually, the state text.
        /// </summary>
        ListViewItem LoadItem (FileNfo nfo)
        {
            ListViewItem lvi                    = new ListViewItem (nfo.filename, 0);
            lvi.UseItemStyleForSubItems         = true;
            lvi.Font                            = font;
            lvi.Group                           = lv.Groups[0]; // default to user group

            // Every row with an icon appends a new image, so the image list grows by one per such
            // row, and the row points at the last index. For example, with 2 images present the
            // new icon gets index 2.
            if (nfo.icon != null) 
            {
                imageList.Images.Add(nfo.icon);
                lvi.ImageIndex                  = imageList.Images.Count - 1;
            }
            
            // State image 0 marks admin entries; image 1 marks entries whose own info or link
            // target reports an error; otherwise no state image is assigned.
            if (nfo.admin) 
            {
                lvi.StateImageIndex = 0;
            } 
            else if (nfo.error != null || (nfo.link != null && nfo.link.error != null))
            {
                lvi.StateImageIndex = 1;
            }
            lvi.ToolTipText     = nfo.ToolTip;

            /* create the vendor column item */
            ListViewItem.ListViewSubItem vendor = new ListViewItem.ListViewSubItem();
            lvi.SubItems.Add(vendor);

            // Vendor comes from the company name in the version info of the executable itself, or
            // else of a link's executable target; otherwise the cell stays empty.
            if (nfo.isExecutable && nfo.versionInfo != null && nfo.versionInfo.CompanyName != null)
            {
                vendor.Text = nfo.versionInfo.CompanyName;
            }
            else if (nfo.isLink && nfo.link != null && nfo.link.isExecutable && nfo.link.versionInfo != null && nfo.link.versionInfo.CompanyName != null)
            {
                vendor.Text = nfo.link.versionInfo.CompanyName;
            }

            /* create the enabled column item */
            ListViewItem.ListViewSubItem state  = new ListViewItem.ListViewSubItem();
            // This literal is what remains for enabled, non-admin Run-key entries, because
            // LoadUserKey does not overwrite column 2 for them.
            state.Text                          = "Normal"; /* set to Normal by default */
            lvi.SubItems.Add(state);

            return lvi;
        }

        /// <summary>
        /// Reads one Run key, HKCU when machine is false and HKLM when true. Its values are shown
        /// as enabled or blocked entries and the values under its DisabledEntries subkey as
        /// disabled ones. User rows go to group 0 and machine rows to group 2.
        /// </summary>
        void LoadUserKey (bool machine)
        {
            Microsoft.Win32.RegistryKey rk      = null;
            if (!machine)
                rk                              = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
            else
                rk                              = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");

            if (rk != null) 
            {
                /* enumerate registry run key and add enabled items */
                foreach (string n in rk.GetValueNames()) 
                {
                    // Non-string values become null through "as" and, like empty strings, are
                    // skipped; so are entries for which GetFileInfo returns null.
                    string v                    = rk.GetValue(n) as string;
                    if (!String.IsNullOrEmpty(v)) 
                    {
                        FileNfo nfo             = FileType.GetFileInfo(v);
                        if (nfo != null) 
                        {
                            ListViewItem lvi        = LoadItem (nfo);
                            if (nfo.admin) 
                            {
                                // Entries flagged admin are shown as blocked, in bold, with the
                                // blocked text in the Enabled column.
                                lvi.Tag             = new UserRegistryItem(n, nfo, Properties.Resources.blocked, machine);
                                lvi.Font            = fontbold;
                                lvi.SubItems[2].Text = Properties.Resources.blocked;
                            } 
                            else 
                            {
                                lvi.Tag             = new UserRegistryItem(n, nfo, Properties.Resources.normal, machine);
                            }

                            if (!machine) 
                                lvi.Group           = lv.Groups[0];
                            else
                                lvi.Group           = lv.Groups[2];

                            lv.Items.Add(lvi);
                        }
                    }
                }

                /* next, enumerate currently disabled items */
                Microsoft.Win32.RegistryKey k = null;
                // A subkey that cannot be opened is treated the same as one that does not exist.
                try {
                    k                               = rk.OpenSubKey("DisabledEntries");
                } catch (Exception) {
                    k                               = null;
                }

                if (k != null) 
                {
                    foreach (string n in k.GetValueNames()) 
                    {
                        string v                = k.GetValue(n) as string;
                        if (!String.IsNullOrEmpty(v))
                        {
                            FileNfo nfo         = FileType.GetFileInfo(v);
                            if (nfo != null) 
                            {
                                ListViewItem lvi    = LoadItem (nfo);
                                // Values under DisabledEntries are always shown as "don't start",
                                // whatever their file info says.
                                lvi.Tag             = new UserRegistryItem(n, nfo, Properties.Resources.dontStart, machine);
                                lvi.SubItems[2].Text = Properties.Resources.dontStart;

                                if (!machine) 
                                    lvi.Group           = lv.Groups[0];
                                else
                                    lvi.Group           = lv.Groups[2];

                                lv.Items.Add(lvi);
                            }
                        }
                    }
                }

                // Both keys are closed only inside the rk != null branch; when the Run key itself
                // is missing nothing was opened.
                if (k != null)
                    k.Close();
                if (rk != null)
                    rk.Close();
            }
        }

        /// <summary>
        /// Lists the tasks in \Startup\&lt;current user SID&gt;\Registry as run-as-admin (enabled)
        /// or "don't start" (disabled) rows named by the task description. It runs only for
        /// administrators and returns quietly if the folder cannot be opened.
        /// </summary>
        void LoadUserKeyTasks ()
        {
            /* only applies to vista + */
            /* HACK: tasks created by a non-admin are not even visible (to GetTasks) in an admin context indeed,
             * we can't even get to the folder (presumably because it was created with strict permissions) */
            if (!IsAdmin.Check())
                return;

            // Connect with all-null arguments attaches to the local Task Scheduler as the current
            // user.
            TaskScheduler.TaskSchedulerClass ts  = new TaskScheduler.TaskSchedulerClass ();
            TaskScheduler.ITaskService s         = ts;
            s.Connect(null, null, null, null);

            TaskScheduler.ITaskFolder nf        = null;
            try {
                nf                              = s.GetFolder(@"\Startup\" + StartupItem.GetCurrentUserSid() + @"\Registry");
            } catch (Exception) {
                return;
            }

            /* enumerate tasks to find any blocked ones... blocked are defined as those run by Run-As administrator but who are
             * disabled... blocking these by disabling them is just a short cut to allow us to restore them in the future (rather
             * than convert them to run as administrator again
             */
            TaskScheduler.IRegisteredTaskCollection r = nf.GetTasks(0);
            // A task is listed only if it has exactly one action, that action is an exec action,
            // and its arguments start with ActionPrefix followed by at least one more character.
            if (r.Count > 0) 
            {
                foreach (TaskScheduler.IRegisteredTask rt in r) 
                {
                    string desc                 = rt.Definition.RegistrationInfo.Description;
                    string argvFull             = null;
                    if (rt.Definition.Actions.Count == 1) 
                    {
                        // The single action is fetched by enumerating the collection and keeping
                        // the last element seen.
                        TaskScheduler.IAction lastAction = null;
                        foreach (TaskScheduler.IAction a in rt.Definition.Actions) 
                        {
                            lastAction          = a;
                        }
                        if (lastAction.Type == TaskScheduler._TASK_ACTION_TYPE.TASK_ACTION_EXEC) 
                        {
                            TaskScheduler.IExecAction action     = (TaskScheduler.IExecAction)lastAction;
                            argvFull            = action.Arguments;
                            // Strictly greater than the prefix length guarantees text after the
                            // prefix, e.g. "shell32.dll,ShellExec_RunDLL C:\app.exe" yields
                            // "C:\app.exe".
                            if (argvFull.Length > ActionPrefix.Length && argvFull.Substring (0, ActionPrefix.Length) == ActionPrefix) 
                            {
                                argvFull        = argvFull.Substring(ActionPrefix.Length);
                                if (!String.IsNullOrEmpty(argvFull)) 
                                {
                                    FileNfo nfo             = FileType.GetFileInfo(argvFull);
                                    if (nfo != null) 
                                    {
                                        ListViewItem lvi    = LoadItem(nfo);
                                        if (rt.Enabled) 
                                        {
                                            // The task description becomes the entry name and
                                            // machine is false, so these rows stay in LoadItem's
                                            // default group 0.
                                            lvi.Tag         = new UserRegistryItem(desc, nfo, Properties.Resources.runAsAdmin, false);
                                            lvi.SubItems[2].Text = Properties.Resources.runAsAdmin;
                                        }
                                        else 
                                        {
                                            lvi.Tag         = new UserRegistryItem(desc, nfo, Properties.Resources.dontStart, false);
                                            lvi.SubItems[2].Text = Properties.Resources.dontStart;
                                        }
                                        lv.Items.Add(lvi);
                                        // Skips the DeleteTask call below; every task that reaches
                                        // that call without this continue is removed from the
                                        // folder.
                                        continue; /* dont delete! */
                                    }
                                }
                            }
                        }
                    }

                    /* this tasks does not correspond to the kind we create... no one else should, but in any case we don't
                     * want to list anything we don't KNOW is supported by us */
                    nf.DeleteTask (rt.Name, 0);
                }
            }

            // Releases the scheduler COM object once enumeration finishes.
            if (ts != null)
                Marshal.ReleaseComObject(ts);
        }

        /// <summary>
        /// Lists files in the user Startup folder (group 1) or the common Startup folder (group 3).
        /// Hidden files count as disabled entries, marked run-as-admin when a matching task exists
        /// and "don't start" otherwise, while visible files are blocked or normal according to
        /// nfo.admin.
        /// </summary>
        void LoadUserStartups(bool machine)
        {
            /* locate startup folder based on parameter */
            string startupFolder                        = null;

            if (!machine)
                startupFolder                           = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Startup);
            else {
                // For example, a CommonApplicationData path of C:\ProgramData becomes
                // C:\ProgramData\Microsoft\windows\start menu\programs\startup; the backslash is
                // added only when missing.
                startupFolder                           = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                if (startupFolder != null && startupFolder.Length > 0 && startupFolder[startupFolder.Length - 1] != '\\')
                    startupFolder                       += @"\";
                startupFolder                           += @"Microsoft\windows\start menu\programs\startup";
            }

            /* get the set of apps marked to run with admin privileges */
            TaskScheduler.ITaskFolder startupTaskFolder = null;
            TaskScheduler.TaskSchedulerClass ts         = null;
            TaskScheduler.ITaskService s                = null;
            
            // Only administrators look up the task folder: per-user tasks live under the user's
            // SID, machine tasks under \Startup\System\StartupFolder.
            if (IsAdmin.Check()) 
            {
                ts                                      = new TaskScheduler.TaskSchedulerClass();
                s                                       = ts;
                s.Connect(null, null, null, null);

                try {
                    if (!machine)
                        startupTaskFolder                   = s.GetFolder(@"\Startup\" + StartupItem.GetCurrentUserSid() + @"\StartupFolder");
                    else
                        startupTaskFolder                   = s.GetFolder(@"\Startup\System\StartupFolder");
                } catch (Exception) {
                    startupTaskFolder                   = null;
                }
            }

            /* not exists? return */
            if (!Directory.Exists(startupFolder))
                return;

            /* walk and add all files - hidden ones are blocked, else add normal */
            string[] files                              = Directory.GetFiles(startupFolder);

            if (startupFolder != null) 
            {
                foreach (string file in files) 
                {
                    if (!String.IsNullOrEmpty(file)) 
                    {
                        string cmp                      = file.ToLower().Trim();
                        // Matches paths whose lower-cased form ends in "\desktop.ini" (12
                        // characters); such a file is skipped only when hidden, and attribute read
                        // errors are ignored.
                        if (cmp.LastIndexOf(@"\desktop.ini") == (cmp.Length - 12))
                        {
                            try {
                                FileInfo fi             = new FileInfo(file);
                                if ((fi.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                                    continue;
                            } catch (Exception) { }
                        }

                        FileNfo nfo                     = FileType.GetFileInfo(file);
                        if (nfo != null) 
                        {
                            ListViewItem lvi            = LoadItem(nfo);
                            FileInfo fi                 = new FileInfo(file);

                            // A hidden file is a disabled entry; the matching task is looked up by
                            // the sanitized file name.
                            if ((fi.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) 
                            {
                                /* possibly blocked */
                                TaskScheduler.IRegisteredTask rt = null;
                                if (IsAdmin.Check()) {
                                    try {
                                        // If the folder lookup failed, startupTaskFolder is null,
                                        // the call throws and the catch leaves rt null, so the
                                        // entry shows as "don't start". Non-administrators always
                                        // get that result.
                                        rt                      = startupTaskFolder.GetTask(StartupItem.SanitizeTaskName (nfo.filename));
                                    } catch (Exception) {
                                        rt                      = null;
                                    }
                                }

                                if (rt != null) 
                                {
                                    lvi.Tag                     = new UserStartupItem(nfo, Properties.Resources.runAsAdmin, machine);
                                    lvi.SubItems[2].Text        = Properties.Resources.runAsAdmin;
                                }
                                else 
                                {
                                    lvi.Tag                     = new UserStartupItem(nfo, Properties.Resources.dontStart, machine);
                                    lvi.SubItems[2].Text        = Properties.Resources.dontStart;
                                }
                            }
                            else if (nfo.admin)
                            {
                                // Visible files flagged admin are shown as blocked, in bold, like
                                // blocked Run-key entries.
                                lvi.Tag                     = new UserStartupItem(nfo, Properties.Resources.blocked, machine);
                                lvi.SubItems[2].Text        = Properties.Resources.blocked;
                                lvi.Font                    = fontbold;
                            }
                            else
                            {
                                lvi.Tag                     = new UserStartupItem(nfo, Properties.Resources.normal, machine);
                                lvi.SubItems[2].Text        = Properties.Resources.normal;
                            }

                            if (!machine) 
                                lvi.Group                   = lv.Groups[1];
                            else
                                lvi.Group                   = lv.Groups[3];
                            lv.Items.Add(lvi);
                        }
                    }
                }
            }

            if (ts != null)
                Marshal.ReleaseComObject(ts);
        }

        /// <summary>
        /// Repositions the selector after a key is released, such as arrow-key navigation, but does
        /// not refresh its choices. Example: Position (27, 40) with name and filename columns of
        /// 200 and 150 gives left 27 - 23 + 350 = 354 and top 40.
        /// </summary>
        private void OnLVKeyUp (object sender, System.Windows.Forms.KeyEventArgs e)
        {
            /* single select only - multiselect doesnt make sense for this purpose */
            if (lv.SelectedItems.Count == 1) 
            {
                ListViewItem lvi = lv.SelectedItems[0];

                /* find bounding box */
                int top = lvi.Position.Y;
                int left = lvi.Position.X - 23 + colName.Width + colFilename.Width;
                int width = colEnabled.Width;

                selector.Location = new Point(left, top);
                selector.Width = width;
                selector.Visible = true;
            } 
            else 
            {
                selector.Visible = false;
            }
        }

        /// <summary>
        /// Refills the selector with the selected item's actions and selects the one equal to its
        /// current state; if none matches, nothing is selected. Setting SelectedIndex raises
        /// selector_SelectedIndexChanged, which then runs DoAction with that same state.
        /// </summary>
        private void UpdateSelectorContents () 
        {
            /* single select only - multiselect doesnt make sense for this purpose */
            if (lv.SelectedItems.Count == 1) 
            {
                ListViewItem lvi = lv.SelectedItems[0];
                selector.Items.Clear();

                // Every loader sets Tag to a StartupItem subtype, so the cast relies on all rows
                // coming from those loaders.
                StartupItem item = (StartupItem)lvi.Tag;

                string [] actions = item.GetActions();
                string state = item.GetState();

                for (int i = 0; i < actions.Length; i++) 
                {
                    selector.Items.Add(actions[i]);
                    if (actions[i] == state)
                        selector.SelectedIndex = i;
                }

            }            
        }

        /// <summary>
        /// Unlike the other positioning handlers, this one also rebuilds the choices and shows the
        /// selector only after they are filled; any count other than one hides it.
        /// </summary>
        private void OnLVSelChange (object sender, System.EventArgs e)
        {
            /* single select only - multiselect doesnt make sense for this purpose */
            if (lv.SelectedItems.Count == 1) 
            {
                ListViewItem lvi = lv.SelectedItems[0];

                /* find bounding box */
                int top = lvi.Position.Y;
                int left = lvi.Position.X - 23 + colName.Width + colFilename.Width;
                int width = colEnabled.Width;

                selector.Location = new Point(left, top);
                selector.Width = width;
                UpdateSelectorContents ();
                selector.Visible = true;
            } 
            else 
            {
                selector.Visible = false;
            }
        }

        /// <summary>
        /// Also wired to Resize and called after loading, sorting and group toggling. With no
        /// single selection it leaves the selector as it is.
        /// </summary>
        private void OnLVScroll (object sender, System.EventArgs e)
        {
            /* single select only - multiselect doesnt make sense for this purpose */
            if (lv.SelectedItems.Count == 1) 
            {
                ListViewItem lvi = lv.SelectedItems[0];

                /* find bounding box */
                int top = lvi.Position.Y;
                int left = lvi.Position.X - 23 + colName.Width + colFilename.Width;
                int width = colEnabled.Width;

                // With top 23, a selected row at Y 10 has scrolled under the header, so the
                // selector is hidden rather than drawn over it.
                if (top < this.top) 
                {
                    /* scrolled past header */
                    selector.Visible = false;
                    return;
                }

                selector.Location = new Point(left, top);
                selector.Width = width;
                selector.Visible = true;
            }
        }

        /// <summary>
        /// Keeps the selector aligned while a column is being resized, using the same left-offset
        /// arithmetic as OnLVKeyUp.
        /// </summary>
        private void OnColWidthChange (object sender, ColumnWidthChangingEventArgs e)
        {
            /* single select only - multiselect doesnt make sense for this purpose */
            if (lv.SelectedItems.Count == 1) 
            {
                ListViewItem lvi = lv.SelectedItems[0];

                /* find bounding box */
                int top = lvi.Position.Y;
                int left = lvi.Position.X - 23 + colName.Width + colFilename.Width;
                int width = colEnabled.Width;

                selector.Location = new Point(left, top);
                selector.Width = width;
                selector.Visible = true;
            }
        }

        private void OnItemMouseHover (object sender, ListViewItemMouseHoverEventArgs e)
        {
            // Example: an item at Y 40 gives a tooltip Y of 70; with the cursor at Y 60, 60 + 25 =
            // 85 exceeds 70, so the tooltip is placed at 85.
            int top           = e.Item.Position.Y + 30;

            Point cursor = lv.PointToClient (Control.MousePosition);
            if (cursor.Y + 25 > top)
            {
                /* if first half of tooltip is appearing ABOVE mouse, compensate to avoid covering text
                 * which could screw up mouse position */
                top = cursor.Y + 25;
            }

            toolTip1.Show(e.Item.ToolTipText, lv, new Point(cursor.X, top));
            // Remembering the index lets OnLVMouseMove hide the tooltip once the mouse leaves this
            // item.
            ttItem = e.Item.Index;
        }

        private void OnLVMouseMove (object sender, MouseEventArgs e)
        {
            if (ttItem >= 0) 
            {
                Point cursor = lv.PointToClient(Control.MousePosition);
                // Empty space yields a null item and index -1, which never equals a shown ttItem,
                // so the tooltip is hidden there too.
                ListViewItem curItem = lv.GetItemAt(cursor.X, cursor.Y);
                int index = -1;
                if (curItem != null)
                    index = curItem.Index;
                if (index != ttItem) 
                {
                    toolTip1.Hide(lv);
                    ttItem    = -1;
                }
            }
        }

        /// <summary>
        /// Applies the chosen action to the first selected row's StartupItem, then reads the state
        /// back. If the item ended in a different state, the choices are rebuilt so the selector
        /// shows what actually happened; the Enabled column and the bold font always follow the
        /// read-back state.
        /// </summary>
        private void selector_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lv.SelectedItems.Count > 0 && selector.SelectedItem != null)
            {
                /* do it */
                StartupItem item = (StartupItem)lv.SelectedItems[0].Tag;
                string name = selector.SelectedItem.ToString();
                item.DoAction(name);

                /* make sure it got done */
                string state = item.GetState();
                if (name != state)
                {
                    UpdateSelectorContents ();
                }

                lv.SelectedItems[0].SubItems[2].Text = state;
                // Returns keyboard focus to the list so arrow keys keep moving the selection after
                // a choice.
                lv.Focus();

                if (state == StartupUnblocker.Properties.Resources.blocked)
                {
                    lv.SelectedItems[0].Font = fontbold;
                }
                else
                {
                    lv.SelectedItems[0].Font = font;
                }
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the help address from the resources through the shell.
            ProcessStartInfo sInfo = new ProcessStartInfo(StartupUnblocker.Properties.Resources.urlGeneralHelpLanding);
            sInfo.UseShellExecute = true;
            Process.Start(sInfo);
        }

        /// <summary>
        /// Stores "1" or "0" under "group" for Form1_Load to restore; toggling groups moves rows,
        /// so the selector is repositioned afterwards.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                lv.ShowGroups = true;
                PropBag.Set("group", "1");
            }
            else
            {
                PropBag.Set("group", "0");
                lv.ShowGroups = false;
            }

            lv.Focus();
            OnLVScroll(null, null);
        }

        // Implements the manual sorting of items by columns.
        private void OnLVColumnClick(object sender, ColumnClickEventArgs e)
        {
            /* should we flip the sorting order */
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                /* flip it */
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    // Clicking the current sort column again reverses the order.
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                /* sort ascending for new column always */
                lvwColumnSorter.SortColumn = e.Column;
                // A different column always starts ascending.
                lvwColumnSorter.Order = SortOrder.Ascending;
            }

            /* perform sort */
            lv.Sort();
            // Sorting moves the selected row, so the selector follows it.
            OnLVScroll(null, null);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            /* exit */
            Close();
        }

        private void errorShow_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Assigned in the constructor, so it holds the last Form1 created.
        /// </summary>
        public static IWin32Window curInstance      = null;

        /// <summary>
        /// Applied to the list view handle in Form1_Load with the "explorer" theme name.
        /// </summary>
        [DllImport("uxtheme", CharSet = CharSet.Unicode)]
        public extern static Int32 SetWindowTheme(IntPtr hWnd, String textSubAppName, String textSubIdList);
        /// <summary>
        /// Used in Form1_Load to send the list view's set-extended-style message.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr
         wParam, IntPtr lParam);
    }
}
