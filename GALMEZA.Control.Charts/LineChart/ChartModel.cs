using System;

namespace GALMEZA.Control.Charts.LineChart
{
    /// <summary>
    /// 统计图表的一个点：一天的净盈亏、胜率、笔数和交易量
    /// </summary>
    public class ChartModel
    {
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime CurDate { get; set; }
        /// <summary>
        /// 净盈亏
        /// </summary>
        public decimal NPL { get; set; }
        /// <summary>
        /// 交易胜率
        /// </summary>
        public decimal ProfitRatio { get; set; }
        /// <summary>
        /// 交易笔数
        /// </summary>
        public decimal DeliverCount { get; set; }
        /// <summary>
        /// 交易总量
        /// </summary>
        public decimal TradeVolumn { get; set; }
    }
}
