using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Garneza.Client.AppUI.Properties;
using Microsoft.Win32;
using Garneza.Client.CommLibrary.Models;
using Garneza.Client.CommLibrary.Utilities;
using System.Globalization;

namespace Garneza.Client.AppUI
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// 任务栏上闪烁
        /// </summary>
        private const uint FLASHW_TRAY = 2;
        /// <summary>
        /// 一直闪烁直到窗口出现在前台
        /// </summary>
        private const uint FLASHW_TIMERNOFG = 12;

        private const string _softBuild = "1.0 Beta";
        private bool _isExit;
        private bool _isHide;
        private readonly CookieContainer _cc;
        private readonly UserInfo _userInfo;
        private readonly string _ssignUserName;
        private readonly string _ssignPassword;
        private readonly string _url;
        private readonly string _domain;
        private bool _stopGetMessage;
        private readonly string _softName;
        private readonly string _softVersion;
        private readonly System.Media.SoundPlayer _sndPlayer;
        private int _newMessageAmount;
        private bool messagePlay;

        #region 闪烁窗口
        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            /// <summary>
            /// 该结构的大小
            /// </summary>
            public UInt32 cbSize;
            /// <summary>
            /// 要闪烁的窗口handle
            /// </summary>
            public IntPtr hwnd;
            /// <summary>
            /// 标志
            /// </summary>
            public UInt32 dwFlags;
            /// <summary>
            /// 闪烁的次数
            /// </summary>
            public UInt32 uCount;
            /// <summary>
            /// 闪烁的频度，如果该值为0，窗口以默认速度闪烁
            /// </summary>
            public UInt32 dwTimeout;
        }

        /// <summary>
        /// 闪烁程序窗口，如果涉及到API方法请引入命名空间 using System.Runtime.InteropServices;
        /// </summary>
        /// <param name="pwfi">FLASHWINFO结构的指针</param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);
        #endregion

        /// <summary>
        /// 使窗口“闪烁”以引起注意。 api解释：该函数可以“闪烁”一个窗口，就是可以在激活和非激活之间变换窗口标题条外观，
        /// 但是之间的变化间隔时间和频率控制的参数可以变化。通过控制参数变化，可以控制“闪烁”的频率和激活与非激活的停顿间隔，
        /// 包括仅仅“闪烁”一次。
        /// </summary>
        /// <param name="handle">欲闪烁的窗口 Handle值</param>
        private static void FlashWindow(IntPtr handle)
        {
            FLASHWINFO flashInfo = new FLASHWINFO();
            flashInfo.cbSize = Convert.ToUInt32(Marshal.SizeOf(flashInfo));// 结构体的大小
            flashInfo.hwnd = handle;          // 请求去闪烁的窗口的Handle
            flashInfo.dwFlags = FLASHW_TRAY | FLASHW_TIMERNOFG;  // 闪烁任务栏按钮，直到窗口来到前台
            flashInfo.uCount = UInt32.MaxValue;  // 闪烁窗口的次数，无限次就为-1
            flashInfo.dwTimeout = 0; // 0意味着窗口的默认光标闪烁率
            FlashWindowEx(ref flashInfo);
        }

        #region Constructor
        public FrmMain(string ssignUserName, string ssignPassword, string dirName)
        {
            InitializeComponent();
            _softName = SettingUtil.GetSoftName();
            _softVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            _ssignUserName = ssignUserName;
            _ssignPassword = ssignPassword;
            _cc = new CookieContainer();
            _userInfo = UserUtil.GetModel(dirName);
            _sndPlayer = new System.Media.SoundPlayer(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Sound\\msg.wav");
            if (_userInfo != null)
            {
                _userInfo.ProcessId = Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture);
                UserUtil.Save(_userInfo);
                _url = "http://chat." + _userInfo.Domain;
                if (Common.GetIsHttpsDomain(_userInfo.Domain) && !IsWindowsXP)
                {
                    _url = "https://chat." + _userInfo.Domain;
                }
                _domain = "chat." + _userInfo.Domain;
                _stopGetMessage = false;
                string str = "所属网站：" + _userInfo.SiteName +
                        "\r\n帐　　号：" + _userInfo.UserName +
                        "\r\n公司名称：" + _userInfo.CompanyName;
                notifyIcon.Text = str.Length > 63 ? str.Substring(0, 60) + "..." : str;
            }
            else
            {
                Close();
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Window Events
        protected override void OnShown(EventArgs e)
        {
            //创建第一窗口
            FrmTest frm = new FrmTest();
            frm.Show();
            frm.Hide();

            Text = string.Format("{0} {1} - {2}", _softName, _softBuild, _userInfo.SiteName);
            InternetSetCookie(_url, "SsignUserName", _ssignUserName);
            InternetSetCookie(_url, "SsignPassword", _ssignPassword);
            webBrowser1.ScriptErrorsSuppressed = true;
            webBrowser1.Navigate(string.Format("{0}/manage/exchange/?sv={1}&iev={2}&osv={3}", _url, _softVersion, webBrowser1.Version, Environment.OSVersion.Version));
            webBrowser1.Navigated += (sender2, e2) =>
                {
                    var uri = webBrowser1.Url;
                    var url = uri.AbsoluteUri;
                    if (!Regex.IsMatch(url, _url+ @"\S+"))
                    {
                        if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                        {
                            try
                            {
                                System.Diagnostics.Process.Start(url);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        webBrowser1.GoBack();
                    }
                };
            webBrowser1.DocumentCompleted += (sender2, e2) =>
                {
                    if (webBrowser1.Document != null && webBrowser1.Document.Window != null)
                    {
                        var htmlWindow = webBrowser1.Document.Window;
                        HtmlElementEventHandler unloadEventHandler = (sender, args) =>
                        {
                            if (webBrowser1.Document == null)
                            {
                                tsmExit_Click(null, null);
                            }
                        };
                        htmlWindow.Unload += unloadEventHandler;

                        var cookieStrs = webBrowser1.Document.Cookie.Split(new[] { "; " }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var cookieStr in cookieStrs)
                        {
                            try
                            {
                                var cookie = cookieStr.Split(new[] { '=' }, 2);
                                if (cookie[0].Length > 19 && cookie[0].Substring(0, 19) == "mtcached_mtsession_")
                                {
                                    var cookie0 = _cc.GetCookies(new Uri(_url))["ASP.NET_SessionId"];
                                    if (cookie0 == null)
                                    {
                                        cookie0 = new Cookie("ASP.NET_SessionId", cookie[0].Substring(19), "/", _domain);
                                    }
                                    else
                                    {
                                        cookie0.Value = cookie[0].Substring(19);
                                    }
                                    _cc.Add(cookie0);
                                }
                                var cookieObj = _cc.GetCookies(new Uri(_url))[cookie[0]];
                                if (cookieObj == null)
                                {
                                    cookieObj = new Cookie(cookie[0], cookie[1], "/", _domain);
                                }
                                else
                                {
                                    cookieObj.Value = cookie[1];
                                }
                                _cc.Add(cookieObj);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                };

            new Thread(obj =>
            {
                const int TimeInterval = 1000;
                while (true)
                {
                    try
                    {
                        if (_cc.Count != 0)
                        {
                            var request = (HttpWebRequest)WebRequest.Create(_url + "/manage/getnewmessageamount");
                            request.CookieContainer = _cc;
                            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                            string data;
                            using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
                            {
                                data = reader.ReadToEnd();
                                reader.Close();
                            }
                            response.Close();
                            var newMessageAmount = Convert.ToInt32(Regex.Match(data, "(?<Value>\\d+)").Groups["Value"].Value);
                            if (newMessageAmount > 0)
                            {
                                if (newMessageAmount > _newMessageAmount)
                                {
                                    _sndPlayer.Play();
                                }
                                Invoke((Action)(() =>
                                {
                                    if (webBrowser1.Document != null)
                                    {
                                        webBrowser1.Document.InvokeScript("ajaxRequest");
                                    }
                                    if (_isHide)
                                    {
                                        tMessage.Enabled = true;
                                    }
                                    else
                                    {
                                        FlashWindow(Handle);
                                    }
                                }));
                            }
                            else
                            {
                                Invoke((Action)(() =>
                                {
                                    tMessage.Enabled = false;
                                    notifyIcon.Icon = Resources.Logo;
                                }));
                            }
                            _newMessageAmount = newMessageAmount;
                        }
                    }
                    catch (System.Net.WebException)
                    {
                        Invoke((Action)(() =>
                        {
                            if (!tMessage.Enabled)
                            {
                                notifyIcon.Icon = Resources.HLogo;
                            }
                        }));
                    }
                    catch (Exception)
                    {
                    }
                    Thread.Sleep(TimeInterval);
                }
            }) { IsBackground = true }.Start();
            try
            {
                if (System.IO.File.Exists("AutoUpdate.exe"))
                    Process.Start("AutoUpdate.exe", "-a");
            }
            catch (Exception)
            {
            }
            base.OnShown(e);
        }

        protected override void DefWndProc(ref Message m)
        {
            if (Handle != GetForegroundWindow())
            {
                if (!_stopGetMessage && webBrowser1.Document != null)
                {
                    webBrowser1.Document.InvokeScript("StopGetMessage", new object[] { "-1" });
                    _stopGetMessage = true;
                }
            }
            else
            {
                if (_stopGetMessage && webBrowser1.Document != null)
                {
                    webBrowser1.Document.InvokeScript("StopGetMessage", new object[] { "0" });
                    webBrowser1.Document.InvokeScript("ajaxRequest");
                    webBrowser1.Document.InvokeScript("ajaxReContent");
                    _stopGetMessage = false;
                }
            }
            base.DefWndProc(ref m);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!_isExit && e.CloseReason == CloseReason.UserClosing)
            {
                if (_userInfo.IsFirst)
                {
                    notifyIcon.ShowBalloonTip(2, "提示", _softName + "将在后台继续为您服务！", ToolTipIcon.Info);
                    _userInfo.IsFirst = false;
                    UserUtil.Save(_userInfo);
                }
                e.Cancel = true;
                WindowState = FormWindowState.Minimized;
                Hide();
                _isHide = true;
            }
            base.OnFormClosing(e);
        }
        #endregion

        #region NotifyIcon Events
        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                tsmOpen_Click(null, null);
            }
        }

        private void notifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
        }
        #endregion

        #region tMessage Events
        private void tMessage_Tick(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    using (var bitmap = new Bitmap(16, 16))
                    {
                        using (Bitmap tempBitmap = new Bitmap(bitmap))
                        {
                            var hicon = tempBitmap.GetHicon();
                            var iconTemp = Icon.FromHandle(hicon);
                            notifyIcon.Icon = messagePlay ? iconTemp : Resources.Logo;
                            messagePlay = !messagePlay;
                            DestroyIcon(iconTemp.Handle);
                        }
                    }
                }
                catch
                {
                    using (var bitmap = new Bitmap(16, 16))
                    {
                        using (Bitmap tempBitmap = new Bitmap(bitmap))
                        {
                            var hicon = tempBitmap.GetHicon();
                            var iconTemp = Icon.FromHandle(hicon);
                            notifyIcon.Icon = messagePlay ? iconTemp : Resources.Logo;
                            messagePlay = !messagePlay;
                            DestroyIcon(iconTemp.Handle);
                        }
                    }
                }
            }
            catch (ExternalException)
            {
            }
        }
        #endregion

        #region NotifyIcon ContextMenu Events
        private void tsmOpen_Click(object sender, EventArgs e)
        {
            if (_isHide)
            {
                Show();
                _isHide = false;
            }
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Maximized;
            }
            Activate();
            tMessage.Enabled = false;
            notifyIcon.Icon = Resources.Logo;
        }

        private void tsmCheckUpdate_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists("AutoUpdate.exe"))
            {
                ProcessStartInfo info = new ProcessStartInfo();
                info.WorkingDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                info.FileName = "AutoUpdate.exe";
                if (Environment.OSVersion.Version.Major >= 6)// UAC权限
                {
                    info.Verb = "runas";
                }
                Process.Start(info);
            }
        }

        private void tsmAutoLogin_Click(object sender, EventArgs e)
        {
            _userInfo.AutoLogin = !tsmAutoLogin.Checked;
            UserUtil.Save(_userInfo);
        }

        private void tsmAutoStart_Click(object sender, EventArgs e)
        {
            try
            {
                var reg = Registry.LocalMachine.OpenSubKey("Software\\microsoft\\windows\\currentversion\\run", true);
                if (!tsmAutoStart.Checked)
                {
                    reg.SetValue("XWT", AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "TORLALIAProtect.exe");
                }
                else
                {
                    reg.DeleteValue("XWT");
                }
                reg.Close();
            }
            catch (Exception)
            {
            }
        }

        private void tsmAbout_Click(object sender, EventArgs e)
        {
            new FrmAbout(_softName, _softVersion, _softBuild).ShowDialog();
        }

        private void tsmExit_Click(object sender, EventArgs e)
        {
            _isExit = true;
            Close();
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                tsmAutoLogin.Checked = _userInfo.AutoLogin;
                var reg = Registry.LocalMachine.OpenSubKey("Software\\microsoft\\windows\\currentversion\\run");
                tsmAutoStart.Checked = reg.GetValue("XWT") != null;
                reg.Close();
            }
            catch (Exception)
            {
            }
        }
#endregion

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern bool InternetGetCookie(string url, string name, System.Text.StringBuilder data, ref int dataSize);  

        /// <summary>
        ///  获取当前焦点所在窗口handle
        /// </summary>
        /// <returns></returns>
        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool DestroyIcon(IntPtr handle);

        public static bool IsWindowsXP
        {
            get
            {
                return System.Environment.OSVersion.Platform == System.PlatformID.Win32NT
                    && System.Environment.OSVersion.Version.Major == 5
                    && System.Environment.OSVersion.Version.Minor == 1;
            }
        }
    }
}
