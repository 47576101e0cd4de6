/*
 * Runs the built Sample.dll end to end through script, so the program gets a pseudo-terminal while
 * its input and output stay piped. Each test gets its own temporary working and home folders. Run
 * points HOME at the home folder and makes its Desktop. Tests that need the source tree call
 * MakeSource before Run. The assertions read console output, the installed tree in workPath and
 * the shortcut file.
 */
namespace Sample.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading.Tasks;
    using Xunit;

    // Runs the built program as a user does: in its own working folder and home, under a
    // pseudo-terminal, since Console.ReadKey needs one.
    public class SampleTests
    {
        private readonly string workPath = Directory.CreateTempSubdirectory().FullName;

        private readonly string homePath = Directory.CreateTempSubdirectory().FullName;

        /// <summary>
        /// Off Windows the backslash path is not rooted, and backslash is no separator, so
        /// Path.Combine gives one entry in workPath whose name is that whole string.
        /// </summary>
        private string InstallPath => Path.Combine(workPath, @"C:\clich\conpass\startdazn");

        [Fact]
        public void InstallCopiesTreeOverwritingFilesOfSameName()
        {
            MakeSource();
            Directory.CreateDirectory(InstallPath);
            // A file of the same name with other content shows whether the copy overwrites it.
            File.WriteAllText(Path.Combine(InstallPath, "startdazn.exe"), "stale");

            string output = Run();

            Assert.Contains("既に存在します", output);
            Assert.Contains("フォルダを作成しました", output);
            Assert.Equal("exe", File.ReadAllText(Path.Combine(InstallPath, "startdazn.exe")));
            Assert.Equal("file", File.ReadAllText(Path.Combine(InstallPath, "sub", "a.txt")));
        }

        [Fact]
        public void ShortcutOnDesktopHoldsWhatMainSets()
        {
            MakeSource();

            Run();

            // Save writes one Name=value line per property in this order, so the file holds
            // exactly these five lines.
            Assert.Equal(
                new[]
                {
                    @"TargetPath=C:\clich\conpass\startdazn\startdazn.exe",
                    @"IconLocation=C:\clich\conpass\startdazn\dazn.ico",
                    @"WorkingDirectory=C:\clich\conpass\startdazn",
                    "WindowStyle=1",
                    "Description=ALOGIN Start dazn",
                },
                File.ReadAllLines(Path.Combine(homePath, "Desktop", "dazn.lnk")));
        }

        [Fact]
        public void MissingSourceIsReportedAndRunGoesOn()
        {
            // MakeSource is not called, so the source folder is missing.
            string output = Run();

            Assert.Contains("ERROR:startdazn doesnt exist!", output);
            Assert.Contains("ショートカット作成中", output);
            Assert.True(Directory.Exists(InstallPath));
        }

        private void MakeSource()
        {
            Directory.CreateDirectory(Path.Combine(workPath, "startdazn", "sub"));
            File.WriteAllText(Path.Combine(workPath, "startdazn", "startdazn.exe"), "exe");
            File.WriteAllText(Path.Combine(workPath, "startdazn", "sub", "a.txt"), "file");
        }

        private string Run()
        {
            Directory.CreateDirectory(Path.Combine(homePath, "Desktop"));
            // script -qec runs the command quietly under a pseudo-terminal and returns the child's
            // exit code; its typescript goes to /dev/null.
            var start = new ProcessStartInfo("script")
            {
                WorkingDirectory = workPath,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.ArgumentList.Add("-qec");
            start.ArgumentList.Add("dotnet \"" + Path.Combine(AppContext.BaseDirectory, "Sample.dll") + "\"");
            start.ArgumentList.Add("/dev/null");
            start.Environment["HOME"] = homePath;
            using (Process process = Process.Start(start))
            {
                // Reading starts before the input is written and the wait begins, so a full output
                // pipe cannot stall the child.
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                // One key press for the whole copy or its error, one for Main.
                process.StandardInput.Write("xx");
                process.StandardInput.Flush();
                bool ended = process.WaitForExit(60000);
                if (!ended)
                {
                    // Kill(true) also ends the dotnet process running under script.
                    process.Kill(true);
                }

                Assert.True(ended, "Sample still waits: " + output.Result);
                Assert.Equal(0, process.ExitCode);
                return output.Result;
            }
        }
    }
}
