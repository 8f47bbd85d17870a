using System;

namespace GALMEZA.Service.VTrade.BossModel
{
    /// <summary>
    /// B客户账号表
    /// </summary>

    [Serializable]
    public class AccountDealer 
    {
        /// <summary>
        /// 客户账户序号
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 客户分组序号
        /// </summary>
        public int AccountGroupId { get; set; }
        /// <summary>
        /// 客户序号
        /// </summary>
        public int AccountBusinessId { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string Alias { get; set; }
        /// <summary>
        /// 客户账户
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// 账户名称(账户)
        /// </summary>
        public string AliasAccount { get { return Alias + "(" + Account + ")"; } }
        /// <summary>
        /// 交易状态
        /// </summary>
        public string TradeStatus { get { return "启用"; } set { } }
        /// <summary>
        /// 已使用资金
        /// </summary>
        public decimal FundsAllowed { get; set; }

        /// <summary>
        /// Two-decimal text of FundsAllowed for display, for example 1500 shows as "1,500.00".
        /// </summary>
        public string FundsAllowedString
        {
            // This formats with the current culture's group and decimal separators.
            get { return FundsAllowed.ToString("N2"); }
        }

        /// <summary>
        /// 剩余可用资金
        /// </summary>
        public decimal OutOfBalance { get; set; }
        /// <summary>
        /// 支持交易市场
        /// </summary>
        public string Market { get; set; }
        /// <summary>
        /// 授权时间
        /// </summary>
        public string CreateTime { get; set; }
    }
}
