/*
 * Holds a list of Tos records with the previous close price as text.
 */
using System.Collections.Generic;

namespace GALMEZA.Service.Model
{
    public class HqTradeData
    {
        public List<Tos> Tos { get; set; }

        public string PreClosePrice { get; set; }
    }
}
