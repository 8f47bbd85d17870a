using System;
namespace GALMEZA.Service.VTrade.BossModel
{
    /// <summary>
    /// B端交易总统计
    /// </summary>
    [Serializable]
    public class StatisticsTradeB
    {
        /// <summary>
        /// 账户 标识是哪位客户当天的数据
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// B端盈亏（已平和未平仓）
        /// </summary>
        public decimal BalanceB { get; set; }
        /// <summary>
        /// C端盈亏（平仓）
        /// </summary>
        public decimal BalanceC { get; set; }
        /// <summary>
        /// B端佣金
        /// </summary>
        public decimal CommissionB { get; set; }
        /// <summary>
        /// C端佣金
        /// </summary>
        public decimal CommissionC { get; set; }
        /// <summary>
        /// 成交量
        /// </summary>
        public int DeliverCount { get; set; }
        /// <summary>
        /// 成交量（买入）
        /// </summary>
        public int DeliverCountBuy { get; set; }
        /// <summary>
        /// 成交量（卖出）
        /// </summary>
        public int DeliverCountSell { get; set; }
        /// <summary>
        /// 授信额（B端总授信额度）
        /// </summary>
        public decimal FundsTheDay { get; set; }
        /// <summary>
        /// 成交额
        /// </summary>
        public decimal Turnover { get; set; }
        /// <summary>
        /// 成交额（买入）
        /// </summary>
        public decimal TurnoverBuy { get; set; }
        /// <summary>
        /// 成交额（卖出）
        /// </summary>
        public decimal TurnoverSell { get; set; }
        /// <summary>
        /// B端费用
        /// </summary>
        public decimal FeeB { get; set; }
        /// <summary>
        /// C端费用
        /// </summary>
        public decimal FeeC { get; set; }
        /// <summary>
        /// 客户人数
        /// </summary>
        public int NumberOfPerson { get; set; }
        /// <summary>
        /// 持仓交易员胜率
        /// </summary>
        public decimal ProfitRatio { get; set; }
        /// <summary>
        /// 平均盈亏
        /// </summary>
        public decimal ProfitAvg { get; set; }
        /// <summary>
        /// 平均亏损
        /// </summary>
        public decimal LossAvg { get; set; }
        /// <summary>
        /// 收益率
        /// </summary>
        public decimal BalanceRate
        {
            get
            {
                // A zero credit line returns 0 instead of throwing DivideByZeroException.
                if (FundsTheDay != 0)
                {
                    // The B-side P&L as a fraction of the day's credit: 500 over 100,000 gives
                    // 0.005.
                    return BalanceB / FundsTheDay;
                }
                return 0;
            }
        }
        /// <summary>
        /// 统计类型：0水位统计；1每日统计
        /// </summary>
        public int StatisticsType { get; set; }
        /// <summary>
        /// 查询条件开始时间
        /// </summary>
        public string BeginTime { get; set; }
        /// <summary>
        /// 查询条件结束时间
        /// </summary>
        public string EndTime { get; set; }



    }
    /// <summary>
    /// C端交易总统计
    /// </summary>
    [Serializable]
    public class StatisticsTradeC
    {
        /// <summary>
        /// 客户账户
        /// </summary>
        public string Account { get; set; }
        public string Alias { get; set; }
        /// <summary>
        /// B端盈亏（已平和未平仓）
        /// </summary>
        public decimal BalanceB { get; set; }
        /// <summary>
        /// C端盈亏（平仓）
        /// </summary>
        public decimal BalanceC { get; set; }
        /// <summary>
        /// B端佣金
        /// </summary>
        public decimal CommissionB { get; set; }
        /// <summary>
        /// C端佣金
        /// </summary>
        public decimal CommissionC { get; set; }
        /// <summary>
        /// 成交量
        /// </summary>
        public int DeliverCount { get; set; }
        /// <summary>
        /// 成交量（买入）
        /// </summary>
        public int DeliverCountBuy { get; set; }
        /// <summary>
        /// 成交量（卖出）
        /// </summary>
        public int DeliverCountSell { get; set; }
        /// <summary>
        /// 授信额（B端总授信额度）
        /// </summary>
        public decimal FundsTheDay { get; set; }
        /// <summary>
        /// 成交额
        /// </summary>
        public decimal Turnover { get; set; }
        /// <summary>
        /// 成交额（买入）
        /// </summary>
        public decimal TurnoverBuy { get; set; }
        /// <summary>
        /// 成交额（卖出）
        /// </summary>
        public decimal TurnoverSell { get; set; }
        /// <summary>
        /// B端费用
        /// </summary>
        public decimal FeeB { get; set; }
        /// <summary>
        /// C端费用
        /// </summary>
        public decimal FeeC { get; set; }
        /// <summary>
        /// 客户人数
        /// </summary>
        public int NumberOfPerson { get; set; }
        /// <summary>
        /// 持仓交易员胜率
        /// </summary>
        public decimal ProfitRatio { get; set; }
        /// <summary>
        /// 平均盈亏
        /// </summary>
        public decimal ProfitAvg { get; set; }
        /// <summary>
        /// 平均亏损
        /// </summary>
        public decimal LossAvg { get; set; }
        /// <summary>
        /// 收益率
        /// </summary>
        public decimal BalanceRate
        {
            get
            {
                // The same zero guard as StatisticsTradeB.BalanceRate.
                if (FundsTheDay != 0)
                {
                    // The ratio is a fraction, not a percentage: 2,000 over 50,000 gives 0.04.
                    return BalanceB / FundsTheDay;
                }
                return 0;
            }
        }
        /// <summary>
        /// 统计类型：0水位统计；1每日统计
        /// </summary>
        public int StatisticsType { get; set; }
        /// <summary>
        /// 查询条件开始时间
        /// </summary>
        public string BeginTime { get; set; }
        /// <summary>
        /// 查询条件结束时间
        /// </summary>
        public string EndTime { get; set; }
    }
    /// <summary>
    /// C端交易总统计(保存所有B)
    /// </summary>
    [Serializable]
    public class StatisticsTradeD
    {
        /// <summary>
        /// 索引
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// B端盈亏（已平和未平仓）
        /// </summary>
        public decimal BalanceB { get; set; }
        /// <summary>
        /// C端盈亏（平仓）
        /// </summary>
        public decimal BalanceC { get; set; }
        /// <summary>
        /// 成交用户金额
        /// </summary>
        public decimal BalanceDeliver { get; set; }
        /// <summary>
        /// 统计开始时间
        /// </summary>
        public DateTime BeginTime { get; set; }
        /// <summary>
        /// 统计结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
    }

    /// <summary>
    /// B交易总统计(按交易员分组)
    /// </summary>
    [Serializable]
    public class StatisticsTradeBDealer
    {
        /// <summary>
        /// 客户账户
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 客户呢称
        /// </summary>
        public string Alias { get; set; }
        /// <summary>
        /// B端盈亏（已平和未平仓）
        /// </summary>
        public decimal BalanceB { get; set; }
        /// <summary>
        /// C端盈亏（平仓）
        /// </summary>
        public decimal BalanceC { get; set; }
        /// <summary>
        /// 成交用户金额
        /// </summary>
        public decimal BalanceDeliver { get; set; }
        // <summary>
        /// B端佣金
        /// </summary>
        public decimal CommissionB { get; set; }
        /// <summary>
        /// C端佣金
        /// </summary>
        public decimal CommissionC { get; set; }
        /// <summary>
        /// 成交量
        /// </summary>
        public int DeliverCount { get; set; }
        /// <summary>
        /// 成交量（买入）
        /// </summary>
        public int DeliverCountBuy { get; set; }
        /// <summary>
        /// 成交量（卖出）
        /// </summary>
        public int DeliverCountSell { get; set; }
        /// <summary>
        /// 授信额（B端总授信额度）
        /// </summary>
        public decimal FundsTheDay { get; set; }
        /// <summary>
        /// 成交额
        /// </summary>
        public decimal Turnover { get; set; }
        /// <summary>
        /// 成交额（买入）
        /// </summary>
        public decimal TurnoverBuy { get; set; }
        /// <summary>
        /// 成交额（卖出）
        /// </summary>
        public decimal TurnoverSell { get; set; }
        /// <summary>
        /// B端费用
        /// </summary>
        public decimal FeeB { get; set; }
        /// <summary>
        /// C端费用
        /// </summary>
        public decimal FeeC { get; set; }
        /// <summary>
        /// 客户人数
        /// </summary>
        public int NumberOfPerson { get; set; }
        /// <summary>
        /// 持仓交易员胜率
        /// </summary>
        public decimal ProfitRatio { get; set; }
        /// <summary>
        /// 平均盈亏
        /// </summary>
        public decimal ProfitAvg { get; set; }
        /// <summary>
        /// 平均亏损
        /// </summary>
        public decimal LossAvg { get; set; }
        /// <summary>
        /// 收益率
        /// </summary>
        public decimal BalanceRate
        {
            get
            {
                // The zero guard keeps rows with no credit line at a 0 rate.
                if (FundsTheDay != 0)
                {
                    // A fraction; Traders_His formats it as a percentage.
                    return BalanceB / FundsTheDay;
                }
                return 0;
            }
        }
        /// <summary>
        /// 统计类型：0水位统计；1每日统计
        /// </summary>
        public int StatisticsType { get; set; }
        /// <summary>
        /// 查询条件开始时间
        /// </summary>
        public string BeginTime { get; set; }
        /// <summary>
        /// 查询条件结束时间
        /// </summary>
        public string EndTime { get; set; }
      
    }
    /// <summary>
    /// B交易总统计(按标的分组)
    /// </summary>
    [Serializable]
    public class StatisticsTradeBSymbol
    {
        /// <summary>
        /// 客户账户
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// B端盈亏（已平和未平仓）
        /// </summary>
        public decimal BalanceB { get; set; }
        /// <summary>
        /// C端盈亏（平仓）
        /// </summary>
        public decimal BalanceC { get; set; }
        /// <summary>
        /// 成交用户金额
        /// </summary>
        public decimal balanceDeliver { get; set; }
        // <summary>
        /// B端佣金
        /// </summary>
        public decimal CommissionB { get; set; }
        /// <summary>
        /// C端佣金
        /// </summary>
        public decimal CommissionC { get; set; }
        /// <summary>
        /// 成交量
        /// </summary>
        public int DeliverCount { get; set; }
        /// <summary>
        /// 成交量（买入）
        /// </summary>
        public int DeliverCountBuy { get; set; }
        /// <summary>
        /// 成交量（卖出）
        /// </summary>
        public int DeliverCountSell { get; set; }
        /// <summary>
        /// 买入成交数量
        /// </summary>
        public int DeliverAmountBuy { get; set; }
        /// <summary>
        /// 卖出成交数量
        /// </summary>
        public int DeliverAmountSell { get; set; }
        /// <summary>
        /// 授信额（B端总授信额度）
        /// </summary>
        public decimal FundsTheDay { get; set; }
        /// <summary>
        /// 成交额
        /// </summary>
        public decimal Turnover { get; set; }
        /// <summary>
        /// 成交额（买入）
        /// </summary>
        public decimal TurnoverBuy { get; set; }
        /// <summary>
        /// 成交额（卖出）
        /// </summary>
        public decimal TurnoverSell { get; set; }
        /// <summary>
        /// B端费用
        /// </summary>
        public decimal FeeB { get; set; }
        /// <summary>
        /// C端费用
        /// </summary>
        public decimal FeeC { get; set; }
        /// <summary>
        /// 客户人数
        /// </summary>
        public int NumberOfPerson { get; set; }
        /// <summary>
        /// 持仓交易员胜率
        /// </summary>
        public decimal ProfitRatio { get; set; }
       
        /// <summary>
        /// 平均盈亏
        /// </summary>
        public decimal ProfitAvg { get; set; }
        /// <summary>
        /// 平均亏损
        /// </summary>
        public decimal LossAvg { get; set; }
        /// <summary>
        /// 收益率
        /// </summary>
        public decimal BalanceRate
        {
            get
            {
                // The zero guard returns 0 when there is no credit line.
                if (FundsTheDay != 0)
                {
                    // A fraction; StockPosition_His formats it as a percentage.
                    return BalanceB / FundsTheDay;
                }
                return 0;
            }
        }
        /// <summary>
        /// 查询条件开始时间
        /// </summary>
        public string BeginTime { get; set; }
        /// <summary>
        /// 查询条件结束时间
        /// </summary>
        public string EndTime { get; set; }
        private string _stockName;
        /// <summary>
        /// 标的名称
        /// </summary>
        public string StockName
        {
            // The name is converted through ToDBC on read, and StockPosition_His.ToString returns
            // this converted value.
            get { return DataConversion.ToDBC(_stockName); }
            set { _stockName = value; }
        }
        /// <summary>
        /// 标的代码
        /// </summary>
        public string Symbol { get; set; }

    }
    /// <summary>
    /// 角色统计
    /// </summary>
    [Serializable]
    public class StatisticsRoleB
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        public decimal ID { get; set; }
        /// <summary>
        /// C端盈亏（平仓）
        /// </summary>
        public decimal balanceC { get; set; }
        /// <summary>
        /// 有盈利数量
        /// </summary>
        public decimal profitCount { get; set; }
        /// <summary>
        /// 成交量（买入）
        /// </summary>
        public decimal deliverCountBuy { get; set; }
        /// <summary>
        /// 成交量（卖出）
        /// </summary>
        public decimal deliverCountSell { get; set; }
        /// <summary>
        /// 成交额（买入）
        /// </summary>
        public decimal turnoverBuy { get; set; }
        /// <summary>
        /// 成交额（卖出）
        /// </summary>
        public decimal turnoverSell { get; set; }
        /// <summary>
        /// 持仓交易员胜率
        /// </summary>
        public decimal profitRatio { get; set; }
        /// <summary>
        /// 查询条件开始时间
        /// </summary>
        public string beginTime { get; set; }
        /// <summary>
        /// 查询条件结束时间
        /// </summary>
        public string endTime { get; set; }
    }
    /// <summary>
    /// 日统计 
    /// </summary>
    [Serializable]
    public class StatisticsDateB
    {
        /// <summary>
        /// 交易时间（天）
        /// </summary>
        public decimal NumberOfDay { get; set; }
        /// <summary>
        /// 成交量（买）
        /// </summary>
        public decimal DeliverCountBuy { get; set; }
        /// <summary>
        /// 成交量（卖）
        /// </summary>
        public decimal DeliverCountSell { get; set; }
        /// <summary>
        /// 成交额（买）
        /// </summary>
        public decimal TurnoverBuy { get; set; }
        /// <summary>
        /// 成交额（卖）
        /// </summary>
        public decimal TurnoverSell { get; set; }
        /// <summary>
        /// B端盈亏（已平和未平仓）
        /// </summary>
        public decimal BalanceB { get; set; }
        /// <summary>
        /// C端盈亏（平仓）
        /// </summary>
        public decimal BalanceC { get; set; }
        /// <summary>
        /// 日平均盈亏
        /// </summary>
        public decimal AvgBalanceC { get; set; }
        /// <summary>
        /// 盈利率
        /// </summary>
        public decimal ProfitRatio { get; set; }
        /// <summary>
        /// 收益率
        /// </summary>
        public decimal ReturnRatio { get; set; }

    }
}
