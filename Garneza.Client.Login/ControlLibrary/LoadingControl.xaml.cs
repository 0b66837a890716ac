/*
 * Shows the site logo and user name while a login runs. Play starts the indeterminate progress bar
 * and Stop halts it, leaving the logo and text in place.
 */
namespace Garneza.Client.Login.ControlLibrary
{
    /// <summary>
    /// 正在登录页
    /// </summary>
    public partial class LoadingControl
    {
        public LoadingControl()
        {
            InitializeComponent();
        }

        public void Play(string logo, string userName)
        {
            imgLogo.Source = Logo.Load(logo);
            lbUserName.Content = "正在登录 " + userName + "...";
            pbLoading.IsIndeterminate = true;
        }

        public void Stop()
        {
            pbLoading.IsIndeterminate = false;
        }
    }
}
