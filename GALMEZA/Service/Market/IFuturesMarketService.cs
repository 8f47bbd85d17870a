using System;
using System.Collections.Generic;
using GALMEZA.Service.Market.FuturesMarket;
using GALMEZA.Service.Market.FuturesMarket.Models;
using GALMEZA.FutureMarket.Protubuf;
using System.Threading.Tasks;

namespace GALMEZA.Service.Market
{
    /// <summary>
    /// 期货市场服务接口
    /// </summary>
    public interface IFuturesMarketService : IMarketService
    {
        /// <summary>
        /// 请求逐笔成交数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        Task<IEnumerable<Tos>> RequestTosAsync(string symbol);

        /// <summary>
        /// 请求第二档推送数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        Task<IEnumerable<Level2>> RequestLevel2Async(string symbol);

        /// <summary>
        /// 按偏移量请求分时数据
        /// <para>若size为0则获取全量的分时数据</para>
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="offset">偏移量</param>
        /// <param name="size">条数</param>
        Task<IEnumerable<MinuteKLine>> RequestKLineByLimitAsync(string symbol, int offset = 0, int size = 10);

        /// <summary>
        /// 按日期请求分时数据
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        Task<IEnumerable<MinuteKLine>> RequestKLineByDayAsync(string symbol, DateTime startDate, DateTime endDate);

        /// <summary>
        /// 按偏移量请求日K数据
        /// <para>若size为0则获取全量的日K数据</para>
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="offset">偏移量</param>
        /// <param name="size">条数</param>
        Task<IEnumerable<DayKLine>> RequestDayKLineByLimitAsync(string symbol, int offset = 0, int size = 10);

        /// <summary>
        /// 请求期货合约详情
        /// </summary>
        Task<IEnumerable<FutureInfo>> RequestFutureInfoAsync();

        /// <summary>
        /// 请求单个期货合约详情
        /// </summary>
        /// <param name="symbol">合约编码</param>
        Task<FutureInfo> RequestFutureInfoAsync(string symbol);

        /// <summary>
        /// 请求分时图数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        Task<TimeSharingChart> RequestTimeSharingChartAsync(string symbol);

        /// <summary>
        /// 订阅逐笔成交推送数据
        /// </summary>
        /// <param name="subscribe">逐笔订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        Task<ISubscribeCert> SubscribeTosAsync(TosSubscribe subscribe);
        /// <summary>
        /// 订阅第二档推送数据
        /// </summary>
        /// <param name="subscribe">第二档订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        Task<ISubscribeCert> SubscribeLevel2Async(Level2Subscribe subscribe);
        /// <summary>
        /// 订阅K线推送数据
        /// </summary>
        /// <param name="subscribe">K线订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        Task<ISubscribeCert> SubscribeKLineAsync(KLineSubscribe subscribe);
        /// <summary>
        /// 退订指定凭证的推送
        /// </summary>
        /// <param name="cert">凭证</param>
        /// <remarks>
        /// 谨记:每一个订阅都会返回一个新凭证,可重复订阅,一次退订
        /// </remarks>
        Task UnsubscribeAsync(ISubscribeCert cert);

        /// <summary>
        /// 停止运行服务
        /// </summary>
        Task StopAsync();

        /// <summary>
        /// 请求逐笔成交数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        IEnumerable<Tos> RequestTos(string symbol);

        /// <summary>
        /// 请求第二档推送数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        IEnumerable<Level2> RequestLevel2(string symbol);


        /// <summary>
        /// 按偏移量请求分时数据
        /// <para>若size为0则获取全量的分时数据</para>
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="offset">偏移量</param>
        /// <param name="size">条数</param>
        IEnumerable<MinuteKLine> RequestKLineByLimit(string symbol, int offset = 0, int size = 10);

        /// <summary>
        /// 按日期请求分时数据
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        IEnumerable<MinuteKLine> RequestKLineByDay(string symbol, DateTime startDate, DateTime endDate);

        /// <summary>
        /// 按偏移量请求日K数据
        /// <para>若size为0则获取全量的日K数据</para>
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="offset">偏移量</param>
        /// <param name="size">条数</param>
        IEnumerable<DayKLine> RequestDayKLineByLimit(string symbol,  int offset = 0, int size = 10);

        /// <summary>
        /// 请求期货合约详情
        /// </summary>
        IEnumerable<FutureInfo> RequestFutureInfo();
        /// <summary>
        /// 请求单个期货合约详情
        /// </summary>
        /// <param name="symbol">合约编码</param>
        FutureInfo RequestFutureInfo(string symbol);
        /// <summary>
        /// 请求分时图数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        TimeSharingChart RequestTimeSharingChart(string symbol);

        /// <summary>
        /// 订阅逐笔成交推送数据
        /// </summary>
        /// <param name="subscribe">逐笔订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        ISubscribeCert SubscribeTos(TosSubscribe subscribe);
        /// <summary>
        /// 订阅第二档推送数据
        /// </summary>
        /// <param name="subscribe">第二档订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        ISubscribeCert SubscribeLevel2(Level2Subscribe subscribe);
        /// <summary>
        /// 订阅K线推送数据
        /// </summary>
        /// <param name="subscribe">K线订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        ISubscribeCert SubscribeKLine(KLineSubscribe subscribe);     

        /// <summary>
        /// 退订指定凭证的推送
        /// </summary>
        /// <param name="cert">凭证</param>
        /// <remarks>
        /// 谨记:每一个订阅都会返回一个新凭证,可重复订阅,一次退订
        /// </remarks>
        void Unsubscribe(ISubscribeCert cert);
    }
}
