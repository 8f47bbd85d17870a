/*
 * Presents per-trader historical statistics as display text. String properties hide the inherited
 * decimals and read them back through base. AccNName builds a name-and-account label, and AvgNetPl
 * averages BalanceC over the deal count rather than the head count. BalanceRate always uses the
 * "0.000%" pattern, so a rate of 12.5 shows as "1250.000%" without grouping.
 */
namespace GALMEZA.Service.VTrade.BossModel
{
    /// <summary>
    /// 交易员（历史）
    /// </summary>
    public class Traders_His:StatisticsTradeBDealer
    {
        /// <summary>
        /// 账户姓名（带格式）
        /// </summary>
        public string AccNName
        {
            get 
            {
                // Aliases of two characters or fewer get three leading spaces, so Alias "Li" with
                // Account "A1" gives "   Li(A1)". A null Alias throws NullReferenceException at
                // .Length.
                if(Alias.Length>2)
                {
                    return Alias + "(" + Account + ")";
                }
                else
                {
                    return "   " + Alias + "(" + Account + ")";
                }
            }
        }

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
        public new string ProfitRatio { get { return base .ProfitRatio.ToString("0.00%"); } }
        /// <summary>
        /// 人均净值（带格式）
        /// </summary>
        public string AvgNetPl
        {
            get
            {
                // With no deals this returns "0.00" rather than dividing by zero.
                if (DeliverCount == 0)
                {
                    return "0.00";
                }
                // A BalanceC of -120 over 4 deals gives "-30.00".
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
        public new string BalanceRate {get { return base.BalanceRate.ToString("0.000%"); } }
    }
}
