using System;
using Newtonsoft.Json.Linq;
using GALMEZA.Common;
using GALMEZA.Common.Http;
using GALMEZA.Common.Logs;
using GALMEZA.Service.Market.StockMarket;

namespace GALMEZA.Service.ProLoginManage.ServerImp
{
    /// <summary>
    /// 登录监控客户端
    /// Posts the login (account, platform, environment, time, channel) to the login monitor,
    /// which answers {"code":0,"loginId":"..."}; ProLoginManageServerIo then watches that login id.
    /// </summary>
    public class ProLoginManageClient : IProLoginManageClient
    {
        private readonly string url = ConfigHelper.GetConfig("VTrade", "VTrade_ProLoginManage_URL");

        private string _channelCodeStr;

        public LoginMonit loginMonit { get; } = new LoginMonit();

        public string channelCodeStr
        {
            get => _channelCodeStr;
            set
            {
                _channelCodeStr = value;
                Report();
            }
        }

        /// <summary>
        /// 上报登录; a failure is only logged and leaves loginId empty.
        /// </summary>
        private void Report()
        {
            try
            {
                string body = $"account={HsLogin.Instance.Account}&platform={loginMonit.platform}&environment={loginMonit.environment}&loginTime={loginMonit.loginTime:yyyy-MM-dd HH:mm:ss}&channelCode={channelCodeStr}";
                loginMonit.loginId = JObject.Parse(HttpHelper.HttpPost(url, body))["loginId"]?.ToString();
            }
            catch (Exception e)
            {
                Logger.Singleton.Error("登录监控上报异常", e);
            }
        }
    }
}
