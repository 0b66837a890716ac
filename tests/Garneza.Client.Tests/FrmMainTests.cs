/*
 * Drives the tray form end to end. Each test saves an account, builds FrmMain with the three start
 * arguments and shows it. It then exercises one menu action and checks the effect on the saved
 * account, the local-machine Run key, the updater log or the open forms. Private fields and
 * handlers are reached through reflection, and Dispose takes the form down after every test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Garneza.Client.AppUI;
using Garneza.Client.CommLibrary.Utilities;
using Microsoft.Win32;
using Xunit;

namespace Garneza.Client.Tests
{
    /// <summary>
    /// XWT's jobs, with the account saved as the login program saves it and FrmMain started
    /// with the arguments that Program hands it.
    /// </summary>
    public class FrmMainTests : IDisposable
    {
        private const string UserId = "demo.sitealpha.example";
        private static readonly string AppBase = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The updater process appends one line to this log each time it starts, ending with its
        /// arguments.
        /// </summary>
        private readonly string _updateLog = Path.Combine(AppBase, "AutoUpdate.log");
        private readonly FrmMain _form;

        public FrmMainTests()
        {
            // Makes relative program names that the form starts resolve in the output folder.
            Directory.SetCurrentDirectory(AppBase);
            var users = Path.Combine(AppBase, "User");
            // Removes accounts left by earlier tests, so only demo exists.
            if (Directory.Exists(users)) Directory.Delete(users, true);
            // File.Delete on a missing file does nothing, so a first run does not fail here.
            File.Delete(_updateLog);
            // Saved before the form is built, so the form can find the account by UserId.
            UserUtil.Save(CommLibraryTests.NewUser("demo", "20261224100000000"));
            _form = new FrmMain("demo", "secret", UserId);
            _form.Show();
            // Handles the messages queued by Show before the test body runs.
            Application.DoEvents();
        }

        public void Dispose()
        {
            Field<bool>("_isExit", true);
            // The tray icon is taken down here: left to the finalizer, it reaches X11 after it is gone.
            Field<NotifyIcon>("notifyIcon").Dispose();
            _form.Dispose();
        }

        private T Field<T>(string name)
        {
            // GetField returns null for a wrong name, and the call on it then throws
            // NullReferenceException.
            return (T)typeof(FrmMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_form);
        }

        private void Field<T>(string name, T value)
        {
            typeof(FrmMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_form, value);
        }

        private ToolStripMenuItem MenuItem(string name)
        {
            return Field<ToolStripMenuItem>(name);
        }

        /// <summary>
        /// Opens the tray menu as a right click does, which ticks its items.
        /// </summary>
        private void OpenTrayMenu()
        {
            var menu = Field<ContextMenuStrip>("contextMenuStrip1");
            menu.Show(_form, 0, 0);
            // Lets the menu's opening events run before it is closed.
            Application.DoEvents();
            menu.Close();
        }

        private static string[] WaitForLines(string file, Func<string, bool> wanted)
        {
            var watch = Stopwatch.StartNew();
            // The updater runs as a separate process, so its log line appears some time after the
            // click. Polling every 100 ms for up to 20 s allows for that delay.
            while (watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                if (File.Exists(file))
                {
                    var lines = File.ReadAllLines(file).Where(wanted).ToArray();
                    if (lines.Length > 0) return lines;
                }
                Thread.Sleep(100);
            }
            // An empty result makes Assert.NotEmpty fail once the time is up.
            return new string[0];
        }

        [Fact]
        public void StartShowsTheAccountAndSavesItsProcess()
        {
            // The title joins the software name, the version and the site name.
            Assert.Equal("兴旺通 1.0 Beta - Site Alpha", _form.Text);
            Assert.Equal("所属网站：Site Alpha\r\n帐　　号：demo\r\n公司名称：Alpha Trading", Field<NotifyIcon>("notifyIcon").Text);
            // The saved account must record the id of the running process.
            Assert.Equal(Process.GetCurrentProcess().Id.ToString(), UserUtil.GetModel(UserId).ProcessId);
            // The updater must have been started at start-up with the single argument -a.
            Assert.NotEmpty(WaitForLines(_updateLog, line => line.EndsWith("started: -a")));
        }

        [Fact]
        public void ClosingHidesToTheTrayAndOpenOrDoubleClickShowsIt()
        {
            // Close must only hide the form; it has to stay undisposed so the tray menu can reopen
            // it.
            _form.Close();
            Application.DoEvents();
            Assert.False(_form.Visible);
            Assert.False(_form.IsDisposed);
            // Hiding also saves IsFirst as false, where NewUser had set it true.
            Assert.False(UserUtil.GetModel(UserId).IsFirst);

            MenuItem("tsmOpen").PerformClick();
            Assert.True(_form.Visible);

            _form.Close();
            Application.DoEvents();
            Assert.False(_form.Visible);
            // Invoked by reflection because a tray icon cannot be clicked from a test. The sender
            // is null and the arguments describe a left double click.
            typeof(FrmMain).GetMethod("notifyIcon_MouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(_form, new object[] { null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
            Assert.True(_form.Visible);
        }

        [Fact]
        public void AutoLoginIsSavedAndTicked()
        {
            // Each click flips the saved AutoLogin, but the menu tick only updates when the menu
            // opens.
            MenuItem("tsmAutoLogin").PerformClick();
            Assert.True(UserUtil.GetModel(UserId).AutoLogin);
            OpenTrayMenu();
            Assert.True(MenuItem("tsmAutoLogin").Checked);

            MenuItem("tsmAutoLogin").PerformClick();
            Assert.False(UserUtil.GetModel(UserId).AutoLogin);
        }

        [Fact]
        public void AutoStartWritesAndRemovesTheRunValue()
        {
            // Writing under the local-machine Run key normally needs administrator rights.
            const string RunKey = "Software\\microsoft\\windows\\currentversion\\run";
            MenuItem("tsmAutoStart").PerformClick();
            using (var run = Registry.LocalMachine.OpenSubKey(RunKey))
            {
                // The value must be the launcher's path in the output folder.
                Assert.Equal(AppBase + "TORLALIAProtect.exe", run.GetValue("XWT"));
            }
            OpenTrayMenu();
            Assert.True(MenuItem("tsmAutoStart").Checked);

            MenuItem("tsmAutoStart").PerformClick();
            OpenTrayMenu();
            Assert.False(MenuItem("tsmAutoStart").Checked);
            using (var run = Registry.LocalMachine.OpenSubKey(RunKey))
            {
                // The second click must delete the value, not just empty it.
                Assert.Null(run.GetValue("XWT"));
            }
        }

        [Fact]
        public void CheckUpdateStartsTheUpdater()
        {
            MenuItem("tsmCheckUpdate").PerformClick();
            // There are no arguments this time, and string.Join of an empty array leaves the line
            // ending in "started: ".
            Assert.NotEmpty(WaitForLines(_updateLog, line => line.EndsWith("started: ")));
        }

        [Fact]
        public void AboutShowsNameAndVersionUntilOk()
        {
            string[] shown = null;
            // The about box is modal, so PerformClick below blocks until it closes. This UI-thread
            // timer keeps ticking inside the modal message loop, finds the dialog, records its
            // label texts and clicks its only button to close it.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                var about = Application.OpenForms.OfType<FrmAbout>().FirstOrDefault();
                if (about == null) return;
                // Stopped at once so the dialog is read and closed only once.
                timer.Stop();
                shown = about.Controls.OfType<Label>().Select(label => label.Text).ToArray();
                about.Controls.OfType<Button>().Single().PerformClick();
            };
            timer.Start();

            MenuItem("tsmAbout").PerformClick();

            Assert.Contains("兴旺通", shown);
            // The label puts a prefix before the version, so the test only checks that the text
            // contains it.
            Assert.Contains(shown, text => text.Contains("1.0 Beta"));
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            // Unlike Close, Exit must actually dispose the form.
            MenuItem("tsmExit").PerformClick();
            Application.DoEvents();
            Assert.True(_form.IsDisposed);
        }
    }
}
