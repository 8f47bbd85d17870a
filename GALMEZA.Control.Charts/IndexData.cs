/*
 * Turns a list of price bars into one indicator series per call, ready for charting. Each public
 * static method first copies the bars into a new list ordered by Time. It then gets the averaged,
 * smoothed or lagged series it needs from AlgorithmFun and walks the sorted bars once. Each pass
 * emits one result item per bar, stamped with that bar's Time. The methods share no state, so they
 * can be called in any order. Helper results are read by bar position, so each must hold at least
 * as many entries as there are bars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Control.Charts.CandleSticks.Model;
using GALMEZA.StockLibrary;

namespace GALMEZA.Control.Charts
{
    /// <summary>
    /// 计算指标类
    /// </summary>
    public class IndexData
    {
        /// <summary>
        /// 计算MACD指标
        /// </summary>
        /// <param name="kptData">K线数据</param>
        /// <param name="macdParameter">macd指标系数</param>
        public static ChartData<MACD> GetMACD(ChartData<KPt> kptData, MACDParms macdParameter)
        {
            var dataList = new ChartData<MACD> { Data = new List<MACD>() };

            var dataSources = kptData.Data;

            // OrderBy plus ToList builds a new sorted list, so the caller's list keeps its own
            // order. Bars with equal Time stay in input order because OrderBy is stable.
            dataSources = dataSources.OrderBy(a => a.Time).ToList();

            float dif = 0;
            float dea = 0;
            // Both averages start from the first close, so the short and long lines begin at the
            // same level. An empty input gives zero seeds and an empty result, since the loop
            // never runs.
            var emaShortN = dataSources.Count > 0 ? dataSources[0].Close : 0;
            var emaLongN = dataSources.Count > 0 ? dataSources[0].Close : 0;
            for (var i = 0; i < dataSources.Count; i++)
            {
                float close = dataSources[i].Close;
                emaShortN = AlgorithmFun.EmaFun(close, macdParameter.ShortN, emaShortN);
                emaLongN = AlgorithmFun.EmaFun(close, macdParameter.LongN, emaLongN);
                dif = emaShortN - emaLongN;
                // This is recursive smoothing of dif with weight 2/(M+1), starting from dea 0. For
                // M = 9 it works out to 0.2 × dif + 0.8 × previous dea.
                dea = (2 * dif + (macdParameter.M - 1) * dea) / (macdParameter.M + 1);

                // The histogram value is twice the gap between dif and dea. For example, dif 0.5
                // and dea 0.3 give 0.4.
                var itemData = new MACD
                {
                    Time = dataSources[i].Time,
                    Diff = dif,
                    Dea = dea,
                    Macd = 2 * (dif - dea)
                };

                dataList.Data.Add(itemData);
            }
            dataList.Count = dataList.Data.Count;

            return dataList;
        }

        /// <summary>
        /// 计算MA指标
        /// </summary>
        /// <param name="KptData0">K线数据</param>
        /// <param name="maParameter">MA指标系数</param>
        public static ChartData<MA> GetMA(ChartData<KPt> KptData0, MAParms maParameter)
        {
            var dataList = new ChartData<MA> { Data = new List<MA>() };

            var KptData = KptData0.Data;
            KptData = KptData.OrderBy(a => a.Time).ToList();

            // Each of the five average series is built from the same sorted bars and read at index
            // i below, one value per bar.
            var ma1 = AlgorithmFun.MAFun(KptData, maParameter.Ma1);
            var ma2 = AlgorithmFun.MAFun(KptData, maParameter.Ma2);
            var ma3 = AlgorithmFun.MAFun(KptData, maParameter.Ma3);
            var ma4 = AlgorithmFun.MAFun(KptData, maParameter.Ma4);
            var ma5 = AlgorithmFun.MAFun(KptData, maParameter.Ma5);

            for (var i = 0; i < KptData.Count; i++)
            {
                var itemData = new MA
                {
                    Time = KptData[i].Time,
                    Ma1 = ma1[i],
                    Ma2 = ma2[i],
                    Ma3 = ma3[i],
                    Ma4 = ma4[i],
                    Ma5 = ma5[i]
                };

                dataList.Data.Add(itemData);
            }

            return dataList;
        }

        /// <summary>
        /// 计算KDJ指标
        /// </summary>
        /// <param name="KptData">K线数据</param>
        /// <param name="kdjParameter">kdj指标系数</param>
        public static ChartData<KDJ> GetKDJ(List<KPt> KptData, KDJParms kdjParameter)
        {
            var dataList = new ChartData<KDJ> { Data = new List<KDJ>() };
            KptData = KptData.OrderBy(a => a.Time).ToList();

            // K and D start at 50 before the first bar, so the first smoothed values are pulled
            // toward the midpoint.
            float preK = 50;
            float preD = 50;

            var rsv = AlgorithmFun.RSVFun(KptData, kdjParameter.N);
            for (var i = 0; i < KptData.Count; i++)
            {
                var itemData = new KDJ();
                // The order of these two lines matters: D is smoothed from the K just computed for
                // this bar, not from the previous bar's K.
                preK = AlgorithmFun.SMAFun(rsv[i], kdjParameter.M1, 1, preK);
                preD = AlgorithmFun.SMAFun(preK, kdjParameter.M2, 1, preD);
                itemData.Time = KptData[i].Time;
                itemData.K = preK;
                itemData.D = preD;
                // J widens the gap between K and D. For example, K 60 and D 50 give J 80.
                itemData.J = 3 * itemData.K - 2 * itemData.D;

                dataList.Data.Add(itemData);
            }

            return dataList;
        }

        /// <summary>
        /// 计算BOLL指标
        /// </summary>
        /// <param name="KptData">K线数据</param>
        /// <param name="bollParameter">boll指标系数</param>
        public static ChartData<BOLL> GetBOLL(List<KPt> KptData, BOLLParms bollParameter)
        {
            var dataList = new ChartData<BOLL> { Data = new List<BOLL>() };
            KptData = KptData.OrderBy(a => a.Time).ToList();

            // The average and the deviation use the same window length N, so Mid and both bands
            // describe the same span of bars.
            var ma = AlgorithmFun.MAFun(KptData, bollParameter.N);
            var std = AlgorithmFun.STDFun(KptData, bollParameter.N);
            for (var i = 0; i < KptData.Count; i++)
            {
                var itemData = new BOLL();
                itemData.Time = KptData[i].Time;
                itemData.Mid = ma[i];
                // The bands sit P deviations above and below the average. For example, average 10,
                // deviation 0.5 and P 2 give 12 and 8.
                itemData.Upper = ma[i] + bollParameter.P * std[i];
                itemData.Lower = ma[i] - bollParameter.P * std[i];

                dataList.Data.Add(itemData);
            }

            return dataList;
        }

        public static ChartData<RSI> GetRSI(List<KPt> KptData, RSIParms rsiParameter)
        {
            var dataList = new ChartData<RSI> { Data = new List<RSI>() };
            KptData = KptData.OrderBy(a => a.Time).ToList();

            // All six running values start at 50, so each ratio starts at 100 and only drifts as
            // bars arrive.
            float rsi1Up = 50;
            float rsi2Up = 50;
            float rsi3Up = 50;
            float rsi1Down = 50;
            float rsi2Down = 50;
            float rsi3Down = 50;

            // refData[i] is the comparison close for bar i, lagged by one bar, and is read at the
            // same index as the bar.
            var refData = AlgorithmFun.REFFun(KptData, 1);
            for (var i = 0; i < KptData.Count; i++)
            {
                var itemData = new RSI();
                var up = KptData[i].Close - refData[i];
                // upAbs keeps only rises, while downAbs takes the size of any move. Against a
                // lagged 9.5, a close of 10 gives 0.5 and 0.5, and a close of 9 gives 0 and 0.5.
                var upAbs = Math.Max(up, 0);
                var downAbs = Math.Abs(up);
                rsi1Up = AlgorithmFun.SMAFun(upAbs, rsiParameter.N1, 1, rsi1Up);
                rsi2Up = AlgorithmFun.SMAFun(upAbs, rsiParameter.N2, 1, rsi2Up);
                rsi3Up = AlgorithmFun.SMAFun(upAbs, rsiParameter.N3, 1, rsi3Up);
                rsi1Down = AlgorithmFun.SMAFun(downAbs, rsiParameter.N1, 1, rsi1Down);
                rsi2Down = AlgorithmFun.SMAFun(downAbs, rsiParameter.N2, 1, rsi2Down);
                rsi3Down = AlgorithmFun.SMAFun(downAbs, rsiParameter.N3, 1, rsi3Down);
                itemData.Time = KptData[i].Time;
                // Each line is its period's smoothed up value as a percentage of its smoothed move
                // value, with the three periods N1, N2 and N3 kept apart.
                itemData.Rsi1 = rsi1Up / rsi1Down * 100;
                itemData.Rsi2 = rsi2Up / rsi2Down * 100;
                itemData.Rsi3 = rsi3Up / rsi3Down * 100;

                dataList.Data.Add(itemData);
            }

            return dataList;
        }

        public static ChartData<ARBR> GetARBR(List<KPt> KptData, ARBRParms arbrParameter)
        {
            var dataList = new ChartData<ARBR> { Data = new List<ARBR>() };
            KptData = KptData.OrderBy(a => a.Time).ToList();

            var refData = AlgorithmFun.REFFun(KptData, 1);
            float hoUp = 0;
            float oLoUp = 0;
            float hpUp = 0;
            float lpDown = 0;
            for (var i = 0; i < KptData.Count; i++)
            {
                var itemData = new ARBR();
                // The four sums are windows of length M1. While i is below M1 they only grow; for
                // M1 = 26, bars 0 to 25 are just added.
                if (i < arbrParameter.M1)
                {
                    hoUp += KptData[i].High - KptData[i].Open;
                    oLoUp += KptData[i].Open - KptData[i].Low;
                    hpUp += Math.Max(0, KptData[i].High - refData[i]);
                    lpDown += Math.Max(0, refData[i] - KptData[i].Low);
                }
                else
                {
                    // Once the window is full, the newest bar's term is added and the term from M1
                    // bars back is removed. At i = 26 with M1 = 26, bar 0 leaves the sums.
                    hoUp += KptData[i].High - KptData[i].Open - (KptData[i - arbrParameter.M1].High - KptData[i - arbrParameter.M1].Open);
                    oLoUp += KptData[i].Open - KptData[i].Low - (KptData[i - arbrParameter.M1].Open - KptData[i - arbrParameter.M1].Low);
                    hpUp += (Math.Max(0, KptData[i].High - refData[i]) - Math.Max(0, KptData[i - arbrParameter.M1].High - refData[i - arbrParameter.M1]));
                    lpDown += (Math.Max(0, refData[i] - KptData[i].Low) - Math.Max(0, refData[i - arbrParameter.M1] - KptData[i - arbrParameter.M1].Low));
                }
                itemData.Time = KptData[i].Time;
                // AR compares highs above the open with opens above the low. BR compares highs
                // above the lagged close with the lagged close above the low. Both are percentages
                // of their window sums.
                itemData.Ar = hoUp / oLoUp * 100;
                itemData.Br = hpUp / lpDown * 100;

                dataList.Data.Add(itemData);
            }

            return dataList;
        }

        public static ChartData<DMA> GetDMA(List<KPt> KptData, DMAParms dmaParameter)
        {
            var dataList = new ChartData<DMA> { Data = new List<DMA>() };
            KptData = KptData.OrderBy(a => a.Time).ToList();

            // DDD below is the M1 average minus the M2 average, taken bar by bar.
            var maArry = AlgorithmFun.MAFun(KptData, dmaParameter.M1);
            var maArry2 = AlgorithmFun.MAFun(KptData, dmaParameter.M2);
            var listTemp = new List<KPt>();
            for (var i = 0; i < KptData.Count; i++)
            {
                var itemTemp = new DMA();
                var itemData = new KPt();

                itemTemp.Time = KptData[i].Time;
                itemTemp.DDD = maArry[i] - maArry2[i];
                itemData.Time = KptData[i].Time;
                // DDD is stored as the Close of a temporary bar so that the same averaging helper
                // can average the DDD series into AMA with window M3.
                itemData.Close = itemTemp.DDD;

                dataList.Data.Add(itemTemp);
                listTemp.Add(itemData);
            }

            var amaArry = AlgorithmFun.MAFun(listTemp, dmaParameter.M3);
            for (var j = 0; j < listTemp.Count; j++)
            {
                // listTemp and dataList.Data were filled in the same order, so index j pairs each
                // AMA value with the DMA item of the same bar.
                dataList.Data[j].AMA = amaArry[j];
            }

            return dataList;
        }
    }
}
