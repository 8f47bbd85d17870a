using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using StandIn;
using Xunit;

namespace VTradeBoss.Tests
{
    /// <summary>
    /// Starts the stand-in on a free loopback port, points the test host's copy of the program's
    /// App.config at it (before any setting is read) and puts the data files where the start
    /// command puts them.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        public readonly StandInServer Server = new StandInServer();
        public readonly int Port;

        public StandInFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), @"127\.0\.0\.1:\d+", "127.0.0.1:" + Port));
            // Mono reads the file once and caches it whole: drop the cached copy so it is read again.
            var system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic)?.GetValue(null);
            system?.GetType().GetField("cfg", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(system, null);

            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VTradeBoss");
            Directory.CreateDirectory(dir);
            foreach (var name in new[] { "boss_strategyno_account.xlsx", "channellist.xlsx" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(dir, name), true);

            // The stand-in runs in this process and its HttpListener shares the thread pool with the
            // program's blocking requests (HsOmsTradeHttp holds its lock for a whole request). Mono starts
            // the pool at the core count and grows it slowly on a busy machine, so give it threads up front.
            ThreadPool.SetMinThreads(32, 32);
            Server.Start(Port);
        }

        public void Dispose() => Server.Stop();
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<StandInFixture> { }
}
