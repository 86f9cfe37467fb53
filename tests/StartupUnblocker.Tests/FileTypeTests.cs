using System;
using System.IO;
using Microsoft.Win32;
using StartupUnblocker.Properties;
using Xunit;

namespace StartupUnblocker.Tests
{
    public class FileTypeTests : TestSupport
    {
        /// <summary>
        /// Each test starts without the .doc1 association left by an earlier run. The false
        /// argument makes a missing key no error.
        /// </summary>
        public FileTypeTests()
        {
            Registry.ClassesRoot.DeleteSubKeyTree(".doc1", false);
            Registry.ClassesRoot.DeleteSubKeyTree("Test.Doc1", false);
        }

        [Fact]
        public void AMissingProgramSaysSo()
        {
            // The file name is taken without its arguments even when the program does not exist.
            FileNfo nfo = FileType.GetFileInfo(Programs + "/gone.exe --quiet");

            Assert.Equal("gone.exe", nfo.filename);
            Assert.Equal(Resources.fileNotFound, nfo.error);
            Assert.False(nfo.admin);
            Assert.EndsWith(Resources.fileNotFound, nfo.ToolTip);
        }

        [Fact]
        public void AProgramNamedLikeAnInstallerNeedsAdmin()
        {
            FileNfo nfo = FileType.GetFileInfo(MakeFile(Programs, "setup.exe"));

            Assert.True(nfo.isExecutable);
            Assert.True(nfo.admin);
            Assert.EndsWith(Resources.programNeedsPermission, nfo.ToolTip);
        }

        [Fact]
        public void AShortcutResolvesToItsTargetAndArguments()
        {
            string target = MakeFile(Programs, "target.exe");
            string shortcut = Path.Combine(Programs, "tool.lnk");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "tool.lnk"), shortcut);

            FileNfo nfo = FileType.GetFileInfo(shortcut);

            Assert.True(nfo.isLink);
            Assert.Equal("target.exe", nfo.link.filename);
            Assert.Equal(target, nfo.opensWithFullPath);
            Assert.Contains(Resources.commandLine + " --minimized", nfo.ToolTip);
        }

        [Fact]
        public void ADocumentOpensWithItsRegisteredProgram()
        {
            string viewer = MakeFile(Programs, "viewer.exe");
            SetValue(Registry.ClassesRoot, ".doc1", "", "Test.Doc1");
            // The opener is the quoted program before "%1", which stands for the document.
            SetValue(Registry.ClassesRoot, @"Test.Doc1\shell\open\command", "", "\"" + viewer + "\" \"%1\"");

            FileNfo nfo = FileType.GetFileInfo(MakeFile(Programs, "notes.doc1"));
            Assert.Null(nfo.error);
            Assert.Equal(viewer, nfo.opensWithFullPath);

            // Nothing registers .doc2, so no opener is found for it.
            nfo = FileType.GetFileInfo(MakeFile(Programs, "notes.doc2"));
            Assert.Equal(Resources.openerNotRegistered, nfo.error);
        }
    }
}
