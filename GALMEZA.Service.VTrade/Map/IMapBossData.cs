/*
 * Declares the contract that turns one parsed JSON reply into its typed result object. A caller
 * picks the method for the reply kind it requested and reads the fields of the Map object it gets
 * back.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.BossModel;

namespace GALMEZA.Service.VTrade.Map
{
    /// <summary>
    /// One mapping method per reply kind. Each takes the whole parsed reply, including its
    /// "success" flag.
    /// </summary>
    interface IMapBossData
    {
        MapAccountBusiness MapAccountBusinessData(JObject js);
        /// <summary>
        /// The implementation picks the "model" or "page" section by
        /// VTradeLogin.Instance.interfaceType, so that value must already be set when this is
        /// called.
        /// </summary>
        MapAccountDealer MapAccountDealerData(JObject js);
        MapHsDealerDetail MapHsDealerDetailData(JObject js);
        MapHsTodayTradeOverview MapHsTodayTradeOverviewData(JObject js);
        MapHsTodayDealerTrade MapHsTodayDealerTradeData(JObject js);
        MapHsDealerPosition MapHsDealerPositionData(JObject js);
        MapHsOrder MapHsOrderData(JObject js);
        MapPositionManageData2 MapPositionManageData2Data(JObject js);
        MapHsHisProfit MapHsHisProfitData(JObject js);
        MapHsHisDealerDetail MapHsHisDealerDetailData(JObject js);
        MapHsHisDeliverDetail MapHsHisDeliverDetailData(JObject js);
        MapHsHisStockDetail MapHsHisStockDetailData(JObject js);
        MapHsHisProfitMonth MapHsHisProfitMonthData(JObject js);
    }
}
