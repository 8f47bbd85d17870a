/*
 * Exposes the market service's connection state.
 */
using System.Data;
namespace GALMEZA.Service.Market
{
    public interface IMarketService
    {
        ConnectionState State { get; }
    }
}
