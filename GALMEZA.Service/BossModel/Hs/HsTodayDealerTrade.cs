/*
 * Holds one dealer's trading figures for today and derives a numeric account from the dealer's
 * label.
 */
using System;

namespace GALMEZA.Service.BossModel.Hs
{
    public class HsTodayDealerTrade
    {
        // 自算字段
        public string belongToBossId { get; set; }

        public decimal dayNetProfit { get; set; }

        public int dealerAccountId { get; set; }

        public string dealerBasicInfo { get; set; }

        public decimal dealerTotalFee { get; set; }

        public int dealerTradingAmount { get; set; }

        public int dealerTradingCount { get; set; }

        /// <summary>
        /// Takes the segment after the first '(' and drops its last character, so X(123) yields
        /// 123; a label with no '(' throws IndexOutOfRangeException, and a null label throws
        /// NullReferenceException.
        /// </summary>
        public decimal dealerAccount
        {
            get
            {
                var items = this.dealerBasicInfo.Split('(');

                var accountStr = items[1].Substring(0, items[1].Length - 1);

                return decimal.Parse(accountStr);
            }
        }

        // 浮动盈亏
        public decimal positionProfit { get; set; }

        public decimal dayProfit { get; set; }

        public decimal marketValue { get; set; }
    }
}
