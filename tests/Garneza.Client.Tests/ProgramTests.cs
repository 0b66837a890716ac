using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Garneza.Client.Tests
{
    /// <summary>
    /// XWT.exe started as a program, the way the login program and the Run key start it.
    /// </summary>
    public class ProgramTests
    {
        private static readonly string AppBase = AppDomain.CurrentDomain.BaseDirectory;

        private static Process StartXwt(string arguments)
        {
            return Process.Start(new ProcessStartInfo(Path.Combine(AppBase, "XWT.exe"), arguments) { UseShellExecute = false });
        }

        [Fact]
        public void WithoutArgumentsStartsTheLoginProgram()
        {
            // The login program needs WPF: the updater stand-in takes its place and logs its start.
            File.Copy(Path.Combine(AppBase, "AutoUpdate.exe"), Path.Combine(AppBase, "TORLALIAProtect.exe"), true);
            var log = Path.Combine(AppBase, "TORLALIAProtect.log");
            File.Delete(log);

            using (var xwt = StartXwt(""))
            {
                Assert.True(xwt.WaitForExit(30000));
            }
            var watch = Stopwatch.StartNew();
            while (!File.Exists(log) && watch.Elapsed < TimeSpan.FromSeconds(20)) Thread.Sleep(100);
            Assert.EndsWith("started: ", File.ReadAllLines(log).Single());
        }

        [Fact]
        public void UnknownAccountEndsWithoutAnError()
        {
            var file = Path.Combine(Path.Combine(AppBase, "log"), DateTime.Now.ToString("yyyyMMdd") + ".txt");
            if (File.Exists(file)) File.Delete(file);

            using (var xwt = StartXwt("nobody secret nobody.sitealpha.example"))
            {
                // An error's message box would wait for a click that no one gives.
                var exited = xwt.WaitForExit(30000);
                if (!exited) xwt.Kill();
                Assert.True(exited);
            }
            Assert.False(File.Exists(file));
        }
    }
}
