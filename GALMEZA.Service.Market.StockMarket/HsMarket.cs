namespace GALMEZA.Service.Market.StockMarket
{
    /// <summary>
    /// 港股行情连接
    /// No boss screen shows quotes, so this stand-in opens no quote connection: Instance and
    /// CloseHSMarket are plain no-ops.
    /// </summary>
    public class HsMarket
    {
        public static HsMarket Instance { get; } = new HsMarket();

        private HsMarket()
        {
        }

        /// <summary>
        /// 关闭行情连接
        /// </summary>
        public static void CloseHSMarket()
        {
        }
    }
}
