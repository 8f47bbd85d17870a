/*
 * Holds the two network endpoints the futures market service connects to, one for queries and one
 * for subscriptions; both are null until set.
 */
using GALMEZA.Service.Market.FuturesMarket.ClientImpl;
using System.Net;

namespace GALMEZA.Service.Market.FuturesMarket
{
    public class FutureMarketOptions
    {
        /// <summary>
        /// 用于查询的服务地址
        /// </summary>
        public IPEndPoint QueryHost { get; set; }

        /// <summary>
        /// 用于订阅的服务地址
        /// </summary>
        public IPEndPoint SubscribeHost { get; set; }
    }
}
