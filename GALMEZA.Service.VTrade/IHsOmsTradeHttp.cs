/*
 * Declares one method that returns a message object for a market area, trade type and parameter
 * list.
 */
using GALMEZA.Service.Model;
using GALMEZA.Service.VTrade.BossModel;

namespace GALMEZA.Service.VTrade
{
    public interface IHsOmsTradeHttp
    {
        object GetMsg(MarketType area, MsgTradeType tradeType, params object[] param);
    }
}
