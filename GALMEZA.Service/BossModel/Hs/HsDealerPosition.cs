/*
 * Describes one stock position of a dealer account: cost price as text, latest price, cost value,
 * quantity held, fees, and position profit and market value as decimals.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsDealerPosition
    {
        // 持有价格
        public string costPrice { get; set; }
        public decimal newPrice { get; set; }

        // 总金额
        public decimal costValue { get; set; }
        public int dealerAccountId { get; set; }
        public decimal dealerDeliverFee { get; set; }
        public decimal deliverPrice { get; set; }
        public int longQty { get; set; }
        public string stockCode { get; set; }
        public string stockName { get; set; }
        public decimal positionProfit { get; set; }
        public decimal marketValue { get; set; }
    }
}
