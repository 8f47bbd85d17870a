/*
 * Formats a historical deal record for display. It adds a padded name-and-account label and a
 * shortened deal time. It also derives a settlement amount from the C-side total fee and the deal
 * balance.
 */
using System;

namespace GALMEZA.Service.VTrade.BossModel
{
    /// <summary>
    /// 成交记录
    /// </summary>
    public class TurnoverRecord_His : RealdeliverB
    {
        /// <summary>
        /// 账户姓名（带格式）
        /// </summary>
        public string AccNName
        {
            get
            {
                // This uses the same padding as Traders_His, and a null Alias throws here too.
                if (Alias.Length > 2)
                {
                    return Alias + "(" + Account + ")";
                }
                else
                {
                    return "   " + Alias + "(" + Account + ")";
                }
            }
        }
        /// <summary>
        /// 总费用（带格式）
        /// </summary>
        public new string FeeTotal2C { get { return base.FeeTotal2C.ToString("N2"); } }
        /// <summary>
        /// 交易时间（带格式）
        /// </summary>
        public string DeliverTimeEx
        {
            get 
            {
                DateTime dt;
                // TryParse follows the current culture; text it cannot parse, such as "n/a", comes
                // back unchanged instead of throwing.
                if (DateTime.TryParse(this.DeliverTime,out dt))
                {
                    return dt.ToString("MM-dd HH:mm:ss");
                }
                return DeliverTime;
            }
        }
        /// <summary>
        /// 结算资金
        /// </summary>
        public decimal ClearFee 
        {
            get
            {
                // Only the exact string "买" counts as a buy, so a fee of 10 and a balance of 1000
                // gives 1010.
                if (EntrustSide=="买")
                {
                    return base.FeeTotal2C + DeliverBalance;
                }
                // Every other side, null included, lands here: fee 10 and balance 1000 gives -990.
                return base.FeeTotal2C - DeliverBalance;
            }
        }
    }
}
