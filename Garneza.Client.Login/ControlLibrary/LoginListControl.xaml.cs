/*
 * Lists saved accounts. Source binds the caller's list to the list box, and because a List raises
 * no change notifications, AddUser and the delete button change it in place and then refresh the
 * view. Each row button reads its UserInfo from its DataContext and raises the matching event with
 * that account; Add passes the control instead.
 */
using System.Collections.Generic;
using System.Windows;
using Garneza.Client.CommLibrary.Models;

namespace Garneza.Client.Login.ControlLibrary
{
    /// <summary>
    /// 多帐号列表页。事件由按钮的单击直接交给处理程序，e.Source为帐号（RaiseEvent会把Source换成本控件）。
    /// </summary>
    public partial class LoginListControl
    {
        public event RoutedEventHandler Add;
        public event RoutedEventHandler Delete;
        public event RoutedEventHandler IsLoginClick;
        public event RoutedEventHandler UserClick;

        private List<UserInfo> _source;

        public LoginListControl()
        {
            InitializeComponent();
        }

        public List<UserInfo> Source
        {
            get { return _source; }
            set
            {
                _source = value;
                lbUsers.ItemsSource = value;
            }
        }

        public void AddUser(UserInfo user)
        {
            // Source must be set first. The list changed here is the same object the caller passed
            // in.
            _source.Add(user);
            lbUsers.Items.Refresh();
        }

        /// <summary>
        /// 显示最后的帐号，新添加的在那里
        /// </summary>
        public void LastPage()
        {
            // With an empty list there is nothing to scroll to.
            if (_source.Count > 0) lbUsers.ScrollIntoView(_source[_source.Count - 1]);
        }

        private static UserInfo UserOf(object sender)
        {
            // Elements inside a row inherit that row's UserInfo as their DataContext.
            return (UserInfo)((FrameworkElement)sender).DataContext;
        }

        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            if (Add != null) Add(this, new RoutedEventArgs(e.RoutedEvent, this));
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            var user = UserOf(sender);
            // Handlers run while the account is still in the list. It is removed afterwards,
            // whatever the handlers do.
            if (Delete != null) Delete(this, new RoutedEventArgs(e.RoutedEvent, user));
            _source.Remove(user);
            lbUsers.Items.Refresh();
        }

        private void CbIsLogin_OnClick(object sender, RoutedEventArgs e)
        {
            if (IsLoginClick != null) IsLoginClick(this, new RoutedEventArgs(e.RoutedEvent, UserOf(sender)));
        }

        private void BtnUser_OnClick(object sender, RoutedEventArgs e)
        {
            if (UserClick != null) UserClick(this, new RoutedEventArgs(e.RoutedEvent, UserOf(sender)));
        }
    }
}
