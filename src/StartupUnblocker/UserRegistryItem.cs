/*
 * Represents one registry-backed startup entry and moves it between normal or blocked, don't
 * start, and run as admin. Normal/blocked and don't start keep the value in two places chosen by
 * the last argument of RegisterRegistry and DeleteRegistry; run as admin replaces the value with a
 * scheduled task. States are the localized resource strings themselves, so curState is compared
 * against them. DoAction creates the new form first, then removes the old one, and undoes the
 * first step when removal fails.
 */
using System;
using System.Windows.Forms;

namespace StartupUnblocker
{
    /// <summary>
    /// This class deals with entries in the registry
    /// 
    /// Normal: Part of StartupApproved collections
    /// Running as Admin: Task scheduled
    /// Don't Start: Registry run entry
    /// </summary>
    class UserRegistryItem : StartupItem
    {
        private FileNfo file;
        private String curState;
        /// <summary>
        /// Name of the registry value, also reused as the scheduled task name.
        /// </summary>
        private String regName;
        /// <summary>
        /// Callers pass its negation to the registry helpers, so true there means a per-user entry.
        /// </summary>
        private Boolean machine;

        public UserRegistryItem(String name, FileNfo nfo, String state, Boolean isMachine)
        {
            regName = name;
            file = nfo;
            curState = state;
            machine = isMachine;
        }

        // override StartupItem.GetActions
        public override string[] GetActions()
        {
            // Slot 0 is filled below from file.admin; the other slots are fixed. Example: an admin
            // viewing a per-user item gets {blocked or normal, run as admin, don't start}, while a
            // non-admin viewing a machine item gets only its current state and cannot change it.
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
                    // Leaving other false keeps the current state in slot 0 instead of overwriting
                    // it.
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
                // Blocked and normal share slot 0, so the two are never offered together.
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
                // Because of this early return, val never equals curState in the branches below.
                return;
            }

            // Tasks for registry entries go under a per-user folder built from the current user's
            // SID, named after the registry value.
            String taskFolder = "\\Startup\\" + GetCurrentUserSid() + "\\Registry";

            // User wants us to register a task
            if (val == Properties.Resources.runAsAdmin)
            {
                // Ask for confirmation
                if (!AskForConsentIfNecessary(file))
                {
                    // Declining consent leaves both the registry value and any task untouched.
                    return;
                }

                try
                {
                    // The task is created before the value is removed, so a failure here leaves
                    // the original entry working.
                    RegisterTask(regName, taskFolder, file.originalInput, true);
                }
                catch (Exception er)
                {
                    ShowError(Properties.Resources.unableToModifyStartupType, Properties.Resources.errorCreateScheduledTask + "\n\n" + er.Message);
                    return;
                }

                // Remove from registry
                try
                {
                    // Removes the value from the location matching the state being left: false for
                    // normal or blocked, true for don't start.
                    if (curState == Properties.Resources.normal || curState == Properties.Resources.blocked)
                    {
                        DeleteRegistry(!machine, regName, false);
                    }
                    else
                    {
                        DeleteRegistry(!machine, regName, true);
                    }
                }
                catch (Exception er)
                {
                    // Rolls back the new task so the entry is not left both as a task and as a
                    // registry value.
                    DeleteTask(regName, taskFolder);
                    ShowError(Properties.Resources.unableToModifyStartupType, Properties.Resources.errorDeleteRegistryValue + "\n\n" + er.Message);
                    return;
                }

                curState = val;
                return;
            }

            // User only ever wants normal/blocked
            if (val == Properties.Resources.blocked || val == Properties.Resources.normal)
            {
                // Ensure it's in the registry
                try
                {
                    // Called even when only switching between normal and blocked.
                    RegisterRegistry(!machine, regName, file.originalInput, false);
                }
                catch (Exception er)
                {
                    ShowError(Properties.Resources.unableToModifyStartupType, Properties.Resources.errorCreateReigstryValue + "\n\n" + er.Message);
                    return;
                }

                // Remove from StartupApproved key
                if (curState == Properties.Resources.dontStart)
                {
                    try
                    {
                        DeleteRegistry(!machine, regName, true);
                    }
                    catch (Exception er)
                    {
                        // Removes the value just written so the entry stays only in its
                        // don't-start form.
                        DeleteRegistry(!machine, regName, false);
                        ShowError(Properties.Resources.unableToModifyStartupType, Properties.Resources.errorDeleteRegistryValue + "\n\n" + er.Message);
                        return;
                    }
                }

                // Remove task
                else if (!machine)
                {
                    // This branch also runs when coming from normal or blocked; a task is deleted
                    // only for per-user entries and only when the process is admin.
                    if (IsAdmin.Check())
                    {
                        DeleteTask(regName, taskFolder);
                    }
                }

                curState = val;
                return;
            }
			
            // User only ever wants disable
            if (val == Properties.Resources.dontStart)
            {
                try
                {
                    // Mirror of the normal/blocked branch with the flag reversed: write the
                    // don't-start value first, then remove the normal one, deleting the new value
                    // again if that fails.
                    RegisterRegistry(!machine, regName, file.originalInput, true);
                }
                catch (Exception er)
                {
                    ShowError(Properties.Resources.unableToModifyStartupType, Properties.Resources.errorCreateReigstryValue + "\n\n" + er.Message);
                    return;
                }

                // Disable via StartupApproved key
                if (curState == Properties.Resources.blocked || curState == Properties.Resources.normal)
                {
                    try
                    {
                        DeleteRegistry(!machine, regName, false);
                    }
                    catch (Exception er)
                    {
                        DeleteRegistry(!machine, regName, true);
                        ShowError(Properties.Resources.unableToModifyStartupType, Properties.Resources.errorDeleteRegistryValue + "\n\n" + er.Message);
                        return;
                    }
                }

                // Remove task
                else if (!machine)
                {
                    if (IsAdmin.Check())
                    {
                        DeleteTask(regName, taskFolder);
                    }
                }

                curState = val;
                return;
            }
        }
    }
}
