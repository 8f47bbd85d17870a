/*
 * Describes one dealer account: status text, balances and login names, plus four figures that
 * arrive as strings and are exposed again as decimals. Each decimal wrapper parses its string
 * field on every read and returns zero when the string is null. The two self-computed fields,
 * marketValue and dayProfit, are plain values that other code fills in.
 */
namespace GALMEZA.Service.BossModel.Hs
{
    public class HsAccountDealer
    {
        public string dealerBasicInfo { get; set; }

        public string accountStatus { get; set; }

        public string tradeStatus { get; set; }

        // 总余额（可用余额+持仓市值+股份转账资金)
        public decimal dealerTotalBalance { get; set; }

        // 可用余额
        public decimal dealerAssetBalance { get; set; }

        public int dealerAccountId { get; set; }

        public string Alias { get; set; }

        public string Account { get; set; }

        public string AliasAccount { get; set; }

        public string enableBalance { get; set; }   // 可用余额

        public string frozenBalance { get; set; }    // 冻结余额

        public string dayClosePositionProfit { get; set; }   // 总盈亏

        public string preDayMarketValue { get; set; }    // 昨日市值

        /// <summary>
        /// Parsed again from enableBalance on each read with the current culture; an empty or
        /// non-numeric string makes decimal.Parse throw a FormatException.
        /// </summary>
        public decimal EnableBalance
        {
            get
            {
                if (enableBalance != null)
                {
                    return decimal.Parse(enableBalance);
                }

                return decimal.Zero;
            }
            // The setter discards its value, so assigning EnableBalance leaves enableBalance, and
            // every later read, unchanged; the same holds for the three wrappers below.
            set { }
        }

        /// <summary>
        /// Same null-to-zero parse as EnableBalance, over frozenBalance; for example "12.50" reads
        /// as 12.50 and null reads as 0.
        /// </summary>
        public decimal FrozenBalance
        {
            get
            {
                if (frozenBalance != null)
                {
                    return decimal.Parse(frozenBalance);
                }

                return decimal.Zero;
            }
            set { }
        }

        /// <summary>
        /// Reads dayClosePositionProfit the same way; a negative string such as "-3.2" parses to
        /// -3.2.
        /// </summary>
        public decimal DayClosePositionProfit
        {
            get
            {
                if (dayClosePositionProfit != null)
                {
                    return decimal.Parse(dayClosePositionProfit);
                }

                return decimal.Zero;
            }
            set { }
        }

        public decimal PreDayMarketValue
        {
            get
            {
                if (preDayMarketValue != null)
                {
                    return decimal.Parse(preDayMarketValue);
                }

                return decimal.Zero;
            }
            set { }
        }

        // 自算字段，持仓市值
        public decimal marketValue { get; set; }

        // 自算字段，当日浮动盈亏
        public decimal dayProfit { get; set; }
    }
}
