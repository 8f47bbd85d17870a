using System.Drawing;

namespace GALMEZA.UI.Core.Resources
{
    /// <summary>
    /// 界面库的图片资源。图片是程序集内嵌的 GALMEZA.UI.Core/Resources 目录里的图片（资源名
    /// GALMEZA.UI.Core.Resources.文件名），每次读取都新建一个对象。
    /// </summary>
    public class CoreRes
    {
        /// <summary>
        /// 滚动条顶部的箭头
        /// </summary>
        public static Image icon_arrow
        {
            // GDI+ 在图片的整个生命期内都要读这个流，所以流不关闭。
            get { return new Bitmap(typeof(CoreRes).Assembly.GetManifestResourceStream("GALMEZA.UI.Core.Resources.icon_arrow.png")); }
        }
    }
}
