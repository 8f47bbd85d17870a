/*
 * Converts the account-business reply, whose figures arrive as strings, into an HsAccountBusiness
 * with numeric fields. Missing figures become zero, and any failure leaves no result.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.VTrade.BossModel;
using GALMEZA.Common.Logs;

using System;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapAccountBusiness
    {
        /// <summary>
        /// Stays null when success is false, when the model node is null, or when any conversion
        /// throws.
        /// </summary>
        public HsAccountBusiness accountBusiness;
        public StatisticsTradeB statisticsTradeB { get; set; }
        public MapAccountBusiness(JObject js)
        {
            try
            {
                // A missing success key throws here and is handled by the catch.
                if (bool.Parse(js["success"].ToString()))
                {
                    HsAccountBusinessStr model = js["model"].ToObject<HsAccountBusinessStr>();
                    if (model != null)
                    {
                        accountBusiness = new HsAccountBusiness();
                        accountBusiness.channelCode = model.channelCode;
                        // A null string becomes zero; otherwise it is parsed with the current
                        // culture. For example, "12.50" gives 12.50m and null gives 0, while text
                        // such as "abc" throws FormatException.
                        accountBusiness.dayNetProfit = model.dayNetProfit == null ? decimal.Zero : decimal.Parse(model.dayNetProfit);
                        accountBusiness.monthProfitAndLoss = model.monthProfitAndLoss == null ? decimal.Zero : decimal.Parse(model.monthProfitAndLoss);
                        accountBusiness.monthTradingAmount = model.monthTradingAmount == null ? decimal.Zero : decimal.Parse(model.monthTradingAmount);
                        // Counts use int.Parse, so a string such as "3.0" fails the whole mapping.
                        accountBusiness.monthTradingCount = model.monthTradingCount == null ? 0 : int.Parse(model.monthTradingCount);
                        accountBusiness.tradingAmount = model.tradingAmount == null ? decimal.Zero : decimal.Parse(model.tradingAmount);
                        accountBusiness.tradingCount = model.tradingCount == null ? 0 : int.Parse(model.tradingCount);
                    }
                }
            }
            catch (Exception e)
            {
                // A reply that does not map gives no figures rather than a half-filled set.
                accountBusiness = null;
                Logger.Singleton.Warn(string.Format("map账户业务异常{0}", e));
            }


        }
    }


}
