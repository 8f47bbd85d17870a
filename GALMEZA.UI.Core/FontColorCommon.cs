/*
 * Central table of text colors for tables, buttons, labels, tabs and combo boxes. Each getter
 * parses its hex string through ColorTranslator.FromHtml on every read and returns a fresh Color
 * value, so nothing is cached and nothing needs disposal. Several properties with different names
 * share one string.
 */
using System.Drawing;

namespace GALMEZA.UI.Core
{
    public class FontColorCommon
    {
        /// <summary>
        /// 标题颜色 No.1
        /// </summary>
        public static Color CrTableTitle1
        {
            // CrButtonText1, CrLableText1 and TabbarColor parse this same string, but each is a
            // separate literal, so changing one leaves the others as they are.
            get { return ColorTranslator.FromHtml("#666D89"); }
        }

        /// <summary>
        /// 标题颜色 No.2
        /// </summary>
        public static Color CrTableTitle2
        {
            // Shares its string with CrButtonText2 and CrLableText2.
            get { return ColorTranslator.FromHtml("#BBBFCF"); }
        }

        /// <summary>
        /// 内容颜色
        /// </summary>
        public static Color CrTableContent
        {
            // Content text has a string of its own that no other property here repeats.
            get { return ColorTranslator.FromHtml("#D1D8E1"); }
        }

        /// <summary>
        /// 标题选中颜色
        /// </summary>
        public static Color CrTableTitleSelect
        {
            // SelectedTabbarColor parses the same string, so a selected table title and a selected
            // tab match.
            get { return ColorTranslator.FromHtml("#3379F3"); }
        }

        /// <summary>
        /// 按钮文本色No.1
        /// </summary>
        public static Color CrButtonText1
        {
            get { return ColorTranslator.FromHtml("#666D89"); }
        }

        /// <summary>
        /// 按钮文本色No.2
        /// </summary>
        public static Color CrButtonText2
        {
            get { return ColorTranslator.FromHtml("#BBBFCF"); }
        }

        /// <summary>
        /// 按钮文本色No.3
        /// </summary>
        public static Color CrButtonText3
        {
            // CrLableText3 and CrCombox use the same string.
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }

        /// <summary>
        /// 标签文本色No.1
        /// </summary>
        public static Color CrLableText1
        {
            get { return ColorTranslator.FromHtml("#666D89"); }
        }

        /// <summary>
        /// 标签文本色No.2
        /// </summary>
        public static Color CrLableText2
        {
            get { return ColorTranslator.FromHtml("#BBBFCF"); }
        }

        /// <summary>
        /// 标签文本色No.3
        /// </summary>
        public static Color CrLableText3
        {
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }

        /// <summary>
        /// 标签文本色 红色
        /// </summary>
        public static Color CrLableError
        {
            // CrLableError and CrLableTextRise parse one string, so error text and rising values
            // look alike.
            get { return ColorTranslator.FromHtml("#F14343"); }
        }

        /// <summary>
        /// 标签文本色 绿色
        /// </summary>
        public static Color CrLableTextFall
        {
            get { return ColorTranslator.FromHtml("#3FB776"); }
        }

        /// <summary>
        /// 标签文本色 红色
        /// </summary>
        public static Color CrLableTextRise
        {
            get { return ColorTranslator.FromHtml("#F14343"); }
        }

        /// <summary>
        /// 标签文本色 黄色
        /// </summary>
        public static Color CrLableTextYellow
        {
            // Like CrTableContent, CrLableTextFall and ExplanColor, this string appears only once
            // here.
            get { return ColorTranslator.FromHtml("#F9AB22"); }
        }

        /// <summary>
        /// Tab文本色 文字颜色
        /// </summary>
        public static Color TabbarColor
        {
            // FontCommon also defines a TabbarColor with another string, so the class a caller
            // names decides the tab text color.
            get { return ColorTranslator.FromHtml("#666D89"); }
        }

        /// <summary>
        /// Tab选择 文字颜色
        /// </summary>
        public static Color SelectedTabbarColor
        {
            get { return ColorTranslator.FromHtml("#3379F3"); }
        }

        /// <summary>
        /// 下拉框 文字颜色
        /// </summary>
        public static Color CrCombox
        {
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }

        /// <summary>
        /// Explan
        /// </summary>
        public static Color ExplanColor
        {
            get { return ColorTranslator.FromHtml("#E0E5EC"); }
        }
    }
}
