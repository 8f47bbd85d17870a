/*
 * Reads a paged JSON reply into page counters and a list of HsHisDeliverDetail, always from the
 * "model" node whatever the interface type. Exceptions are swallowed, which leaves whatever was
 * set before the failure.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapHsHisDeliverDetail
    {
        public int pageNo;
        public int pageSize;
        public int totalCount;
        public int totalPages;
        public List<HsHisDeliverDetail> hsHisDeliverDetails
        {
            get;
            set;
        }

        public MapHsHisDeliverDetail(JObject js)
        {
            try
            {
                if (bool.Parse(js["success"].ToString()))
                {
                    // A JSON null "model" has empty text, so parsing is skipped and the counters
                    // stay 0.
                    if (!string.IsNullOrEmpty(js["model"].ToString()))
                    {
                        pageNo = int.Parse(js["model"]["pageNo"].ToString());
                        pageSize = int.Parse(js["model"]["pageSize"].ToString());
                        totalCount = int.Parse(js["model"]["totalCount"].ToString());
                        totalPages = int.Parse(js["model"]["totalPages"].ToString());
                        hsHisDeliverDetails = js["model"]["dataList"].ToObject<List<HsHisDeliverDetail>>();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
