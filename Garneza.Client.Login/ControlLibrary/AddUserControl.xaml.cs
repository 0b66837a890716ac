/*
 * Backs the add/edit account page. The site combo box is filled from Source, and choosing a site
 * updates the logo. Ok turns the selected site plus the typed name and password into a new
 * UserInfo and hands it to the Ok handlers. CreateTime is carried through, so an edited account
 * keeps its original value when saved, while Clear resets it to mark a new account.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Garneza.Client.CommLibrary.Models;

namespace Garneza.Client.Login.ControlLibrary
{
    /// <summary>
    /// 添加、修改帐号页。事件由按钮的单击直接交给处理程序，e.Source为帐号（RaiseEvent会把Source换成本控件）。
    /// </summary>
    public partial class AddUserControl
    {
        /// <summary>
        /// 确定：e.Source为填写的帐号，处理程序以e.Handled表示能否离开本页
        /// </summary>
        public event RoutedEventHandler Ok;
        public event RoutedEventHandler Cancel;

        /// <summary>
        /// Holds the logo path last shown. The image itself is loaded in the SiteLogo setter.
        /// </summary>
        private string _siteLogo;

        public AddUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 修改帐号时为其创建时间，添加时为空
        /// </summary>
        public string CreateTime { get; set; }

        public List<SiteInfo> Source
        {
            get { return (List<SiteInfo>)cbSite.ItemsSource; }
            set { cbSite.ItemsSource = value; }
        }

        public string SiteLogo
        {
            get { return _siteLogo; }
            set
            {
                _siteLogo = value;
                // A null path makes the Path.Combine inside Logo.Load throw ArgumentNullException.
                imgLogo.Source = Logo.Load(value);
            }
        }

        /// <summary>
        /// 选中该名称的网站
        /// </summary>
        public string SiteName
        {
            // Throws NullReferenceException when no site is selected.
            get { return ((SiteInfo)cbSite.SelectedItem).Name; }
            // A name that is not in the list clears the selection, since FirstOrDefault then gives
            // null.
            set { cbSite.SelectedItem = Source.FirstOrDefault(site => site.Name == value); }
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

        public void Clear()
        {
            // Selecting the first site raises SelectionChanged, which also resets the logo, unless
            // that site was already selected.
            cbSite.SelectedIndex = 0;
            UserName = "";
            PassWord = "";
            // Null makes the next Ok produce a new account, which Save then gives a fresh
            // CreateTime.
            CreateTime = null;
        }

        private void CbSite_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var site = (SiteInfo)cbSite.SelectedItem;
            // The selection is null when it has been cleared, and the old logo then stays.
            if (site != null) SiteLogo = site.Logo;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            // Assumes a site is selected; with none, reading site.Domain below throws
            // NullReferenceException.
            var site = (SiteInfo)cbSite.SelectedItem;
            var user = new UserInfo
            {
                Domain = site.Domain,
                SiteName = site.Name,
                SiteLogo = site.Logo,
                UserName = UserName,
                PassWord = PassWord,
                CreateTime = CreateTime
            };
            // This method does not read e.Handled back, so whether the page may be left is up to
            // the handler.
            if (Ok != null) Ok(this, new RoutedEventArgs(e.RoutedEvent, user));
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // Passes the control itself as e.Source, since there is no account to hand over.
            if (Cancel != null) Cancel(this, new RoutedEventArgs(e.RoutedEvent, this));
        }
    }
}
