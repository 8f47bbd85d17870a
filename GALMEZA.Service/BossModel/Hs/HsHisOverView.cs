/*
 * Aggregates historical deliveries for display: turnover, trade count, fees, same-day net profit,
 * and per-day averages of amount, count and profit.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsHisOverView
    {
        // 平均交易量
        public int averageDeliverAmount { get; set; }

        // 日均盈亏
        public decimal averageDeliverProfitAndLoss { get; set; }

        // 平均交易次数
        public int averageDeliverQty { get; set; }

        // 当日净盈亏
        public decimal dayNetProfitAndLoss { get; set; }

        // 成交金额
        public decimal deliverBalance { get; set; }

        // 交易次数
        public int deliverQty { get; set; }

        // 手续费
        public decimal totalFee { get; set; }
    }
}
