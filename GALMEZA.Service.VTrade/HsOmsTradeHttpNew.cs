/*
 * Builds GET query URLs for the boss-side trading service, sends them with the login token in the
 * x-access-token header, and turns the JSON reply into model objects. GetMsg is the single entry
 * point: under LockObj it resets the shared request builders, picks the base address and token,
 * appends an endpoint path and query by MsgTradeType, then calls GetBossData or PostBossData. Both
 * of those read RequestBuilder directly, so they only work after GetMsg has filled it. The reply
 * goes either through IMapBossData or straight from its "model" node. An errorCode of 401 raises
 * TradeKickOffLine, and failed transport calls clear the login token value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GALMEZA.Common;
using GALMEZA.Common.Http;
using GALMEZA.Common.Logs;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.BossModel;
using GALMEZA.Service.VTrade.Map;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;

namespace GALMEZA.Service.VTrade
{
    /// <summary>
    ///  http操作类
    /// </summary>
    public class HsOmsTradeHttpNew : IHsOmsTradeHttp
    {
        /// <summary>
        /// Base address for the current call, chosen in GetMsg only when the area is HK; any other
        /// area reuses the address from the last HK call.
        /// </summary>
        private string initurl;
        /// <summary>
        /// Rebuilt on every GetMsg call and read later by GetBossData and PostBossData, so it is
        /// shared state guarded by LockObj.
        /// </summary>
        private StringBuilder RequestBuilder;//用来保存请求参数。
        private StringBuilder ReqPostBuilder;//用来保存Post请求参数。

        /// <summary>
        /// Static configuration values read once when the type is initialised; these run before the
        /// static constructor below creates Instance.
        /// </summary>
        public static string TradeIP = ConfigHelper.GetConfig("VTrade", "VTrade_Trade_TradeIPAddress");
        public static string TradeIP_Daliy = ConfigHelper.GetConfig("VTrade", "VTrade_Trade_TradeIPAddress_Daliy");
        private static readonly string TradeIP_Sim = ConfigHelper.GetConfig("VTrade", "VTrade_Trade_TradeIPAddress_Sim");
        public static string TradeIP_Sim_Daliy = ConfigHelper.GetConfig("VTrade", "VTrade_Trade_TradeIPAddress_Sim_Daliy");

        public static string FLoginIP = ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginIPAddress");
        public static string FLoginPort = ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginPort");
        private static readonly string FLoginIP_Sim = ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginIPAddress_Sim");
        private static readonly string FLoginPort_Sim = ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginPort_Sim");
        /// <summary>
        /// LockObj serialises whole GetMsg calls; LockObj2 serialises the HTTP exchange in
        /// GetBossData, which runs while LockObj is still held.
        /// </summary>
        private static readonly object LockObj = new Object();
        private static readonly object LockObj2 = new Object();

        /// <summary>
        /// Fixed at construction from the daily flag and the two address settings, each with
        /// "bossClient/" appended, so later changes to the daily flag do not reach them.
        /// </summary>
        private string initurlHK;
        private string initurlFuture;

        public static HsOmsTradeHttpNew Instance { get; set; }

        public delegate void OnKickedOff(Exception e);

        public static event OnKickedOff KickedOff;

        /// <summary>
        /// Creates the shared instance. All static field initializers above have run by then, so
        /// the constructor can read the configured addresses.
        /// </summary>
        static HsOmsTradeHttpNew()
        {
            Instance = new HsOmsTradeHttpNew();
        }

        private IMapBossData mapBossData = new MapBossData();
        /// <summary>
        /// Starts empty and is refreshed only for HK requests. A non-HK request made before any HK
        /// request therefore finds it empty and returns null.
        /// </summary>
        private string token = "";
        /// <summary>
        /// Reads VTradeLogin.Instance when the type is first used, so the login object must exist
        /// by then.
        /// </summary>
        public HsOmsTradeHttpNew()
        {
            initurlHK = VTradeLogin.Instance.isDaliy ? TradeIP_Daliy : TradeIP;
            initurlHK += "bossClient/";
            initurlFuture = VTradeLogin.Instance.isDaliy ? TradeIP_Sim_Daliy : TradeIP_Sim;
            initurlFuture += "bossClient/";
        }

        /// <summary>
        /// Raised when the service answers with errorCode 401. It is invoked without a null check.
        /// </summary>
        public event EventHandler TradeKickOffLine;

        /// <summary>
        /// Returns null when the channel name or token is empty, boxed false when the reply lacks
        /// "success" or reports failure, and otherwise the mapped object, which stays null if
        /// mapping throws or the model node is empty. The meaning of param entries depends on
        /// tradeType (see the switch).
        /// </summary>
        public object GetMsg(MarketType area, MsgTradeType tradeType, params object[] param)
        {
            lock (LockObj)
            {
                // This runs outside the try below, so a null channel info or channel name throws
                // straight to the caller.
                string channelName = VTradeLogin.Instance.channelInfo.channelName.Trim();
                //如果渠道名称为空，则返回
                if (string.IsNullOrEmpty(channelName))
                {
                    return null;
                }
                // Fresh builders on each call keep the previous request's query from leaking into
                // this one.
                RequestBuilder = new StringBuilder(1000);
                ReqPostBuilder = new StringBuilder(1000);
                //获取token
                if (area == MarketType.HK)
                {
                    // Platform "0" selects the TradeIP settings and any other value selects the
                    // Sim settings; isDaliy picks the daily variant in both cases.
                    token = VTradeLogin.Token;
                    if (VTradeLogin.Instance.Platform == "0")
                    {
                        initurl = VTradeLogin.Instance.isDaliy ? TradeIP_Daliy : TradeIP;
                    }
                    else
                    {
                        initurl = VTradeLogin.Instance.isDaliy ? TradeIP_Sim_Daliy : TradeIP_Sim;
                    }

                }
                // For example, before an HK login has stored a token this returns null, without
                // making any network call.
                if (string.IsNullOrEmpty(token))//token为空直接返回，防止程序报错退出
                {
                    return null;
                }
                //组装请求
                RequestBuilder.Append(initurl);
                object msg = null;
                // Stays Get for every trade type in this switch, so the request goes through
                // GetBossData.
                ReqType reqType = ReqType.Get;
                // Each case appends a path and query to initurl. For example, HsAccountDealerData
                // with param {1, 20} and channel X gives initurl +
                // "bossClient/dealerInfoList?channelCode=X&pageNo=1&pageSize=20". Values are
                // appended without URL encoding.
                switch (tradeType)
                {
                    case MsgTradeType.HSAccountBusiness: //港股集中交易账户和业务数据查询
                        RequestBuilder.Append("bossClient/queryTradeData?");
                        RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelName);
                        break;
                    case MsgTradeType.HSFund:  //获取港股资金
                        RequestBuilder.Append("bossClient/queryAssetData?");
                        RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelName);
                        break;
                    case MsgTradeType.HsAccountDealerData:
                        RequestBuilder.Append("bossClient/dealerInfoList?");
                        RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelName);
                        // param[0] is the page number and param[1] the page size; a shorter array
                        // throws IndexOutOfRangeException outside the try.
                        RequestBuilder.AppendFormat("&{0}={1}", "pageNo", param[0]);
                        RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[1]);
                        break;
                    case MsgTradeType.HsDealerDetailData:
                        RequestBuilder.Append("bossClient/queryDealerTradeStatisticsData?");
                        RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelName);
                        RequestBuilder.AppendFormat("&{0}={1}", "dealerAccountId", param[0]);
                        RequestBuilder.AppendFormat("&{0}={1}", "flag", param[1]);
                        break;
                    case MsgTradeType.HSProfitData:
                        RequestBuilder.Append("bossClient/queryTradeProfitPage?");
                        RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelName);
                        RequestBuilder.AppendFormat("&{0}={1}", "pageNo", param[0]);
                        RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[1]);
                        break;
                    case MsgTradeType.HsPositionManageData2:
                        RequestBuilder.Append("bossClient/queryPositionWithoutDealer?");
                        RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelName);
                        // Sends an empty dealerAccountId, which asks for positions that carry no
                        // dealer filter value.
                        RequestBuilder.AppendFormat("&{0}={1}", "dealerAccountId", "");
                        break;
                    case MsgTradeType.HSTodayTradeOverview:  //港股集中交易当日交易概况
                        RequestBuilder.Append("bossClient/queryCurrentTradeSituation?");
                        RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelName);
                        break;
                    case MsgTradeType.HsPositionManageData1:
                        RequestBuilder.Append("bossClient/queryPositionStock?");
                        RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelName);
                        break;
                    case MsgTradeType.HsDealerPositionData:
                        RequestBuilder.Append("bossClient/queryDealerWithPosition?");
                        RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelName);
                        RequestBuilder.AppendFormat("&{0}={1}", "stockCode", "");
                        break;
                    case MsgTradeType.HsOrder:
                        RequestBuilder.Append("bossClient/queryOrderPage?");
                        // For this type param[0] is the order type, param[2] the page number and
                        // param[3] the page size.
                        RequestBuilder.AppendFormat("{0}={1}", "pageNo", param[2]);
                        RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[3]);
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        RequestBuilder.AppendFormat("&{0}={1}", "orderType", param[0]);
                        break;
                    case MsgTradeType.HsCondintonOrder:
                        RequestBuilder.Append("bossClient/queryOrderDataList?");
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        break;
                    case MsgTradeType.HsHisProfit:
                        RequestBuilder.Append("bossClient/queryDailyProfitOfMonth?");
                        RequestBuilder.AppendFormat("{0}={1}", "yearMonth", param[0]);
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        break;
                    case MsgTradeType.HsHisOverView:
                        RequestBuilder.Append("bossClient/queryHistoryDetailOfDaily?");
                        RequestBuilder.AppendFormat("{0}={1}", "currentDate", param[0]);
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        break;
                    case MsgTradeType.HsHisStockDetail:
                        RequestBuilder.Append("bossClient/queryStockDetailOfDailyPage?");
                        // The daily history pages take the date in param[0] and the page number
                        // and size in param[1] and param[2].
                        RequestBuilder.AppendFormat("{0}={1}", "pageNo", param[1]);
                        RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[2]);
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        RequestBuilder.AppendFormat("&{0}={1}", "currentDate", param[0]);
                        break;
                    case MsgTradeType.HsHisDealerDetail:
                        RequestBuilder.Append("bossClient/queryDealerDetailOfDaily?");
                        RequestBuilder.AppendFormat("{0}={1}", "pageNo", param[1]);
                        RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[2]);
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        RequestBuilder.AppendFormat("&{0}={1}", "currentDate", param[0]);
                        break;
                    case MsgTradeType.HsHisDeliverDetail:
                        RequestBuilder.Append("bossClient/pageDeliverDetail?");
                        RequestBuilder.AppendFormat("{0}={1}", "deliverDate", param[0]);
                        RequestBuilder.AppendFormat("&{0}={1}", "pageNo", param[1]);
                        RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[2]);
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        break;
                    case MsgTradeType.HsHisDeliverOrder:
                        RequestBuilder.Append("bossClient/queryDeliverDetail?");
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        RequestBuilder.AppendFormat("&{0}={1}", "currentDate", param[0]);
                        break;
                    case MsgTradeType.HsHisProfitYear:
                        RequestBuilder.Append("bossClient/queryYearHistory?");
                        RequestBuilder.AppendFormat("{0}={1}", "year", param[0]);
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        break;
                    case MsgTradeType.HsHisOverViewMonth:
                        RequestBuilder.Append("bossClient/queryHistoryDetailOfMonth?");
                        RequestBuilder.AppendFormat("{0}={1}", "currentMonth", param[0]);
                        // The same param[0] value is sent as both currentMonth and currentDate.
                        RequestBuilder.AppendFormat("&{0}={1}", "currentDate", param[0]);
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        break;
                    case MsgTradeType.HsHisStockDetailMonth:
                        RequestBuilder.Append("bossClient/pageMonthStockData?");
                        RequestBuilder.AppendFormat("{0}={1}", "pageNo", param[1]);
                        RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[2]);
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        RequestBuilder.AppendFormat("&{0}={1}", "currentMonth", param[0]);
                        break;
                    case MsgTradeType.HsHisDealerDetailMonth:
                        RequestBuilder.Append("bossClient/queryDealerDetailOfMonth?");
                        RequestBuilder.AppendFormat("{0}={1}", "pageNo", param[1]);
                        RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[2]);
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        RequestBuilder.AppendFormat("&{0}={1}", "currentMonth", param[0]);
                        break;
                    case MsgTradeType.HsHisDeliverOrderMonth:
                        RequestBuilder.Append("bossClient/queryDeliverDetailOfMonth?");
                        RequestBuilder.AppendFormat("{0}={1}", "currentMonth", param[0]);
                        // The same param[0] value is sent as both currentMonth and yearMonth.
                        RequestBuilder.AppendFormat("&{0}={1}", "yearMonth", param[0]);
                        RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelName);
                        break;
                }

                //发送请求
                try
                {
                    // GetBossData and PostBossData both return an empty JObject on failure or an
                    // empty body, so the check below also covers transport errors.
                    JObject result = reqType == ReqType.Get ? GetBossData() : PostBossData();
                    if (!result.ContainsKey("success"))//确定返回成功
                    {
                        Logger.Singleton.Error("接口" + RequestBuilder.ToString() + ",返回错误" + JsonConvert.SerializeObject(result));
                        return false;
                    }
                    // bool.Parse throws on anything but "True" or "False". The catch below logs
                    // that, and msg is returned as null.
                    bool success = bool.Parse(result["success"].ToString());
                    if (!(result.HasValues && success))
                    {
                        int code;
                        // Only an integer errorCode of 401 clears the HK stock permission and
                        // raises TradeKickOffLine; every failure, 401 included, is then logged and
                        // returns false.
                        if (result.ContainsKey("errorCode") && int.TryParse(result["errorCode"].ToString(), out code))
                        {
                            if (code == 401)
                            {
                                VTradeLogin.HKStockPermission = false;
                                TradeKickOffLine(this, null);
                            }
                            else
                            {
                                Logger.Singleton.Error("接口Errocode不为整型" + RequestBuilder.ToString() + ",返回错误" + JsonConvert.SerializeObject(result));
                            }
                        }
                        Logger.Singleton.Error("接口" + RequestBuilder.ToString() + ",返回错误" + JsonConvert.SerializeObject(result));
                        return false;
                    }
                    // Some cases return a field of the mapper's result, others the whole result.
                    // The HS, HsCondintonOrder and HsHisOverView family read the "model" node
                    // directly instead.
                    switch (tradeType)
                    {
                        case MsgTradeType.HSAccountBusiness://港股集中交易账户和业务数据查询
                            var accountBusiness = mapBossData.MapAccountBusinessData(result);
                            msg = accountBusiness.accountBusiness;
                            break;
                        case MsgTradeType.HSTodayTradeOverview://港股集中交易当日交易概况
                            var todayTrade = mapBossData.MapHsTodayTradeOverviewData(result);
                            msg = todayTrade.hsTodayTradeOverview;
                            break;
                        case MsgTradeType.HSFund:
                            // A missing "model" key gives null here, and ToString then throws into
                            // the catch, leaving msg null. A JSON null model turns into an empty
                            // string, so it is skipped.
                            var fund = result["model"];
                            if (!string.IsNullOrEmpty(fund.ToString()))
                            {
                                msg = fund.ToObject<HsFund>();
                            }
                            break;
                        case MsgTradeType.HsAccountDealerData://客户账户信息
                            msg = mapBossData.MapAccountDealerData(result);
                            break;
                        case MsgTradeType.HsDealerDetailData://客户账户信息
                            msg = mapBossData.MapHsDealerDetailData(result);
                            break;
                        case MsgTradeType.HSProfitData://当日交易收益
                            msg = mapBossData.MapHsTodayDealerTradeData(result);
                            break;
                        case MsgTradeType.HsPositionManageData2://经纪人持仓
                            var dealerData = mapBossData.MapHsDealerPositionData(result);
                            msg = dealerData.hsDealerPositions;
                            break;
                        case MsgTradeType.HsPositionManageData1:
                            var positionData1 = result["model"];
                            if (!string.IsNullOrEmpty(positionData1.ToString()))
                            {
                                // Converts the model array into a list of HsPositionManageData1;
                                // the trailing empty statement has no effect.
                                msg = positionData1.ToObject<List<HsPositionManageData1>>(); ;
                            }
                            break;
                        case MsgTradeType.HsDealerPositionData: //持仓主界面客户和持仓
                            var customerPositionData = mapBossData.MapPositionManageData2Data(result);
                            msg = customerPositionData.hsPositionManageData2s;
                            break;
                        case MsgTradeType.HsOrder:  //委托记录
                            msg = mapBossData.MapHsOrderData(result);
                            break;
                        case MsgTradeType.HsCondintonOrder:
                            var condtionOrder = result["model"];
                            if (!string.IsNullOrEmpty(condtionOrder.ToString()))
                            {
                                msg = condtionOrder.ToObject<List<HsOrder>>();
                            }
                            break;
                        case MsgTradeType.HsHisProfit:
                            msg = mapBossData.MapHsHisProfitData(result).hsHisProfit;
                            break;
                        case MsgTradeType.HsHisOverView:
                            var overView = result["model"];
                            if (!string.IsNullOrEmpty(overView.ToString()))
                            {
                                msg = overView.ToObject<HsHisOverView>();
                            }
                            break;
                        case MsgTradeType.HsHisDealerDetail:
                            msg = mapBossData.MapHsHisDealerDetailData(result);
                            break;
                        case MsgTradeType.HsHisDeliverDetail:
                            msg = mapBossData.MapHsHisDeliverDetailData(result);
                            break;
                        case MsgTradeType.HsHisDeliverOrder:
                            var deliverOrder = result["model"];
                            if (!string.IsNullOrEmpty(deliverOrder.ToString()))
                            {
                                msg = deliverOrder.ToObject<List<HsOrder>>();
                            }
                            break;
                        case MsgTradeType.HsHisStockDetail:
                            msg = mapBossData.MapHsHisStockDetailData(result);
                            break;
                        case MsgTradeType.HsHisProfitYear:
                            msg = mapBossData.MapHsHisProfitMonthData(result).hsHisProfit;
                            break;
                        case MsgTradeType.HsHisOverViewMonth:
                            var overViewMonth = result["model"];
                            if (!string.IsNullOrEmpty(overViewMonth.ToString()))
                            {
                                msg = overViewMonth.ToObject<HsHisOverView>();
                            }
                            break;
                        case MsgTradeType.HsHisDealerDetailMonth:
                            // Daily and monthly dealer detail share the same mapper, as do daily
                            // and monthly stock detail below.
                            msg = mapBossData.MapHsHisDealerDetailData(result);
                            break;
                        case MsgTradeType.HsHisDeliverOrderMonth:
                            var deliverOrderMonth = result["model"];
                            if (!string.IsNullOrEmpty(deliverOrderMonth.ToString()))
                            {
                                msg = deliverOrderMonth.ToObject<List<HsOrder>>();
                            }
                            break;
                        case MsgTradeType.HsHisStockDetailMonth:
                            msg = mapBossData.MapHsHisStockDetailData(result);
                            break;
                    }
                }
                catch (Exception e)
                {
                    // Logs mapping and parsing errors without rethrowing, so the caller sees null
                    // instead of an exception.
                    Logger.Singleton.Error(string.Format("解析回报数据异常{0}", e));
                }
                // msg is null for any tradeType that is not handled in the mapping switch.
                return msg;
            }
        }
        /// <summary>
        /// GET形式获取BossData数据
        /// </summary>
        /// <returns></returns>
        private JObject GetBossData()
        {
            var json = new JObject();
            try
            {
                // Nested inside LockObj when called from GetMsg; the lock order is always LockObj
                // then LockObj2, so these two locks cannot deadlock each other.
                lock (LockObj2)
                {
                    var req = (HttpWebRequest)WebRequest.Create(RequestBuilder.ToString());
                    // Uses the token field chosen in GetMsg, not VTradeLogin.Token directly.
                    SetHeaderValue(req.Headers, "x-access-token", token);
                    req.Method = "GET";
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.Credentials = CredentialCache.DefaultCredentials;
                    // Reads the whole body as UTF-8. An empty body leaves json as an empty object,
                    // and GetMsg then treats the reply as missing "success".
                    var sr = new StreamReader(((HttpWebResponse)req.GetResponse()).GetResponseStream(), Encoding.UTF8);
                    var result = sr.ReadToEnd();
                    if (!string.IsNullOrEmpty(result))
                    {
                        json = JObject.Parse(result);
                    }
                    sr.Close();
                }

            }
            catch (Exception e)
            {
                Logger.Singleton.Error("接口" + RequestBuilder.ToString() + ",报错" + e.Message);
                // A message containing "401", or a socket failure, clears loginTokenValue so the
                // login path runs again; any other error only logs and returns the empty object.
                if (e.Message.Contains("401") || e.InnerException is System.Net.Sockets.SocketException)//登录失效和连接服务端失败需要重新登录
                {
                    VTradeLogin.Instance.loginTokenValue = null;
                }
            }
            return json;
        }


        /// <summary>
        /// 设置Http头的值
        /// </summary>
        public static void SetHeaderValue(WebHeaderCollection header, string name, string value)
        {
            Logger.Singleton.Info("发送tocken");
            // Writes into WebHeaderCollection's non-public InnerCollection instead of using the
            // public indexer. If the property is absent on the running framework, the header is
            // silently not set.
            var property = typeof(WebHeaderCollection).GetProperty("InnerCollection", BindingFlags.Instance | BindingFlags.NonPublic);
            if (property != null)
            {
                var collection = property.GetValue(header, null) as NameValueCollection;
                collection[name] = value;
            }
        }
        /// <summary>
        /// 设置Http头的值
        /// </summary>
        public void SetTokenHeader(WebHeaderCollection header)
        {
            // Same reflection approach as SetHeaderValue, but always writes the current
            // VTradeLogin.Token under x-access-token.
            var property = typeof(WebHeaderCollection).GetProperty("InnerCollection", BindingFlags.Instance | BindingFlags.NonPublic);
            if (property != null)
            {
                var collection = property.GetValue(header, null) as NameValueCollection;
                collection["x-access-token"] = VTradeLogin.Token;
            }
        }

        /// <summary>
        /// POST形式获取BossData数据
        /// </summary>
        /// <returns></returns>
        private JObject PostBossData()
        {
            JObject json = new JObject();
            try
            {
                // Sends ReqPostBuilder as the body. Unlike the GET path, no token header is set
                // here and no LockObj2 lock is taken.
                var result = HttpHelper.HttpPost(RequestBuilder.ToString(), ReqPostBuilder.ToString());
                if (!string.IsNullOrEmpty(result))
                {
                    json = JObject.Parse(result);
                }
                return json;
            }
            catch (Exception e)//异常返回
            {
                Logger.Singleton.Error(e.Message);
                // Same recovery rule as GetBossData: a message containing "401" or an inner socket
                // failure clears the login token value.
                if (e.Message.Contains("401") || e.InnerException is System.Net.Sockets.SocketException)//登录失效和连接服务端失败需要重新登录
                {
                    VTradeLogin.Instance.loginTokenValue = null;
                }
            }
            return json;
        }
    }
}
