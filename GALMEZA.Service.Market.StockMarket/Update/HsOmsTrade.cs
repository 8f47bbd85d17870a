/*
 * Caches the Hong Kong boss-side data that the windows show and keeps it current. The single
 * instance built by GetInstance starts a thread-pool timer. On each tick the timer loads the full
 * dealer list if it is still missing, refreshes the account business, and reloads the dealer,
 * position, overview and order data whose window flag is set. The void Get methods replace a cache
 * field only when GetMsg returns the expected type, then raise the matching AppEvent; the methods
 * that return a result keep nothing. GetMsg returns null without calling out while
 * VTradeLogin.HKStockPermission is false.
 */
using GALMEZA.Common;
using GALMEZA.Common.Logs;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade;
using GALMEZA.Service.VTrade.Map;
using System;
using System.Collections.Generic;
using System.Threading;

namespace GALMEZA.Service.Market.StockMarket.Update
{
    /// <summary>
    /// 老板端数据缓存
    /// Each Get method fetches through HsOmsTradeHttp, keeps the result in the field the windows
    /// read and raises the matching AppEvent event, or returns the result to its caller. A timer
    /// fetches the navigation bar's account business itself once the trade login is done, and
    /// refreshes the windows whose isOpen flag is set.
    /// </summary>
    public class HsOmsTrade
    {
        private static HsOmsTrade instance;

        /// <summary>
        /// Guards lazy creation so that concurrent first calls to GetInstance build only one
        /// instance, and therefore only one timer.
        /// </summary>
        private static readonly object instanceLock = new object();

        /// <summary>
        /// 轮询周期(毫秒)
        /// </summary>
        private const int PollPeriod = 3000;

        private readonly Timer pollTimer;

        /// <summary>
        /// Holds 1 while a Poll run is in progress and 0 otherwise; Poll swaps it with Interlocked
        /// so that overlapping timer ticks skip instead of running side by side.
        /// </summary>
        private int polling;

        /// <summary>
        /// 最近一次订单查询条件: 状态, 交易员id, 页码, 每页条数
        /// </summary>
        private object[] orderCondition;

        /// <summary>
        /// 按市场缓存的交易员列表
        /// </summary>
        public static Dictionary<MarketType, HsBossMode> DicPosisionCache = new Dictionary<MarketType, HsBossMode>();

        /// <summary>
        /// hsPositionManageData2s is assigned under updatePositionObj, and mapHsTodayDealerTrade,
        /// hsTodayDealerTrade and hsDealerPosition under updateDealerObj, so a reader holding the
        /// same lock sees a whole update.
        /// </summary>
        public object updatePositionObj = new object();
        public object updateDealerObj = new object();

        /// <summary>
        /// 订单/持仓/交易员窗口是否打开
        /// </summary>
        public bool isOpenOrder;
        /// <summary>
        /// Poll reads these flags on each tick to decide what to reload; with all three false it
        /// only loads a missing dealer list and refreshes the account business.
        /// </summary>
        public bool isOpenPosition;
        public bool isOpenTrade;

        /// <summary>
        /// Each field holds the last successful result and is replaced as a whole; a null or
        /// mistyped result leaves the previous value in place.
        /// </summary>
        public HsAccountBusiness hsAccountBusiness;
        public MapAccountDealer mapAccountDealer;
        public List<HsAccountDealer> hsAccountDealers;
        public List<HsAccountDealer> hsAllAccountDealers;
        public HsTodayTradeOverview hsTodayTradeOverview;
        public MapHsTodayDealerTrade mapHsTodayDealerTrade;
        public List<HsTodayDealerTrade> hsTodayDealerTrade;
        public List<HsDealerPosition> hsDealerPosition;
        public List<HsPositionManageData1> hsPositionManageData1s;
        public List<HsPositionManageData2> hsPositionManageData2s;
        public MapHsOrder mapHsOrder;
        public HsHisProfit hisProfit;
        public HsHisOverView hsHisOverView;
        public MapHsHisDealerDetail mapHsHisDealerDetail;
        public MapHsHisStockDetail mapHsHisStockDetail;
        public MapHsHisDeliverDetail mapHsHisDeliverDetail;

        private HsOmsTrade()
        {
            // Due time and period are both PollPeriod, so the first poll runs three seconds after
            // the instance is created; the field keeps the timer referenced for the instance's
            // lifetime.
            pollTimer = new Timer(Poll, null, PollPeriod, PollPeriod);
        }

        public static HsOmsTrade GetInstance()
        {
            lock (instanceLock)
            {
                // The timer starts with the first call, so the first caller decides when polling
                // begins.
                return instance ?? (instance = new HsOmsTrade());
            }
        }

        /// <summary>
        /// Every call goes to the HK boss API of the client whose kick-off events FormNavi handles.
        /// Once a 401 has withdrawn the permission no further call is made, so the kick-off is
        /// raised once.
        /// </summary>
        private static object GetMsg(MsgTradeType tradeType, params object[] param)
        {
            // Without permission, null comes back, and each caller's type test treats it as no
            // data.
            return VTradeLogin.HKStockPermission ? HsOmsTradeHttp.Instance.GetMsg(MarketType.HK, tradeType, param) : null;
        }

        /// <summary>
        /// 定时拉取账户业务数据, 并刷新已打开的窗口
        /// </summary>
        private void Poll(object state)
        {
            // Permission is checked before the flag is taken, so a tick without permission never
            // sets polling.
            if (!VTradeLogin.HKStockPermission || Interlocked.Exchange(ref polling, 1) == 1)
            {
                return;
            }
            try
            {
                // The full dealer list is loaded first, so GetHsOrderDataByCondition can resolve
                // aliases once polling has run.
                GetAllAccDealer();
                if (GetMsg(MsgTradeType.AccountBusiness) is HsAccountBusiness accountBusiness)
                {
                    hsAccountBusiness = accountBusiness;
                    AppEvent.OnHsAccountBusinessChanged(MarketType.HK, string.Empty);
                }
                if (isOpenTrade)
                {
                    GetHsDealerPosition(MarketType.HK);
                    if (mapHsTodayDealerTrade != null)
                    {
                        // Dealer trades are reloaded only after a page has been fetched, and with
                        // that page's own number and size, so the window keeps showing the page it
                        // asked for.
                        GetHsTodayDealerTrade(MarketType.HK, mapHsTodayDealerTrade.pageNo, mapHsTodayDealerTrade.pageSize);
                    }
                }
                if (isOpenPosition)
                {
                    GetHsPositionManageData1(MarketType.HK);
                    GetHsPositionManageData2(MarketType.HK);
                }
                if (isOpenTrade || isOpenPosition)
                {
                    GetHsTodayTradeOverview(MarketType.HK);
                }
                // orderCondition stays null until GetHsOrderDataByCondition has run once, so
                // orders are never polled before the window has queried them.
                if (isOpenOrder && orderCondition != null)
                {
                    GetHsOrder(MarketType.HK);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, because an exception escaping a thread-pool
                // timer callback would end the process; later ticks still run.
                Logger.Singleton.Error("老板端数据轮询异常", e);
            }
            finally
            {
                // Cleared in finally so that an exception cannot leave polling stuck at 1 and
                // block every later tick.
                polling = 0;
            }
        }

        /// <summary>
        /// 全部交易员, 供订单筛选和交易员详情使用; 登录后取一次, 取到后引发 HsAccountDealerChanged (订单窗口据此更新交易员筛选)
        /// </summary>
        private void GetAllAccDealer()
        {
            // Runs only while hsAllAccountDealers is null; it asks for page 1 with 1000 entries
            // and, on success, also replaces the HK entry of DicPosisionCache.
            if (hsAllAccountDealers == null && GetMsg(MsgTradeType.DealerList, 1, 1000) is MapAccountDealer map)
            {
                hsAllAccountDealers = map.hsAccountDealers;
                DicPosisionCache[MarketType.HK] = new HsBossMode { AccountDealerList = map.hsAccountDealers };
                AppEvent.OnHsAccountDealerChanged(MarketType.HK, string.Empty);
            }
        }

        /// <summary>
        /// Returns the fund without caching it or raising an event; the result is null when
        /// permission is missing or the reply is of another type.
        /// </summary>
        public HsFund GetBossFund(MarketType marketType)
        {
            return GetMsg(MsgTradeType.Fund) as HsFund;
        }

        public void GetListAccDealer(MarketType marketType, int pageNo, int pageSize)
        {
            // Loads the full list first if it is still missing, so it is in place before the paged
            // list is announced.
            GetAllAccDealer();
            if (GetMsg(MsgTradeType.DealerList, pageNo, pageSize) is MapAccountDealer map)
            {
                mapAccountDealer = map;
                hsAccountDealers = map.hsAccountDealers;
                AppEvent.OnHsAccountDealerChanged(marketType, string.Empty);
            }
        }

        public MapHsDealerDetail GetDealerDetail(MarketType marketType, DateTime now, int days, int type, int subType, decimal dealerAccountId, string stockCode, int pageNo, int pageSize)
        {
            return GetMsg(MsgTradeType.DealerDetail, dealerAccountId, days) as MapHsDealerDetail;
        }

        public void GetHsTodayTradeOverview(MarketType marketType)
        {
            if (GetMsg(MsgTradeType.HsTodayTradeOverview) is HsTodayTradeOverview overview)
            {
                hsTodayTradeOverview = overview;
                AppEvent.OnHsTodayTradeOverviewChanged(marketType, string.Empty);
            }
        }

        public void GetHsTodayDealerTrade(MarketType marketType, int pageNo, int pageSize)
        {
            if (GetMsg(MsgTradeType.DealerTraad, pageNo, pageSize) is MapHsTodayDealerTrade map)
            {
                // The map and its list are swapped together under the lock, so a reader never sees
                // one page's map with another page's list.
                lock (updateDealerObj)
                {
                    mapHsTodayDealerTrade = map;
                    hsTodayDealerTrade = map.hsTodayDealerTrades;
                }
                AppEvent.OnHsTodayDealerTradeChanged(marketType, string.Empty);
            }
        }

        public void GetHsDealerPosition(MarketType marketType)
        {
            if (GetMsg(MsgTradeType.PositionManageData2s) is List<HsDealerPosition> list)
            {
                lock (updateDealerObj)
                {
                    hsDealerPosition = list;
                }
                AppEvent.OnHsDealerPositionChanged(marketType, string.Empty);
            }
        }

        public void GetHsPositionManageData1(MarketType marketType)
        {
            if (GetMsg(MsgTradeType.HsPositionManage) is List<HsPositionManageData1> list)
            {
                hsPositionManageData1s = list;
                AppEvent.OnHsPositionManageData1Changed(marketType, string.Empty);
            }
        }

        public void GetHsPositionManageData2(MarketType marketType)
        {
            if (GetMsg(MsgTradeType.HsPositionManage2) is List<HsPositionManageData2> list)
            {
                lock (updatePositionObj)
                {
                    hsPositionManageData2s = list;
                }
                AppEvent.OnHsPositionManageData2Changed(marketType, string.Empty);
            }
        }

        /// <summary>
        /// 按状态和交易员查询订单; "全部" or an unknown alias queries every dealer.
        /// </summary>
        public void GetHsOrderDataByCondition(MarketType marketType, HsOrderStatus orderStatus, string traderAlias, int pageNo, int pageSize)
        {
            HsAccountDealer dealer = hsAllAccountDealers?.Find(a => a.Alias == traderAlias);
            // A missing dealer list also gives a null id; the whole condition, page included, is
            // stored so that Poll repeats the same query.
            orderCondition = new object[] { orderStatus.GetDescription(), dealer?.dealerAccountId.ToString(), pageNo, pageSize };
            GetHsOrder(marketType);
        }

        private void GetHsOrder(MarketType marketType)
        {
            // orderCondition is an object[], so C# passes it as the params array itself, and
            // GetMsg receives its four elements, not one nested array.
            if (GetMsg(MsgTradeType.Order, orderCondition) is MapHsOrder map)
            {
                mapHsOrder = map;
                // Listeners get the order list directly in the event, unlike the other events
                // here, which carry only the market and an empty string.
                AppEvent.OnRealentrustRealdeliverData(marketType, map.hsOrders);
            }
        }

        /// <summary>
        /// 当日全部成交, 供导出
        /// </summary>
        public List<HsOrder> GetHsDeliverAll(MarketType marketType, HsOrderStatus orderStatus)
        {
            return GetMsg(MsgTradeType.Order2) as List<HsOrder>;
        }

        public void GetHsHisProfit(MarketType marketType, string yearMonth)
        {
            // This query stores its result and raises HsHisProfitChanged, while
            // GetHsHisProfitMonth returns its result without touching hisProfit; the other day and
            // month pairs below split the same way.
            if (GetMsg(MsgTradeType.Detail, yearMonth) is HsHisProfit profit)
            {
                hisProfit = profit;
                AppEvent.OnHsHisProfitChanged(marketType, string.Empty);
            }
        }

        public HsHisProfit GetHsHisProfitMonth(MarketType marketType, string year)
        {
            return GetMsg(MsgTradeType.Detail2, year) as HsHisProfit;
        }

        public void GetHsHisOverView(MarketType marketType, string day)
        {
            if (GetMsg(MsgTradeType.HistoryOverView, day) is HsHisOverView overView)
            {
                hsHisOverView = overView;
                AppEvent.OnHsHisOverViewChanged(marketType, string.Empty);
            }
        }

        public HsHisOverView GetHsHisOverViewMonth(MarketType marketType, string yearMonth)
        {
            return GetMsg(MsgTradeType.HistoryOverView2, yearMonth) as HsHisOverView;
        }

        public void GetHsHisDealerDetail(MarketType marketType, int pageNo, int pageSize, string day)
        {
            if (GetMsg(MsgTradeType.PageDetailByDealer, day, pageNo, pageSize) is MapHsHisDealerDetail map)
            {
                mapHsHisDealerDetail = map;
                AppEvent.OnHsHisDealerDetailChanged(marketType, string.Empty);
            }
        }

        public void GetHsHisStockDetail(MarketType marketType, int pageNo, int pageSize, string day)
        {
            if (GetMsg(MsgTradeType.PageDetailByStockCode, day, pageNo, pageSize) is MapHsHisStockDetail map)
            {
                mapHsHisStockDetail = map;
                AppEvent.OnHsHisStockDetailChanged(marketType, string.Empty);
            }
        }

        public void GetHsHisDeliverDetail(MarketType marketType, int pageNo, int pageSize, string day)
        {
            if (GetMsg(MsgTradeType.PageSuccessOrder, day, pageNo, pageSize) is MapHsHisDeliverDetail map)
            {
                mapHsHisDeliverDetail = map;
                AppEvent.OnHsHisDeliverDetailChanged(marketType, string.Empty);
            }
        }

        public List<HsOrder> GetHsHisDeliverDetailNoPage(MarketType marketType, string day)
        {
            return GetMsg(MsgTradeType.AllPageSuccessOrder, day) as List<HsOrder>;
        }

        public MapHsHisDealerDetail GetHsHisDealerDetailMonth(MarketType marketType, int pageNo, int pageSize, string yearMonth)
        {
            return GetMsg(MsgTradeType.PageDetailByDealer2, yearMonth, pageNo, pageSize) as MapHsHisDealerDetail;
        }

        public MapHsHisStockDetail GetHsHisStockDetailMonth(MarketType marketType, int pageNo, int pageSize, string yearMonth)
        {
            return GetMsg(MsgTradeType.PageDetailByStockCode2, yearMonth, pageNo, pageSize) as MapHsHisStockDetail;
        }

        public List<HsOrder> GetHsHisDeliverDetailMonthNoPage(MarketType marketType, string yearMonth)
        {
            return GetMsg(MsgTradeType.AllPageSuccessOrder2, yearMonth) as List<HsOrder>;
        }
    }
}
