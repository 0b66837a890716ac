/*
 * Reads Setting.xml from the program folder. Load parses the file again on every call, and
 * SiteUtil builds on it.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace Garneza.Client.CommLibrary.Utilities
{
    /// <summary>
    /// 程序目录下的设置文件Setting.xml
    /// </summary>
    public static class SettingUtil
    {
        internal static XElement Load()
        {
            return XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setting.xml")).Root;
        }

        public static string GetSoftName()
        {
            // Throws NullReferenceException if the root has no SoftName element.
            return Load().Element("SoftName").Value;
        }
    }
}
