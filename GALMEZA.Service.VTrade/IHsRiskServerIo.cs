using System;

namespace GALMEZA.Service.Risk.HsRiskServer
{
    /// <summary>
    /// 风控服务. The answers arrive through the events, with the data as the sender:
    /// List&lt;HsRiskInfo&gt; for riskInfoEvert and List&lt;HsRiskParam&gt; for riskSetEvert.
    /// </summary>
    public interface IHsRiskServerIo
    {
        event EventHandler riskInfoEvert;

        event EventHandler riskSetEvert;

        /// <summary>
        /// 请求各钱包的风控信息
        /// </summary>
        void GetRiskInfo();

        /// <summary>
        /// 请求全部风控参数
        /// </summary>
        void GetRiskSet();

        /// <summary>
        /// 请求一个钱包的风控参数
        /// </summary>
        void GetRiskSetById(int walletId);
    }
}
