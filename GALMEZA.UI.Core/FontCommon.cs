/*
 * Central table of fonts and text colors for forms, menu captions, time bands, buttons, labels,
 * combo boxes, the sidebar, dialogs, text boxes and settings pages. Each Font getter constructs a
 * new Font on every read, so two reads never return the same object, and each caller owns and
 * should dispose the instance it gets. Color getters parse a hex string each time. All fonts use
 * one family string and GraphicsUnit.Pixel, so a size such as 12F means 12 pixels rather than 12
 * points.
 */
using System.Drawing;

namespace GALMEZA.UI.Core
{
    public class FontCommon
    {
        #region 窗体

        /// <summary>
        /// 窗体名称文本
        /// </summary>
        public static Font FormNameFont
        {
            // Each read allocates a new GDI+ font. A caller that paints often can keep one
            // instance and dispose it once, instead of creating one per paint and leaving the
            // dropped ones to finalization.
            get { return new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 窗体名称文本颜色
        /// </summary>
        public static Color FormNameColor
        {
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }
        #endregion 窗体


        #region 首页菜单标题字体样式

        /// <summary>
        /// 右上菜单栏字体－加粗
        /// </summary>
        public static Font FormTitleFontBold
        {
            // Differs from FormTitleFont only in FontStyle.
            get { return new Font("微软雅黑", 14F, FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 右上菜单栏字体
        /// </summary>
        public static Font FormTitleFont
        {
            get { return new Font("微软雅黑", 14F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }


        /// <summary>
        /// 右上菜单栏字体
        /// </summary>
        public static Font CaptionTitleFont
        {
            // Two pixels smaller than the FormTitle pair.
            get { return new Font("微软雅黑", 12F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 右上菜单栏颜色
        /// </summary>
        public static Color CaptionTitleColor
        {
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }

        /// <summary>
        /// 右上菜单栏选各项颜色
        /// </summary>
        public static Color CaptionTitleSelectedColor
        {
            // The caption group has a single font, so within this group's values the selected
            // state differs by color only.
            get { return ColorTranslator.FromHtml("#F3FA22"); }
        }
        #endregion 首页菜单标题字体样式


        #region 时间带

        /// <summary>
        /// 时间带字体 字号14
        /// </summary>
        public static Font TabbarFont
        {
            // TabbarFont and SelectedTabbarFont differ only in style at 14 pixels; TabbarFont2 and
            // SelectedTabbarFont2 are the same pair at 12.
            get { return new Font("微软雅黑", 14F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        ///  时间带字体 字号12
        /// </summary>
        public static Font TabbarFont2
        {
            get { return new Font("微软雅黑", 12F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 时间带字体颜色
        /// </summary>
        public static Color TabbarColor
        {
            // Matches SelectedTabbarColor, so the time band marks selection by weight alone.
            // FontColorCommon.TabbarColor parses another string, so the class a caller references
            // changes the tab color.
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }

        /// <summary>
        /// 时间带粗字体 字号14
        /// </summary>
        public static Font SelectedTabbarFont
        {
            get { return new Font("微软雅黑", 14F, FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 时间带粗字体 字号12
        /// </summary>
        public static Font SelectedTabbarFont2
        {
            get { return new Font("微软雅黑", 12F, FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 时间带粗字体颜色
        /// </summary>
        public static Color SelectedTabbarColor
        {
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }
        #endregion


        #region Button、Label、DataGridView文本

        /// <summary>
        /// 字体
        /// </summary>
        public static Font TextFont
        {
            // Several getters, including TextFont, ChartTextFont, BtnFont, BtnFontRegular,
            // SidebarTitleFont and DefTextBoxFont, pass identical arguments. The objects returned
            // are still distinct, so reference comparison between them fails.
            get { return new Font("微软雅黑", 12F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 字体,小，用于备注栏
        /// </summary>
        public static Font TextFontSmall
        {
            // Same arguments as FormNameFont, BtnFontSmall, ComboxTextFont and SettingPageFont.
            get { return new Font("微软雅黑", 10F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 字体较大
        /// </summary>
        public static Font TextFontBig
        {
            get { return new Font("微软雅黑", 14F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }
        /// <summary>
        /// 字体较大 加粗
        /// </summary>
        public static Font TextFontBigBold
        {
            // Same arguments as FormTitleFontBold and SelectedTabbarFont.
            get { return new Font("微软雅黑", 14F, FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 图表字体
        /// </summary>
        public static Font ChartTextFont
        {
            get { return new Font("微软雅黑", 12F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 文本颜色
        /// </summary>
        public static Color TextColor
        {
            // BtnColor, ComboxTextColor and SidebarTitleColor parse the same string, yet each is
            // its own literal and can be changed alone.
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }

        #endregion Button、Label、DataGridView文本

        #region Button

        /// <summary>
        /// 字体
        /// </summary>
        public static Font BtnFont
        {
            // Equal to BtnFontRegular in every argument; editing one leaves the other unchanged.
            get { return new Font("微软雅黑", 12F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 字体 粗
        /// </summary>
        public static Font BtnFontBold
        {
            // Same arguments as SidebarTitleSelectedFont and SelectedTabbarFont2.
            get { return new Font("微软雅黑", 12F, FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 字体
        /// </summary>
        public static Font BtnFontRegular
        {
            get { return new Font("微软雅黑", 12F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 字体大
        /// </summary>
        public static Font BtnFontBig
        {
            // Same arguments as TextFontBig, TabbarFont, FormTitleFont and MsgTextFont.
            get { return new Font("微软雅黑", 14F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 字体小
        /// </summary>
        public static Font BtnFontSmall
        {
            get { return new Font("微软雅黑", 10F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        public static Color BtnColor
        {
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }

        #endregion Button

        #region 下拉框

        /// <summary>
        /// 下拉框字体
        /// </summary>
        public static Font ComboxTextFont
        {
            // Combo box text is 10 pixels, smaller than the 12-pixel text box font.
            get { return new Font("微软雅黑", 10F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 下拉框字体颜色
        /// </summary>
        public static Color ComboxTextColor
        {
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }

        #endregion 下拉框

        #region 侧边栏

        /// <summary>
        /// 标题
        /// </summary>
        public static Font SidebarTitleFont
        {
            // SidebarTitleFont and SidebarTitleSelectedFont differ only in FontStyle, so swapping
            // them on selection can change the text width.
            get { return new Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 颜色
        /// </summary>
        public static Color SidebarTitleColor
        {
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }

        /// <summary>
        /// 选中字体
        /// </summary>
        public static Font SidebarTitleSelectedFont
        {
            get { return new Font("微软雅黑", 12F, FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 选中字体颜色
        /// </summary>
        public static Color SidebarTitleSelectedColor
        {
            // Unlike the time band, the sidebar marks selection by both weight and color.
            get { return ColorTranslator.FromHtml("#333333"); }
        }

        #endregion 侧边栏

        #region 对话框信息字体

        /// <summary>
        /// 信息字体
        /// </summary>
        public static Font MsgTextFont
        {
            get { return new Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        /// <summary>
        /// 信息字体 较大
        /// </summary>
        public static Font MsgTextFontBig
        {
            // The two dialog fonts are the only 16-pixel sizes in this class.
            get { return new Font("微软雅黑", 16F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }
        /// <summary>
        /// 信息字体 较大 加粗
        /// </summary>
        public static Font MsgTextFontBigBold
        {
            // Differs from MsgTextFontBig only in FontStyle.
            get { return new Font("微软雅黑", 16F, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel); }
        }



        #endregion 对话框信息字体

        #region 输入框字体

        /// <summary>
        /// 输入框字体
        /// </summary>
        public static Font DefTextBoxFont
        {
            get { return new Font("微软雅黑", 12F, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); }
        }

        #endregion 输入框字体

        #region 设置页面字体

        /// <summary>
        /// 设置页面字体
        /// </summary>
        public static Font SettingPageFont
        {
            get { return new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Pixel); }
        }

        #endregion 设置页面字体
    }
}
