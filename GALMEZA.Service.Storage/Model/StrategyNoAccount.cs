/*
 * A strategy-number row: its account plus two check flags that are true when their cells don't
 * parse.
 */
using System;

namespace GALMEZA.Service.Storage.Model
{
    public class StrategyNoAccount
    {
        public String account { get; set; }
        public String strategyno { get; set; }
        public Boolean checkvpn { get; set; }
        public Boolean checkip { get; set; }
    }
}
