/*
 * Paints a stock chart on a WinForms panel: a tab bar, a main price pane and stacked indicator
 * panes, plus an indicator tab bar and a time axis in K-line mode. Render stores day bars, minute
 * bars and minute-share points in ChartDataManager. CalcCycle turns them into the bar series for
 * the selected tab and hands it to modChartMajor, merging minute bars into 3 to 60 minute bars or
 * day bars into weeks or months. Render and tab switches both end by raising DataChange. OnPaint
 * sends Draw into an off-screen buffer, and DragingHeighter holds the K-line pane heights,
 * rescales them on resize and lets the user drag the border between two panes.
 */
using GALMEZA.Common.Logs;
using GALMEZA.Control.Charts.CandleSticks.Component;
using GALMEZA.Control.Charts.CandleSticks.Data;
using GALMEZA.Control.Charts.CandleSticks.Model;
using GALMEZA.StockLibrary;
using GALMEZA.UI.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace GALMEZA.Control.Charts.CandleSticks
{
    public class CandleSticksChart : Panel
    {
        /// <summary>
        /// Raw series as given to Render; the series for the chosen cycle is set on
        /// modChartMajor.KPts by CalcCycle.
        /// </summary>
        internal ChartDataManager ChartDataManager { get; set; }
        internal List<IndexInfo> CurrentIndexInfo { get; set; }
        internal int SelectedIndex { get; set; }
        internal ModChartMajor modChartMajor { get; set; }
        internal ChartTIndexManager<CmptChartMinor> ChartTIndexManager { get; set; }
        internal Tab CurrentTab
        {
            get
            {
                return modTab.CurrentTab;
            }
        }

        /// <summary>
        /// Last hover position for the crosshair; CancelMouseMovePt resets it to an empty Point and
        /// SelectedXAxisPos to -1.
        /// </summary>
        internal Point MouseMovePoint { get; set; }
        internal float SelectedYAxisVal { get; set; }
        internal float SelectedXAxisPos { get; set; }
        internal KPt SelectedKPt { get; set; }
        internal MinPt SelectedMinPt { get; set; }


        private readonly List<KPt> lstMinKline = new List<KPt>();
        private ModTab modTab;
        private ModTab modTabIndex;
        /// <summary>
        /// True only from a tab switch until the end of the CalcCycle it starts; while set, CalcMin
        /// does not carry the old visible index range over to the new series.
        /// </summary>
        private bool ChangeCycle;
        

        internal CmptChartMajor cmptChartMajor;
        /// <summary>
        /// Replaced on every Render call, even when all the data lists are null.
        /// </summary>
        public string currentSymbol { get; set; }
        private ModTimeAxis modTimeAxis;

        /// <summary>
        /// Order matters: cmptChartMajor is built from modChartMajor and then linked back through
        /// Cmpt so each refers to the other, and modTimeAxis and the VOL minor module both read the
        /// major module, so they come after it.
        /// </summary>
        public CandleSticksChart()
        {

            ChartTIndexManager = new ChartTIndexManager<CmptChartMinor>();
            ChartDataManager = new ChartDataManager();
            this.modTab = new ModTab(this, TabType.Times);
            modTab.TabChange += ModTab_TabChange;

            modChartMajor = new ModChartMajor(this, new TechCollection("MABOLL", "", null), false);
            cmptChartMajor = new CmptChartMajor(this, modChartMajor, "");
            modChartMajor.Cmpt = cmptChartMajor;
            modTimeAxis = new ModTimeAxis(this, modChartMajor);
            CurrentIndexInfo = new List<IndexInfo>();

             modTabIndex = new ModTab(this, TabType.TechIndex);
            // Both tab bars share this handler, so picking an indicator tab also reruns CalcCycle
            // and raises DataChange.
            modTabIndex.TabChange += ModTab_TabChange;
            List<ModTechIndex> IndexSet = new List<ModTechIndex>
            {
                new ModTechIndex(this,ModTechIndex.TechType.VOL, 1)
            };
            var modIndex = new ModChartMinor(this, cmptChartMajor.ModChartMajor, new TechCollection("VOL", "", IndexSet), true);
            // The VOL pane joins the time-share queue, so it is drawn in time-share mode; K-line
            // mode draws QueueKlineCmptChartMinor instead.
            ChartTIndexManager.QueueMinCmptChartMinor.Add(new CmptChartMinor(this, modIndex, ModTechIndex.TechType.VOL));

            //事件绑定
            MouseMove += YSChart_MouseMove;
            // Its constructor hooks MouseDown, MouseUp and SizeChanged on this panel.
            draginger = new DragingHeighter(this);
            
          
        }

        private DragingHeighter draginger;

        /// <summary>
        /// Checks run in priority order: an active border drag takes the move; otherwise, while the
        /// control holds mouse capture, the crosshair is cleared; only a plain hover stores the
        /// point and repaints.
        /// </summary>
        private void YSChart_MouseMove(object sender, MouseEventArgs e)
        {
            if (draginger.IsDragingHeight)
            {
                draginger.DragingHeightMove(e.Y);
                return;
            }

            if (this.Capture)
            {
                CancelMouseMovePt();
                return;
            }

            MouseMovePoint = e.Location;
            this.Invalidate();
        }

        /// <summary>
        /// sender is the tab bar that changed and is passed on unchanged to DataChange subscribers.
        /// </summary>
        private void ModTab_TabChange(object sender, EventArgs e)
        {
            ChangeCycle = true;
            CalcCycle();
            DataChange?.Invoke(sender, e);
        }

        public event EventHandler DataChange;

        /// <summary>
        /// 取消鼠标触碰点
        /// </summary>
        protected virtual void CancelMouseMovePt()
        {
            MouseMovePoint = new Point();
            SelectedXAxisPos = -1;
            this.Invalidate();
        }

        /// <summary>
        /// Returning before base.WndProc skips the default handling of that message; OnPaint fills
        /// the whole client area from its own buffer, so the panel is still fully painted.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if(m.Msg == 0x0014)  // 禁掉处理背景  
            {
                return;
            }  
            base.WndProc(ref m);  
        }
 
        /// <summary>
        /// Draws into a BufferedGraphics buffer sized to the client area and copies it to the
        /// screen in one Render call, so Draw's separate stages never show. Draw catches its own
        /// exceptions, so a drawing error does not skip rendering and disposing the buffer.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // An empty client area, such as a minimized window, has nothing to draw and no
            // buffer can be allocated for it.
            if(ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
                return;

            var g = e.Graphics;

            using(var brush = new SolidBrush(BackColor))
            {
                var d = BufferedGraphicsManager.Current;
                var buf = d.Allocate(g, this.ClientRectangle);
                var bufG = buf.Graphics;
                bufG.FillRectangle(brush, this.ClientRectangle);
                Draw(bufG, ClientRectangle);
                buf.Render(g);
                buf.Dispose();
            }
        }

        /// <summary>
        /// Lays out top to bottom inside rect: the tab bar (25 px tall in a 30 px strip), the main
        /// pane from 30 px down, then the minor panes, and in K-line mode an indicator tab bar and
        /// a 30 px time axis. YPos tracks the top of the next strip.
        /// </summary>
        public void Draw(Graphics g, Rectangle rect)
        {
            try
            {

                int Left = rect.Left;
                int YPos = rect.Top;
                int Right = rect.Right;
                int Bottom = rect.Bottom;
                Rectangle rKLine = rect;
                int hStep = 30;
                // In K-line mode three 30 px strips are fixed (top tab bar, indicator tab bar,
                // time axis); DragingHeighter.Refresh subtracts them as its 90 px.
                int xAxisHeight = 30;
                int MinChartHeight = 0;
                int KLineChartHeight = rect.Height - xAxisHeight;

                //drw ModTab
                Rectangle rTabBar = new Rectangle(Left, YPos, rect.Width, xAxisHeight - 5);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.CompositingQuality = CompositingQuality.HighQuality;
                // Anti-aliasing is turned on only to fill the rounded background and set back to
                // the defaults before the tabs are drawn over it.
                System.Drawing.Drawing2D.GraphicsPath path = DrawUtil.DrawRoundRect(rTabBar.X, rTabBar.Y, rTabBar.Width, rTabBar.Height, 5, DrawUtil.RoundPos.Left | DrawUtil.RoundPos.Right);
                if (path != null)
                {
                    using (var br = new SolidBrush(ColorTranslator.FromHtml("#253852")))
                    {
                       g.FillPath(br, path);
                    }

                }
                g.SmoothingMode = SmoothingMode.Default;
                g.InterpolationMode = InterpolationMode.Default;
                g.CompositingQuality = CompositingQuality.Default;
                modTab.Draw(g, rTabBar);
                // Optional outside painter, called with the same rectangle after the tabs are
                // drawn.
                if (DrwRightTabBar != null)
                {
                    DrwRightTabBar(g, rTabBar);
                }

                YPos += xAxisHeight;
                rKLine.Y += hStep;

                switch (CurrentTab.Type)
                {
                    case Tab.ChartDataType.TimeShare:

                        // Example: rect height 630 gives KLineChartHeight 600; with one minor pane
                        // rKLine.Height = (int)(600 / 2 * 1.5) = 450 and MinChartHeight = (600 -
                        // 450) / 1 = 150. The division is integer before the 1.5 factor.
                        if (ChartTIndexManager.QueueMinCmptChartMinor.Count > 0)
                        {
                            rKLine.Height = (int)(KLineChartHeight / (ChartTIndexManager.QueueMinCmptChartMinor.Count + 1) * 1.5);
                            MinChartHeight = (KLineChartHeight - rKLine.Height) / ChartTIndexManager.QueueMinCmptChartMinor.Count;
                        }
                        break;
                    case Tab.ChartDataType.Kline:
                        KLineChartHeight -= hStep;
                        KLineChartHeight -= xAxisHeight;
                        // Refresh brings the height list in line with the current client height
                        // and number of K-line minor panes before any height is read; entry 0 is
                        // the main pane.
                        draginger.Refresh();
                        rKLine.Height = draginger.GetValue(0);
                        break;
                }
                // With no data for the major module's mode, drawing stops after the tab bar: no
                // main pane, minor panes, indicator tabs or time axis.
                if (modChartMajor.CurrentTab.Type == Tab.ChartDataType.Minute)
                {
                    if (modChartMajor.MinPts.Data.Count <= 0)
                    {
                        return;
                    }
                }
                else
                {
                    if (modChartMajor.KPts.Data.Count <= 0)
                        return;
                }

                // 绘制主图的图形
                cmptChartMajor.DoubleBufferDraw(g, rKLine);
                // YPos now marks the bottom of the main pane; the minor panes are stacked from
                // here.
                YPos += rKLine.Height;
                switch (CurrentTab.Type)
                {
                    case Tab.ChartDataType.Kline:
                        {
                           

                            // Entry 0 of DragingHeighter belongs to the main pane, so the nth
                            // minor pane takes entry n; the drag hit test counts panes the same
                            // way.
                            int index = 1;
                            // 绘制指标图的图形
                            foreach (var YSChartMinor in ChartTIndexManager.QueueKlineCmptChartMinor)
                            {
                                int ws = draginger.GetValue(index);

                                Rectangle r = new Rectangle(Left, YPos, rect.Width, ws);
                                // The crosshair flag reaches minor modules here on every draw; the
                                // IsShowCrossFigure setter only updates the major module.
                                YSChartMinor.ModChartMinor.IsShowCrossFigure = IsShowCrossFigure;
                                YSChartMinor.Draw(g, r);
                                YPos += r.Height;
                                index++;
                            }

                            Rectangle rTabBarIndex = new Rectangle(Left, YPos, rect.Width, xAxisHeight - 5);
                            g.SmoothingMode = SmoothingMode.AntiAlias;
                            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            g.CompositingQuality = CompositingQuality.HighQuality;
                            System.Drawing.Drawing2D.GraphicsPath path1 = DrawUtil.DrawRoundRect(rTabBarIndex.X, rTabBarIndex.Y, rTabBarIndex.Width, rTabBarIndex.Height, 5);
                            if (path1 != null)
                            {
                                using (var br = new SolidBrush(ColorTranslator.FromHtml("#253852")))
                                {
                                    g.FillPath(br, path1);
                                }
                            }

                            g.SmoothingMode = SmoothingMode.Default;
                            g.InterpolationMode = InterpolationMode.Default;
                            g.CompositingQuality = CompositingQuality.Default;
                            modTabIndex.Draw(g, new Rectangle(Left, YPos, ClientRectangle.Width, xAxisHeight - 5));
                            YPos += xAxisHeight;
                            modTimeAxis.Draw(g, new Rectangle(ClientRectangle.Left, YPos, ClientRectangle.Width, hStep));

                        }
                        break;
                    case Tab.ChartDataType.TimeShare:
                        foreach (var YSChartMinor in ChartTIndexManager.QueueMinCmptChartMinor)
                        {
                            // Every time-share minor pane gets the same height, MinChartHeight.
                            Rectangle r = new Rectangle(Left, YPos, ClientRectangle.Width,
                                MinChartHeight);

                            YSChartMinor.ModChartMinor.IsShowCrossFigure = IsShowCrossFigure;
                            YSChartMinor.Draw(g, r);
                            YPos += r.Height;
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                // Logged and swallowed so a paint error does not escape OnPaint; whatever was
                // drawn so far still reaches the screen.
                Logger.Singleton.Error("K线图绘制错误！", ex);
            }
        }

        private bool _isShowCrossFigure = true;

        /// <summary>
        /// Setting the same value does nothing; a change updates the major module and repaints, and
        /// minor modules pick it up in Draw.
        /// </summary>
        public bool IsShowCrossFigure
        {
            get { return _isShowCrossFigure; }
            set
            {
                if (value == _isShowCrossFigure)
                    return;
                _isShowCrossFigure = value;
                modChartMajor.IsShowCrossFigure = value;
                Invalidate();
            }
        }



        #region Setter




        private GALMEZA.Control.Charts.CandleSticks.Model.TimeShareType _timeShareType;
        /// <summary>
        /// Chooses how CalcMin groups bars: when set, by the per-bar offset from TimeStartMin; when
        /// null, by clock minutes.
        /// </summary>
        public Model.TimeShareType TimeShareType
        {
            get { return _timeShareType; }
            set { _timeShareType = value; }
        }

        public void SetChartMajorTimeShareType()
        {
        }

        #endregion

        /// <summary>
        /// ModChartMajor here is the type, not this chart's modChartMajor property, so handlers are
        /// attached to the SignalDrawer reached through the type.
        /// </summary>
        public event Action<List<string>> CharFormSymbolChanged
        {
            add
            {
                ModChartMajor.SignalDrawer.CharFormSymbolChanged += value;
            }
            remove
            {
                ModChartMajor.SignalDrawer.CharFormSymbolChanged -= value;
            }
        }
        /// <summary>
        /// Invalidate only queues a repaint, so by the time it runs, the SizeChanged event raised
        /// by base has let DragingHeighter rescale the pane heights.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            this.Invalidate();
            base.OnSizeChanged(e);
        }

        #region Calc MinK

        /// <summary>
        /// Merges the minute bars in ChartDataManager.MinKLine into minUnit-minute bars. A merged
        /// bar keeps the first bar's other fields and takes the highest High, lowest Low, a later
        /// Close and summed Vol and TurnOver. Its visible range is then mapped by time from the
        /// current series.
        /// </summary>
        private ChartData<KPt> CalcMin(int minUnit)
        {
            var dayKLines = ChartDataManager.MinKLine;
            List<KPt> orgin = dayKLines.Data;
            List<KPt> lstKline = new List<KPt>();
            KPt k = new KPt();
            DateTime timePointMin = DateTime.MinValue;
            // With a TimeShareType, a bar whose minute plus offset is a multiple of minUnit stands
            // alone; any other bar starts a group that runs forward to the next such boundary.
            if (TimeShareType != null)
            {
                for (int i = 0; i < orgin.Count; i++)
                {
                    k = orgin[i];
                    // A result of -1 drops the bar from the output.
                    int ts = TimeShareType.TimeStartMin(k.Time);
                    if (ts != -1)
                    {
                        var ori = orgin[i];
                        // Example: minUnit 5, offset 0, bar at 9:31 gives yu = 1 and delmin = 4,
                        // so bars 9:32 to 9:35 are merged, the bar is relabelled 9:35, takes the
                        // 9:35 Close, and i skips past 9:35.
                        int yu = (ori.Time.Minute + ts) % minUnit;

                        if (yu == 0)
                        {
                            lstKline.Add(orgin[i]);
                        }
                        else
                        {
                            int count = 1;
                            int delmin = 0;
                            if (minUnit < 60)
                            {
                                delmin = minUnit - yu;
                            }
                            else
                            {

                                // At 60 minutes or more, the bar runs to the end of the hour,
                                // measured from the same remainder of minute and offset.
                                delmin = minUnit - yu;
                            }

                            // Merging stops at the end of the data or at the first bar more than
                            // delmin minutes after the start bar, so a gap ends the group early.
                            while (count <= delmin)
                            {
                                if (i + count >= orgin.Count)
                                    break;
                                var cb = orgin[i + count];
                                if ((cb.Time - orgin[i].Time).TotalMinutes > delmin)
                                {
                                    break;
                                }
                                k.High = Math.Max(k.High, cb.High);
                                k.Low = Math.Min(k.Low, cb.Low);
                                k.Vol += cb.Vol;
                                k.TurnOver += cb.TurnOver;
                                count++;
                            }

                            k.Time = k.Time.AddMinutes(delmin);
                            if (i < orgin.Count - 1)
                            {
                                k.Close = orgin[i + count - 1].Close;
                            }

                            lstKline.Add(k);
                            // count - 1 bars were merged; together with the loop's i++ this moves
                            // to the first bar not yet used.
                            i += count - 1;
                        }
                    }

                }

            }
            else
            {
                if (orgin != null)
                {
                    for (int i = 0; i < orgin.Count; i++)
                    {
                        var cur = orgin[i];
                        // A new group starts when the bar passes the current boundary or comes
                        // more than minUnit minutes after the last merged bar. The first bar
                        // starts a group since timePointMin begins at DateTime.MinValue; that
                        // pushes the empty starting k, removed below.
                        if (cur.Time > timePointMin || cur.Time.Ticks - k.Time.Ticks > minUnit * (TimeSpan.TicksPerMinute))
                        {
                            lstKline.Add(k);
                            k = cur;
                            // The boundary is the next multiple of minUnit: minUnit 5, bar 9:31
                            // gives totalMinute = (6 + 1) * 5 + 1 = 36 and 9:31 plus 4 minutes =
                            // 9:35; for minUnit 60 it is the top of the next hour.
                            int totalMinute = (cur.Time.Minute / minUnit + 1) * minUnit + 1;
                            timePointMin = cur.Time.AddMinutes(totalMinute - cur.Time.Minute - 1);
                        }
                        else
                        {
                            k.High = Math.Max(k.High, cur.High);
                            k.Low = Math.Min(k.Low, cur.Low);
                            k.Close = cur.Close;
                            k.Vol = k.Vol + cur.Vol;
                            k.TurnOver = k.TurnOver + cur.TurnOver;
                            // Here the merged bar is labelled with its last minute.
                            k.Time = cur.Time;
                        }
                    }

                    // Removes the empty starting bar. With no input bars nothing is removed and
                    // the result is one default KPt.
                    if (lstKline.Count > 0)
                    {
                        lstKline.RemoveAt(0);
                    }

                    lstKline.Add(k);

                }
            }



            ChartData<KPt> kpts = new ChartData<KPt>();
            kpts.Data = lstKline;
            // Only when the current series has a visible range and this is a data refresh, not a
            // cycle change, is the range mapped by time: LIndex to the first new bar at or after
            // the old left bar, RIndex to the last at or before the old right bar. FindIndex gives
            // -1 when none matches.
            if (modChartMajor.KPts.LIndex >= 0 && modChartMajor.KPts.RIndex >= 0 && orgin.Count > 0)
            {
                if (!ChangeCycle)
                {
                    var left = modChartMajor.KPts.Data[modChartMajor.KPts.LIndex];
                    var right = modChartMajor.KPts.Data[modChartMajor.KPts.RIndex];
                    kpts.LIndex = lstKline.FindIndex((item) => { return item.Time >= left.Time; });
                    kpts.RIndex = lstKline.FindLastIndex((item) => { return item.Time <= right.Time; });
                }

            }

            kpts.Count = lstKline.Count;
            kpts.PreClosePrice = dayKLines.PreClosePrice;
            return kpts;
        }



        /// <summary>
        /// Merges day bars into weeks; with no day data the shared DayKLine object itself is
        /// returned. Week bars keep the first day's Time and other fields, with High, Low, Close,
        /// Vol and TurnOver merged as in CalcMin.
        /// </summary>
        private ChartData<KPt> CalcWeekKPt()
        {
            if (ChartDataManager.DayKLine.Data == null)
                return ChartDataManager.DayKLine;
            ChartData<KPt> kpts = new ChartData<KPt>(null);


            List<KPt> weeksKLines = new List<KPt>();
            KPt weeksKLine = new KPt();
            for (int i = 0; i < ChartDataManager.DayKLine.Data.Count; i++)
            {
                KPt cur = ChartDataManager.DayKLine.Data[i];
                // A new week starts when the weekday does not increase (Thursday followed by
                // Monday) or more than 7 days pass; the empty starting bar's Time is
                // DateTime.MinValue, so the span test starts a group on the first bar.
                if (weeksKLine.Time.DayOfWeek >= cur.Time.DayOfWeek || cur.Time.Ticks - weeksKLine.Time.Ticks > TimeSpan.TicksPerDay * 7)
                {
                    weeksKLines.Add(weeksKLine);
                    weeksKLine = cur;
                }
                else
                {
                    weeksKLine.High = Math.Max(weeksKLine.High, cur.High);
                    weeksKLine.Low = Math.Min(weeksKLine.Low, cur.Low);
                    weeksKLine.Close = cur.Close;
                    weeksKLine.Vol = weeksKLine.Vol + cur.Vol;
                    weeksKLine.TurnOver = weeksKLine.TurnOver + cur.TurnOver;
                }
            }

            if (weeksKLines.Count > 0)
            {
                // Drops that empty starting bar; with no day bars the result is one default KPt.
                weeksKLines.RemoveAt(0);
            }

            weeksKLines.Add(weeksKLine);
            kpts.Data = weeksKLines;
            return kpts;
        }

        /// <summary>
        /// Merges day bars into months the same way, with each group keyed on the day of month of
        /// its first bar.
        /// </summary>
        private ChartData<KPt> CalcMonthKPt()
        {
            if (ChartDataManager.DayKLine.Data == null)
                return ChartDataManager.DayKLine;
            ChartData<KPt> kpts = new ChartData<KPt>(null);
            List<KPt> monthKLines = new List<KPt>();
            KPt weeksKLine = new KPt();
            for (int i = 0; i < ChartDataManager.DayKLine.Data.Count; i++)
            {
                KPt cur = ChartDataManager.DayKLine.Data[i];
                // Example: a group from Jan 30 ends at Feb 2 since 30 >= 2; a group from Jan 3
                // followed directly by Feb 4 is split by the 31-day test, since 4 > 3.
                if (weeksKLine.Time.Day >= cur.Time.Day || cur.Time.Ticks - weeksKLine.Time.Ticks > TimeSpan.TicksPerDay * 31)
                {
                    monthKLines.Add(weeksKLine);
                    weeksKLine = cur;
                }
                else
                {
                    weeksKLine.High = Math.Max(weeksKLine.High, cur.High);
                    weeksKLine.Low = Math.Min(weeksKLine.Low, cur.Low);
                    weeksKLine.Close = cur.Close;
                    weeksKLine.Vol = weeksKLine.Vol + cur.Vol;
                    weeksKLine.TurnOver = weeksKLine.TurnOver + cur.TurnOver;
                }
            }

            if (monthKLines.Count > 0)
            {
                monthKLines.RemoveAt(0);
            }

            monthKLines.Add(weeksKLine);
            kpts.Data = monthKLines;
            return kpts;
        }

        /// <summary>
        /// Merges day bars by calendar year; the empty starting bar has year 1, so the first real
        /// bar opens a group.
        /// </summary>
        private ChartData<KPt> CalcYearKPt()
        {
            if (ChartDataManager.DayKLine.Data == null)
                return ChartDataManager.DayKLine;
            ChartData<KPt> kpts = new ChartData<KPt>(null);
            List<KPt> yearsKLines = new List<KPt>();
            KPt k = new KPt();
            for (int i = 0; i < ChartDataManager.DayKLine.Data.Count; i++)
            {
                KPt cur = ChartDataManager.DayKLine.Data[i];
                if (k.Time.Year != cur.Time.Year)
                {
                    yearsKLines.Add(k);
                    k = cur;
                }
                else
                {
                    k.High = Math.Max(k.High, cur.High);
                    k.Low = Math.Min(k.Low, cur.Low);
                    k.Close = cur.Close;
                    k.Vol = k.Vol + cur.Vol;
                    k.TurnOver = k.TurnOver + cur.TurnOver;
                }
            }

            if (yearsKLines.Count > 0)
            {
                yearsKLines.RemoveAt(0);
            }

            yearsKLines.Add(k);
            kpts.Data = yearsKLines;
            return kpts;
        }

        #endregion


        #region Outter Call

        //刷新数据
        public void Render(List<MinPt> minPts, float preClosePrice, List<KPt> dayKpts, List<KPt> minKpts, string Symbol, int ShareTotalPointCount = 331)
        {

            // Each non-null list replaces the stored series and reruns CalcCycle, so up to three
            // recalculations can happen; null lists leave the previous data in place.
            if (dayKpts != null)
            {
                ChartDataManager.DayKLine.Data = dayKpts;
                CalcCycle();
            }
            if (minKpts != null)
            {
                ChartDataManager.MinKLine.Data = minKpts;
                CalcCycle();
            }
            if (minPts != null)
            {
                // Count is set from ShareTotalPointCount, not from minPts.Count.
                ChartDataManager.MinuteShare.Count = ShareTotalPointCount;
                ChartDataManager.MinuteShare.Data = minPts;
                ChartDataManager.MinuteShare.PreClosePrice = preClosePrice;
                CalcCycle();
            }
            currentSymbol = Symbol;
            // Raised with null EventArgs, also when every list was null.
            DataChange?.Invoke(this, null);
        }


        private void CalcCycle()
        {
            // The stored series objects serve as defaults so the code below, including CalcMin's
            // range mapping, does not read a null KPts or MinPts.
            if (modChartMajor.KPts == null)
            {
                modChartMajor.KPts = ChartDataManager.MinKLine;
            }

            if (modChartMajor.MinPts == null)
            {
                modChartMajor.MinPts = ChartDataManager.MinuteShare;
            }

            // MinShare has no body and falls through to the MinK1 case; a process with no case
            // leaves KPts as it was.
            switch (modTab.CurrentTab.Process)
            {
                case Tab.DataProcess.MinShare:

                case Tab.DataProcess.MinK1:
                    // The shared minute object itself is used, so its indexes are kept and the
                    // day object is never overwritten. Other cases swap in a new object.
                    modChartMajor.KPts = ChartDataManager.MinKLine;
                    break;
                case Tab.DataProcess.MinK3:
                    // CalcMin runs before the assignment, so it still reads the previous series'
                    // visible range.
                    modChartMajor.KPts = CalcMin(3);
                    break;
                case Tab.DataProcess.MinK5:
                    modChartMajor.KPts = CalcMin(5);
                    break;
                case Tab.DataProcess.MinK15:
                    modChartMajor.KPts = CalcMin(15);
                    break;
                case Tab.DataProcess.MinK30:
                    modChartMajor.KPts = CalcMin(30);
                    break;
                case Tab.DataProcess.MinK60:
                    modChartMajor.KPts = CalcMin(60);
                    break;
                case Tab.DataProcess.DayK:
                    modChartMajor.KPts = ChartDataManager.DayKLine;
                    break;
                case Tab.DataProcess.WeekK:
                    modChartMajor.KPts = CalcWeekKPt();
                    break;
                case Tab.DataProcess.MonthK:
                    modChartMajor.KPts = CalcMonthKPt();
                    break;
            }

            // Cleared here so later data refreshes map the visible range again.
            ChangeCycle = false;
        }
        #endregion

        #region 不知道有啥用
        /// <summary>
        /// Public entry that hands a wheel event to the Panel's protected OnMouseWheel handling.
        /// </summary>
        public void OnMouseWheelEx(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
        }
        #endregion


        public Action<Graphics, Rectangle> DrwRightTabBar;

    }

    /// <summary>
    /// Holds ListHeight, the pixel heights of the K-line main pane (entry 0) and each minor pane
    /// (entries 1 to n), and lets a drag that starts in the top 20 px of a minor pane move the
    /// border above it. Refresh must run before heights are read; Draw calls it on each K-line
    /// paint and the SizeChanged handler on resize.
    /// </summary>
    internal class DragingHeighter
    {
        public DragingHeighter(CandleSticksChart ySChart)
        {
            Chart = ySChart;
            Chart.MouseDown += YSChart_MouseDown;
            Chart.MouseUp += YSChart_MouseUp;
            Chart.SizeChanged += YSChart_SizeChanged;
        }

        private bool _isDragingHeight;

        /// <summary>
        /// Set by a hit in MouseDown, cleared on MouseUp or when a drag would leave a pane with no
        /// height; while true, the chart's MouseMove passes Y here instead of moving the crosshair.
        /// </summary>
        public bool IsDragingHeight
        {
            get
            {
                return _isDragingHeight;
            }
            set
            {
                if (_isDragingHeight == value)
                    return;
                _isDragingHeight = value;
            }
        }
        private void YSChart_SizeChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        private void YSChart_MouseUp(object sender, MouseEventArgs e)
        {
            IsDragingHeight = false;
        }



        private void YSChart_MouseDown(object sender, MouseEventArgs e)
        {
           

            // Guards: K-line mode only, press inside the client area, at least one minor pane, and
            // ListHeight already sized by Refresh to minor count + 1.
            if (Chart.CurrentTab.Type != Tab.ChartDataType.Kline)
                return;
            if (!Chart.ClientRectangle.Contains(e.X, e.Y))
                return;
            if (Chart.ChartTIndexManager == null || Chart.ChartTIndexManager.QueueKlineCmptChartMinor.Count() == 0)
                return;
            if (ListHeight.Count == 0 || ListHeight.Count <= Chart.ChartTIndexManager.QueueKlineCmptChartMinor.Count())
                return;
            int mouseY = e.Y;
            hitIndex = -1;
            // ypos starts at the bottom of the last pane (30 px top strip plus all heights) and
            // walks up. Example: heights 300, 150, 150 at Top 0 give 630; entry 2 starts at 480
            // and is hit for 480 < y < 500, entry 1 at 330 for 330 < y < 350.
            float ypos = Chart.ClientRectangle.Top + 30 + ListHeight.Sum();

            // i stops at 1, so the main pane's top is never grabbed.
            for (int i = ListHeight.Count - 1; i > 0; i--)
            {
                ypos -= ListHeight[i];
                if (mouseY > ypos && mouseY < ypos + 20)
                {
                    hitIndex = i;
                    // Heights of the pane above and the grabbed pane, and the press Y, are kept so
                    // DragingHeightMove works from the state at press time.
                    dragPosBefore = ListHeight[i - 1];
                    dragPosNow = ListHeight[i];
                    dragingDownPos = mouseY;
                    IsDragingHeight = true;

                    return;
                }
            }
        }


        /// <summary>
        /// 拖动指标框
        /// </summary>
        /// <param name="yPos"></param>
        public void DragingHeightMove(int yPos)
        {
            if (hitIndex < 1)
            {
                IsDragingHeight = false;
                return;
            }
            // dis is measured from the press point and applied to the heights saved at press, so
            // each move sets absolute heights and their total stays the same. Example: 150 above
            // and 150 below dragged down 10 px become 160 and 140.
            float dis = yPos - dragingDownPos;
            if (dis > -1 && dis < 1)
                return;
            var h1 = dragPosNow - dis;
            var h0 = dragPosBefore + dis;
            // A drag that would shrink either pane to zero or less ends the drag, leaving the last
            // valid heights.
            if (h0 <= 0 || h1 <= 0)
            {
                IsDragingHeight = false;
                return;
            }
            ListHeight[hitIndex - 1] = h0;
            ListHeight[hitIndex] = h1;

            Chart.Invalidate();
        }

        /// <summary>
        /// An out-of-range index gives 0, so a pane without an entry is drawn with no height; the
        /// float is truncated.
        /// </summary>
        public int GetValue(int index)
        {
            if (index >= 0 && index < ListHeight.Count)
            {
                return (int)ListHeight[index];
            }
            return 0;
        }

        /// <summary>
        /// Fits the list to the panes and to the client height less the 90 px of fixed strips.
        /// Example: height 690 with two minor panes gives t = 600, mainHeight = (int)(600 / 3 *
        /// 1.5) = 300 and each = (600 - 300) / 2 = 150.
        /// </summary>
        public void Refresh()
        {
            int t = Chart.ClientRectangle.Height - 90;
            int mainHeight;
            int each = 0;
            int left = Chart.ChartTIndexManager.QueueKlineCmptChartMinor.Count;
            if (left > 0)
            {
                mainHeight = (int)(t / (left + 1) * 1.5);
                each = (t - mainHeight) / left;
            }
            else
            {
                mainHeight = t;
                each = mainHeight * 2 / 3;
            }


            // Existing entries are kept, so dragged heights survive; only missing entries get
            // defaults, and surplus ones are dropped from the end.
            if (ListHeight.Count == 0)
            {
                ListHeight.Add(mainHeight);
            }
            while (ListHeight.Count < left + 1)
            {

                ListHeight.Add(each);
            }
            while (ListHeight.Count > left + 1)
            {
                ListHeight.RemoveAt(ListHeight.Count - 1);

            }



            // Scaling makes the heights sum to t while keeping their ratios: 300, 150, 150 with t
            // = 900 are multiplied by 1.5 to 450, 225, 225. A zero sum falls back to a factor of
            // 1.
            float val = ListHeight.Sum();
            float rate = val == 0 ? 1 : t / val;
            for (int i = 0; i < ListHeight.Count; i++)
            {
                ListHeight[i] = ListHeight[i] * rate;
            }
        }

        private CandleSticksChart Chart;
        private float dragingDownPos;
        private float dragPosBefore;
        private float dragPosNow;
        /// <summary>
        /// -1 when the last press hit no border, else the grabbed minor pane's entry in ListHeight.
        /// </summary>
        private int hitIndex;
        private readonly List<float> ListHeight = new List<float>();
    }
}
