/*
 * Holds shared helpers. SetLog appends a timestamped entry to a per-day text file in the program's
 * log folder and drops any failure instead of throwing it. GetIsHttpsDomain checks a domain
 * against a fixed set of site names.
 */
using System;
using System.IO;

namespace Garneza.Client.CommLibrary.Utilities
{
    public static class Common
    {
        public static void SetLog(string exceptionStr)
        {
            StreamWriter sw = null;
            try
            {
                string pathString = AppDomain.CurrentDomain.BaseDirectory;
                pathString = pathString + @"\log";
                if (!Directory.Exists(pathString)) Directory.CreateDirectory(pathString);
                // One file per day, for example log\20240105.txt; true appends, so several errors
                // on the same day share the file.
                sw = new StreamWriter(pathString + @"\" + DateTime.Now.ToString("yyyyMMdd") + ".txt", true);
                sw.WriteLine(DateTime.Now + ": " + exceptionStr + "\r\n");
            }
            catch
            { }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes the message, then a line break, then exception.ToString(), which begins with the
        /// exception's full type name and message.
        /// </summary>
        public static void SetLog(Exception exception, string message)
        {
            SetLog(message + "\r\n" + exception);
        }

        public static bool GetIsHttpsDomain(string domain)
        {
            // This is a substring match, so "sitealpha.example" gives true and "galvevex.example"
            // gives false. A null domain throws NullReferenceException.
            bool isHttpsDomain = domain.Contains("sitealpha") || domain.Contains("sitebravo") || domain.Contains("sitecharlie") ||
                domain.Contains("sitedelta") || domain.Contains("siteecho") || domain.Contains("sitefoxtrot") || domain.Contains("sitegolf");
            return isHttpsDomain;
        }
    }
}
