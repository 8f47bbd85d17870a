using GALMEZA.Service.Model;

namespace GALMEZA.Service.BossModel.Hs
{
    /// <summary>
    /// Holds an account's balances and derives from them a margin balance and a decimal form of the
    /// allocated balance.
    /// </summary>
    public class HsFund
    {
        // 可用余额
        public decimal assetBalance { get; set; }

        public decimal enableBalance { get; set; }

        public decimal totalBalance { get; set; }

        /// <summary>
        /// Computed on each read, never stored: totalBalance 1000 with assetBalance 400 gives 600.
        /// </summary>
        public decimal marginBalance
        {
            get { return totalBalance - assetBalance; }
        }

        public string allocatedBalance { get; set; }

        /// <summary>
        /// Null or empty allocatedBalance reads as zero; any other text goes through decimal.Parse,
        /// which throws if it is not a number.
        /// </summary>
        public decimal allocatedBalanceD
        {
            get
            {
                if (!string.IsNullOrEmpty(allocatedBalance))
                {
                    return decimal.Parse(allocatedBalance);
                }

                return decimal.Zero;
            }
        }
    }
}
