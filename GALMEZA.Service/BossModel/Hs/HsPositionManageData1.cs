/*
 * Describes a dealer's position in one stock, keyed by a string account id, with cost, fee,
 * quantity, floating profit and market value.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsPositionManageData1
    {
        public string dealerAccountId { get; set; }

        public decimal dealerDeliverFee { get; set; }

        public decimal deliverPrice { get; set; }

        /// <summary>
        /// Formats deliverPrice with the N3 pattern, three decimals plus group separators from the
        /// current culture, so 1234.5 becomes 1,234.500 under an English culture.
        /// </summary>
        public string avegePrice { get { return deliverPrice.ToString("N3"); } }
        
        public int longQty { get; set; }

        public decimal positionCost { get; set; }

        public string stockCode { get; set; }

        public string stockName { get; set; }

        // 浮动盈亏金额
        public decimal positionProfit { get; set; }

        // 持仓市值
        public decimal costValue { get; set; }
    }
}
