/*
 * Reads a paged JSON reply into page counters and a list of HsHisStockDetail. After a true
 * "success", it uses "model" when VTradeLogin.Instance.interfaceType is 1, or "page" otherwise.
 * That node is parsed only if its text is non-empty. All exceptions are swallowed, so partial
 * results can remain.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapHsHisStockDetail
    {
        public int pageNo;
        public int pageSize;
        public int totalCount;
        public int totalPages;
        /// <summary>
        /// Stays null when success is false, the node is empty, or parsing fails before dataList.
        /// </summary>
        public List<HsHisStockDetail> hsHisStockDetails
        {
            get;
            set;
        }

        public MapHsHisStockDetail(JObject js)
        {
            try
            {
                if (bool.Parse(js["success"].ToString()))
                {
                    if (VTradeLogin.Instance.interfaceType == 1)
                    {
                        // A JSON null "model" gives empty text, so nothing is parsed. An absent
                        // key throws instead and is caught.
                        if (!string.IsNullOrEmpty(js["model"].ToString()))
                        {
                            pageNo = int.Parse(js["model"]["pageNo"].ToString());
                            pageSize = int.Parse(js["model"]["pageSize"].ToString());
                            totalCount = int.Parse(js["model"]["totalCount"].ToString());
                            totalPages = int.Parse(js["model"]["totalPages"].ToString());
                            hsHisStockDetails = js["model"]["dataList"].ToObject<List<HsHisStockDetail>>();
                        }
                    }
                    else
                    {
                        // Same guard for "page", which holds the same four counters and dataList.
                        if (!string.IsNullOrEmpty(js["page"].ToString()))
                        {
                            pageNo = int.Parse(js["page"]["pageNo"].ToString());
                            pageSize = int.Parse(js["page"]["pageSize"].ToString());
                            totalCount = int.Parse(js["page"]["totalCount"].ToString());
                            totalPages = int.Parse(js["page"]["totalPages"].ToString());
                            hsHisStockDetails = js["page"]["dataList"].ToObject<List<HsHisStockDetail>>();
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
