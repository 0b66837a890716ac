/*
 * Turns the Site elements under Sites in Setting.xml into SiteInfo objects, keeping file order.
 */
using System.Collections.Generic;
using System.Linq;
using Garneza.Client.CommLibrary.Models;

namespace Garneza.Client.CommLibrary.Utilities
{
    /// <summary>
    /// 设置文件中的网站
    /// </summary>
    public static class SiteUtil
    {
        public static List<SiteInfo> GetList()
        {
            // A missing attribute casts to null. A missing Sites element makes the Elements call
            // throw NullReferenceException.
            return SettingUtil.Load().Element("Sites").Elements("Site").Select(site => new SiteInfo
            {
                Domain = (string)site.Attribute("Domain"),
                Name = (string)site.Attribute("Name"),
                Logo = (string)site.Attribute("Logo")
            }).ToList();
        }

        /// <summary>
        /// 默认网站，即第一个
        /// </summary>
        public static SiteInfo GetModel()
        {
            // Throws ArgumentOutOfRangeException when the file lists no site.
            return GetList()[0];
        }
    }
}
