/*
 * Carries the same seven channel trading figures as HsAccountBusiness, but every one as a string,
 * so the values stay unparsed text until converted.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsAccountBusinessStr
    {
        public string channelCode { get; set; }

        public string dayNetProfit { get; set; }

        public string monthProfitAndLoss { get; set; }

        public string monthTradingAmount { get; set; }

        public string monthTradingCount { get; set; }

        public string tradingAmount { get; set; }

        public string tradingCount { get; set; }
    }
}
