/*
 * Gives each subscription certificate its own random identity, which equality and hashing compare,
 * and declares the subscription manager for pushed market data.
 */
using System;

namespace GALMEZA.Service.Market.FuturesMarket.ClientImpl
{
    internal class SubscribeCert : ISubscribeCert
    {
        internal SubscribeCert()
        {
            // The "N" format GUID makes each new certificate distinct, so two certificates are
            // equal only when they share this one identity.
            Identify = Guid.NewGuid().ToString("N");
        }

        public string Identify { get; }

        public override bool Equals(object obj)
        {
            return obj is SubscribeCert cert && cert.Identify == Identify;
        }

        public override int GetHashCode()
        {
            return Identify.GetHashCode();
        }

        public void Dispose()
        {

        }
    }

    internal class SubscribeManager : Abstract.ProtocolSubManagerBase<GALMEZA.FutureMarket.Protubuf.Rpc.PushMarketData, SubscribeBase>
    {
    }
}
