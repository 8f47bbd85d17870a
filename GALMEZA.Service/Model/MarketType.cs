namespace GALMEZA.Service.Model
{
    /// <summary>
    /// 市场类型. The Hong Kong stock market comes first, so it is the default.
    /// </summary>
    public enum MarketType
    {
        HK = 0,
        Futures = 1
    }
}
