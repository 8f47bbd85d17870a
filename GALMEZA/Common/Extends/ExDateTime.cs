using System;

namespace GALMEZA.Common.Extends
{
    /// <summary>
    /// 时间扩展
    /// </summary>
    public static class ExDateTime
    {
        /// <summary>
        /// 获取时间戳（Unix 毫秒）
        /// </summary>
        /// <param name="time">时间</param>
        /// <returns>自 1970-01-01 UTC 起的毫秒数</returns>
        public static long GetTime(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }
    }
}
