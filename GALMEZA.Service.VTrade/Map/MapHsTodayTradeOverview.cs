/*
 * Converts a trade-overview JSON reply, whose numbers arrive as strings, into a typed
 * HsTodayTradeOverview. The constructor checks "success" and deserializes "model" into the
 * string-typed HsTodayTradeOverviewStr. It then parses each field, turning a null string into 0.
 * Any parse failure throws away the whole result and logs a warning.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Common.Logs;
using System;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapHsTodayTradeOverview
    {
        public HsTodayTradeOverview hsTodayTradeOverview { get; set; }
        public MapHsTodayTradeOverview(JObject js)
        {
            try
            {
                if (bool.Parse(js["success"].ToString()))
                {
                    // An absent "model" throws here. A JSON null one gives a null obj, which
                    // leaves the result null without logging.
                    HsTodayTradeOverviewStr obj = js["model"].ToObject<HsTodayTradeOverviewStr>();
                    if (obj != null)
                    {
                        hsTodayTradeOverview = new HsTodayTradeOverview();
                        // Only null counts as missing. An empty or non-numeric string throws, and
                        // the catch drops the whole overview.
                        hsTodayTradeOverview.bossAccountId = obj.bossAccountId == null ? 0 : int.Parse(obj.bossAccountId);
                        // channelCode is copied without parsing and may be null.
                        hsTodayTradeOverview.channelCode = obj.channelCode;
                        // decimal.Parse follows the current culture, so which decimal separator it
                        // accepts depends on the machine's settings.
                        hsTodayTradeOverview.dayNetProfit = obj.dayNetProfit == null ? 0 : decimal.Parse(obj.dayNetProfit);
                        hsTodayTradeOverview.monthProfitAndLoss = obj.monthProfitAndLoss == null ? 0 : decimal.Parse(obj.monthProfitAndLoss);
                        // monthTradingAmount and averageTradeAmount are whole numbers: a decimal
                        // value such as "12.5" is cut to 12.
                        hsTodayTradeOverview.monthTradingAmount = obj.monthTradingAmount == null ? 0 : (int)decimal.Parse(obj.monthTradingAmount);
                        hsTodayTradeOverview.monthTradingCount = obj.monthTradingCount == null ? 0 : int.Parse(obj.monthTradingCount);
                        hsTodayTradeOverview.tradingAmount = obj.tradingAmount == null ? 0 : decimal.Parse(obj.tradingAmount);
                        hsTodayTradeOverview.tradingCount = obj.tradingCount == null ? 0 : int.Parse(obj.tradingCount);
                        hsTodayTradeOverview.allocatedBalance = obj.allocatedBalance == null ? 0 : decimal.Parse(obj.allocatedBalance);
                        hsTodayTradeOverview.assetBalance = obj.assetBalance == null ? 0 : decimal.Parse(obj.assetBalance);
                        // The int cast throws OverflowException for values beyond int range, such
                        // as "3000000000", and that nulls the whole overview.
                        hsTodayTradeOverview.averageTradeAmount = obj.averageTradeAmount == null ? 0 : (int)decimal.Parse(obj.averageTradeAmount);
                        hsTodayTradeOverview.averageTradeCount = obj.averageTradeCount == null ? 0 : int.Parse(obj.averageTradeCount);
                        hsTodayTradeOverview.haveDealerCount = obj.haveDealerCount == null ? 0 : int.Parse(obj.haveDealerCount);
                    }
                }
            }
            catch (System.Exception e)
            {
                // Cleared so callers do not receive a half-filled overview. A null result means
                // either a failure or an unsuccessful reply.
                hsTodayTradeOverview = null;
                Logger.Singleton.Warn(string.Format("map今日交易概况异常{0}", e));
            }
        }
    }
}
