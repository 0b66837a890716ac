// Stand-in for the updater AutoUpdate.exe, an outside program that XWT starts: it does no update,
// it only records that it was started, and with which arguments, in a log named after itself
// (AutoUpdate.log) beside it.
using System;
using System.IO;

namespace AutoUpdate
{
    static class Program
    {
        static void Main(string[] args)
        {
            var log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + ".log");
            File.AppendAllText(log,
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " started: " + string.Join(" ", args) + Environment.NewLine);
        }
    }
}
