/*
 * Pairs a date with the decimal value recorded for it.
 */
using System;

namespace GALMEZA.Service.BossModel.Hs
{
    public class HsDateValue
    {
        public DateTime date { get; set; }

        public decimal valueAtDate { get; set; }
    }
}
