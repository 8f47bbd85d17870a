/*
 * Keeps protobuf quote subscriptions in two concurrent maps: one from certificate to subscription,
 * and an index from a "symbol-message type name" key to the subscriptions listening on it. Add
 * indexes a subscription under each of its symbols and reports the keys it was first to create.
 * Remove undoes that and reports the keys that became empty, so a caller can start or stop
 * upstream feeds for just those symbols. GetInvokes reads the index to fetch the callbacks for an
 * incoming message. Each index list is locked while it is read or changed.
 */
using Google.Protobuf;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace GALMEZA.Service.Market.Abstract
{
    public abstract class ProtocolSubManagerBase<T, TSubscribe> : ISubscribeManager<T, TSubscribe>
        where T : IMessage
        where TSubscribe : class, ISubscribe<T>
    {
        protected ConcurrentDictionary<ISubscribeCert, TSubscribe> subscribeList = new ConcurrentDictionary<ISubscribeCert, TSubscribe>();
        /// <summary>
        /// Keys are symbol + "-" + the callback type's short Name; for example, symbol 600000 with
        /// a type named Quote gives "600000-Quote".
        /// </summary>
        protected ConcurrentDictionary<string, List<TSubscribe>> callbackIndex = new ConcurrentDictionary<string, List<TSubscribe>>();

        public bool Find(ISubscribeCert cert, out TSubscribe subscribe)
        {
            return subscribeList.TryGetValue(cert, out subscribe);
        }

        public IEnumerable<Action<T>> GetInvokes(string symbol, Type callbackArgType)
        {
            if (!typeof(IMessage).IsAssignableFrom(callbackArgType))
            {
                throw new ArgumentException("传入的参数callbackArgType指定的类型不是Protocol中定义的类型,无法找到该类型的回掉订阅");
            }
            string key = symbol + "-" + callbackArgType.Name;
            if (callbackIndex.TryGetValue(key, out var subscribeList))
            {
                lock (subscribeList)
                {
                    // The callbacks are copied to an array inside the lock, so callers iterate a
                    // snapshot while other threads add or remove subscribers.
                    return subscribeList.Select(m => m.Callback).ToArray();
                }
            }
            else
            {
                return Enumerable.Empty<Action<T>>();
            }
        }

        /// <summary>
        /// 当添加的新的symbols时，将返回True
        /// </summary>
        public bool Add(TSubscribe subscribe, out IEnumerable<string> symbols)
        {

            if (subscribe.Certificate == null || string.IsNullOrWhiteSpace(subscribe.Certificate.Identify))
            {
                throw new ArgumentNullException("在添加一个订阅到订阅管理者时，订阅的凭证不能为空。请检查Certificate或Identify");
            }
            // A subscription already held under this certificate is removed first, so its entries
            // leave callbackIndex before the new one is indexed.
            Remove(subscribe.Certificate, out _, out _);
            subscribeList.AddOrUpdate(subscribe.Certificate, subscribe, (key, oldValue) => subscribe);
            List<string> newSymbols = new List<string>();
            foreach (var symbol in subscribe.StockSymbols)
            {
                string key = symbol + "-" + subscribe.CallbackArgType.Name;
                // TryAdd succeeds only for the first subscriber of a key; with "A-Quote" already
                // present, subscribing to A and B reports just B.
                if (callbackIndex.TryAdd(key, new List<TSubscribe>() { subscribe }))
                {
                    newSymbols.Add(symbol);
                }
                else
                {
                    var list = callbackIndex[key];
                    lock (list)
                    {
                        list.Add(subscribe);
                    }
                }
            }
            symbols = newSymbols;
            return newSymbols.Count > 0;
        }

        /// <summary>
        /// 当取消所有该symbols关联的订阅时，返回True
        /// </summary>
        public bool Remove(ISubscribeCert cert, out TSubscribe subscribe, out IEnumerable<string> symbols)
        {
            List<string> emptySymbols = new List<string>();
            symbols = emptySymbols;
            // An unknown certificate returns false with an empty symbol list.
            if (!subscribeList.TryRemove(cert, out subscribe))
            {
                return false;
            }

            foreach (var symbol in subscribe.StockSymbols)
            {
                string key = symbol + "-" + subscribe.CallbackArgType.Name;
                var pList = callbackIndex[key];
                lock (pList)
                {
                    pList.Remove(subscribe);
                    // The key is dropped only when its last subscriber leaves, and only then is
                    // the symbol reported back.
                    if (pList.Count == 0 && callbackIndex.TryRemove(key, out _))
                    {
                        emptySymbols.Add(symbol);
                    }
                }
            }
            return emptySymbols.Count > 0;
        }

        public IEnumerator<KeyValuePair<ISubscribeCert, TSubscribe>> GetEnumerator()
        {
            // Enumerates certificates and subscriptions without taking the index locks.
            return subscribeList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }         
    }
}
