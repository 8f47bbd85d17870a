/*
 * Describes one fill for display: stock name and symbol, side, price, volume, time, turnover,
 * state and fee, plus a QueryParamStr text field.
 */
namespace GALMEZA.Service.Model
{
    public class Deliver
    {
        public string Name { get; set; }

        public string Symbol { get; set; }

        public string BuyOrSell { get; set; }

        public decimal DeliverPrice { get; set; }

        public int DeliverVolume { get; set; }

        public string DeliverTime { get; set; }

        public decimal DeliverBalance { get; set; }

        public string State { get; set; }

        public string QueryParamStr { get; set; }

        public decimal Fee { get; set; }
    }
}
