/*
 * Pairs a liquidation threshold with a warning-line threshold, both stored as strings.
 */
namespace GALMEZA.Service.TradeModel.Hs.Risk
{
    public class HsRiskSetValue
    {
        public string liquidationValue { get; set; }

        public string warnLineValue { get; set; }
    }
}
