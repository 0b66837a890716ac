/*
 * Shows the about dialog: the constructor fills its three labels from the arguments it is given.
 */
using System.Windows.Forms;

namespace Garneza.Client.AppUI
{
    /// <summary>
    /// 关于软件
    /// </summary>
    public partial class FrmAbout : Form
    {
        public FrmAbout(string softName, string softVersion, string softBuild)
        {
            // Must run first, because the labels do not exist until it creates them.
            InitializeComponent();
            lbSoftName.Text = softName;
            lbSoftBuild.Text = "版本：" + softBuild;
            lbSoftVersion.Text = "内部版本：" + softVersion;
        }
    }
}
