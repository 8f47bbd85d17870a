/*
 * An immutable pair of a one-character group id and a stock symbol, passed to AppEvent's
 * group-change event.
 */
namespace GALMEZA.Common
{
    /// <summary>
    /// 组合股票变更事件
    /// </summary>
    public class GroupStockChangeEventArgs
    {
        public char GroupId { get; private set; }

        public string Symbol { get; private set; }

        public GroupStockChangeEventArgs(char groupId, string symbol)
        {
            this.GroupId = groupId;
            this.Symbol = symbol;
        }
    }
}
