/*
 * Draws one technical-indicator panel of a candlestick chart from the series held by the attached
 * ModChart, with the indicator chosen by Type. A caller first runs CalcMaxMinVal, which scans the
 * visible index window from LeftIndex to RightIndex and leaves a vertical range in MaxVal and
 * MinVal. Draw then stores the target rectangle and branches on Type: volume bars, MACD bars with
 * two lines, or curves for the other types, each mapping values linearly into that range. The MA
 * and BOLL paths refill cached point lists on every draw. Nothing is drawn while Visable is false
 * or ModChart is null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALMEZA.StockLibrary;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    /// <summary>
    /// One indicator panel. Its state is the Type, the value range from the last CalcMaxMinVal
    /// call, and point buffers reused between draws.
    /// </summary>
    class ModTechIndex : AModule
    {
        /// <summary>
        /// Chooses both the series CalcMaxMinVal scans and the branch Draw takes. BOLL has no case
        /// in CalcMaxMinVal, so for it the range stays at whatever bounds the caller passes in.
        /// </summary>
        public enum TechType
        {
            VOL, //量
            MA, //移动平均线
            MACD,
            ARBR,
            BOLL,
            KDJ,
            RSI,
            DMA,
        }

        #region 变量

        /// <summary>
        /// Point buffers for the five MA lines, built lazily by DrawMA and cleared, not
        /// reallocated, on each later draw.
        /// </summary>
        private List<PointF> malist1;
        private List<PointF> malist2;
        private List<PointF> malist3;
        private List<PointF> malist4;
        private List<PointF> malist5;

        /// <summary>
        /// Point buffers for the three BOLL lines, handled the same way as the MA buffers, by
        /// DrawBOLL.
        /// </summary>
        private List<PointF> midlist;
        private List<PointF> upperlist;
        private List<PointF> lowerlist;

        private readonly int unit;

        #endregion

        #region 属性

        /// <summary>
        /// Upper end of the vertical range. CalcMaxMinVal writes it and every drawing path reads
        /// it, so it must be computed before Draw for the current window.
        /// </summary>
        public float MaxVal { get; set; }

        /// <summary>
        /// Lower end of the vertical range. For VOL it is pinned at 0. For MACD and DMA it is the
        /// negative of MaxVal.
        /// </summary>
        public float MinVal { get; set; }

        /// <summary>
        /// When false, Draw only records the rectangle and paints nothing.
        /// </summary>
        public bool Visable { get; set; }

        /// <summary>
        /// Source of every series and of the visible index window. With no ModChart, CalcMaxMinVal
        /// just keeps the passed bounds and Draw paints nothing.
        /// </summary>
        public AModChart ModChart { get; set; }

        public TechType Type { get; set; }

        public Color Color { get; set; }

        /// <summary>
        /// Shortcut to the chart's current tab. Its Process value decides whether the MA and BOLL
        /// branches of Draw run at all.
        /// </summary>
        private Tab CurrentTab => Chart.CurrentTab;

        #endregion

        #region 函数

        /// <summary>
        /// Stores the owning chart and indicator type, then applies the defaults from Init, so a
        /// new panel starts visible.
        /// </summary>
        public ModTechIndex(CandleSticksChart chart, TechType type, int unit = 1)
        {
            Chart = chart;
            Type = type;
            this.unit = unit;
            Init();
        }

        private void Init()
        {
            Visable = true;
            Color = Color.Orange;
        }

        /// <summary>
        /// 计算当前显示k线的最高价及最低价
        /// </summary>
        /// <param name="maxVal">价格上限</param>
        /// <param name="minVal">价格下限</param>
        public float CalcMaxMinVal(float maxVal = float.MinValue, float minVal = float.MaxValue)
        {
            // Starts from the caller's bounds, so a range found elsewhere can be widened to take
            // in this indicator's values. With the default arguments, MaxVal starts below MinVal
            // until a value is read.
            MaxVal = maxVal;
            MinVal = minVal;
            // Without a ModChart no case runs, and the passed bounds become the range unchanged.
            if (ModChart != null)
            {
                switch (Type)
                {
                    // MA widens the range with all five averages at every visible index. A caller
                    // that passes in an existing range gets lines that share that scale.
                    case TechType.MA:
                        if (ModChart.MAData != null && ModChart.MAData.Data != null)
                        {
                            // The left edge is clamped at 0, but RightIndex is used as given, so
                            // it must be a valid index into the MA data.
                            for (var i = Math.Max(0, ModChart.LeftIndex); i <= ModChart.RightIndex;
                                 i++)
                            {
                                MaxVal = Math.Max(MaxVal, ModChart.MAData.Data[i].Ma1);
                                MaxVal = Math.Max(MaxVal, ModChart.MAData.Data[i].Ma2);
                                MaxVal = Math.Max(MaxVal, ModChart.MAData.Data[i].Ma3);
                                MaxVal = Math.Max(MaxVal, ModChart.MAData.Data[i].Ma4);
                                MaxVal = Math.Max(MaxVal, ModChart.MAData.Data[i].Ma5);
                                MinVal = Math.Min(MinVal, ModChart.MAData.Data[i].Ma1);
                                MinVal = Math.Min(MinVal, ModChart.MAData.Data[i].Ma2);
                                MinVal = Math.Min(MinVal, ModChart.MAData.Data[i].Ma3);
                                MinVal = Math.Min(MinVal, ModChart.MAData.Data[i].Ma4);
                                MinVal = Math.Min(MinVal, ModChart.MAData.Data[i].Ma5);
                            }
                        }

                        break;
                    case TechType.VOL:
                        // In minute-share mode the scale covers the whole minute series, not the
                        // visible window. MinVal is pinned at 0 so every bar grows from the bottom
                        // edge.
                        if (ModChart.CurrentTab.Process == Tab.DataProcess.MinShare)
                        {
                            if (ModChart.MinPts != null && ModChart.MinPts.Data != null && ModChart.MinPts.Data.Count > 0)
                            {
                                // Max over every minute point. Nonempty data is checked first,
                                // because Max on an empty sequence throws.
                                MaxVal = ModChart.MinPts.Data.Max(p => p.Vol);
                                MinVal = 0.0f;
                            }
                        }
                        else if (ModChart.KPts != null && ModChart.KPts.Data != null && ModChart.KPts.Data.Count > 0)
                        {
                            // For candle data only the visible window counts. The loop resets
                            // MinVal to 0 on each pass.
                            for (var i = Math.Max(0, ModChart.LeftIndex); i <= ModChart.RightIndex;
                                 i++)
                            {
                                MaxVal = Math.Max(MaxVal, ModChart.KPts.Data[i].Vol);
                                MinVal = 0.0f;
                            }
                        }

                        // Adds 10% headroom for both modes. For example, a peak volume of 1000
                        // gives a MaxVal of 1100, so the tallest bar fills about 91% of the panel
                        // height.
                        MaxVal *= 1.1f;
                        break;
                    // MACD uses the Dea and Diff lines only to find the range. The histogram
                    // values are clamped later in DrawMacd.
                    case TechType.MACD:
                        if (ModChart.MacdData != null && ModChart.MacdData.Data != null)
                        {
                            for (var i = Math.Max(0, ModChart.LeftIndex); i <= ModChart.RightIndex;
                                 i++)
                            {
                                MaxVal = Math.Max(MaxVal, ModChart.MacdData.Data[i].Dea);
                                MaxVal = Math.Max(MaxVal, ModChart.MacdData.Data[i].Diff);
                                MinVal = Math.Min(MinVal, ModChart.MacdData.Data[i].Dea);
                                MinVal = Math.Min(MinVal, ModChart.MacdData.Data[i].Diff);
                            }

                            // Rounds to two decimals, then makes the range symmetric about zero
                            // using the larger magnitude. For example, a max of 1.234 and a min of
                            // -2.5 become 1.23 and -2.5, and since 1.23 < 2.5 the range ends up
                            // -2.5 to 2.5. This keeps zero at mid-height, which DrawMacd relies
                            // on.
                            MaxVal = (float)Math.Round(MaxVal, 2);
                            MinVal = (float)Math.Round(MinVal, 2);
                            if (Math.Abs(MaxVal) > Math.Abs(MinVal))
                            {
                                MaxVal = Math.Abs(MaxVal);
                                MinVal = -MaxVal;
                            }
                            else
                            {
                                MaxVal = Math.Abs(MinVal);
                                MinVal = -MaxVal;
                            }
                        }

                        break;
                    // AR and BR values that are infinite or NaN are skipped, so one bad point
                    // cannot push the range to infinity.
                    case TechType.ARBR:
                        if (ModChart.ArbrData != null && ModChart.ArbrData.Data != null)
                        {
                            for (var i = Math.Max(0, ModChart.LeftIndex); i <= ModChart.RightIndex;
                                 i++)
                            {
                                float val = ModChart.ArbrData.Data[i].Ar;
                                if (!float.IsInfinity(val) && !float.IsNaN(val))
                                {
                                    MaxVal = Math.Max(MaxVal, val);
                                    MinVal = Math.Min(MinVal, val);
                                }

                                val = ModChart.ArbrData.Data[i].Br;
                                if (!float.IsInfinity(val) && !float.IsNaN(val))
                                {
                                    MaxVal = Math.Max(MaxVal, val);
                                    MinVal = Math.Min(MinVal, val);
                                }
                            }

                            // If no finite value was read, the bounds stay at the passed values
                            // after rounding. DrawCurve then sees MaxVal <= MinVal and draws
                            // nothing.
                            MaxVal = (float)Math.Round(MaxVal, 2);
                            MinVal = (float)Math.Round(MinVal, 2);
                        }

                        break;
                    // Scans J, K and D, skipping non-finite values, then centres the range on 50.
                    case TechType.KDJ:
                        if (ModChart.KdjData != null && ModChart.KdjData.Data != null)
                        {
                            for (var i = Math.Max(0, ModChart.LeftIndex); i <= ModChart.RightIndex;
                                 i++)
                            {
                                var val = ModChart.KdjData.Data[i].J;
                                if (!float.IsInfinity(val) && !float.IsNaN(val))
                                {
                                    MaxVal = Math.Max(MaxVal, val);
                                    MinVal = Math.Min(MinVal, val);
                                }

                                val = ModChart.KdjData.Data[i].K;
                                if (!float.IsInfinity(val) && !float.IsNaN(val))
                                {
                                    MaxVal = Math.Max(MaxVal, val);
                                    MinVal = Math.Min(MinVal, val);
                                }

                                val = ModChart.KdjData.Data[i].D;
                                if (!float.IsInfinity(val) && !float.IsNaN(val))
                                {
                                    MaxVal = Math.Max(MaxVal, val);
                                    MinVal = Math.Min(MinVal, val);
                                }
                            }

                            // Takes the farthest distance from 50 on either side. For example, a
                            // max of 110 and a min of 20 give distances 60 and 30, so the range is
                            // -10 to 110. A max of 80 and a min of 30 give 30 and 20, which are
                            // raised to 50, so the range is 0 to 100.
                            var val2 = Math.Max(Math.Abs(50 - MaxVal), Math.Abs(50 - MinVal));
                            // A largest distance below 50 is raised to 50, so the range is at
                            // least 0 to 100.
                            if (val2 < 50)
                            {
                                val2 = 50;
                            }

                            MaxVal = 50 + val2;
                            MinVal = 50 - val2;
                        }

                        break;
                    // RSI keeps its raw min and max across the three lines, with no rounding and
                    // no centring.
                    case TechType.RSI:
                        if (ModChart.RsiData != null && ModChart.RsiData.Data != null)
                        {
                            for (var i = Math.Max(0, ModChart.LeftIndex); i <= ModChart.RightIndex;
                                 i++)
                            {
                                var val = ModChart.RsiData.Data[i].Rsi1;
                                if (!float.IsInfinity(val) && !float.IsNaN(val))
                                {
                                    MaxVal = Math.Max(MaxVal, val);
                                    MinVal = Math.Min(MinVal, val);
                                }

                                val = ModChart.RsiData.Data[i].Rsi2;
                                if (!float.IsInfinity(val) && !float.IsNaN(val))
                                {
                                    MaxVal = Math.Max(MaxVal, val);
                                    MinVal = Math.Min(MinVal, val);
                                }

                                val = ModChart.RsiData.Data[i].Rsi3;
                                if (!float.IsInfinity(val) && !float.IsNaN(val))
                                {
                                    MaxVal = Math.Max(MaxVal, val);
                                    MinVal = Math.Min(MinVal, val);
                                }
                            }
                        }

                        break;
                    // DMA follows the same rounding and zero-symmetric rule as MACD, here over DDD
                    // and AMA.
                    case TechType.DMA:
                        if (ModChart.DmaData != null && ModChart.DmaData.Data != null)
                        {
                            for (var i = Math.Max(0, ModChart.LeftIndex); i <= ModChart.RightIndex;
                                 i++)
                            {
                                MaxVal = Math.Max(MaxVal, ModChart.DmaData.Data[i].DDD);
                                MaxVal = Math.Max(MaxVal, ModChart.DmaData.Data[i].AMA);
                                MinVal = Math.Min(MinVal, ModChart.DmaData.Data[i].DDD);
                                MinVal = Math.Min(MinVal, ModChart.DmaData.Data[i].AMA);
                            }

                            MaxVal = (float)Math.Round(MaxVal, 2);
                            MinVal = (float)Math.Round(MinVal, 2);

                            if (Math.Abs(MaxVal) > Math.Abs(MinVal))
                            {
                                MaxVal = Math.Abs(MaxVal);
                                MinVal = -MaxVal;
                            }
                            else
                            {
                                MaxVal = Math.Abs(MinVal);
                                MinVal = -MaxVal;
                            }
                        }

                        break;
                }
            }

            // Returns 0 in every case. The computed range is only available through MaxVal and
            // MinVal.
            return 0f;
        }

        public override void Draw(Graphics g, Rectangle rect)
        {
            // Stored first, before any visibility check, because every helper reads
            // ClientRectangle for its geometry.
            ClientRectangle = rect;
            if (Visable && ModChart != null)
            {
                // Red brush and pen mark rising volume; the green pair marks falling volume. All
                // four are created per call and disposed on exit.
                using (var b1 = new SolidBrush(Color.Red))
                {
                    using (var b2 = new SolidBrush(Color.FromArgb(0, 200, 0)))
                    {
                        using (var p1 = new Pen(Color.Red))
                        {
                            using (var p2 = new Pen(Color.FromArgb(0, 200, 0)))
                            {
                                switch (Type)
                                {
                                    case TechType.VOL:
                                        // Minute-share volume. Slot width comes from the expected
                                        // point count, not from the candle layout.
                                        if (ModChart.CurrentTab.Process == Tab.DataProcess.MinShare)
                                        {
                                            if (ModChart.MinPts != null && ModChart.MinPts.Data != null)
                                            {
                                                int left = ClientRectangle.Left;
                                                var VolMinPts = ModChart.MinPts;
                                                // Uses Count when it is positive and otherwise the
                                                // data length, plus one spare slot. For example, a
                                                // Count of 241 gives 242 slots.
                                                int vn = VolMinPts.Count > 0 ? VolMinPts.Count : VolMinPts.Data.Count;
                                                vn += 1;
                                                // Width of one slot. A width of 242 with 242 slots
                                                // gives 1.0 pixel per slot.
                                                float vw = 1.0f * ClientRectangle.Width / vn;

                                                for (int i = 0; i < VolMinPts.Data.Count; i++)
                                                {
                                                    var minPt = VolMinPts.Data[i];
                                                    // Points whose Time is still the default DateTime
                                                    // are left empty.
                                                    if (minPt.Time != default(DateTime))
                                                    {
                                                        Brush b = b1;
                                                        Pen p = p1;
                                                        // Green when the close is lower than the previous
                                                        // point's close, or lower than PreClosePrice for the
                                                        // first point. Otherwise red, including unchanged
                                                        // closes.
                                                        if ((i == 0 && minPt.Close < VolMinPts.PreClosePrice) || (i > 0 && VolMinPts.Data[i].Close < VolMinPts.Data[i - 1].Close))
                                                        {
                                                            b = b2;
                                                            p = p2;
                                                        }

                                                        // Because MinVal is 0 here, this is Vol/MaxVal of
                                                        // the height. With the 10% headroom, no bar reaches
                                                        // the top edge.
                                                        float vh = (minPt.Vol - MinVal) / MaxVal * ClientRectangle.Height;
                                                        // Slots wider than 2.8 pixels get filled bars 64% of
                                                        // the slot wide. Narrower slots get one-pixel lines.
                                                        if (vw > 2.8f)
                                                        {
                                                            if (Chart.TimeShareType != null) // 右边20日分时图
                                                            {
                                                                // Takes x from the major chart's point array, offset
                                                                // by two. That array must hold at least Data.Count +
                                                                // 2 entries.
                                                                float x = Chart.cmptChartMajor.ModChartMajor.ptArr[i + 2].X;
                                                                g.FillRectangle(b, x, ClientRectangle.Bottom - vh, vw * 0.64f, vh);
                                                            }
                                                            else // 2条K线 4条k线
                                                            {
                                                                // The bar starts 0.2 of a slot in, so with its 0.64
                                                                // width it sits roughly centred in the slot.
                                                                g.FillRectangle(b, left + (i + 0.2f) / vn * ClientRectangle.Width, ClientRectangle.Bottom - vh, vw * 0.64f, vh);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (Chart.TimeShareType != null) // 右边20日分时图
                                                            {
                                                                float x = Chart.cmptChartMajor.ModChartMajor.ptArr[i + 2].X;
                                                                g.DrawLine(p, x, ClientRectangle.Bottom - vh, x, ClientRectangle.Bottom);
                                                            }
                                                            else // 2条K线 4条k线
                                                            {
                                                                // Lines sit 0.4 of a slot in. With 1-pixel slots
                                                                // this is left + i + 0.4.
                                                                g.DrawLine(p, left + (i + 0.4f) / vn * ClientRectangle.Width, ClientRectangle.Bottom - vh, left + (i + 0.4f) / vn * ClientRectangle.Width, ClientRectangle.Bottom);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Candle volume. Bars follow a layout computed from
                                            // the candle spacing, the count and the right padding.
                                            if (ModChart.KPts != null && ModChart.KPts.Data != null)
                                            {
                                                // The gap between bars is 20% of the candle spacing.
                                                // For example, a width of 500, right padding of 50,
                                                // candle spacing of 5 and 90 candles give a gap of 1
                                                // and a bar width of (500 - 50 - 90) / 90 = 4, so
                                                // bar n starts at left + 5n + 1.
                                                float candleSpacing = ModChart.CandleSpacing * 0.2f;
                                                float extraWidth = (ClientRectangle.Width - ModChart.RightPadding -
                                                                    candleSpacing * ModChart.CurrentChartCount) /
                                                                   ModChart.CurrentChartCount;
                                                int left = ClientRectangle.Left;
                                                // Unlike CalcMaxMinVal, this loop does not clamp
                                                // LeftIndex, so the window must already be within
                                                // the data.
                                                for (var i = ModChart.LeftIndex; i <= ModChart.RightIndex; i++)
                                                {
                                                    var vol = ModChart.KPts.Data[i];
                                                    // Height ignores MinVal, which the VOL range pins at
                                                    // 0.
                                                    float height = vol.Vol / MaxVal * ClientRectangle.Height;
                                                    RectangleF r = new RectangleF(
                                                        left + (i - ModChart.LeftIndex) * (extraWidth + candleSpacing) +
                                                        candleSpacing,
                                                        ClientRectangle.Bottom - height, extraWidth, height);
                                                    // Red for a close at or above the open, green for a
                                                    // close below it.
                                                    if (vol.Close >= vol.Open)
                                                    {
                                                        g.FillRectangle(b1, r);
                                                    }
                                                    else
                                                    {
                                                        g.FillRectangle(b2, r);
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    case TechType.MA:
                                        // MA lines are skipped in minute-share mode.
                                        if (ModChart.MAData != null && ModChart.MAData.Data != null && CurrentTab.Process != Tab.DataProcess.MinShare)
                                        {
                                            DrawMA(g);
                                        }

                                        break;
                                    case TechType.MACD:
                                        if (ModChart.MacdData != null && ModChart.MacdData.Data != null)
                                        {
                                            DrawMacd(g);
                                        }

                                        break;
                                    case TechType.ARBR:
                                        if (ModChart.ArbrData != null && ModChart.ArbrData.Data != null)
                                        {
                                            // These curves go through the series overload of
                                            // DrawCurve, which uses KPts.LIndex and RIndex rather
                                            // than LeftIndex and RightIndex, so KPts must be set.
                                            DrawCurve(g, Pens.Yellow, ModChart.ArbrData.Data.Select(s => s.Ar).ToList());
                                            DrawCurve(g, Pens.LightSkyBlue, ModChart.ArbrData.Data.Select(s => s.Br).ToList());
                                        }

                                        break;
                                    case TechType.BOLL:
                                        // BOLL is skipped in minute-share mode, like MA.
                                        if (ModChart.BOLLData != null && ModChart.BOLLData.Data != null && CurrentTab.Process != Tab.DataProcess.MinShare)
                                        {
                                            DrawBOLL(g);
                                        }

                                        break;
                                    case TechType.KDJ:
                                        if (ModChart.KdjData != null && ModChart.KdjData.Data != null)
                                        {
                                            DrawCurve(g, Pens.DeepSkyBlue, ModChart.KdjData.Data.Select(s => s.K).ToList());
                                            DrawCurve(g, Pens.Orange, ModChart.KdjData.Data.Select(s => s.D).ToList());
                                            DrawCurve(g, Pens.DarkViolet, ModChart.KdjData.Data.Select(s => s.J).ToList());
                                        }

                                        break;
                                    case TechType.RSI:
                                        if (ModChart.RsiData != null && ModChart.RsiData.Data != null)
                                        {
                                            DrawCurve(g, Pens.Orange, ModChart.RsiData.Data.Select(s => s.Rsi1).ToList());
                                            DrawCurve(g, Pens.DeepSkyBlue, ModChart.RsiData.Data.Select(s => s.Rsi2).ToList());
                                            DrawCurve(g, Pens.HotPink, ModChart.RsiData.Data.Select(s => s.Rsi3).ToList());
                                        }

                                        break;
                                    case TechType.DMA:
                                        if (ModChart.DmaData != null && ModChart.DmaData.Data != null)
                                        {
                                            DrawCurve(g, Pens.Orange, ModChart.DmaData.Data.Select(s => s.DDD).ToList());
                                            DrawCurve(g, Pens.DeepSkyBlue, ModChart.DmaData.Data.Select(s => s.AMA).ToList());
                                        }

                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the MACD histogram about a zero line at mid-height, and the Dea and Diff lines
        /// over it.
        /// </summary>
        private void DrawMacd(Graphics g)
        {
            // Needs zero strictly inside the range. With the symmetric range from CalcMaxMinVal
            // this fails only when every value is zero or nothing was read.
            if (MinVal < 0 && MaxVal > 0 && ModChart.MacdData != null &&
                ModChart.MacdData.Data != null)
            {
                // The bar grid splits the width without right padding into one slot per visible
                // index, with a 20% gap. For example, 400 pixels over 100 indexes give a gap of
                // 0.8 and a bar width of 3.2, so bar n starts at left + 4n + 0.8.
                int rw = ClientRectangle.Width - ModChart.RightPadding;
                int ln = ModChart.RightIndex - ModChart.LeftIndex + 1;
                double extraWidth = (float)rw / ln * 0.2;
                double width = (rw - extraWidth * ln) / ln;
                int left = ClientRectangle.Left;

                var listDea = new List<PointF>();
                var listDiff = new List<PointF>();

                for (var j = ModChart.LeftIndex; j <= ModChart.RightIndex; j++)
                {
                    int n = j - ModChart.LeftIndex;
                    MACD macd = ModChart.MacdData.Data[j];
                    // Pixels per unit: half the height over MaxVal. Height / 2 is integer
                    // division, so an odd height loses half a pixel.
                    float deaHeight = ClientRectangle.Height / 2 / (MaxVal - 0) * macd.Dea;
                    float diffHeight = ClientRectangle.Height / 2 / (MaxVal - 0) * macd.Diff;
                    float macdHeight =
                        Math.Abs(ClientRectangle.Height / 2 / (MaxVal - 0) * macd.Macd);
                    // Clamps each line height to the half panel, so an out-of-range value is
                    // pinned to the top or bottom edge.
                    if (Math.Abs(deaHeight) > ClientRectangle.Height / 2)
                    {
                        if (deaHeight > 0)
                        {
                            deaHeight = ClientRectangle.Height / 2;
                        }
                        else
                        {
                            deaHeight = -ClientRectangle.Height / 2;
                        }
                    }

                    if (Math.Abs(diffHeight) > ClientRectangle.Height / 2)
                    {
                        if (diffHeight > 0)
                        {
                            diffHeight = ClientRectangle.Height / 2;
                        }
                        else
                        {
                            diffHeight = -ClientRectangle.Height / 2;
                        }
                    }

                    // The histogram magnitude is clamped the same way. Its sign was already
                    // dropped by Math.Abs.
                    if (macdHeight > ClientRectangle.Height / 2)
                    {
                        macdHeight = ClientRectangle.Height / 2;
                    }

                    float deaY = ClientRectangle.Top + ClientRectangle.Height / 2 - deaHeight;
                    float diffY = ClientRectangle.Top + ClientRectangle.Height / 2 - diffHeight;
                    // The line x follows the main chart's average candle width and spacing,
                    // centred on each candle. That is a different grid from the bar slots above.
                    float curveX = left + n * (ModChart.AvgChartWidth + ModChart.AvgChartSpacing) +
                                   ModChart.AvgChartSpacing + ModChart.AvgChartWidth / 2f;
                    float barY = 0;
                    // Bar direction and colour come from comparing Diff with Dea, not from the
                    // sign of Macd. A bar where Diff is above Dea rises from the zero line in
                    // green; otherwise it hangs below in red.
                    if (macd.Diff > macd.Dea)
                    {
                        barY = (int)(ClientRectangle.Top + ClientRectangle.Height / 2 - macdHeight);
                        using (var b2 = new SolidBrush(Color.FromArgb(0, 200, 0)))
                        {
                            RectangleF rc = new RectangleF((float)(left + n * (width + extraWidth)), barY, (float)width,
                                macdHeight);
                            rc.X += (float)extraWidth;
                            g.FillRectangle(b2, rc);
                        }
                    }
                    else
                    {
                        barY = ClientRectangle.Top + ClientRectangle.Height / 2;
                        using (var b1 = new SolidBrush(Color.Red))
                        {
                            RectangleF rc = new RectangleF((float)(left + n * (width + extraWidth)), barY, (float)width,
                                macdHeight);
                            rc.X += (float)extraWidth;
                            g.FillRectangle(b1, rc);
                        }
                    }

                    // Points outside the rectangle are dropped instead of clipped. The spline then
                    // joins the remaining neighbours directly.
                    if (curveX <= ClientRectangle.Right && curveX >= ClientRectangle.Left &&
                        diffY <= ClientRectangle.Bottom && diffY >= ClientRectangle.Top)
                    {
                        listDiff.Add(new PointF(curveX, diffY));
                    }

                    if (curveX <= ClientRectangle.Right && curveX >= ClientRectangle.Left &&
                        deaY <= ClientRectangle.Bottom && deaY >= ClientRectangle.Top)
                    {
                        listDea.Add(new PointF(curveX, deaY));
                    }
                }

                // Each line needs at least two surviving points to be drawn.
                DrawCurve(g, ColorTranslator.FromHtml("#039BE5"), listDea);
                DrawCurve(g, ColorTranslator.FromHtml("#DD9537"), listDiff);
            }
        }

        /// <summary>
        /// Maps the five MA series in the visible window to screen points and draws them as
        /// splines.
        /// </summary>
        private void DrawMA(Graphics g)
        {
            // No usable range: with the default bounds and no data, MaxVal is still below MinVal,
            // and dividing by the span would fail or flip the lines.
            if (MaxVal <= MinVal)
            {
                return;
            }

            int right = ClientRectangle.Right - ModChart.RightPadding;

            // Reuses the list if it exists, so each draw starts with empty buffers without
            // reallocating.
            if (malist1 == null)
            {
                malist1 = new List<PointF>();
            }
            else
            {
                malist1.Clear();
            }

            if (malist2 == null)
            {
                malist2 = new List<PointF>();
            }
            else
            {
                malist2.Clear();
            }

            if (malist3 == null)
            {
                malist3 = new List<PointF>();
            }
            else
            {
                malist3.Clear();
            }

            if (malist4 == null)
            {
                malist4 = new List<PointF>();
            }
            else
            {
                malist4.Clear();
            }

            if (malist5 == null)
            {
                malist5 = new List<PointF>();
            }
            else
            {
                malist5.Clear();
            }

            // Indexes the MA data directly from LeftIndex to RightIndex, so both must lie within
            // the data.
            for (var j = ModChart.LeftIndex; j <= ModChart.RightIndex; j++)
            {
                MA mA = ModChart.MAData.Data[j];
                // Linear map from value to pixels. For example, a height of 200 with a range of 10
                // to 20 gives 20 pixels per unit, so an Ma1 of 15 lands 100 pixels above the
                // bottom.
                float num = ClientRectangle.Height / (MaxVal - MinVal);
                float h1 = num * (mA.Ma1 - MinVal);
                float h2 = num * (mA.Ma2 - MinVal);
                float h3 = num * (mA.Ma3 - MinVal);
                float h4 = num * (mA.Ma4 - MinVal);
                float h5 = num * (mA.Ma5 - MinVal);
                float x = ClientRectangle.Left + ((j - ModChart.LeftIndex) *
                                                  (ModChart.AvgChartWidth + ModChart.AvgChartSpacing) +
                                                  ModChart.AvgChartSpacing) + ModChart.AvgChartWidth / 2f;
                float t1 = ClientRectangle.Bottom - h1;
                float t2 = ClientRectangle.Bottom - h2;
                float t3 = ClientRectangle.Bottom - h3;
                float t4 = ClientRectangle.Bottom - h4;
                float t5 = ClientRectangle.Bottom - h5;
                // Only x positions left of the right padding and y positions inside the panel are
                // kept. A value outside the range leaves a gap that the spline bridges.
                if (x >= ClientRectangle.Left && x <= right)
                {
                    if (t1 <= ClientRectangle.Bottom && t1 >= ClientRectangle.Top)
                    {
                        malist1.Add(new PointF(x, t1));
                    }

                    if (t2 <= ClientRectangle.Bottom && t2 >= ClientRectangle.Top)
                    {
                        malist2.Add(new PointF(x, t2));
                    }

                    if (t3 <= ClientRectangle.Bottom && t3 >= ClientRectangle.Top)
                    {
                        malist3.Add(new PointF(x, t3));
                    }

                    if (t4 <= ClientRectangle.Bottom && t4 >= ClientRectangle.Top)
                    {
                        malist4.Add(new PointF(x, t4));
                    }

                    if (t5 <= ClientRectangle.Bottom && t5 >= ClientRectangle.Top)
                    {
                        malist5.Add(new PointF(x, t5));
                    }
                }
            }

            // The five lines are drawn in a fixed order, so later lines paint over earlier ones
            // where they cross.
            DrawCurve(g, ColorTranslator.FromHtml("#DD9537"), malist1);
            DrawCurve(g, ColorTranslator.FromHtml("#039BE5"), malist2);
            DrawCurve(g, ColorTranslator.FromHtml("#E070C7"), malist3);
            DrawCurve(g, ColorTranslator.FromHtml("#9A83FF"), malist4);
            DrawCurve(g, ColorTranslator.FromHtml("#DBD23E"), malist5);
        }

        /// <summary>
        /// Draws the mid, upper and lower BOLL lines with the same mapping and filtering as DrawMA.
        /// </summary>
        private void DrawBOLL(Graphics g)
        {
            // CalcMaxMinVal has no BOLL case, so the range comes entirely from the bounds the
            // caller passed in. With the default bounds, this returns at once.
            if (MaxVal <= MinVal)
            {
                return;
            }

            int right = ClientRectangle.Right - ModChart.RightPadding;
            if (midlist == null)
            {
                midlist = new List<PointF>();
            }
            else
            {
                midlist.Clear();
            }

            if (upperlist == null)
            {
                upperlist = new List<PointF>();
            }
            else
            {
                upperlist.Clear();
            }

            if (lowerlist == null)
            {
                lowerlist = new List<PointF>();
            }
            else
            {
                lowerlist.Clear();
            }

            for (var j = ModChart.LeftIndex; j <= ModChart.RightIndex; j++)
            {
                // Indexes past the end of the BOLL data are skipped, so a shorter BOLL series
                // stops its lines early instead of throwing.
                if (j < ModChart.BOLLData.Data.Count)
                {
                    GALMEZA.StockLibrary.BOLL boll = ModChart.BOLLData.Data[j];
                    float num = ClientRectangle.Height / (MaxVal - MinVal);
                    float h1 = num * (boll.Mid - MinVal);
                    float h2 = num * (boll.Upper - MinVal);
                    float h3 = num * (boll.Lower - MinVal);
                    float x = ClientRectangle.Left + ((j - ModChart.LeftIndex) *
                                                      (ModChart.AvgChartWidth + ModChart.AvgChartSpacing) +
                                                      ModChart.AvgChartSpacing) + ModChart.AvgChartWidth / 2f;
                    float t1 = ClientRectangle.Bottom - h1;
                    float t2 = ClientRectangle.Bottom - h2;
                    float t3 = ClientRectangle.Bottom - h3;
                    if (x >= ClientRectangle.Left && x <= right)
                    {
                        if (t1 <= ClientRectangle.Bottom && t1 >= ClientRectangle.Top)
                        {
                            midlist.Add(new PointF(x, t1));
                        }

                        if (t2 <= ClientRectangle.Bottom && t2 >= ClientRectangle.Top)
                        {
                            upperlist.Add(new PointF(x, t2));
                        }

                        if (t3 <= ClientRectangle.Bottom && t3 >= ClientRectangle.Top)
                        {
                            lowerlist.Add(new PointF(x, t3));
                        }
                    }
                }
            }

            DrawCurve(g, ColorTranslator.FromHtml("#9A83FF"), midlist);
            DrawCurve(g, ColorTranslator.FromHtml("#DBD23E"), upperlist);
            DrawCurve(g, ColorTranslator.FromHtml("#1CD7D7"), lowerlist);
        }

        /// <summary>
        /// Draws already-mapped screen points as a cardinal spline in the given colour. The pen is
        /// created and disposed per call.
        /// </summary>
        private void DrawCurve(Graphics graphics, Color color, List<PointF> list)
        {
            using (var p = new Pen(color))
            {
                // GDI+ needs at least two points for a curve, so zero or one point draws nothing.
                if (list.Count > 1)
                {
                    graphics.DrawCurve(p, list.ToArray());
                }
            }
        }

        /// <summary>
        /// Maps a raw value series into the panel using the current MaxVal and MinVal, then hands
        /// it to the geometry overload.
        /// </summary>
        private void DrawCurve(Graphics gp, Pen pen, IList<float> series)
        {
            if (series == null || series.Count == 0)
            {
                return;
            }

            // A range that is empty, inverted or NaN would make the vertical scale infinite or
            // meaningless, so nothing is drawn.
            if (MaxVal <= MinVal || float.IsNaN(MaxVal) || float.IsNaN(MinVal))
            {
                return;
            }

            // The drawing area is the panel minus the right padding, matching the space candles
            // occupy.
            RectangleF allRc = new RectangleF(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - ModChart.RightPadding, ClientRectangle.Height);
            // The window comes from KPts.LIndex and RIndex, so these curves follow the candle
            // series' own visible window.
            DrawCurve(gp, pen, allRc, MaxVal, MinVal, ModChart.KPts.LIndex, ModChart.KPts.RIndex, series);
        }

        /// <summary>
        /// Plots series values from showLeft to showRight as straight segments, one evenly spaced
        /// slot per index across rect.
        /// </summary>
        private void DrawCurve(Graphics gp, Pen pen, RectangleF rect, float max, float min, int showLeft, int showRight, IList<float> series)
        {
            if (series == null || series.Count == 0)
            {
                return;
            }


            // The window is clamped to the series bounds, so a series shorter than the candle data
            // stops at its last value.
            if (showRight >= series.Count)
            {
                showRight = series.Count - 1;
            }

            if (showLeft < 0)
            {
                showLeft = 0;
            }

            // One slot per index. For example, a width of 300 over indexes 10 to 39 gives 10
            // pixels per slot, and the first point sits at rect.X + 5.
            float scaleX = rect.Width / (showRight - showLeft + 1);

            float x = rect.X + scaleX / 2;

            // Pixels per unit. A max equal to the min would make this infinite, which the caller
            // overload rules out.
            float scaleY = rect.Height / (max - min);

            List<PointF> pts = new List<PointF>();

            for (int i = showLeft; i <= showRight; ++i)
            {
                float val = series[i];

                if (!float.IsNaN(val) && !float.IsInfinity(val))
                {
                    // y grows downward from max. For example, a rect.Y of 0, a height of 100, a
                    // range of 0 to 100 and a value of 80 give y = 20.
                    pts.Add(new PointF(x, rect.Y + (max - val) * scaleY));
                }

                // x advances even for skipped values, so later points keep their slot and the line
                // jumps straight across the gap.
                x += scaleX;
            }

            if (pts.Count > 1)
            {
                // A tension of 0 turns the cardinal spline into straight segments between the
                // points.
                gp.DrawCurve(pen, pts.ToArray(), 0f);
            }
        }

        #endregion
    }
}
