/*
 * Declares an empty public class with no members or constructor.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapPositionManageData1
    {

    }
}
