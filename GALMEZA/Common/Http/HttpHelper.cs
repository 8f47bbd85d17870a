using System.IO;
using System.Net;
using System.Text;

namespace GALMEZA.Common.Http
{
    /// <summary>
    /// Http请求帮助类
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// 同步POST表单数据，返回响应文本
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="body">表单内容，如 a=1&amp;b=2（调用方已拼好，不再编码）</param>
        /// <returns>响应文本</returns>
        public static string HttpPost(string url, string body)
        {
            // An HTTP error status or a network failure throws a WebException to the caller.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] data = Encoding.UTF8.GetBytes(body ?? "");
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
