using System;

namespace GALMEZA.Service.VTrade.BossModel
{
    /// <summary>
    /// 委托+成交表B
    /// </summary>
    [Serializable]
    public class RealentrustRealdeliverB
    {
        /// <summary>
        /// 定时订单状态1:定时2:广播订单
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// 账户
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// 账户名称(账户)
        /// </summary>
        public string AliasAccount { get { return Alias + "(" + Account + ")"; } }

        /// <summary>
        /// 委托单号
        /// </summary>
        public string EntrustId { get; set; }

        /// <summary>
        /// 标的股票代码
        /// </summary>
        public string Symbol { get; set; }

        private string _stockName;

        /// <summary>
        /// 委托股票名称
        /// </summary>
        public string StockName
        {
            // The raw name is kept and converted through ToDBC on each read.
            get { return DataConversion.ToDBC(_stockName); }
            set { _stockName = value; }
        }

        /// <summary>
        /// 交易方向
        /// </summary>
        public string EntrustSide { get; set; }

        /// <summary>
        /// 委托价格
        /// </summary>
        public decimal EntrustPrice { get; set; }

        /// <summary>
        /// 委托数量
        /// </summary>
        public int EntrustAmount { get; set; }

        /// <summary>
        /// 委托时间
        /// </summary>
        public DateTime EntrustTime { get; set; }

        /// <summary>
        /// 委托时间
        /// </summary>
        public string EntrustString
        {
            // The year is dropped from the display, for example "03-05 09:30:15". A default
            // DateTime shows as "01-01 00:00:00".
            get { return EntrustTime.ToString("MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// 成交价格
        /// </summary>
        public decimal DeliverPrice { get; set; }

        /// <summary>
        /// 成交数量
        /// </summary>
        public int DeliverAmount { get; set; }

        /// <summary>
        /// 成交剩余金额(v06优化为费用+剩余货币)
        /// </summary>
        public decimal DeliverBalance { get; set; }

        /// <summary>
        /// 成交时间
        /// </summary>
        public DateTime DeliverTime { get; set; }

        /// <summary>
        /// 成交时间
        /// </summary>
        public string DeliverString
        {
            // The same month-day time format as EntrustString, with no year.
            get { return DeliverTime.ToString("MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// 订单类型
        /// </summary>
        public string EntrustType { get; set; }

        /// <summary>
        /// B端佣金比例
        /// </summary>
        public decimal Commission2B { get; set; }

        /// <summary>
        /// C端佣金比例
        /// </summary>
        public decimal Commission2C { get; set; }

        /// <summary>
        /// 印花税
        /// </summary>
        public decimal FeeStampTax { get; set; }

        /// <summary>
        /// 交易征费
        /// </summary>
        public decimal FeeSecurity { get; set; }

        /// <summary>
        /// 交易费
        /// </summary>
        public decimal FeeDeliver { get; set; }

        /// <summary>
        /// 港交所交收费
        /// </summary>
        public decimal FeeExchange { get; set; }

        /// <summary>
        /// 华盛交收费
        /// </summary>
        public decimal FeePlatform { get; set; }

        /// <summary>
        /// 平台使用费
        /// </summary>
        public decimal ChargePlatformUse { get; set; }

        /// <summary>
        /// B端总费用
        /// </summary>
        public decimal FeeTotal2B { get; set; }

        /// <summary>
        /// C端总费用
        /// </summary>
        public decimal FeeTotal2C { get; set; }
        /// <summary>
        /// 总价为手续费加对应的费用
        /// </summary>
        public decimal TotalBalance
        {
            get 
            {
                // Only the exact side text "买" adds the C-side fee; every other value, including
                // null, takes the subtracting branch.
                if (EntrustSide == "买")
                {
                    // For a buy, the fee is added to the fill amount: 10,000 plus 25 gives 10,025.
                    return DeliverBalance + FeeTotal2C;
                }
                // For a sell, the fee is deducted: 10,000 minus 25 gives 9,975.
                return DeliverBalance - FeeTotal2C;
            }
        }
      
        
    }
}
