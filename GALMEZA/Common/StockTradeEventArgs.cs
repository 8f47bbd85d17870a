/*
 * Mutable event data holding a stock symbol and price, raised through AppEvent's level-2 selection
 * event.
 */
using System;

namespace GALMEZA.Common
{
    public class StockTradeEventArgs : EventArgs
    {
        public string Symbol { get; set; }
        public decimal Price { get; set; }

        public StockTradeEventArgs(string symbol, decimal price)
        {
            Symbol = symbol;
            Price = price;
        }
    }
}
