/*
 * String-typed counterpart of HsTodayTradeOverview carrying thirteen of its fields as text;
 * noPositionProfit and dayProfit have no string form here.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsTodayTradeOverviewStr
    {
        public string allocatedBalance { get; set; }

        public string assetBalance { get; set; }

        public string averageTradeAmount { get; set; }

        public string averageTradeCount { get; set; }

        public string bossAccountId { get; set; }

        public string channelCode { get; set; }

        public string dayNetProfit { get; set; }

        public string haveDealerCount { get; set; }

        public string monthProfitAndLoss { get; set; }

        public string monthTradingAmount { get; set; }

        public string monthTradingCount { get; set; }

        public string tradingAmount { get; set; }

        public string tradingCount { get; set; }
    }
}
