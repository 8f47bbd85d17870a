/*
 * Describes one order with its fill: dealer, stock, entrust and deliver price, quantity, time, fee
 * and status. Times arrive as strings, and three read-only properties reparse them into a short
 * month-day-time form for display.
 */
using System;

namespace GALMEZA.Service.BossModel.Hs
{
    public class HsOrder
    {    
        public int dealerAccountId { get; set; }     

        public string dealerLoginAccount { get; set; }
      
        public string dealerName { get; set; }

        public decimal deliverBalance { get; set; }         // 成交金额
      
        public decimal deliverPrice { get; set; }           // 成交价格

        public int deliverQty { get; set; }                 // 成交数量

        /// <summary>
        /// A null deliverTime passes through as null; otherwise DateTime.Parse reads it with the
        /// current culture and throws on text it cannot parse, then the pattern drops the year.
        /// </summary>
        public string deliverTimeStr        // 这个是新加的属性, 格式化后的 时间
        {
            get
            {
                // 获取 deliverTime 并且 进行格式化, 比如: 2018-01-02 18:35:36
                if(deliverTime == null )
                {
                    return deliverTime;
                }

                return DateTime.Parse(deliverTime).ToString("MM-dd HH:mm:ss");
            }
        }

        public string deliverTime { get; set; }             // 成交时间

        public string entrustNo { get; set; }               // 委托号

        public decimal entrustPrice { get; set; }           // 委托价格

        public int entrustQty { get; set; }                 // 委托数量

        /// <summary>
        /// Unlike deliverTimeStr there is no null check, so a null entrustTime makes DateTime.Parse
        /// throw whenever this property is read, for example during serialisation.
        /// </summary>
        public string entrustTimeStr        // 这个是新加的属性 的时间
        {
            get
            {
                // 获取 entrustTime 并且 进行格式化, 比如: 2018-01-02 18:35:36
                return DateTime.Parse(entrustTime).ToString("MM-dd HH:mm:ss");
            }
        }
        public string entrustTime { get; set; }             // 委托时间

        /// <summary>
        /// Same pattern as entrustTimeStr over modifyTime; each read reparses the string, and a
        /// null or unparsable value throws.
        /// </summary>
        public string modifyTimeStr        // 这个是新加的属性 的时间
        {
            get
            {
                // 获取 modifyTime 并且 进行格式化, 比如: 2018-01-02 18:35:36
                return DateTime.Parse(modifyTime).ToString("MM-dd HH:mm:ss");
            }
        }

        public string modifyTime { get; set; }

        public string orderType { get; set; }               // 订单类型

        public string side { get; set; }                    // 买卖方向

        public string status { get; set; }                  // 订单状态

        public string stockCode { get; set; }               // 股票代码

        public string stockName { get; set; }               // 股票名称

        public decimal totalAmount { get; set; }            // 委托金额

        public decimal totalFee { get; set; }               // 手续费
    }
}
