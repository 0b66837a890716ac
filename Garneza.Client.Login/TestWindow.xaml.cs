/*
 * Empty window; the constructor only loads its markup.
 */
namespace Garneza.Client.Login
{
    /// <summary>
    /// 空窗口：MainWindow启动时显示后即隐藏，关闭时一起关闭
    /// </summary>
    public partial class TestWindow
    {
        public TestWindow()
        {
            InitializeComponent();
        }
    }
}
