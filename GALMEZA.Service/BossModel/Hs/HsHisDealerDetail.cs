/*
 * One dealer's historical trading row: account id and label, daily-average and same-day net
 * profit, trade count and amount as integers, and success rate.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsHisDealerDetail
    {
        // 日均盈亏
        public decimal averageProfitAndLoss { get; set; }

        // 当日净盈亏
        public decimal dayNetProfit { get; set; }

        public int dealerAccountId { get; set; }

        // 帐号
        public string dealerBasicInfo { get; set; }

        // 交易量
        public int dealerTradingAmount { get; set; }

        // 交易数
        public int dealerTradingCount { get; set; }

        // 成功率
        public decimal totalRateOfProfit { get; set; }
    }
}
