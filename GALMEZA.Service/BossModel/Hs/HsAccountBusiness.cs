/*
 * Holds one channel's daily and monthly trading figures as typed numbers: profit and trade amounts
 * as decimals, trade counts as integers.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsAccountBusiness
    {
        public string channelCode { get; set; }

        public decimal dayNetProfit { get; set; }

        public decimal monthProfitAndLoss { get; set; }

        public decimal monthTradingAmount { get; set; }

        public int monthTradingCount { get; set; }

        public decimal tradingAmount { get; set; }

        public int tradingCount { get; set; }
    }
}
