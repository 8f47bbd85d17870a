/*
 * Disposable subscription certificate; the manager's Add rejects a null certificate or blank
 * Identify.
 */
using System;

namespace GALMEZA.Service.Market
{
    public interface ISubscribeCert : IDisposable
    {
        string Identify { get; }
    }
}
