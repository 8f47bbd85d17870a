/*
 * Describes one order and its fill for display: stock, side with its description, entrust price,
 * volume, time, type and id, fill price, volume, turnover and time, state, and a QueryParamStr
 * text field.
 */
namespace GALMEZA.Service.Model
{
    public class Entrust
    {
        public string Name { get; set; }

        public string Symbol { get; set; }

        public string BuyOrSell { get; set; }

        public string SideDesc { get; set; }

        public decimal EntrustPrice { get; set; }

        public int EntrustVolume { get; set; }

        public string EntrustTime { get; set; }

        public string EntrustType { get; set; }

        public string EntrustId { get; set; }

        /// <summary>
        /// Unlike EntrustPrice, the fill price is kept as a string.
        /// </summary>
        public string DeliverPrice { get; set; }

        public int DeliverVolume { get; set; }

        public decimal DeliverBalance { get; set; }

        public string DeliverTime { get; set; }

        public string EntrustState { get; set; }

        public string QueryParamStr { get; set; }
    }
}
