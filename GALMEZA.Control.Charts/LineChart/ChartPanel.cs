/*
 * Draws a daily line chart of one ChartModel metric inside the rectangle passed to Draw, and
 * tracks a hovered point for a readout. Refresh swaps in new points and the metric and clears the
 * hover, and SetPoint turns a mouse X into the nearest point index. Draw computes plotRect, which
 * GetX and SetPoint both depend on, so SetPoint selects nothing until Draw has run with a
 * non-empty area. GetValue picks the metric from each point, and FormatValue formats the axis
 * labels and the readout according to ChartDataUnit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GALMEZA.UI.Core;

namespace GALMEZA.Control.Charts.LineChart
{
    /// <summary>
    /// 交易员统计折线图：按日画出 ChartModel 中 ChartDataType 所选的一项，鼠标所在的点显示日期和数值，
    /// 没有点时显示"暂无数据"。
    /// </summary>
    public class ChartPanel : AModule
    {
        #region - 类型定义 -
        /// <summary>
        /// 数据类型
        /// </summary>
        public enum DataType
        {
            /// <summary>
            /// 净盈亏
            /// </summary>
            NPL,
            /// <summary>
            /// 交易胜率
            /// </summary>
            TPR,
            /// <summary>
            /// 交易笔数
            /// </summary>
            TSV,
            /// <summary>
            /// 交易总量
            /// </summary>
            TTV
        }

        /// <summary>
        /// 日期范围，值为天数
        /// </summary>
        public enum DateType
        {
            /// <summary>
            /// Casting gives the day count, for example (int)DateType.D30 is 30.
            /// </summary>
            D7 = 7,
            D14 = 14,
            D30 = 30,
            D90 = 90,
            D365 = 365
        }

        /// <summary>
        /// 数值格式
        /// </summary>
        public enum DataUnit
        {
            /// <summary>
            /// 两位小数
            /// </summary>
            Double2,
            /// <summary>
            /// 百分比，0.1234 显示为 12.34%
            /// </summary>
            Percent,
            /// <summary>
            /// 整数
            /// </summary>
            Int,
            /// <summary>
            /// 金额，万、亿为单位
            /// </summary>
            Turnover
        }
        #endregion

        #region - 变量定义 -
        private readonly Font font;
        /// <summary>
        /// 折线区域，Draw 时按 ClientRectangle 计算，留出左侧刻度、上方读数和下方日期的位置
        /// </summary>
        private Rectangle plotRect;
        #endregion

        #region - 公开属性 -
        /// <summary>
        /// Set separately from ChartDataType, so the caller chooses the format that fits the
        /// metric, such as Percent for TPR.
        /// </summary>
        public DataUnit ChartDataUnit { get; set; }

        public DataType ChartDataType { get; private set; }

        public DateType ChartDateType { get; private set; }

        /// <summary>
        /// 图表的点，按日期顺序
        /// </summary>
        public List<ChartModel> Points { get; private set; } = new List<ChartModel>();

        /// <summary>
        /// 鼠标所在点的序号，没有时为 -1
        /// </summary>
        public int PointIndex { get; private set; } = -1;

        /// <summary>
        /// 鼠标所在点的读数："yyyy-MM-dd  数值"
        /// </summary>
        public string PointText
        {
            get
            {
                // Refresh resets PointIndex to -1, so it never indexes past a newly set list; a
                // point with NPL 1234.5 in Double2 reads as its date, two spaces and 1,234.50.
                return this.PointIndex < 0 ? "" : this.Points[this.PointIndex].CurDate.ToString("yyyy-MM-dd") + "  " +
                                                  this.FormatValue(this.GetValue(this.Points[this.PointIndex]));
            }
        }
        #endregion

        #region - 构造函数 -
        public ChartPanel(System.Windows.Forms.Control control) : base(control)
        {
            this.BackColor = Color.FromArgb(31, 40, 56);
            this.font = FontCommon.ChartTextFont;
        }
        #endregion

        #region - 公开方法 -
        /// <summary>
        /// 换成新的点并重画，鼠标读数清除
        /// </summary>
        public void Refresh(DateType dateType, DataType dataType, List<ChartModel> points)
        {
            this.ChartDateType = dateType;
            this.ChartDataType = dataType;
            this.Points = points;
            this.PointIndex = -1;
            this.Invalidate();
        }

        /// <summary>
        /// 选中横坐标离 location 最近的点
        /// </summary>
        public void SetPoint(Point location)
        {
            var index = -1;
            if (this.Points.Count > 0 && this.plotRect.Width > 0)
            {
                // The mouse offset is scaled to the index range and rounded: with plotRect at X
                // 90, a width of 400 and five points, a mouse at X 250 gives 160 × 4 / 400 = 1.6,
                // which rounds to index 2.
                index = this.Points.Count == 1 ? 0
                    : (int)Math.Round((location.X - this.plotRect.X) * (this.Points.Count - 1) / (float)this.plotRect.Width);
                // Positions left or right of the plot clamp to the first or last point.
                index = Math.Max(0, Math.Min(this.Points.Count - 1, index));
            }
            // Repainting only on an index change stops mouse moves within one point from redrawing
            // the chart.
            if (index != this.PointIndex)
            {
                this.PointIndex = index;
                this.Invalidate();
            }
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            this.ClientRectangle = rect;
            // Margins: 90 px on the left for value labels, 30 px on top for the readout, 30 px on
            // the right and 30 px at the bottom for date labels.
            this.plotRect = new Rectangle(rect.X + 90, rect.Y + 30, rect.Width - 120, rect.Height - 60);
            var textColor = Color.FromArgb(153, 153, 153);
            if (this.Points.Count == 0)
            {
                TextRenderer.DrawText(g, "暂无数据", this.font, rect, textColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                return;
            }

            // The value axis always includes 0; an all-zero series gets the range 0 to 1.
            var values = this.Points.Select(this.GetValue).ToList();
            // For values 5, 12 and 8 the range is 0 to 12; for -3 and -1 it is -3 to 0.
            var max = Math.Max(0, values.Max());
            var min = Math.Min(0, values.Min());
            if (max == min)
            {
                // Without this, the decimal division by max - min below would throw
                // DivideByZeroException.
                max = min + 1;
            }

            g.SmoothingMode = SmoothingMode.HighQuality;
            using (var gridPen = new Pen(Color.FromArgb(50, 60, 78)))
            {
                // Five horizontal grid lines, labelled on the left.
                for (int k = 0; k <= 4; k++)
                {
                    // Line k sits k quarters up from the bottom; with a range of 0 to 12 the
                    // labels read 0, 3, 6, 9 and 12.
                    var y = this.plotRect.Bottom - k * this.plotRect.Height / 4;
                    g.DrawLine(gridPen, this.plotRect.X, y, this.plotRect.Right, y);
                    TextRenderer.DrawText(g, this.FormatValue(min + (max - min) * k / 4), this.font,
                        new Rectangle(rect.X, y - 10, 84, 20), textColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
                }
            }

            var points = new PointF[values.Count];
            for (int i = 0; i < values.Count; i++)
            {
                // A value equal to min lands on plotRect.Bottom and one equal to max lands on
                // plotRect.Top.
                points[i] = new PointF(this.GetX(i),
                    this.plotRect.Bottom - (float)((values[i] - min) / (max - min)) * this.plotRect.Height);
            }

            // At most about seven date labels under the axis.
            var step = Math.Max(1, (values.Count + 6) / 7);
            for (int i = 0; i < values.Count; i += step)
            {
                TextRenderer.DrawText(g, this.Points[i].CurDate.ToString("MM-dd"), this.font,
                    new Rectangle((int)points[i].X - 30, this.plotRect.Bottom + 6, 60, 20), textColor,
                    TextFormatFlags.HorizontalCenter);
            }

            using (var linePen = new Pen(Color.FromArgb(34, 162, 250), 2))
            using (var lineBrush = new SolidBrush(Color.FromArgb(34, 162, 250)))
            {
                // DrawLines needs at least two points, so a single value is drawn as a dot.
                if (points.Length > 1)
                {
                    g.DrawLines(linePen, points);
                }
                else
                {
                    g.FillEllipse(lineBrush, points[0].X - 3, points[0].Y - 3, 6, 6);
                }

                if (this.PointIndex >= 0)
                {
                    var p = points[this.PointIndex];
                    using (var crossPen = new Pen(Color.FromArgb(153, 153, 153)) { DashStyle = DashStyle.Dash })
                    {
                        // A dashed vertical line marks the hovered day across the full plot
                        // height, and the readout goes in the top margin.
                        g.DrawLine(crossPen, p.X, this.plotRect.Y, p.X, this.plotRect.Bottom);
                    }
                    g.FillEllipse(lineBrush, p.X - 4, p.Y - 4, 8, 8);
                    TextRenderer.DrawText(g, this.PointText, this.font, new Point(this.plotRect.X, rect.Y + 6),
                        Color.FromArgb(241, 241, 241));
                }
            }
        }
        #endregion

        #region - 内部方法 -
        private float GetX(int index)
        {
            // Spreads the points evenly from the left edge of plotRect to its right edge, the
            // inverse of SetPoint's mapping; a lone point is centred.
            return this.Points.Count == 1 ? this.plotRect.X + this.plotRect.Width / 2f
                : this.plotRect.X + index * this.plotRect.Width / (float)(this.Points.Count - 1);
        }

        private decimal GetValue(ChartModel model)
        {
            switch (this.ChartDataType)
            {
                case DataType.TPR:
                    return model.ProfitRatio;
                case DataType.TSV:
                    return model.DeliverCount;
                case DataType.TTV:
                    return model.TradeVolumn;
                // DataType.NPL falls here as well.
                default:
                    return model.NPL;
            }
        }

        private string FormatValue(decimal value)
        {
            switch (this.ChartDataUnit)
            {
                case DataUnit.Percent:
                    return value.ToString("0.00%");
                case DataUnit.Int:
                    return value.ToString("N0");
                case DataUnit.Turnover:
                    // Turnover divides by the largest unit reached: 250,000,000 gives 2.50亿,
                    // 35,000 gives 3.50万 and 9,999 stays 9,999.00; negative values are compared by
                    // their absolute size.
                    if (Math.Abs(value) >= 100000000M)
                    {
                        return (value / 100000000M).ToString("N2") + "亿";
                    }
                    return Math.Abs(value) >= 10000M ? (value / 10000M).ToString("N2") + "万" : value.ToString("N2");
                default:
                    return value.ToString("N2");
            }
        }
        #endregion
    }
}
