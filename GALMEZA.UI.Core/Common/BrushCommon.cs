using System.Drawing;

namespace GALMEZA.UI.Core.Common
{
    /// <summary>
    /// 常用画刷，颜色取自 FontColorCommon。每个画刷只建一次并被所有调用者共用（DecimalDisplay
    /// 会保存它们），调用者不能修改或释放它。
    /// </summary>
    public class BrushCommon
    {
        /// <summary>
        /// 上涨（红色）
        /// </summary>
        public static Brush RiseBrush { get; } = new SolidBrush(FontColorCommon.CrLableTextRise);

        /// <summary>
        /// 平盘（白色）
        /// </summary>
        public static Brush FairBrush { get; } = new SolidBrush(FontColorCommon.CrLableText3);

        /// <summary>
        /// 下跌（绿色）
        /// </summary>
        public static Brush FallBrush { get; } = new SolidBrush(FontColorCommon.CrLableTextFall);

        /// <summary>
        /// 标签文本
        /// </summary>
        public static Brush LabelBrush { get; } = new SolidBrush(FontColorCommon.CrLableText2);

        /// <summary>
        /// 标签错误文本（红色）
        /// </summary>
        public static Brush LabelErrorBrush { get; } = new SolidBrush(FontColorCommon.CrLableError);

        /// <summary>
        /// 警示文本（黄色）
        /// </summary>
        public static Brush WarnContentBrush { get; } = new SolidBrush(FontColorCommon.CrLableTextYellow);

        /// <summary>
        /// 说明框背景
        /// </summary>
        public static Brush ExplanBackBrush { get; } = new SolidBrush(FontColorCommon.ExplanColor);

        /// <summary>
        /// 说明框文本
        /// </summary>
        public static Brush ExplanFontBrush { get; } = new SolidBrush(FontColorCommon.CrLableText1);
    }
}
