/*
 * Per-stock historical summary for a dealer: buy and sell totals with their fees, trade count and
 * volume, current and previous market value, floating and total profit, daily average, and share
 * of the dealer's own profit. Every figure is a string, so callers must parse before doing
 * arithmetic.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsHisStockDetail
    {
        // 日均盈亏
        public string averageProfitAndLoss { get; set; }

        // 总浮动盈亏
        public string dayClosePositionProfit { get; set; }

        // 市值
        public string dayMarketValue { get; set; }

        // 交易量
        public string deliverAmount { get; set; }

        // 交易次数
        public string deliverQty { get; set; }

        // 总买入金额
        public string inDeliverBalance { get; set; }

        // 买入费
        public string inDeliverFee { get; set; }

        // 总卖出金额
        public string outDeliverBalance { get; set; }

        // 卖出费
        public string outDeliverFee { get; set; }

        // 昨持市值
        public string prevMarketValue { get; set; }

        // 总盈亏
        public string profitAndLoss { get; set; }

        // 占本人盈亏占比
        public string revenueProportion { get; set; }

        public string stockCode { get; set; }

        public string stockName { get; set; }
    }
}
