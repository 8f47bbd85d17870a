using System;
using GALMEZA.Service.Storage.Model;

namespace GALMEZA.Service.Risk
{
    /// <summary>
    /// 风控登录
    /// The risk side is switched off in this version (FormNavi.SubscribeRisk is empty), so nothing
    /// signs in here: it keeps the platform and channel that FormLogin gives it, while Account
    /// stays empty and lastLoginTime stays DateTime.MinValue, which keeps the risk pop-ups quiet.
    /// </summary>
    public class RiskLogin
    {
        public static RiskLogin Instance { get; } = new RiskLogin();

        private RiskLogin()
        {
        }

        /// <summary>
        /// 平台: "0" 实盘, 其它为模拟
        /// </summary>
        public string Platform { get; set; }

        public ChannelInfo channelInfo { get; set; }

        /// <summary>
        /// 最近一次风控登录时间
        /// </summary>
        public DateTime lastLoginTime { get; } = DateTime.MinValue;

        /// <summary>
        /// 风控登录账号
        /// </summary>
        public string Account { get; }
    }
}
