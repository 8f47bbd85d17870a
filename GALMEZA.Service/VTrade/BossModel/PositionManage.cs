/*
 * Adapts a B-side position for display. AvgPrice and Balance become strings that format the
 * inherited decimals on read and parse them back on write. Each position can also carry a list of
 * trader rows.
 */
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.BossModel
{
    public class PositionManage : TradePositionB
    {
        /// <summary>
        /// 账面金额
        /// </summary>
        public decimal AssetBalance { get; set; }

        /// <summary>
        /// 均价
        /// </summary>
        public new string AvgPrice
        {
            // The price is shown to three decimals, so 12.3456 reads as "12.346".
            get { return base.AvgPrice.ToString("N3"); }
            // Text that is not a number throws FormatException, and null throws
            // ArgumentNullException.
            set { base.AvgPrice = decimal.Parse(value); }
        }

        /// <summary>
        /// 库存手续费
        /// </summary>
        public string Fee { get; set; }

        /// <summary>
        /// 市值
        /// </summary>
        public new string Balance
        {
            get { return base.Balance.ToString("N2"); }
            set { base.Balance = decimal.Parse(value); }
        }

        /// <summary>
        /// 操作
        /// </summary>
        public string Operation
        {
            get { return ""; }
        }

        public List<TradersManage> tradersManage { get; set; }
 
    }
}
