/*
 * Declares an internal class with no members yet.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    class HsStatisticsTradeC
    {
    }
}
