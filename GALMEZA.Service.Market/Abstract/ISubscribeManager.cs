using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GALMEZA.Service.Market.Abstract
{
    /// <summary>
    /// 行情订阅管理者
    /// </summary>
    public interface ISubscribeManager<T, TSubscribe> : IEnumerable<KeyValuePair<ISubscribeCert, TSubscribe>> where TSubscribe : ISubscribe<T>
    {
        /// <summary>
        /// 添加一个行情订阅
        /// </summary>
        /// <param name="subscribe">订阅</param>
        /// <param name="symbols">添加了新的订阅的stockSymbols</param>
        /// <returns>有新的订阅列添加时，将会返回true</returns>
        bool Add(TSubscribe subscribe, out IEnumerable<string> symbols);

        /// <summary>
        /// 找到指定的订阅
        /// </summary>
        bool Find(ISubscribeCert cert, out TSubscribe subscribe);

        /// <summary>
        /// 获取指定股票和执行者的行情订阅
        /// </summary>
        IEnumerable<Action<T>> GetInvokes(string symbol, Type callbackArgType);

        /// <summary>
        /// 移除一个行情的订阅
        /// </summary>
        /// <param name="symbols">当移除该cert后，没有任何行情推送需要设置的股票列表</param>
        /// <returns>如果cert存在，且移除它以后有股票不再有任何订阅，将返回true</returns>
        bool Remove(ISubscribeCert cert, out TSubscribe subscribe, out IEnumerable<string> symbols);
    }
}
