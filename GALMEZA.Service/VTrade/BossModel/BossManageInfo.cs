/*
 * Extends the B-side statistics with string-backed fields for a client-management view. Each
 * public property keeps the raw text in a private backing property and formats it only when read.
 * Null or empty text reads as an empty string; any other text is parsed as a number and formatted
 * with group separators. TradeAmount, TradeVolumn, NetPl_All and NetPl_Selled wrap the result in
 * parentheses, while AssignedPower and the _Act variants do not. NetPl_Selled_Act has no backing
 * field and reads the inherited BalanceC instead.
 */
namespace GALMEZA.Service.VTrade.BossModel
{
    /// <summary>
    /// B端客户信息-拓展
    /// </summary>
   public class BossManageInfo:StatisticsTradeB
    {
        /// <summary>
        /// 交易账户
        /// </summary>
        public string TraderAccount { get; set; }
        /// <summary>
        /// 被授予权限
        /// </summary>
        private string _assignedPower { get; set; }
        /// <summary>
        /// 被授予权限
        /// </summary>
        public string AssignedPower {
            // The null-or-empty check comes first, so unset text never reaches double.Parse.
            get 
            {
                if (!string.IsNullOrEmpty(_assignedPower))
                {
                    // double.Parse follows the current culture, so under an en-US style culture
                    // "1234.5" reads as "1,234.50"; text that is not a number throws
                    // FormatException here on read, not when it is set.
                    return double.Parse(_assignedPower).ToString("N2");
                }
                return "";
            }
            set
            {
                // The text is stored exactly as given and is parsed only when the getter runs.
                _assignedPower = value;
            }
        }
        /// <summary>
        /// 新差异化比例
        /// </summary>
        private string _assignedPower_Act { get; set; }

        public string AssignedPower_Act
        {
            // Like AssignedPower, an unset or empty value shows as blank.
            get { return string.IsNullOrEmpty(_assignedPower_Act) ? "" : double.Parse(_assignedPower_Act).ToString("N2"); }
            set { _assignedPower_Act = value; }
        }
        private string _tradeAmmount { get; set; }

        public string TradeAmount
        {
            get 
            {
                if (!string.IsNullOrEmpty(_tradeAmmount))
                {
                    // N0 rounds to a whole number, so "1234.6" reads as "(1,235)".
                    return "(" + double.Parse(_tradeAmmount).ToString("N0") + ")";
                }
                return "";
            }
            set 
            {
                _tradeAmmount = value;
            }
        }
        private string _tradeAmount_Act { get; set; }

        public string TradeAmount_Act
        {
            // This uses the same N0 rounding without parentheses, so "1234.6" reads as "1,235".
            get { return string.IsNullOrEmpty(_tradeAmount_Act) ? "" : double.Parse(_tradeAmount_Act).ToString("N0"); }
            set { _tradeAmount_Act = value; }
        }
        private string _tradeVolumn { get; set; }
        public string TradeVolumn
        {
            get
            {
                if (!string.IsNullOrEmpty(_tradeVolumn))
                {
                    // This keeps two decimals inside parentheses, so "0.5" reads as "(0.50)".
                    return "(" + double.Parse(_tradeVolumn).ToString("N2") + ")";
                }
                return "";
            }
            set
            {
                _tradeVolumn = value;
            }
        }

        private string _tradeVolumn_Act { get; set; }

        public string TradeVolumn_Act
        {
            get { return string.IsNullOrEmpty(_tradeVolumn_Act) ? "" : double.Parse(_tradeVolumn_Act).ToString("N2"); }
            set { _tradeVolumn_Act = value; }
        }

        /// <summary>
        /// 交易额度已平仓
        /// </summary>
        private string _netPl_All { get; set; }

        /// <summary>
        /// 交易额度已平仓
        /// </summary>
        public string NetPl_All
        {
            get
            {
                if (!string.IsNullOrEmpty(_netPl_All))
                {
                    // This parses as decimal rather than double; a negative such as "-3" reads as
                    // "(-3.00)".
                    return "(" + decimal.Parse(_netPl_All).ToString("N2") + ")";
                }
                return "";
            }
            set
            {
                _netPl_All = value;
            }
        }
        /// <summary>
        /// 新所得额度
        /// </summary>
        private string _netPl_All_Act { get; set; }

        /// <summary>
        /// 新所得额度
        /// </summary>
        public string NetPl_All_Act
        {
            get 
            {
                if (!string.IsNullOrEmpty(_netPl_All_Act))
                {
                    return decimal.Parse(_netPl_All_Act).ToString("N2");
                }
                return "";
                 
            }
            set { _netPl_All_Act = value; }
        }

        private string _netPl_Selled { get; set; }
        public string NetPl_Selled
        {
            get
            {
                if (!string.IsNullOrEmpty(_netPl_Selled))
                {
                    // This formats like TradeVolumn, so "-12.3" reads as "(-12.30)".
                    return "(" + double.Parse(_netPl_Selled).ToString("N2") + ")";
                }
                return "";
            }
            set
            {
                _netPl_Selled = value;
            }
        }

        /// <summary>
        /// The property is read-only and has no backing field; it mirrors the inherited BalanceC at
        /// two decimals, so a BalanceC of 1500 reads as "1,500.00".
        /// </summary>
        public string NetPl_Selled_Act
        {
            get
            {
                return base.BalanceC.ToString("N2");
            }
        }
    }
}
