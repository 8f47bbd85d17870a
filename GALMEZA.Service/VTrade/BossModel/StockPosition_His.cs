/*
 * Presents per-symbol historical statistics as display text. String properties hide the inherited
 * decimals and reach them through base. ToString returns StockName, which the base getter has
 * already converted.
 */
namespace GALMEZA.Service.VTrade.BossModel
{
    /// <summary>
    /// 标的（历史）
    /// </summary>
    public class StockPosition_His : StatisticsTradeBSymbol
    {
        /// <summary>
        /// 成交额（带格式）
        /// </summary>
        public new string Turnover { get { return base.Turnover.ToString("N2"); } }
        /// <summary>
        /// C端盈亏（带格式）
        /// </summary>
        public new string BalanceC { get { return base.BalanceC.ToString("N2"); } }
        /// <summary>
        /// 胜率（带格式）
        /// </summary>
        public new string ProfitRatio { get { return base.ProfitRatio.ToString("0.00%"); } }
        /// <summary>
        /// 人均净值（带格式）
        /// </summary>
        public string AvgNetPl
        {
            get
            {
                // With no deals this returns "0" without decimals, and it skips the division that
                // would throw.
                if (DeliverCount == 0)
                {
                    return "0";
                }
                // The average divides by the deal count, not by NumberOfPerson, so a BalanceC of
                // 300 over 4 deals gives "75.00".
                return ((base.BalanceC / DeliverCount)).ToString("N2");
            }
        }
        /// <summary>
        /// 平均盈利（带格式）
        /// </summary>
        public new string ProfitAvg { get { return base.ProfitAvg.ToString("N2"); } }
        /// <summary>
        /// 平均亏损（带格式）
        /// </summary>
        public new string LossAvg { get { return base.LossAvg.ToString("N2"); } }
        /// <summary>
        /// 收益率（带格式）
        /// </summary>
        public new string BalanceRate
        {
            get
            {
                // The % specifier multiplies by 100. Rates above 1 use a grouped pattern, so 12.5
                // gives "1,250.000%"; other rates use "0.000%", so 0.0456 gives "4.560%".
                if (base.BalanceRate > 1)
                {
                    return base.BalanceRate.ToString("###,###.000%");
                }
                return base.BalanceRate.ToString("0.000%");
            }
        }
        /// <summary>
        /// Returns the converted stock name, so the object displays by name wherever ToString is
        /// used.
        /// </summary>
        public override string ToString()
        {
            return StockName;
        }
    }
}
