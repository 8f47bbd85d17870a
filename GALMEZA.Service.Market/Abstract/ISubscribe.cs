using System;

namespace GALMEZA.Service.Market.Abstract
{
    /// <summary>
    /// One subscription: a callback for one message type across a set of stock symbols.
    /// </summary>
    public interface ISubscribe<T>
    {
        /// <summary>
        /// 股票列表
        /// </summary>
        string[] StockSymbols { get; }

        /// <summary>
        /// 回调参数的类型
        /// </summary>
        Type CallbackArgType { get; }

        /// <summary>
        /// 行情回调方法
        /// </summary>
        Action<T> Callback { get; }

        /// <summary>
        /// 此次订阅的凭证
        /// </summary>
        ISubscribeCert Certificate { get; }
    }
}
