/*
 * Acts as a static, process-wide hub of events through which one part of the program tells others
 * about a selected stock, a changed group, a trade login, a session kick-out, an adjustment-type
 * switch, error messages, and refreshed trade, position, statistics and order-page data. Each
 * event has a matching On... method that a publisher calls. That method checks for subscribers and
 * then invokes them synchronously on the publisher's thread, so handlers run in subscription
 * order. An exception from one handler reaches the publisher and skips the handlers after it.
 * Because the events are static, subscribers stay referenced until they unsubscribe. Only the
 * error-message path keeps state: an unread counter with its own change notification.
 */
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.BossModel;
using System;
using System.Collections.Generic;
using GALMEZA.Common.Extends;
using GALMEZA.Service.BossModel.Hs;

namespace GALMEZA.Common
{
    /// <summary>
    /// 程序事件管理器
    /// </summary>
    public class AppEvent
    {
        #region 关于选股事件的定义及操作（原先用委托方式回调，此方式没有错误提醒且不易维护）


        #region 订阅股票变更事件


        /// <summary>
        /// 当前选股变更事件
        /// </summary>
        public static event EventHandler<StringEventArgs> StockChange;
        /// <summary>
        /// 触发当前选股变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void OnStockChange(object sender, StringEventArgs args)
        {
            // With no subscriber the field is null, so this check turns the raise into a no-op
            // instead of a NullReferenceException; the same pattern guards every On... method
            // below.
            if (StockChange != null)
            {
                // Invoking the multicast delegate calls each handler in the order it subscribed,
                // one after another on this thread.
                StockChange(sender, args);

            }
        }

        #endregion

        #region 二级委托用户选股事件

        /// <summary>
        /// 二级委托界面的股票打开及选中事件（置顶股票或联动其他界面）
        /// </summary>
        public static event EventHandler<StockTradeEventArgs> Lv2StockSelected;
        /// <summary>
        /// 触发二级委托界面的股票打开及选中事件（置顶股票或联动其他界面）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void OnLv2StockSelected(object sender, StockTradeEventArgs args)
        {
            if (Lv2StockSelected != null)
            {
                // Each handler receives the same StockTradeEventArgs instance, and its Symbol and
                // Price have public setters, so a change made by one handler is visible to the
                // handlers after it and to the publisher.
                Lv2StockSelected(sender, args);
            }
        }
        #endregion

        #region 组合变更事件
        /// <summary>
        /// 组合股票变更事件
        /// </summary>
        public static event EventHandler<GroupStockChangeEventArgs> GroupStockChange;
        /// <summary>
        /// 触发组合股票变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void OnGroupStockChange(object sender, GroupStockChangeEventArgs args)
        {
            // GroupId is a single char, so a group is named by one digit or letter; 'a' and 'A'
            // both pass the checks below and are forwarded as different ids.
            var groupId = args.GroupId;
            // The event is raised only for ASCII digits here or ASCII letters in the next branch;
            // for any other char, such as '#' or '\0', the method returns without notifying
            // anyone. Both branches raise the same event with the same arguments.
            if (groupId >= '0' && groupId <= '9')
            {
                if (GroupStockChange != null)
                {
                    GroupStockChange(sender, args);
                }
            }
            else if (groupId >= 'a' && groupId <= 'z' || groupId >= 'A' && groupId <= 'Z')
            {
                if (GroupStockChange != null)
                {
                    GroupStockChange(sender, args);
                }
            }
        }
        #endregion


        #region 智能报单事件

        /// <summary>
        /// 智能报单事件
        /// </summary>
        public static event EventHandler<StringEventArgs> RefreshErrorMsg;
        /// <summary>
        /// 订阅者的未读提示信息
        /// </summary>
        private static int _UnReadErrorCount;

        /// <summary>
        /// Raised with the new value whenever UnReadErrorCount actually changes, separately from
        /// RefreshErrorMsg; it carries no sender, only the count.
        /// </summary>
        public static event System.Action<int> UnReadErrorCountChanged;

        /// <summary>
        /// Any code may assign this count; assigning 0 clears it and notifies
        /// UnReadErrorCountChanged, while OnRefreshErrorMsg raises it by one per message.
        /// </summary>
        public static int UnReadErrorCount
        {
            get => _UnReadErrorCount;
            set
            {
                // Writing the value already held returns early, so listeners hear only real
                // changes: assigning 0 to a count that is already 0 fires nothing.
                if (_UnReadErrorCount == value)
                    return;
                // The field is stored before the notification, so a handler that reads
                // UnReadErrorCount inside UnReadErrorCountChanged sees the new value.
                _UnReadErrorCount = value;
                UnReadErrorCountChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// 触发智能报单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void OnRefreshErrorMsg(object sender, StringEventArgs args)
        {
            // The counter is bumped before the message event is raised, so UnReadErrorCountChanged
            // handlers run first. For example, with the count at 2 this sets 3, fires
            // UnReadErrorCountChanged(3), and only then raises RefreshErrorMsg. The increment
            // happens even when RefreshErrorMsg has no subscribers.
            UnReadErrorCount++;
            if (RefreshErrorMsg != null)
            {
                RefreshErrorMsg(sender, args);
            }
        }

        #endregion


        #region 复权切换事件

        /// <summary>
        /// 复权切换
        /// </summary>
        public static event EventHandler<StringEventArgs> FqTypeChangeEvent;
        /// <summary>
        /// 触发复权切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void OnFqTypeChangeEvent(object sender, StringEventArgs args)
        {
            // Raised on every call, even if the arguments name the same adjustment type as last
            // time; no previous value is kept to compare against.
            if (FqTypeChangeEvent != null)
            {
                FqTypeChangeEvent(sender, args);
            }
        }


        #endregion


        #region 交易服务器登录事件
        /// <summary>
        /// 交易服务器登录事件
        /// </summary>
        public static event EventHandler<StringEventArgs> TradeLoginEvent;
        /// <summary>
        /// 触发交易服务器登录事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void OnTradeLoginEvent(object sender, StringEventArgs args)
        {
            // Like the other raises here, it keeps no record of the login, so a subscriber that
            // attaches after the call never learns of it.
            if (TradeLoginEvent != null)
            {
                TradeLoginEvent(sender, args);
            }
        }
        #endregion


        #region 会员被踢出程序事件
        /// <summary>
        /// 会员被踢出程序事件
        /// </summary>
        public static event EventHandler MemberSessionKicked;
        /// <summary>
        /// Runs once before any static member of AppEvent is first used and subscribes the private
        /// handler below. As a result, MemberSessionKicked is never null afterwards and the check
        /// in OnMemberSessionKicked always passes.
        /// </summary>
        static AppEvent()
        {
            MemberSessionKicked += AppEvent_MemberSessionKicked;
        }
        private static void AppEvent_MemberSessionKicked(object sender, EventArgs e)
        {


        }
        /// <summary>
        /// 触发会员被踢出程序事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void OnMemberSessionKicked(object sender, EventArgs args)
        {
            if (MemberSessionKicked != null)
            {
                MemberSessionKicked(sender, args);
            }
        }
        #endregion
        #endregion

        #region 订阅B表数据变更事件
        /// <summary>
        /// These data events use their own delegate types instead of EventHandler&lt;T&gt;, so
        /// handlers take the market type and lists as direct parameters and receive no sender.
        /// </summary>
        public delegate void TPBHandler(MarketType marketType, List<TradePositionB> tpbList);
        /// <summary>
        /// TradePositionB数据变更事件
        /// </summary>
        public static event TPBHandler TPBData;
        /// <summary>
        /// 触发B表数据变更事件
        /// </summary>
        public static void OnTPBData(MarketType marketType, List<TradePositionB> tpbList)
        {
            // The list is passed by reference, not copied, so every handler and the publisher
            // share one List<TradePositionB>; a handler that adds or removes items changes what
            // later handlers see.
            if (TPBData != null)
            {
                TPBData(marketType, tpbList);
            }
        }

        public delegate void TPCHandler(MarketType marketType, List<TradePositionC> tpcList);
        /// <summary>
        /// TradePositionC数据变更事件
        /// </summary>
        public static event TPCHandler TPCData;
        /// <summary>
        /// 触发C表数据变更事件
        /// </summary>
        public static void OnTPCData(MarketType marketType, List<TradePositionC> tpcList)
        {
            if (TPCData != null)
            {
                // No null check is made on tpcList, so whatever the publisher passes, null
                // included, reaches every handler.
                TPCData(marketType, tpcList);
            }
        }

        /// <summary>
        /// Delivers the dealer-trade and dealer-position lists together in one notification; each
        /// list is forwarded as given.
        /// </summary>
        public delegate void TPBCHandler(MarketType marketType, List<HsTodayDealerTrade> tpbList, List<HsDealerPosition> tpcList);
        /// <summary>
        /// 华思B+C数据变更事件
        /// </summary>
        public static event TPBCHandler TPBCData;
        /// <summary>
        /// 触发华思B+C表数据变更事件
        /// </summary>
        public static void OnTPBCData(MarketType marketType, List<HsTodayDealerTrade> tpbList, List<HsDealerPosition> tpcList)
        {
            if (TPBCData != null)
            {
                TPBCData(marketType, tpbList, tpcList);
            }
        }
        #endregion



        #region 委托统计部分
        //1.今日交易部分
        /// <summary>
        /// 委托统计StatisticsTradeB变更事件
        /// </summary>
        public delegate void StatisticsHandler(MarketType marketType, StatisticsTradeB statisticsTradeDay, StatisticsTradeB statisticsTradeMonth);
        /// <summary>
        /// 委托统计StatisticsTradeB变更事件
        /// </summary>
        public static event StatisticsHandler StatisticsData;
        /// <summary>
        /// 触发委托统计数据变更事件
        /// </summary>
        public static void OnStatisticsData(MarketType marketType, StatisticsTradeB statisticsTradeDay, StatisticsTradeB statisticsTradeMonth)
        {
            // The day and month StatisticsTradeB values arrive together; a handler that needs only
            // one still receives both.
            if (StatisticsData != null)
            {
                StatisticsData(marketType, statisticsTradeDay, statisticsTradeMonth);
            }
        }

        //2.实时委托--成交部分
        public delegate void RealentrustRealdeliver(MarketType marketType, List<HsOrder> realentrustRealdeliverList);
        /// <summary>
        /// realentrust_realdeliverData数据变更事件
        /// </summary>
        public static event RealentrustRealdeliver RealentrustRealdeliverData;
        /// <summary>
        /// 触发realentrust_realdeliverData数据变更事件
        /// </summary>
        public static void OnRealentrustRealdeliverData(MarketType marketType, List<HsOrder> realentrustRealdeliverList)
        {
            if (RealentrustRealdeliverData != null)
            {
                // As with the position lists, the List<HsOrder> is shared with every handler
                // rather than copied.
                RealentrustRealdeliverData(marketType, realentrustRealdeliverList);
            }
        }

        /// <summary>
        /// The page number is forwarded with no range check, so 0 or a negative page reaches
        /// handlers unchanged.
        /// </summary>
        public delegate void RealentrustCurrentPageChangedHandler(MarketType marketType, int page);
        public static event RealentrustCurrentPageChangedHandler RealentrustCurrentPageChanged;
        public static void OnRealentrustCurrentPageChanged(MarketType marketType, int page)
        {
            if (RealentrustCurrentPageChanged != null)
            {
                RealentrustCurrentPageChanged(marketType, page);
            }
        }

        /// <summary>
        /// Unlike the current-page event, the total-page event carries no MarketType, so its
        /// handlers cannot tell which market the total belongs to.
        /// </summary>
        public delegate void RealentrustTotalPageChangedHandler(int page);
        public static event RealentrustTotalPageChangedHandler RealentrustTotalPageChanged;
        public static void OnRealentrustTotalPageChanged(int page)
        {
            if (RealentrustTotalPageChanged != null)
            {
                RealentrustTotalPageChanged(page);
            }
        }

        /// <summary>
        /// The dealer id is forwarded unchecked alongside the market type.
        /// </summary>
        public delegate void RealentrustTraderChangedHandler(MarketType marketType, int dealerId);
        public static event RealentrustTraderChangedHandler RealentrustTraderChanged;
        public static void OnRealentrustTraderChanged(MarketType marketType, int dealerId)
        {
            if (RealentrustTraderChanged != null)
            {
                RealentrustTraderChanged(marketType, dealerId);
            }
        }

        /// <summary>
        /// The status string is passed through as is; its meaning is left to the handlers.
        /// </summary>
        public delegate void RealentrustStatusChangedHandler(MarketType marketType, string status);
        public static event RealentrustStatusChangedHandler RealentrustStatusChanged;
        public static void OnRealentrustStatusChanged(MarketType marketType, string status)
        {
            if (RealentrustStatusChanged != null)
            {
                RealentrustStatusChanged(marketType, status);
            }
        }
        #endregion

        #region 华思新版数据变更事件
        /// <summary>
        /// Every Hs...Changed event from here on has the same (MarketType, string) shape and the
        /// same check-then-invoke raise, each with its own delegate type; they differ only in which
        /// subscribers attach to them.
        /// </summary>
        public delegate void HsAccountBusinessChangedHandler(MarketType marketType, string status);
        public static event HsAccountBusinessChangedHandler HsAccountBusinessChanged;
        public static void OnHsAccountBusinessChanged(MarketType marketType, string status)
        {
            if (HsAccountBusinessChanged != null)
            {
                HsAccountBusinessChanged(marketType, status);
            }
        }
        public delegate void HsAccountDealerChangedHandler(MarketType marketType, string status);
        public static event HsAccountDealerChangedHandler HsAccountDealerChanged;
        public static void OnHsAccountDealerChanged(MarketType marketType, string status)
        {
            if (HsAccountDealerChanged != null)
            {
                HsAccountDealerChanged(marketType, status);
            }
        }
        public delegate void HsTodayTradeOverviewChangedHandler(MarketType marketType, string status);
        public static event HsTodayTradeOverviewChangedHandler HsTodayTradeOverviewChanged;
        public static void OnHsTodayTradeOverviewChanged(MarketType marketType, string status)
        {
            if (HsTodayTradeOverviewChanged != null)
            {
                HsTodayTradeOverviewChanged(marketType, status);
            }
        }
        public delegate void HsTodayDealerTradeChangedHandler(MarketType marketType, string status);
        public static event HsTodayDealerTradeChangedHandler HsTodayDealerTradeChanged;
        public static void OnHsTodayDealerTradeChanged(MarketType marketType, string status)
        {
            if (HsTodayDealerTradeChanged != null)
            {
                HsTodayDealerTradeChanged(marketType, status);
            }
        }
        public delegate void HsDealerPositionChangedHandler(MarketType marketType, string status);
        public static event HsDealerPositionChangedHandler HsDealerPositionChanged;
        public static void OnHsDealerPositionChanged(MarketType marketType, string status)
        {
            if (HsDealerPositionChanged != null)
            {
                HsDealerPositionChanged(marketType, status);
            }
        }
        public delegate void HsPositionManageData1ChangedHandler(MarketType marketType, string status);
        public static event HsPositionManageData1ChangedHandler HsPositionManageData1Changed;
        public static void OnHsPositionManageData1Changed(MarketType marketType, string status)
        {
            if (HsPositionManageData1Changed != null)
            {
                HsPositionManageData1Changed(marketType, status);
            }
        }
        public delegate void HsPositionManageData2ChangedHandler(MarketType marketType, string status);
        public static event HsPositionManageData2ChangedHandler HsPositionManageData2Changed;
        public static void OnHsPositionManageData2Changed(MarketType marketType, string status)
        {
            if (HsPositionManageData2Changed != null)
            {
                HsPositionManageData2Changed(marketType, status);
            }
        }
        public delegate void HsHisProfitChangedHandler(MarketType marketType, string status);
        public static event HsHisProfitChangedHandler HsHisProfitChanged;
        public static void OnHsHisProfitChanged(MarketType marketType, string status)
        {
            if (HsHisProfitChanged != null)
            {
                HsHisProfitChanged(marketType, status);
            }
        }
        public delegate void HsHisOverViewChangedHandler(MarketType marketType, string status);
        public static event HsHisOverViewChangedHandler HsHisOverViewChanged;
        public static void OnHsHisOverViewChanged(MarketType marketType, string status)
        {
            if (HsHisOverViewChanged != null)
            {
                HsHisOverViewChanged(marketType, status);
            }
        }
        public delegate void HsHisDealerDetailChangedHandler(MarketType marketType, string status);
        public static event HsHisDealerDetailChangedHandler HsHisDealerDetailChanged;
        public static void OnHsHisDealerDetailChanged(MarketType marketType, string status)
        {
            if (HsHisDealerDetailChanged != null)
            {
                HsHisDealerDetailChanged(marketType, status);
            }
        }
        public delegate void HsHisDeliverDetailChangedHandler(MarketType marketType, string status);
        public static event HsHisDeliverDetailChangedHandler HsHisDeliverDetailChanged;
        public static void OnHsHisDeliverDetailChanged(MarketType marketType, string status)
        {
            if (HsHisDeliverDetailChanged != null)
            {
                HsHisDeliverDetailChanged(marketType, status);
            }
        }
        public delegate void HsHisStockDetailChangedHandler(MarketType marketType, string status);
        public static event HsHisStockDetailChangedHandler HsHisStockDetailChanged;
        public static void OnHsHisStockDetailChanged(MarketType marketType, string status)
        {
            if (HsHisStockDetailChanged != null)
            {
                HsHisStockDetailChanged(marketType, status);
            }
        }
        #endregion
    }
}
