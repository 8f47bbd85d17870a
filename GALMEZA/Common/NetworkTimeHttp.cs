/*
 * Reads the current time from the Date header of an HTTP HEAD response. If the first request
 * throws, it tries a second host. It falls back to the local clock if both requests fail or a
 * response has no Date header.
 */
using System;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace GALMEZA.Common
{
    public class NetworkTimeHttp
    {
        /// <summary>
        /// 网络时间差值（毫秒）
        /// </summary>
        public static long netTimeDiffMillSecconds { get; set; }
        /// <summary>
        /// 获取百度时间，考虑中国政府网的防火墙一直出问题，百度是更稳定的选择
        /// </summary>
        /// <returns></returns>
        public static async Task<DateTime> GetNetworkTimeAsync()
        {
            using (var client = new HttpClient())
            {
                try
                {
                    // 百度
                    var response = await client.SendAsync(new HttpRequestMessage(HttpMethod.Head, "https://www.baidu.com/.com"));
                    // A response with an error status still counts here, because SendAsync does
                    // not throw on non-success codes. The header has one-second resolution and is
                    // in GMT, so the value can lag by up to a second plus the round trip before it
                    // is converted to local time.
                    if (response.Headers.Date.HasValue)
                        return response.Headers.Date.Value.DateTime.ToLocalTime();
                    else
                        return DateTime.Now;
                }
                catch
                {
                    try
                    {
                        //备用 中国政府网
                        var response = await client.SendAsync(new HttpRequestMessage(HttpMethod.Head, "https://www.gov.cn/"));
                        if (response.Headers.Date.HasValue)
                            return response.Headers.Date.Value.DateTime.ToLocalTime();
                        else
                            return DateTime.Now;
                    }
                    catch (Exception)
                    {
                        return DateTime.Now;
                    }
                }
            }
        }
    }
}
