/*
 * Turns a paged dealer-list JSON reply into page counters and a list of HsAccountDealer items. The
 * constructor does all the work. It checks the "success" flag and takes the "model" node when
 * VTradeLogin.Instance.interfaceType is 1, or the "page" node otherwise. From that node it reads
 * four paging numbers and dataList, then splits each item's dealerBasicInfo into alias and
 * account. Any exception is swallowed, so a caller gets whatever was set before the failure.
 */
using Newtonsoft.Json.Linq;
using GALMEZA.Service.BossModel.Hs;
using GALMEZA.Service.VTrade.BossModel;
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.Map
{
    public class MapAccountDealer
    {
        /// <summary>
        /// Paging values stay 0 when success is false or parsing fails before they are reached.
        /// </summary>
        public int pageNo;
        public int pageSize;
        public int totalCount;
        public int totalPages;
        public List<HsAccountDealer> hsAccountDealers { get; set; }
        public AccountDealer accountDealer { get; set; }

        public MapAccountDealer(JObject js)
        {
            try
            {
                // A missing "success" key or a non-boolean value throws here and lands in the
                // empty catch.
                if (bool.Parse(js["success"].ToString()))
                {
                    if (VTradeLogin.Instance.interfaceType == 1)
                    {
                        pageNo = int.Parse(js["model"]["pageNo"].ToString());
                        pageSize = int.Parse(js["model"]["pageSize"].ToString());
                        totalCount = int.Parse(js["model"]["totalCount"].ToString());
                        totalPages = int.Parse(js["model"]["totalPages"].ToString());
                        // A JSON null dataList gives a null list, which the check below skips.
                        hsAccountDealers = js["model"]["dataList"].ToObject<List<HsAccountDealer>>();
                        if (hsAccountDealers != null)
                        {
                            foreach (var item in hsAccountDealers)
                            {
                                // dealerBasicInfo is split on '(', so "Alias(Account)" gives Alias
                                // "Alias" and Account "Account" once the last character is
                                // dropped. With no '(' only the alias is set.
                                var splitstr = (item.dealerBasicInfo ?? "").Split('(');
                                item.Alias = splitstr[0];
                                // If nothing follows '(', Substring gets length -1 and throws,
                                // which leaves this item's account and all later items unsplit.
                                if (splitstr.Length > 1)
                                    item.Account = splitstr[1].Substring(0, splitstr[1].Length - 1);
                            }
                        }
                    }
                    else
                    {
                        pageNo = int.Parse(js["page"]["pageNo"].ToString());
                        pageSize = int.Parse(js["page"]["pageSize"].ToString());
                        totalCount = int.Parse(js["page"]["totalCount"].ToString());
                        totalPages = int.Parse(js["page"]["totalPages"].ToString());
                        hsAccountDealers = js["page"]["dataList"].ToObject<List<HsAccountDealer>>();
                        if (hsAccountDealers != null)
                        {
                            foreach (var item in hsAccountDealers)
                            {
                                // Same split as in the "model" branch above.
                                var splitstr = (item.dealerBasicInfo ?? "").Split('(');
                                item.Alias = splitstr[0];
                                if (splitstr.Length > 1)
                                    item.Account = splitstr[1].Substring(0, splitstr[1].Length - 1);
                            }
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
