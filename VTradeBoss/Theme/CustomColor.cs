using System.Drawing;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;

namespace VTradeBoss.Theme
{
    /// <summary>
    /// 程序用的颜色（深色主题）。已有同一颜色的取自 ColorCommon、FontCommon 和 FontColorCommon。
    /// </summary>
    public class CustomColor
    {
        /// <summary>
        /// 窗体背景
        /// </summary>
        public static Color CrFormBack => ColorCommon.CrFormBack;

        /// <summary>
        /// 汇总区背景
        /// </summary>
        public static Color CrSummaryBack => Color.FromArgb(45, 45, 50);

        /// <summary>
        /// 仪表板背景，也是选中的市场按钮的背景
        /// </summary>
        public static Color CrBarBack => Color.FromArgb(33, 33, 36);

        /// <summary>
        /// 汇总区边框
        /// </summary>
        public static Color CrSummaryBorder => Color.FromArgb(59, 57, 57);

        /// <summary>
        /// 汇总区标题文字
        /// </summary>
        public static Color CrSummaryKey => Color.FromArgb(153, 153, 153);

        /// <summary>
        /// 数值、表头文字
        /// </summary>
        public static Color CrSummaryValue => FontColorCommon.CrLableText3;

        /// <summary>
        /// 按钮背景，也是链接文字的颜色
        /// </summary>
        public static Color CrBtnBack => Color.FromArgb(34, 162, 250);

        /// <summary>
        /// 按钮文字
        /// </summary>
        public static Color CrBtnFore => FontCommon.BtnColor;

        /// <summary>
        /// 选中按钮的鼠标进入背景
        /// </summary>
        public static Color CrBtnMouseEntered => Color.FromArgb(28, 134, 208);

        /// <summary>
        /// 链接文字的鼠标进入颜色
        /// </summary>
        public static Color CrTxtBtnEnter => Color.FromArgb(50, 222, 250);

        /// <summary>
        /// 导航按钮背景
        /// </summary>
        public static Color CrNaviBtnBack => Color.FromArgb(38, 38, 42);

        /// <summary>
        /// 导航按钮鼠标进入背景
        /// </summary>
        public static Color CrNaviBtnMouseEntered => Color.FromArgb(55, 55, 62);

        /// <summary>
        /// 分隔线
        /// </summary>
        public static Color CrDivider => Color.FromArgb(59, 57, 57);

        /// <summary>
        /// 上涨（红色）
        /// </summary>
        public static Color CrRise => FontColorCommon.CrLableTextRise;

        /// <summary>
        /// 下跌（绿色）
        /// </summary>
        public static Color CrFall => FontColorCommon.CrLableTextFall;

        /// <summary>
        /// 表头背景
        /// </summary>
        public static Color CrTableHeader => Color.FromArgb(38, 38, 42);

        /// <summary>
        /// 表格数值
        /// </summary>
        public static Color CrTableValue => FontColorCommon.CrTableContent;

        /// <summary>
        /// 表格负值（绿色）
        /// </summary>
        public static Color CrTableValueDown => FontColorCommon.CrLableTextFall;

        /// <summary>
        /// 奇数行背景
        /// </summary>
        public static Color CrTrBackOdd => Color.FromArgb(36, 36, 40);

        /// <summary>
        /// 偶数行背景
        /// </summary>
        public static Color CrTrBackEven => Color.FromArgb(30, 30, 33);

        /// <summary>
        /// 子表表头背景
        /// </summary>
        public static Color CrSubListHeader => Color.FromArgb(45, 45, 50);
    }
}
