/*
 * Starts the WinForms client and installs handlers so that unhandled exceptions, on the UI thread
 * or elsewhere, are logged, reported in a generic error box and then end the process. With exactly
 * three command-line arguments it builds FrmMain from them and runs it. With any other count it
 * starts TORLALIAProtect.exe instead and returns. The working directory is reset to the
 * application base first, so that relative names resolve beside the program.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Garneza.Client.CommLibrary.Utilities;
using System.Diagnostics;

namespace Garneza.Client.AppUI
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // CatchException sends UI-thread exceptions to Application.ThreadException instead of
            // the domain handler, and it has to be set before any window is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // Without this, a launch from another folder would look for TORLALIAProtect.exe in
            // that folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);

            if (args.Length != 3)
            {
                // Any argument count other than three, zero included, ends up here, and this
                // process then exits without showing a window.
                ProcessStartInfo startInfo = new ProcessStartInfo("TORLALIAProtect.exe");
                startInfo.UseShellExecute = false;
                Process.Start(startInfo);
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // FrmMain closes itself when the account is not saved: there is no window to run then.
                FrmMain frmMain = new FrmMain(args[0], args[1], args[2]);
                if (!frmMain.IsDisposed)
                {
                    Application.Run(frmMain);
                }
            }            
        }
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            string msg;
            string errorStr = "出现应用程序未处理的异常：" + DateTime.Now + "\r\n";
            Exception exp = e.Exception;
            if (exp != null)
            {
                msg = string.Format(errorStr + "异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n",
                exp.GetType().Name, exp.Message, exp.StackTrace);
            }
            else
            {
                msg = string.Format("应用程序线程错误:{0}", e);
            }
            Common.SetLog(msg);
            MessageBox.Show("发生错误，请查看程序日志！", "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Exit code 0 is returned even after an error, so the exit code alone does not reveal
            // the failure.
            System.Environment.Exit(0);
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {

            Exception expException = e.ExceptionObject as Exception;
            string errorStr = "出现应用程序未处理的异常：" + DateTime.Now + "\r\n";
            // ExceptionObject need not be an Exception, which is why it is cast with as and the
            // message falls back to formatting the event args.
            string msg = expException != null ? string.Format(errorStr + "Application UnhandledException:{0};\n\r堆栈信息:{1}", expException.Message, expException.StackTrace) : string.Format("Application UnhandledError:{0}", e);
            Common.SetLog(msg);
            MessageBox.Show("发生错误，请查看程序日志！", "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            System.Environment.Exit(0);
        }
    }
}
