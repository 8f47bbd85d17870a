/*
 * Holds one trade record with price, size, Mmid, time, Side and trade type, with every value but
 * Side kept as a string.
 */
namespace GALMEZA.Service.Model
{
    public class Tos
    {
        /// <summary>
        /// Neither constructor sets Flag, so it stays 0 until it is assigned directly.
        /// </summary>
        public byte Flag;
        public Tos(string price, string size, string mmid, string time, Side side, string trdType)
        {
            this.Price = price;
            this.Size = size;
            this.Mmid = mmid;
            this.Time = time;
            this.Side = side;
            this.TrdType = trdType;
        }

        /// <summary>
        /// Parameterless constructor leaves every property at its default, which is null for the
        /// strings.
        /// </summary>
        public Tos()
        {
        }

        public string Price { get; set; }

        public string Size { get; set; }

        public string Mmid { get; set; }

        public string Time { get; set; }

        public Side Side { get; set; }

        public string TrdType { get; set; }
    }
}
