using System;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using GALMEZA.Common;
using GALMEZA.Common.Logs;
using GALMEZA.Service.ProLoginManage.ServerImp;

namespace GALMEZA.Service.ProLoginManage.ProLoginManageServer
{
    /// <summary>
    /// 登录监控服务
    /// Asks the login monitor every few seconds about the login that ProLoginManageClient reported
    /// (GET url?loginId=...). A code other than 0 is raised as proLoginManageResponseEvent; after
    /// 104 (the account signed in again elsewhere) this login is over and the asking stops.
    /// </summary>
    public class ProLoginManageServerIo : IProLoginManageServerIo
    {
        private const int PollPeriod = 3000;

        private readonly string url = ConfigHelper.GetConfig("VTrade", "VTrade_ProLoginManage_URL");

        private readonly IProLoginManageClient proLoginManageClient;

        private readonly Timer timer;

        public event EventHandler proLoginManageResponseEvent;

        public ProLoginManageServerIo(IProLoginManageClient proLoginManageClient)
        {
            this.proLoginManageClient = proLoginManageClient;
            timer = new Timer(Poll, null, PollPeriod, PollPeriod);
        }

        private void Poll(object state)
        {
            string loginId = proLoginManageClient.loginMonit.loginId;
            if (string.IsNullOrEmpty(loginId))
            {
                return;
            }
            try
            {
                string code;
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    code = JObject.Parse(client.DownloadString(url + "?loginId=" + loginId))["code"].ToString();
                }
                if (code != "0")
                {
                    if (code == "104")
                    {
                        timer.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                    proLoginManageResponseEvent?.Invoke(code, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                Logger.Singleton.Error("登录监控查询异常", e);
            }
        }
    }
}
