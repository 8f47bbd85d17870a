/*
 * Groups a member's risk settings: a single-position limit plus three rule models, each holding
 * its own liquidation and warning values.
 */
namespace GALMEZA.Service.TradeModel.Hs.Risk
{
    public class HsRiskSet
    {
        /// <summary>
        /// 会员Id
        /// </summary>
        public int dealerWalletId { get; set; }

        public string singlePositionLimit { get; set; }

        //单日亏损平仓
        public HsRiskSetValue todayAmountModel { get; set; }

        //总金额触发线平仓
        public HsRiskSetValue topDownModel { get; set; }

        //周金额亏损平仓
        public HsRiskSetValue weekAmountModel { get; set; }
    }
}
