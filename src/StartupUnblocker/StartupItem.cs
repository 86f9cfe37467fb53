/*
 * Base for kinds of startup entry, plus static helpers they share. IsFileSecure checks whether a
 * file's access rules let a non-admin group of the current user write to it, and
 * AskForConsentIfNecessary turns that into one of four consent dialogs. RegisterRegistry and
 * DeleteRegistry manage values under the Run key or its DisabledEntries subkey. RegisterTask and
 * DeleteTask manage scheduler tasks that run a command at the user's logon; both pass the name
 * through SanitizeTaskName, so the same input always reaches the same task.
 */
using System;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using TaskScheduler;
using Microsoft.Win32;
using System.Windows.Forms;
using StartupUnblocker.Properties;
using System.Runtime.InteropServices;

namespace StartupUnblocker
{
    public abstract class StartupItem
    {
        /// <summary>
        /// IDs returned by TaskDialog.Show; only runAsAdminButton counts as consent.
        /// </summary>
        private const int doNotRunAsAdminButton = 20;
        private const int runAsAdminButton = 21;

        /// <summary>
        /// Shared by all four consent dialogs; in command-link mode the text after the newline
        /// shows as a second, smaller line.
        /// </summary>
        private static TaskDialogButton[] buttons = new TaskDialogButton[]{
			new TaskDialogButton(
				doNotRunAsAdminButton,
				Resources.buttonDoNotRunAsAdmin
			),
			new TaskDialogButton(
				runAsAdminButton,
				Resources.buttonRunAsAdmin + "\n" +
				Resources.buttonRunAsAdminDetails
			) };

        public abstract string GetState();
        public abstract string[] GetActions();
        public abstract void DoAction(string val);

        /// <summary>
        /// Returns false if a rule for a group or account the current user belongs to, other than
        /// built-in Administrators, allows writing data. Rules are read in order and the first
        /// matching write rule decides.
        /// </summary>
        public static bool IsFileSecure(string path)
        {
            try
            {
                var identity = WindowsIdentity.GetCurrent();

                var principal = new WindowsPrincipal(identity);
                var adminSID = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                var acl = File.GetAccessControl(path);
                // Explicit and inherited rules, as SIDs so they can be compared with adminSID and
                // passed to IsInRole.
                var rules = acl.GetAccessRules(true, true, typeof(SecurityIdentifier));
                foreach (FileSystemAccessRule accessRule in rules)
                {
                    var sid = (SecurityIdentifier)accessRule.IdentityReference;

                    if ((accessRule.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData)
                    {
                        if (principal.IsInRole(sid))
                        {
                            if (accessRule.AccessControlType == AccessControlType.Allow)
                            {
                                // Writable only by Administrators is acceptable, so later rules
                                // are still checked.
                                if (sid == adminSID)
                                    continue;
                                return false;
                            }

                            // A Deny rule for the user, met before any non-admin Allow, ends the
                            // check as secure.
                            return true;
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // An ACL the user cannot read is treated as insecure.
                return false;
            }
            catch (Exception)
            {
            }

            // Reached when no rule matched or after any other exception; both count as secure.
            return true;
        }

        /// <summary>
        /// Returns true to go ahead unless a check fails and the user declines; entries or links
        /// with a recorded error skip all checks. The opening program is checked first, then, for
        /// non-executables only, the file at path plus filename.
        /// </summary>
        protected static bool AskForConsentIfNecessary(FileNfo file)
        {
            if (file.error == null)
                if (file.link == null || file.link.error == null)
                    if (!StartupItem.IsFileSecure(file.opensWithFullPath))
                    {
                        // An executable opens with itself, so its dialog is about the program;
                        // otherwise the insecure part is the program that opens the file.
                        if (file.isExecutable)
                            return StartupItem.AskUserForConsentProgram();
                        else
                            return StartupItem.AskUserForConsentFileProgram();
                    }
                    else if (!file.isExecutable && !StartupItem.IsFileSecure(file.path + "\\" + file.filename))
                    {
                        if (file.isLink)
                            return StartupItem.AskUserForConsentLink();
                        else
                            return StartupItem.AskUserForConsentFile();
                    }
            return true;
        }

        // callback function
        protected static bool ConsentDialogCallback(ActiveTaskDialog dlg, TaskDialogNotificationArgs args, object o)
        {
            // The URL comes from CallbackData, not from the Footer markup, so each dialog's link
            // opens its own help URL through the shell.
            if (args.Notification == TaskDialogNotification.HyperlinkClicked)
            {
                ProcessStartInfo info = new ProcessStartInfo(o.ToString());
                info.UseShellExecute = true; // use windows to start the process
                Process.Start(info);
            }
            return false;
        }

        /// <summary>
        /// Each AskUserForConsent method shows a modal dialog over Form1.curInstance and returns
        /// true only for the run-as-admin choice; the other button or closing the dialog gives
        /// false.
        /// </summary>
        public static bool AskUserForConsentProgram()
        {
            TaskDialog dialog = new TaskDialog();
            dialog.MainIcon = TaskDialogIcon.SecurityError;
            dialog.Content = Resources.consentProgramContent;
            dialog.WindowTitle = Resources.securityAlert;
            dialog.MainInstruction = Resources.consentProgramTitle;
            dialog.Buttons = buttons;
            dialog.UseCommandLinks = true;
            dialog.ExpandedInformation = Resources.consentProgramMoreInfo;
            dialog.EnableHyperlinks = true;
            dialog.FooterIcon = TaskDialogIcon.Information;
            dialog.Footer = "<a href=\"bleah\">" + Resources.linkOnlineHelp + "</a>";
            dialog.CallbackData = Resources.consentProgramUrl;
            dialog.Callback = StartupItem.ConsentDialogCallback;

            int answer = dialog.Show(Form1.curInstance);
            return answer == runAsAdminButton;
        }
        public static bool AskUserForConsentLink()
        {
            TaskDialog dialog = new TaskDialog();
            dialog.MainIcon = TaskDialogIcon.SecurityError;
            dialog.Content = Resources.consentLinkContent;
            dialog.WindowTitle = Resources.securityAlert;
            dialog.MainInstruction = Resources.consentLinkTitle;
            dialog.Buttons = buttons;
            dialog.UseCommandLinks = true;
            dialog.ExpandedInformation = Resources.consentLinkMoreInfo;
            dialog.EnableHyperlinks = true;
            dialog.FooterIcon = TaskDialogIcon.Information;
            dialog.Footer = "<a href=\"bleah\">" + Resources.linkOnlineHelp + "</a>";
            dialog.CallbackData = Resources.consentLinkUrl;
            dialog.Callback = StartupItem.ConsentDialogCallback;

            int answer = dialog.Show(Form1.curInstance);
            return answer == runAsAdminButton;
        }
        public static bool AskUserForConsentFile()
        {
            TaskDialog dialog = new TaskDialog();
            // Warning icon here; the other three dialogs use the error icon.
            dialog.MainIcon = TaskDialogIcon.SecurityWarning;
            dialog.Content = Resources.consentFileContent;
            dialog.WindowTitle = Resources.securityAlert;
            dialog.MainInstruction = Resources.consentFileTitle;
            dialog.Buttons = buttons;
            dialog.UseCommandLinks = true;
            dialog.ExpandedInformation = Resources.consentFileMoreInfo;
            dialog.EnableHyperlinks = true;
            dialog.FooterIcon = TaskDialogIcon.Information;
            dialog.Footer = "<a href=\"bleah\">" + Resources.linkOnlineHelp + "</a>";
            dialog.CallbackData = Resources.consentFileUrl;
            dialog.Callback = StartupItem.ConsentDialogCallback;

            int answer = dialog.Show(Form1.curInstance);
            return answer == runAsAdminButton;
        }
        public static bool AskUserForConsentFileProgram()
        {
            TaskDialog dialog = new TaskDialog();
            dialog.MainIcon = TaskDialogIcon.SecurityError;
            dialog.Content = Resources.consentFileOpenerContent;
            dialog.WindowTitle = Resources.securityAlert;
            dialog.MainInstruction = Resources.consentFileOpenerTitle;
            dialog.Buttons = buttons;
            dialog.UseCommandLinks = true;
            dialog.ExpandedInformation = Resources.consentFileOpenerMoreInfo;
            dialog.EnableHyperlinks = true;
            dialog.FooterIcon = TaskDialogIcon.Information;
            dialog.Footer = "<a href=\"bleah\">" + Resources.linkOnlineHelp + "</a>";
            dialog.CallbackData = Resources.consentFileOpenerUrl;
            dialog.Callback = StartupItem.ConsentDialogCallback;
            // Only this dialog sets an explicit width.
            dialog.Width = 250;

            int answer = dialog.Show(Form1.curInstance);
            return answer == runAsAdminButton;
        }

        /// <summary>
        /// Any exception from GetFolder, not just a missing folder, leads to a create attempt under
        /// parent.
        /// </summary>
        protected static ITaskFolder EnterTaskSchedulerFolder(ITaskFolder parent, string path)
        {
            try
            {
                return parent.GetFolder(path);
            }
            catch (Exception)
            {
                return parent.CreateFolder(path, null);
            }
        }

        /// <summary>
        /// Like the overload above, but starting at the service; a missing path is created from the
        /// root folder.
        /// </summary>
        protected static ITaskFolder EnterTaskSchedulerFolder(ITaskService ts, string path)
        {
            try
            {
                return ts.GetFolder(path);
            }
            catch (Exception)
            {
                ITaskFolder root;
                root = ts.GetFolder(@"\");
                return root.CreateFolder(path, null);
            }

        }

        /// <summary>
        /// Used both as the logon trigger's user and as the user the task is registered under.
        /// </summary>
        public static string GetCurrentUserSid()
        {
            var identity = WindowsIdentity.GetCurrent();
            var currentUser = identity.User;
            return currentUser.ToString();
        }

        /// <summary>
        /// Creates the subkey if absent and closes the handle at once; failures are ignored and
        /// left to the following OpenSubKey.
        /// </summary>
        private static void EnsureRegistryFolderIsCreated(RegistryKey parent, string value)
        {
            try
            {
                parent.CreateSubKey(value).Close();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Writes name = command under Run in the current-user or local-machine hive; disabled
        /// entries go under Run\DisabledEntries, created on demand.
        /// </summary>
        protected static void RegisterRegistry(bool user, string name, string command, bool disabled)
        {
            var root = user ? Registry.CurrentUser : Registry.LocalMachine;

            RegistryKey rk;
            if (!disabled)
                rk = root.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            else
            {
                EnsureRegistryFolderIsCreated(root, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\DisabledEntries");
                rk = root.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\DisabledEntries", true);
            }
            rk.SetValue(name, command);
            rk.Close();
        }
        /// <summary>
        /// Uses the same key choice as RegisterRegistry; a missing value is ignored.
        /// </summary>
        protected static void DeleteRegistry(bool user, string name, bool disabled)
        {
            var root = user ? Registry.CurrentUser : Registry.LocalMachine;

            RegistryKey rk;
            if (!disabled)
                rk = root.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            else
            {
                EnsureRegistryFolderIsCreated(root, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\DisabledEntries");
                rk = root.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\DisabledEntries", true);
            }
            try
            {
                rk.DeleteValue(name);
            }
            catch (System.Exception)
            {

            }
            if (rk != null) rk.Close();
        }

        /// <summary>
        /// Modal error with one OK button; info goes in the expandable section.
        /// </summary>
        public static void ShowError(string error, string info)
        {
            TaskDialog dialog = new TaskDialog();
            dialog.MainIcon = TaskDialogIcon.Stop;
            dialog.ExpandedInformation = info;
            dialog.WindowTitle = Resources.startupUnblocker;
            dialog.MainInstruction = error;
            dialog.CommonButtons = TaskDialogCommonButtons.Ok;
            dialog.Show(Form1.curInstance);
        }

        /// <summary>
        /// Each is replaced by "%" and its decimal code, e.g. "a/b" becomes "a%47b".
        /// </summary>
        private static string[] pathChars = new string[] { "/", @"\", ":", "?", "*", "<", ">", "|" };
        const int maxTaskName = 170;
        /// <summary>
        /// Cuts to maxTaskName, escapes, then trims whitespace. Escaping turns one character into
        /// up to three, so a 170-character name holding one ":" grows to 172 and is cut back to 170
        /// at the end.
        /// </summary>
        public static string SanitizeTaskName(string name)
        {
            string r = name;
            if (r.Length > maxTaskName)
                r = r.Substring(0, maxTaskName);
            foreach (var illegalChar in pathChars)
                r = r.Replace(illegalChar, "%" + (int)illegalChar[0]);
            r = r.Trim();
            // A blank name gets a fixed placeholder ending in the original length, so "   " ends
            // in 3 and blank names of different lengths stay distinct.
            if (r.Length == 0)
                r = "@@StartupUnblocker__!!__unnamed__entry __" + name.Length;

            if (r.Length > maxTaskName)
                r = r.Substring(0, maxTaskName);

            return r;
        }

        /// <summary>
        /// Connects to the local scheduler as the current user and deletes the task; a missing task
        /// is ignored, though a missing folder is created.
        /// </summary>
        protected static void DeleteTask(string name, string folderPath)
        {
            name = SanitizeTaskName(name);
            
            TaskSchedulerClass scheduler = new TaskSchedulerClass();
            ITaskService service = scheduler;
            service.Connect(null, null, null, null);

            var folder = EnterTaskSchedulerFolder(service, folderPath);
            try
            {
                folder.DeleteTask(name, 0);
            }
            catch (Exception)
            {

            }
            if (scheduler != null)
                Marshal.ReleaseComObject(scheduler);
        }

        /// <summary>
        /// Replaces any task of the same sanitized name with one that runs command at the current
        /// user's logon, enabled or disabled as asked. The unsanitized name is kept as the
        /// description.
        /// </summary>
        protected static void RegisterTask(string name, string folderPath, string command, bool enabled)
        {
            string description = name;
            name = SanitizeTaskName(name);

            TaskSchedulerClass scheduler = new TaskSchedulerClass();
            ITaskService service = scheduler;
            service.Connect(null, null, null, null);

            string userSid = GetCurrentUserSid();
            var folder = EnterTaskSchedulerFolder(service, folderPath);

            try
            {
                // Any existing task of that name is removed first; errors, including none
                // existing, are ignored.
                folder.DeleteTask(name, 0);
            }
            catch (Exception)
            {
            }

            var newTask = service.NewTask(0);
            newTask.Settings.IdleSettings.StopOnIdleEnd = false;
            // Highest run level runs the command with the user's full administrator token when
            // they have one, which is what the consent dialogs ask about.
            newTask.Principal.RunLevel = _TASK_RUNLEVEL.TASK_RUNLEVEL_HIGHEST;
            newTask.RegistrationInfo.Description = description;

            // Not important settings:
            newTask.Settings.StopIfGoingOnBatteries = false;
            newTask.Settings.DisallowStartIfOnBatteries = false;
            newTask.Settings.AllowHardTerminate = false;
            // "PT0S" is a zero ISO 8601 duration, meaning no time limit.
            newTask.Settings.ExecutionTimeLimit = "PT0S";
            newTask.Settings.Enabled = enabled;

            // Fires only at this user's logon, not at any user's.
            var logonTrigger = (ILogonTrigger)newTask.Triggers.Create(_TASK_TRIGGER_TYPE2.TASK_TRIGGER_LOGON);
            logonTrigger.UserId = userSid;

            var action = (IExecAction)newTask.Actions.Create(_TASK_ACTION_TYPE.TASK_ACTION_EXEC);
            // Makes sure a backslash separates the system directory from "rundll32.exe".
            string path = Environment.SystemDirectory;
            if (path.Length > 2 && path[path.Length-1] != '\\')
                path = path + "\\";
            action.Path = path + "rundll32.exe";
            // ShellExec_RunDLL opens the command through the shell, so it may be a document or
            // link as well as a program; command is appended as given.
            action.Arguments = "shell32.dll,ShellExec_RunDLL " + command;

            // Registered under the user's SID with the interactive token, so no password is passed
            // and the task runs in that user's session.
            folder.RegisterTaskDefinition(name, newTask, 0, userSid, null, _TASK_LOGON_TYPE.TASK_LOGON_INTERACTIVE_TOKEN, null);

            if (scheduler != null)
                Marshal.ReleaseComObject(scheduler);
        }
    }
}
