/*
 * Draws the time axis strip beneath the candlestick chart and a box showing the selected point's
 * time. Grid positions, their times and the selection position all come from the ModChartMajor
 * given to the constructor. This module keeps no chart data of its own and shows whatever that
 * module last computed. Draw first paints a vertical line and a left-aligned label for each VGrid
 * entry. When a point is selected, it then overlays a filled box whose text format depends on the
 * current tab's Process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    /// <summary>
    /// Time axis under the chart: labels the vertical grid lines and shows the selected point's
    /// time in a box.
    /// </summary>
    internal class ModXAxis : AModule
    {
        #region 变量

        /// <summary>
        /// Source of grid and selection data. Every public getter here reads through it, so it must
        /// be set before Draw runs.
        /// </summary>
        private ModChartMajor modChartMajor;        
        private Font font;
        private Color bgColor;

        #endregion

        #region 公共

        /// <summary>
        /// Keys are grid X positions; each value array holds two times used to pick the label
        /// format.
        /// </summary>
        public Dictionary<float, DateTime[]> VGrid { get { return modChartMajor.VGrid; } }

        /// <summary>
        /// Pixel X of the selected point as tracked by the major module. Draw treats 0 or less as
        /// no selection.
        /// </summary>
        public float SelectedXAxisPos
        {
            get { return modChartMajor.SelectedXAxisPos; }
        }

        public DateTime SelectedPtTime
        {
            get
            {
                // Stays DateTime.MinValue for other tab types, which suppresses the selection
                // label below.
                DateTime tm = new DateTime();
                // The tab's data type, not its Process, decides whether the minute selection or
                // the K-line selection is read.
                switch (CurrentTab.Type)
                {
                    case Tab.ChartDataType.Minute:
                        tm = modChartMajor.SelectedMinPt.Time;
                        break;
                    case Tab.ChartDataType.Kline:
                        tm = modChartMajor.SelectedKPt.Time;
                        break;
                }

                return tm;
            }
        }

        /// <summary>
        /// Read through Chart on every access, so it follows tab switches without any notification.
        /// </summary>
        public Tab CurrentTab { get { return Chart.CurrentTab; } }

        #endregion

        #region 构造函数

        public ModXAxis(CandleSticksChart chart, ModChartMajor modChartMajor)
            : base()
        {
            // Chart is assigned before Init and before any Draw, because CurrentTab and
            // TimeShareType both read through it.
            Chart = chart;
            this.modChartMajor = modChartMajor;
            Init();
        } 

        #endregion

        #region 方法
        private void Init()
        {            
            // Font and box background are fixed at construction. The text colour is Orange, set
            // directly in Draw.
            font = FontCommon.TextFont;
            bgColor = Color.FromArgb(84, 100, 100);
        }
        #endregion

        #region 绘制

        public override void Draw(Graphics g, Rectangle rect)
        {
            // Stores the bounds passed in, so lines and label boxes are placed against the latest
            // layout.
            ClientRectangle = rect;

            using (var pnt = new Pen(Color.FromArgb(60, 65, 75), .8f))
            {
                // Intraday views label grid lines with the time only.
                if (Chart.TimeShareType != null)
                {                    
                    foreach (var key in VGrid)
                    {
                        // Each line spans the full height of the axis strip at the grid X.
                        g.DrawLine(pnt, key.Key, ClientRectangle.Top, key.Key, ClientRectangle.Bottom);

                        // The label box runs from the grid line to the right edge, so the text
                        // starts at the line and is cut off only by the strip's right side.
                        RectangleF rct = new RectangleF(key.Key, ClientRectangle.Top,  ClientRectangle.Right-key.Key, ClientRectangle.Height);
                        string strT = key.Value[0].ToString("HH:mm");

                        g.DrawString(strT, font, Brushes.Orange, rct,StringFormats.MiddleLeft);
                    }
                }
                else
                {
                    foreach (var item in VGrid)
                    {
                        // Same line and box layout as the intraday branch; only the label text
                        // differs.
                        g.DrawLine(pnt, item.Key, ClientRectangle.Top, item.Key, ClientRectangle.Bottom);

                        RectangleF rct = new RectangleF(item.Key, ClientRectangle.Top,
                                                       ClientRectangle.Right - item.Key, ClientRectangle.Height);
                        string str = string.Empty;
                        // A month change between the two times shows year/month instead of the
                        // time.
                        if (item.Value[0].Month !=item.Value[1].Month)
                        {
                            // Only the month numbers are compared, so the same month in two
                            // different years counts as equal and shows hour and minute.
                            str =item.Value[0].ToString("yy/MM");
                        }
                        else
                        {
                            str = item.Value[0].ToString("HH:mm");
                        }

                        g.DrawString(str, font, Brushes.Orange, rct,
                                     StringFormats.MiddleLeft);
                    }

                }

                // A position of 0 or less means no point is selected.
                if (SelectedXAxisPos > 0)
                {
                    var selPt = SelectedPtTime;
                    if (selPt != DateTime.MinValue)
                    {
                        var selTm = string.Empty;
                        // Minute K-lines and multi-day shares show month/day with the time. A
                        // single-day share shows the time only. Day and longer periods show the
                        // full date plus the weekday. Any other Process leaves selTm empty.
                        switch (CurrentTab.Process)
                        {
                            case Tab.DataProcess.MinK1:
                            case Tab.DataProcess.MinK3:
                            case Tab.DataProcess.MinK5:
                            case Tab.DataProcess.MinK15:
                            case Tab.DataProcess.MinK30:
                            case Tab.DataProcess.MinK60:
                                selTm = selPt.ToString("MM/dd HH:mm");
                                break;
                            case Tab.DataProcess.MinShare:
                                selTm = selPt.ToString("HH:mm");
                                break;
                            case Tab.DataProcess.MultiMinShare:
                                selTm = selPt.ToString("MM/dd HH:mm");
                                break;
                            case Tab.DataProcess.DayK:
                            case Tab.DataProcess.WeekK:
                            case Tab.DataProcess.MonthK:
                            case Tab.DataProcess.SeasonK:
                            case Tab.DataProcess.YearK:
                                var week =string.Empty;
                                // Single-character weekday names appended after the date.
                                switch (SelectedPtTime.DayOfWeek)
                                {
                                    case DayOfWeek.Monday:
                                        week = "一";
                                        break;
                                    case DayOfWeek.Tuesday:
                                        week = "二";
                                        break;
                                    case DayOfWeek.Wednesday:
                                        week = "三";
                                        break;
                                    case DayOfWeek.Thursday:
                                        week = "四";
                                        break;
                                    case DayOfWeek.Friday:
                                        week = "五";
                                        break;
                                    case DayOfWeek.Saturday:
                                        week = "六";
                                        break;
                                    case DayOfWeek.Sunday:
                                        week = "日";
                                        break;
                                }
                                // Produces the yyyy/MM/dd date, a slash, then the weekday
                                // character. SelectedPtTime is read again here rather than using
                                // selPt.
                                selTm = string.Format("{0}/{1}", SelectedPtTime.ToString("yyyy/MM/dd"), week);
                                break;
                        }

                        // Measured with the drawing font so the box width matches the text. With
                        // Left 0, Right 500 and width 60, a selection at 490 gives 460, clamped to
                        // 440; a selection at 10 gives -20, raised to 0.
                        var szText = g.MeasureString(selTm, font);
                        // Centres the label on the selection, clamped so it stays inside the axis.
                        var rctTM = new RectangleF(Math.Min(Math.Max(ClientRectangle.Left, SelectedXAxisPos - szText.Width / 2), ClientRectangle.Right - szText.Width), ClientRectangle.Top, szText.Width, ClientRectangle.Height);

                        // The background is filled before the text, so the box covers any grid
                        // label beneath it and the time stays readable.
                        using (var sbshBg = new SolidBrush(bgColor))
                        {                            
                            g.FillRectangle(sbshBg, rctTM);
                        }

                        // Centred in a box exactly as wide as the measured text, so the text fills
                        // the box.
                        g.DrawString(selTm, font, Brushes.Orange, rctTM, StringFormats.MiddleCenter);
                    }
                }
            }
        }
        #endregion
    }
}
