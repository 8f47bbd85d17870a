/*
 * Provides a lazily created shared GlobolConfigServer whose constructor sets tradeSource from an
 * integer stored in ClientIpSource.txt under the user's roaming application data folder. Instance
 * goes through GetInstance, which creates the object once under _lock. The constructor calls
 * InitTradeSource, which reads the text, parses it and casts it to TradeSource.
 */
using GALMEZA.Service.TradeModel;
using System;
using GALMEZA.Common.FileHelp;
namespace GALMEZA.Service.Storage.GlobolConfig
{
    public class GlobolConfigServer
    {
        /// <summary>
        /// Guards creation in GetInstance; being static, it is one lock shared by all threads.
        /// </summary>
        private static readonly object _lock = new object();
        private static GlobolConfigServer _instance;
        /// <summary>
        /// 单一 GlobolConfig 实例（双重检查锁定方式初始化）
        /// </summary>
        public TradeSource tradeSource { get; set; }
        public static GlobolConfigServer Instance
        {
            get
            {
                return GetInstance();

            }
        }

        static GlobolConfigServer GetInstance()
        {
            // 双重检查锁定（DCL）
            if (_instance == null)
            {
                lock (_lock)
                {
                    // Rechecked inside the lock because another thread may have created the
                    // instance while this one waited.
                    if (_instance == null)
                    {
                        _instance = new GlobolConfigServer();
                    }
                }
            }
            return _instance;

        }

        public GlobolConfigServer()
        {
            InitTradeSource();
        }

        void InitTradeSource()
        {
            try
            {

                string configPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\VTradePro\\ClientIpSource\\";

                string clientIpSource = TxtFileHelp.GetFile("ClientIpSource.txt", configPath);

                // Any integer is cast, even one TradeSource does not name; e.g. text "2" gives
                // (TradeSource)2, while empty or non-numeric text falls back to VPN.
                if (!String.IsNullOrEmpty(clientIpSource) && int.TryParse(clientIpSource, out int tradesource))
                {
                    tradeSource = (TradeSource)tradesource;
                }
                else
                {
                    tradeSource = TradeSource.VPN;
                }
            }
            catch (Exception ex)
            {
                // On an exception tradeSource is not set here and keeps the enum's default value
                // rather than VPN.
                Console.WriteLine($"InitTradeSource error: {ex}");
            }
        }

    }
}
