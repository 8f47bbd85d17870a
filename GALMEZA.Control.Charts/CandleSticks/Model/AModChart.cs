/*
 * Base class for the candlestick chart modules. It holds the K-line series, the indicator series
 * computed from it, and the window and grid layout values used by subclasses, which supply
 * GetChartInfo and DrawGrid. Scrolling and zooming move KPts.LIndex and KPts.RIndex within the
 * data and then invalidate the chart, so the next paint shows the new window. Mouse drag and wheel
 * drive those moves only for modules built with isMinChart false, while every module recomputes
 * its indicators when the chart raises DataChange. Selection and crosshair state is forwarded to
 * the owning chart.
 */
using GALMEZA.Control.Charts.CandleSticks.Component;
using GALMEZA.StockLibrary;
using GALMEZA.UI.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    /// <summary>
    /// K线数据存放每列数据的绘制信息
    /// </summary>
    internal abstract class AModChart : AModule
    {
        /// <summary>
        /// Pixel width of one candle slot. Drag and wheel handling divide pixel distances by it to
        /// get candle counts.
        /// </summary>
        public float CandleSpacing { get; set; }
        public ACmptChart Cmpt { get; set; }
        /// <summary>
        /// K线数据
        /// </summary>
        public virtual ChartData<KPt> KPts { get; set; }
        /// <summary>
        /// 分时K线数据
        /// </summary>
        public virtual ChartData<MinPt> MinPts { get; set; }
        /// <summary>
        /// 技术指标集合
        /// </summary>
        public TechCollection TechCols
        {
            get; set;
        }
        /// <summary>
        /// 右方向空间
        /// </summary>
        public int RightPadding { get; private set; }
        /// <summary>
        /// 窗口中元素的最大价格值
        /// </summary>
        public float MaxVal { get; set; }
        /// <summary>
        /// 窗口中元素的最小价格值
        /// </summary>
        public float MinVal { get; set; }
        /// <summary>
        /// 窗口中第一个元素的索引
        /// </summary>
        public int LeftIndex { get; set; }
        /// <summary>
        /// 窗口中最后一个元素的索引
        /// </summary>
        public int RightIndex { get; set; }
        /// <summary>
        /// 左侧面板中第一条横线距顶部的距离
        /// </summary>
        public int FirstVSpacing { get; set; }
        /// <summary>
        /// 顶部面板中第一条横线的距离左侧边框的距离
        /// </summary>
        public float FirstHSpacing { get; set; }
        /// <summary>
        /// 横线之间的距离
        /// </summary>
        public int VSpacing { get; set; }
        /// <summary>
        /// 竖线之间的距离
        /// </summary>
        public float HSpacing { get; set; }
        /// <summary>
        /// These properties forward to the owning chart, so every module of the same chart reads
        /// and writes one shared selection and crosshair state.
        /// </summary>
        public Point MouseMovePoint { get => Chart.MouseMovePoint; set => Chart.MouseMovePoint = value; }
        public float SelectedYAxisVal { get => Chart.SelectedYAxisVal; set => Chart.SelectedYAxisVal = value; }
        public float SelectedXAxisPos { get => Chart.SelectedXAxisPos; set => Chart.SelectedXAxisPos = value; }
        public KPt SelectedKPt { get => Chart.SelectedKPt; set => Chart.SelectedKPt = value; }
        public List<IndexInfo> CurrentIndexInfo { get => Chart.CurrentIndexInfo; set => Chart.CurrentIndexInfo = value; }
        public MinPt SelectedMinPt { get => Chart.SelectedMinPt; set => Chart.SelectedMinPt = value; }
        public int SelectedIndex { get => Chart.SelectedIndex; set => Chart.SelectedIndex = value; }


        protected Pen gridPen;

        protected int MinHSpacing;
        protected int MinVSpacing;

        /// <summary>
        /// Cleared by every scroll and zoom method below.
        /// </summary>
        protected bool isRight;

        public virtual ChartData<MACD> MacdData { get; set; }
        public virtual ChartData<MA> MAData { get; set; }
        public virtual ChartData<ARBR> ArbrData { get; set; }
        public virtual ChartData<BOLL> BOLLData { get; set; }
        public virtual ChartData<KDJ> KdjData { get; set; }
        public virtual ChartData<RSI> RsiData { get; set; }
        public virtual ChartData<DMA> DmaData { get; set; }
        /// <summary>
        /// X of the last mouse press inside this module, advanced as drag steps are applied. It is
        /// set to -1 once the mouse moves without capture, which stops dragging.
        /// </summary>
        protected float downPtX;
        internal bool IsShowCrossFigure;
        public Tab CurrentTab => Chart.CurrentTab;
        public int CurrentChartCount { get; set; }
        public float AvgChartSpacing { get; set; }
        public float AvgChartWidth { get; set; }

        /// <summary>
        /// Modules built for the minute chart only listen for data changes. K-line modules also
        /// handle mouse press, wheel and move so they can scroll and zoom.
        /// </summary>
        public AModChart(CandleSticksChart chart, bool isMinChart)
        {
            Chart = chart;
            Chart.DataChange += Chart_DataChange;
            if (!isMinChart)
            {
                Chart.MouseDown += Chart_MouseDown;
                Chart.MouseWheel += Chart_MouseWheel;
                Chart.MouseMove += Chart_MouseMove;
            }

            font = FontCommon.TextFont;
            RightPadding = 10;
            MinHSpacing = 27;
            MinVSpacing = 92;
            gridPen = Pens.LightGray;
            IsShowCrossFigure = true;
            timeCount = 0;
        }

        /// <summary>
        /// 向左滚动
        /// </summary>
        /// <param name="left"></param>
        public void ToLeft(int left)
        {
            if (KPts != null && KPts.Data != null)
            {
                //左滚动
                left = Math.Max(0, Math.Min(left, KPts.Data.Count - 1));
                // Shifts RIndex by the same amount LIndex moves, keeping the window width, but
                // caps it at the last item. Example: LIndex 10, RIndex 50 and left 5 give RIndex
                // 45 and LIndex 5.
                KPts.RIndex = Math.Min(KPts.Data.Count - 1, KPts.RIndex - (KPts.LIndex - left));
                KPts.LIndex = Math.Max(0, left);
                isRight = false;
                Chart.Invalidate();
            }
        }
        public void MoveUnit(int unit)
        {
            if (KPts != null && KPts.Data != null)
            {
                // Clamps unit so neither end leaves the data, and the window keeps its width.
                // Example: with 100 items, LIndex 80, RIndex 95 and unit 10, unit becomes 4,
                // giving 84 to 99.
                unit = Math.Min(unit, KPts.Data.Count - 1 - KPts.RIndex);
                unit = Math.Max(unit, 0 - KPts.LIndex);
                KPts.LIndex += unit;
                KPts.RIndex += unit;
                isRight = false;
                Chart.Invalidate();
            }
        }
        public void MoveUnit(int left, int right)
        {
            if (KPts != null && KPts.Data != null)
            {
                // The right end moves first so the clamp on left can use the new RIndex. Left is
                // then held at or above -LIndex and at or below RIndex - LIndex, so LIndex stays
                // between 0 and RIndex.
                right = Math.Min(right, KPts.Data.Count - 1 - KPts.RIndex);
                KPts.RIndex += right;
                left = Math.Max(left, 0 - KPts.LIndex);
                left = Math.Min(left, KPts.RIndex - KPts.LIndex);
                KPts.LIndex += left;
                isRight = false;
                Chart.Invalidate();
            }
        }
        public void LeftMove(int left)
        {
            if (KPts != null && KPts.Data != null)
            {
                // Sets LIndex directly, held between 0 and RIndex.
                KPts.LIndex = Math.Max(0, left);
                KPts.LIndex = Math.Min(KPts.LIndex, KPts.RIndex);
                isRight = false;
                Chart.Invalidate();
            }
        }
        public void RightMove(int right)
        {
            if (KPts != null && KPts.Data != null)
            {
                // Sets RIndex directly, held between LIndex and the last item.
                KPts.RIndex = Math.Min(right, KPts.Data.Count - 1);
                KPts.RIndex = Math.Max(KPts.LIndex, KPts.RIndex);
                isRight = false;
                Chart.Invalidate();
            }
        }

        /// <summary>
        /// Recomputes indicators whenever the chart's data changes.
        /// </summary>
        private void Chart_DataChange(object sender, EventArgs e)
        {
            RefreshDataSource();
        }

        private void Chart_MouseMove(object sender, MouseEventArgs e)
        {
            if (ClientRectangle.Contains(e.Location))
            {
                // While the chart holds mouse capture, the pixel distance since downPtX is turned
                // into whole candles. Dragging right moves the window toward earlier data.
                if (Chart.Capture)
                {
                    // A downPtX of 0 or below means no press inside this module started the drag.
                    if (downPtX > 0)
                    {
                        // Only whole candles move, and downPtX advances by the pixels used, so the
                        // remainder carries into the next move. Example: CandleSpacing 8 and a 20
                        // px drag move 2 candles and advance downPtX by 16, leaving 4 px.
                        int unit = (int)((e.X - downPtX) / CandleSpacing);
                        MoveUnit(-unit);
                        downPtX += unit * CandleSpacing;
                    }
                }
                else
                    downPtX = -1;
            }
        }

        private void Chart_MouseDown(object sender, MouseEventArgs e)
        {
            if (ClientRectangle.Contains(e.Location))
            {
                downPtX = e.X;
            }
        }

        private void Chart_MouseWheel(object sender, MouseEventArgs e)
        {
            if (ClientRectangle.Contains(e.Location))
            {
                if (KPts == null)
                    return;
                // Without a crosshair X position there is no anchor to zoom around.
                if (SelectedXAxisPos <= 0)
                {
                    return;
                }
                // c is the number of visible candles. percent is the share of the plot width, less
                // RightPadding, that lies left of the crosshair.
                int c = RightIndex - LeftIndex + 1;
                float percent = (SelectedXAxisPos - ClientRectangle.Left) / (ClientRectangle.Width - RightPadding);
                int plus = e.Delta > 0 ? 1 : -1;
                // Wheel up removes about 20% of c, split so the side nearer the cursor loses less
                // and the crosshair candle stays put; wheel down adds the same amount. Example: c
                // 100, percent 0.25 and wheel up give leftPlus 5 and rightPlus -15, leaving 80
                // candles.
                int leftPlus = (int)Math.Round(0.2 * plus * percent * c);
                int rightPlus = -(int)Math.Round(0.2 * plus * (1 - percent) * c);
                // With few candles both shares round to 0. Wheel up then cuts off the candles
                // right of the cursor and asks LIndex to move past them, which MoveUnit clamps so
                // the window narrows to one candle. Wheel down widens the window by one candle on
                // each side.
                if (leftPlus == 0 && rightPlus == 0)
                {
                    if (e.Delta > 0)
                    {
                        rightPlus = -(int)((ClientRectangle.Right - RightPadding - SelectedXAxisPos) / CandleSpacing);
                        leftPlus = c + rightPlus;
                    }
                    else
                    {
                        leftPlus = -1;
                        rightPlus = 1;
                    }
                }
                MoveUnit(leftPlus, rightPlus);
            }
        }

        protected abstract void GetChartInfo();
        protected abstract void DrawGrid(Graphics g);

        /// <summary>
        /// Repaints only the owning component when there is one, otherwise the whole chart.
        /// </summary>
        public void CmptInvalidate()
        {
            if (Cmpt != null)
            {
                Cmpt.Invalidate();
            }
            else
            {
                Chart.Invalidate();
            }
        }
        /// <summary>
        /// Picks the indicator to compute from TechCols.Name, using fixed parameters. A missing
        /// series or collection, or a name not listed, computes nothing, but the repaint at the end
        /// still runs.
        /// </summary>
        public void RefreshDataSource()
        {
            if (KPts != null && KPts.Data != null && TechCols != null)
            {
                switch (TechCols.Name)
                {
                    case "MACD":
                        MACDParms macdParms = new MACDParms() { LongN = 26, ShortN = 12, M = 9 };
                        MacdData = IndexData.GetMACD(KPts, macdParms);
                        break;
                    // All three names compute both the MA and the BOLL series.
                    case "MABOLL":
                    case "BOLL":
                    case "MA":
                        MAParms ma = new MAParms() { Ma1 = 5, Ma2 = 10, Ma3 = 20, Ma4 = 60, Ma5 = 120 };
                        MAData = IndexData.GetMA(KPts, ma);
                        BOLLParms boll = new BOLLParms() { N = 20, P = 2 };
                        BOLLData = IndexData.GetBOLL(KPts.Data, boll);
                        break;
                    case "ARBR":
                        ARBRParms arbrParms = new ARBRParms() { M1 = 26, M2 = 70, M3 = 150 };
                        ArbrData = IndexData.GetARBR(KPts.Data, arbrParms);
                        break;
                    case "KDJ":
                        KDJParms kdjParms = new KDJParms() { N = 9, M1 = 3, M2 = 3 };
                        KdjData = IndexData.GetKDJ(KPts.Data, kdjParms);
                        break;
                    case "RSI":
                        RSIParms rsiParms = new RSIParms() { N1 = 6, N2 = 12, N3 = 24 };
                        RsiData = IndexData.GetRSI(KPts.Data, rsiParms);
                        break;
                    case "DMA":
                        DMAParms dMAParms = new DMAParms() { M1 = 10, M2 = 50, M3 = 10 };
                        DmaData = IndexData.GetDMA(KPts.Data, dMAParms);
                        break;
                    default:
                        break;
                }
            }
            this.CmptInvalidate();
        }
        /// <summary>
        /// Grid step for a range val split into count parts. The share is rounded to two
        /// significant digits, and the one-digit rounding replaces it when the two differ by less
        /// than 20% of the share. Example: 37 over 5 gives 7.4, and 7 is within 1.48 of it, so the
        /// step is 7. For 0.765 over 5 the share is 0.153, and 0.15 stays because 0.2 differs from
        /// it by 0.05, more than 0.0306.
        /// </summary>
        protected float CalcHSpacing(float val, int count, float minVal = 0.01f)
        {
            float grid = 0f;
            // A zero range or zero count returns 0 instead of dividing.
            if (val * count == 0)
            {
                return 0;
            }
            float singleVal = val / count;
            // Formatting and parsing use the same current culture, so this rounds to significant
            // digits. G can produce exponent form such as 1.2E+02, which float.Parse reads back.
            grid = float.Parse(singleVal.ToString("G2"));
            float shortApr = float.Parse(singleVal.ToString("G1"));
            if (Math.Abs(shortApr - grid) < singleVal * 0.2)
            {
                grid = shortApr;
            }
            // The step never goes below 0.001, so a negative result also becomes 0.001.
            return Math.Max(0.001F, grid);
        }

        protected long timeCount;
        protected Font font;
    }
}
