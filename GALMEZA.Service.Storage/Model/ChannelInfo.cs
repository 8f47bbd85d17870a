/*
 * Holds one row of the channel list workbook that SymbolDataService loads into channelInfos.
 */
using System;

namespace GALMEZA.Service.Storage.Model
{
    public class ChannelInfo
    {
        public Int32 number { get; set; }
        public String numberName { get; set; }
        public String channelName { get; set; }
        public Int32 channelCodePro { get; set; }

        public Int32 channelCodeBoss { get; set; }
    }
}
