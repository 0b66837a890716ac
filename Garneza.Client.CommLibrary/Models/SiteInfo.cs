/*
 * Holds one site read from Setting.xml: its domain, display name and logo path.
 */
namespace Garneza.Client.CommLibrary.Models
{
    /// <summary>
    /// 可登录的网站
    /// </summary>
    public class SiteInfo
    {
        public string Domain { get; set; }
        public string Name { get; set; }
        public string Logo { get; set; }
    }
}
