/*
 * Decides whether launching a program file should count as needing administrator rights, using
 * compatibility-layer flags from the registry, the manifest embedded in the executable or stored
 * beside it, and heuristics on its name and version resource. LoadDatabases fills static lists of
 * lower-cased paths from the AppCompatFlags\Layers key of both hives, so it must run before
 * DoesFileRequireAdmin for the compat checks to match anything. DoesFileRequireAdmin chains the
 * checks with short-circuit ||, so each check runs only when all earlier ones returned false. The
 * manifest checks report an asInvoker finding through the shared static manifestKillElevation
 * flag, which DoesFileRequireAdmin reads and clears.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;

namespace StartupUnblocker
{
    static class AppCompat
    {
        /// <summary>
        /// Passed to LoadLibraryEx so the executable is mapped only to read its resources; none of
        /// its code runs and its dependencies are not loaded.
        /// </summary>
        const uint LOAD_LIBRARY_AS_DATAFILE = 0x00000002;

        [DllImport("kernel32.dll")]
        static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);
        [DllImport("kernel32.dll")]
        static extern IntPtr FindResource(IntPtr hModule, int lpName, int lpType);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr LoadResource(IntPtr hModule, IntPtr hResInfo);
        [DllImport("Kernel32.dll", SetLastError = true)]
        static extern uint SizeofResource(IntPtr hModule, IntPtr hResource);
        [DllImport("Kernel32.dll")]
        static extern IntPtr LockResource(IntPtr hGlobal);
        [DllImport("Kernel32.dll")]
        static extern IntPtr FreeResource(IntPtr hGlobal);
        [DllImport("Kernel32.dll")]
        static extern IntPtr FreeLibrary(IntPtr hGlobal);

        // Match file against list of known app-compatibility entries
        public static Boolean DoesFileRequireAdmin(String file)
        {
            // highestAvailable manifests count only when this process is itself elevated; for a
            // standard user checkManifest stays false and the manifest checks ignore that keyword.
            Boolean checkManifest = true;
            if (!IsAdmin.Check())
            {
                checkManifest = false;
            }

            // msconfig.exe checks for "setup" when launching applications from it
            if (file.ToLower().EndsWith("msconfig.exe"))
            {
                // Matched on the end of the lower-cased path, so any path ending in msconfig.exe
                // returns false before the compat lists or manifests are consulted.
                return false;
            }

            // Order matters: a RUNASADMIN compat entry short-circuits the rest, so the manifest
            // checks are skipped and manifestKillElevation stays unset. An asInvoker manifest
            // makes its check return true only so control reaches the override below. Example: a
            // file whose embedded manifest holds asInvoker enters this branch and then returns
            // false at the flag test.
            if (DoesAppCompatRequireAdmin(file) || ContainsAdminManifest(file, checkManifest) || ContainsAdminManifestInSeperateFile(file, checkManifest) || ContainsAdminyFileName(file))
            {
                // asInvoker overrides any other checks
                if (manifestKillElevation)
                {
                    // Cleared before returning because the flag is static and would otherwise make
                    // the next file checked return false as well.
                    manifestKillElevation = false;
                    return false;
                }
                // Compat flag overrides anything else
                else if (DoesAppCompatPreventAdmin(file))
                {
                    // A RUNASINVOKER layer on this exact path vetoes every positive result from
                    // the checks above.
                    return false;
                }

                // If previous tests failed, or compat flag specified admin, then it needs admin
                return true;
            }

            return false;
        }

        // Locates text indictive of admin in any string
        static Boolean ContainsAdminyVersionBlock(String info)
        {
            // Version fields are null or empty when the resource lacks them; both count as no
            // match.
            if (String.IsNullOrEmpty(info))
            {
                return false;
            }

            // Substring search after lower-casing, so a ProductName of "Foo Updater" matches on
            // "update".
            info = info.ToLower();

            if (info.Contains("setup") || 
            	info.Contains("instal") || 
            	info.Contains("update"))
            {
                return true;
            }
            
            return false;
        }

        // Checks for admin-requiring filenames
        static Boolean ContainsAdminyFileName(String file)
        {
            // The version lookup below needs the full path, while file is reduced to its
            // lower-cased name.
            String origfile = file;

            // All these terms are generally indictaive of admin apps
            file = Path.GetFileName(file).ToLower();
            if (file.Contains("setup") ||
            	file.Contains("instal") ||
            	file.Contains("update") ||
            	file.Contains("uninstal"))
            {
                return true;
            }

            // The term "patch" has a lot of degenerate cases hidden within
            if (file.Contains("patch"))
            {
            	// These exact names contain "patch" yet are exempt. An exempt name falls through
            	// to the remaining checks instead of returning false: "dispatch.exe" breaks here,
            	// while "mypatch.exe" returns true.
            	switch (file)
            	{
            		case "adpatch.exe":
            		case "dispatch.exe":
            		case "dispatcher.exe":
            		case "widispatcher.exe":
            			break;
            		default:
            			return true;
            	}
            }

            // Few special misc cases
            if (
            	file == "unwise.exe" || 
            	file == "unwise32.exe" || 
            	file == "artpschd.exe")
            {
                return true;
            }

            // Check file properties - also used in Inno Setup detection test
            try
            {
                // Throws for missing or unreadable files; the empty catch below turns that into a
                // false result.
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(origfile);

                // Check file properties for aforementioned terms
                if (ContainsAdminyVersionBlock(info.ProductName) || 
                    ContainsAdminyVersionBlock(info.CompanyName) ||
                    ContainsAdminyVersionBlock(info.InternalName) || 
                    ContainsAdminyVersionBlock(info.FileDescription) || 
                    ContainsAdminyVersionBlock(info.OriginalFilename))
                {
                    return true;
                }

                // Check for applications using AutoPlay developed "WinSFX32 for Win32" installer
                String tmp = info.ProductName;
                // Each field is lower-cased (and trimmed for the exact matches below) only when
                // present, since any of them can be null.
                if (tmp != null) tmp = tmp.ToLower();
                if (!String.IsNullOrEmpty(tmp) && tmp.Contains("winsfx32") && tmp.Contains("for win32"))
                {
                    return true;
                }

                // Check for applications using TSULauncher module
                tmp = info.InternalName;
                if (tmp != null) tmp = tmp.Trim().ToLower();
                if (!String.IsNullOrEmpty(tmp) && tmp == "tsuloader")
                {
                    return true;
                }

                // Check for rtpatch installers
                tmp = info.FileDescription;
                if (tmp != null) tmp = tmp.Trim().ToLower();
                if (!String.IsNullOrEmpty(tmp) && tmp == "rtpatch executable")
                {
                    return true;
                }

                // As well as InstallShield installers
                if (!String.IsNullOrEmpty(tmp) && tmp == "installshield self-extracting stub program")
                {
                    return true;
                }

                // Some InstallShield installers also have more than just stub32i.exe, which might be sufficient to detect some
                tmp = info.OriginalFilename;
                if (tmp != null) tmp = tmp.Trim().ToLower();
                // IndexOf returning 0 means OriginalFilename must start with stub32i.exe; trailing
                // text is allowed.
                if (!String.IsNullOrEmpty(tmp) && tmp.IndexOf("stub32i.exe") == 0)
                {
                    return true;
                }
            }
            catch (Exception) {}

            return false;
        }

        static Boolean ContainsAdminManifestInSeperateFile(String file, Boolean checkForHighestAvailable)
        {
            // Looks for a side-by-side manifest named after the full file name, e.g.
            // C:\Tools\app.exe.manifest for C:\Tools\app.exe.
            if (File.Exists(file + ".manifest"))
            {
                String r = File.ReadAllText(file + ".manifest");
                // Plain text search in this order, so a manifest mentioning asInvoker anywhere
                // wins over requireAdministrator and returns true only to signal the caller
                // through manifestKillElevation.
                if (r.Contains("asInvoker"))
                {
                    manifestKillElevation = true;
                    return true;
                }
                else if (checkForHighestAvailable && r.Contains("highestAvailable"))
                {
                    // Launching a highestAvailable app from an admin app will launch with admin rights; from a normal app it will not
                    return true;
                }
                else if (r.Contains("requireAdministrator"))
                {
                    return true;
                }
            }
            return false;
        }

        static Boolean ContainsAdminManifest(String file, Boolean checkForHighestAvailable)
        {
            // A zero handle means the file could not be mapped, which is treated as having no
            // manifest.
            IntPtr module = LoadLibraryEx(file, IntPtr.Zero, LOAD_LIBRARY_AS_DATAFILE);
            
            if (module == IntPtr.Zero)
            {
                return false;
            }

            // Resource ID 1 of type 24 (RT_MANIFEST) is the application manifest Windows reads
            // when starting an executable; manifests under other IDs are not examined.
            IntPtr resource = FindResource(module, 1, 24);
            if (resource == IntPtr.Zero)
            {
                FreeLibrary(module);
                return false;
            }

            IntPtr globalMemory = LoadResource(module, resource);
            // Each early exit releases what was acquired so far, so the module handle is freed on
            // every path once it was obtained.
            if (globalMemory == IntPtr.Zero)
            {
                FreeResource(resource);
                FreeLibrary(module);
                return false;
            }

            // The pointer refers into the mapped image and is only valid until FreeLibrary, so the
            // bytes are copied out before the handles are released.
            IntPtr lp = LockResource(globalMemory);
            uint size = SizeofResource(module, resource);

            byte[] data = new byte[size];
            Marshal.Copy(lp, data, 0, (int)size);
            // The searched keywords are plain ASCII, so a UTF-8 manifest still matches; non-ASCII
            // bytes decode to '?'.
            String r = System.Text.Encoding.ASCII.GetString(data);
            FreeResource(resource);
            FreeLibrary(module);

            if (r.Contains("asInvoker"))
            {
                manifestKillElevation = true;
                return true;
            }
            else if (checkForHighestAvailable && r.Contains("highestAvailable"))
            {
                // Launching a highestAvailable app from an admin app will launch with admin rights; from a normal app it will not
                return true;
            }
            else if (r.Contains("requireAdministrator"))
            {
                return true;
            }

            return false;
        }

        // Matches the file path to the list
        static Boolean DoesAppCompatPreventAdmin(String file)
        {
            // Exact comparison of the whole trimmed, lower-cased path against entries stored the
            // same way by LoadDatabases; another spelling of the same path, such as a short 8.3
            // name, does not match.
            file = file.Trim().ToLower();
            foreach (String fle in appCompatUserNoadmin)
            {
                if (fle == file)
                {
                    return true;
                }
            }
            foreach (String fle in appCompatSystemNoadmin)
            {
                if (fle == file)
                {
                    return true;
                }
            }
            return false;
        }

        // Matches the file path to the list
        static Boolean DoesAppCompatRequireAdmin(String file)
        {
            file = file.Trim().ToLower();
            foreach (String fle in appCompatUser)
            {
                if (fle == file)
                {
                    return true;
                }
            }
            foreach (String fle in appCompatSystem)
            {
                if (fle == file)
                {
                    return true;
                }
            }
            return false;
        }

        // List of known applications that need admin
        private static List<String> appCompatSystem = new List<String>();
        /// <summary>
        /// LoadDatabases adds RUNASADMIN names to appCompatUser and RUNASINVOKER names to
        /// appCompatSystemNoadmin, whichever hive they come from.
        /// </summary>
        private static List<String> appCompatUser = new List<String>();
        private static List<String> appCompatSystemNoadmin = new List<String>();
        private static List<String> appCompatUserNoadmin = new List<String>();
        
        // Certain flags in a file's manifest kill any app-compat requiring admin
        private static Boolean manifestKillElevation = false;

        // Loads compat flags from registry
        public static void LoadDatabases()
        {
            // Load from current user hive
            Microsoft.Win32.RegistryKey flags = null;

            try
            {
                // OpenSubKey returns null when the key is absent and throws on security errors;
                // either way flags ends up null and this hive is skipped.
                flags = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers");
            }
            catch (Exception)
            {
                flags = null;
            }

            if (flags != null)
            {
                foreach (String name in flags.GetValueNames())
                {
                    String val = flags.GetValue(name) as String;
                    // Value names are program paths and the data is the layer string; non-string
                    // data becomes null through the as cast and is skipped.
                    if (!String.IsNullOrEmpty(val) && !String.IsNullOrEmpty(name))
                    {
                        // Only data that is exactly RUNASADMIN or RUNASINVOKER after trimming
                        // counts; data holding any other text besides the single layer name
                        // matches neither.
                        if (val.Trim().ToUpper() == "RUNASADMIN")
                        {
                            appCompatUser.Add(name.Trim().ToLower());
                        }
                        else if (val.Trim().ToUpper() == "RUNASINVOKER")
                        {
                            appCompatSystemNoadmin.Add(name.Trim().ToLower());
                        }
                    }
                }
            }

            if (flags != null) flags.Close();


            // Load from local machine hive
            try
            {
                // Parsed exactly like the user hive and added to the same lists, so machine
                // entries cannot be told apart from user entries afterwards.
                flags = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers");
            }
            catch (Exception)
            {
                flags = null;
            }

            if (flags != null)
            {
                foreach (String name in flags.GetValueNames())
                {
                    String val = flags.GetValue(name) as String;

                    if (!String.IsNullOrEmpty(val) && !String.IsNullOrEmpty(name))
                    {
                        if (val.Trim().ToUpper() == "RUNASADMIN")
                        {
                            appCompatUser.Add(name.Trim().ToLower());
                        }
                        else if (val.Trim().ToUpper() == "RUNASINVOKER")
                        {
                            appCompatSystemNoadmin.Add(name.Trim().ToLower());
                        }
                    }
                }
            }

            if (flags != null) flags.Close();
        }
    }
}
