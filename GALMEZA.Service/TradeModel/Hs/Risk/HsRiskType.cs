namespace GALMEZA.Service.TradeModel.Hs.Risk
{
    /// <summary>
    /// 触发风控的参数类型
    /// </summary>
    public enum HsRiskType
    {
        /// <summary>
        /// 今日亏损
        /// </summary>
        DaiLoss,
        /// <summary>
        /// 本周亏损
        /// </summary>
        WeekLoss,
        /// <summary>
        /// 顶部回落
        /// </summary>
        TopFallBack
    }
}
