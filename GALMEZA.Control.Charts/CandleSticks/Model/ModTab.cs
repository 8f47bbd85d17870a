/*
 * Draws a one-row strip of clickable tabs and turns clicks on them into chart selections. The
 * first slot shows the title and each later slot is a fixed-width tab. The constructor picks the
 * tab set: either a single-choice row of minute and K-line periods, or a row of technical
 * indicators. Draw measures the slots into lstTabLens and computes how many fit (lstTabLensCount).
 * The click and move handlers hit-test against those values, so nothing responds before the first
 * paint. Indicator clicks change the chart's major overlay and its minor-chart queue directly,
 * then TabChange is raised.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    internal class ModTab : AModule
    {
        #region 变量
        /// <summary>
        /// Indicator tabs whose minor chart is in the chart's minor queue, kept in the same order
        /// as that queue so RemoveAt(0) drops the matching pair. Only created for TechIndex, so a
        /// null value marks the period-tab mode.
        /// </summary>
        public List<Tab> CurrentTabList;
        /// <summary>
        /// Holds at most one MA or BOLL tab, the overlay currently applied to the major chart.
        /// </summary>
        public List<Tab> CurrentTabList_Major;
        private Brush bshTabFocus;
        private Brush bshTabSelected;
        private Font font;
        private List<Tab> lstTabs;
        /// <summary>
        /// Slot widths: index 0 is the measured title and index i &gt; 0 belongs to lstTabs[i - 1],
        /// so the list is one longer than lstTabs.
        /// </summary>
        private List<float> lstTabLens;
        private float paddingLeft, paddingTop;
        private String title;
        /// <summary>
        /// Set only for TechIndex so that the first chart click selects the first indicator once.
        /// </summary>
        private bool initTechIndex = false;
        /// <summary>
        /// Hover rectangle filled behind the slot under the mouse; zero width means no hover.
        /// </summary>
        private RectangleF rctFocus;
        /// <summary>
        /// Number of 45-pixel tabs that fit, recomputed on each Draw and reused by the mouse
        /// handlers for hit-testing.
        /// </summary>
        private double lstTabLensCount;
        private Tab currentTab;
        private TabType tabType;

        #endregion

        #region 属性

        /// <summary>
        /// Changing the title repaints, and Draw then remeasures slot 0 because its width no longer
        /// matches.
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                Invalidate();
            }
        }
        
        public Tab CurrentTab
        {
            get { return currentTab; }
            set
            {
                currentTab = value;
                Invalidate();
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Hooks the chart's mouse events itself, so hit-testing relies on the ClientRectangle
        /// stored by the last Draw.
        /// </summary>
        public ModTab(CandleSticksChart chart, TabType type) : base()
        {
            paddingTop = 0;
            Chart = chart;
            tabType = type;
            bshTabFocus = new SolidBrush(Color.FromArgb(84, 97, 107));
            bshTabSelected = new SolidBrush(ColorTranslator.FromHtml("#2DA3F8"));
            font = FontCommon.TextFont;
            //初始化
            switch (type)
            {
                // Period tabs are single-choice; the minute-share tab starts selected.
                case TabType.Times:
                    currentTab = new Tab(this, Tab.ChartDataType.Minute, Tab.DataProcess.MinShare);
                    lstTabs = new List<Tab>();
                    lstTabs.Add(currentTab);
                    lstTabs.Add(new Tab(this, Tab.ChartDataType.Kline, Tab.DataProcess.MinK1));
                    lstTabs.Add(new Tab(this, Tab.ChartDataType.Kline, Tab.DataProcess.MinK3));
                    lstTabs.Add(new Tab(this, Tab.ChartDataType.Kline, Tab.DataProcess.MinK5));
                    lstTabs.Add(new Tab(this, Tab.ChartDataType.Kline, Tab.DataProcess.MinK15));
                    lstTabs.Add(new Tab(this, Tab.ChartDataType.Kline, Tab.DataProcess.MinK30));
                    lstTabs.Add(new Tab(this, Tab.ChartDataType.Kline, Tab.DataProcess.MinK60));
                    lstTabs.Add(new Tab(this, Tab.ChartDataType.Kline, Tab.DataProcess.DayK));
                    lstTabs.Add(new Tab(this, Tab.ChartDataType.Kline, Tab.DataProcess.WeekK));
                    lstTabs.Add(new Tab(this, Tab.ChartDataType.Kline, Tab.DataProcess.MonthK));
                    lstTabLens = new List<float>();
                    break;
                // Indicator tabs start with no selection; the first chart click adds the first
                // tab.
                case TabType.TechIndex:
                    CurrentTabList = new List<Tab>();
                    CurrentTabList_Major = new List<Tab>();
                    lstTabs = new List<Tab>();
                    lstTabs.Add(new Tab(this, ModTechIndex.TechType.VOL));
                    lstTabs.Add(new Tab(this, ModTechIndex.TechType.MACD));
                    lstTabs.Add(new Tab(this, ModTechIndex.TechType.BOLL));
                    lstTabs.Add(new Tab(this, ModTechIndex.TechType.MA));
                    lstTabs.Add(new Tab(this, ModTechIndex.TechType.ARBR));
                    lstTabs.Add(new Tab(this, ModTechIndex.TechType.KDJ));
                    lstTabs.Add(new Tab(this, ModTechIndex.TechType.RSI));
                    lstTabs.Add(new Tab(this, ModTechIndex.TechType.DMA));                   
                    lstTabLens = new List<float>();
                    initTechIndex = true;
                    break;
            }
            paddingLeft = 3f;
            Chart.MouseClick += Chart_MouseClick;
            Chart.MouseMove += Chart_MouseMove;            
            Chart.Resize += Chart_Resize;
        }

        private void Chart_Resize(object sender, EventArgs e)
        {
        }
        #endregion

        #region 绘制

        /// <summary>
        /// Paints in this order: hover fill, then the title, then each tab that fits, with its
        /// selection fill drawn under its name. Tabs beyond lstTabLensCount are skipped, but their
        /// slot widths still advance left.
        /// </summary>
        public override void Draw(Graphics g, Rectangle rect)
        {
            ClientRectangle = rect;
            using (var sbsh = new SolidBrush(Chart.ForeColor))
            {                
                var szTitle = g.MeasureString(Title, font);
                // Widths are built lazily on the first paint because measuring needs a Graphics.
                if (lstTabLens.Count == 0)
                {
                    CalcTabLens(g);
                }
                else if (szTitle.Width != lstTabLens[0])
                {
                    CalcTabLens(g, 0, Title);
                }
                var top = ClientRectangle.Top + paddingTop;
                var left = ClientRectangle.Left + paddingLeft;
                if (rctFocus.Width > 0)
                {
                    g.FillRectangle(bshTabFocus, rctFocus);
                }
                // Keeps 245 pixels free on the right. Example: width 500 at Left 0 gives left 3
                // and (500 - 245 - 3) / 45 = 5.6, so tabs 1 to 5 are shown.
                lstTabLensCount = (ClientRectangle.Width-245 - left) / 45;
                for (int i = 0; i < lstTabLens.Count; i++)
                {
                    RectangleF rctTab = new RectangleF(left, top, lstTabLens[i], ClientRectangle.Height);
                    if (i == 0)
                    {
                        g.DrawString(Title, font, sbsh, rctTab);
                        left += lstTabLens[i] + paddingLeft;
                        continue;
                    }
                    else
                    {
                        if (i <= lstTabLensCount)
                        {
                            // Indicator tabs can be highlighted in several slots at once, from
                            // both the minor list and the major list.
                            if (tabType == TabType.TechIndex)
                            {
                                foreach (Tab currentTab in this.CurrentTabList)
                                {
                                    if (currentTab == lstTabs[i - 1])
                                    {
                                        g.FillRectangle(bshTabSelected, rctTab);
                                    }
                                }
                                foreach (Tab currentTab in this.CurrentTabList_Major)
                                {
                                    if (currentTab == lstTabs[i - 1])
                                    {
                                        g.FillRectangle(bshTabSelected, rctTab);
                                    }
                                }
                            }
                            else
                            {
                                if (CurrentTab == lstTabs[i - 1])
                                {
                                    g.FillRectangle(bshTabSelected, rctTab);
                                }
                            }
                            g.DrawString(lstTabs[i - 1].Name, font, sbsh, rctTab, StringFormats.MiddleCenter);
                        }
                    }
                    left += lstTabLens[i] + paddingLeft;
                }
            }
        }

        /// <summary>
        /// Rebuilds every slot: the title's measured width, then a fixed 45 for each tab,
        /// regardless of name length.
        /// </summary>
        private void CalcTabLens(Graphics g)
        {
            lstTabLens.Clear();
            lstTabLens.Add(g.MeasureString(Title, font).Width);
            foreach (Tab tab in lstTabs)
            {
                lstTabLens.Add(45);
            }
        }
        /// <summary>
        /// Remeasures only one slot and leaves the tab widths untouched.
        /// </summary>
        private void CalcTabLens(Graphics g, int index, string text)
        {
            lstTabLens[index] = g.MeasureString(text, font).Width;
        }
        #endregion

        #region tab切换

        public event EventHandler TabChange;

        /// <summary>
        /// The selected tab is passed as sender with null event args.
        /// </summary>
        private void OnTabChange(Tab tab)
        {
            TabChange?.Invoke(tab, null);            
        }

        /// <summary>
        /// Finds the slot under the click by walking the same cumulative widths Draw used. In
        /// indicator mode it toggles the tab in the major or minor selection. Otherwise it makes
        /// the clicked tab current. TabChange is raised for any hit slot, including the title.
        /// </summary>
        private void Chart_MouseClick(object sender, MouseEventArgs e)
        {
            if (CurrentTabList != null)
            {
                // The very first click anywhere on the chart puts the first indicator's minor
                // chart in the queue, even when it lands outside the strip.
                if (initTechIndex)
                {
                    Chart.ChartTIndexManager.QueueKlineCmptChartMinor.Add(lstTabs[0].CurrentCmptChartMinor);
                    CurrentTabList.Add(lstTabs[0]);
                    initTechIndex = false;
                }
            }
            // The band is narrowed vertically by paddingTop on both sides; with paddingTop at 0 it
            // is the whole strip.
            RectangleF rctTabBounds = new RectangleF(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height);
            rctTabBounds.Y += paddingTop;
            rctTabBounds.Height -= 2 * paddingTop;
            if (rctTabBounds.Contains(e.Location))
            {
                var left = ClientRectangle.Left + paddingLeft;
                for (int i = 0; i < lstTabLens.Count; i++)
                {
                    if(i<lstTabLensCount)
                    {
                        if (e.X >= left && e.X <= left + lstTabLens[i])
                        {
                            // Slot 0 is the title; in indicator mode clicking it changes nothing
                            // but still raises TabChange.
                            if (TabType.TechIndex == tabType && i > 0)
                            {
                                // MA and BOLL are overlays on the major chart, so they replace
                                // each other. Example: with MA shown, clicking BOLL drops MA and
                                // applies BOLL; clicking BOLL again clears the overlay and its
                                // title.
                                if (lstTabs[i - 1].techType == ModTechIndex.TechType.MA || lstTabs[i - 1].techType == ModTechIndex.TechType.BOLL)
                                {
                                    if (CurrentTabList_Major.Contains(lstTabs[i - 1]))
                                    {
                                        Chart.modChartMajor.TechCols = null;
                                        Chart.cmptChartMajor.Title = "";
                                        CurrentTabList_Major.Remove(lstTabs[i - 1]);
                                    }
                                    else
                                    {
                                        if (CurrentTabList_Major.Count >= 1)
                                        {
                                            CurrentTabList_Major.RemoveAt(0);
                                        }
                                        Chart.modChartMajor.TechCols = lstTabs[i - 1].techCollection;
                                        Chart.cmptChartMajor.Title = lstTabs[i - 1].techCollection.Name;
                                        CurrentTabList_Major.Add(lstTabs[i - 1]);
                                    }
                                }
                                else
                                {
                                    // Other indicators go to the minor queue, which this code caps
                                    // at two. The queue and CurrentTabList are changed together so
                                    // their order stays in step.
                                    if (Chart.ChartTIndexManager.QueueKlineCmptChartMinor.Contains(lstTabs[i - 1].CurrentCmptChartMinor))
                                    {
                                        Chart.ChartTIndexManager.QueueKlineCmptChartMinor.Remove(lstTabs[i - 1].CurrentCmptChartMinor);
                                        CurrentTabList.Remove(lstTabs[i - 1]);
                                    }
                                    else
                                    {
                                        // Oldest first out. Example: with VOL and MACD shown,
                                        // clicking KDJ drops VOL and leaves MACD then KDJ.
                                        if (Chart.ChartTIndexManager.QueueKlineCmptChartMinor.Count >= 2)
                                        {
                                            Chart.ChartTIndexManager.QueueKlineCmptChartMinor.RemoveAt(0);
                                            CurrentTabList.RemoveAt(0);
                                        }
                                        Chart.ChartTIndexManager.QueueKlineCmptChartMinor.Add(lstTabs[i - 1].CurrentCmptChartMinor);
                                        CurrentTabList.Add(lstTabs[i - 1]);
                                    }
                                }
                            }
                            else
                            {
                                if (i > 0)
                                {
                                    // The CurrentTab setter repaints, so it is only assigned when
                                    // the selection actually changes.
                                    if (CurrentTab!= lstTabs[i - 1])
                                    {
                                        CurrentTab=lstTabs[i - 1];
                                    }
                                }
                            }
                            OnTabChange(CurrentTab);
                            break;
                        }
                        left += lstTabLens[i] + paddingLeft;
                    }
                }
            }
        }
        #endregion
       
        /// <summary>
        /// Tracks the slot under the mouse for the hover fill. The focus is cleared first on every
        /// move, so leaving a slot drops the highlight.
        /// </summary>
        private void Chart_MouseMove(object sender, MouseEventArgs e)
        {
            RectangleF rctTabBounds = new RectangleF(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height);
            rctTabBounds.Y += paddingTop;
            rctTabBounds.Height -= 2 * paddingTop;
            rctFocus = new RectangleF();
            if (rctTabBounds.Contains(e.Location))
            {
                var left = ClientRectangle.Left + paddingLeft;
                var top = ClientRectangle.Top + paddingTop;
                for (int i = 0; i < lstTabLens.Count; i++)
                {
                    if (i < lstTabLensCount)
                    {
                        if (e.X >= left && e.X <= left + lstTabLens[i])
                        {
                            rctFocus = new RectangleF(left, top, lstTabLens[i], rctTabBounds.Height);
                            Invalidate();
                            break;
                           
                        }
                        left += lstTabLens[i] + paddingLeft;
                    }
                }
            }
            else
            {
                // Always true here, because rctFocus was just reset, so moving out of the strip
                // repaints and erases any old hover fill.
                if (rctFocus.Width == 0)
                {
                    Invalidate();
                }
            }
        }
    }
}
