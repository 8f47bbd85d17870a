/*
 * Builds an HsHisProfit from a JSON reply. The series comes from
 * "model"."dayNetProfitAndLoss"."dayNetProfit", and the sum comes from "monthNetProfitAndLoss" as
 * raw text.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Common.Logs;
using System;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapHsHisProfit
    {
        public HsHisProfit hsHisProfit
        {
            get;
            set;
        }

        public MapHsHisProfit(JObject js)
        {
            try
            {
                if (bool.Parse(js["success"].ToString()))
                {
                    // Created before any parsing, so an exception after this leaves a partly
                    // filled object, not null.
                    hsHisProfit = new HsHisProfit();

                    if (!string.IsNullOrEmpty(js["model"]["dayNetProfitAndLoss"].ToString()))
                    {
                        hsHisProfit.profitAndLoss = js["model"]["dayNetProfitAndLoss"]["dayNetProfit"].ToObject<System.Collections.Generic.List<HsDateValue>>();
                    }

                    // The token's text is kept as-is, so a number 12.5 becomes "12.5".
                    hsHisProfit.profitAndLossSum = js["model"]["monthNetProfitAndLoss"].ToString();

                }
            }
            catch (Exception e)
            {

                Logger.Singleton.Warn(string.Format("map历史日盈亏异常{0}", e));
            }
        }
    }
}
