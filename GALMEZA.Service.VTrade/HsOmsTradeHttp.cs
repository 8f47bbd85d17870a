/*
 * Builds and sends requests to the HK trading back-office API and turns the JSON replies into
 * model objects. GetMsg is the entry point. Under a lock, it takes a base URL and access token
 * from the VTradeLogin singleton and writes an endpoint path and query string for the requested
 * message type into the shared RequestBuilder. GetBossData then reads that builder and the token
 * field to send the request. The reply is checked for a success flag and either passed to an
 * IMapBossData mapper or deserialized from its model node. A 401 or socket failure clears the
 * login token value, so VTradeLogin logs in again on its next token read.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Common.Http;
using GALMEZA.Common.Logs;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.BossModel;
using GALMEZA.Service.VTrade.Map;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;



namespace GALMEZA.Service.VTrade
{
    /// <summary>
    /// The static constructor creates one shared instance. Per-call state (URL builders, token,
    /// base URL) lives in instance fields, so concurrent callers depend on the lock that GetMsg
    /// takes.
    /// </summary>
    public class HsOmsTradeHttp : IHsOmsTradeHttp
    {
        /// <summary>
        /// Base URL for the current call, set only on the HK branch of GetMsg. For any other area
        /// it keeps whatever the last HK call left.
        /// </summary>
        string initurl;
        /// <summary>
        /// Holds the full request URL. GetMsg rebuilds it on every call and the request helpers
        /// read it back, so it must not be replaced while a request is in flight.
        /// </summary>
        private StringBuilder RequestBuilder;
        /// <summary>
        /// Form body read by PostBossData; GetMsg only resets it to empty on each call.
        /// </summary>
        private StringBuilder ReqPostBuilder;       
        private IMapBossData mapBossData = new MapBossData();
        /// <summary>
        /// Sent as the x-access-token header. It starts empty, so a non-HK call made before any HK
        /// call returns null at the token check.
        /// </summary>
        private string token = "";
        /// <summary>
        /// The base addresses are read from the VTrade config section when the type is initialized.
        /// The constructor appends "api/" directly, so configured addresses need their own trailing
        /// separator.
        /// </summary>
        public static string TradeIP = Common.ConfigHelper.GetConfig("VTrade", "VTrade_Trade_TradeIPAddress");
        public static string TradeIP_Daliy = Common.ConfigHelper.GetConfig("VTrade", "VTrade_Trade_TradeIPAddress_Daliy");
        private static readonly string TradeIP_Sim = Common.ConfigHelper.GetConfig("VTrade", "VTrade_Trade_TradeIPAddress_Sim");
        public static string TradeIP_Sim_Daliy = Common.ConfigHelper.GetConfig("VTrade", "VTrade_Trade_TradeIPAddress_Sim_Daliy");
        public static string FLoginIP = Common.ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginIPAddress");
        public static string FLoginPort = Common.ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginPort");
        private static readonly string FLoginIP_Sim = Common.ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginIPAddress_Sim");
        private static readonly string FLoginPort_Sim = Common.ConfigHelper.GetConfig("VTrade", "VTrade_FTrade_LoginPort_Sim");       
        public static HsOmsTradeHttp Instance { get; set; }
        public delegate void OnKickedOff(Exception e);
        public static event OnKickedOff KickedOff;        
        /// <summary>
        /// Serializes GetMsg so that only one call at a time rebuilds the shared builders and the
        /// token.
        /// </summary>
        private static readonly object LockObj = new object();
        /// <summary>
        /// Serializes GetBossData; GetMsg takes it while already holding LockObj.
        /// </summary>
        private static readonly object LockObj2 = new object();
        private string initurlHK;
        private string initurlFuture;
        /// <summary>
        /// Runs after the static field initializers above, so the config addresses are loaded
        /// before the instance constructor reads them.
        /// </summary>
        static HsOmsTradeHttp()
        {
            Instance = new HsOmsTradeHttp();
        }
        public string Platform { get; set; }


        /// <summary>
        /// Chooses the base URLs once from VTradeLogin.Instance.isDaliy. Changing isDaliy later
        /// does not change them for this instance.
        /// </summary>
        public HsOmsTradeHttp()
        {
            initurlHK = VTradeLogin.Instance.isDaliy ? TradeIP_Daliy : TradeIP;
            initurlHK = initurlHK + "api/";
            // The non-live base URL comes from the Sim trade addresses.
            initurlFuture = VTradeLogin.Instance.isDaliy ? TradeIP_Sim_Daliy : TradeIP_Sim;
            initurlFuture = initurlFuture + "api/";
        }

        /// <summary>
        /// Raised with null EventArgs when a reply carries errorCode 401.
        /// </summary>
        public event EventHandler TradeKickOffLine;
        /// <summary>
        /// BossAPI消息调用方法
        /// </summary>
        public object GetMsg(MarketType area, MsgTradeType tradeType, params object[] param)
        {
            // Return values: null when there is no channel name or token, when the message type
            // has no mapping, when the model node is empty, or when parsing throws. A boxed false
            // when the reply lacks a success key or reports failure. Otherwise, the mapped model.
            // Callers must therefore check for both null and a bool.
            lock (LockObj)
            {

                // The trimmed channel name is sent as channelCode on every endpoint. channelInfo
                // must be set on VTradeLogin before any call.
                string channelCode = VTradeLogin.Instance.channelInfo.channelName.Trim();
                if (string.IsNullOrEmpty(channelCode))
                {
                    return null;
                }
                // New builders on every call, so no query string carries over from the previous
                // message.
                RequestBuilder = new StringBuilder(1000);
                ReqPostBuilder = new StringBuilder(1000);
                // Only the HK area refreshes the token and base URL. Reading VTradeLogin.Token can
                // itself trigger a login if the cached token was cleared or is more than fifteen
                // minutes old.
                if (area == MarketType.HK)
                {
                    token = VTradeLogin.Token;
                    // Platform "0" selects the live address; any other value, including null,
                    // selects the Sim address.
                    if (VTradeLogin.Instance.Platform == "0")
                    {
                        initurl = this.initurlHK;
                    }
                    else
                    {
                        initurl = this.initurlFuture;
                    }
                }
                // Returns before any request is sent when no token is available.
                if (string.IsNullOrEmpty(token)) return null;
                this.RequestBuilder.Append(initurl);
                object result = null;
                ReqType reqType = ReqType.Get;
                // Each case appends an endpoint and its query; parameter positions differ by type.
                // Example: DealerList with params {1, 20} and channel C gives base +
                // dealerinfolist?channelCode=C&pageNo=1&pageSize=20. A type with no case leaves
                // only the base URL, which is still requested, and the result stays null. Too few
                // params throws IndexOutOfRangeException out of GetMsg, because this switch is
                // outside the try.
                switch (tradeType)
                {
                    case MsgTradeType.AccountBusiness://live账户总览
                        this.RequestBuilder.Append("accountbusiness?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelCode);
                        break;
                    case MsgTradeType.Fund://出入金
                        this.RequestBuilder.Append("bossfundingoverview?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelCode);
                        break;
                    case MsgTradeType.DealerList://交易员总览
                        this.RequestBuilder.Append("dealerinfolist?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelCode);
                        // param[0] is the page number and param[1] is the page size.
                        this.RequestBuilder.AppendFormat("&{0}={1}", "pageNo", param[0]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[1]);
                        break;
                    case MsgTradeType.DealerDetail://交易员账户
                        this.RequestBuilder.Append("dealerdetaildataanalysis?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelCode);
                        // param[0] is the dealer account id and param[1] is the flag value.
                        this.RequestBuilder.AppendFormat("&{0}={1}", "dealerAccountId", param[0]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "flag", param[1]);
                        break;
                    case MsgTradeType.DealerTraad://交易员今日成交
                        this.RequestBuilder.Append("todaydealertrade?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelCode);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "pageNo", param[0]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[1]);
                        break;
                    case MsgTradeType.PositionManageData2s://交易员持仓信息
                        this.RequestBuilder.Append("dealerPositionWithoutDealerId?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelCode);
                        break;
                    case MsgTradeType.HsTodayTradeOverview:
                        this.RequestBuilder.Append("todaytradeoverview?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelCode);
                        break;
                    case MsgTradeType.HsPositionManage:
                        this.RequestBuilder.Append("positionmanageData?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelCode);
                        break;
                    case MsgTradeType.HsPositionManage2:
                       
                            this.RequestBuilder.Append("positionManageWithoutStockCode?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "channelCode", channelCode);
                        break;
                    // Order takes four params: [0] entrust status filter, [1] dealer id, [2] page
                    // number, [3] page size.
                    case MsgTradeType.Order:
                        this.RequestBuilder.Append("findorderdata?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "pageNo", param[2]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[3]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "filterEntrustStatus", param[0]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "dealerId", param[1]);//交易员id
                        break;
                    case MsgTradeType.Order2:
                        this.RequestBuilder.Append("ExportOrderDataWithoutPage?");
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        break;
                    case MsgTradeType.Detail:
                        // Detail takes [0] as a year-month.
                        this.RequestBuilder.Append("queryhistory?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "yearMonth", param[0]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        break;
                    // HistoryOverView takes [0] as a day.
                    case MsgTradeType.HistoryOverView:
                        this.RequestBuilder.Append("queryhistorydetail?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "day", param[0]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        break;
                    // The paged daily types take [0] day, [1] page number and [2] page size.
                    case MsgTradeType.PageDetailByStockCode:
                        this.RequestBuilder.Append("stockdetail?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "pageNo", param[1]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[2]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "day", param[0]);
                        break;
                    case MsgTradeType.PageDetailByDealer:
                        this.RequestBuilder.Append("alldealerdetail?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "pageNo", param[1]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[2]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "day", param[0]);
                        break;
                    case MsgTradeType.PageSuccessOrder:
                        this.RequestBuilder.Append("dealdetail?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "pageNo", param[1]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[2]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "day", param[0]);
                        break;
                    // The export types take only [0] and send no paging.
                    case MsgTradeType.AllPageSuccessOrder:
                        this.RequestBuilder.Append("ExportDealDetail?");
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "day", param[0]);
                        break;
                    // Detail2 takes [0] as a year.
                    case MsgTradeType.Detail2:
                        this.RequestBuilder.Append("queryYearHistory?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "year", param[0]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        break;
                    case MsgTradeType.HistoryOverView2:
                        this.RequestBuilder.Append("queryMonthHistoryTotalView?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "yearMonth", param[0]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        break;
                    // The monthly paged types take [0] year-month, [1] page number and [2] page
                    // size.
                    case MsgTradeType.PageDetailByStockCode2:
                        this.RequestBuilder.Append("monthStockDetail?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "pageNo", param[1]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[2]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "yearMonth", param[0]);
                        break;
                    case MsgTradeType.PageDetailByDealer2:
                        this.RequestBuilder.Append("queryAllDealerMonthDetail?");
                        this.RequestBuilder.AppendFormat("{0}={1}", "pageNo", param[1]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "pageSize", param[2]);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "yearMonth", param[0]);
                        break;
                    case MsgTradeType.AllPageSuccessOrder2:
                        this.RequestBuilder.Append("exportMonthDealDetail?");
                        this.RequestBuilder.AppendFormat("&{0}={1}", "channelCode", channelCode);
                        this.RequestBuilder.AppendFormat("&{0}={1}", "yearMonth", param[0]);
                        break;
                }
                try
                {
                    // The request helpers return an empty JObject when the request fails or the
                    // body is empty, and an empty object fails the success-key check below.
                    JObject jb = reqType == ReqType.Get ? this.GetBossData() : this.PostBossData();
                    if (!jb.ContainsKey("success"))
                    {
                        Logger.Singleton.Error("接口" + this.RequestBuilder.ToString() + ",返回错误" + Newtonsoft.Json.JsonConvert.SerializeObject(jb));
                        return false;
                    }
                    // The success token is read as text and parsed. A value other than true or
                    // false (in any case) throws, and the catch below then yields null.
                    var success = bool.Parse(jb["success"]?.ToString());
                    if (jb.HasValues && success)
                    {
                        // Some types return a whole mapper result and others a single property of
                        // it. Several types share a mapper; for example, PageDetailByDealer and
                        // PageDetailByDealer2 both use MapHsHisDealerDetailData.
                        switch (tradeType)
                        {
                            case MsgTradeType.AccountBusiness:
                                // The result here is null when the mapper could not convert the
                                // account figures.
                                result = mapBossData.MapAccountBusinessData(jb).accountBusiness;
                                break;
                            case MsgTradeType.HsTodayTradeOverview:
                                result = mapBossData.MapHsTodayTradeOverviewData(jb).hsTodayTradeOverview;
                                break;
                            case MsgTradeType.Fund:
                                // When the reply has no model key, jb["model"] is null and
                                // ToString throws. The catch logs this and the call returns null.
                                if (!string.IsNullOrEmpty(jb["model"].ToString()))
                                {
                                    result = jb["model"].ToObject<GALMEZA.Service.BossModel.Hs.HsFund>();
                                }
                                break;
                            case MsgTradeType.DealerList:
                                result = mapBossData.MapAccountDealerData(jb);
                                break;
                            case MsgTradeType.DealerDetail:
                                result = mapBossData.MapHsDealerDetailData(jb);
                                break;
                            case MsgTradeType.DealerTraad:
                                result = mapBossData.MapHsTodayDealerTradeData(jb);
                                break;
                            case MsgTradeType.PositionManageData2s:
                                result = mapBossData.MapHsDealerPositionData(jb).hsDealerPositions;
                                break;
                            case MsgTradeType.HsPositionManage:
                                if (!string.IsNullOrEmpty(jb["model"].ToString()))
                                {
                                    result = jb["model"].ToObject<List<GALMEZA.Service.BossModel.Hs.HsPositionManageData1>>();
                                }
                                break;
                            case MsgTradeType.HsPositionManage2:
                                result = mapBossData.MapPositionManageData2Data(jb).hsPositionManageData2s;
                                break;
                            case MsgTradeType.Order:
                                result = mapBossData.MapHsOrderData(jb);
                                break;
                            case MsgTradeType.Order2:
                                if (!string.IsNullOrEmpty(jb["model"].ToString()))
                                {
                                    result = jb["model"].ToObject<List<GALMEZA.Service.BossModel.Hs.HsOrder>>();
                                }
                                break;
                            case MsgTradeType.Detail:
                                result = mapBossData.MapHsHisProfitData(jb).hsHisProfit;
                                break;
                            case MsgTradeType.HistoryOverView:
                                if (!string.IsNullOrEmpty(jb["model"].ToString()))
                                {
                                    result = jb["model"].ToObject<GALMEZA.Service.BossModel.Hs.HsHisOverView>();
                                }
                                break;
                            case MsgTradeType.PageDetailByDealer:
                                result = mapBossData.MapHsHisDealerDetailData(jb);
                                break;
                            case MsgTradeType.PageSuccessOrder:
                                result = mapBossData.MapHsHisDeliverDetailData(jb);
                                break;
                            case MsgTradeType.AllPageSuccessOrder:
                                if (!string.IsNullOrEmpty(jb["model"].ToString()))
                                {
                                    result = jb["model"].ToObject<List<GALMEZA.Service.BossModel.Hs.HsOrder>>();
                                }
                                break;
                            case MsgTradeType.PageDetailByStockCode:
                                result = mapBossData.MapHsHisStockDetailData(jb);
                                break;
                            case MsgTradeType.Detail2:
                                result = mapBossData.MapHsHisProfitMonthData(jb).hsHisProfit;
                                break;
                            case MsgTradeType.HistoryOverView2:
                                if (!string.IsNullOrEmpty(jb["model"].ToString()))
                                {
                                    result = jb["model"].ToObject<GALMEZA.Service.BossModel.Hs.HsHisOverView>();
                                }
                                break;
                            case MsgTradeType.PageDetailByDealer2:
                                result = mapBossData.MapHsHisDealerDetailData(jb);
                                break;
                            case MsgTradeType.AllPageSuccessOrder2:
                                if (!string.IsNullOrEmpty(jb["model"].ToString()))
                                {
                                    result = jb["model"].ToObject<List<GALMEZA.Service.BossModel.Hs.HsOrder>>();
                                }
                                break;
                            case MsgTradeType.PageDetailByStockCode2:
                                result = mapBossData.MapHsHisStockDetailData(jb);
                                break;
                        }
                    }
                    else
                    {
                        // errorCode 401 withdraws HK stock permission and raises TradeKickOffLine.
                        // Every failure path then logs the request URL and the reply and returns
                        // false.
                        int errocode;
                        if (jb.ContainsKey("errorCode"))
                        {
                            if (int.TryParse(jb["errorCode"]?.ToString(), out errocode))
                            {
                                if (errocode == 401)
                                {
                                    VTradeLogin.HKStockPermission = false;
                                    TradeKickOffLine(this, null);
                                }
                                else
                                {
                                    Logger.Singleton.Error("接口Errocode不为整型" + this.RequestBuilder.ToString() + ",返回错误" + Newtonsoft.Json.JsonConvert.SerializeObject(jb));
                                }
                            }
                        }
                        Logger.Singleton.Error("接口" + this.RequestBuilder.ToString() + ",返回错误" + Newtonsoft.Json.JsonConvert.SerializeObject(jb));
                        return false;
                    }
                }
                catch (Exception e)
                {
                    // Mapping or parsing exceptions are logged, and the method falls through to
                    // return result, which is null unless a case had already assigned it.
                    Logger.Singleton.Error(string.Format("解析回报数据异常{0}", e));
                }
                return result;
            }
        }
        private JObject GetBossData()
        {
            // Reads RequestBuilder and token from instance fields, so it relies on GetMsg having
            // filled them under LockObj.
            lock (LockObj2)
            {
                JObject jb = new JObject();
                try
                {
                    System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(this.RequestBuilder.ToString());
                    // The token header goes through SetHeaderValue rather than through the
                    // collection's public add methods.
                    SetHeaderValue(req.Headers, "x-access-token", token);
                    req.Method = System.Net.WebRequestMethods.Http.Get;
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    // For a non-success HTTP status, GetResponse throws a WebException. For 401
                    // that exception's message contains the code, which the catch below looks for.
                    using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)req.GetResponse())
                    using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        string value = sr.ReadToEnd();
                        // An empty body leaves the empty JObject, which GetMsg treats as a
                        // failure.
                        if (!string.IsNullOrEmpty(value))
                        {
                            jb = JObject.Parse(value);
                        }
                        sr.Close();
                    }
                }
                catch (Exception e)
                {
                    GALMEZA.Common.Logs.Logger.Singleton.Error("接口" + this.RequestBuilder.ToString() + ",报错" + e.Message);
                    // A 401 in the message or a socket failure clears loginTokenValue. The next
                    // read of VTradeLogin.LoginToken then logs in again with the stored account
                    // and password.
                    if (e.Message.Contains("401") || e.InnerException is System.Net.Sockets.SocketException)
                    {
                        VTradeLogin.Instance.loginTokenValue = null;
                    }
                }
                return jb;
            }
        }

        /// <summary>
        /// 设置某项Request header的值，避免长度异常
        /// </summary>
        public static void SetHeaderValue(System.Net.WebHeaderCollection header, string name, string value)
        {
            GALMEZA.Common.Logs.Logger.Singleton.Info("发送tocken");
            // Writes straight into the collection's non-public InnerCollection, found by
            // reflection, bypassing WebHeaderCollection's own checks. If the property is not
            // found, the header is left unset and no error is raised.
            var property = typeof(System.Net.WebHeaderCollection).GetProperty("InnerCollection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (property != null)
            {
                var collection = property.GetValue(header, null) as System.Collections.Specialized.NameValueCollection;
                collection[name] = value;
            }
        }
        /// <summary>
        /// 设置某项Request header的值，避免长度异常
        /// </summary>
        public void SetTokenHeader(System.Net.WebHeaderCollection header)
        {
            // Uses the same reflection as SetHeaderValue but takes its value from
            // VTradeLogin.Token, so calling it can trigger a login.
            var property = typeof(System.Net.WebHeaderCollection).GetProperty("InnerCollection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (property != null)
            {
                var collection = property.GetValue(header, null) as System.Collections.Specialized.NameValueCollection;
                collection["x-access-token"] = VTradeLogin.Token;
            }
        }

        private JObject PostBossData()
        {
            // Unlike GetBossData, it takes no lock of its own and logs only the exception message.
            JObject jb = new JObject();
            try
            {
                string htmlStr = HttpHelper.HttpPost(RequestBuilder.ToString(), ReqPostBuilder.ToString());
                if (!string.IsNullOrEmpty(htmlStr))
                {
                    jb = JObject.Parse(htmlStr);
                }
                return jb;
            }
            catch (Exception e)
            {
                Logger.Singleton.Error(e.Message);
                // Clears the token the same way GetBossData does, so a failed post also forces a
                // fresh login on the next token read.
                if (e.Message.Contains("401") || e.InnerException is System.Net.Sockets.SocketException)
                {
                    VTradeLogin.Instance.loginTokenValue = null;
                }
            }
            return jb;
        }
    }
    public class HsOrderCacheSevice
    {
        public HsOrderCacheSevice()
        {

        }
    }

}
