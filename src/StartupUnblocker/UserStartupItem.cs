/*
 * Represents a file in a startup folder and switches it between normal or blocked (file visible),
 * don't start (file hidden) and run as admin (a scheduled task, with the file also hidden). The
 * file is hidden on entering either hidden state from normal or blocked and left hidden when
 * moving between them. GetActions builds the same choice list as the registry-backed item, based
 * on whether the item is machine-wide and whether the process is admin. DoAction applies a choice
 * by creating the new form first and deleting the task again when the file attribute change fails.
 */
using System.IO;
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace StartupUnblocker
{
    /// <summary>
    /// This class deals with entries in the current user startup folder
    /// 
    /// Normal: Part of StartupApproved collections
    /// Running as Admin: Task scheduled
    /// Don't Start: The file hidden
    /// </summary>
    class UserStartupItem : StartupItem
    {
        private FileNfo file;
        private String curState;
        /// <summary>
        /// Machine-wide items are never offered run as admin, and DoAction never deletes a task for
        /// them.
        /// </summary>
        private Boolean machine;

        public UserStartupItem(FileNfo nfo, String state, Boolean isMachine)
        {
            file = nfo;
            curState = state;
            machine = isMachine;
        }

        // override StartupItem.GetActions
        public override string[] GetActions()
        {
            String[] r;

            // If a machine startup item, remove Stop/Normal as an option if not admin
            Boolean other = true;
            if (machine)
            {
                if (IsAdmin.Check())
                {
                    r = new string[2];
                    r[1] = Properties.Resources.dontStart;
                }
                else
                {
                    r = new string[1];
                    r[0] = curState;
                    // Keeps the current state as the only choice.
                    other = false;
                }
            }
            else
            {
                if (IsAdmin.Check())
                {
                    r = new string[3];

                    // Offer Run-As-Admin option
                    r[1] = Properties.Resources.runAsAdmin;
                    r[2] = Properties.Resources.dontStart;
                }
                else
                {
                    r = new string[2];
                    r[1] = Properties.Resources.dontStart;
                }
            }

            // First item is depedent upon Lookup Table
            if (other)
            {
                if (file.admin)
                {
                    r[0] = Properties.Resources.blocked;
                }
                else
                {
                    r[0] = Properties.Resources.normal;
                }
            }

            return r;
        }

        // override StartupItem.GetState
        public override String GetState()
        {
            return curState;
        }

        // override StartupItem.DoAction
        public override void DoAction(String val)
        {
            // No change
            if (val == curState)
            {
                return;
            }

            // User wants us to register a task
            if (val == Properties.Resources.runAsAdmin)
            {
                // Ask for confirmation
                if (!AskForConsentIfNecessary(file))
                {
                    return;
                }

                try
                {
                    // The task is named after the file and kept in a per-user folder built from
                    // the current user's SID; the same path is rebuilt wherever the task is
                    // deleted.
                    RegisterTask(file.filename, "\\Startup\\" + GetCurrentUserSid() + "\\StartupFolder", file.originalInput, true);
                }
                catch (Exception er)
                {
                    ShowError(Properties.Resources.unableToModifyStartupType, Properties.Resources.errorCreateScheduledTask + "\n\n" + er.Message);
                    return;
                }

                // Coming from don't start, the file is already hidden, so only the task is added.
                if (curState == Properties.Resources.normal || curState == Properties.Resources.blocked)
                {
                    // Hide the file
                    try
                    {
                        FileInfo info = new FileInfo(file.originalInput);
                        // OR-ing Hidden keeps the other attributes; Archive becomes
                        // Archive|Hidden.
                        info.Attributes = info.Attributes | FileAttributes.Hidden;
                    }
                    catch (Exception er)
                    {
                        // Rolls back the new task so the item does not end up both in the visible
                        // folder entry and as a task.
                        DeleteTask(file.filename, "\\Startup\\" + GetCurrentUserSid() + "\\StartupFolder");
                        ShowError(Properties.Resources.unableToModifyStartupType, Properties.Resources.errorEditFileAttributes + "\n\n" + er.Message);
                        return;
                    }
                }

                curState = val;
                return;
            }

            // User only ever wants normal/blocked
            if (val == Properties.Resources.blocked || val == Properties.Resources.normal)
            {
                // Unhide the file
                try
                {
                    FileInfo info = new FileInfo(file.originalInput);
                    // AND with the complement clears only Hidden: Archive|Hidden becomes Archive.
                    info.Attributes = info.Attributes & ~FileAttributes.Hidden;
                }
                catch (Exception er)
                {
                    ShowError(Properties.Resources.unableToModifyStartupType, Properties.Resources.errorEditFileAttributes + "\n\n" + er.Message);
                    return;
                }

                // Remove task if exists
                if (curState == Properties.Resources.runAsAdmin && !machine)
                {
                    // Only a per-user item leaving run as admin has a task to delete; coming from
                    // don't start, unhiding was the whole change.
                    DeleteTask(file.filename, "\\Startup\\" + GetCurrentUserSid() + "\\StartupFolder");
                }

                curState = val;
                return;
            }

            // User only ever wants disable
            if (val == Properties.Resources.dontStart)
            {
                // From normal or blocked the file gets hidden; from run as admin it is already
                // hidden, so only the task is removed.
                if (curState == Properties.Resources.normal || curState == Properties.Resources.blocked)
                {
                    // Hide the File
                    try
                    {
                        FileInfo info = new FileInfo(file.originalInput);
                        info.Attributes = info.Attributes | FileAttributes.Hidden;
                    }
                    catch (Exception er)
                    {
                        DeleteTask(file.filename, "\\Startup\\" + GetCurrentUserSid() + "\\StartupFolder");
                        ShowError(Properties.Resources.unableToModifyStartupType, Properties.Resources.errorEditFileAttributes + "\n\n" + er.Message);
                        return;
                    }
                }

                // Remove task if exists
                else if (!machine)
                {
                    DeleteTask(file.filename, "\\Startup\\" + GetCurrentUserSid() + "\\StartupFolder");
                }

                curState = val;
                return;
            }
        }
    }
}
