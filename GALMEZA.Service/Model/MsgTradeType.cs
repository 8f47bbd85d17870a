/*
 * Names the kinds of back-office trade requests as plain enum constants with no explicit values,
 * so they count from 0 in declaration order: AccountBusiness is 0 and AllPageSuccessOrder2, the
 * last of the first group, is 21.
 */
namespace GALMEZA.Service.Model
{
    /// <summary>
    /// 老板端请求类型: the first group names the calls of HsOmsTradeHttp, the second those of
    /// HsOmsTradeHttpNew.
    /// </summary>
    public enum MsgTradeType
    {
        AccountBusiness,
        Fund,
        DealerList,
        DealerDetail,
        DealerTraad,
        PositionManageData2s,
        HsTodayTradeOverview,
        HsPositionManage,
        HsPositionManage2,
        Order,
        Order2,
        Detail,
        HistoryOverView,
        PageDetailByStockCode,
        PageDetailByDealer,
        PageSuccessOrder,
        AllPageSuccessOrder,
        Detail2,
        HistoryOverView2,
        PageDetailByStockCode2,
        PageDetailByDealer2,
        AllPageSuccessOrder2,

        /// <summary>
        /// The second group continues that numbering: HSAccountBusiness is 22 and
        /// HsHisDeliverOrderMonth is 43. Inserting or reordering a member shifts every later value,
        /// which matters wherever these numbers are stored or compared.
        /// </summary>
        HSAccountBusiness,
        HSFund,
        HsAccountDealerData,
        HsDealerDetailData,
        HSProfitData,
        HsPositionManageData2,
        HSTodayTradeOverview,
        HsPositionManageData1,
        HsDealerPositionData,
        HsOrder,
        HsCondintonOrder,
        HsHisProfit,
        HsHisOverView,
        HsHisStockDetail,
        HsHisDealerDetail,
        HsHisDeliverDetail,
        HsHisDeliverOrder,
        HsHisProfitYear,
        HsHisOverViewMonth,
        HsHisStockDetailMonth,
        HsHisDealerDetailMonth,
        HsHisDeliverOrderMonth
    }
}
