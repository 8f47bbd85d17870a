namespace GALMEZA.Service.TradeModel.Hs.Risk
{
    /// <summary>
    /// 风控状态弹窗类型
    /// </summary>
    public enum HsRiskFrmType
    {
        /// <summary>
        /// 交易权限已开放
        /// </summary>
        RiskWarnOpen = 0,
        /// <summary>
        /// 预警线，可沽空
        /// </summary>
        RiskWarn = 1,
        /// <summary>
        /// 平仓线，不可沽空
        /// </summary>
        RiskColse = 2,
        /// <summary>
        /// 平仓提醒
        /// </summary>
        RiskColseOrder = 3
    }
}
