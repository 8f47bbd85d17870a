/*
 * Implements the mapping contract as one-line forwards: each method builds the matching Map type
 * from the same JObject. All reading, error handling and defaults live in that type's constructor,
 * and each call returns a new object. The class has no fields, so one instance can serve any
 * sequence of replies.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.BossModel;

namespace GALMEZA.Service.VTrade.Map
{
    /// <summary>
    /// Maps each reply kind to its typed result by calling the matching constructor. No parsing
    /// happens here.
    /// </summary>
    public class MapBossData : IMapBossData
    {
        public MapAccountBusiness MapAccountBusinessData(JObject js)
        {
            // All parsing and error swallowing happen in the constructor, so this never throws
            // from a bad reply.
            return new MapAccountBusiness(js);
        }

        public MapAccountDealer MapAccountDealerData(JObject js)
        {
            // A caller should check hsAccountDealers for null before use. If the reply could not
            // be read, the list stays null and the paging figures stay 0.
            return new MapAccountDealer(js);
        }

        public MapHsDealerDetail MapHsDealerDetailData(JObject js)
        {
            return new MapHsDealerDetail(js);
        }

        public MapHsTodayTradeOverview MapHsTodayTradeOverviewData(JObject js)
        {
            // If success is false or a field fails to parse, hsTodayTradeOverview is null, and a
            // parse failure is logged as a warning. A field that is null in the reply becomes 0.
            return new MapHsTodayTradeOverview(js);
        }

        public MapHsTodayDealerTrade MapHsTodayDealerTradeData(JObject js)
        {
            return new MapHsTodayDealerTrade(js);
        }

        public MapHsDealerPosition MapHsDealerPositionData(JObject js)
        {
            return new MapHsDealerPosition(js);
        }

        public MapHsOrder MapHsOrderData(JObject js)
        {
            return new MapHsOrder(js);
        }

        public MapPositionManageData2 MapPositionManageData2Data(JObject js)
        {
            return new MapPositionManageData2(js);
        }

        public MapHsHisProfit MapHsHisProfitData(JObject js)
        {
            return new MapHsHisProfit(js);
        }

        public MapHsHisDealerDetail MapHsHisDealerDetailData(JObject js)
        {
            return new MapHsHisDealerDetail(js);
        }

        public MapHsHisDeliverDetail MapHsHisDeliverDetailData(JObject js)
        {
            return new MapHsHisDeliverDetail(js);
        }

        public MapHsHisStockDetail MapHsHisStockDetailData(JObject js)
        {
            return new MapHsHisStockDetail(js);
        }

        public MapHsHisProfitMonth MapHsHisProfitMonthData(JObject js)
        {
            return new MapHsHisProfitMonth(js);
        }
    }
}
