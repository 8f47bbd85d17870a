namespace GALMEZA.Service.TradeModel.Hs.Risk
{
    /// <summary>
    /// 风控状态弹窗类型. FormNavi names the levels by colour, FrmRiskStatus by message; each
    /// colour shares the value of its message.
    /// </summary>
    public enum HsRiskFrmType
    {
        /// <summary>
        /// 交易权限已开放
        /// </summary>
        RiskWarnOpen = 0,
        GreenSleep = RiskWarnOpen,
        /// <summary>
        /// 预警线，可沽空
        /// </summary>
        RiskWarn = 1,
        YellowCanClick = RiskWarn,
        /// <summary>
        /// 平仓线，不可沽空
        /// </summary>
        RiskColse = 2,
        YellowNotClick = RiskColse,
        /// <summary>
        /// 平仓提醒
        /// </summary>
        RiskColseOrder = 3,
        Red = RiskColseOrder
    }
}
