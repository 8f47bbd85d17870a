using System;
using System.Collections.Generic;

namespace GALMEZA.Service.VTrade.BossModel
{
    /// <summary>
    /// B客户信息
    /// </summary>
    [Serializable]
    public class AccountBusiness
    {
        /// <summary>
        /// 索引
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 账号
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string Alias { get; set; }
        /// <summary>
        /// 保证金
        /// type:decimal
        /// </summary>
        public decimal Deposit { get; set; }
        /// <summary>
        /// 杠杆
        /// type:int
        /// </summary>
        public int Lever { get; set; }
        /// <summary>
        /// 购买力
        /// type:decimal
        /// </summary>
        public decimal BuyingPower { get; set; }
        /// <summary>
        /// 总资产
        /// </summary>
        public decimal AssetBalance { get; set; }
        /// <summary>
        /// 当前余额，资金账户有，交易账户无
        /// </summary>
        public decimal Balance { get; set; }
        /// <summary>
        /// C端佣金比例
        /// </summary>
        public decimal Commission2C { get; set; }
        /// <summary>
        /// 使用额度
        /// </summary>
        public decimal FundsUsed { get; set; }
        /// <summary>
        /// 额度可使用
        /// type:decimal
        /// </summary>
        public decimal FundsAllowed { get { return BuyingPower - FundsUsed; } set{} }
        /// <summary>
        /// 授权时间
        /// </summary>
        public string CreateTime { get; set; }
        /// <summary>
        /// 分组集合
        /// </summary>
        public List<Group> Groups { get; set; }
 
    }
 
    /// <summary>
    /// B客户分组坏境信息
    /// </summary>
    [Serializable]
    public class Group
    {
        /// <summary>
        /// 客户分组设置最小单元序号
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 客户分组账号
        /// </summary>
        public String Account { get; set; }
        /// <summary>
        /// 客户分组父级序号
        /// </summary>
        public int AccountBusinessId { get; set; }
        /// <summary>
        /// 客户分组名称
        /// </summary>
        public string Alias { get; set; }
        /// <summary>
        /// 客户分组额度
        /// </summary>
        public decimal FundsAllowed { get; set; }
        /// <summary>
        /// 客户分组已使用额度
        /// </summary>
        public decimal FundsUsed { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }
    }
}
