/*
 * Reads a dealer-detail JSON reply into three date/value series and one HsDealerDetail. The
 * constructor checks "success", then takes "model" when VTradeLogin.Instance.interfaceType is 1,
 * or "page" otherwise. It reads elements 0 to 3 of that array by position, and each element holds
 * one named key. Errors are swallowed.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using System;
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapHsDealerDetail
    {
        public int pageNo;
        public int pageSize;
        public int totalCount;
        public int totalPages;
        public HsDealerDetail hsDealerDetail { get; set; }
        public List<HsDateValue> dayNetProfits { get; set; }
        public List<HsDateValue> deliverQtys { get; set; }
        public List<HsDateValue> deliverBalances { get; set; }
        public MapHsDealerDetail(JObject js)
        {
            try
            {
                if (bool.Parse(js["success"].ToString()))
                {
                    if (VTradeLogin.Instance.interfaceType == 1)
                    {
                        // Order matters. A short array or a missing key throws, so a gap at
                        // element 2 leaves deliverBalances and hsDealerDetail null while the first
                        // two lists stay filled.
                        dayNetProfits = js["model"][0]["dayNetProfit"].ToObject<List<HsDateValue>>();
                        deliverQtys = js["model"][1]["deliverQty"].ToObject<List<HsDateValue>>();
                        deliverBalances = js["model"][2]["deliverBalance"].ToObject<List<HsDateValue>>();
                        hsDealerDetail = js["model"][3]["dealerDetail"].ToObject<HsDealerDetail>();
                    }
                    else
                    {
                        dayNetProfits = js["page"][0]["dayNetProfit"].ToObject<List<HsDateValue>>();
                        deliverQtys = js["page"][1]["deliverQty"].ToObject<List<HsDateValue>>();
                        deliverBalances = js["page"][2]["deliverBalance"].ToObject<List<HsDateValue>>();
                        hsDealerDetail = js["page"][3]["dealerDetail"].ToObject<HsDealerDetail>();
                    }
                }
            }
            catch (System.Exception)
            {


            }
        }
    }
}
