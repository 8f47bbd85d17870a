using System.ComponentModel;
namespace GALMEZA.Service.BossModel.Hs
{
    /// <summary>
    /// 订单状态枚举
    /// </summary>
    public enum HsOrderStatus
    {
        /// <summary>
        /// The Description holds a comma-separated list of raw status codes that this filter
        /// matches; "all" lists codes 1 to 11.
        /// </summary>
        [Description("1,2,3,4,5,6,7,8,9,10,11")]//定义描述
        all = 0,//全部
        /// <summary>
        /// Orders still in progress match status codes 1, 2, 3, 4, 6 and 8.
        /// </summary>
        [Description("1,2,3,4,6,8")]//定义描述
        entrust = 1,//交易中
        /// <summary>
        /// Code 9 is listed under both deliver and cancel, so such an order matches both filters.
        /// </summary>
        [Description("5,9")]//定义描述
        deliver = 4,//成交
        [Description("7,9")]//定义描述
        cancel = 6,//撤单
        /// <summary>
        /// Rejected orders match status codes 10 and 11.
        /// </summary>
        [Description("10,11")]//定义描述
        reject = 10//拒绝
    }
}
