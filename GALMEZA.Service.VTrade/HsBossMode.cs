/*
 * Holds the three lists that make up one set of boss-side trading data: position records of two
 * kinds and account dealers.
 */
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.VTrade.BossModel;
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade
{
    public class HsBossMode
    {
        public List<TradePositionB> TradePositionListB;
        public List<TradePositionC> TradePositionListC;
        public List<HsAccountDealer> AccountDealerList;
    }
}
