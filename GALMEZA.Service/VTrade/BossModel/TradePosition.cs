using System;

namespace GALMEZA.Service.VTrade.BossModel
{
    /// <summary>
    /// 持仓-修改库
    /// </summary>
    [Serializable]
    public class TradePositionB
    {
        /// <summary>
        /// 股票代码
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// 多空方向
        /// </summary>
        public string Side { get; set; }

        private string _stockName;

        /// <summary>
        /// 名称
        /// </summary>
        public string StockName
        {
            // Every read converts the stored name through DataConversion.ToDBC; the setter keeps
            // the raw text.
            get { return DataConversion.ToDBC(_stockName); }
            set { _stockName = value; }
        }

        /// <summary>
        /// 持仓量
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// 库存成本价
        /// </summary>
        public decimal CostPrice { get; set; }

        /// <summary>
        /// 平仓成本价
        /// </summary>
        public decimal AvgPrice { get; set; }

        /// <summary>
        /// 现价
        /// </summary>
        public decimal LastPrice { get; set; }

        /// <summary>
        /// 市值
        /// </summary>
        public decimal Balance { get; set; }

        /// <summary>
        /// 仓位占比
        /// </summary>
        public string BalanceRatio { get; set; }

        /// <summary>
        /// 市值
        /// </summary>
        public decimal MarketValue { get; set; }
    }

    /// <summary>
    /// 持仓
    /// </summary>
    [Serializable]
    public class TradePositionC
    {
        /// <summary>
        /// 客户账户持股ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 股票代码
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// 多空方向
        /// </summary>
        public string Side { get; set; }

        private string _stockName;

        /// <summary>
        /// 名称
        /// </summary>
        public string StockName
        {
            // The stored name is kept raw and converted through ToDBC on each read, as in
            // TradePositionB.
            get { return DataConversion.ToDBC(_stockName); }
            set { _stockName = value; }
        }

        /// <summary>
        /// 持仓量
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// 库存成本价
        /// </summary>
        public decimal CostPrice { get; set; }

        /// <summary>
        /// 平仓成本价
        /// </summary>
        public decimal AvgPrice { get; set; }

        /// <summary>
        /// 现价
        /// </summary>
        public decimal LastPrice { get; set; }

        /// <summary>
        /// 盈亏
        /// </summary>
        public decimal Balance { get; set; }

        /// <summary>
        /// 仓位占比
        /// </summary>
        public string BalanceRatio { get; set; }

        /// <summary>
        /// 市值
        /// </summary>
        public decimal MarketValue { get; set; }

        /// <summary>
        /// 客户账户ID
        /// </summary>
        public decimal AccountDealer { get; set; }

        /// <summary>
        /// 账户姓名(账户)
        /// </summary>
        public string Alias { get; set; }
    }
}
