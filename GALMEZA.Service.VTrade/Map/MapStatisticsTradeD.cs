/*
 * Declares an internal class with no members.
 */
namespace GALMEZA.Service.VTrade.Map
{
    class MapStatisticsTradeD
    {
    }
}
