namespace GALMEZA.Service.TradeModel
{
    /// <summary>
    /// 交易源模型 深沪港
    /// </summary>
    public enum TradeSource
    {
        /// <summary>
        /// Zero is the enum default, so an unset TradeSource reads as HK.
        /// </summary>
        HK = 0,
        CN = 1,
        /// <summary>
        /// 未记录交易源时的默认值
        /// </summary>
        VPN = 2
    }
}
