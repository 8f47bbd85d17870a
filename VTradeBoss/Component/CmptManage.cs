/*
 * Shared base for the stock and futures position panels: it forwards pushed trade and position
 * lists for its own MarketType to BindTable, and works out floating profit and fees from live
 * prices. Prices come from two per-instance caches that are filled the first time GetBalancePrice
 * asks for a symbol: Hong Kong stocks through HsMarket subscriptions that call back into
 * SubscribeInfo, and futures through FuturesMarketService requests and subscriptions started by
 * RefreshFutureTos. Until a price arrives, lookups yield the NonData marker and the stored balance
 * is used instead. Subscription certificates are kept so Dispose can release them, while
 * CloseEvent detaches the pushed-data handler the constructor adds.
 */
using GALMEZA.Common;
using GALMEZA.FutureMarket.Protubuf;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Market;
using GALMEZA.Service.Market.FuturesMarket;
using GALMEZA.Service.Market.FuturesMarket.ServiceImpl;
using GALMEZA.Service.Market.StockMarket;
using GALMEZA.Service.Market.StockMarket.Update;
using GALMEZA.Service.Model;
using GALMEZA.Service.Risk;
using GALMEZA.Service.Storage;
using GALMEZA.Service.VTrade;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using VTradeBoss.Theme;
using Tos = GALMEZA.Service.Model.Tos;
using Tos_futures = GALMEZA.FutureMarket.Protubuf.Tos;

namespace VTradeBoss.Component
{
    /// <summary>
    /// 证券期货持仓组件基类。
    /// </summary>
    public class CmptManage : GALMEZA.UI.Core.AModule, IDisposable
    {
        /// <summary>
        /// 存储计算合约时的当前价格
        /// </summary>
        private readonly ConcurrentDictionary<string, Tos> DicContractPriceStock = new ConcurrentDictionary<string, Tos>();

        /// <summary>
        /// The price caches belong to the instance, as the subscriptions that feed them do, and are
        /// keyed by symbol. Futures keys have their spaces removed.
        /// </summary>
        private readonly ConcurrentDictionary<string, Tos_futures> DicContractPriceFuture = new ConcurrentDictionary<string, Tos_futures>();
        /// <summary>
        /// Marker returned by GetNewPrice when no price is cached; GetBalancePrice compares against
        /// it to fall back to the stored balance.
        /// </summary>
        private static readonly decimal NonData = new decimal(-9999999);
        /// <summary>
        /// Futures subscription certificates, one per space-stripped symbol, kept so Dispose can
        /// unsubscribe them.
        /// </summary>
        private readonly ConcurrentDictionary<string, ISubscribeCert> DicTosCertFuture = new ConcurrentDictionary<string, ISubscribeCert>();

        /// <summary>
        /// Hong Kong stock subscription certificates taken by GetNewPrice, released by Dispose.
        /// </summary>
        private readonly ConcurrentDictionary<string, ISubscribeCert> DicTosCertStock = new ConcurrentDictionary<string, ISubscribeCert>();

        private HsOmsTrade hsOmsTrade = HsOmsTrade.GetInstance();

        /// <summary>
        /// The constructor hooks the pushed-data event, so the instance stays attached until
        /// CloseEvent runs; Dispose does not detach it.
        /// </summary>
        protected CmptManage(Control control) : base(control)
        {
            DicExpandBtn = new Dictionary<string, DrwButton>();
            ListTraderBtn_Child = new Dictionary<string, List<DrwButton>>();
            ListStockSymBtn_Child = new Dictionary<string, List<DrwButton>>();
            ListStockNamBtn_Child = new Dictionary<string, List<DrwButton>>();
            SetBossInfo();
            AppEvent.TPBCData += CmptManageTpbcData;
        }

        /// <summary>
        /// 证券期货类型
        /// </summary>
        public MarketType MarketType { get; set; }

        /// <summary>
        /// 展开按钮集合
        /// </summary>
        public Dictionary<string, DrwButton> DicExpandBtn { get; set; }

        /// <summary>
        /// 交易员集合
        /// </summary>
        public Dictionary<string, List<DrwButton>> ListTraderBtn_Child { get; set; }

        /// <summary>
        /// 品种代码集合
        /// </summary>
        public Dictionary<string, List<DrwButton>> ListStockSymBtn_Child { get; set; }

        /// <summary>
        /// 品种名称集合
        /// </summary>
        public Dictionary<string, List<DrwButton>> ListStockNamBtn_Child { get; set; }

        public override void Draw(Graphics g, Rectangle rect)
        {
        }

        /// <summary>
        /// 获取Boss配置
        /// </summary>
        public void SetBossInfo()
        {
        }

        /// <summary>
        /// 用户退出
        /// </summary>
        public void CloseEvent()
        {
            AppEvent.TPBCData -= CmptManageTpbcData;
        }

        /// <summary>
        /// Set by the owning panel; receives today's trades and the positions each time data for
        /// this MarketType is pushed.
        /// </summary>
        public Action<List<HsTodayDealerTrade>, List<HsDealerPosition>> BindTable;

        /// <summary>
        /// 接收实时数据
        /// </summary>
        private void CmptManageTpbcData(MarketType marketType, List<HsTodayDealerTrade> tpbList, List<HsDealerPosition> tpcList)
        {
            // Each instance reacts only to pushes for its own MarketType, so stock and futures
            // panels on the same event do not rebind each other's tables.
            if (marketType == MarketType)
            {
                try
                {
                    // A failure in the bound handler is logged here instead of propagating back
                    // into the event source.
                    BindTable?.Invoke(tpbList, tpcList);
                }
                catch (Exception ex)
                {
                    GALMEZA.Common.Logs.Logger.Singleton.Error("获取持仓||统计数据失败！", ex);
                }
            }
        }

        /// <summary>
        /// Returns the cached last price for a symbol and starts its feed on first use; only HK and
        /// Futures are handled, any other MarketType gets NonData.
        /// </summary>
        private decimal GetNewPrice(string symbolCode)
        {
            switch (MarketType)
            {
                case MarketType.HK:
                    // The first lookup of a symbol requests a snapshot, subscribes, and stores an
                    // empty Tos as a placeholder; its Price stays null, so NonData is returned
                    // until SubscribeInfo replaces it with a real tick.
                    var todaySymbol = DicContractPriceStock.GetOrAdd(symbolCode, key =>
                    {
                        HsMarket.Instance.GetMsg(SubscribeInfo, MarketType.HK, symbolCode, MsgType.TOS);
                        var cert = HsMarket.Instance.SubscribeMsg(SubscribeInfo, MarketType.HK, symbolCode, MsgType.TOS, null);
                        DicTosCertStock.TryAdd(symbolCode, cert);
                        var todaySymbol1 = new Tos();
                        DicContractPriceStock.TryAdd(symbolCode, todaySymbol1);
                        return todaySymbol1;
                    });
                    if ((todaySymbol.Price) != null)
                    {
                        // Stock prices arrive as text and are parsed here; text decimal.Parse
                        // cannot read throws to the caller.
                        return decimal.Parse(todaySymbol.Price);
                    }
                    break;

                case MarketType.Futures:
                    // Futures symbols are keyed without spaces, the same form RefreshFutureTos
                    // stores and GetBalancePrice and GetFee look up in the contract table.
                    symbolCode = symbolCode.Replace(" ", "");
                    Tos_futures todaySymbol2;
                    // A missing or null entry starts RefreshFutureTos, which completes
                    // asynchronously, so this call returns NonData; a later call reads the stored
                    // tick once one has arrived.
                    if (!DicContractPriceFuture.TryGetValue(symbolCode, out todaySymbol2) || todaySymbol2 == null)
                    {
                        RefreshFutureTos(symbolCode);
                    }
                    else
                    {
                        todaySymbol2 = DicContractPriceFuture[symbolCode];
                        if (todaySymbol2 != null)
                        {
                            return (decimal)todaySymbol2.Price;
                        }
                        else
                        {
                            return decimal.Zero;
                        }
                    }
                    break;
            }
            return NonData;
        }

        /// <summary>
        /// Fetches a first tick only when the symbol has no entry yet, then subscribes so each
        /// pushed tick overwrites the cached one.
        /// </summary>
        private async void RefreshFutureTos(string symbolCode)
        {
            // An async void method has no caller to take its exception, so a failed request or
            // subscription is logged here.
            try
            {
                if (!DicContractPriceFuture.Keys.Contains(symbolCode))
                {
                    var tos = await FuturesMarketService.Instance.RequestTosAsync(symbolCode);
                    // FirstOrDefault stores null when the request returns no ticks; GetNewPrice
                    // treats such a null entry the same as a missing one.
                    DicContractPriceFuture.TryAdd(symbolCode, tos.FirstOrDefault());
                }

                var cert = await FuturesMarketService.Instance.SubscribeTosAsync(new TosSubscribe(
                    delegate (string tosSymbol, Tos_futures tosFutures)
                    {
                        // The indexer write replaces whatever tick was cached before, so the cache
                        // always holds the latest push.
                        DicContractPriceFuture[symbolCode] = tosFutures;
                    }, null, new[] { symbolCode }));

                // One subscription a symbol: a repeated call drops the one it just made.
                if (!DicTosCertFuture.TryAdd(symbolCode, cert))
                {
                    FuturesMarketService.Instance.Unsubscribe(cert);
                }
            }
            catch (Exception ex)
            {
                GALMEZA.Common.Logs.Logger.Singleton.Error("订阅期货行情失败！", ex);
            }
        }

        /// <summary>
        /// HsMarket callback: obj1 is either an HqTradeData, whose last Tos is used, or a Tos
        /// itself, and obj2 carries the symbol. Only symbols GetNewPrice has already placed in the
        /// cache are updated; any other symbol is ignored.
        /// </summary>
        private void SubscribeInfo(object obj1, object obj2)
        {
            if (obj1 != null)
            {
                string strSymCode = obj2.ToString();
                Tos todaySymbol;
                if (obj1.GetType() == typeof(HqTradeData))
                {
                    todaySymbol = ((HqTradeData)obj1).Tos.LastOrDefault();
                }
                else
                {
                    todaySymbol = (Tos)obj1;
                }
                Tos handeltodaysymbol;
                if (DicContractPriceStock.TryGetValue(strSymCode, out handeltodaysymbol))
                {
                    // A trade batch with no Tos yields null here and leaves the cached value as it
                    // was.
                    if (todaySymbol == null)
                    {
                        return;
                    }
                    DicContractPriceStock[strSymCode] = todaySymbol;
                    // UpdatePrice fires only on a change: a cached Price of "10.5" followed by a
                    // tick of "10.5" raises nothing, while the first real tick after the null
                    // placeholder always raises it.
                    if (handeltodaysymbol?.Price == null || handeltodaysymbol.Price != todaySymbol.Price)
                    {
                        UpdatePrice?.Invoke(strSymCode);
                    }
                }
            }
        }

        /// <summary>
        /// Raised with the stock symbol whose price changed in SubscribeInfo; futures ticks stored
        /// by RefreshFutureTos never raise it.
        /// </summary>
        public Action<string> UpdatePrice;

        /// <summary>
        /// Num=0时返回指定颜色
        /// </summary>
        public Color GetUpDownColor(decimal num, Color flat)
        {
            if (num > decimal.Zero)
            {
                return CustomColor.CrRise;
            }
            else if (num < decimal.Zero)
            {
                return CustomColor.CrTableValueDown;
            }
            else
            {
                // Zero takes the caller's colour here, where the overload below uses CrTableValue.
                return flat;
            }
        }

        /// <summary>
        /// Num>0时红色；Num<0时绿色；Num=0时白色
        /// </summary>
        public Color GetUpDownColor(decimal num)
        {
            if (num > decimal.Zero)
            {
                return CustomColor.CrRise;
            }
            else if (num < decimal.Zero)
            {
                return CustomColor.CrTableValueDown;
            }
            else
            {
                return CustomColor.CrTableValue;
            }
        }

        /// <summary>
        /// Floating profit is (current price − cost price) × amount, further multiplied by the
        /// contract size for futures. Example: size 10, cost 100, current 105 and amount 2 give 5 ×
        /// 10 × 2 = 100. While no live price is cached, the stored dbBalance is returned as is.
        /// </summary>
        public decimal GetBalancePrice(string symbol, decimal dbBalance, decimal costPrice, int amount)
        {
            decimal curPrice = GetNewPrice(symbol);
            decimal BalancePrice;
            if (curPrice == NonData)
            {
                BalancePrice = dbBalance;
            }
            else
            {
                if (MarketType == MarketType.Futures)
                {
                    FutureInfo futureInfo;
                    if (SymbolDataService.Instance.DicFutrueInfo.TryGetValue(symbol.Replace(" ", ""), out futureInfo))
                    {
                        double contractUnit = futureInfo.ContractSize;
                        BalancePrice = (curPrice - costPrice) * ((decimal)contractUnit) * amount;
                    }
                    else
                    {
                        // Without contract data the size is taken as 1, and the miss is logged.
                        BalancePrice = (curPrice - costPrice) * amount;
                        GALMEZA.Common.Logs.Logger.Singleton.Error("获取期货基础数据失败,品种代码:" + symbol);
                    }
                }
                else
                {
                    BalancePrice = (curPrice - costPrice) * amount;
                }
            }
            return BalancePrice;
        }

        /// <summary>
        /// 遮罩操作
        /// </summary>
        public void ShowTipMask(string tipStr)
        {
            // The tip goes in the middle text row; with no title image and an empty title, only
            // that row and the button show.
            var model = new MaskModel { ImgMaskTitle = null, Title = "", RowBlack2_1 = tipStr };
            // OK-only dialog with no confirm action, so its button just closes the form;
            // ShowDialog blocks until then.
            var frm = new CmptMask(model, null, MessageBoxButtons.OK, "确定", "");
            frm.ShowDialog();
        }

        /// <summary>
        /// Releases every stock and futures subscription this instance took; the price caches
        /// themselves are left untouched.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in DicTosCertStock)
            {
                HsMarket.Instance.UnsubscribMsg(item.Value);
            }
            foreach (var item in DicTosCertFuture)
            {
                FuturesMarketService.Instance.Unsubscribe(item.Value);
            }
        }

        /// <summary>
        /// 手续费=MathAbs((持仓成本价-成交均价)*合约单位*持仓数量)
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="costPrice"></param>
        /// <param name="avgPrice"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public decimal GetFee(string symbol, decimal costPrice, decimal avgPrice, int amount)
        {
            double? contranctUnit;
            FutureInfo futureInfo;
            // A symbol missing from the contract table gives a size of 0 and so a fee of 0.
            // Example: cost 100, average 98, size 10 and amount 3 give |2 × 10 × 3| = 60.
            contranctUnit = SymbolDataService.Instance.DicFutrueInfo.TryGetValue(symbol.Replace(" ", ""), out futureInfo) ? futureInfo?.ContractSize : 0;
            return Math.Abs((costPrice - avgPrice) * Convert.ToDecimal(contranctUnit) * amount);
        }
    }
}
