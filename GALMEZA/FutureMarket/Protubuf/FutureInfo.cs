namespace GALMEZA.FutureMarket.Protubuf {

  /// <summary>
  /// 期货合约信息
  /// </summary>
  public class FutureInfo {
    /// <summary>
    /// 合约代码
    /// </summary>
    public string Symbol { get; set; }
  }

}
