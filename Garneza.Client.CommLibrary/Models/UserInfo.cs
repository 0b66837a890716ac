/*
 * Holds one saved account in the form serialized to its own UserInfo.xml: the site it belongs to,
 * its credentials and login options, and the timestamps and state that the programs using it write
 * back.
 */
namespace Garneza.Client.CommLibrary.Models
{
    /// <summary>
    /// 保存的帐号
    /// </summary>
    public class UserInfo
    {
        public string Domain { get; set; }
        public string SiteName { get; set; }
        public string SiteLogo { get; set; }
        public string UserName { get; set; }
        public string PassWord { get; set; }
        public bool SavePass { get; set; }
        public bool AutoLogin { get; set; }
        public bool IsFirst { get; set; }
        /// <summary>
        /// 登录时间，yyyyMMddHHmmssfff
        /// </summary>
        public string LoginTime { get; set; }
        public bool IsLogin { get; set; }
        /// <summary>
        /// UserUtil.Save fills this with yyyyMMddHHmmssfff only when it is empty, so later saves
        /// keep the first value.
        /// </summary>
        public string CreateTime { get; set; }
        public string ProcessId { get; set; }
        public string CompanyName { get; set; }
    }
}
