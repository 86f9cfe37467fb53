using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace StartupUnblocker.Tests
{
    public class RulesTests : TestSupport
    {
        [Fact]
        public void RemoveArgumentsFromPathSplitsTheProgramFromItsArguments()
        {
            string arguments;
            Assert.Equal(@"C:\Program Files\Tool\tool.exe", PathInfo.RemoveArgumentsFromPath("\"C:\\Program Files\\Tool\\tool.exe\" /run now", out arguments));
            Assert.Equal("/run now", arguments);

            // Unquoted, the path is found by trying each space in turn until a file exists.
            Directory.CreateDirectory(Path.Combine(Programs, "My Tool"));
            // The path is given and expected with backslashes only.
            string program = MakeFile(Path.Combine(Programs, "My Tool"), "tool.exe").Replace('/', '\\');
            Assert.Equal(program, PathInfo.RemoveArgumentsFromPath(program + " --run now", out arguments));
            Assert.Equal("--run now", arguments);

            // A quote that is never closed gives null.
            Assert.Null(PathInfo.RemoveArgumentsFromPath("\"C:\\tool.exe /run", out arguments));
        }

        [Theory]
        [InlineData("setup.exe", true)]
        [InlineData("Uninstall.exe", true)]
        [InlineData("update32.exe", true)]
        [InlineData("hotpatch.exe", true)]
        [InlineData("dispatch.exe", false)]
        [InlineData("msconfig.exe", false)]
        [InlineData("tool.exe", false)]
        public void InstallerLikeNamesNeedAdmin(string name, bool admin)
        {
            Assert.Equal(admin, AppCompat.DoesFileRequireAdmin(Path.Combine(Programs, name)));
        }

        [Theory]
        [InlineData("requireAdministrator", true)]
        [InlineData("asInvoker", false)]
        public void AManifestDecidesWhetherAProgramNeedsAdmin(string level, bool admin)
        {
            string embedded = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", level + ".exe");
            Assert.Equal(admin, AppCompat.DoesFileRequireAdmin(embedded));

            string program = MakeFile(Programs, "tool.exe");
            // A manifest beside the program, named after it plus ".manifest", decides just as an
            // embedded one does.
            File.WriteAllText(program + ".manifest", "<requestedExecutionLevel level=\"" + level + "\" uiAccess=\"false\"/>");
            Assert.Equal(admin, AppCompat.DoesFileRequireAdmin(program));
        }

        [Fact]
        public void CompatibilityLayersOverrideTheOtherChecks()
        {
            // LoadDatabases keeps what it reads for the life of the process: these names are used nowhere else.
            string tool = MakeFile(Programs, "layered.exe"), setup = MakeFile(Programs, "layered-setup.exe");
            string layers = @"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers";
            // The key is matched regardless of case, and the layer value is trimmed and matched
            // regardless of case. The setup-like name would need admin by itself, but RUNASINVOKER
            // wins.
            SetValue(Registry.CurrentUser, layers, tool.ToUpper(), " RunAsAdmin ");
            SetValue(Registry.CurrentUser, layers, setup, "RUNASINVOKER");

            AppCompat.LoadDatabases();
            Assert.True(AppCompat.DoesFileRequireAdmin(tool));
            Assert.False(AppCompat.DoesFileRequireAdmin(setup));
        }

        [Fact]
        public void SanitizeTaskNameMakesALegalName()
        {
            // Each illegal character becomes % followed by its character code: '/' gives 47, '\'
            // gives 92, ':' gives 58 and '?' gives 63.
            Assert.Equal("a%47b%92c%58d%63", StartupItem.SanitizeTaskName(@"a/b\c:d?"));
            // A 200-character name is cut to 170 characters.
            Assert.Equal(new string('x', 170), StartupItem.SanitizeTaskName(new string('x', 200)));
            // A name made only of spaces gives this fixed placeholder.
            Assert.Equal("@@StartupUnblocker__!!__unnamed__entry __3", StartupItem.SanitizeTaskName("   "));
        }
    }
}
