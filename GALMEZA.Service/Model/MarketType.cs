namespace GALMEZA.Service.Model
{
    /// <summary>
    /// 市场类型. The files name one market under several spellings; each spelling of the same
    /// market shares one value, stock first, so the default is the Hong Kong stock market.
    /// </summary>
    public enum MarketType
    {
        HK = 0,
        Hk = HK,
        HG = HK,
        HS = HK,
        Hs = HK,
        HkStock = HK,
        HsMarket = HK,
        HsUsStockMarket = HK,
        HnStock = HK,
        Stock = HK,
        StockMarket = HK,
        Fu = 1,
        Futures = Fu,
        FuturesMarket = Fu,
        DM = Fu
    }
}
