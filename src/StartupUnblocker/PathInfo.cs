using Microsoft.Win32;
using System;
using System.IO;
using ShellLink;

namespace StartupUnblocker
{
    /// <summary>
    /// Contains common functions used by classes that rely on paths
    /// </summary>
    static class PathInfo
    {
        private static char[] invalidChars = new char[] { '/', ':', '*', '?', '"', '<', '>', '|' };

        // Minor sub-task of RemoveArgumentsFromPath
        private static String RemoveArgumentsFromQuotedPath(String file, out String arguments, String workingDir)
        {
            // Drops the opening quote; the next quote found in the rest closes the path.
            String part = file.Substring(1, file.Length - 1);
            int x = part.IndexOf('"');

            // Locate the second closing quote to determine where the arguments are
            if (x < 0)
            {
                // No closing quote: returns null, so the caller gets no path.
                arguments = "";
                return null;
            }
            else
            {
                if (x < part.Length)
                {
                    arguments = part.Substring(x + 1).Trim();
                }
                else
                {
                    arguments = "";
                }
            }

            part = part.Substring(0, x).Trim();

            // If there is a backslash, this is not supposed to be a relative path
            // And, then the quotes make this a guaranteed absolute path
            // Relative paths are inherently undefined in Windows apps (GetFileInfo is not guaranteed, and neither is applications launching from the system root)
            if (!part.Contains("\\"))
            {
                // Search for the file
                String result = SearchForFile(part, workingDir);
                if (result != null) return result;
            }

            return part;
        }

        // Performs the logic behind locating a file based on application search paths
        private static String SearchForFile(String file, String workingDir)
        {
            file = file.Trim();
            // Extensions .com then .exe are tried only when the name has no dot.
            Boolean addExtension = (file.Contains(".") == false);

            // Check local directory
            if (workingDir != null && workingDir.Length > 0)
            {
                if (workingDir[workingDir.Length - 1] != '\\')
                {
                    workingDir += "\\";
                }

                String candidate = workingDir + file;
                if (File.Exists(candidate)) return candidate;

                if (addExtension)
                {
                    candidate = workingDir + file + ".com";
                    if (File.Exists(candidate)) return candidate;

                    candidate = workingDir + file + ".exe";
                    if (File.Exists(candidate)) return candidate;
                }
            }

            // Check HKLM registry app paths
            String path = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + file, null, null) as String;
            if (addExtension && path == null)
            {
                path = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + file + ".exe", null, null) as String;
            }

            if (path != null)
            {
                path = path.Trim();
                // Strips surrounding quotes, e.g. "\"C:\\a.exe\"" becomes "C:\\a.exe".
                if (path.Length > 2 && path[0] == '"') path = path.Substring(1, path.Length - 2);
                return path;
            }

            // Check system PATH
            String systemVar = System.Environment.GetEnvironmentVariable("PATH");
            // Empty entries are kept; they become "" and test the name against the current
            // directory.
            String[] paths = systemVar.Split(';');
            foreach (String entry in paths)
            {
                String folder = entry.Trim();
                if (folder.Length > 0 && folder[folder.Length - 1] != '\\')
                {
                    folder += "\\";
                }

                if (File.Exists(folder + file))
                {
                    return folder + file;
                }
                else if (addExtension)
                {
                    if (File.Exists(folder + file + ".com"))
                    {
                        return folder + file + ".com";
                    }
                    else
                    {
                        if (File.Exists(folder + file + ".exe"))
                        {
                            return folder + file + ".exe";
                        }
                    }
                }
            }

            return null;
        }

        // Reads a string for a file, possibly part of a command line, and attempts to locate it on the file system
        // Does not support just passing in a filename assuming it is a file in PATH or HKLM App Paths
        public static string RemoveArgumentsFromPath(string cmdLine, out string arguments)
        {
            return RemoveArgumentsFromPath(cmdLine, out arguments, null);
        }

        private static Boolean IsInvalidChar(char c)
        {
            foreach (char c2 in invalidChars)
            {
                if (c2 == c)
                {
                    return true;
                }
            }
            return false;
        }

        // Reads a string for a file, possibly part of a command line, and attempts to locate it on the file system
        // workingDir specifies the application local dir
        public static String RemoveArgumentsFromPath(String cmdLine, out String arguments, String workingDir)
        {
            if (String.IsNullOrEmpty(cmdLine))
            {
                arguments = "";
                return null;
            }

            // Look for quotes as an indication of an absolute path - this is an extremely naive XP+ algorithm
            if (cmdLine[0] == '"')
            {
                return RemoveArgumentsFromQuotedPath(cmdLine, out arguments, workingDir);
            }

            // This algorithm is divided into two parts
            // In the first, it throws away all text not separated by a space
            // It then checks if the file exists and, if so, returns

            // For instance, with the EvilWallpaper.exe example...

            // EvilWallpaper.exe How are all these files doing?
            // ------------------
            // EvilWallpaper.exe
            // ----------------------------
            // EvilWallpaper.exe How
            // ---------------------------------
            // EvilWallpaper.exe How are
            // ------------------------------------
            // and so on, until the filepath is found, with the arguments cut out

            int x = 0;
            int lastBackslash = -1;
            Boolean uncPath = false;

            for (; x < cmdLine.Length; x++)
            {
                if (cmdLine[x] == ' ')
                {
                    // Local files are not separated by spaces
                    if (lastBackslash == -1)
                    {
                        String result = SearchForFile(cmdLine.Substring(0, x + 1), workingDir);
                        if (x + 1 < cmdLine.Length)
                        {
                            arguments = cmdLine.Substring(x + 1).Trim();
                        }
                        else
                        {
                            arguments = "";
                        }

                        if (result == null)
                        {
                            return cmdLine.Substring(0, x + 1).Trim();
                        }
                        else
                        {
                            return result;
                        }
                    }

                    // uncPath is set for paths like "\\x" that start with a backslash, and
                    // then the candidate is only tried once a later backslash has been seen.
                    if (!uncPath || lastBackslash > 1)
                    {
                        String file = cmdLine.Substring(0, x);

                        // Search the local directory first
                        String candidate = file;

                        Boolean found = false;

                        // Extensions are tried only when the last component has no dot, e.g.
                        // "C:\\a b\\tool" tries tool.com then tool.exe.
                        if ((found = File.Exists(file)) == false && file.LastIndexOf('.') < lastBackslash)
                        {

                            // Try .com
                            candidate = file + ".com";
                            if ((found = File.Exists(candidate)) == false)
                            {

                                // Try .exe
                                candidate = file + ".exe";
                                found = File.Exists(candidate);
                            }
                        }

                        if (found)
                        {
                            if (x + 1 < cmdLine.Length)
                            {
                                arguments = cmdLine.Substring(x + 1).Trim();
                            }
                            else
                            {
                                arguments = "";
                            }

                            return candidate.Trim();
                        }
                    }
                }
                else if (cmdLine[x] == '\\')
                {
                    // Marks a path beginning with a backslash at index 0 followed by one at index
                    // 1, such as a UNC path.
                    if (x == 1 && lastBackslash == 0) uncPath = true;
                    lastBackslash = x;
                }
            }

            // First portion of the algorithm failed; continuing with the second

            // Look for a file locally.

            arguments = "";
            // Without any backslash the whole line is searched as a name; otherwise it is returned
            // as is with no arguments.
            if (lastBackslash == -1)
            {
                String result = SearchForFile(cmdLine, workingDir);
                if (result != null) return result;
            }
            return cmdLine.Trim();
        }
    }
}
