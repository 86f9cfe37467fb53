using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace StartupUnblocker.Tests
{
    // Shared set-up: a clean registry under the temporary HOME and MONO_REGISTRY_PATH that
    // test.runsettings sets, the folders the program reads, and the main window as Program.Main makes it.
    public abstract class TestSupport : IDisposable
    {
        public const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        // CommonApplicationData is /usr/share under Mono, and letter case is not folded.
        public const string AllUsersStartup = "/usr/share/Microsoft/windows/start menu/programs/startup";
        // TestData/tool.lnk points into this folder.
        public const string Programs = "/tmp/StartupUnblocker.Tests/programs";
        string madeFolder;

        static TestSupport()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }

        protected TestSupport()
        {
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE", false);
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
            if (Directory.Exists(Programs))
                Directory.Delete(Programs, true);
            Directory.CreateDirectory(Programs);
        }

        public virtual void Dispose()
        {
            if (madeFolder != null)
                Directory.Delete(madeFolder, true);
        }

        protected static string MakeFile(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, "");
            return path;
        }

        protected static void SetValue(RegistryKey root, string key, string name, string value)
        {
            using (RegistryKey k = root.CreateSubKey(key))
                k.SetValue(name, value);
        }

        // Makes the all-users startup folder, which is removed again when the test is done.
        protected string MakeAllUsersStartup()
        {
            for (string d = AllUsersStartup; !Directory.Exists(d); d = Path.GetDirectoryName(d))
                madeFolder = d;
            Directory.CreateDirectory(AllUsersStartup);
            return AllUsersStartup;
        }

        protected static Form1 ShowMainWindow()
        {
            Form1 form = new Form1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        protected static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        protected static ListViewItem Row(Form1 form, string text)
        {
            return Field<ListView>(form, "lv").Items.Cast<ListViewItem>().Single(i => i.Text == text);
        }
    }
}
