/*
 * Builds a bitmap from a logo path relative to the program folder, such as Images\galvevex.png
 * under the base directory.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Garneza.Client.Login.ControlLibrary
{
    /// <summary>
    /// 网站Logo：程序目录下的图片
    /// </summary>
    internal static class Logo
    {
        public static ImageSource Load(string logo)
        {
            return new BitmapImage(new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, logo)));
        }
    }
}
