/*
 * Links a symbol to its HqTradeData.
 */
namespace GALMEZA.Service.Model
{
    public class TosData
    {
        public string symbol { get; set; }

        public HqTradeData hqTradeData { get; set; }
    }
}
