namespace Garneza.Client.AppUI.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// 强类型资源类：Resources.resx中的图标
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Garneza.Client.AppUI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 托盘图标
        /// </summary>
        internal static Icon Logo
        {
            get { return (Icon)ResourceManager.GetObject("Logo"); }
        }

        /// <summary>
        /// 托盘图标：连接不上
        /// </summary>
        internal static Icon HLogo
        {
            get { return (Icon)ResourceManager.GetObject("HLogo"); }
        }
    }
}
