/*
 * Backs the single-account login page. Text boxes, two check boxes and the site name and logo
 * expose an account's visible values. Domain, IsFirst, CreateTime and ProcessId hold the fields
 * the page does not show, so a caller can rebuild the whole UserInfo. LoginCheck validates the
 * input before a login.
 */
using System;
using System.Windows;

namespace Garneza.Client.Login.ControlLibrary
{
    /// <summary>
    /// 单帐号登录页
    /// </summary>
    public partial class SingleLoginControl
    {
        private string _siteLogo;

        public SingleLoginControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These are plain values with no control behind them.
        /// </summary>
        public string Domain { get; set; }
        public bool IsFirst { get; set; }
        public string CreateTime { get; set; }
        public string ProcessId { get; set; }

        public string SiteName
        {
            get { return (string)lbSiteName.Content; }
            set { lbSiteName.Content = value; }
        }

        public string SiteLogo
        {
            get { return _siteLogo; }
            set
            {
                _siteLogo = value;
                imgLogo.Source = Logo.Load(value);
            }
        }

        public string UserName
        {
            get { return txtUserName.Text; }
            set { txtUserName.Text = value; }
        }

        public string PassWord
        {
            get { return txtPassWord.Password; }
            set { txtPassWord.Password = value; }
        }

        public bool IsSavePass
        {
            // IsChecked is nullable, so an indeterminate box reads as false.
            get { return cbSavePass.IsChecked == true; }
            set { cbSavePass.IsChecked = value; }
        }

        public bool IsAutoLogin
        {
            get { return cbAutoLogin.IsChecked == true; }
            set { cbAutoLogin.IsChecked = value; }
        }

        /// <summary>
        /// 帐号和密码都已填写时返回true，否则提示缺少的一项
        /// </summary>
        public bool LoginCheck()
        {
            // The user name is checked before the password, so with both empty only the first
            // message appears and focus goes to the user name box.
            if (String.IsNullOrEmpty(UserName))
            {
                MessageBox.Show("请输入帐号！");
                txtUserName.Focus();
                return false;
            }
            if (String.IsNullOrEmpty(PassWord))
            {
                MessageBox.Show("请输入密码！");
                txtPassWord.Focus();
                return false;
            }
            return true;
        }
    }
}
