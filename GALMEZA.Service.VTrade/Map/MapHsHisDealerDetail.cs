/*
 * Reads a paged JSON reply into page counters and a list of HsHisDealerDetail. The constructor
 * checks "success", then chooses "model" when VTradeLogin.Instance.interfaceType is 1, or "page"
 * otherwise. It fills the fields only when that node's text is non-empty. Exceptions are
 * swallowed.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapHsHisDealerDetail
    {
        public int pageNo;
        public int pageSize;
        public int totalCount;
        public int totalPages;
        /// <summary>
        /// Null until a successful reply with a non-empty node has been read.
        /// </summary>
        public List<HsHisDealerDetail> hsHisDealerDetails
        {
            get;
            set;
        }

        public MapHsHisDealerDetail(JObject js)
        {
            try
            {
                if (bool.Parse(js["success"].ToString()))
                {
                    if (VTradeLogin.Instance.interfaceType == 1)
                    {
                        // A JSON null "model" prints as an empty string, so the counters stay 0
                        // and the list stays null. An absent key makes ToString throw instead, and
                        // the catch absorbs that.
                        if (!string.IsNullOrEmpty(js["model"].ToString()))
                        {
                            pageNo = int.Parse(js["model"]["pageNo"].ToString());
                            pageSize = int.Parse(js["model"]["pageSize"].ToString());
                            totalCount = int.Parse(js["model"]["totalCount"].ToString());
                            totalPages = int.Parse(js["model"]["totalPages"].ToString());
                            hsHisDealerDetails = js["model"]["dataList"].ToObject<List<HsHisDealerDetail>>();
                        }
                    }
                    else
                    {
                        // Same empty-text guard, applied to the "page" node.
                        if (!string.IsNullOrEmpty(js["page"].ToString()))
                        {
                            pageNo = int.Parse(js["page"]["pageNo"].ToString());
                            pageSize = int.Parse(js["page"]["pageSize"].ToString());
                            totalCount = int.Parse(js["page"]["totalCount"].ToString());
                            totalPages = int.Parse(js["page"]["totalPages"].ToString());
                            hsHisDealerDetails = js["page"]["dataList"].ToObject<List<HsHisDealerDetail>>();
                        }
                    }
                }
            }
            catch(System.Exception)
            {
               
            }
        }
    }
}
