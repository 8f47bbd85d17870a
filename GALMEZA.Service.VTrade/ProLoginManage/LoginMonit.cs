using System;

namespace GALMEZA.Service.ProLoginManage.ServerImp
{
    /// <summary>
    /// 登录监控信息
    /// </summary>
    public class LoginMonit
    {
        /// <summary>
        /// 平台: 0 实盘, 1 模拟
        /// </summary>
        public int platform { get; set; }

        /// <summary>
        /// 环境: "daliy" 或 "product"
        /// </summary>
        public string environment { get; set; }

        /// <summary>
        /// 登录时间(网络时间)
        /// </summary>
        public DateTime loginTime { get; set; }

        /// <summary>
        /// 监控服务给本次登录的编号
        /// </summary>
        public string loginId { get; set; }
    }
}
