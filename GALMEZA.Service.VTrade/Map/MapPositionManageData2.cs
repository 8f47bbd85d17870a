/*
 * Deserializes the "model" array of a successful JSON reply into HsPositionManageData2 items. It
 * splits each dealerBasicInfo into alias and account, and turns a null stockCode into an empty
 * string.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapPositionManageData2
    {
        public List<HsPositionManageData2> hsPositionManageData2s { get; set; }

        public MapPositionManageData2(JObject js)
        {
            try
            {
                if (bool.Parse(js["success"].ToString()))
                {

                            hsPositionManageData2s = js["model"].ToObject<List<HsPositionManageData2>>();
                            if (hsPositionManageData2s != null)
                            {
                                foreach (var item in hsPositionManageData2s)
                                {
                                    // Expects the form "Alias(Account)". A null dealerBasicInfo,
                                    // or one without '(', throws, and the catch leaves that item
                                    // and all later ones unprocessed.
                                    var split = item.dealerBasicInfo.Split('(');
                                    item.Account = split[1].Substring(0, split[1].Length - 1);
                                    item.Alias = split[0];
                                    item.stockCode = item.stockCode == null ? "" : item.stockCode;
                                }
                            }

                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
