/*
 * Draws an overview strip of all candles' closing prices as a filled area, marks year changes, and
 * shades the span the major chart currently shows. The visible range (LeftIndex, RightIndex) and
 * the data both come from the major chart module. Mouse input edits that range: MouseDown arms a
 * drag mode from where it lands. MouseMove, while the mouse is captured, turns X positions into
 * candle indexes for ToLeft, LeftMove or RightMove. A click that was not a drag centers the shade
 * on the click point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMEZA.StockLibrary;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    internal class ModTimeAxis : AModule
    {
        #region 变量

        /// <summary>
        /// Source of the data and the visible index range; this class reads them and writes them
        /// back only through its move methods.
        /// </summary>
        private ModChartMajor modChartMajor;      
        /// <summary>
        /// Press offset from the shade's left edge; greater than 0 arms panning. The three drag
        /// fields are reset to -1 whenever the mouse is not captured.
        /// </summary>
        private float downPtToShadowLeft;        
        private float downPtLeftMove;        
        private float downPtRightMove;
        /// <summary>
        /// Set while a drag moves the range, so the MouseClick that ends the drag does not also
        /// recenter the shade.
        /// </summary>
        private bool isCancelClick;
        private Font font;

        #endregion

        #region 公共

        /// <summary>
        /// Unwidened pixel span of the visible range, kept from the last Draw for hit-testing by
        /// the mouse handlers.
        /// </summary>
        public RectangleF ShadeArea;

        public float MaxVal { get; set; }

        public float MinVal { get; set; }

        public float CandleSpacing
        {
            get { return modChartMajor.CandleSpacing; }
        }

        public int LeftIndex
        {
            get { return modChartMajor.LeftIndex; }
        }

        public int RightIndex
        {
            get { return modChartMajor.RightIndex; }
        }

        public List<KPt> KPts
        {
            get
            {
                if (modChartMajor.KPts != null)
                {
                    return modChartMajor.KPts.Data;
                }

                return null;
            }
        }
        #endregion

        #region 构造函数

        public ModTimeAxis(CandleSticksChart chart, ModChartMajor modChartMajor)
        {
            Chart = chart;
            this.modChartMajor = modChartMajor;
            Init();
        } 

        #endregion

        #region 方法

        private void Init()
        {            
            font = FontCommon.TextFont;            
            Chart.MouseMove += Chart_MouseMove;
            Chart.MouseDown += Chart_MouseDown;            
            Chart.MouseClick += Chart_MouseClick;            
        }
        #endregion

        #region 绘制
        /// <summary>
        /// Scales the whole close series into the area between the two Y axes. pts[i + 1] holds
        /// candle i, so the shade edges can be read straight from it.
        /// </summary>
        public override void Draw(Graphics g, Rectangle rect)
        {
            if (KPts == null || KPts.Count <= 0) return;

            rect.X += ModYAxis.YAXIS_WIDTH;
            rect.Width -= ModYAxis.YAXIS_WIDTH * 2;

            this.ClientRectangle = rect;

            // Adds 10% headroom on both sides. Example: closes 10 to 20 give delta 10, then MaxVal
            // 21, MinVal 9 and delta 12.
            MaxVal = KPts.Max(p => p.Close);
            MinVal = KPts.Min(p => p.Close);

            var delta = MaxVal - MinVal;
            MaxVal += delta * 0.1f;
            MinVal -= delta * 0.1f;
            delta = MaxVal - MinVal;

            
            using (var fill = new SolidBrush(Color.FromArgb(60, 65, 75)))
            {
                // A positive delta needs at least two different closes, so cnt - 1 is never zero
                // below. With flat data nothing is drawn and ShadeArea keeps its old value.
                if (delta > 0)
                {
                    var cnt = KPts.Count;
                    var pts = new PointF[cnt + 2];
                    var left = ClientRectangle.Left;
                    pts[0] = new PointF(left, ClientRectangle.Bottom);
                    var maxYear = KPts[0].Time.Year;
                    var yearLefts = new List<float>();
                    for (int i = 0; i < cnt; i++)
                    {
                        pts[i + 1] = new PointF(left + (float)i / (cnt - 1) * ClientRectangle.Width,
                                                ClientRectangle.Bottom - (KPts[i].Close - MinVal) / delta * ClientRectangle.Height);
                        // Adds a flat (year, x) pair each time the year rises; the first year in
                        // the data gets no line.
                        if (maxYear < KPts[i].Time.Year)
                        {
                            maxYear = KPts[i].Time.Year;
                            yearLefts.Add(maxYear);
                            yearLefts.Add(pts[i + 1].X);
                        }
                    }
                    pts[cnt + 1] = new PointF(ClientRectangle.Right, ClientRectangle.Bottom);
                    g.FillPolygon(fill, pts);

                    using (var sbshShade = new SolidBrush(Color.FromArgb(80, 120, 120, 120)))
                    {
                        // Requires LeftIndex and RightIndex to lie within KPts, because they index
                        // pts directly.
                        ShadeArea = new RectangleF(pts[LeftIndex + 1].X, ClientRectangle.Top, pts[RightIndex + 1].X - pts[LeftIndex + 1].X, ClientRectangle.Height);
                        var area = ShadeArea;
                        float ShadowWidth = 1.5f;
                        // Only the drawn copy is widened to 1.5 pixels and centred, so a very
                        // narrow range stays visible while ShadeArea keeps its true width.
                        if (area.Width < ShadowWidth)
                        {
                            area.X = area.Left - (ShadowWidth - area.Width) / 2;
                            area.Width = Math.Min(ShadowWidth, ClientRectangle.Right - area.Left);
                        }
                        g.FillRectangle(sbshShade, area);                        
                    }

                    // Walks the years from the newest backwards and skips any line within 50
                    // pixels of the last one drawn. Example: lines at 400, 370 and 300 draw 400,
                    // skip 370 and draw 300.
                    var lastYearLeft = float.MaxValue;
                    for (int i = yearLefts.Count - 2; i >= 0; i -= 2)
                    {
                        if (lastYearLeft - yearLefts[i + 1] > 50)
                        {
                            lastYearLeft = yearLefts[i + 1];
                            g.DrawLine(Pens.Gray, yearLefts[i + 1], ClientRectangle.Top, yearLefts[i + 1], ClientRectangle.Bottom);

                            var year = yearLefts[i].ToString("F0");
                            var szText = g.MeasureString(year, font);
                            g.DrawString(year, font, Brushes.Gray, yearLefts[i + 1] - szText.Width / 2, ClientRectangle.Top);
                        }
                    }
                }
            }
        }
        #endregion

        #region 事件

        private void Chart_MouseMove(object sender, MouseEventArgs e)
        {
            // Capture holds only while a button is down, so this branch covers drags. Panning wins
            // over the edge grips when MouseDown armed several modes.
            if (Chart.Capture && KPts!=null)
            {
                isCancelClick = true;
                if (downPtToShadowLeft > 0)
                {
                    modChartMajor.ToLeft(CalcFixedLeftIndex(e.X - downPtToShadowLeft));
                    
                }
                else if (downPtLeftMove > 0)
                {
                    modChartMajor.LeftMove(CalcMoveLeftIndex(e.X));
                }
                else if (downPtRightMove > 0)
                {
                    modChartMajor.RightMove(CalcMoveRightIndex(e.X));
                }
                else
                {
                    isCancelClick = false;
                }
            }
            else
            {
                downPtToShadowLeft = -1;                
                downPtLeftMove = -1;                
                downPtRightMove = -1;
            }

            // The cursor hints are only given for K-line data. They use a 3-pixel grip just
            // outside each shade edge.
            if (ClientRectangle.Width > 0 && Chart.CurrentTab.Type == Tab.ChartDataType.Kline)
            {
                //光标显示
                if (ShadeArea.Contains(e.Location))
                {
                    Chart.Cursor = Cursors.SizeAll;
                    return;
                }

                if (e.Y <= ClientRectangle.Bottom && e.Y >= ClientRectangle.Top)
                {
                    if ((e.X <= ShadeArea.Left && e.X >= ShadeArea.Left - 3) || (e.X >= ShadeArea.Right && e.X <= ShadeArea.Right + 3))
                    {
                        Chart.Cursor = Cursors.SizeWE;
                        return;
                    }
                }

                Chart.Cursor = Cursors.Default;
            }
        }

        private void Chart_MouseDown(object sender, MouseEventArgs e)
        {
            Rectangle rct = ClientRectangle;
            // Widened by 3 pixels on each side so an edge grip at either end of the strip can
            // still be pressed.
            rct.X -= 3;
            rct.Width += 6;

            if (rct.Contains(e.Location))
            {
                if (ShadeArea.Contains(e.Location))//中间缩放
                {
                    downPtToShadowLeft = e.X - ShadeArea.Left;
                }

                // A press exactly on the left edge gives a pan offset of 0, which does not arm
                // panning, so it resizes the left side instead.
                if (e.X <= ShadeArea.Left && e.X >= ShadeArea.Left - 3)//左移动
                {
                    downPtLeftMove = e.X;
                }

                if (e.X >= ShadeArea.Right && e.X <= ShadeArea.Right + 3)//右移动
                {
                    downPtRightMove = e.X;
                }
            }
        }

        private void Chart_MouseClick(object sender, MouseEventArgs e)
        {
            if (isCancelClick)
            {
                isCancelClick = false;
                return;
            }

            if (KPts != null)
            {
                if (ClientRectangle.Contains(e.Location))
                {
                    modChartMajor.ToLeft(CalcFixedLeftIndex(e.X - ShadeArea.Width / 2));
                }
            }
        }

        /// <summary>
        /// Clamps the new shade left so the whole shade stays inside the strip, then maps pixels to
        /// a candle index by Count / Width. Example: Left 50, Width 600, 300 candles and curLeft
        /// 350 give (300 / 600) * 300 = 150.
        /// </summary>
        private int CalcFixedLeftIndex(float curLeft)
        {
            return (int)((Math.Min(Math.Max(ClientRectangle.Left, curLeft), ClientRectangle.Right - ShadeArea.Width) - ClientRectangle.Left) / ClientRectangle.Width * KPts.Count);
        }

        /// <summary>
        /// The left edge is clamped between the strip's left and the shade's current right, so it
        /// cannot cross the right edge.
        /// </summary>
        private int CalcMoveLeftIndex(float curLeft)
        {            
            return (int)((Math.Min(Math.Max((float)ClientRectangle.Left, curLeft), ShadeArea.Right) - ClientRectangle.Left) / ClientRectangle.Width * KPts.Count);
        }

        /// <summary>
        /// The right edge is clamped between the shade's current left and the strip's right.
        /// </summary>
        private int CalcMoveRightIndex(float curRight)
        {
            return (int)((Math.Max(Math.Min((float)ClientRectangle.Right, curRight), ShadeArea.Left) - ClientRectangle.Left) / ClientRectangle.Width * KPts.Count);
        }        
        #endregion
    }
}
