/*
 * Draws a secondary indicator panel under a main candlestick chart and works out the crosshair
 * readouts for it. Candle, minute and MACD data, the visible index window and the vertical grid
 * positions all come from the ModChartMajor passed in, so both panels scroll and line up together.
 * Each Draw first collects the combined value range of every indicator in TechCols and pads it. It
 * then draws the grid and hands that same range to each indicator to draw. Finally, depending on
 * the first indicator's type, it adds the values at SelectedIndex to CurrentIndexInfo and works
 * out the crosshair's value and, on minute-share tabs, its time point.
 */
using GALMEZA.Service.Extends;
using GALMEZA.StockLibrary;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    internal class ModChartMinor : AModChart
    {
        /// <summary>
        /// The panel that owns the shared data and scroll state. Every data property and the window
        /// fields copied in GetChartInfo are read from it, so it must be set before Draw runs.
        /// </summary>
        private ModChartMajor modChartMajor;
        public int Height { get; set; }
        /// <summary>
        /// Forwards to the major panel, so reading or assigning here uses the same candle series as
        /// the main chart. MinPts and MacdData below forward the same way.
        /// </summary>
        public override ChartData<KPt> KPts
        {
            get { return modChartMajor.KPts; }
            set { modChartMajor.KPts = value; }
        }

        public override ChartData<MinPt> MinPts
        {
            get => modChartMajor.MinPts;
            set => modChartMajor.MinPts = value;
        }

        public override ChartData<MACD> MacdData { get => modChartMajor.MacdData;
            set => modChartMajor.MacdData = value; }

        /// <summary>
        /// Stores the major panel and the indicator collection this panel draws. isMinChart is
        /// passed only to the base.
        /// </summary>
        public ModChartMinor(CandleSticksChart chart, ModChartMajor modChartMajor, TechCollection techs, bool isMinChart = false)
            : base(chart, isMinChart)
        {
            this.modChartMajor = modChartMajor;
            this.TechCols = techs;
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            // An empty or collapsed area draws nothing and leaves ClientRectangle and the
            // selection state unchanged.
            if (rect.Height <= 0 || rect.Width <= 0) return;
            ClientRectangle = rect;

            GetChartInfo();
            // Pads the range by a tenth of its span. With MaxVal 100 and MinVal 0 the offset is
            // 10, giving 110 at the top and, unless the first indicator is VOL, -10 at the bottom.
            float offset = (MaxVal - MinVal) / 10;
            MaxVal += offset;
            // The first indicator, when there is one, decides whether the floor is kept.
            if (TechCols != null && TechCols.Techs != null && TechCols.Techs.Count > 0 && TechCols.Techs[0].Type != ModTechIndex.TechType.VOL) MinVal -= offset;

            // The grid is drawn before the indicators because DrawGrid may round MaxVal and
            // MinVal, and the indicators must plot against the final values.
            DrawGrid(g);

            if (TechCols != null && TechCols.Techs != null)
            {
                foreach (var item in TechCols.Techs)
                {
                    // Any indicator whose range is NaN or infinite ends the whole Draw here. Later
                    // indicators, the readouts and the crosshair lines are then all skipped for
                    // this frame.
                    if (float.IsNaN(item.MaxVal) || float.IsNaN(item.MinVal) || float.IsInfinity(item.MaxVal) || float.IsInfinity(item.MinVal)) return;
                    // Every indicator is given the panel's shared padded range, replacing the
                    // range it computed itself, so all lines share one vertical scale.
                    item.MaxVal = MaxVal;
                    item.MinVal = MinVal;
                    item.Draw(g, rect);
                }
            }

            // Keeps the cursor's X as a float for the minute-share snap below.
            float mouseX = MouseMovePoint.X;

            if (TechCols != null && TechCols.Techs != null && TechCols.Techs.Count > 0)
            {
                // Only the first indicator decides which values are read out. The others in
                // TechCols are drawn but add nothing to CurrentIndexInfo.
                switch (TechCols.Techs[0].Type)
                {
                    case ModTechIndex.TechType.MACD:
                        #region  ModTechIndex.TechType.MACD
                        if (MacdData != null && MacdData.Data != null)
                        {
                            var dataMacd = MacdData.Data;
                            // A SelectedIndex outside the series, such as -1 or past the end, adds
                            // no readout but still lets the Y value below be updated.
                            if (SelectedIndex < MacdData.Data.Count && SelectedIndex >= 0)
                            {
                                var item = dataMacd[SelectedIndex];
                                var indexInfo = new IndexInfo();
                                indexInfo.IndexColor = ColorTranslator.FromHtml("#039BE5");
                                indexInfo.IndexTxt = "DEA：" + item.Dea.ToString("F2");
                                var indexInfo1 = new IndexInfo();
                                indexInfo1.IndexColor = ColorTranslator.FromHtml("#DD9537");
                                indexInfo1.IndexTxt = "DIFF：" + item.Diff.ToString("F2");
                                var indexInfo2 = new IndexInfo();
                                indexInfo2.IndexColor = Color.White;
                                indexInfo2.IndexTxt = "MACD：" + item.Macd.ToString("F2");

                                // Entries are appended to CurrentIndexInfo rather than replacing
                                // what is already there.
                                CurrentIndexInfo.Add(indexInfo);
                                CurrentIndexInfo.Add(indexInfo1);
                                CurrentIndexInfo.Add(indexInfo2);
                            }
                            if (ClientRectangle.Contains(MouseMovePoint))
                            {
                                // Maps the cursor's height back to a value. With bottom 200,
                                // height 100, cursor Y 175 and a range of 0 to 110, this gives
                                // 0.25 × 110 = 27.5. The same formula repeats in every branch
                                // below.
                                SelectedYAxisVal = MinVal + (float)(ClientRectangle.Bottom - MouseMovePoint.Y) / ClientRectangle.Height * (MaxVal - MinVal);
                            }
                        }
                        #endregion
                        break;
                    case ModTechIndex.TechType.VOL:
                        #region ModTechIndex.TechType.VOL
                        // Volume has no text readout. On tabs other than minute share it only
                        // records the candle under the cursor in SelectedKPt.
                        if (CurrentTab.Process != Tab.DataProcess.MinShare && KPts != null && KPts.Data != null)
                        {
                            var krList = KPts.Data;
                            if (SelectedIndex < KPts.Data.Count && SelectedIndex >= 0)
                            {
                                SelectedKPt = krList[SelectedIndex];
                            }
                            if (ClientRectangle.Contains(MouseMovePoint))
                            {
                                SelectedYAxisVal = MinVal + (float)(ClientRectangle.Bottom - MouseMovePoint.Y) / ClientRectangle.Height * (MaxVal - MinVal);
                            }
                        }
                        #endregion
                        break;
                    case ModTechIndex.TechType.ARBR:
                        #region ModTechIndex.TechType.ARBR
                        if (ArbrData != null && ArbrData.Data != null)
                        {
                            var dataArbr = ArbrData.Data;
                            if (SelectedIndex < ArbrData.Data.Count && SelectedIndex >= 0)
                            {
                                var item = dataArbr[SelectedIndex];
                                var indexInfo = new IndexInfo();
                                indexInfo.IndexColor = Color.Yellow;
                                indexInfo.IndexTxt = "AR：" + item.Ar.ToString("F2");
                                CurrentIndexInfo.Add(indexInfo);
                                var indexInfo1 = new IndexInfo();
                                indexInfo1.IndexColor = Color.LightSkyBlue;
                                indexInfo1.IndexTxt = "BR：" + item.Br.ToString("F2");
                                CurrentIndexInfo.Add(indexInfo1);
                            }

                            if (ClientRectangle.Contains(MouseMovePoint))
                            {
                                SelectedYAxisVal = MinVal + (float)(ClientRectangle.Bottom - MouseMovePoint.Y) / ClientRectangle.Height * (MaxVal - MinVal);
                            }
                        }
                        #endregion
                        break;
                    case ModTechIndex.TechType.KDJ:
                        #region ModTechIndex.TechType.KDJ
                        if (KdjData != null && KdjData.Data != null)
                        {
                            var datakdj = KdjData.Data;
                            if (SelectedIndex < KdjData.Data.Count && SelectedIndex >= 0)
                            {
                                var item = datakdj[SelectedIndex];
                                var indexInfo = new IndexInfo();
                                indexInfo.IndexColor = Color.DeepSkyBlue;
                                indexInfo.IndexTxt = "K：" + item.K.ToString("F2");
                                CurrentIndexInfo.Add(indexInfo);
                                var indexInfo1 = new IndexInfo();
                                indexInfo1.IndexColor = Color.Orange;
                                indexInfo1.IndexTxt = "D：" + item.D.ToString("F2");
                                CurrentIndexInfo.Add(indexInfo1);
                                var indexInfo2 = new IndexInfo();
                                indexInfo2.IndexColor = Color.DarkViolet;
                                indexInfo2.IndexTxt = "J：" + item.J.ToString("F2");
                                CurrentIndexInfo.Add(indexInfo2);
                            }
                            if (ClientRectangle.Contains(MouseMovePoint))
                            {
                                SelectedYAxisVal = MinVal + (float)(ClientRectangle.Bottom - MouseMovePoint.Y) / ClientRectangle.Height * (MaxVal - MinVal);
                            }
                        }
                        #endregion
                        break;
                    case ModTechIndex.TechType.RSI:
                        #region ModTechIndex.TechType.RSI
                        if (RsiData != null && RsiData.Data != null)
                        {
                            var rsiList = RsiData.Data;
                            if (SelectedIndex < RsiData.Data.Count && SelectedIndex >= 0)
                            {
                                var item = rsiList[SelectedIndex];
                                var indexInfo = new IndexInfo();
                                indexInfo.IndexColor = Color.Orange;
                                indexInfo.IndexTxt = "Rsi1：" + item.Rsi1.ToString("F2");
                                CurrentIndexInfo.Add(indexInfo);
                                var indexInfo1 = new IndexInfo();
                                indexInfo1.IndexColor = Color.DeepSkyBlue;
                                indexInfo1.IndexTxt = "Rsi2：" + item.Rsi2.ToString("F2");
                                CurrentIndexInfo.Add(indexInfo1);
                                var indexInfo2 = new IndexInfo();
                                indexInfo2.IndexColor = Color.HotPink;
                                indexInfo2.IndexTxt = "Rsi3：" + item.Rsi3.ToString("F2");
                                CurrentIndexInfo.Add(indexInfo2);
                            }
                            if (ClientRectangle.Contains(MouseMovePoint))
                            {
                                SelectedYAxisVal = MinVal + (float)(ClientRectangle.Bottom - MouseMovePoint.Y) / ClientRectangle.Height * (MaxVal - MinVal);
                            }
                        }
                        #endregion
                        break;
                    case ModTechIndex.TechType.DMA:
                        #region ModTechIndex.TechType.DMA
                        if (DmaData != null && DmaData.Data != null)
                        {
                            var dmaList = DmaData.Data;
                            if (SelectedIndex < DmaData.Data.Count && SelectedIndex >= 0)
                            {
                                var item = dmaList[SelectedIndex];
                                var indexInfo = new IndexInfo();
                                indexInfo.IndexColor = Color.Orange;
                                indexInfo.IndexTxt = "DDD：" + item.DDD.ToString("F2");
                                CurrentIndexInfo.Add(indexInfo);
                                var indexInfo1 = new IndexInfo();
                                indexInfo1.IndexColor = Color.DeepSkyBlue;
                                indexInfo1.IndexTxt = "AMA：" + item.AMA.ToString("F2");
                                CurrentIndexInfo.Add(indexInfo1);
                            }
                            if (ClientRectangle.Contains(MouseMovePoint))
                            {
                                SelectedYAxisVal = MinVal + (float)(ClientRectangle.Bottom - MouseMovePoint.Y) / ClientRectangle.Height * (MaxVal - MinVal);
                            }
                        }
                        #endregion
                        break;
                }

                //give figure on X axis
                if (CurrentTab.Process == Tab.DataProcess.MinShare)
                {
                    // Picks the minute point under the crosshair. This happens only on
                    // minute-share tabs and only when minute data is present.
                    if (MinPts != null && MinPts.Data != null && MinPts.Data.Count > 0)
                    {
                        // total is MinPts.Count when that is positive, otherwise the number of
                        // loaded points, plus one for the opening slot.
                        var total = MinPts.Count > 0 ? MinPts.Count : MinPts.Data.Count;
                        total++; //start from 09:31

                        // With a time-share type and the major panel's point array, the crosshair
                        // snaps to those plotted points. Otherwise the index is the crosshair's
                        // fraction of the width times total, clamped to the data: left 0, width
                        // 480, X 240 and total 241 give 120.
                        if (Chart.TimeShareType != null && modChartMajor.ptArr != null)
                        {
                            // Takes the first plotted point at or to the right of the cursor. When
                            // none is found, the default empty point comes back and the crosshair
                            // snaps to the last point.
                            var ptSelected = modChartMajor.ptArr.FirstOrDefault(a => a.X >= MouseMovePoint.X);
                            int seldIdx = 0;
                            if (ptSelected.IsEmpty)
                            {
                                SelectedXAxisPos = modChartMajor.ptArr.Last().X;
                                seldIdx = Array.IndexOf(modChartMajor.ptArr, modChartMajor.ptArr.Last());
                            }
                            else
                            {
                                // A cursor to the left of the first point is clamped to that
                                // point's X. Otherwise the line follows the cursor exactly.
                                SelectedXAxisPos = MouseMovePoint.X >= modChartMajor.ptArr[0].X ? mouseX : modChartMajor.ptArr[0].X;
                                seldIdx = Array.IndexOf(modChartMajor.ptArr, ptSelected);
                            }
                            
                            // The point index is shifted back by half of ptArrCount and floored at
                            // 0. A selected index of 10 with ptArrCount 4 reads MinPts.Data[8].
                            SelectedMinPt = MinPts.Data[Math.Max(0, seldIdx - modChartMajor.ptArrCount / 2)];

                        }
                        else
                            SelectedMinPt = MinPts.Data[Math.Min(MinPts.Data.Count - 1, Math.Max(0, (int)((SelectedXAxisPos - ClientRectangle.Left) / ClientRectangle.Width * total)))];
                        
                        if (ClientRectangle.Contains(MouseMovePoint))
                        {
                            SelectedYAxisVal = MinVal + (float)(ClientRectangle.Bottom - MouseMovePoint.Y) / ClientRectangle.Height * (MaxVal - MinVal);
                        }
                        
                    }
                }
            }

            // The cross is drawn only when a positive X position is selected and IsShowCrossFigure
            // is on. The horizontal arm also needs the cursor to be inside the panel's vertical
            // span.
            if (SelectedXAxisPos > 0 && IsShowCrossFigure)
            {
                using (var p = new Pen(Color.Gray))
                {
                    p.DashStyle = DashStyle.Custom;
                    // The pattern alternates 3 on, 4 off, 8 on, 4 off, in multiples of the pen
                    // width.
                    p.DashPattern = new float[] { 3f, 4f, 8f, 4f };
                    g.DrawLine(p, SelectedXAxisPos, ClientRectangle.Top, SelectedXAxisPos, ClientRectangle.Bottom);
                    if (MouseMovePoint.Y >= ClientRectangle.Top && MouseMovePoint.Y <= ClientRectangle.Bottom)
                    {
                        g.DrawLine(p, ClientRectangle.Left, MouseMovePoint.Y, ClientRectangle.Right, MouseMovePoint.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the scroll window and spacing from the major panel, then folds every indicator's
        /// range into MaxVal and MinVal.
        /// </summary>
        protected override void GetChartInfo()
        {
            // KPts reads through to the major panel, so this checks that the major panel has
            // candle data before copying its layout.
            if (KPts != null)
            {
                LeftIndex = modChartMajor.LeftIndex;
                RightIndex = modChartMajor.RightIndex;
                CandleSpacing = modChartMajor.CandleSpacing;
                CurrentChartCount = modChartMajor.CurrentChartCount;
                AvgChartSpacing = modChartMajor.AvgChartSpacing;
                AvgChartWidth = modChartMajor.AvgChartWidth;
            }

            // Starting from the opposite extremes lets the first indicator set both bounds. With
            // no indicators they stay inverted, Draw's padding drives the span to negative
            // infinity, and DrawGrid falls back to its fixed grid.
            MaxVal = float.MinValue;
            MinVal = float.MaxValue;
            if (TechCols != null && TechCols.Techs != null)
            {
                foreach (var item in TechCols.Techs)
                {
                    // Each indicator is pointed at this panel before it computes its range, which
                    // it then reports through its own MaxVal and MinVal.
                    item.ModChart = this;
                    item.CalcMaxMinVal(float.MinValue, float.MaxValue);
                    MaxVal = Math.Max(MaxVal, item.MaxVal);
                    MinVal = Math.Min(MinVal, item.MinVal);
                }
            }
        }

        /// <summary>
        /// Draws horizontal lines at value steps and vertical lines at the major panel's positions.
        /// When the range is zero, negative or NaN it draws a fixed pixel grid instead.
        /// </summary>
        protected override void DrawGrid(Graphics g)
        {
            var valDiff = MaxVal - MinVal;
            var notDrawAutomatically = true;
            // The line count comes from the pixel height: a height of 120 with MinHSpacing 30
            // gives 5.
            var grids = 1 + ClientRectangle.Height / MinHSpacing;
            using (var p = new Pen(Color.FromArgb(35, 40, 45), 0.8f))
            {
                using (var p2 = new Pen(Color.FromArgb(40, 45, 50), 0.8f))
                {
                    #region Y Axis
                    if (valDiff > 0)
                    {
                        // A range symmetric about zero is rebuilt so that zero falls on a grid
                        // line. With MaxVal 3, MinVal -3 and 5 grids, this gives 3 grids per half,
                        // a step of 1 and a final range of -3 to 3. These rounded values are what
                        // Draw then hands to the indicators.
                        if (MinVal < 0 && MaxVal > 0 && (MinVal + MaxVal) == 0) //±均衡
                        {
                            valDiff = MaxVal - 0;
                            grids = grids % 2 == 0 ? grids / 2 : ((grids / 2) + 1);
                            HSpacing = (float)Math.Round((valDiff / grids), 2);

                            MaxVal = HSpacing * grids;
                            MinVal = -MaxVal;
                            valDiff = MaxVal - MinVal;
                        }
                        else
                        {
                            // CalcHSpacing chooses the step for any range that is not symmetric
                            // about zero.
                            HSpacing = CalcHSpacing(valDiff, grids);

                        }

                        #region horizontal line
                        // i is an offset above MinVal, and y is measured down from the top. With a
                        // span of 6, i of 1 and a height of 120, y is (6 - 1) / 6 × 120 = 100.
                        // Lines start at FirstHSpacing, and any NaN or infinite y is skipped.
                        for (var i = FirstHSpacing; i < valDiff; i += HSpacing)
                        {
                            var y = (valDiff - i) / valDiff * ClientRectangle.Height;
                            if (!float.IsInfinity(y) && !float.IsNaN(y))
                                g.DrawLine(p, ClientRectangle.Left, ClientRectangle.Top + y, ClientRectangle.Right, ClientRectangle.Top + y);
                        }
                        #endregion

                        #region vertical line
                        // Vertical lines reuse the major panel's VGrid X positions so the columns
                        // of both panels match.
                        foreach (var x in modChartMajor.VGrid.Keys)
                        {
                            g.DrawLine(p2, x, ClientRectangle.Top, x, ClientRectangle.Bottom);
                        }
                        #endregion

                        notDrawAutomatically = false;
                    }

                    // Reached when the span is not positive. Lines are drawn every MinHSpacing
                    // down and every MinVSpacing across, regardless of the data.
                    if (notDrawAutomatically)
                    {
                        grids = 1 + ClientRectangle.Height / MinHSpacing;
                        for (var i = 0; i < grids; i++)
                        {
                            var y = i * MinHSpacing;
                            g.DrawLine(p, ClientRectangle.Left, ClientRectangle.Top + y, ClientRectangle.Right, ClientRectangle.Top + y);
                        }
                        grids = 1 + ClientRectangle.Width / MinVSpacing;
                        for (var i = 0; i < grids; i++)
                        {
                            var x = i * MinVSpacing;
                            g.DrawLine(p2, ClientRectangle.Left + x, ClientRectangle.Top, ClientRectangle.Left + x, ClientRectangle.Bottom);
                        }
                    }
                    #endregion
                }
            }
        }
    }
}
