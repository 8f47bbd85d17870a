/*
 * Summarises a boss account's trading for today and this month: allocated and available funds,
 * profit figures, dealer count, trade counts and amounts, and per-dealer averages.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsTodayTradeOverview
    {
        public decimal allocatedBalance { get; set; }   // 分配资金

        public decimal assetBalance { get; set; }   // 可用余额

        public int averageTradeAmount { get; set; }

        public int averageTradeCount { get; set; }

        public int bossAccountId { get; set; }

        public string channelCode { get; set; }

        public decimal noPositionProfit { get; set; }

        public decimal dayProfit { get; set; }  // 浮动盈亏金额

        public decimal dayNetProfit { get; set; }

        public int haveDealerCount { get; set; }

        public decimal monthProfitAndLoss { get; set; }

        /// <summary>
        /// The monthly amount is an int while today's tradingAmount is a decimal, so combining them
        /// needs a conversion.
        /// </summary>
        public int monthTradingAmount { get; set; }

        public int monthTradingCount { get; set; }

        public decimal tradingAmount { get; set; }

        public int tradingCount { get; set; }
    }
}
