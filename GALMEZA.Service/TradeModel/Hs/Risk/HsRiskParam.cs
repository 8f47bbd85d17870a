namespace GALMEZA.Service.TradeModel.Hs.Risk
{
    /// <summary>
    /// Per-member risk limits; amount fields are strings, so callers parse them.
    /// </summary>
    public class HsRiskParam
    {
        /// <summary>
        /// 会员Id
        /// </summary>
        public int dealerWalletId { get; set; }

        public string riskTypeDesc { get; set; }

        /// <summary>
        /// 最大盈利
        /// </summary>
        public string maxProfitAmount { get; set; }

        /// <summary>
        /// 周亏损
        /// </summary>
        public string weekAmountLoss { get; set; }

        /// <summary>
        /// 日亏损
        /// </summary>
        public string dayAmountLoss { get; set; }

        /// <summary>
        /// Position limit stored as text, not validated here.
        /// </summary>
        public string singlePositionLimit { get; set; }
    }
}
