/*
 * Reads a paged order-list JSON reply into page counters and a list of HsOrder, always from
 * "model". Exceptions are swallowed, so callers see 0 counters and a null list when success is
 * false or parsing fails early.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapHsOrder
    {
        public int pageNo;
        public int pageSize;
        public int totalCount;
        public int totalPages;

        public List<HsOrder> hsOrders
        {
            get;
            set;
        }

        public MapHsOrder(JObject js)
        {
            try
            {
                if (bool.Parse(js["success"].ToString()))
                {
                    // Parsing is skipped when "model" is JSON null, since its text is empty.
                    if (!string.IsNullOrEmpty(js["model"].ToString()))
                    {
                        pageNo = int.Parse(js["model"]["pageNo"].ToString());
                        pageSize = int.Parse(js["model"]["pageSize"].ToString());
                        totalCount = int.Parse(js["model"]["totalCount"].ToString());
                        totalPages = int.Parse(js["model"]["totalPages"].ToString());
                        hsOrders = js["model"]["dataList"].ToObject<List<HsOrder>>();

                    }
                }
            }
            catch (System.Exception)
            {

            }
        }
    }

}
