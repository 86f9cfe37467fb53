using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using ShellLink;
using StartupUnblocker.Properties;

namespace StartupUnblocker
{
    /// <summary>
    /// What is known about the file a startup entry starts
    /// </summary>
    public class FileNfo
    {
        // The entry as given: a command line or a startup folder file's full path
        public String originalInput;
        public String filename;
        public String path;
        public Icon icon;
        public Boolean admin;
        public String error;

        // Shortcuts: the target, read as its own entry
        public Boolean isLink;
        public FileNfo link;

        // Programs: their version resource
        public Boolean isExecutable;
        public FileVersionInfo versionInfo;

        // The program that runs: the file itself, a shortcut's target's, or a document's opener
        public String opensWithFullPath;

        // Command line arguments after the file
        internal String arguments;

        // Hover text: one line per known detail, then the problem if there is one
        public String ToolTip
        {
            get
            {
                String r = Resources.file + " " + filename;
                if (!String.IsNullOrEmpty(path))
                {
                    r += "\n" + Resources.location + " " + path;
                }

                if (link != null)
                {
                    r += "\n" + Resources.target + " " + link.path + "\\" + link.filename;
                }

                String args = (link != null) ? link.arguments : arguments;
                if (!String.IsNullOrEmpty(args))
                {
                    r += "\n" + Resources.commandLine + " " + args;
                }

                // The opener only differs from what is shown above for documents
                Boolean program = isExecutable || (link != null && link.isExecutable);
                if (!program && opensWithFullPath != null)
                {
                    r += "\n" + Resources.opensWith + " " + opensWithFullPath;
                }

                FileVersionInfo info = versionInfo;
                if (info == null && link != null)
                {
                    info = link.versionInfo;
                }
                if (info != null)
                {
                    if (!String.IsNullOrEmpty(info.CompanyName))
                    {
                        r += "\n" + Resources.publisher + " " + info.CompanyName;
                    }
                    if (!String.IsNullOrEmpty(info.FileVersion))
                    {
                        r += "\n" + Resources.version + " " + info.FileVersion;
                    }
                    if (!String.IsNullOrEmpty(info.FileDescription))
                    {
                        r += "\n" + Resources.description + " " + info.FileDescription;
                    }
                }

                if (error != null)
                {
                    r += "\n" + error;
                }
                else if (link != null && link.error != null)
                {
                    r += "\n" + link.error;
                }
                else if (admin)
                {
                    if (isExecutable)
                    {
                        r += "\n" + Resources.programNeedsPermission;
                    }
                    else if (isLink)
                    {
                        r += "\n" + Resources.shortcutNeedsPermission;
                    }
                    else
                    {
                        r += "\n" + Resources.targetNeedsPermission;
                    }
                }

                return r;
            }
        }
    }

    /// <summary>
    /// Works out what a startup entry's file is and what it takes to run it
    /// </summary>
    static class FileType
    {
        // Either separator ends the folder part of a path
        private static char[] separators = new char[] { '\\', '/' };

        // Reads a startup entry (a command line or a file path); null when no file can be taken from it
        public static FileNfo GetFileInfo(String input)
        {
            return GetFileInfo(input, null);
        }

        // workingDir is the folder a shortcut starts its target in
        private static FileNfo GetFileInfo(String input, String workingDir)
        {
            FileNfo nfo = new FileNfo();
            nfo.originalInput = input;

            // An existing file is taken as it is; anything else is a command line
            String file = input;
            nfo.arguments = "";
            if (!File.Exists(input))
            {
                file = PathInfo.RemoveArgumentsFromPath(input, out nfo.arguments, workingDir);
                if (file == null)
                {
                    return null;
                }
            }

            int x = file.LastIndexOfAny(separators);
            nfo.filename = file.Substring(x + 1);
            nfo.path = (x < 0) ? "" : file.Substring(0, x);

            if (!File.Exists(file))
            {
                nfo.error = Resources.fileNotFound;
                return nfo;
            }

            nfo.icon = Icon.ExtractAssociatedIcon(file);

            String ext = Path.GetExtension(file).ToLower();
            switch (ext)
            {
                case ".exe":
                case ".com":
                case ".bat":
                case ".cmd":
                    nfo.isExecutable = true;
                    nfo.versionInfo = FileVersionInfo.GetVersionInfo(file);
                    nfo.admin = AppCompat.DoesFileRequireAdmin(file);
                    nfo.opensWithFullPath = file;
                    break;

                case ".lnk":
                    nfo.isLink = true;
                    ReadShortcut(nfo, file);
                    break;

                default:
                    FindOpener(nfo, ext);
                    break;
            }

            return nfo;
        }

        // Follows a shortcut to its target, one level only
        private static void ReadShortcut(FileNfo nfo, String file)
        {
            ShellLinkFile shortcut;
            try
            {
                shortcut = new ShellLinkFile(file);
            }
            catch (Exception)
            {
                nfo.error = Resources.invalidShortcut;
                return;
            }

            if (shortcut.Target.ToLower().EndsWith(".lnk"))
            {
                nfo.error = Resources.shortcutRefersToShortcut;
                return;
            }

            // Quoted, so a target holding spaces stays one path and a bare name is searched for from the working directory
            nfo.link = GetFileInfo("\"" + shortcut.Target + "\" " + shortcut.Arguments, shortcut.WorkingDirectory);
            nfo.admin = nfo.link.admin;
            nfo.opensWithFullPath = nfo.link.opensWithFullPath;
        }

        // Finds the program a document opens with from its extension's association in HKEY_CLASSES_ROOT
        private static void FindOpener(FileNfo nfo, String ext)
        {
            String command = null;
            String progId = Registry.GetValue(@"HKEY_CLASSES_ROOT\" + ext, null, null) as String;
            if (!String.IsNullOrEmpty(progId))
            {
                command = Registry.GetValue(@"HKEY_CLASSES_ROOT\" + progId + @"\shell\open\command", null, null) as String;
            }

            if (String.IsNullOrEmpty(command))
            {
                nfo.error = Resources.openerNotRegistered;
                return;
            }

            String openerArguments;
            nfo.opensWithFullPath = PathInfo.RemoveArgumentsFromPath(command, out openerArguments);
            if (nfo.opensWithFullPath == null || !File.Exists(nfo.opensWithFullPath))
            {
                nfo.error = Resources.openerNotFound;
                return;
            }

            nfo.admin = AppCompat.DoesFileRequireAdmin(nfo.opensWithFullPath);
        }
    }
}
