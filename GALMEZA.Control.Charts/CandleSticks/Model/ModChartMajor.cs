/*
 * Renders the main price pane of a stock chart with GDI+, either as candlesticks for a bar-type
 * tab or as a filled intraday price line for a minute tab, and adds a hover crosshair with a data
 * tooltip. Draw is the entry point and runs a fixed sequence. GetChartInfo fixes the visible index
 * range, the value range and the record indexes that get time grid lines. DrawGrid turns those
 * into lines and fills VGrid, DrawPoints paints the series and builds ptArr, and the technical
 * indicators are then drawn on the same MaxVal and MinVal. After painting, Draw maps
 * MouseMovePoint back to a record, using ptArr in the minute view, so DrawPoints must run earlier
 * in the same call. The stages share inherited state such as ClientRectangle, MaxVal, MinVal,
 * LeftIndex, RightIndex and CandleSpacing, each reading what the previous one set.
 */
using GALMEZA.StockLibrary;
using GALMEZA.UI.Core.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    /// <summary>
    /// 实际绘图类
    /// </summary>
    class ModChartMajor : AModChart
    {
        #region Properties

        /// <summary>
        /// 信号绘制器
        /// </summary>
        private static IDrawSignal<ModChartMajor> _SignalDrawer;

        /// <summary>
        /// 信号绘制器
        /// </summary>
        public static IDrawSignal<ModChartMajor> SignalDrawer
        {
            // The drawer is held in a static field, so every ModChartMajor instance reads the same
            // object; the getter only returns it and creates nothing.
            get
            {
                return _SignalDrawer;
            }
        }

        /// <summary>
        /// 是否显示信号绘制器
        /// </summary>
        public bool EnableShowSignal
        {
            get
            {
                // The flag lives on the shared static drawer, so reading it reports whatever any
                // instance last set.
                return SignalDrawer.EnableShowSignal;
            }
            set
            {
                // Writing here changes the flag on the shared drawer and so affects every chart
                // that uses it, not only this instance.
                SignalDrawer.EnableShowSignal = value;
            }
        }


        /// <summary>
        /// K线图红色
        /// </summary>
        public static Color KLRedColor = Color.Red;

        /// <summary>
        /// K线图绿色
        /// </summary>
        public static Color KLGreenColor = Color.FromArgb(0, 200, 0);

        /// <summary>
        /// K线图默认的每一根K线宽度
        /// </summary>
        private readonly int defaultKptWidth = 18;

        /// <summary>
        /// 纵向分割线
        /// </summary>
        public Dictionary<float, DateTime[]> VGrid { get; private set; }

        /// <summary>
        /// 横坐标有时间的坐标点索引
        /// </summary>
        private List<int> vRecordIndex = new List<int>();

        /// <summary>
        /// 分时图绘制点
        /// </summary>
        public PointF[] ptArr;

        /// <summary>
        /// 分时图绘制点中附加的边界点数量
        /// </summary>
        public int ptArrCount = 4;

        #endregion


        #region 保存生成的当前数据

        /// <summary>
        /// Symbol of the chart this model was built for; copied from the owning chart in the
        /// constructor and refreshed at the start of each Draw.
        /// </summary>
        internal string currentSymbol;
        #endregion

        #region Constructor

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="chart">绘图类</param>
        /// <param name="techCollection">技术指标类</param>
        /// <param name="isMinChart">是否是分时图</param>
        public ModChartMajor(CandleSticksChart chart, TechCollection techCollection = null, bool isMinChart = false)
        : base(chart, isMinChart)
        {
            // Start with the default 18-pixel bar pitch; GetChartInfo later replaces CandleSpacing
            // with the pitch that fits the visible bars into the plot width, and also uses the 18
            // to decide how many bars a reset window shows.
            CandleSpacing = defaultKptWidth;
            TechCols = techCollection;
            VGrid = new Dictionary<float, DateTime[]>();
            // Keep the owning chart so Draw can re-read its current symbol and its TimeShareType,
            // which switches the minute view between time-axis positioning and plain index
            // positioning.
            currentSymbol = chart.currentSymbol;
            candleSticksChart = chart;
            // In this class the generator is used only to add a 0 to 4 pixel jitter to the
            // tooltip's vertical clamps in Draw.
            rand = new Random();

        }

        /// <summary>
        /// 计时器执行
        /// </summary>
        /// <param name="obj"></param>
        private void TimerFunc(object obj)
        {
            // Each invocation adds one to the inherited timeCount.
            timeCount++;
        }

        private CandleSticksChart candleSticksChart;

        private Random rand;
        #endregion

        #region Method
        /// <summary>
        /// 绘制图形
        /// </summary>
        /// <param name="g">画布</param>
        /// <param name="rect">绘制区域</param>
        public override void Draw(Graphics g, Rectangle rect)
        {
            // Refresh the symbol first, so it is current even when the method returns early below.
            this.currentSymbol = this.candleSticksChart.currentSymbol;
            // An empty or inverted drawing area draws nothing and leaves ClientRectangle, the
            // selection and ptArr as they were.
            if (rect.Height <= 0 || rect.Width <= 0)
            {
                return;
            }
            // GetChartInfo, DrawGrid, DrawPoints and the hit testing all measure against
            // ClientRectangle, so it has to be set before any of them.
            ClientRectangle = rect;
            // Stop when the series for the active tab is missing; tab types other than Kline and
            // Minute skip this check.
            switch (CurrentTab.Type)
            {
                case Tab.ChartDataType.Kline:
                    if (null == KPts || null == KPts.Data)
                    {
                        return;
                    }
                    break;
                case Tab.ChartDataType.Minute:
                    if (null == MinPts || null == MinPts.Data)
                    {
                        return;
                    }
                    break;
            }

            // With no records there is nothing to scale or draw.
            if ((CurrentTab.Type == Tab.ChartDataType.Kline ? KPts.Data.Count : MinPts.Data.Count) <= 0)
            {
                return;
            }
            // The order matters: GetChartInfo sets the indexes, spacing and value range that
            // DrawGrid and DrawPoints read, and DrawPoints fills ptArr, which the minute hover
            // code below depends on.
            GetChartInfo();
            DrawGrid(g);
            DrawPoints(g);

            //绘制技术指标
            if (null != TechCols && null != TechCols.Techs)
            {
                // Indicators are drawn after the price series, so they paint on top, and each is
                // handed the pane's final MaxVal and MinVal so its lines share the price scale.
                foreach (var index in TechCols?.Techs)
                {
                    //设置参数传递
                    index.MaxVal = MaxVal;
                    index.MinVal = MinVal;
                    index.Draw(g, rect);
                }
            }


            // Bar hit-testing works from the right edge of the plot area: dis is how far the mouse
            // sits left of plotRight, clamped at zero when the mouse is over the right padding.
            float mouseX = MouseMovePoint.X;
            float plotRight = ClientRectangle.Right - RightPadding;
            float dis = Math.Max(0, plotRight - mouseX);
            // Y of the selected point on the minute line; it is set only on the TimeShareType path
            // and is later used to place the hover dot.
            float downY = 0f;
            //保存当前选中鼠标悬浮的数据
            #region 根据传成进来的参数，来保存数据
            //如果是分时图
            if (CurrentTab.Type == Tab.ChartDataType.Minute)
            {
                if (MinPts != null && MinPts.Data != null && MinPts.Data.Count > 0)
                {
                    // The slot count is MinPts.Count when that is set, otherwise the number of
                    // records, plus one spare slot; it matches the pitch DrawPoints and DrawGrid
                    // use, so the hover lands on the drawn points.
                    var cnt = (MinPts.Count > 0 ? MinPts.Count : MinPts.Data.Count);
                    cnt += 1;
                    var m_spa = (float)ClientRectangle.Width / cnt;
                    // Slot under the mouse. Example: a 400-pixel width with 199 records plus one
                    // gives m_spa 2, so a mouse 51 pixels right of Left gives hIndex 25.
                    int hIndex = (int)((MouseMovePoint.X - ClientRectangle.Left) / m_spa);

                    //计算该时间点的位置 ClientRectangle.Left+hIndex*m_spa + m_spa*0.5
                    if (candleSticksChart.TimeShareType != null)
                    {
                        // Take the first drawn point at or right of the mouse. PointF is a struct,
                        // so when no point qualifies FirstOrDefault returns the (0,0) point and
                        // IsEmpty is true.
                        PointF checkPt = ptArr.FirstOrDefault(a => a.X >= MouseMovePoint.X);

                        int realIndex = 0;
                        if (checkPt.IsEmpty)
                        {
                            // The mouse is past the last point, so the crosshair snaps to the end
                            // of the line.
                            SelectedXAxisPos = ptArr.Last().X;

                            downY = ptArr.Last().Y;
                            // After DrawPoints the last two slots of ptArr hold copies of the last
                            // data point, and IndexOf returns the first match, so realIndex
                            // resolves to the last data point's slot rather than the array end.
                            realIndex = Array.IndexOf(ptArr, ptArr.Last());

                        }
                        else
                        {
                            // Inside the line the crosshair follows the mouse freely, except that
                            // left of the first point it sticks to that point's X.
                            SelectedXAxisPos = (MouseMovePoint.X >= ptArr[0].X ? mouseX : ptArr[0].X);

                            downY = checkPt.Y;

                            // Record i sits at slot i + ptArrCount/2, that is i + 2, so the record
                            // is realIndex - 2. Slots 0 and 1 are copies of slot 2, so a hit at
                            // the start of the line resolves to slot 0, which the Math.Max clamp
                            // turns into record 0.
                            realIndex = Array.IndexOf(ptArr, checkPt);

                        }
                        //解决上一个交易日取值异常
                        SelectedMinPt = MinPts.Data[Math.Max(0, realIndex - ptArrCount / 2)];

                    }
                    else
                    {
                        // Without a time axis, X snaps to the centre of the slot under the mouse,
                        // capped at the last record; continuing the example, hIndex 25 gives Left
                        // + 25.5 * 2 = Left + 51.
                        SelectedXAxisPos = ClientRectangle.Left + (Math.Min(MinPts.Data.Count - 1, hIndex) + 0.5f) * m_spa;

                        // The snapped X is turned back into a record: 51 / 400 * 200 = 25.5,
                        // truncated to 25, then clamped into 0 .. Count - 1.
                        SelectedMinPt = MinPts.Data[Math.Min(MinPts.Data.Count - 1, Math.Max(0, (int)((SelectedXAxisPos - ClientRectangle.Left) / ClientRectangle.Width * cnt)))];
                    }


                    // Only while the mouse is inside the pane does its Y give a price; outside,
                    // the previous SelectedYAxisVal is kept.
                    if (ClientRectangle.Contains(MouseMovePoint))
                    {
                        // Linear inverse of the price-to-pixel mapping: the bottom edge is MinVal
                        // and the top edge MaxVal, so a mouse halfway up reads (MaxVal + MinVal) /
                        // 2.
                        SelectedYAxisVal = MinVal + (ClientRectangle.Bottom - MouseMovePoint.Y) / (float)ClientRectangle.Height * (MaxVal - MinVal);
                    }
                }
            }
            else if (KPts != null && KPts.Data != null)
            {
                List<KPt> ks = KPts.Data;

                // index is the number of whole bar pitches between the mouse and plotRight, e.g.
                // CandleSpacing 10 and dis 27 give index 2.
                int index = (int)(dis / CandleSpacing);
                int step = 1;
                //获取当前选中区域值
                //判断当前是否处于坐标轴范围内
                while (index >= 0 && index <= RightIndex - LeftIndex)
                {
                    // The remainder inside the bar is 27 - 2 * 10 = 7, which lies in 0 ..
                    // CandleSpacing, so the first pass normally matches; otherwise the step of -1
                    // lowers index one bar at a time. When the mouse is left of the visible bars,
                    // index exceeds RightIndex - LeftIndex, the loop never runs and the earlier
                    // selection stays.
                    float t_left = dis - index * CandleSpacing;
                    if (t_left >= 0 && t_left <= CandleSpacing)
                    {
                        // The crosshair X sits 40% of a pitch left of the bar's right boundary:
                        // with plotRight 500 the example gives 500 - 20 - 4 = 476.
                        SelectedXAxisPos = plotRight - index * CandleSpacing - (float)(CandleSpacing * 0.8) / 2;
                        // Bars are counted from the right, so the selected record is RightIndex
                        // minus index.
                        SelectedIndex = RightIndex - index;
                        // The bound check leaves SelectedKPt unchanged when the computed index
                        // falls outside the data.
                        if (SelectedIndex < KPts.Data.Count && SelectedIndex >= 0)
                        {
                            SelectedKPt = ks[SelectedIndex];
                        }

                        // With the mouse outside the pane the bar is still selected, but no price
                        // is read from its Y.
                        if (!ClientRectangle.Contains(MouseMovePoint))
                        {
                            break;
                        }

                        SelectedYAxisVal = MinVal + (ClientRectangle.Bottom - MouseMovePoint.Y) / (float)ClientRectangle.Height * (MaxVal - MinVal);
                        break;
                    }
                    else
                    {
                        step = -1;
                    }
                    index += step;
                }

                #region 获得技术指标值，用于十字光标显示
                // Indicator readouts for the crosshair are gathered only for tabs other than
                // MinShare, and only when the collection is named MA or BOLL.
                if (CurrentTab.Process != Tab.DataProcess.MinShare)
                {
                    if (TechCols != null && TechCols.Name == "MA")
                    {
                        // Each value is read at SelectedIndex, so MAData.Data is indexed in step
                        // with KPts.Data.
                        if (MAData != null && MAData.Data != null)
                        {
                            IndexInfo ma5 = new IndexInfo();
                            ma5.IndexColor = System.Drawing.ColorTranslator.FromHtml("#DD9537");
                            // The labels are fixed as MA5, MA10, MA20 and MA60 while the values
                            // come from Ma1 to Ma4, each formatted to two decimals with its own
                            // colour.
                            ma5.IndexTxt = "MA5：" + MAData.Data[SelectedIndex].Ma1.ToString("F2");
                            IndexInfo ma10 = new IndexInfo();
                            ma10.IndexColor = System.Drawing.ColorTranslator.FromHtml("#039BE5");
                            ma10.IndexTxt = "MA10：" + MAData.Data[SelectedIndex].Ma2.ToString("F2");
                            IndexInfo ma20 = new IndexInfo();
                            ma20.IndexColor = System.Drawing.ColorTranslator.FromHtml("#E070C7");
                            ma20.IndexTxt = "MA20：" + MAData.Data[SelectedIndex].Ma3.ToString("F2");
                            IndexInfo ma60 = new IndexInfo();
                            ma60.IndexColor = System.Drawing.ColorTranslator.FromHtml("#9A83FF");
                            ma60.IndexTxt = "MA60：" + MAData.Data[SelectedIndex].Ma4.ToString("F2");
                            // The four entries are appended in display order to the inherited
                            // CurrentIndexInfo list.
                            CurrentIndexInfo.Add(ma5);
                            CurrentIndexInfo.Add(ma10);
                            CurrentIndexInfo.Add(ma20);
                            CurrentIndexInfo.Add(ma60);
                        }
                    }
                    else if (TechCols != null && TechCols.Name == "BOLL")
                    {
                        if (BOLLData != null && BOLLData.Data != null)
                        {
                            // Same pattern for the BOLL collection: middle, upper and lower values
                            // at SelectedIndex, two decimals, each with its own colour.
                            IndexInfo mid = new IndexInfo();
                            mid.IndexColor = ColorTranslator.FromHtml("#9A83FF");
                            mid.IndexTxt = "MID：" + BOLLData.Data[SelectedIndex].Mid.ToString("F2");
                            IndexInfo upper = new IndexInfo();
                            upper.IndexColor = ColorTranslator.FromHtml("#DBD23E");
                            upper.IndexTxt = "UPPER：" + BOLLData.Data[SelectedIndex].Upper.ToString("F2");
                            IndexInfo lower = new IndexInfo();
                            lower.IndexColor = ColorTranslator.FromHtml("#1CD7D7");
                            lower.IndexTxt = "LOWER：" + BOLLData.Data[SelectedIndex].Lower.ToString("F2");
                            // Entries are appended in the order MID, UPPER, LOWER.
                            CurrentIndexInfo.Add(mid);
                            CurrentIndexInfo.Add(upper);
                            CurrentIndexInfo.Add(lower);
                        }
                    }
                }
                #endregion
            }
            #endregion

            //绘制十字坐标线
            if (SelectedXAxisPos > 0 && IsShowCrossFigure)
            {
                // One pen with a 3-4-8-4 dash pattern draws both crosshair lines and is disposed
                // after them.
                using (Pen thickDashedPen = new Pen(Color.Gray)
                {
                    DashStyle = System.Drawing.Drawing2D.DashStyle.Custom,
                    DashPattern = new float[] { 3, 4, 8, 4 }
                })
                {
                    // The vertical line is kept at X 55 or more, and the clamped value also moves
                    // the tooltip and the hover dot.
                    if (SelectedXAxisPos < 55)
                    {
                        SelectedXAxisPos = 55;
                    }
                    g.DrawLine(thickDashedPen, SelectedXAxisPos, ClientRectangle.Top, SelectedXAxisPos, ClientRectangle.Bottom);
                    // The horizontal line follows the mouse only while its Y is within the pane's
                    // vertical extent.
                    if (MouseMovePoint.Y >= ClientRectangle.Top && MouseMovePoint.Y <= ClientRectangle.Bottom)
                        g.DrawLine(thickDashedPen, ClientRectangle.Left, MouseMovePoint.Y, ClientRectangle.Right, MouseMovePoint.Y);
                }
                #region 绘制十字光标效果*******************

                //获取该点的Y坐标位置
                float value = CurrentTab.Type == Tab.ChartDataType.Kline ? SelectedKPt.Close : SelectedMinPt.Close;
                // Pixel Y of the selected close on the series scale: a close at MinVal maps to
                // Bottom and one at MaxVal to Top.
                float downYAxt = ClientRectangle.Bottom - (value - MinVal) / (MaxVal - MinVal) * ClientRectangle.Height;
                //分时图加上当前点的原点
                if (CurrentTab.Type == Tab.ChartDataType.Minute)
                {
                    // Radius of the 6-pixel dot that marks the hovered point on the minute line.
                    int r = 3;
                    using (var brush = new SolidBrush(Color.FromArgb(0, 155, 255)))
                    {
                        // With a time axis the dot uses downY taken from ptArr; otherwise it uses
                        // the computed downYAxt.
                        if (candleSticksChart.TimeShareType != null)
                        {
                            g.FillEllipse(brush, SelectedXAxisPos - r, downY - r, 2 * r, 2 * r);
                        }
                        else
                        {
                            g.FillEllipse(brush, SelectedXAxisPos - r, downYAxt - r, 2 * r, 2 * r);
                        }

                    }
                }
                #endregion
                #region 绘制TooTip
                //画tooltip  
                float tooltipWid = 110; float tooltipHei = 168;
                // The minute tooltip has fewer rows, so it is smaller: 100 by 118 instead of 110
                // by 168.
                if (CurrentTab.Type == Tab.ChartDataType.Minute)
                {
                    tooltipWid = 100; tooltipHei = 118;
                }
                // Place the tooltip 5 pixels left of the crosshair; if that would cross the pane's
                // left edge, flip it to 6 pixels right of the crosshair.
                float tipXAxis = SelectedXAxisPos - tooltipWid - 5;
                if (tipXAxis < ClientRectangle.Left)
                {
                    tipXAxis = SelectedXAxisPos + 6;
                }

                // Centre the tooltip vertically on the selected close, then clamp it into the
                // pane.
                float tipYAxis = downYAxt;
                tipYAxis -= tooltipHei / 2;
                // Each clamp moves by a random 0 to 4 pixels (Random.Next(5) excludes 5), so the
                // box can shift slightly between repaints near the pane edges.
                tipYAxis = Math.Min(tipYAxis, ClientRectangle.Bottom - tooltipHei - rand.Next(5));
                tipYAxis = Math.Max(tipYAxis, ClientRectangle.Top + rand.Next(5));

                // A final floor keeps the tooltip's left edge at X 65 or more, even after the
                // flip.
                if (tipXAxis < 65)
                {
                    tipXAxis = 65;
                }
                // DrawToopTip rejects a box taller than the pane, so on a short pane no tooltip
                // appears.
                DrawToopTip(g, new RectangleF(tipXAxis, tipYAxis, tooltipWid, tooltipHei));//画tooltip 
                #endregion

            }


        }

        /// <summary>
        /// 获取绘图信息
        /// </summary>
        protected override void GetChartInfo()
        {
            // Start from the opposite extremes so the first Math.Max and Math.Min calls adopt real
            // values.
            MaxVal = float.MinValue;
            MinVal = float.MaxValue;

            if (CurrentTab.Type == Tab.ChartDataType.Kline) //从PG.StockLibrary.KPt 类中获取图表线条如开 收 盘 项数据集合
            {
                List<KPt> ks = KPts.Data;
                // The stored window is reset when it is inverted or points outside the data.
                if (KPts.LIndex > KPts.RIndex || KPts.LIndex >= ks.Count || KPts.RIndex >= ks.Count
                     || KPts.RIndex < 0 || KPts.LIndex < 0)
                {
                    if (ks.Count > 0)
                    {
                        // Reset to the newest bars, as many 18-pixel bars as fit in the plot
                        // width. With Width - RightPadding = 900, count is 50, so 120 records give
                        // LIndex 70 and RIndex 119; with fewer records the window starts at 0.
                        KPts.RIndex = ks.Count - 1;
                        int count = (ClientRectangle.Width - RightPadding) / defaultKptWidth;
                        KPts.LIndex = Math.Max(0, ks.Count - count);
                    }
                }
                LeftIndex = KPts.LIndex;
                // A left index of -1 takes the value range from the minute closes instead; on this
                // path the method returns early when the minute list is null.
                if (LeftIndex == -1)
                {
                    List<MinPt> ms = MinPts.Data;
                    if (ms == null)
                    {
                        return;
                    }
                    MaxVal = Math.Max(MaxVal, ms.Max(p => p.Close));
                    MinVal = Math.Min(MinVal, ms.Min(p => p.Close));
                }
                RightIndex = KPts.RIndex;
                // If the window ended on the newest bar last time and the control does not hold
                // mouse capture, MoveUnit is called with the number of bars beyond RightIndex, so
                // the view keeps following newly added data.
                if (!Chart.Capture && isRight && RightIndex != KPts.Data.Count - 1)
                {
                    MoveUnit(KPts.Data.Count - RightIndex-1);
                }
                // Record whether the window now ends on the last bar; the check above reads this
                // on the next call.
                if (RightIndex == KPts.Data.Count - 1)
                {
                    isRight = true;
                }
                else
                {
                    isRight = false;
                }
                // Bar geometry for the visible window. Example: 50 bars in a 900-pixel plot width
                // give CandleSpacing 18, AvgChartSpacing 3.6 and AvgChartWidth (900 - 180) / 50 =
                // 14.4.
                CurrentChartCount = RightIndex - LeftIndex + 1;
                CandleSpacing = (float)(ClientRectangle.Width - RightPadding) / CurrentChartCount;//求出k线间隔=(有效画图区域-右侧留置位置)/k线根数
                AvgChartSpacing = CandleSpacing * 0.2f;//平均k线间隔=k线间隔0.2
                AvgChartWidth = (ClientRectangle.Width - RightPadding - AvgChartSpacing * CurrentChartCount) / CurrentChartCount; //平均k线宽度=(有效画图区域-右侧留置位置-平均k线间隔*k线根数)/k线根数  
                // vRecordIndex lists the records that get a vertical time line; it is rebuilt here
                // from right to left, so DrawGrid receives the indexes in descending order.
                vRecordIndex.Clear();
                for (int i = RightIndex; i >= LeftIndex; i--)
                {
                    // The rule depends on the period: :00 or :30 minutes for the share and
                    // short-interval tabs, on the hour for 60-minute bars, at each change of month
                    // for day and week bars, and every bar for month, season and year bars.
                    switch (CurrentTab.Process)
                    {
                        case Tab.DataProcess.MinShare:
                        case Tab.DataProcess.MultiMinShare:
                            if (ks[i].Time.Minute % 30 == 0)
                            {
                                vRecordIndex.Add(i);
                            }
                            break;
                        case Tab.DataProcess.MinK1:
                        case Tab.DataProcess.MinK3:
                        case Tab.DataProcess.MinK5:
                        case Tab.DataProcess.MinK15:
                        case Tab.DataProcess.MinK30:
                            if (ks.Count > 0)
                            {
                                if (ks[i].Time.Minute % 30 == 0)
                                {
                                    vRecordIndex.Add(i);
                                }
                            }
                            break;
                        case Tab.DataProcess.MinK60:
                            if (ks.Count > 0)
                            {
                                if (ks[i].Time.Minute == 0)
                                {
                                    vRecordIndex.Add(i);
                                }
                            }
                            break;
                        case Tab.DataProcess.DayK:
                        case Tab.DataProcess.WeekK:
                            if (ks.Count > 0)
                            {
                                // Requiring i > 1 skips records 0 and 1 and keeps ks[i - 1] in
                                // range.
                                if (i > 1)
                                {
                                    if (ks[i].Time.Month != ks[i - 1].Time.Month)
                                    {
                                        vRecordIndex.Add(i);
                                    }
                                }
                            }
                            break;
                        case Tab.DataProcess.MonthK:
                        case Tab.DataProcess.SeasonK:
                        case Tab.DataProcess.YearK:
                            vRecordIndex.Add(i);
                            break;
                    }
                    // The same loop collects the highest High and the lowest Low over the visible
                    // bars.
                    if (ks.Count > 0)
                    {
                        MaxVal = Math.Max(MaxVal, ks[i].High);
                        MinVal = Math.Min(MinVal, ks[i].Low);
                    }
                }
                //0.001为提前定义的常数
                MaxVal += Math.Max(0.001f, 0.05f * (MaxVal - MinVal));//最高价=Math.Max(0.001,0.05*(最高价-最低价))
                // Both sides are padded by 5% of the span, at least 0.001, and this step sees the
                // already raised MaxVal: High 110 and Low 100 give MaxVal 110.5, then MinVal 100 -
                // 0.525 = 99.475.
                MinVal -= Math.Max(0.001f, 0.05f * (MaxVal - MinVal));//最低价=Math.Max(0.001,0.05*(最高价-最低价))

                // Indicators can widen the range further: each is bound to this chart, computes
                // its own extremes, and the pane takes the union so overlays stay inside the plot.
                if (TechCols != null && TechCols.Techs != null)
                {
                    foreach (ModTechIndex tech in TechCols.Techs)
                    {
                        // ModChart is assigned before CalcMaxMinVal runs, and the call receives
                        // the same extreme seeds used above.
                        tech.ModChart = this;
                        tech.CalcMaxMinVal(float.MinValue, float.MaxValue);
                        MaxVal = Math.Max(MaxVal, tech.MaxVal);
                        MinVal = Math.Min(MinVal, tech.MinVal);
                    }
                }
            }
            else if (CurrentTab.Type == Tab.ChartDataType.Minute)//类型为分时图
            {
                // The minute view scales by close prices and centres the range on the previous
                // close.
                List<MinPt> ms = MinPts.Data;
                if (ms != null)
                {
                    if (ms.Count > 0)
                    {
                        MaxVal = Math.Max(MaxVal, MinPts.Data.Max(p => p.Close));
                        MinVal = Math.Min(MinVal, MinPts.Data.Min(p => p.Close));
                        // Without a positive previous close, the first record's close is stored as
                        // PreClosePrice, which changes MinPts for later calls too.
                        if (0 >= MinPts.PreClosePrice && ms.Count > 0)
                        {
                            MinPts.PreClosePrice = ms[0].Close;
                        }

                        // Take the larger distance from the previous close to either extreme and
                        // stretch it by 1.15 on both sides, so the previous close sits exactly
                        // mid-height. Example: previous close 10 with closes from 9.8 to 10.3
                        // gives diff 0.3, MaxVal 10.345 and MinVal 9.655.
                        var diff = Math.Max(System.Math.Abs(MaxVal - MinPts.PreClosePrice), System.Math.Abs(MinPts.PreClosePrice - MinVal));
                        MaxVal = MinPts.PreClosePrice + diff * 1.15f;
                        MinVal = MinPts.PreClosePrice - diff * 1.15f;

                    }
                    else
                    {
                        // An empty series gets a nominal 0 to 1 range so later divisions stay
                        // finite.
                        MaxVal = 1;
                        MinVal = 0;
                    }
                    vRecordIndex.Clear();
                    // With a time axis, the candidates are axis slots on :00 or :30 minutes;
                    // IndexOf returns the first matching slot, so a repeated time maps to its
                    // first position.
                    if (candleSticksChart.TimeShareType != null)
                    {
                        var timeline = candleSticksChart.TimeShareType.TimeXAxis;
                        foreach (var t in timeline)
                        {
                            if (t.Minute % 30 == 0)
                            {
                                vRecordIndex.Add(timeline.IndexOf(t));
                            }
                        }
                    }
                    else
                    {
                        // Without one, the candidates are record positions whose time falls on :00
                        // or :30.
                        for (int i = 0; i < ms.Count; i++)
                        {
                            if (ms[i].Time.Minute % 30 == 0)
                            {
                                vRecordIndex.Add(i);
                            }
                        }
                    }
                }
            }
            // FirstHSpacing is reset here and recomputed in DrawGrid.
            FirstHSpacing = 0f;
            // A flat range would divide by zero in every value-to-pixel mapping, so it is widened
            // by 0.01 each way.
            if (MaxVal == MinVal)
            {
                MaxVal += 0.01f;
                MinVal -= 0.01f;
            }
        }

        /// <summary>
        /// 绘制网格线
        /// </summary>
        /// <param name="g">画布</param>
        protected override void DrawGrid(Graphics g)
        {
            // Horizontal lines are placed at price steps from CalcHSpacing; vertical lines come
            // from vRecordIndex or the time-share layout, and each vertical position is recorded
            // in VGrid with its times.
            float valRange = MaxVal - MinVal;
            bool haveNotDrawHGrid = true;
            // Number of divisions that keeps horizontal lines at least MinHSpacing pixels apart,
            // e.g. a 300-pixel pane with MinHSpacing 50 gives 7.
            int hSplit = 1 + ClientRectangle.Height / MinHSpacing;
            //横网格线
            using (Pen p = new Pen(Color.FromArgb(35, 40, 45), 0.8f))
            {
                //竖网格线
                using (Pen pRight = new Pen(Color.FromArgb(40, 45, 50), 0.8f))
                {
                    if (valRange > 0)
                    {
                        // HSpacing is the price step between horizontal lines, chosen by
                        // CalcHSpacing from the range, the division count and 0.01.
                        HSpacing = CalcHSpacing(valRange, hSplit, 0.01f);
                        // Pixels per unit of price, e.g. a 300-pixel pane over a range of 10 gives
                        // 30.
                        float pixelPerVal = 1 / valRange * ClientRectangle.Height;
                        switch (CurrentTab.Type)
                        {
                            case Tab.ChartDataType.Minute:
                                // The minute offset is chosen so that one line falls exactly on
                                // the previous close.
                                FirstHSpacing = ((MinPts.PreClosePrice - MinVal) % HSpacing);
                                break;
                            case Tab.ChartDataType.Kline:
                                // For bars the offset is minus the remainder of MinVal modulo
                                // MinVal/100 rounded to one significant digit. Example: MinVal
                                // 99.475 gives 0.99475, which G1 formats as 1, remainder 0.475, so
                                // FirstHSpacing is -0.475.
                                FirstHSpacing = -(MinVal % float.Parse((MinVal / 100).ToString("G1")));//记录最开始的纵轴值
                                break;
                        }
                        // valY is measured upward from MinVal; lines that land on or beyond the
                        // pane edges are skipped.
                        for (float valY = FirstHSpacing; valY < valRange; valY += HSpacing)//HSpacing为记录的纵轴值
                        {
                            // Turning the height above MinVal into an offset from Top needs range
                            // minus valY: valY 0 gives the full height (the bottom) and valY equal
                            // to the range gives 0 (the top).
                            float yCoord = (valRange - valY) * pixelPerVal; //用于计算y坐标轴位置
                            if (yCoord > 0 && yCoord < ClientRectangle.Height)
                            {
                                g.DrawLine(p, (float)ClientRectangle.Left, ClientRectangle.Top + yCoord, ClientRectangle.Right, ClientRectangle.Top + yCoord);
                            }
                        }
                        haveNotDrawHGrid = false;
                    }
                    // VGrid maps a vertical line's X to the time of its record and of the record
                    // before it; it is rebuilt on every call.
                    VGrid.Clear();
                    switch (CurrentTab.Type)
                    {
                        case Tab.ChartDataType.Kline:
                            int dis = RightIndex - LeftIndex + 1;
                            float xLast = float.MinValue;
                            // Bar lines run through bar centres, and the newest bar's centre is
                            // half a pitch left of the plot's right edge.
                            float xBegin = ClientRectangle.Right - RightPadding - CandleSpacing / 2;
                            foreach (int i in vRecordIndex)
                            {
                                // (Width - RightPadding) / dis equals CandleSpacing, so this steps
                                // one pitch left per bar, e.g. 3 bars before RightIndex at pitch
                                // 18 is 54 pixels left of xBegin.
                                float xCoord = xBegin - (float)(RightIndex - i) / dis * (ClientRectangle.Width - RightPadding);
                                // A line is drawn only when the record has two predecessors, is
                                // more than MinVSpacing from the last drawn line, and is more than
                                // MinVSpacing/2 from the right edge; since vRecordIndex is
                                // descending, xLast is the nearest drawn line to the right.
                                if (i > 1 && Math.Abs(xLast - xCoord) > MinVSpacing && (ClientRectangle.Right - xCoord) > MinVSpacing / 2)
                                {
                                    g.DrawLine(pRight, xCoord, ClientRectangle.Top, xCoord, ClientRectangle.Bottom);
                                    // The stored pair is this record's time and the previous
                                    // record's time, which needs i - 1 to exist.
                                    VGrid.Add(xCoord, new DateTime[] { KPts.Data[i].Time, KPts.Data[i - 1].Time });
                                    xLast = xCoord;
                                }
                            }
                            break;
                        case Tab.ChartDataType.Minute:
                            // Minute vertical lines are added only when the horizontal pass ran,
                            // that is when the value range is positive.
                            if (!haveNotDrawHGrid)
                            {
                                int dis_m = (MinPts.Count > 0 ? MinPts.Count : MinPts.Data.Count);
                                //place data to click left edge a little bit and in order to reserve a space after last point to complete position
                                dis_m += 1;
                                // Same slot pitch as DrawPoints and the hover code: the pane width
                                // over the slot count plus one.
                                var eachPointWidth = (float)ClientRectangle.Width / dis_m;

                                float xLast_m = float.MinValue;

                                if (candleSticksChart.TimeShareType != null)
                                {
                                    var timeShare = candleSticksChart.TimeShareType;

                                    // With a time axis, VGrid gets an entry at the centre of the
                                    // first slot carrying the first trading period, but no line is
                                    // drawn there.
                                    var firstPt = timeShare.TradeTime.First();
                                    VGrid.Add(ClientRectangle.Left + 0.5f * eachPointWidth, new DateTime[] { firstPt.Item1, firstPt.Item2 });

                                    float c = 0f;

                                    // The one drawn line sits at the centre of slot
                                    // ShareStartPointCount; its times come from the second trading
                                    // period when there are more than two, otherwise from the last
                                    // one.
                                    c = ClientRectangle.Left + (timeShare.ShareStartPointCount + 0.5f) * eachPointWidth;
                                    if (timeShare.TradeTime.Count() > 2)
                                    {
                                        VGrid.Add(c, new DateTime[] { timeShare.TradeTime.ElementAt(1).Item1, timeShare.TradeTime.ElementAt(1).Item2 });
                                    }
                                    else
                                    {
                                        var op = timeShare.TradeTime.Last();
                                        VGrid.Add(c, new DateTime[] { op.Item1, op.Item2 });
                                    }
                                    g.DrawLine(pRight, c, ClientRectangle.Top, c, ClientRectangle.Bottom);
                                }
                                else
                                {
                                    // Without a time axis, lines go at the record centres listed
                                    // in vRecordIndex, with i > 0 so the previous record exists,
                                    // the same MinVSpacing gap between lines, and a full
                                    // MinVSpacing gap to the right edge.
                                    foreach (int i in vRecordIndex)
                                    {
                                        float xCoord_m = ClientRectangle.Left + (i + 0.5f) * eachPointWidth;
                                        if (i > 0 && Math.Abs(xLast_m - xCoord_m) > MinVSpacing && (ClientRectangle.Right - xCoord_m) > MinVSpacing)
                                        {
                                            g.DrawLine(pRight, xCoord_m, ClientRectangle.Top, xCoord_m, ClientRectangle.Bottom);
                                            VGrid.Add(xCoord_m, new DateTime[] { MinPts.Data[i].Time, MinPts.Data[i - 1].Time });
                                            xLast_m = xCoord_m;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    // Fallback when no price step could be computed: a plain pixel grid,
                    // horizontal every MinHSpacing and vertical every MinVSpacing pixels, with no
                    // VGrid entries.
                    if (haveNotDrawHGrid)
                    {
                        int hIndex;
                        for (int i = 0; i < hSplit; i++)
                        {
                            hIndex = i * MinHSpacing;
                            g.DrawLine(p, ClientRectangle.Left, ClientRectangle.Top + hIndex, ClientRectangle.Right, ClientRectangle.Top + hIndex);
                        }

                        //绘制竖网格线  
                        int vSplit = 1 + ClientRectangle.Width / MinVSpacing;
                        int vIndex;
                        for (int i = 0; i < vSplit; i++)
                        {
                            vIndex = i * MinVSpacing;
                            g.DrawLine(pRight, ClientRectangle.Left + vIndex, ClientRectangle.Top, ClientRectangle.Left + vIndex, ClientRectangle.Bottom);
                        }
                    }
                }
            }
        }

        private string GetWeekOfDay(DateTime dt)
        {
            // Maps the weekday to its two-character Chinese label for the tooltip date row; each
            // of the seven DayOfWeek values has a case.
            string week = string.Empty;
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    week = "周一";
                    break;
                case DayOfWeek.Tuesday:
                    week = "周二";
                    break;
                case DayOfWeek.Wednesday:
                    week = "周三";
                    break;
                case DayOfWeek.Thursday:
                    week = "周四";
                    break;
                case DayOfWeek.Friday:
                    week = "周五";
                    break;
                case DayOfWeek.Saturday:
                    week = "周六";
                    break;
                case DayOfWeek.Sunday:
                    week = "周日";
                    break;
            }
            return week;
        }

        /// <summary>
        /// 绘制图表线条
        /// </summary>
        /// <param name="g">画布</param>
        private void DrawPoints(Graphics g)
        {
            // SourceOver blends the semi-transparent area fill with the grid already painted.
            g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;

            float xBegin = ClientRectangle.Left;
            float valRange = MaxVal - MinVal;
            switch (CurrentTab.Type)
            {
                case Tab.ChartDataType.Kline:
                    List<KPt> kList = KPts.Data;
                    if (kList.Count > 0)
                    {
                        int bottom = ClientRectangle.Bottom;
                        // rightEnd is a width (Width - RightPadding), not a coordinate; it is the
                        // span shared among the visible bars.
                        int rightEnd = ClientRectangle.Width - RightPadding;
                        // Pixels per unit of price; GetChartInfo leaves MaxVal different from
                        // MinVal, so the division is defined.
                        float pixelPerVal = ClientRectangle.Height / (MaxVal - MinVal);
                        int couunt = RightIndex - LeftIndex + 1;
                        // The gap between bars is 20% of the pitch but at least 2 pixels, e.g.
                        // pitch 18 gives 3.6.
                        float spacingSmall = Math.Max(2f, CandleSpacing * 0.2f);//求出 平均k线间隔 =k线线间隔值0.2
                        // The body width shares what remains after the gaps and is rounded to two
                        // decimals through a string: (900 - 3.6 * 50) / 50 = 14.4.
                        float width = float.Parse(((rightEnd - spacingSmall * couunt) / couunt).ToString("#0.00"));//求出 平均k线宽度 = (有效绘图区域-平均k线间隔*k线根数)/k线根数
                        float wHalf = width / 2;
                        float lineWidth = 0.98f;
                        // The first body starts one gap right of the pane's left edge.
                        float xLeft = xBegin + spacingSmall;
                        Pen pRedLine = new Pen(new SolidBrush(KLRedColor), lineWidth);
                        Pen pGreenLine = new Pen(new SolidBrush(KLGreenColor), lineWidth);
                        using (pRedLine)
                        {
                            using (pGreenLine)
                            {
                                using (SolidBrush sbGreen = new SolidBrush(KLGreenColor))
                                {
                                    for (int i = LeftIndex; i <= RightIndex; i++)
                                    {
                                        KPt k = kList[i];
                                        // Price to Y: Bottom minus the distance above MinVal times
                                        // the scale, rounded up to a whole pixel so the edges
                                        // align.
                                        float maxYCoord = (float)Math.Ceiling(bottom - (k.High - MinVal) * pixelPerVal);
                                        float minYCoord = (float)Math.Ceiling(bottom - (k.Low - MinVal) * pixelPerVal);
                                        float openYCoord = (float)Math.Ceiling(bottom - (k.Open - MinVal) * pixelPerVal);
                                        float closeYCoord = (float)Math.Ceiling(bottom - (k.Close - MinVal) * pixelPerVal);
                                        float xMiddle = xLeft + wHalf;
                                        //上涨 收盘价大于开盘价
                                        if (k.Open < k.Close)
                                        {
                                            // Rising bar: a red hollow body from the close (top)
                                            // to the open (bottom), with wicks from the high down
                                            // to the close and from the open down to the low.
                                            g.DrawLine(pRedLine, xMiddle, maxYCoord, xMiddle, closeYCoord);
                                            g.DrawLine(pRedLine, xMiddle, openYCoord, xMiddle, minYCoord);
                                            g.DrawRectangle(pRedLine, xLeft, closeYCoord, width, openYCoord - closeYCoord);
                                        }
                                        //平盘 收盘价等于开盘价
                                        else if (k.Open == k.Close)
                                        {

                                            // Flat bar: a red line from high to low and a
                                            // horizontal tick at the open price across the body
                                            // width.
                                            g.DrawLine(pRedLine, xMiddle, maxYCoord, xMiddle, minYCoord);
                                            g.DrawLine(pRedLine, xLeft, openYCoord, xLeft + width, openYCoord);
                                        }
                                        else
                                        {
                                            // Falling bar: a green wick over the whole high-low
                                            // span and a filled body from open down to close,
                                            // grown by the pen width so it matches the outlined
                                            // bodies.
                                            g.DrawLine(pGreenLine, xMiddle, maxYCoord, xMiddle, minYCoord);
                                            g.FillRectangle(sbGreen, xLeft - lineWidth / 2, openYCoord - lineWidth / 2, width + lineWidth, closeYCoord - openYCoord + lineWidth);
                                        }
                                        // Advance by body plus gap and re-round to two decimals,
                                        // matching the rounding applied to the width.
                                        xLeft += width + spacingSmall;
                                        xLeft = float.Parse(xLeft.ToString("#0.00"));
                                    }
                                }
                            }
                        }
                    }
                    break;
                case Tab.ChartDataType.Minute:
                    if (MinPts.Data.Count > 0)
                    {
                        // Slot count: MinPts.Count when set, else the record count, plus one spare
                        // slot at the right.
                        var cnt = (MinPts.Count > 0 ? MinPts.Count : MinPts.Data.Count);
                        cnt += 1;

                        // ptArr holds two extra slots before and after the data: record i goes to
                        // slot i + ptArrCount/2, and the end slots close the polygon to the
                        // baseline. Records with a default Time leave their slot at (0,0).
                        ptArr = new System.Drawing.PointF[MinPts.Data.Count + ptArrCount];

                        var m_spa = (float)ClientRectangle.Width / cnt;
                        for (int i = 0; i < MinPts.Data.Count; i++)
                        {
                            DateTime dt = MinPts.Data[i].Time;
                            if (default(DateTime) != dt)
                            {

                                // Y uses the same linear scale as the bars, with MinVal at Bottom
                                // and MaxVal at Top.
                                float yCoord = (ClientRectangle.Bottom - (MinPts.Data[i].Close - MinVal) / valRange * ClientRectangle.Height);
                                float xCoord = 0f;

                                //横坐标位置  实际画笔图显示
                                if (candleSticksChart.TimeShareType != null)
                                {
                                    // With a time axis, X comes from the record's time position on
                                    // the axis, so gaps in the data stay gaps on screen; a time
                                    // not on the axis gives IndexOf -1 and lands half a slot left
                                    // of xBegin.
                                    xCoord = xBegin + candleSticksChart.TimeShareType.TimeXAxis.IndexOf(dt) * m_spa + m_spa * 0.5f;

                                }
                                else
                                {
                                    // Without one, records take consecutive slot centres.
                                    xCoord = xBegin + i * m_spa + m_spa * 0.5f;
                                }

                                ptArr[i + ptArrCount / 2] = new PointF(xCoord, yCoord);
                            }
                        }

                        // Close the area on the left: down to the baseline and up to the first
                        // point's height.
                        ptArr[0] = new PointF(xBegin, ClientRectangle.Bottom);
                        ptArr[1] = new PointF(xBegin, ptArr[2].Y);
                        // Close on the right: when the slot count equals the record count the
                        // polygon runs to the pane's right edge, otherwise it stops under the last
                        // point.
                        ptArr[MinPts.Data.Count + 2] = new PointF(cnt == MinPts.Data.Count ? ClientRectangle.Right : ptArr[MinPts.Data.Count + 1].X, ptArr[MinPts.Data.Count + 1].Y);
                        ptArr[MinPts.Data.Count + 3] = new PointF(cnt == MinPts.Data.Count ? ClientRectangle.Right : ptArr[MinPts.Data.Count + 1].X, ClientRectangle.Bottom);

                        // Vertical gradient from semi-transparent blue at the top to fully
                        // transparent at the bottom.
                        using (System.Drawing.Drawing2D.LinearGradientBrush br = new System.Drawing.Drawing2D.LinearGradientBrush(ClientRectangle, System.Drawing.Color.FromArgb(200, 30, 50, 120), System.Drawing.Color.FromArgb(0, 0, 0, 0), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                        {
                            g.FillPolygon(br, ptArr);
                        }

                        ////先计算昨收线位置
                        float t_precloseY = ClientRectangle.Top + (MinPts.PreClosePrice - MinVal) / Math.Max(0.001f, valRange) * ClientRectangle.Height;
                        // The previous-close line is measured from Top, unlike the series; because
                        // the minute range is symmetric about the previous close, the ratio is 0.5
                        // and the line lands at mid-height either way.
                        using (Pen pBlueLine = new Pen(Color.FromArgb(53, 117, 149)))
                        {
                            g.DrawLine(pBlueLine, xBegin, t_precloseY, ClientRectangle.Right, t_precloseY);
                        }

                        //绘制闭合图
                        ptArr[0] = ptArr[1] = ptArr[2];
                        // The four closing slots are collapsed onto the first and last data
                        // points, so DrawLines draws only the price line; the hover code in Draw
                        // relies on these duplicates when it maps a slot back to a record.
                        ptArr[MinPts.Data.Count + 2] = ptArr[MinPts.Data.Count + 3] = ptArr[MinPts.Data.Count + 1];
                        using (Pen pBlueLine = new Pen(Color.FromArgb(0, 155, 255)))
                        {
                            g.DrawLines(pBlueLine, ptArr);

                        }
                    }
                    break;
            }

            // Signals are drawn after the series through the shared static drawer, which receives
            // this chart.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
            //绘制信号
            SignalDrawer.DrawSignal(this, g);
        }

        /// <summary>
        /// 十字光标显示
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        private void DrawToopTip(Graphics g, RectangleF rect)
        {
            // Returns without drawing when the crosshair is hidden or the box is empty or taller
            // than the pane.
            if (!IsShowCrossFigure)
            {
                return;
            }
            if (rect.Height <= 0f || rect.Width <= 0f || rect.Height > ClientRectangle.Height)
            {
                return;
            }
            //小矩形背景框
            using (SolidBrush sbTipBack = new SolidBrush(System.Drawing.ColorTranslator.FromHtml("#1F2838")))
            {

                using (SolidBrush sb = new SolidBrush(Chart.ForeColor))
                {
                    using (SolidBrush sb_r = new SolidBrush(Color.Red))
                    {
                        using (SolidBrush sb_g = new SolidBrush(Color.FromArgb(0, 200, 0)))
                        {
                            g.FillRectangle(sbTipBack, rect);//小矩形背景框
                            g.DrawRectangle(Pens.Black, rect.Left, rect.Top, rect.Width, rect.Height);//小矩形背景框边框
                            RectangleF ctrRcf;

                            float cleft = rect.Left, ctop = rect.Top + 2, descptw;
                            descptw = rect.Width;
                            // Row height is the measured height of a sample string plus one pixel;
                            // each row moves ctrRcf down by that amount.
                            SizeF size_t = g.MeasureString("0日", font);
                            float chei = size_t.Height + 1;

                            switch (CurrentTab.Type)
                            {
                                case Tab.ChartDataType.Kline:
                                    // Each row is a strip the width of the box, with the label
                                    // drawn left-aligned and the value right-aligned in the same
                                    // rectangle.
                                    ctrRcf = new RectangleF(cleft + 2, ctop, descptw - 2, chei);
                                    // The date row shows month, day, hour and minute for intraday
                                    // bars and the full date for day and longer bars, followed by
                                    // the weekday.
                                    switch (CurrentTab.Process)
                                    {
                                        case Tab.DataProcess.MinK1:
                                        case Tab.DataProcess.MinK3:
                                        case Tab.DataProcess.MinK5:
                                        case Tab.DataProcess.MinK15:
                                        case Tab.DataProcess.MinK30:
                                        case Tab.DataProcess.MinK60:
                                            g.DrawString(string.Format("{0} {1}", SelectedKPt.Time.ToString("MM/dd HH:mm"), GetWeekOfDay(SelectedKPt.Time)), font, sb, ctrRcf, StringFormats.MiddleLeft);
                                            break;
                                        case Tab.DataProcess.DayK:
                                        case Tab.DataProcess.WeekK:
                                        case Tab.DataProcess.MonthK:
                                        case Tab.DataProcess.SeasonK:
                                        case Tab.DataProcess.YearK:
                                            g.DrawString(string.Format("{0} {1}", SelectedKPt.Time.ToString("yyyy/MM/dd"), GetWeekOfDay(SelectedKPt.Time)), font, sb, ctrRcf, StringFormats.MiddleLeft);
                                            break;
                                    }

                                    ctrRcf.Y += chei;
                                    g.DrawString("开盘", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    // Open, high, low and close are shown to three decimals, green
                                    // when below the bar's previous close and red otherwise.
                                    g.DrawString(SelectedKPt.Open.ToString("F3"), font, SelectedKPt.Open < SelectedKPt.PreClose ? sb_g : sb_r, ctrRcf, StringFormats.MiddleRight);

                                    ctrRcf.Y += chei;
                                    g.DrawString("最高", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    g.DrawString(SelectedKPt.High.ToString("F3"), font, SelectedKPt.High < SelectedKPt.PreClose ? sb_g : sb_r, ctrRcf, StringFormats.MiddleRight);

                                    ctrRcf.Y += chei;
                                    g.DrawString("最低", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    g.DrawString(SelectedKPt.Low.ToString("F3"), font, SelectedKPt.Low < SelectedKPt.PreClose ? sb_g : sb_r, ctrRcf, StringFormats.MiddleRight);


                                    ctrRcf.Y += chei;
                                    g.DrawString("收盘", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    g.DrawString(SelectedKPt.Close.ToString("F3"), font, SelectedKPt.Close < SelectedKPt.PreClose ? sb_g : sb_r, ctrRcf, StringFormats.MiddleRight);

                                    ctrRcf.Y += chei;
                                    // Change and percent change are measured against PreClose; a
                                    // plus sign is added when not down, while a negative value
                                    // already carries its minus.
                                    var isdown = SelectedKPt.Close < SelectedKPt.PreClose;//下跌标致
                                    g.DrawString("涨跌额", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    g.DrawString(string.Format("{0}{1}", isdown ? "" : "+", (SelectedKPt.Close - SelectedKPt.PreClose).ToString("F3")), font, isdown ? sb_g : sb_r, ctrRcf, StringFormats.MiddleRight);

                                    ctrRcf.Y += chei;
                                    g.DrawString("涨跌幅", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    // Example: Close 10.5 and PreClose 10 give +0.500 and +5.00%.
                                    g.DrawString(string.Format("{0}{1}%", isdown ? "" : "+", ((SelectedKPt.Close - SelectedKPt.PreClose) / SelectedKPt.PreClose * 100).ToString("F2")), font, isdown ? sb_g : sb_r, ctrRcf, StringFormats.MiddleRight);


                                    ctrRcf.Y += chei;
                                    g.DrawString("成交量", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    string vol = string.Empty;
                                    // Volume above 100000 is shown divided by 10000 with the 万
                                    // suffix.
                                    if (SelectedKPt.Vol > 100000)
                                    {
                                        vol = string.Format("{0}万", SelectedKPt.Vol / 10000);
                                    }
                                    else
                                    {
                                        vol = SelectedKPt.Vol.ToString();
                                    }
                                    g.DrawString(vol, font, sb, ctrRcf, StringFormats.MiddleRight);

                                    ctrRcf.Y += chei;
                                    g.DrawString("成交额", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    string to = string.Empty;
                                    // Turnover over 1e9 is shown in units of 1e8 with 亿, over 1e5
                                    // in units of 1e4 with 万, else as a whole number; the int cast
                                    // truncates, so 2.5e9 shows 25亿 and 3.6e6 shows 360万.
                                    if (SelectedKPt.TurnOver > 1e+9)
                                    {
                                        to = string.Format("{0}亿", (int)(SelectedKPt.TurnOver / 1e+8));
                                    }
                                    else if (SelectedKPt.TurnOver > 1e+5)
                                    {
                                        to = string.Format("{0}万", (int)(SelectedKPt.TurnOver / 1e+4));
                                    }
                                    else
                                    {
                                        to = SelectedKPt.TurnOver.ToString("F0");
                                    }
                                    g.DrawString(to, font, sb, ctrRcf, StringFormats.MiddleRight);
                                    break;
                                case Tab.ChartDataType.Minute:
                                    //获取是否是涨  或者跌
                                    float minsprice = MinPts.PreClosePrice;
                                    // The minute tooltip colours every value with one brush: red
                                    // when the close is at or above the previous close within
                                    // 0.0001, green otherwise.
                                    SolidBrush colorOrStock = (SelectedMinPt.Close - minsprice) > -0.0001 ? sb_r : sb_g;

                                    ctrRcf = new RectangleF(cleft + 2, ctop, descptw - 2, chei);
                                    g.DrawString("时间", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    // Single-day minute tabs show only the time; multi-day ones
                                    // add the date.
                                    switch (CurrentTab.Process)
                                    {
                                        case Tab.DataProcess.MinShare:
                                            g.DrawString(SelectedMinPt.Time.ToString("HH:mm"), font, sb, ctrRcf, StringFormats.MiddleRight);
                                            break;
                                        case Tab.DataProcess.MultiMinShare:
                                            g.DrawString(SelectedMinPt.Time.ToString("MM/dd HH:mm"), font, sb, ctrRcf, StringFormats.MiddleRight);
                                            break;
                                    }

                                    ctrRcf.Y += chei;
                                    g.DrawString("价格", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    g.DrawString(SelectedMinPt.Close.ToString(), font, colorOrStock, ctrRcf, StringFormats.MiddleRight);

                                    ctrRcf.Y += chei;
                                    g.DrawString("成交量", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    g.DrawString(SelectedMinPt.Vol.ToString(), font, colorOrStock, ctrRcf, StringFormats.MiddleRight);



                                    // isDown uses an exact comparison and only picks the sign
                                    // prefix; the colour comes from colorOrStock above.
                                    bool isDown = SelectedMinPt.Close < minsprice;

                                    ctrRcf.Y += chei;
                                    g.DrawString("涨跌额", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    g.DrawString(string.Format("{0}{1}", isDown ? "" : "+", (SelectedMinPt.Close - minsprice).ToString("F3")), font, colorOrStock, ctrRcf, StringFormats.MiddleRight);

                                    ctrRcf.Y += chei;
                                    g.DrawString("涨跌幅", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    // Percent change divides by PreClosePrice, which GetChartInfo
                                    // sets to the first close when it was not positive.
                                    g.DrawString(string.Format("{0}{1}%", isDown ? "" : "+", ((SelectedMinPt.Close - minsprice) / minsprice * 100f).ToString("F2")), font, colorOrStock, ctrRcf, StringFormats.MiddleRight);

                                    ctrRcf.Y += chei;
                                    g.DrawString("交易额", font, sb, ctrRcf, StringFormats.MiddleLeft);
                                    string turnover = string.Empty;
                                    // Same 亿 and 万 scaling as the bar tooltip, but drawn in the up
                                    // or down colour.
                                    if (SelectedMinPt.TurnOver > 1e+9)
                                    {
                                        turnover = string.Format("{0}亿", (int)(SelectedMinPt.TurnOver / 1e+8));
                                    }
                                    else if (SelectedMinPt.TurnOver > 1e+5)
                                    {
                                        turnover = string.Format("{0}万", (int)(SelectedMinPt.TurnOver / 1e+4));
                                    }
                                    else
                                    {
                                        turnover = SelectedMinPt.TurnOver.ToString("F0");
                                    }
                                    g.DrawString(turnover, font, colorOrStock, ctrRcf, StringFormats.MiddleRight);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
