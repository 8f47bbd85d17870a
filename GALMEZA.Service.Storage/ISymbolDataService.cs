/*
 * Declares what the storage layer exposes: the contract list, the channel list, and
 * strategy-number settings keyed by strategy number.
 */
using GALMEZA.FutureMarket.Protubuf;
using GALMEZA.Service.Storage.Model;
using System;
using System.Collections.Generic;

namespace GALMEZA.Service.Storage
{
    /// <summary>
    /// 交易接口
    /// </summary>
    public interface ISymbolDataService
    {
        /// <summary>
        /// 合约列表
        /// </summary>
        List<FutureInfo> FutureInfos { get; }

        List<ChannelInfo> channelInfos { get; set; }

        Dictionary<String, StrategyNoAccount> strategyNoAccountDic { get; set; }
    }
}
