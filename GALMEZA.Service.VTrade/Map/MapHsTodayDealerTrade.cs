/*
 * Reads a paged JSON reply into page counters and a list of HsTodayDealerTrade. After a true
 * "success", it uses "model" when VTradeLogin.Instance.interfaceType is 1, or "page" otherwise.
 * That node is parsed only if its text is non-empty. Exceptions are swallowed without logging.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using System;
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapHsTodayDealerTrade
    {
        public int pageNo;
        public int pageSize;
        public int totalCount;
        public int totalPages;
        /// <summary>
        /// A public field, not a property. It is null until a successful, non-empty reply is read.
        /// </summary>
        public List<HsTodayDealerTrade> hsTodayDealerTrades;
        public MapHsTodayDealerTrade(JObject js)
        {
            try
            {
                if (bool.Parse(js["success"].ToString()))
                {
                    if (VTradeLogin.Instance.interfaceType == 1)
                    {
                        // A JSON null node prints as "" and is skipped. An absent key throws and
                        // is caught.
                        if (!string.IsNullOrEmpty(js["model"].ToString()))
                        {
                            pageNo = int.Parse(js["model"]["pageNo"].ToString());
                            pageSize = int.Parse(js["model"]["pageSize"].ToString());
                            totalCount = int.Parse(js["model"]["totalCount"].ToString());
                            totalPages = int.Parse(js["model"]["totalPages"].ToString());
                            hsTodayDealerTrades = js["model"]["dataList"].ToObject<List<HsTodayDealerTrade>>();
                        }
                    }
                    else
                    {
                        // Same check for "page". If dataList is missing there, the counters are
                        // set but the list stays null.
                        if (!string.IsNullOrEmpty(js["page"].ToString()))
                        {
                            pageNo = int.Parse(js["page"]["pageNo"].ToString());
                            pageSize = int.Parse(js["page"]["pageSize"].ToString());
                            totalCount = int.Parse(js["page"]["totalCount"].ToString());
                            totalPages = int.Parse(js["page"]["totalPages"].ToString());
                            hsTodayDealerTrades = js["page"]["dataList"].ToObject<List<HsTodayDealerTrade>>();
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }


    }
}
