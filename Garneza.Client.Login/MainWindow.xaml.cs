/*
 * Runs the login window of a WPF client. The constructor loads the site settings and the saved
 * accounts, then picks the single-account page or the account-list page, and may log in at once
 * when the account is set to auto-login. A login runs on a background thread held in tlogin. That
 * thread posts the credentials to the site's chat server through NewLogin and saves the account.
 * It then starts XWT.exe with the user name and password that the server returned, and closes this
 * window. The worker reaches the controls only through Dispatcher.Invoke, and _isSingleLogin
 * decides both the branch it takes and the page it returns to on failure.
 */
using System;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Input;
using Garneza.Client.CommLibrary.Models;
using Garneza.Client.CommLibrary.Utilities;
using Garneza.Client.Login.ControlLibrary;

namespace Garneza.Client.Login
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Native Win32 MessageBox, called with this window's handle so the dialog is owned by it;
        /// the type 0 used everywhere gives a box with only an OK button.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MessageBox")]
        public static extern int MessageBoxEx(IntPtr hWnd, string text, string caption, uint type);
        /// <summary>
        /// True only for NT version 5.1; when true, NewLogin and Login always start over plain
        /// http, even for domains flagged as https.
        /// </summary>
        public static bool IsWindowsXP
        {
            get
            {
                return System.Environment.OSVersion.Platform == PlatformID.Win32NT
                    && System.Environment.OSVersion.Version.Major == 5
                            && System.Environment.OSVersion.Version.Minor == 1;
            }
        }
        /// <summary>
        /// Product name read once from settings; it is used in the title and as the caption of
        /// every message box.
        /// </summary>
        private readonly string _softName;
        /// <summary>
        /// True while the single-account page is shown. SingleLoginPage and LoginListPage set it,
        /// while AddUserPage and LoadingPage leave it alone, so after a cancel or an error the UI
        /// returns to the mode the user was last in. The worker thread also reads it.
        /// </summary>
        private bool _isSingleLogin = true;
        /// <summary>
        /// Hidden helper window. It is created in the constructor and closed in OnClosing.
        /// </summary>
        private readonly TestWindow _testWindow;
        /// <summary>
        /// Worker of the current login; BtnCacelLogin_OnClick aborts it and sets it to null.
        /// </summary>
        private Thread tlogin;

        public MainWindow()
        {
            // Subscribed before InitializeComponent, so failures while the XAML loads also reach
            // the log handler.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            InitializeComponent();
            //测试Win Net是否安装
            _testWindow = new TestWindow();
            // Show followed by Hide creates and loads the window once without leaving it on
            // screen.
            _testWindow.Show();
            _testWindow.Hide();
            // Process-wide setting: every later HttpWebRequest POST sends its body at once instead
            // of waiting for a 100-Continue reply.
            ServicePointManager.Expect100Continue = false;

            _softName = SettingUtil.GetSoftName();

            // The chained assignment puts the same text in the title label and in the window
            // title.
            lbTitle.Content = Title = _softName + "登录";
            // Any failure while loading the site or the saved accounts closes the window straight
            // from the constructor.
            try
            {
                var model = SiteUtil.GetModel();
                mySingleLogin.Domain = model.Domain;
                mySingleLogin.SiteName = model.Name;
                mySingleLogin.SiteLogo = model.Logo;

                myAddUser.Source = SiteUtil.GetList();
                myLoginList.Source = UserUtil.GetList();

                // Single page by default, which also covers an empty account list.
                SingleLoginPage();
                //只有一个，直接登录
                if (myLoginList.Source.Count == 1)
                {
                    SingleLoginPage();
                    var userInfo = myLoginList.Source[0];
                    SingleLoginDataBinding(userInfo);
                    // The handler is called directly with null arguments; it reads neither sender
                    // nor e.
                    if (userInfo.AutoLogin) BtnLogin_OnClick(null, null);
                }
                //有多个，判断是否是同一个时间的
                else if (myLoginList.Source.Count > 1)
                {
                    // The list branch of the login stamps every account of one batch with the same
                    // LoginTime string. When the first two entries share a value, they were logged
                    // in together, so the list page is shown.
                    if (myLoginList.Source[0].LoginTime == myLoginList.Source[1].LoginTime)
                    {
                        // The single-account control is filled with the first account even here,
                        // so going back to the single page shows it.
                        SingleLoginDataBinding(myLoginList.Source[0]);
                        LoginListPage();
                        if (myLoginList.Source[0].AutoLogin) BtnLogin_OnClick(null, null);
                    }
                    else
                    {
                        SingleLoginPage();
                        var userInfo = myLoginList.Source[0];
                        SingleLoginDataBinding(myLoginList.Source[0]);
                        if (userInfo.AutoLogin)
                            BtnLogin_OnClick(null, null);
                    }

                }
            }
            catch (Exception)
            {
                Close();
            }
        }

        #region UI交互

        /// <summary>
        /// Closes the hidden helper window together with this one.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            _testWindow.Close();
            base.OnClosing(e);
        }
        /// <summary>
        /// DragMove only works while the left mouse button is down; this handler is expected to be
        /// wired to such a press.
        /// </summary>
        void DragWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Guard: in single mode the form must pass its own check, and in list mode at least one
        /// account must have IsLogin ticked; otherwise nothing happens.
        /// </summary>
        private void BtnLogin_OnClick(object sender, RoutedEventArgs e)
        {
            if ((_isSingleLogin && !mySingleLogin.LoginCheck()) ||
                (!_isSingleLogin && !myLoginList.Source.Any(user => user.IsLogin)))
                return;
            // The loading page disables Close and Minimize until the worker or the cancel button
            // restores a page.
            LoadingPage();
            // Background worker: the blocking HTTP call, the sleeps and the wait for XWT.exe must
            // stay off the UI thread. Every control access inside goes through Dispatcher.Invoke.
            tlogin = new Thread(obj =>
            {
                try
                {
                    if (_isSingleLogin)
                    {
                        // A 17-digit timestamp down to milliseconds, for example
                        // "20230405061508123"; string equality of this value is what the
                        // constructor compares.
                        var ltime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                        UserInfo model = null;
                        // Invoke is synchronous, so model is assigned before the worker reads it
                        // on the next line.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            model = new UserInfo
                            {
                                Domain = mySingleLogin.Domain,
                                SiteName = mySingleLogin.SiteName,
                                SiteLogo = mySingleLogin.SiteLogo,
                                UserName = mySingleLogin.UserName,
                                PassWord = mySingleLogin.PassWord,
                                SavePass = mySingleLogin.IsSavePass,
                                AutoLogin = mySingleLogin.IsAutoLogin,
                                IsFirst = mySingleLogin.IsFirst,
                                LoginTime = ltime,
                                IsLogin = true,
                                CreateTime = mySingleLogin.CreateTime,
                                ProcessId = mySingleLogin.ProcessId
                            };
                            myLoading.Play(model.SiteLogo, model.UserName);
                        }));
                        // Account key "name.domain", for example "alice" with "example.com" gives
                        // "alice.example.com". It is used for the UserUtil lookup and as the third
                        // argument to XWT.exe.
                        string userId = model.UserName + "." + model.Domain;

                        //判断是否已登录
                        var userInfo = UserUtil.GetModel(userId);
                        // A stored record supplies IsFirst, CreateTime and ProcessId, overriding
                        // the form's values. An unknown account gets IsFirst true and ProcessId
                        // "0".
                        if (userInfo != null)
                        {
                            model.IsFirst = userInfo.IsFirst;
                            model.CreateTime = userInfo.CreateTime;
                            model.ProcessId = userInfo.ProcessId;
                        }
                        else
                        {
                            model.IsFirst = true;
                            model.ProcessId = "0";
                        }
                        // One-second pause so the loading animation is seen before the network
                        // call.
                        Thread.Sleep(1000);
                        // Refuses to log in again while an XWT process with the stored id is
                        // running. A non-numeric ProcessId makes Convert.ToInt32 throw, which
                        // lands in the general catch below.
                        if (!String.IsNullOrEmpty(model.ProcessId))
                        {
                            Process[] processes = Process.GetProcessesByName("XWT");
                            if (processes.Any(proc => proc.Id == Convert.ToInt32(model.ProcessId)))
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    MessageBoxEx(new System.Windows.Interop.WindowInteropHelper(this).Handle, "帐号已登录！", _softName, 0);
                                    SingleLoginPage();
                                }));
                                return;
                            }
                        }
                        // u and p go in as the typed credentials. On success NewLogin may replace
                        // them with the values from the server's cookies, and c receives the
                        // company name.
                        var u = model.UserName;
                        var p = model.PassWord;
                        var c = "";

                        int status = NewLogin(model.Domain, ref u, ref p, ref c);

                        // Codes from NewLogin: 2 success, 1 online chat closed, 3 wrong
                        // credentials, 0 any other failure.
                        if (status == 2)
                        {
                            try
                            {
                                model.CompanyName = c;
                                // The account is saved before XWT.exe starts, so it stays saved
                                // even if the launch fails.
                                UserUtil.Save(model);
                                this.Dispatcher.Invoke(new Action(myLoading.Stop));

                                // Arguments are joined with single spaces and not quoted, so a
                                // value with a space would split into extra arguments. The
                                // executable's name is relative, and the child's working directory
                                // is the application base.
                                ProcessStartInfo psi = new ProcessStartInfo("XWT.exe", u + " " + p + " " + userId)
                                {
                                    UseShellExecute = false,
                                    WorkingDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase
                                };
                                Process process = Process.Start(psi);
                                // Polls every millisecond until the child shows a main window;
                                // only then does the worker go on to close this window.
                                while (process.MainWindowHandle == IntPtr.Zero)
                                {
                                    Thread.Sleep(1);
                                }
                            }
                            catch (Exception exception)
                            {
                                // A failed launch is only logged; control still falls through to
                                // closing the window.
                                Common.SetLog(exception, model.Domain + " " + u + " " + userId + " ");
                            }

                        }
                        else if (status == 1 && model.Domain.IndexOf("galvevex") > -1)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBoxEx(new System.Windows.Interop.WindowInteropHelper(this).Handle, " 您的在线交流已关闭，若需开通，请联系网站客服000-00000000！", _softName, 0);
                                SingleLoginPage();
                            }));
                            return;
                        }
                        else if (status == 3)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBoxEx(new System.Windows.Interop.WindowInteropHelper(this).Handle, "帐号或密码错误！", _softName, 0);
                                SingleLoginPage();
                            }));
                            return;
                        }
                        else
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                // Code 0 covers every exception inside NewLogin, such as a refused
                                // connection, so this message shows for any such error.
                                MessageBoxEx(new System.Windows.Interop.WindowInteropHelper(this).Handle, "登录超时！", _softName, 0);
                                SingleLoginPage();
                            }));
                            return;
                        }
                    }
                    else
                    {
                        // One timestamp for the whole batch, written into every account logged in
                        // below; the constructor's equality check depends on this.
                        var ltime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                        // A lazy query; it is evaluated again by each loop below, so it reflects
                        // IsLogin at the moment of each pass.
                        var users = myLoginList.Source.Where(user => user.IsLogin);
                        // First pass: before any account logs in, all selected accounts are
                        // checked. One account already running in XWT stops the whole batch.
                        foreach (var model in users.Where(model => !String.IsNullOrEmpty(model.ProcessId)))
                        {
                            Process[] processes = Process.GetProcessesByName("XWT");
                            if (processes.Any(p => p.Id == Convert.ToInt32(model.ProcessId)))
                            {
                                this.Dispatcher.Invoke(new Action<UserInfo>(m =>
                                {
                                    MessageBoxEx(new System.Windows.Interop.WindowInteropHelper(this).Handle,
                                            m.SiteName + "的" + m.UserName + "帐号已登录！", _softName, 0);
                                    LoginListPage();
                                }), model);
                                return;
                            }
                        }
                        // Accounts log in one after another, each with its own loading animation
                        // and launched XWT process.
                        foreach (var model in users)
                        {
                            // Action<UserInfo> plus an argument hands the current model to the UI
                            // thread without capturing the loop variable.
                            this.Dispatcher.Invoke(new Action<UserInfo>(m => myLoading.Play(m.SiteLogo, m.UserName)), model);

                            Thread.Sleep(1000);

                            string userId = model.UserName + "." + model.Domain;

                            var u = model.UserName;
                            var p = model.PassWord;
                            var c = "";
                            int status = NewLogin(model.Domain, ref u, ref p, ref c);

                            if (status == 2)
                            {
                                try
                                {
                                    model.LoginTime = ltime;
                                    model.CompanyName = c;
                                    UserUtil.Save(model);
                                    this.Dispatcher.Invoke(new Action(myLoading.Stop));

                                    ProcessStartInfo psi = new ProcessStartInfo("XWT.exe", u + " " + p + " " + userId)
                                    {
                                        UseShellExecute = false,
                                        WorkingDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase
                                    };
                                    Process process = Process.Start(psi);
                                    while (process.MainWindowHandle == IntPtr.Zero)
                                    {
                                        Thread.Sleep(1);
                                    }
                                    // The process id is set on the in-memory model after the Save
                                    // above has run.
                                    model.ProcessId = process.Id.ToString(CultureInfo.InvariantCulture);
                                }
                                catch (Exception exception)
                                {
                                    Common.SetLog(exception, model.Domain + " " + u + " " + userId + " ");
                                }
                            }
                            else if (status == 1 && model.Domain.IndexOf("galvevex") > -1)
                            {
                                this.Dispatcher.Invoke(new Action<UserInfo>(m =>
                                {
                                    MessageBoxEx(new System.Windows.Interop.WindowInteropHelper(this).Handle,
                                        m.SiteName + "的" + m.UserName + "账号在线交流已关闭，若需开通，请联系网站客服000-00000000！", _softName, 0);
                                    LoginListPage();
                                }), model);
                            }
                            else if (status == 3)
                            {
                                this.Dispatcher.Invoke(new Action<UserInfo>(m =>
                                {
                                    MessageBoxEx(new System.Windows.Interop.WindowInteropHelper(this)
                                        .Handle,

                                        m.SiteName + "的" + m.UserName + "帐号或密码错误！", _softName, 0);
                                    LoginListPage();
                                }), model);
                                // A wrong password stops the batch; accounts after this one are
                                // not tried.
                                return;
                            }
                            else
                            {
                                this.Dispatcher.Invoke(new Action<UserInfo>(m =>
                                {
                                    MessageBoxEx(new System.Windows.Interop.WindowInteropHelper(this).Handle,
                                        m.SiteName + "的" + m.UserName + "帐号登录超时！", _softName, 0);
                                    LoginListPage();
                                }), model);
                                return;
                            }
                            // Pause between accounts, skipped only when a branch returned.
                            Thread.Sleep(1000);
                        }
                    }
                    // Reached only when nothing returned early. In single mode that means status
                    // 2; in list mode it means the loop finished.
                    this.Dispatcher.Invoke(new Action(Close));
                }
                catch (ThreadAbortException)
                {
                }
                catch (WebException)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBoxEx(new System.Windows.Interop.WindowInteropHelper(this).Handle, "登录出错！\r\n可能您未正确安装.NET Framework v4.0。", _softName, 0);
                        if (_isSingleLogin)
                        {
                            SingleLoginPage();
                        }
                        else
                        {
                            LoginListPage();
                        }
                    }));
                }
                catch (Exception exception)
                {
                    this.Dispatcher.Invoke(new Action<Exception>(ex =>
                    {
                        // The message and the full stack trace are shown to the user in the box.
                        MessageBoxEx(new System.Windows.Interop.WindowInteropHelper(this).Handle, "登录出错！\r\n" + ex.Message + "\r\n" + ex.StackTrace, _softName, 0);
                        if (_isSingleLogin)
                        {
                            SingleLoginPage();
                        }
                        else
                        {
                            LoginListPage();
                        }
                    }), exception);
                }
            })
            { IsBackground = true };
            tlogin.Start();
        }

        private void BtnAddUser_OnClick(object sender, RoutedEventArgs e)
        {
            LoginListPage();
        }

        private void BtnBackUser_OnClick(object sender, RoutedEventArgs e)
        {
            SingleLoginPage();
        }

        private void MyLoginList_OnAdd(object sender, RoutedEventArgs e)
        {
            // Clearing the form leaves CreateTime empty, which MyAddUser_OnOk treats as adding a
            // new account.
            myAddUser.Clear();
            AddUserPage();
        }

        private void MyAddUser_OnOk(object sender, RoutedEventArgs e)
        {
            // The add-user control passes the edited account in e.Source.
            var model = (UserInfo)e.Source;
            // An empty CreateTime means a new account; a filled one, set by
            // MyLoginList_OnUserClick, means an existing one is being edited.
            if (String.IsNullOrEmpty(myAddUser.CreateTime))
            {
                // UserUtil.Add returning false is treated as a duplicate account, and the form
                // stays open with Handled false.
                if (UserUtil.Add(model))
                {
                    myLoginList.AddUser(model);
                    LoginListPage();
                    // Jumps to the last page of the list, where the new account was appended.
                    myLoginList.LastPage();
                    e.Handled = true;
                }
                else
                {
                    MessageBoxEx(new System.Windows.Interop.WindowInteropHelper(this).Handle, "用户已存在", _softName, 0);
                    e.Handled = false;
                }
            }
            else
            {
                // An edited account is ticked for login and saved over the stored one.
                model.IsLogin = true;
                UserUtil.Save(model);
                LoginListPage();
                e.Handled = true;
            }
        }

        private void MyAddUser_OnCancel(object sender, RoutedEventArgs e)
        {
            LoginListPage();
        }

        private void MyLoginList_OnDelete(object sender, RoutedEventArgs e)
        {
            // Removes the account from storage. The list control passes the account it deleted in
            // e.Source.
            UserUtil.Delete((UserInfo)e.Source);
        }

        private void MyLoginList_OnIsLoginClick(object sender, RoutedEventArgs e)
        {
            // Saves the changed tick at once, so the selection survives a restart.
            UserUtil.Save((UserInfo)e.Source);
        }
        #endregion

        #region 方法


        /// <summary>
        /// Same request flow as NewLogin, but the result is three-valued: true when the response
        /// lacks the login-page marker (with the cookies read into the ref parameters), false when
        /// the marker is present, and null on any exception.
        /// </summary>
        private static bool? Login(string domain, ref string userName, ref string passWord, ref string companyName)
        {
            try
            {
                var cookieContainer = new CookieContainer();
                var postData = string.Format("userName={0}&userPass={1}", userName, passWord);

                var data = Encoding.UTF8.GetBytes(postData);
                var baseUrl = "http://chat." + domain;
                if (Common.GetIsHttpsDomain(domain) && !IsWindowsXP)
                {
                    baseUrl = "https://chat." + domain;
                }

                HttpWebRequest myHttpWebRequest;
                WebResponse myWebResponse;
                try
                {
                    myHttpWebRequest = (HttpWebRequest)WebRequest.Create(baseUrl + "/manage/loginaction");
                    myHttpWebRequest.Referer = baseUrl + "/manage/login";
                    myHttpWebRequest.Method = "POST";
                    myHttpWebRequest.ContentLength = data.Length;
                    myHttpWebRequest.CookieContainer = cookieContainer;
                    myHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
                    using (var newStream = myHttpWebRequest.GetRequestStream())
                    {
                        newStream.Write(data, 0, data.Length);
                        newStream.Close();
                    }
                    myWebResponse = myHttpWebRequest.GetResponse();
                }
                catch (WebException)
                {
                    if (baseUrl.StartsWith("http:"))
                    {
                        baseUrl = baseUrl.Replace("http", "https");
                    }
                    else
                    {
                        throw;
                    }
                    myHttpWebRequest = (HttpWebRequest)WebRequest.Create(baseUrl + "/manage/loginaction");
                    myHttpWebRequest.Referer = baseUrl + "/manage/login";
                    myHttpWebRequest.Method = "POST";
                    myHttpWebRequest.ContentLength = data.Length;
                    myHttpWebRequest.CookieContainer = cookieContainer;
                    myHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
                    using (var newStream = myHttpWebRequest.GetRequestStream())
                    {
                        newStream.Write(data, 0, data.Length);
                        newStream.Close();
                    }
                    myWebResponse = myHttpWebRequest.GetResponse();
                }
                string responseFromServer;
                using (var sr = new StreamReader(myWebResponse.GetResponseStream(), Encoding.UTF8))
                {
                    responseFromServer = sr.ReadToEnd();
                    sr.Close();
                }
                if (!responseFromServer.Contains("客服登陆"))
                {
                    var cks = cookieContainer.GetCookies(new Uri(baseUrl));
                    foreach (Cookie ck in cks)
                    {
                        if (ck.Name == "SsignUserName")
                        {
                            userName = ck.Value;
                        }
                        if (ck.Name == "SsignPassword")
                        {
                            passWord = ck.Value;
                        }
                        if (ck.Name == "CompanyName")
                        {
                            companyName = HttpUtility.UrlDecode(ck.Value);
                        }
                    }
                    return true;
                }
                return false;
            }
            catch (Exception)
            {

            }
            return null;
        }

        // 2  成功
        // 1  在线交流关闭
        // 3  帐号或密码错误
        // 0  出错
        private static int NewLogin(string domain, ref string userName, ref string passWord, ref string companyName)
        {
            try
            {
                var cookieContainer = new CookieContainer();
                // The values are put into the form body as they are, without URL-encoding.
                var postData = string.Format("userName={0}&userPass={1}", userName, passWord);

                var data = Encoding.UTF8.GetBytes(postData);
                var baseUrl = "http://chat." + domain;
                // https is used from the start only for domains flagged by
                // Common.GetIsHttpsDomain, and never on XP.
                if (Common.GetIsHttpsDomain(domain) && !IsWindowsXP)
                {
                    baseUrl = "https://chat." + domain;
                }
                HttpWebRequest myHttpWebRequest;
                WebResponse myWebResponse;
                try
                {
                    myHttpWebRequest = (HttpWebRequest)WebRequest.Create(baseUrl + "/manage/loginaction");
                    myHttpWebRequest.Referer = baseUrl + "/manage/login";
                    myHttpWebRequest.Method = "POST";
                    myHttpWebRequest.ContentLength = data.Length;
                    myHttpWebRequest.CookieContainer = cookieContainer;
                    myHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
                    using (var newStream = myHttpWebRequest.GetRequestStream())
                    {
                        newStream.Write(data, 0, data.Length);
                        newStream.Close();
                    }
                    myWebResponse = myHttpWebRequest.GetResponse();
                }
                catch (WebException)
                {
                    if (baseUrl.StartsWith("http:"))
                    {
                        baseUrl = baseUrl.Replace("http", "https");
                    }
                    else
                    {
                        throw;
                    }
                    myHttpWebRequest = (HttpWebRequest)WebRequest.Create(baseUrl + "/manage/loginaction");
                    myHttpWebRequest.Referer = baseUrl + "/manage/login";
                    myHttpWebRequest.Method = "POST";
                    myHttpWebRequest.ContentLength = data.Length;
                    myHttpWebRequest.CookieContainer = cookieContainer;
                    myHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
                    using (var newStream = myHttpWebRequest.GetRequestStream())
                    {
                        newStream.Write(data, 0, data.Length);
                        newStream.Close();
                    }
                    myWebResponse = myHttpWebRequest.GetResponse();
                }
                string responseFromServer;
                using (var sr = new StreamReader(myWebResponse.GetResponseStream(), Encoding.UTF8))
                {
                    responseFromServer = sr.ReadToEnd();
                    sr.Close();
                }
                // The server answers a failed login with its login page again, so the marker's
                // absence means success.
                if (!responseFromServer.Contains("客服登陆"))
                {
                    // Only cookies stored for baseUrl are read. A missing SsignUserName or
                    // SsignPassword cookie leaves that ref parameter with the value sent;
                    // CompanyName is URL-decoded.
                    var cks = cookieContainer.GetCookies(new Uri(baseUrl));
                    foreach (Cookie ck in cks)
                    {
                        if (ck.Name == "SsignUserName")
                        {
                            userName = ck.Value;
                        }
                        if (ck.Name == "SsignPassword")
                        {
                            passWord = ck.Value;
                        }
                        if (ck.Name == "CompanyName")
                        {
                            companyName = HttpUtility.UrlDecode(ck.Value);
                        }
                    }
                    return 2;
                }
                else
                {
                    // The closed-chat text contains the plain marker, so it is checked inside this
                    // branch; a reply with only the plain marker gives 3.
                    if (responseFromServer.Contains("客服登陆在线交流关闭"))
                    {
                        return 1;
                    }
                    return 3;
                }
            }
            catch (Exception)
            {

            }
            return 0;
        }
        #endregion

        #region 页面切换

        /// <summary>
        /// Shows the single-account form and sets the mode flag that the worker and the cancel
        /// handler read.
        /// </summary>
        private void SingleLoginPage()
        {
            _isSingleLogin = true;

            mySingleLogin.Visibility = Visibility.Visible;
            myLoginList.Visibility = Visibility.Hidden;
            myAddUser.Visibility = Visibility.Hidden;
            btnAddUser.Visibility = Visibility.Visible;
            btnBackUser.Visibility = Visibility.Hidden;
            btnLogin.Visibility = Visibility.Visible;

            myLoading.Visibility = Visibility.Hidden;
            btnLogin.Visibility = Visibility.Visible;
            btnCancelLogin.Visibility = Visibility.Hidden;
            btnClose.IsEnabled = true;
            btnMinimize.IsEnabled = true;
        }
        /// <summary>
        /// Shows the account list and clears the mode flag, so the next login runs the batch
        /// branch.
        /// </summary>
        private void LoginListPage()
        {
            _isSingleLogin = false;
            myLoginList.Visibility = Visibility.Visible;
            mySingleLogin.Visibility = Visibility.Hidden;
            myAddUser.Visibility = Visibility.Hidden;

            btnAddUser.Visibility = Visibility.Hidden;
            btnBackUser.Visibility = Visibility.Visible;
            btnLogin.Visibility = Visibility.Visible;

            myLoading.Visibility = Visibility.Hidden;
            btnLogin.Visibility = Visibility.Visible;
            btnCancelLogin.Visibility = Visibility.Hidden;
            btnClose.IsEnabled = true;
            btnMinimize.IsEnabled = true;
        }
        /// <summary>
        /// Shows the add or edit form with no login button; only the form's own OK and Cancel leave
        /// it.
        /// </summary>
        private void AddUserPage()
        {
            myAddUser.Visibility = Visibility.Visible;
            mySingleLogin.Visibility = Visibility.Hidden;
            myLoginList.Visibility = Visibility.Hidden;

            btnBackUser.Visibility = Visibility.Hidden;
            btnLogin.Visibility = Visibility.Hidden;
            btnAddUser.Visibility = Visibility.Hidden;

            myLoading.Visibility = Visibility.Hidden;
            btnLogin.Visibility = Visibility.Hidden;
            btnCancelLogin.Visibility = Visibility.Hidden;
            btnClose.IsEnabled = true;
            btnMinimize.IsEnabled = true;
        }
        /// <summary>
        /// Shows the loading animation and the cancel button only, disables Close and Minimize, and
        /// moves focus to cancel so a key press can stop the login.
        /// </summary>
        private void LoadingPage()
        {
            myLoading.Visibility = Visibility.Visible;
            myAddUser.Visibility = Visibility.Hidden;
            mySingleLogin.Visibility = Visibility.Hidden;
            myLoginList.Visibility = Visibility.Hidden;

            btnBackUser.Visibility = Visibility.Hidden;
            btnLogin.Visibility = Visibility.Visible;
            btnAddUser.Visibility = Visibility.Hidden;

            btnLogin.Visibility = Visibility.Hidden;
            btnCancelLogin.Visibility = Visibility.Visible;
            btnClose.IsEnabled = false;
            btnMinimize.IsEnabled = false;
            btnCancelLogin.Focus();
        }

        /// <summary>
        /// Copies a stored account into the single-account form. The password is copied only when
        /// SavePass is set; otherwise the field keeps what it already held.
        /// </summary>
        private void SingleLoginDataBinding(UserInfo user)
        {
            mySingleLogin.Domain = user.Domain;
            mySingleLogin.SiteName = user.SiteName;
            mySingleLogin.SiteLogo = user.SiteLogo;
            mySingleLogin.UserName = user.UserName;
            if (user.SavePass)
            {
                mySingleLogin.PassWord = user.PassWord;
            }
            mySingleLogin.IsSavePass = user.SavePass;
            mySingleLogin.IsAutoLogin = user.AutoLogin;
            mySingleLogin.IsFirst = user.IsFirst;
            mySingleLogin.CreateTime = user.CreateTime;
            mySingleLogin.ProcessId = user.ProcessId;
        }


        private void MyLoginList_OnUserClick(object sender, RoutedEventArgs e)
        {

            // Opens the edit form for the clicked account. Copying CreateTime puts the form into
            // edit mode for MyAddUser_OnOk.
            var user = (UserInfo)e.Source;
            AddUserPage();
            myAddUser.SiteLogo = user.SiteLogo;
            myAddUser.SiteName = user.SiteName;
            myAddUser.UserName = user.UserName;
            myAddUser.PassWord = user.PassWord;
            myAddUser.CreateTime = user.CreateTime;
        }
        /// <summary>
        /// Cancels a running login: Abort raises ThreadAbortException in the worker, and any error
        /// from Abort is ignored. Work already done, such as a saved account or a started XWT
        /// process, is not undone.
        /// </summary>
        private void BtnCacelLogin_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (tlogin != null)
                {
                    tlogin.Abort();
                }
            }
            catch (Exception)
            {

            }
            tlogin = null;
            myLoading.Stop();
            // Returns to the page of the mode in effect when the login started.
            if (_isSingleLogin)
            {
                SingleLoginPage();
            }
            else
            {
                LoginListPage();
            }
        }
        #endregion

        /// <summary>
        /// Writes the message and stack trace of any unhandled exception to the log. If logging
        /// itself fails, a message box is shown and the process exits with Environment.ExitCode.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                var newExc = (Exception)e.ExceptionObject;
                Common.SetLog(newExc.Message + "\n\nStack Trace:\n" + newExc.StackTrace);

            }
            catch (Exception exc)
            {
                try
                {
                    MessageBox.Show(" Error", " Could not write the error to the log. Reason: " + exc.Message);
                }
                finally
                {
                    Environment.Exit(Environment.ExitCode);
                }
            }
        }
    }
}
