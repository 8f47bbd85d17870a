/*
 * Wraps two gRPC clients for futures market data: one channel answers one-off queries for K-lines,
 * level-2 and trade-by-trade data, contract details and time-sharing charts, in async and blocking
 * forms, and the other carries a server stream of pushed data. Connecting first fetches a
 * subscribe token, then opens the stream with it; the token sits in rpcSubToken while connected
 * and is cleared on a break, which makes subscribe calls queue their work instead of sending it. A
 * SubscribeManager keyed by certificate holds live subscriptions, supplies the handlers for each
 * pushed message and is what Client_Reconnect resends. Every state assignment raises StateChange.
 */
using Grpc.Core;
using GALMEZA.Common.Logs;
using GALMEZA.FutureMarket.Protubuf;
using GALMEZA.FutureMarket.Protubuf.Rpc;
using GALMEZA.Service.Market.FuturesMarket.ClientImpl;
using GALMEZA.Service.Market.FuturesMarket.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace GALMEZA.Service.Market.FuturesMarket.ServiceImpl
{
    /// <summary>
    /// 期货类型行情服务
    /// </summary>
    public class FuturesMarketService : IFuturesMarketService
    {
        /// <summary>
        /// 请求频道
        /// </summary>
        private Channel queryChannel;

        /// <summary>
        /// 订阅频道
        /// </summary>
        private Channel subscribeChanel;

        /// <summary>
        /// 请求客户端
        /// </summary>
        private QueryMarketService.QueryMarketServiceClient queryClient;

        /// <summary>
        /// 订阅客户端
        /// </summary>
        private SubMarketService.SubMarketServiceClient subscribeClient;

        /// <summary>
        /// 订阅管理类
        /// </summary>
        private SubscribeManager subscribeManager = new SubscribeManager();

        /// <summary>
        /// 订阅流调用实例
        /// </summary>
        private AsyncServerStreamingCall<PushMarketData> subscribeStreamCall;

        /// <summary>
        /// 订阅流的Token
        /// </summary>
        private string rpcSubToken;

        /// <summary>
        /// 记录当和服务器已经断开,而发起的订阅信息,待连接上服务器后将执行此操作
        /// </summary>
        private ConcurrentQueue<SubscribeBase> subPending = new ConcurrentQueue<SubscribeBase>();

        /// <summary>
        /// 记录当和服务器已经断开,而发起的退订信息,待连接上服务器后将执行此操作
        /// </summary>
        private ConcurrentQueue<UnsubscribeRequest> unsubPending = new ConcurrentQueue<UnsubscribeRequest>();

        private readonly FutureMarketOptions options;
        /// <summary>
        /// Wait-for-ready makes a call that starts while its channel is connecting or briefly
        /// failing wait for the channel instead of failing at once with Unavailable. Most calls
        /// here pass it; the token request, the stream call, QueryLv2Async and the blocking
        /// QueryFullFutureInfo do not.
        /// </summary>
        private readonly CallOptions waitReadyCall;

        private ConnectionState _state = ConnectionState.Connecting;
        /// <summary>
        /// 当前服务的连接状态
        /// </summary>
        public ConnectionState State
        {
            get => _state;
            // The setter raises StateChange on every assignment, even when the value is unchanged,
            // and runs the handlers synchronously on the assigning thread.
            private set
            {
                _state = value;
                // The field is written before the event fires, so a handler that reads State sees
                // the new value.
                StateChange?.Invoke(this, _state);
            }
        }

        /// <summary>
        /// 当重连时
        /// </summary>
        public event EventHandler Reconnect;

        /// <summary>
        /// 当状态改变时
        /// </summary>
        public event EventHandler<ConnectionState> StateChange;

        /// <summary>
        /// 期货急行情服务
        /// </summary>
        public FuturesMarketService()
        {
            waitReadyCall = new CallOptions().WithWaitForReady(true);
        }

        /// <summary>
        /// 当重新连接时,需要重新发送订阅信息
        /// </summary>
        private async void Client_Reconnect(object sender, EventArgs e)
        {
            // Runs once a new stream and token exist, so each stored subscription is sent again
            // under the new token. The sends are awaited one at a time, and an exception from one
            // ends this async void handler with no caller to receive it.
            foreach (var subscribe in subscribeManager.Select(m => m.Value))//将已经加入到Manager的订阅信息发送到服务器.
            {
                await SendSubscribeMessageAsync(subscribe);
            }
            await Task.Delay(500);
            // Order matters: stored subscriptions and the 500 ms pause come first, then
            // unsubscribes queued while disconnected, and queued subscriptions come last.
            while (unsubPending.TryDequeue(out var unsub))//发送重连期间发生的退订操作到服务器.
            {
                await subscribeClient.UnsubscribeAsync(unsub, waitReadyCall);
            }
            while (subPending.TryDequeue(out var sub))//处理重连期间发送的订阅操作到服务器.
            {
                // Each queued subscription goes back through SubscribeAsync with the new token
                // set, so it gets the same duplicate check, DropPending and manager registration
                // as a call made while connected.
                await SubscribeAsync(sub);
            }
        }

        /// <summary>
        /// 尝试连接订阅行情的数据流
        /// <para>true:成功;false:失败.</para>
        /// </summary>
        /// <remarks>连接前会先向服务器发送请求订阅Token请求,之后再进行订阅流连接</remarks>
        public async Task<bool> TryConnectStreamAsync()
        {
            try
            {
                // Returns at once when already Open, so a repeated call does not replace a working
                // stream.
                if (State == ConnectionState.Open)
                    return true;

                // Setting Connecting raises StateChange before any network work; a failure below
                // leaves the state at Connecting rather than Broken.
                State = ConnectionState.Connecting;
                // Waits up to 30 seconds for the subscribe channel; passing that deadline throws
                // and ends in the catch below.
                await subscribeChanel.ConnectAsync(DateTime.UtcNow.AddSeconds(30));
                // The token request has a three-minute deadline and no wait-for-ready; the
                // returned token is placed in every later subscribe and unsubscribe request for
                // this stream.
                var resp = await subscribeClient.CreateSubscribeTokenAsync(new SubscribeInitRequest(), null, DateTime.UtcNow.AddMinutes(3));
                rpcSubToken = resp.Token;
                // The previous stream call, if any, is disposed before it is replaced, so only one
                // stream call is held at a time.
                subscribeStreamCall?.Dispose();
                subscribeStreamCall = subscribeClient.BuildConnection(new SubscribeBuilder() { Token = rpcSubToken });
                // Awaiting the response headers waits for the server's answer to the stream
                // request, so Open is set only for a stream the server accepted; a refused stream
                // throws here.
                await subscribeStreamCall.ResponseHeadersAsync;
                State = ConnectionState.Open;
                return true;
            }
            catch (Exception e)
            {
                // No exception leaves this method: every failure is logged at Info level and
                // reported as false, and a message containing "Reached deadline" is logged as a
                // timeout.
                Logger.Singleton.Info(e.Message.Contains("Reached deadline") ? "期货行情订阅流连接超时." : "尝试连接到期货行情订阅流失败", e);
                return false;
            }
        }

        /// <summary>
        /// 监听数据
        /// </summary>
        /// <returns></returns>
        private async Task ListeningDataAsync()
        {
            // Runs until StopAsync has set the state to Closed: it exits when the RpcException or a
            // failed connect attempt then sees Closed.
            while (true)
            {
                // Retries every 500 ms with no limit until a connect attempt succeeds.
                while (true)
                {
                    if (await TryConnectStreamAsync())
                        break;
                    await Task.Delay(500);//连接失败后停顿500毫秒
                    // A retry after StopAsync would overwrite Closed with Connecting.
                    if (State == ConnectionState.Closed)
                        return;
                }
                // Reconnect is raised after every successful connect, the first one included, and
                // runs on the thread pool so its handlers can send subscriptions while this method
                // goes on reading.
                _ = Task.Run(() => Reconnect?.Invoke(this, new EventArgs()));
                var stream = subscribeStreamCall.ResponseStream;
                try
                {
                    // MoveNext completes with false when the server ends the stream and throws
                    // RpcException when the stream breaks or the call is disposed.
                    while (await stream.MoveNext())
                    {
                        var data = stream.Current;
                        // Handlers are found by symbol and by the CLR type of the message's data
                        // case. Each runs on its own thread-pool task, so handlers for successive
                        // messages can run at the same time and out of arrival order.
                        foreach (var func in subscribeManager.GetInvokes(data.Symbol, GetMarketPushType(data.DataCase)))
                            _ = Task.Run(() => func.Invoke(data));
                    }
                    // A stream the server ended normally is handled like a broken one below.
                    throw new RpcException(new Status(StatusCode.Unavailable, "期货行情数据流已被服务器结束"));
                }
                catch (RpcException re)
                {
                    // StopAsync sets Closed before disposing the call, so the exception that
                    // disposal causes ends the listener here instead of counting as a break.
                    if (State == ConnectionState.Closed)
                        return;
                    // Broken raises StateChange, and the outer loop then goes back to
                    // reconnecting.
                    State = ConnectionState.Broken;
                    // With the token cleared, later subscribe calls go to subPending until the
                    // next connect stores a fresh token.
                    rpcSubToken = null;
                    Logger.Singleton.Warn("已和期货行情数据流断开连接", re);
                }
            }
        }

        /// <summary>
        /// 按偏移量请求分时数据
        /// <para>若size为0则获取全量的分时数据</para>
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="offset">偏移量</param>
        /// <param name="size">条数</param>
        public async Task<IEnumerable<MinuteKLine>> RequestKLineByLimitAsync(string symbol, int offset = 0, int size = 10)
        {
            // Offset and size go to the server unchecked; with the defaults the request asks for
            // offset 0, size 10.
            RequestKLineByLimit request = new RequestKLineByLimit
            {
                Symbol = symbol,
                Offset = offset,
                Size = size
            };
            // An RpcException from the server reaches the caller unchanged; only the Datas list of
            // the reply is returned.
            var result = await queryClient.QueryMinKLineByLimitAsync(request, waitReadyCall);
            return result.Datas;
        }

        /// <summary>
        /// 按日期请求分时数据
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        public async Task<IEnumerable<MinuteKLine>> RequestKLineByDayAsync(string symbol, DateTime startDate, DateTime endDate)
        {
            // Only the date part is sent, in yyyy-MM-dd form, so any time of day in startDate or
            // endDate is dropped.
            RequestKLineByDay request = new RequestKLineByDay
            {
                Symbol = symbol,
                StartDate = startDate.ToString("yyyy-MM-dd"),
                EndDate = endDate.ToString("yyyy-MM-dd")
            };
            var result = await queryClient.QueryMinKLineByDayAsync(request, waitReadyCall);
            return result.Datas;
        }

        /// <summary>
        /// 按偏移量请求日K数据
        /// <para>若size为0则获取全量的日K数据</para>
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="offset">偏移量</param>
        /// <param name="size">条数</param>
        public async Task<IEnumerable<DayKLine>> RequestDayKLineByLimitAsync(string symbol, int offset = 0, int size = 10)
        {
            // Uses the same limit request type as the minute query; only the RPC differs, and it
            // returns day K-lines.
            RequestKLineByLimit request = new RequestKLineByLimit
            {
                Symbol = symbol,
                Offset = offset,
                Size = size
            };
            var result = await queryClient.QueryDayKLineByLimitAsync(request, waitReadyCall);
            return result.Datas;
        }

        /// <summary>
        /// 请求第二档推送数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        public async Task<IEnumerable<Level2>> RequestLevel2Async(string symbol)
        {
            RequestL2 request = new RequestL2 { Symbol = symbol };
            // Called without waitReadyCall, so it fails at once with an RpcException if the query
            // channel is not ready, unlike its blocking twin RequestLevel2.
            var res = await queryClient.QueryLv2Async(request);
            return res.Datas;
        }

        /// <summary>
        /// 请求逐笔成交数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        public async Task<IEnumerable<Tos>> RequestTosAsync(string symbol)
        {
            RequestTos request = new RequestTos { Symbol = symbol };
            var res = await queryClient.QueryTosAsync(request, waitReadyCall);
            return res.Data;
        }

        /// <summary>
        /// 请求期货合约详情
        /// </summary>
        public async Task<IEnumerable<FutureInfo>> RequestFutureInfoAsync()
        {
            var result = await queryClient.QueryFullFutureInfoAsync(new RequestAllFuture(), waitReadyCall);
            return result.Datas;
        }

        /// <summary>
        /// 请求单个期货合约详情
        /// </summary>
        /// <param name="symbol">合约编码</param>
        public async Task<FutureInfo> RequestFutureInfoAsync(string symbol)
        {
            RequestFuture request = new RequestFuture { Symbol = symbol };
            // Only a NotFound status becomes null; any other RpcException reaches the caller.
            try
            {
                return await queryClient.QueryFutureInfoAsync(request, waitReadyCall);
            }
            catch (RpcException e) when (e.StatusCode == StatusCode.NotFound)
            {
                return null;
            }
        }

        /// <summary>
        /// 请求分时图数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        public async Task<TimeSharingChart> RequestTimeSharingChartAsync(string symbol)
        {
            RequestTimeChart request = new RequestTimeChart { Symbol = symbol };
            var charts = await queryClient.QueryKLineTimeSharingChartAsync(request, waitReadyCall);
            // The previous close goes through Convert.ToDecimal, and each bucket's start and end
            // strings are parsed with DateTime.Parse under the current culture. ToArray runs that
            // parsing now, so a malformed time throws FormatException from this method rather than
            // later during enumeration.
            var result = new TimeSharingChart
            {
                Symbol = charts.Symbol,
                Datas = charts.Datas,
                PerClosePrice = Convert.ToDecimal(charts.PreClosePrice),
                TimeBuckets = charts.Times.Select(m => (DateTime.Parse(m.Start), DateTime.Parse(m.End))).ToArray()
            };
            return result;
        }

        /// <summary>
        /// 订阅K线推送数据
        /// </summary>
        /// <param name="subscribe">K线订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        public Task<ISubscribeCert> SubscribeKLineAsync(KLineSubscribe subscribe)
        {
            // All three typed subscribe methods lead into SubscribeAsync; the subscription's own
            // SubscribeType tells the server what to push.
            return SubscribeAsync(subscribe);
        }

        /// <summary>
        /// 订阅第二档推送数据
        /// </summary>
        /// <param name="subscribe">第二档订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        public Task<ISubscribeCert> SubscribeLevel2Async(Level2Subscribe subscribe)
        {
            return SubscribeAsync(subscribe);
        }

        /// <summary>
        /// 订阅逐笔数据推送数据
        /// </summary>
        /// <param name="subscribe">逐笔订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        public Task<ISubscribeCert> SubscribeTosAsync(TosSubscribe subscribe)
        {
            return SubscribeAsync(subscribe);
        }

        /// <summary>
        /// 发送订阅信息到服务器
        /// <para>会检查订阅信息是否以及存在于管理类,如果已经存在则忽略</para>
        /// <para>会检查是否存在相同的订阅类型,如果是执行退订操作</para>
        /// </summary>
        private async Task<ISubscribeCert> SubscribeAsync(SubscribeBase subscribe)
        {
            // A null certificate throws before any state changes; the certificate is the key for
            // the manager, for DropPending and for every later unsubscribe.
            if (subscribe.Certificate is null)
                throw new ArgumentNullException(nameof(subscribe.Certificate), "退订Token不能为空");

            // With no token the subscription is only queued and its certificate returned at once,
            // with no server confirmation; Client_Reconnect later passes it back through this
            // method.
            if (rpcSubToken == null)//还未建立连接，加入listPending等待连接成功后再订阅.
            {
                subPending.Enqueue(subscribe);
                return subscribe.Certificate;
            }

            // A certificate already in the manager means this subscription is live, so a repeated
            // call sends nothing and returns the same certificate.
            if (subscribeManager.Find(subscribe.Certificate, out _))//已经存在相同的订阅信息，无需操作
                return subscribe.Certificate;

            // UnsubscribeAsync runs DropPending first, so a still-queued subscription with this
            // certificate is discarded and Client_Reconnect cannot send it a second time.
            await UnsubscribeAsync(subscribe.Certificate);//订阅新的类型会先退订同类型的数据

            // The subscription enters the manager before the server is asked. If sending throws,
            // it stays registered, the exception reaches the caller, and Client_Reconnect will
            // send it again after a reconnect.
            if (subscribeManager.Add(subscribe, out _))
            {
                await SendSubscribeMessageAsync(subscribe);
            }
            return subscribe.Certificate;
        }

        /// <summary>
        /// 退订指定凭证的推送
        /// </summary>
        /// <param name="cert">凭证</param>
        /// <remarks>
        /// 谨记:每一个订阅都会返回一个新凭证,可重复订阅,一次退订
        /// </remarks>
        public async Task UnsubscribeAsync(ISubscribeCert cert)
        {
            // Repeated unsubscribes are harmless.
            DropPending(cert);
            // Only a certificate the manager held leads to server requests; an unknown or already
            // removed certificate does nothing beyond DropPending.
            if (subscribeManager.Remove(cert, out var subscribe, out _))
            {
                foreach (var symbol in subscribe.StockSymbols)
                {
                    var request = new UnsubscribeRequest
                    {
                        Symbol = symbol,
                        Token = rpcSubToken,
                        Type = subscribe.SubscribeType
                    };
                    if (rpcSubToken == null)
                    {
                        unsubPending.Enqueue(request);
                    }
                    else
                    {
                        var res = await subscribeClient.UnsubscribeAsync(request, waitReadyCall);
                        // A rejected unsubscribe is only logged, with every symbol of the
                        // subscription, and the remaining symbols are still sent; the subscription
                        // is already out of the manager either way.
                        if (!res.Success)//退订不成功
                        {
                            string symbols = string.Join(",", subscribe.StockSymbols);
                            Logger.Singleton.Error($"在退订[{symbols}]时,发生错误:{res.Message}");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 停止运行服务
        /// </summary>
        public Task StopAsync()
        {
            // Closed is set before the stream call is disposed, so ListeningDataAsync stops when
            // it sees the resulting exception instead of reconnecting.
            State = ConnectionState.Closed;
            subscribeStreamCall?.Dispose();
            // Both channels shut down in parallel; the returned task completes once both have
            // finished.
            var task1 = queryChannel.ShutdownAsync();
            var task2 = subscribeChanel.ShutdownAsync();
            return Task.WhenAll(task1, task2);
        }

        /// <summary>
        /// 发送连接并订阅指定类型的数据至服务器
        /// <para>在此方法中，会循环的发送每一个行情代码到服务器</para>
        /// <para>某一个代码订阅失败并不会影响其他代码的订阅</para>
        /// <para>最后会将所有失败的代码上报异常消息</para>
        /// </summary>
        /// <exception cref="MarketServiceException">订阅行情时发生错误</exception>
        private async Task SendSubscribeMessageAsync(SubscribeBase subscribe)
        {
            List<MarketServiceException> innerExceptions = null;
            // An empty symbol list sends nothing and throws nothing.
            foreach (var symbol in subscribe.StockSymbols)
            {
                var request = new SubscribeRequest
                {
                    Symbol = symbol,
                    Token = rpcSubToken,
                    Type = subscribe.SubscribeType
                };
                // Symbols are sent one by one, in order, with the current token; an RpcException
                // from the call itself is not caught and skips the remaining symbols.
                var res = await subscribeClient.SubscribeAsync(request, waitReadyCall);
                if (!res.Success)
                {
                    MarketServiceException innerEx = new MarketServiceException(res.Message);
                    // A one-symbol subscription throws its MarketServiceException directly; with
                    // several symbols, failures are collected so the rest are still sent. Example:
                    // for symbols A, B and C with B rejected, A and C are sent, then an
                    // AggregateException holding one inner exception is thrown.
                    if (subscribe.StockSymbols.Length == 1)
                        throw innerEx;
                    if (innerExceptions is null)
                        innerExceptions = new List<MarketServiceException>();
                    innerExceptions.Add(innerEx);
                }
            }
            if (!(innerExceptions is null))
            {
                throw new AggregateException("在订阅期货行情时出现一个或多个错误", innerExceptions);
            }
        }

        /// <summary>
        /// 根据类型获取推送数据类型
        /// </summary>
        private Type GetMarketPushType(PushMarketData.DataOneofCase dataCase)
        {
            // The returned type and the symbol together select handlers in the manager. Any other
            // case, an empty oneof included, throws InvalidCastException, and because
            // ListeningDataAsync catches only RpcException, that exception leaves its read loop.
            switch (dataCase)
            {
                case PushMarketData.DataOneofCase.Kline: return typeof(MinuteKLine);
                case PushMarketData.DataOneofCase.Level2: return typeof(PushLevel2);
                case PushMarketData.DataOneofCase.Tos: return typeof(Tos);
                default:
                    throw new InvalidCastException($"{nameof(PushMarketData.DataOneofCase)}:{dataCase}转换未实现");
            }
        }

        /// <summary>
        /// 请求逐笔成交数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        public IEnumerable<Tos> RequestTos(string symbol)
        {
            RequestTos request = new RequestTos { Symbol = symbol };
            // Blocking counterpart of RequestTosAsync; the calling thread waits the whole time,
            // including while wait-for-ready holds the call for the channel.
            var res = queryClient.QueryTos(request, waitReadyCall);
            return res.Data;
        }

        /// <summary>
        /// 请求第二档推送数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        public IEnumerable<Level2> RequestLevel2(string symbol)
        {
            RequestL2 request = new RequestL2 { Symbol = symbol };
            // Unlike RequestLevel2Async, this blocking form passes waitReadyCall.
            var res = queryClient.QueryLv2(request, waitReadyCall);
            return res.Datas;
        }

        /// <summary>
        /// 按偏移量请求分时数据
        /// <para>若size为0则获取全量的分时数据</para>
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="offset">偏移量</param>
        /// <param name="size">条数</param>
        public IEnumerable<MinuteKLine> RequestKLineByLimit(string symbol, int offset = 0, int size = 10)
        {
            RequestKLineByLimit request = new RequestKLineByLimit() { Symbol = symbol, Offset = offset, Size = size };
            var result = queryClient.QueryMinKLineByLimit(request, waitReadyCall);
            return result.Datas;
        }

        /// <summary>
        /// 按日期请求分时数据
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        public IEnumerable<MinuteKLine> RequestKLineByDay(string symbol, DateTime startDate, DateTime endDate)
        {
            // As in the async form, only the date part is sent and any time of day is dropped.
            string startDateStr = startDate.ToString("yyyy-MM-dd");
            string endDateStr = endDate.ToString("yyyy-MM-dd");
            RequestKLineByDay request = new RequestKLineByDay() { Symbol = symbol, StartDate = startDateStr, EndDate = endDateStr };
            var result = queryClient.QueryMinKLineByDay(request, waitReadyCall);
            return result.Datas;
        }

        /// <summary>
        /// 按偏移量请求日K数据
        /// <para>若size为0则获取全量的日K数据</para>
        /// </summary>
        /// <param name="symbol">代码</param>
        /// <param name="offset">偏移量</param>
        /// <param name="size">条数</param>
        /// <returns></returns>
        public IEnumerable<DayKLine> RequestDayKLineByLimit(string symbol, int offset = 0, int size = 10)
        {
            RequestKLineByLimit request = new RequestKLineByLimit { Symbol = symbol, Offset = offset, Size = size };
            var result = queryClient.QueryDayKLineByLimit(request, waitReadyCall);
            return result.Datas;
        }

        /// <summary>
        /// 请求期货合约详情
        /// </summary>
        public IEnumerable<FutureInfo> RequestFutureInfo()
        {
            // Explicit null headers, a null deadline and a default cancellation token mean no
            // wait-for-ready and no time limit, unlike RequestFutureInfoAsync, which passes
            // waitReadyCall.
            var result = queryClient.QueryFullFutureInfo(new RequestAllFuture(), null, null, default);
            return result.Datas;
        }

        /// <summary>
        /// 请求单个期货合约详情
        /// </summary>
        /// <param name="symbol">合约编码</param>
        public FutureInfo RequestFutureInfo(string symbol)
        {
            RequestFuture request = new RequestFuture { Symbol = symbol };
            // As in the async form, NotFound becomes null and any other RpcException reaches the
            // caller.
            try
            {
                return queryClient.QueryFutureInfo(request, waitReadyCall);
            }
            catch (RpcException e) when (e.StatusCode == StatusCode.NotFound)
            {
                return null;
            }
        }

        /// <summary>
        /// 请求分时图数据
        /// </summary>
        /// <param name="symbol">合约代码</param>
        public TimeSharingChart RequestTimeSharingChart(string symbol)
        {
            RequestTimeChart request = new RequestTimeChart { Symbol = symbol };
            var charts = queryClient.QueryKLineTimeSharingChart(request, waitReadyCall);
            // DateTime.Parse runs inside ToArray here, so a malformed bucket time throws
            // FormatException from this call.
            TimeSharingChart result = new TimeSharingChart
            {
                Symbol = charts.Symbol,
                PerClosePrice = Convert.ToDecimal(charts.PreClosePrice),
                Datas = charts.Datas,
                TimeBuckets = charts.Times.Select(m => (DateTime.Parse(m.Start), DateTime.Parse(m.End))).ToArray()
            };
            return result;
        }

        /// <summary>
        /// 订阅逐笔成交推送数据
        /// </summary>
        /// <param name="subscribe">逐笔订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        public ISubscribeCert SubscribeTos(TosSubscribe subscribe)
        {
            // The three blocking subscribe methods all lead into Subscribe, which blocks the
            // caller on each server request.
            return Subscribe(subscribe);
        }

        /// <summary>
        /// 订阅第二档推送数据
        /// </summary>
        /// <param name="subscribe">第二档订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        public ISubscribeCert SubscribeLevel2(Level2Subscribe subscribe)
        {
            return Subscribe(subscribe);
        }

        /// <summary>
        /// 订阅K线推送数据
        /// </summary>
        /// <param name="subscribe">K线订阅信息类</param>
        /// <returns>订阅成功返回同一个订阅凭证</returns>
        public ISubscribeCert SubscribeKLine(KLineSubscribe subscribe)
        {
            return Subscribe(subscribe);
        }

        /// <summary>
        /// 发送订阅信息到服务器
        /// <para>会检查订阅信息是否以及存在于管理类,如果已经存在则忽略</para>
        /// <para>会检查是否存在相同的订阅类型,如果是执行退订操作</para>
        /// </summary>
        private ISubscribeCert Subscribe(SubscribeBase subscribe)
        {
            // Follows the same steps as SubscribeAsync in the same order: null check, queue while
            // disconnected, duplicate check, dropping queued copies, registration, then sending.
            if (subscribe.Certificate is null)
                throw new ArgumentNullException(nameof(subscribe.Certificate), "退订Token不能为空");

            if (rpcSubToken == null)//还未建立连接，加入listPending等待连接成功后再订阅.
            {
                subPending.Enqueue(subscribe);
                return subscribe.Certificate;
            }

            if (subscribeManager.Find(subscribe.Certificate, out _))//已经存在相同的订阅信息，无需操作
                return subscribe.Certificate;

            // The blocking Unsubscribe starts with DropPending, which removes queued subscriptions
            // carrying this certificate before the new one is registered.
            Unsubscribe(subscribe.Certificate);//订阅新的类型会先退订同类型的数据

            // Registration comes before sending, so a send that throws leaves the subscription in
            // the manager.
            if (subscribeManager.Add(subscribe, out _))
            {
                SendSubscribeMessage(subscribe);
            }
            return subscribe.Certificate;
        }

        /// <summary>
        /// Drops the certificate's subscriptions still queued in subPending, so the reconnect does
        /// not send them.
        /// </summary>
        private void DropPending(ISubscribeCert cert)
        {
            // The count is taken once, so each item present at the start is dequeued at most once
            // and survivors are re-enqueued in their original order. Example: queue a(X), b(Y),
            // c(X) with cert X gives n = 3; a and c are dropped, b is re-enqueued, leaving b.
            for (var n = subPending.Count; n > 0 && subPending.TryDequeue(out var pending); n--)
                if (!Equals(pending.Certificate, cert))
                    subPending.Enqueue(pending);
        }

        /// <summary>
        /// 退订指定凭证的推送
        /// </summary>
        /// <param name="cert">凭证</param>
        /// <remarks>
        /// 谨记:每一个订阅都会返回一个新凭证,可重复订阅,一次退订
        /// </remarks>
        public void Unsubscribe(ISubscribeCert cert)
        {
            DropPending(cert);
            // Only a certificate the manager held produces requests; an unknown one does nothing
            // beyond DropPending.
            if (subscribeManager.Remove(cert, out var subscribe, out _))
            {
                foreach (var symbol in subscribe.StockSymbols)
                {
                    var request = new UnsubscribeRequest
                    {
                        Symbol = symbol,
                        Token = rpcSubToken,
                        Type = subscribe.SubscribeType
                    };
                    if (rpcSubToken == null)
                    {
                        unsubPending.Enqueue(request);
                        continue;
                    }
                    // A blocking call for each symbol; a rejection is only logged and the loop
                    // goes on, so the caller never sees it.
                    var res = subscribeClient.Unsubscribe(request, waitReadyCall);
                    if (!res.Success)//退订不成功
                    {
                        string symbols = string.Join(",", subscribe.StockSymbols);
                        Logger.Singleton.Error($"在退订[{symbols}]时,发生错误:{res.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// 发送连接并订阅指定类型的数据至服务器
        /// <para>在此方法中，会循环的发送每一个行情代码到服务器</para>
        /// <para>某一个代码订阅失败并不会影响其他代码的订阅</para>
        /// <para>最后会将所有失败的代码上报异常消息</para>
        /// </summary>
        /// <exception cref="MarketServiceException">订阅行情时发生错误</exception>
        private void SendSubscribeMessage(SubscribeBase subscribe)
        {
            List<MarketServiceException> innerExceptions = null;
            foreach (var symbol in subscribe.StockSymbols)
            {
                var request = new SubscribeRequest
                {
                    Symbol = symbol,
                    Token = rpcSubToken,
                    Type = subscribe.SubscribeType
                };
                // An RpcException from this blocking call is not caught and skips the remaining
                // symbols.
                var res = subscribeClient.Subscribe(request, waitReadyCall);
                if (!res.Success)
                {
                    MarketServiceException innerEx = new MarketServiceException(res.Message);
                    // The same rule as SendSubscribeMessageAsync: one symbol throws its
                    // MarketServiceException directly, and several symbols are all tried before
                    // one AggregateException is thrown.
                    if (subscribe.StockSymbols.Length == 1)
                        throw innerEx;
                    if (innerExceptions is null)
                        innerExceptions = new List<MarketServiceException>();
                    innerExceptions.Add(innerEx);
                }
            }
            if (!(innerExceptions is null))
            {
                throw new AggregateException("在订阅期货行情时出现一个或多个错误", innerExceptions);
            }
        }

        /// <summary>
        /// 服务单例
        /// </summary>
        public static FuturesMarketService Instance { get; } = new FuturesMarketService();
    }
}
