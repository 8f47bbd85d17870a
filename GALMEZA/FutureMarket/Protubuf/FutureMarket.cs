#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace GALMEZA.FutureMarket.Protubuf {

  #region Enums
  /// <summary>
  ///对应左边五档卖盘，与右边的五档买盘颜色相反
  /// </summary>
  public enum SideType {
    /// <summary>
    /// Zero is the protobuf default, so an unset side reads as Not.
    /// </summary>
    [pbr::OriginalName("not")] Not = 0,
    /// <summary>
    /// 买
    /// </summary>
    [pbr::OriginalName("buy")] Buy = 1,
    /// <summary>
    /// 卖
    /// </summary>
    [pbr::OriginalName("sell")] Sell = 2,
  }

  /// <summary>
  /// Zero, Unknown, is the protobuf default, so a message without a session reads as Unknown rather
  /// than as one of the three real sessions.
  /// </summary>
  public enum TradeSession {
    /// <summary>
    /// 未知阶段
    /// </summary>
    [pbr::OriginalName("unknown")] Unknown = 0,
    /// <summary>
    /// 早盘
    /// </summary>
    [pbr::OriginalName("early")] Early = 1,
    /// <summary>
    /// 午盘
    /// </summary>
    [pbr::OriginalName("midday")] Midday = 2,
    /// <summary>
    /// 夜盘
    /// </summary>
    [pbr::OriginalName("late")] Late = 3,
  }

  #endregion

}

#endregion Designer generated code
