/*
 * Exception type for market service errors, carrying a message and optionally the exception that
 * caused it.
 */
using System;

namespace GALMEZA.Service.Market
{
    public class MarketServiceException : Exception
    {
        public MarketServiceException(string message) : base(message)
        {
        }

        public MarketServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
