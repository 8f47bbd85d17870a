using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.BossModel
{
    /// <summary>
    /// 交易员管理
    /// </summary>
    public class TradersManage : TradePositionC
    {
        /// <summary>
        /// 账户姓名
        /// </summary>
        public string AccountNName { get; set; }

        /// <summary>
        /// 均价
        /// </summary>
        public new string AvgPrice { get; set; }

        /// <summary>
        /// 权限
        /// </summary>
        public decimal Power { get; set; }

        /// <summary>
        /// 胜率
        /// </summary>
        public string ProfitRatio { get; set; }

        /// <summary>
        /// 总盈亏
        /// </summary>
        public string TotalPl
        {
            // Both TotalFee and NetPl must be set to numeric text, or this throws. For example,
            // "10" and "-50" give "-40". The result is unformatted decimal text.
            get { return (decimal.Parse(TotalFee) + decimal.Parse(NetPl)).ToString(); }
        }

        /// <summary>
        /// 净盈亏
        /// </summary>
        public string NetPl { get; set; }

        /// <summary>
        /// 手续费
        /// </summary>
        public string Fee { get; set; }

        /// <summary>
        /// 总费用
        /// </summary>
        public string TotalFee { get; set; }

        /// <summary>
        /// 交易次数
        /// </summary>
        public int TradeCount { get; set; }

        /// <summary>
        /// 总成交额
        /// </summary>
        public string TotalVolume { get; set; }

        /// <summary>
        /// 市值
        /// </summary>
        public string MarkerValue { get; set; }

        /// <summary>
        /// 持仓盈亏
        /// </summary>
        public string positionProfit { get; set; }

        /// <summary>
        /// 持仓成本
        /// </summary>
        public string positionCost { get; set; }

        /// <summary>
        /// The nested position rows for this trader.
        /// </summary>
        public List<PositionManage> ListCondition { get; set; }
    }
}
