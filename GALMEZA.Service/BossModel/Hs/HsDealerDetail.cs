/*
 * Summarises one dealer's trading history: start date as text, trading days, trade count and
 * amount, total and daily-average profit or loss, and success rate.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsDealerDetail
    {
        // 开始日期
        public string beginTime { get; set; }

        // 交易天数
        public int totalDays { get; set; }

        // 总交易次数
        public int dealerTradingCount { get; set; }

        // 总交易金额
        public int dealerTradingAmount { get; set; }

        // 总盈亏
        public decimal dealerHistoryTotalProfitLoss { get; set; }

        // 日均盈亏
        public decimal averageProfitAndLoss { get; set; }

        // 成功率
        public decimal totalRateOfProfit { get; set; }
    }
}
