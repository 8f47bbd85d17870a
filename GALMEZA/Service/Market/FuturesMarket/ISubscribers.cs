/*
 * Describes futures market subscriptions, each of which delivers PushMarketData to a single Action
 * callback. Each concrete type takes a typed callback and a list of symbols. It wraps the callback
 * so that the callback receives the pushed message's Symbol together with its own part of the
 * message (Tos, Level2 or Kline), and it records that part's type in CallbackArgType. IsSimilar
 * treats two subscriptions as alike when their symbol arrays match element by element in the same
 * order and their CallbackArgType values are equal; callbacks and certificates are not compared.
 * SubscribeType tags each concrete type with its kind for internal use.
 */
using GALMEZA.FutureMarket.Protubuf;
using GALMEZA.FutureMarket.Protubuf.Rpc;
using GALMEZA.Service.Market.Abstract;
using System;
using System.Linq;

namespace GALMEZA.Service.Market.FuturesMarket
{
    /// <summary>
    /// 期货订阅基类
    /// </summary>
    public abstract class SubscribeBase : ISubscribe<PushMarketData>
    {
        /// <summary>
        /// 订阅合约的symbol
        /// </summary>
        public string[] StockSymbols { get; protected set; }

        /// <summary>
        /// 订阅授权凭证
        /// </summary>
        public ISubscribeCert Certificate { get; protected set; }

        /// <summary>
        /// 订阅回调函数处理参数的类型
        /// </summary>
        public Type CallbackArgType { get; protected set; }

        /// <summary>
        /// 订阅回调函数
        /// </summary>
        public Action<PushMarketData> Callback { get; protected set; }

        /// <summary>
        /// 订阅类型
        /// </summary>
        internal abstract SubscribeType SubscribeType { get; }

        /// <summary>
        /// 检查该订阅与另外的订阅是否相似
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        internal bool IsSimilar(SubscribeBase other)
            => this.StockSymbols.SequenceEqual(other.StockSymbols) && this.CallbackArgType == other.CallbackArgType;


        /// <summary>
        /// Leaves every property null, so each subclass constructor must set all four; IsSimilar
        /// throws ArgumentNullException if StockSymbols is left null.
        /// </summary>
        protected SubscribeBase() { }
    }

    /// <summary>
    /// 期货TOS数据订阅
    /// </summary>
    public class TosSubscribe : SubscribeBase
    {
        /// <summary>
        /// tos的回调函数使用该委托签名
        /// </summary>
        public delegate void TosPushCallBack(string symbol, Tos data);

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="symbols"></param>
        public TosSubscribe(TosPushCallBack callback, params string[] symbols)
        {
            // The params array is kept by reference, so later changes to an array the caller
            // passed in directly show up here; calling with no symbols gives an empty array rather
            // than null.
            this.StockSymbols = symbols;
            // Default certificate, replaced by the three-argument constructor when that
            // constructor receives a non-null one.
            this.Certificate = new ClientImpl.SubscribeCert();
            // The typed callback is captured here and invoked only when a message is pushed,
            // receiving that message's Symbol and Tos field.
            this.Callback = (md) => callback(md.Symbol, md.Tos);
            this.CallbackArgType = typeof(Tos);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="cert"></param>
        /// <param name="symbols"></param>
        public TosSubscribe(TosPushCallBack callback, ISubscribeCert cert, params string[] symbols):
            this(callback, symbols)
        {
            // The chained constructor has already run, so a null cert keeps the default
            // certificate instead of clearing it.
            if (cert != null) this.Certificate = cert;
        }

        /// <summary>
        /// Internal kind tag; it pairs SubTos with the Tos payload recorded in CallbackArgType.
        /// </summary>
        internal override SubscribeType SubscribeType => SubscribeType.SubTos;
    }

    /// <summary>
    /// 期货Level2数据订阅
    /// </summary>
    public class Level2Subscribe : SubscribeBase
    {
        /// <summary>
        /// level2的回调函数使用该委托签名
        /// </summary>
        public delegate void Level2PushCallBack(string symbol, PushLevel2 data);

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="symbols"></param>
        public Level2Subscribe(Level2PushCallBack callback, params string[] symbols)
        {
            this.StockSymbols = symbols;
            this.Certificate = new ClientImpl.SubscribeCert();
            // Same wrapping as in TosSubscribe, but forwards the message's Level2 field, typed as
            // PushLevel2.
            this.Callback = (md) => callback(md.Symbol, md.Level2);
            this.CallbackArgType = typeof(PushLevel2);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="cert"></param>
        /// <param name="symbols"></param>
        public Level2Subscribe(Level2PushCallBack callback, ISubscribeCert cert, params string[] symbols) :
            this(callback, symbols)
        {
            // A null cert keeps the default certificate set by the chained constructor.
            if (cert != null) this.Certificate = cert;
        }

        internal override SubscribeType SubscribeType => SubscribeType.SubLv2;
    }

    /// <summary>
    /// 期货Kline数据订阅
    /// </summary>
    public class KLineSubscribe : SubscribeBase
    {
        /// <summary>
        /// 分钟线的回调函数使用该委托签名
        /// </summary>
        public delegate void KLinePushCallBack(string symbol, MinuteKLine data);

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="symbols"></param>
        public KLineSubscribe(KLinePushCallBack callback, params string[] symbols)
        {
            this.StockSymbols = symbols;
            this.Certificate = new ClientImpl.SubscribeCert();
            // Forwards the message's Kline field, typed as MinuteKLine, to match the
            // CallbackArgType recorded on the next line.
            this.Callback = (md) => callback(md.Symbol, md.Kline);
            this.CallbackArgType = typeof(MinuteKLine);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="cert"></param>
        /// <param name="symbols"></param>
        public KLineSubscribe(KLinePushCallBack callback, ISubscribeCert cert, params string[] symbols) :
            this(callback, symbols)
        {
            if (cert != null) this.Certificate = cert;
        }

        /// <summary>
        /// Pairs SubKline with the MinuteKLine payload recorded in CallbackArgType.
        /// </summary>
        internal override SubscribeType SubscribeType => SubscribeType.SubKline;
    }

}
