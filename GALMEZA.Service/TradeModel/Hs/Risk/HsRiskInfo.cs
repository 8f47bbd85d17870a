/*
 * Carries one wallet's risk figures and status, with its profit and loss amounts kept as strings.
 */
namespace GALMEZA.Service.TradeModel.Hs.Risk
{
    public class HsRiskInfo
    {
        public int walletId { get; set; }

        public string loginAccount { get; set; }

        public string maxProfitAmount { get; set; }

        public string weekAmountLoss { get; set; }

        public string dayAmountLoss { get; set; }

        public string name { get; set; }

        public string accountName
        {
            // Joins the account and the name, so "abc" and "x" give "abc(x)"; a null name gives
            // "abc()".
            get { return loginAccount + "(" + name + ")"; }
        }

        public string riskStatusType { get; set; }
    }
}
