/*
 * Protobuf enum of three subscription kinds numbered 0 to 2; the OriginalName attributes keep the
 * proto-side names for protobuf reflection and formatting.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace GALMEZA.FutureMarket.Protubuf.Rpc {

  #region Enums
  public enum SubscribeType {
    [pbr::OriginalName("SubTos")] SubTos = 0,
    [pbr::OriginalName("SubLv2")] SubLv2 = 1,
    [pbr::OriginalName("SubKline")] SubKline = 2,
  }

  #endregion

}

#endregion Designer generated code
