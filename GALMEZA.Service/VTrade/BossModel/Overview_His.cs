/*
 * Turns the historical B-side totals into display strings. The new properties hide the inherited
 * decimal Turnover, BalanceC and FeeB behind two-decimal text. Three further properties compute
 * per-person averages from NumberOfPerson. Code that holds the object as StatisticsTradeB still
 * sees the decimals.
 */
namespace GALMEZA.Service.VTrade.BossModel
{
    /// <summary>
    /// B端总览（历史）
    /// </summary>
    public class Overview_His:StatisticsTradeB
    {
        /// <summary>
        /// 成交额（带格式）
        /// </summary>
        public new string Turnover 
        {
            // base. reaches the inherited decimal; the unqualified name would mean this string
            // property.
            get { return base.Turnover.ToString("N2"); }
        }
        /// <summary>
        /// C端盈亏（带格式）
        /// </summary>
        public new string BalanceC 
        {
            get { return base.BalanceC.ToString("N2"); }
        }
        /// <summary>
        /// B端费用（带格式）
        /// </summary>
        public new string FeeB 
        {
            get { return base.FeeB.ToString("N2"); }
        }
        /// <summary>
        /// 人均成交笔数
        /// </summary>
        public string AvgAmount 
        {
            get 
            {
                // A zero head count returns "0.00" instead of dividing, because decimal division
                // by zero throws.
                if (NumberOfPerson==0)
                {
                    return "0.00";
                }
                // Both counts are turned into decimals so the division keeps fractions: 7 deals
                // over 2 people gives "3.50", where int division would give 3.
                return (decimal.Parse(this.DeliverCount.ToString()) / decimal.Parse(this.NumberOfPerson.ToString())).ToString("N2");
            }
        }
        /// <summary>
        /// 人均成交额
        /// </summary>
        public string AvgVolume 
        {
            get
            {
                if (NumberOfPerson == 0)
                {
                    return "0.00";
                }
                // The int head count is promoted to decimal, so a Turnover of 1000 over 3 people
                // gives "333.33".
                return ((base.Turnover / NumberOfPerson)).ToString("N2");
            }
        }
        /// <summary>
        /// 人均净值
        /// </summary>
        public  string AvgNetPl 
        {
            get
            {
                if (NumberOfPerson == 0)
                {
                    return "0.00";
                }
                // This uses the inherited decimal BalanceC, so a loss stays negative, e.g. -90
                // over 3 people gives "-30.00".
                return ((base.BalanceC / NumberOfPerson)).ToString("N2");
                
            }
        }


    }
}
