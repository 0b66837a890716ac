namespace Garneza.Client.Login
{
    /// <summary>
    /// App.xaml 的交互逻辑：启动时打开MainWindow
    /// </summary>
    public partial class App
    {
    }
}
