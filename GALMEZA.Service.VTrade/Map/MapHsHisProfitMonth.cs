/*
 * Builds an HsHisProfit from a JSON reply. The series comes from "model"."dataList", and the total
 * comes from "yearTotalDayNetProfit" as text.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Common.Logs;
using System;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapHsHisProfitMonth
    {
        public HsHisProfit hsHisProfit
        {
            get;
            set;
        }

        public MapHsHisProfitMonth(JObject js)
        {
            try
            {
                if (bool.Parse(js["success"].ToString()))
                {
                    // Created first, so a failure after this leaves a partly filled object rather
                    // than null, and the catch only logs.
                    hsHisProfit = new HsHisProfit();

                    // A null dataList skips the series but the total is still read.
                    if (!string.IsNullOrEmpty(js["model"]["dataList"].ToString()))
                    {
                        hsHisProfit.profitAndLoss = js["model"]["dataList"].ToObject<System.Collections.Generic.List<HsDateValue>>();
                    }

                    hsHisProfit.profitAndLossSum = js["model"]["yearTotalDayNetProfit"].ToString();

                }
            }
            catch (Exception e)
            {

                Logger.Singleton.Warn(string.Format("map历史月盈亏异常{0}", e));
            }
        }
    }
}
