/*
 * Defines the kinds of notification message as a protobuf-style enum. Each member carries an
 * OriginalName attribute, which Google.Protobuf reflection uses as the member's schema name. The
 * numeric value is what identifies the kind on the wire.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
namespace GALMEZA.Service.Market.StockMarket.Model
{
    public enum NotifyMsgType {
      /// <summary>
      /// Zero is the protobuf default for an unset enum field, so a message whose type field is
      /// unset reads as StatisticsMsgType.
      /// </summary>
      [Google.Protobuf.Reflection.OriginalName("StatisticsMsgType")] StatisticsMsgType = 0,
      [Google.Protobuf.Reflection.OriginalName("ToQueryBasicMsgType")] ToQueryBasicMsgType = 1,
      [Google.Protobuf.Reflection.OriginalName("TradeTickerMsgType")] TradeTickerMsgType = 2,
      [Google.Protobuf.Reflection.OriginalName("OrderBookerMsgType")] OrderBookerMsgType = 3,
      [Google.Protobuf.Reflection.OriginalName("HqNoticeMsgType")] HqNoticeMsgType = 4,
      [Google.Protobuf.Reflection.OriginalName("HqLv2ChangeNotifyMsgType")] HqLv2ChangeNotifyMsgType = 5,
      [Google.Protobuf.Reflection.OriginalName("StockFileUpdateNotifyMsgType")] StockFileUpdateNotifyMsgType = 6,
      [Google.Protobuf.Reflection.OriginalName("BrokerQueueMsgType")] BrokerQueueMsgType = 7,
      [Google.Protobuf.Reflection.OriginalName("SocketServerIpChangedMsgType")] SocketServerIpChangedMsgType = 8,
      [Google.Protobuf.Reflection.OriginalName("OrderBookerFullMsgType")] OrderBookerFullMsgType = 9,
      /// <summary>
      /// No member has the value 10, so casting 10 to this enum yields an unnamed value instead of
      /// failing.
      /// </summary>
      [Google.Protobuf.Reflection.OriginalName("MemberSessionKicked")] MemberSessionKicked = 11,
      [Google.Protobuf.Reflection.OriginalName("StockDeliverNotifyMsgType")] StockDeliverNotifyMsgType = 12,
      /// <summary>
      /// The values jump to 42 and above, and members are matched by number rather than by order,
      /// so declaring 47 before 45 and 46 has no effect.
      /// </summary>
      [Google.Protobuf.Reflection.OriginalName("TradeTickerBatchMsgType")] TradeTickerBatchMsgType = 42,
      [Google.Protobuf.Reflection.OriginalName("TradeTickerPreIpoBatchMsgType")] TradeTickerPreIpoBatchMsgType = 47,
      [Google.Protobuf.Reflection.OriginalName("TradeTickerBfBatchMsgType")] TradeTickerBfBatchMsgType = 45,
      [Google.Protobuf.Reflection.OriginalName("TradeTickerAfBatchMsgType")] TradeTickerAfBatchMsgType = 46,
    }
}
