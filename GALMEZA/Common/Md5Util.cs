/*
 * Computes the MD5 digest of a string's UTF-8 bytes, either as the raw 16 bytes or as 32 lowercase
 * hex characters; both methods reject null or empty input with ArgumentNullException.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace GALMEZA.Common
{
    public class Md5Util
    {
        /// <summary>
        /// 生成MD5二进制
        /// </summary>
        /// <param name="source">待加密字符串，不允许空或Null</param>
        /// <returns></returns>
        public static Byte[] getMD5(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                throw new System.ArgumentNullException("source", "生成MD5方法不能传入空字符串.");
            }
            return MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(source));
        }
        /// <summary>
        /// 生成MD5字符串
        /// </summary>
        /// <param name="source">待加密字符串，不允许空或Null</param>
        /// <returns></returns>
        public static string getMD5str(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                throw new System.ArgumentNullException("source", "生成MD5方法不能传入空字符串.");
            }
            byte[] md5Bytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(source));
            var result = new StringBuilder();
            for (int i = 0; i < md5Bytes.Length; i++)
            {
                // "x2" gives two lowercase hex digits per byte and keeps leading zeros, so byte
                // 0x0A becomes "0a", not "a".
                result.Append(md5Bytes[i].ToString("x2"));
            }
            return result.ToString();

        }
    }
}
