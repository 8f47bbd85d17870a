/*
 * Holds a dated profit-and-loss series with its total kept as a string.
 */
using System.Collections.Generic;

namespace GALMEZA.Service.BossModel.Hs
{
    public class HsHisProfit
    {
        public List<HsDateValue> profitAndLoss { get; set; }

        public string profitAndLossSum { get; set; }
    }
}
