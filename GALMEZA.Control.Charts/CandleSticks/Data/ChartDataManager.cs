/*
 * Holds the three raw series a chart receives: day bars, minute bars and minute-share points. Each
 * is created empty in the constructor, and Render fills them later.
 */
using GALMEZA.StockLibrary;
using GALMEZA.Control.Charts.CandleSticks.Model;
using GALMEZA.Common.Logs;

namespace GALMEZA.Control.Charts.CandleSticks.Data
{
    internal class ChartDataManager
    {
        internal ChartDataManager()
        {
            DayKLine = new ChartData<KPt>();
            MinKLine = new ChartData<KPt>();
            MinuteShare = new ChartData<MinPt>();
        }

        public ChartData<KPt> DayKLine { get; private set; }
        public ChartData<KPt> MinKLine { get; private set; }
        public ChartData<MinPt> MinuteShare { get; private set; }
    }
}
