/*
 * One level of a two-sided order book: bid broker, size and price against ask price, size and
 * broker, all as strings.
 */
namespace GALMEZA.Service.Model
{
    public class L2
    {
        public int Level { get; set; }

        public string BidBroker { get; set; }

        public string BidSize { get; set; }

        public string BidPrice { get; set; }

        public string AskPrice { get; set; }

        public string AskSize { get; set; }

        public string AskBroker { get; set; }
    }
}
