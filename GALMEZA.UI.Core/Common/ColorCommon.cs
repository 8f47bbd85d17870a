/*
 * Supplies form and status colours as static getters; those tied to FontColorCommon read its value
 * on each access instead of keeping a copy.
 */
using System.Drawing;

namespace GALMEZA.UI.Core.Common
{
    /// <summary>
    /// 窗体与状态颜色。涨跌和警示颜色取自 FontColorCommon 中的同一颜色。
    /// </summary>
    public class ColorCommon
    {
        /// <summary>
        /// 窗体背景色
        /// </summary>
        public static Color CrFormBack
        {
            // Builds the colour on each read from fixed RGB values, fully opaque.
            get { return Color.FromArgb(27, 27, 27); }
        }

        /// <summary>
        /// 日期左右切换箭头的鼠标进入颜色
        /// </summary>
        public static Color CrSelectLeftRight
        {
            // Shares the table-title selection colour rather than defining its own.
            get { return FontColorCommon.CrTableTitleSelect; }
        }

        /// <summary>
        /// 危险（红色）
        /// </summary>
        public static Color CrRise2
        {
            get { return FontColorCommon.CrLableTextRise; }
        }

        /// <summary>
        /// 警示（黄色）
        /// </summary>
        public static Color CrWarn
        {
            get { return FontColorCommon.CrLableTextYellow; }
        }

        /// <summary>
        /// 安全（绿色）
        /// </summary>
        public static Color CrFall2
        {
            get { return FontColorCommon.CrLableTextFall; }
        }
    }
}
