/*
 * Same position fields as HsPositionManageData1, but names the dealer by a basic-info label with
 * separate Account and Alias strings instead of an account id, and has no formatted price.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsPositionManageData2
    {
        public string dealerBasicInfo { get; set; }  // 获取 Alias 和 	Account 可以获取得到

        public decimal dealerDeliverFee { get; set; }

        public decimal deliverPrice { get; set; }

        public int longQty { get; set; }

        public decimal positionCost { get; set; }

        public string stockCode { get; set; }

        public string stockName { get; set; }

        public string Account { get; set; }

        public string Alias { get; set; }

        // 浮动盈亏金额
        public decimal positionProfit { get; set; }

        // 持仓市值
        public decimal costValue { get; set; }    // 计算持仓市值
    }
}
