/*
 * Describes one historical fill: dealer, stock, entrust and deliver price, quantity and time, fees
 * and order status. Only deliverTime is a DateTime, and deliverTimeStr renders it for display,
 * while the entrust and modify times stay raw strings.
 */
using System;

namespace GALMEZA.Service.BossModel.Hs
{
    public class HsHisDeliverDetail
    {
        public int dealerAccountId { get; set; }

        public string dealerLoginAccount { get; set; }

        public string dealerName { get; set; }

        public decimal deliverBalance { get; set; }

        public decimal deliverPrice { get; set; }

        public int deliverQty { get; set; }

        public DateTime deliverTime { get; set; }     // 创建的时候需要转换
        /// <summary>
        /// Formatted on each read with a fixed pattern that drops the year and keeps month, day and
        /// 24-hour time to the second; an unset deliverTime, the default DateTime, renders as 01-01
        /// 00:00:00.
        /// </summary>
        public string deliverTimeStr
        {
            get
            {
                return deliverTime.ToString("MM-dd HH:mm:ss");
            }
        }

        public string entrustNo { get; set; }

        public decimal entrustPrice { get; set; }

        public int entrustQty { get; set; }

        public string entrustTime { get; set; }

        public string modifyTime { get; set; }

        public string orderType { get; set; }   // 订单类型

        public string side { get; set; }        // 买卖方向

        public string status { get; set; }      // 订单状态

        public string stockCode { get; set; }

        public string stockName { get; set; }

        public decimal totalAmount { get; set; }

        public decimal totalFee { get; set; }
    }
}
