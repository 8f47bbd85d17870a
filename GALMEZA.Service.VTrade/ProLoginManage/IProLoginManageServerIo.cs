using System;

namespace GALMEZA.Service.ProLoginManage.ProLoginManageServer
{
    /// <summary>
    /// 登录监控服务
    /// </summary>
    public interface IProLoginManageServerIo
    {
        /// <summary>
        /// 监控应答, the sender is the answer code: 104 when the account has signed in again elsewhere.
        /// </summary>
        event EventHandler proLoginManageResponseEvent;
    }
}
