using GALMEZA.FutureMarket.Protubuf;
using System;
using System.Collections.Generic;

namespace GALMEZA.Service.Market.FuturesMarket.Models
{
    /// <summary>
    /// 分时图数据
    /// </summary>
    public class TimeSharingChart
    {
        /// <summary>
        /// 合约代码
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// 每日的开始和结束时间
        /// </summary>
        public IEnumerable<(DateTime Start, DateTime End)> TimeBuckets { get; set; }

        /// <summary>
        /// 实时行情数据
        /// </summary>
        public IEnumerable<MinuteKLine> Datas { get; set; }

        /// <summary>
        /// 昨日收盘价
        /// </summary>
        public decimal PerClosePrice { get; set; }
    }
}
