/*
 * Deserializes the "model" array of a successful JSON reply into a list of HsDealerPosition. If
 * success is false or anything throws, the list stays null.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using System;
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapHsDealerPosition
    {
        public List<HsDealerPosition> hsDealerPositions { get; set; }
        public MapHsDealerPosition(JObject js)
        {
            try
            {
                if (bool.Parse(js["success"].ToString()))
                {
                    // Both branches read "model", so interfaceType does not change the result.
                    if (VTradeLogin.Instance.interfaceType == 1)
                    {
                        hsDealerPositions = js["model"].ToObject<List<HsDealerPosition>>();
                    }
                    else
                    {
                        hsDealerPositions = js["model"].ToObject<List<HsDealerPosition>>();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
