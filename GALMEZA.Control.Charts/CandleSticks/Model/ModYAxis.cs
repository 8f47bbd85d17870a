/*
 * Draws the price labels on the left or right vertical axis of a candlestick chart pane. Every
 * scale value is read live from the paired chart module, so labels follow that pane's current
 * range and spacing on each repaint. Draw steps from the minimum value in fixed increments,
 * formats each value, and maps it to a vertical pixel position. On the time-share tab for the
 * major chart, labels are coloured against the previous close, and the right axis shows percent
 * change instead of price. When the mouse is over the axis, a boxed label shows the value under
 * the cursor.
 */
using System;
using System.Drawing;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    /// <summary>
    /// 左右Y轴模块
    /// </summary>
    internal class ModYAxis : AModule
    {
        #region - 变量定义 -
        /// <summary>
        /// Shared by every instance because the field is static, so changing it affects all axes at
        /// once.
        /// </summary>
        public static int YAXIS_WIDTH = 55;
        /// <summary>
        /// Chart pane this axis labels; it supplies the range, spacing and cursor state.
        /// </summary>
        private AModChart modChart;
        private Font font;
        private StringFormat stringFormat;
        /// <summary>
        /// Set once in the constructor; it chooses the text alignment in Init and whether Draw
        /// shows percentages.
        /// </summary>
        private Position position;
        #endregion

        #region - 公开属性 -
        public float MaxVal { get { return this.modChart.MaxVal; } }

        public float MinVal { get { return this.modChart.MinVal; } }

        public float HSpacing { get { return this.modChart.HSpacing; } }

        public float FirstSpacing { get { return this.modChart.FirstHSpacing; } }

        public Point MouseMovePoint { get { return this.modChart.MouseMovePoint; } }

        public float SelectedYPrice { get { return this.modChart.SelectedYAxisVal; } }

        /// <summary>
        /// Read from the chart's intraday data on every access; a value of 0 makes Draw use 1 as
        /// the base for percentages.
        /// </summary>
        public float PreClosePrice
        {
            get { return this.Chart.ChartDataManager.MinuteShare.PreClosePrice; }
        }
        #endregion

        #region - 构造函数 -
        public ModYAxis(CandleSticksChart chart, AModChart modChart, Position position)
        {
            this.Chart = chart;
            this.modChart = modChart;
            this.position = position;
            // Init reads position, so position must be assigned before this call.
            this.Init();
        }
        #endregion

        #region - 内部方法 -
        /// <summary>
        /// 初始化操作
        /// </summary>
        private void Init()
        {
            this.font = UI.Core.FontCommon.ChartTextFont;
            // The left axis aligns text to the right, toward the plot area; the right axis aligns
            // text to the left.
            switch (this.position)
            {
                case Position.Left:
                    this.stringFormat = UI.Core.Common.StringFormats.MiddleRight;
                   
                    break;

                case Position.Right:
                    this.stringFormat = UI.Core.Common.StringFormats.MiddleLeft;
                    break;
            }
        }
        #endregion

        #region - 公开方法 -
        public override void Draw(Graphics g, Rectangle rect)
        {
            // Kept so later hit checks and the mouse-label bounds use the rectangle being painted.
            this.ClientRectangle = rect;

            using(SolidBrush brush = new SolidBrush(this.Chart.ForeColor))
            using (SolidBrush redBrush = new SolidBrush(Color.Red))
            using (SolidBrush greenBrush = new SolidBrush(Color.FromArgb(0, 200, 0)))
            {
                SolidBrush textBrush = brush;
                // With zero or negative spacing the loop below would never advance, so nothing is
                // drawn at all.
                if (HSpacing > 0)
                {
                    float diff = MaxVal - MinVal;
                    float x = this.ClientRectangle.Left;
                    float y = this.ClientRectangle.Top;
                    // Measured once and reused to centre every label and to size the hover box.
                    float textHeight = g.MeasureString("0.00%", this.font).Height;

                    // Labels start at FirstSpacing above the minimum and stop before reaching the
                    // maximum, so no label is drawn at MaxVal itself.
                    for (float num = FirstSpacing; num < diff; num = num + HSpacing)
                    {
                        float yVal = this.MinVal + num;
                        string yValue = string.Empty;
                        // Large values are scaled and given a unit suffix. For example, 250000
                        // becomes 25 followed by 万, and 1500000000 becomes 15 followed by 亿.
                        // Values below 10000 keep three decimals.
                        if (yVal >= 1000000000)
                            yValue = string.Format("{0:G5}亿", yVal / 100000000);
                        else if (yVal >= 100000)
                            yValue = string.Format("{0:G5}万", yVal / 10000);
                        else if(yVal >= 10000)
                            yValue = yVal.ToString("F0");
                        else
                            yValue = yVal.ToString("F3");
                       

                        // 分时图修改为涨幅百分比
                        if (TabType.Times == Chart.CurrentTab.Type && (this.modChart is ModChartMajor))
                        {
                            // A tolerance of 0.001 counts values that are nearly equal to the
                            // previous close as unchanged, and those keep the normal text colour.
                            if ((this.MinVal + num) - this.PreClosePrice > 0.001)
                            {
                                textBrush = redBrush;
                            }
                            else if ((this.MinVal + num) - this.PreClosePrice < -0.001)
                            {
                                textBrush = greenBrush;
                            }
                            else
                            {
                                textBrush = brush;
                            }

                            float yPercent = 0;
                            if(this.PreClosePrice == 0)
                            {
                                yPercent = ((this.MinVal + num - 1) / 1) * 100;
                            }
                            else
                            {
                                yPercent = ((this.MinVal + num - this.PreClosePrice) / this.PreClosePrice) * 100;
                            }
                            
                            // Only the right axis switches to a percentage, and it shows the
                            // absolute value, so the colour alone tells rise from fall. The left
                            // axis keeps the price text but still uses the colour.
                            if (Position.Right == this.position)
                                yValue = string.Format("{0:F3}%", Math.Abs(yPercent));
                        }
                       

                        // This maps the value linearly so that num=0 sits at the bottom and
                        // num=diff at the top. For example, with diff=10, num=2.5 and a height of
                        // 200, textY = top + 150 - 0.4·textHeight, which roughly centres the text
                        // on its grid line.
                        float textY = y + ((diff - num) / diff) * this.ClientRectangle.Height - textHeight * 0.4F;
                        var textRect = new RectangleF(x, textY, this.ClientRectangle.Width, textHeight);
                        // Labels that would be clipped by the axis area are skipped rather than
                        // drawn partly.
                        if (textRect.Top < this.ClientRectangle.Top || textRect.Bottom > this.ClientRectangle.Bottom)  // 超出矩形区域直接跳过
                        {
                            continue;
                        }
                        g.DrawString(yValue, this.font, textBrush, textRect, this.stringFormat);
                    }

                    // 处理鼠标移动到Y轴数据
                    if (this.MouseMovePoint != default(Point) && this.MouseMovePoint.Y >= this.ClientRectangle.Top && this.MouseMovePoint.Y <= this.ClientRectangle.Bottom)
                    {
                        // The box is placed around the cursor's Y and spans the axis width.
                        RectangleF rectF = new RectangleF(this.ClientRectangle.Left, this.MouseMovePoint.Y - textHeight / 3.0f - 2, this.ClientRectangle.Width - 1, textHeight + 2);
                        using (SolidBrush fillBrush = new SolidBrush(Color.FromArgb(40, 45, 50)))
                        using (Pen edgePen = new Pen(Color.FromArgb(100, 115, 125)))
                        {
                            g.FillRectangle(fillBrush, rectF);
                            g.DrawRectangle(edgePen, rectF.Left, rectF.Top, rectF.Width, rectF.Height);
                        }

                        // Here the scaled value is rounded to a whole number before the suffix is
                        // added. For example, 123456 becomes 12 followed by 万.
                        string yValue = string.Empty;
                        if (this.SelectedYPrice >= 1000000000)
                            yValue = string.Format("{0:G5}亿", (this.SelectedYPrice / 100000000).ToString("F0"));
                        else if (this.SelectedYPrice >= 100000)
                            yValue = string.Format("{0:G5}万", (this.SelectedYPrice / 10000).ToString("F0"));
                        else if (this.SelectedYPrice >= 10000)
                            yValue = this.SelectedYPrice.ToString("F0");
                        else
                            yValue = this.SelectedYPrice.ToString("F3");

                        // 分时图修改为涨幅百分比
                        if(TabType.Times == Chart.CurrentTab.Type && Position.Right == this.position && this.modChart is ModChartMajor)
                        {
                            // A previous close of 0 falls back to a base of 1 so the division
                            // stays defined.
                            float basePrice = this.PreClosePrice == 0 ? 1 : this.PreClosePrice;
                            float yPercent = ((this.SelectedYPrice - basePrice) / basePrice) * 100;
                            // Negative values already carry their own minus sign. Anything else
                            // gets a "+" prefix.
                            yValue = string.Format("{0}{1:F3}%", (yPercent < 0) ? "" : "+", yPercent);
                        }

                        g.DrawString(yValue, this.font, Brushes.Yellow, rectF, this.stringFormat);
                    }
                }
            }
        }
        #endregion

        #region - 枚举定义 -
        /// <summary>
        /// Y轴坐标值的单位类型
        /// </summary>
        public enum UnitType
        {
            /// <summary>
            /// 浮点数
            /// </summary>
            FloatUnit,
            /// <summary>
            /// 百分比
            /// </summary>
            PercentUnit
        }

        /// <summary>
        /// Which side of the pane the axis sits on.
        /// </summary>
        public enum Position
        {
            /// <summary>
            /// 左侧
            /// </summary>
            Left,

            /// <summary>
            /// 右侧
            /// </summary>
            Right
        }
        #endregion
    }
}
