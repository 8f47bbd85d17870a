/*
 * Lists the trade directions; Not, zero, is the default.
 */
namespace GALMEZA.Service.Model
{
    /// <summary>
    /// 成交方向
    /// </summary>
    public enum Side
    {
        Not = 0,
        Buy = 1,
        Sell = 2
    }
}
