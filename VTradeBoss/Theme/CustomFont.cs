using System.Drawing;
using GALMEZA.UI.Core;

namespace VTradeBoss.Theme
{
    /// <summary>
    /// 程序用的字体，取自 FontCommon 中的同一字体。FontCommon 每次读取都新建字体，这里每个字体只读一次
    /// 并被所有调用者共用（多在绘制代码中读取），调用者不能释放它。
    /// </summary>
    public class CustomFont
    {
        /// <summary>
        /// 普通文本，12 像素
        /// </summary>
        public static Font TextFont { get; } = FontCommon.TextFont;

        /// <summary>
        /// 加粗文本，12 像素
        /// </summary>
        public static Font TextFontBold { get; } = FontCommon.SelectedTabbarFont2;

        /// <summary>
        /// 较大加粗文本，14 像素
        /// </summary>
        public static Font TextFontBigBold { get; } = FontCommon.TextFontBigBold;

        /// <summary>
        /// 表头、选中行和鼠标进入行
        /// </summary>
        public static Font HeaderFont { get; } = FontCommon.SelectedTabbarFont2;

        /// <summary>
        /// 表格内容
        /// </summary>
        public static Font TabbarFont2 { get; } = FontCommon.TabbarFont2;

        public static Font BtnFont { get; } = FontCommon.BtnFont;

        public static Font BtnFontBold { get; } = FontCommon.BtnFontBold;

        public static Font BtnFontBig { get; } = FontCommon.BtnFontBig;

        public static Font BtnFontSmall { get; } = FontCommon.BtnFontSmall;

        /// <summary>
        /// 输入框文本
        /// </summary>
        public static Font MsgTextFont { get; } = FontCommon.MsgTextFont;

        /// <summary>
        /// 对话框文本
        /// </summary>
        public static Font MsgTextFontBig { get; } = FontCommon.MsgTextFontBig;

        /// <summary>
        /// 对话框强调文本
        /// </summary>
        public static Font MsgTextFontBigBold { get; } = FontCommon.MsgTextFontBigBold;

        /// <summary>
        /// 小标签
        /// </summary>
        public static Font IndexLabelFont { get; } = FontCommon.TextFont;

        /// <summary>
        /// 汇总数值
        /// </summary>
        public static Font SummaryFont { get; } = FontCommon.TextFontBig;

        /// <summary>
        /// 标题
        /// </summary>
        public static Font TitleFont { get; } = FontCommon.FormTitleFont;
    }
}
