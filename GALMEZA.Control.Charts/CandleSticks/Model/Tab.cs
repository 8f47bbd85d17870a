/*
 * A Tab is one selectable tab of a ModTab, either a data period or a technical index. The period
 * constructor takes the raw minute K-line, day K-line or minute-share series from the chart's
 * ChartDataManager. Each read of KPts then resamples that source in ProcessKPts to the tab's
 * period of 3 to 60 minutes, a week, a month or a year. The index constructor instead builds a
 * TechCollection, or a ModChartMinor wrapped in a CmptChartMinor. Name gives the label for either
 * kind, and TechCollection groups ModTechIndex items under a name that AModChart.RefreshDataSource
 * switches on.
 */
using GALMEZA.Control.Charts.CandleSticks.Component;
using GALMEZA.StockLibrary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMEZA.Control.Charts.CandleSticks.Model
{
    internal class Tab
    {
        /// <summary>
        /// 分时线还是K线
        /// </summary>
        public ChartDataType Type { get; private set; }
        /// <summary>
        /// K线数据的时间类型
        /// </summary>
        public DataProcess Process { get; private set; }
        /// <summary>
        /// Index tabs are labelled by techType and all others by Process; tabType is set only by
        /// the index constructor. A value with no case gives an empty string.
        /// </summary>
        public string Name
        {
            get
            {
                string name = string.Empty;
                if (tabType == TabType.TechIndex)
                    switch (techType)
                    {
                        case ModTechIndex.TechType.VOL:
                            name = "VOL";
                            break;
                        case ModTechIndex.TechType.MA:
                            name = "MA";
                            break;
                        case ModTechIndex.TechType.MACD:
                            name = "MACD";
                            break;
                        case ModTechIndex.TechType.ARBR:
                            name = "ARBR";
                            break;
                        case ModTechIndex.TechType.BOLL:
                            name = "BOLL";
                            break;
                        case ModTechIndex.TechType.KDJ:
                            name = "KDJ";
                            break;
                        case ModTechIndex.TechType.RSI:
                            name = "RSI";
                            break;
                        case ModTechIndex.TechType.DMA:
                            name = "DMA";
                            break;
                        default:
                            break;
                    }
                else
                {
                    switch (Process)
                    {
                        case DataProcess.MinK1:
                            name = "1min";
                            break;
                        case DataProcess.MinK3:
                            name = "3min";
                            break;
                        case DataProcess.MinK5:
                            name = "5min";
                            break;
                        case DataProcess.MinK15:
                            name = "15min";
                            break;
                        case DataProcess.MinK30:
                            name = "30min";
                            break;
                        case DataProcess.MinK60:
                            name = "1h";
                            break;
                        case DataProcess.DayK:
                            name = "日K";
                            break;
                        case DataProcess.WeekK:
                            name = "周K";
                            break;
                        case DataProcess.MonthK:
                            name = "月K";
                            break;
                        case DataProcess.SeasonK:
                            name = "季K";
                            break;
                        case DataProcess.YearK:
                            name = "年K";
                            break;
                        case DataProcess.MinShare:
                            name = "分时";
                            break;
                        case DataProcess.MultiMinShare:
                            name = "多日";
                            break;
                        default:
                            break;
                    }
                }
                return name;
            }
        }
        private ModTab ModTab { get; set; }

        /// <summary>
        /// Raw source series as set by the constructor. Resampling reads it, and for MinK1 and DayK
        /// the KPts getter returns it as is.
        /// </summary>
        private ChartData<KPt> kPts;
        /// <summary>
        /// 供绘制图形使用
        /// </summary>
        public ChartData<KPt> KPts
        {
            // Each read runs ProcessKPts again. For resampled periods every read returns a new
            // series, so index changes made on one result do not reach the next read.
            get
            {
                calculatedData = true;
                return ProcessKPts();
            }
            set
            {
                kPts = value;
            }
        }

        private ChartData<MinPt> minPts;

        /// <summary>
        /// Only minute-share tabs return the stored series; every other tab gets null.
        /// </summary>
        public ChartData<MinPt> MinPts
        {
            get
            {
                return ProcessMinPts();
            }
            private set
            {
                minPts = value;
            }
        }
        /// <summary>
        /// Set only for index tabs that get their own minor chart.
        /// </summary>
        public CmptChartMinor CurrentCmptChartMinor { get; private set; }

        /// <summary>
        /// Set only for MA and BOLL index tabs.
        /// </summary>
        public TechCollection techCollection { get; set; }
        private readonly TabType tabType;

        public ModTechIndex.TechType techType;
        private bool calculatedData;

        /// <summary>
        /// Every minute period takes ChartDataManager.MinKLine as its source, and every period from
        /// a day to a year takes DayKLine. Both minute-share modes take MinuteShare.
        /// </summary>
        public Tab(ModTab modTab, ChartDataType type, DataProcess dataProcess)
        {
            ModTab = modTab;
            Type = type;
            Process = dataProcess;

            switch (Process)
            {
                case DataProcess.MinK1:
                case DataProcess.MinK3:
                case DataProcess.MinK5:
                case DataProcess.MinK15:
                case DataProcess.MinK30:
                case DataProcess.MinK60:
                    KPts = ModTab.Chart.ChartDataManager.MinKLine;
                    break;
                case DataProcess.DayK:
                case DataProcess.WeekK:
                case DataProcess.MonthK:
                case DataProcess.SeasonK:
                case DataProcess.YearK:
                    KPts = ModTab.Chart.ChartDataManager.DayKLine;
                    break;
                case DataProcess.MinShare:
                case DataProcess.MultiMinShare:
                    MinPts = ModTab.Chart.ChartDataManager.MinuteShare;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// VOL, MACD, ARBR, KDJ, RSI and DMA each build a ModChartMinor over a one-item
        /// TechCollection and wrap it in a CmptChartMinor. MA and BOLL only set techCollection. The
        /// collection names match the cases in AModChart.RefreshDataSource, apart from VOL, which
        /// has no case there.
        /// </summary>
        public Tab(ModTab modTab, ModTechIndex.TechType techType)
        {
            this.ModTab = modTab;
            tabType = TabType.TechIndex;
            this.techType = techType;
            switch (techType)
            {
                case ModTechIndex.TechType.VOL:
                    var volTechs = new List<ModTechIndex>();
                    volTechs.Add(new ModTechIndex(modTab.Chart, ModTechIndex.TechType.VOL, 1));
                    var volChart = new ModChartMinor(modTab.Chart, modTab.Chart.modChartMajor, new TechCollection("VOL", "", volTechs), false);
                    CurrentCmptChartMinor = new CmptChartMinor(modTab.Chart, volChart, ModTechIndex.TechType.VOL);
                    break;
                case ModTechIndex.TechType.MA:
                    var mATechs = new List<ModTechIndex>();
                    mATechs.Add(new ModTechIndex(modTab.Chart, ModTechIndex.TechType.MA, 1));
                    techCollection = new TechCollection("MA", "", mATechs);
                    break;
                case ModTechIndex.TechType.BOLL:
                    var techs = new List<ModTechIndex>();
                    techs.Add(new ModTechIndex(modTab.Chart, ModTechIndex.TechType.BOLL, 1));
                    techCollection = new TechCollection("BOLL", "", techs);
                    break;
                case ModTechIndex.TechType.MACD:
                    var macdTechs = new List<ModTechIndex>();
                    macdTechs.Add(new ModTechIndex(modTab.Chart, ModTechIndex.TechType.MACD, 1));
                    var macdChart = new ModChartMinor(modTab.Chart, modTab.Chart.modChartMajor, new TechCollection("MACD", "", macdTechs), false);
                    CurrentCmptChartMinor = new CmptChartMinor(modTab.Chart, macdChart, ModTechIndex.TechType.MACD);
                    break;
                case ModTechIndex.TechType.ARBR:
                    var arBrTechs = new List<ModTechIndex>()
                    {
                        new ModTechIndex(modTab.Chart, ModTechIndex.TechType.ARBR, 1){ ModChart = modTab.Chart.modChartMajor },
                    };
                    var arBrChart = new ModChartMinor(modTab.Chart, modTab.Chart.modChartMajor, new TechCollection("ARBR", "", arBrTechs), false);
                    CurrentCmptChartMinor = new CmptChartMinor(modTab.Chart, arBrChart, ModTechIndex.TechType.ARBR);
                    break;
                case ModTechIndex.TechType.KDJ:
                    var kdjTechs = new List<ModTechIndex>()
                    {
                        new ModTechIndex(modTab.Chart, ModTechIndex.TechType.KDJ, 1){ ModChart = modTab.Chart.modChartMajor }
                    };
                    // techType.ToString() yields the enum member name, here KDJ, which
                    // RefreshDataSource matches.
                    var kDJChart = new ModChartMinor(modTab.Chart, modTab.Chart.modChartMajor, new TechCollection(techType.ToString(), "", kdjTechs), false);
                    CurrentCmptChartMinor = new CmptChartMinor(modTab.Chart, kDJChart, ModTechIndex.TechType.KDJ);
                    break;
                case ModTechIndex.TechType.RSI:
                    var rsiTechs = new List<ModTechIndex>()
                    {
                        new ModTechIndex(modTab.Chart, ModTechIndex.TechType.RSI, 1){ ModChart = modTab.Chart.modChartMajor }
                    };
                    var rSIChart = new ModChartMinor(modTab.Chart, modTab.Chart.modChartMajor, new TechCollection(techType.ToString(), "", rsiTechs), false);
                    CurrentCmptChartMinor = new CmptChartMinor(modTab.Chart, rSIChart, ModTechIndex.TechType.RSI);
                    break;
                case ModTechIndex.TechType.DMA:
                    var dmaTechs = new List<ModTechIndex>()
                    {
                        new ModTechIndex(modTab.Chart, ModTechIndex.TechType.DMA, 1){ ModChart = modTab.Chart.modChartMajor },
                    };
                    var dmaChart = new ModChartMinor(modTab.Chart, modTab.Chart.modChartMajor, new TechCollection(techType.ToString(), "", dmaTechs), false);
                    CurrentCmptChartMinor = new CmptChartMinor(modTab.Chart, dmaChart, ModTechIndex.TechType.DMA);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// MinK1 and DayK return the source series itself, so index changes on it persist. Any
        /// value without a case gives null.
        /// </summary>
        public ChartData<KPt> ProcessKPts()
        {
            ChartData<KPt> newKpts = null;
            switch (Process)
            {
                case DataProcess.MinK1:
                case DataProcess.DayK:
                    newKpts = kPts;
                    break;
                case DataProcess.MinK3:
                    newKpts = CalcMin(3);
                    break;
                case DataProcess.MinK5:
                    newKpts = CalcMin(5);
                    break;
                case DataProcess.MinK15:
                    newKpts = CalcMin(15);
                    break;
                case DataProcess.MinK30:
                    newKpts = CalcMin(30);
                    break;
                case DataProcess.MinK60:
                    newKpts = CalcMin(60);
                    break;
                case DataProcess.WeekK:
                    newKpts = CalcWeekKPt();
                    break;
                case DataProcess.MonthK:
                    newKpts = CalcMonthKPt();
                    break;
                case DataProcess.YearK:
                    newKpts = CalcYearKPt();
                    break;
                default:
                    break;
            }
            return newKpts;
        }
        public ChartData<MinPt> ProcessMinPts()
        {
            ChartData<MinPt> newchartData = null;
            switch (Process)
            {
                case DataProcess.MinShare:
                case DataProcess.MultiMinShare:
                    newchartData = minPts;
                    break;
                default:
                    break;
            }
            return newchartData;
        }


        /// <summary>
        /// Groups day bars into weeks. A new week starts when a bar's weekday is not later than the
        /// weekday of the week's first bar, or when the bar falls more than 7 days (10080 minutes)
        /// after that first bar. Example: a week starting Wednesday ends at the next Monday, since
        /// Wednesday is later than Monday, and a Thursday eight days later also starts a new week.
        /// </summary>
        private ChartData<KPt> CalcWeekKPt()
        {
            // A series with no data is returned unchanged.
            if (kPts.Data == null)
            {
                return kPts;
            }
            ChartData<KPt> newkPts = new ChartData<KPt>();
            List<KPt> l = new List<KPt>();
            KPt start = new KPt();
            for (int i = 0; i < kPts.Data.Count; i++)
            {
                KPt kPt = kPts.Data[i];
                if (start.Time.DayOfWeek >= kPt.Time.DayOfWeek || kPt.Time.Ticks - start.Time.Ticks > 10080L * TimeSpan.TicksPerMinute)
                {
                    l.Add(start);
                    start = kPt;
                }
                else
                {
                    // Merging keeps the highest High and the lowest Low, takes the latest Close,
                    // and sums Vol and TurnOver. start.Time stays at the first bar, so both tests
                    // above measure from the start of the week.
                    start.High = Math.Max(start.High, kPt.High);
                    start.Low = Math.Min(start.Low, kPt.Low);
                    start.Close = kPt.Close;
                    start.Vol += kPt.Vol;
                    start.TurnOver += kPt.TurnOver;
                }
            }
            // l[0] holds whatever start was before the first boundary, beginning as the empty KPt
            // made above, so it is dropped. The still-open last bucket is then appended. With no
            // source bars, the result is just that empty KPt.
            if (l.Count > 0)
            {
                l.RemoveAt(0);
            }
            l.Add(start);
            newkPts.Data = l;
            return newkPts;
        }
        /// <summary>
        /// Uses the same merge as CalcWeekKPt, by calendar month. A new month starts when the bar's
        /// day of month is not later than that of the month's first bar, or when the bar falls more
        /// than 31 days after it. Example: a bucket starting 3 March merges 28 March, and 1 April
        /// starts the next.
        /// </summary>
        private ChartData<KPt> CalcMonthKPt()
        {
            if (kPts.Data == null)
            {
                return kPts;
            }
            ChartData<KPt> newkPts = new ChartData<KPt>();
            List<KPt> l = new List<KPt>();
            KPt start = new KPt();
            for (int i = 0; i < kPts.Data.Count; i++)
            {
                KPt kPt = kPts.Data[i];
                if (start.Time.Day >= kPt.Time.Day || kPt.Time.Ticks - start.Time.Ticks > 31 * 24L * TimeSpan.TicksPerHour)
                {
                    l.Add(start);
                    start = kPt;
                }
                else
                {
                    start.High = Math.Max(start.High, kPt.High);
                    start.Low = Math.Min(start.Low, kPt.Low);
                    start.Close = kPt.Close;
                    start.Vol += kPt.Vol;
                    start.TurnOver += kPt.TurnOver;
                }
            }
            // Drops the initial empty start and appends the open bucket, as in CalcWeekKPt.
            if (l.Count > 0)
            {
                l.RemoveAt(0);
            }
            l.Add(start);
            newkPts.Data = l;
            return newkPts;
        }
        /// <summary>
        /// 年K线
        /// </summary>
        /// <returns></returns>
        private ChartData<KPt> CalcYearKPt()
        {
            if (kPts.Data == null)
            {
                return kPts;
            }
            ChartData<KPt> newkPts = new ChartData<KPt>();
            List<KPt> l = new List<KPt>();
            KPt start = new KPt();
            for (int i = 0; i < kPts.Data.Count; i++)
            {
                KPt kPt = kPts.Data[i];
                // A new yearly bucket starts whenever the year changes. Merging and the closing
                // steps match CalcWeekKPt.
                if (start.Time.Year != kPt.Time.Year)
                {
                    l.Add(start);
                    start = kPt;
                }
                else
                {
                    start.High = Math.Max(start.High, kPt.High);
                    start.Low = Math.Min(start.Low, kPt.Low);
                    start.Close = kPt.Close;
                    start.Vol += kPt.Vol;
                    start.TurnOver += kPt.TurnOver;
                }
            }
            if (l.Count > 0)
            {
                l.RemoveAt(0);
            }
            l.Add(start);
            newkPts.Data = l;
            return newkPts;
        }
        /// <summary>
        /// Builds minUnit-minute bars from one-minute bars, then maps the source's visible window
        /// onto them.
        /// </summary>
        private ChartData<KPt> CalcMin(int minUnit)
        {
            if (kPts.Data == null)
            {
                return kPts;
            }
            List<KPt> l = new List<KPt>();
            KPt start = new KPt();
            DateTime lastDate = DateTime.MinValue;

            // With a trading-session schedule, buckets align to minutes counted from the session
            // start that TimeStartMin gives. Bars for which it returns -1 are skipped.
            if (ModTab.Chart.TimeShareType != null)
            {
                for (int i = 0; i < kPts.Data.Count; i++)
                {
                    start = kPts.Data[i];
                    int startMin = ModTab.Chart.TimeShareType.TimeStartMin(start.Time);
                    if (startMin == -1)
                        continue;
                    // m is how far bar i lies past a bucket boundary. An aligned bar (m of 0)
                    // becomes a bar on its own. Otherwise bar i absorbs up to minUnit - m
                    // following bars that fall within minUnit - m minutes of it, and the result is
                    // stamped with the bucket's end time.
                    int m = (kPts.Data[i].Time.Minute + startMin) % minUnit;
                    //根据交易时间第一天从每天开始计算
                    if (m == 0)
                    {
                        l.Add(kPts.Data[i]);
                    }
                    else
                    {
                        int j;
                        // Example: minUnit 5, startMin 0 and a bar at 9:31 give m 1. The loop
                        // merges 9:32 to 9:35, the bar is stamped 9:35 and takes the 9:35 Close,
                        // and the loop resumes at 9:36.
                        for (j = 1; j <= minUnit - m; j++)
                        {
                            if (i + j >= kPts.Data.Count)
                            {
                                break;
                            }
                            // A gap in the minutes ends the bucket early, so bars past the
                            // bucket's end are not merged.
                            if ((kPts.Data[i + j].Time - kPts.Data[i].Time).TotalMinutes > minUnit - m)
                            {
                                break;
                            }
                            start.High = Math.Max(start.High, kPts.Data[i + j].High);
                            start.Low = Math.Min(start.Low, kPts.Data[i + j].Low);
                            start.Vol += kPts.Data[i + j].Vol;
                            start.TurnOver += kPts.Data[i + j].TurnOver;
                        }
                        start.Time = start.Time.AddMinutes(minUnit - m);
                        // When bar i is the last one, no later bar was merged, so its own Close
                        // stays.
                        if (i < kPts.Data.Count - 1)
                        {
                            start.Close = kPts.Data[i + j - 1].Close;
                        }
                        l.Add(start);
                        // Skips the bars already merged; the for loop's increment then moves to
                        // the next one.
                        i += j - 1;
                    }
                }
            }
            else
            {
                // Without a schedule, buckets end at the next multiple of minUnit on the clock.
                foreach (KPt kPt in kPts.Data)
                {
                    // lastDate starts at DateTime.MinValue, so the first bar always opens a bucket
                    // and the empty start goes into l[0], which is removed below. A bar also opens
                    // a new bucket when it comes more than minUnit minutes after the latest merged
                    // bar, whose time start.Time tracks.
                    if (kPt.Time > lastDate || kPt.Time.Ticks - start.Time.Ticks > TimeSpan.TicksPerMinute * minUnit)
                    {
                        l.Add(start);
                        start = kPt;
                        // lastDate is the bar's time moved up to the next multiple of minUnit
                        // minutes. Example: minUnit 5 and a bar at 9:32 give min 36 and lastDate
                        // 9:35, so bars through 9:35 merge and 9:36 opens the next bucket.
                        int min = ((int)(kPt.Time.Minute / minUnit) + 1) * minUnit + 1;
                        //分钟K线为每分钟的第一笔数据为开始
                        lastDate = kPt.Time.AddMinutes(min - kPt.Time.Minute - 1);
                    }
                    else
                    {
                        start.High = Math.Max(start.High, kPt.High);
                        start.Low = Math.Min(start.Low, kPt.Low);
                        start.Close = kPt.Close;
                        start.Vol += kPt.Vol;
                        start.TurnOver += kPt.TurnOver;
                        start.Time = kPt.Time;
                    }
                }
                if (l.Count > 0)
                {
                    l.RemoveAt(0);
                }
                l.Add(start);
            }

            var newkpts = new ChartData<KPt>()
            {
                Data = l,
            };
            // Keeps the same time span visible. The new LIndex is the first bar at or after the
            // old left time, and RIndex is the last bar at or before the old right time. FindIndex
            // gives -1 when nothing matches, and negative source indices leave the new ones unset
            // here.
            if (kPts.LIndex >= 0 && kPts.RIndex >= 0)
            {
                var leftTime = kPts.Data[kPts.LIndex].Time;
                var rightTime = kPts.Data[kPts.RIndex].Time;
                newkpts.LIndex = l.FindIndex(item => item.Time >= leftTime);
                newkpts.RIndex = l.FindLastIndex(item => item.Time <= rightTime);
            }
            // Count is set to the number of buckets, and PreClosePrice is copied from the source.
            newkpts.Count = l.Count;
            newkpts.PreClosePrice = kPts.PreClosePrice;

            return newkpts;
        }

        /// <summary>
        /// Period of a tab, switched on by Tab.Name, the constructor and ProcessKPts. MinShare and
        /// MultiMinShare use the minute-share series, MinK1 to MinK60 use the minute K-line source,
        /// and DayK to YearK use the day K-line source.
        /// </summary>
        public enum DataProcess
        {
            MinShare = 1,  //分时
            MultiMinShare = 2,    //多日分时数据
            MinK1 = 3,
            MinK3 = 4,
            MinK5 = 5,
            MinK15 = 6,
            MinK30 = 7,
            MinK60 = 8,
            DayK = 9, //日K线
            WeekK = 10,//周K
            MonthK = 11,//月k
            SeasonK = 12,//季K
            YearK = 13,//年K
        }
        public enum ChartDataType
        {
            //分时
            Minute,
            Kline,
        }
    }

    /// <summary>
    /// A named group of ModTechIndex items. Its Name selects the computation in
    /// AModChart.RefreshDataSource.
    /// </summary>
    internal class TechCollection
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public List<ModTechIndex> Techs { get; set; }
        public TechCollection(string name, string description, List<ModTechIndex> techs)
        {
            Name = name;
            Description = description;
            Techs = techs;
        }
    }
}
