/*
 * Loads the program's icon and images from files embedded in the assembly. Each property asks
 * GetStream for the manifest resource named "VTradeBoss.Resources." plus the file name, then wraps
 * that stream in a new Icon or Bitmap. Nothing is cached, so every read decodes the file again and
 * hands the caller a fresh object.
 */
using System.Drawing;
using System.IO;

namespace VTradeBoss.Properties
{
    /// <summary>
    /// 程序的图片资源。图片是程序集内嵌的 Resources 目录文件（资源名 VTradeBoss.Resources.文件名），
    /// 每次读取都新建一个对象，与资源设计器生成的属性一样。
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The .ico file goes through the same GetStream lookup as the images, so a missing or
        /// misnamed file gives a null stream, and the Icon constructor throws on it.
        /// </summary>
        internal static Icon icon_32_app => new Icon(GetStream("icon_32_app.ico"));

        /// <summary>
        /// Every property here is a getter, not a stored field. Reading icon_order twice decodes
        /// the PNG twice and returns two different Bitmap objects. A caller that swaps normal and
        /// focus images should therefore keep its own references rather than compare against a
        /// fresh property read.
        /// </summary>
        internal static Bitmap expand => GetBitmap("expand.png");
        internal static Bitmap gif_welcome => GetBitmap("gif_welcome.gif");
        internal static Bitmap icon_analysis => GetBitmap("icon_analysis.png");
        internal static Bitmap icon_analysis_focus => GetBitmap("icon_analysis_focus.png");
        internal static Bitmap icon_Asn => GetBitmap("icon_Asn.png");
        internal static Bitmap icon_bar_time => GetBitmap("icon_bar_time.png");
        internal static Bitmap icon_condition_manage_detail_small => GetBitmap("icon_condition_manage_detail_small.png");
        internal static Bitmap icon_condition_manage_detail_small_s => GetBitmap("icon_condition_manage_detail_small_s.png");
        internal static Bitmap icon_exit_focus => GetBitmap("icon_exit_focus.png");
        internal static Bitmap icon_exit_normal => GetBitmap("icon_exit_normal.png");
        internal static Bitmap icon_export_to_excel => GetBitmap("icon_export_to_excel.png");
        internal static Bitmap icon_funds => GetBitmap("icon_funds.png");
        internal static Bitmap icon_funds_focus => GetBitmap("icon_funds_focus.png");
        internal static Bitmap icon_history => GetBitmap("icon_history.png");
        internal static Bitmap icon_history_focus => GetBitmap("icon_history_focus.png");
        internal static Bitmap icon_order => GetBitmap("icon_order.png");
        internal static Bitmap icon_order_focus => GetBitmap("icon_order_focus.png");
        internal static Bitmap icon_position => GetBitmap("icon_position.png");
        internal static Bitmap icon_position_focus => GetBitmap("icon_position_focus.png");
        internal static Bitmap icon_risk => GetBitmap("icon_risk.png");
        internal static Bitmap icon_risk_f => GetBitmap("icon_risk_f.png");
        internal static Bitmap icon_settings_focus => GetBitmap("icon_settings_focus.png");
        internal static Bitmap icon_settings_normal => GetBitmap("icon_settings_normal.png");
        internal static Bitmap icon_trader_details => GetBitmap("icon_trader_details.png");
        internal static Bitmap icon_Traders => GetBitmap("icon_Traders.png");
        internal static Bitmap icon_Traders_focus => GetBitmap("icon_Traders_focus.png");
        internal static Bitmap icon_VTradeBOSS => GetBitmap("icon_VTradeBOSS.png");
        internal static Bitmap logo_login_VTradeBOSS => GetBitmap("logo_login_VTradeBOSS.png");
        internal static Bitmap risk_up => GetBitmap("risk_up.png");

        private static Stream GetStream(string fileName)
        {
            // The lookup is case-sensitive and needs the exact file name with its extension. A
            // resource that is not found comes back as null rather than raising an exception here.
            return typeof(Resources).Assembly.GetManifestResourceStream("VTradeBoss.Resources." + fileName);
        }

        /// <summary>
        /// GDI+ 在图片的整个生命期内都要读这个流（如 GIF 的各帧），所以流不关闭。
        /// </summary>
        private static Bitmap GetBitmap(string fileName)
        {
            // A null stream from a missing resource makes the Bitmap constructor throw, so a wrong
            // name fails on first use of the property rather than at startup.
            return new Bitmap(GetStream(fileName));
        }
    }
}
