/*
 * Describes one risk status by its text, a numeric index and an HsRiskType value.
 */
namespace GALMEZA.Service.TradeModel.Hs.Risk
{
    public class RiskStatus
    {
        public string description { get; set; }

        public int index { get; set; }

        public HsRiskType hsRiskType { get; set; }
    }
}
