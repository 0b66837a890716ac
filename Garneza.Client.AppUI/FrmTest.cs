using System.Windows.Forms;

namespace Garneza.Client.AppUI
{
    /// <summary>
    /// 第一窗口：FrmMain显示时创建，显示后即隐藏
    /// </summary>
    public class FrmTest : Form
    {
    }
}
