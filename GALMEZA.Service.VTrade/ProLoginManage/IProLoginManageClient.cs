namespace GALMEZA.Service.ProLoginManage.ServerImp
{
    /// <summary>
    /// 登录监控客户端: reports each login of this program to the login monitor.
    /// </summary>
    public interface IProLoginManageClient
    {
        /// <summary>
        /// 本次登录的信息
        /// </summary>
        LoginMonit loginMonit { get; }

        /// <summary>
        /// 渠道编码; setting it, the last step of a login, reports the login.
        /// </summary>
        string channelCodeStr { get; set; }
    }
}
