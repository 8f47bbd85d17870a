/*
 * Computes a 20-byte HMAC-SHA1 tag over a string or a byte array with the given key; the result is
 * a keyed hash, not ciphertext, and cannot be turned back into the source.
 */
using System.Security.Cryptography;
using System.Text;

namespace GALMEZA.Common
{
    /// <summary>
    /// HMAC_SHA1加密工具类
    /// </summary>
    public class HMACSHA1Util
    {
        /// <summary>
        /// 使用HMAC_SHA1加密算法对字符串加密
        /// </summary>
        /// <param name="source">待加密的字符串</param>
        /// <param name="key">秘钥</param>
        /// <returns></returns>
        public static byte[] Encrypt(string source, byte[] key)
        {
            using (HMACSHA1 hmacsha1 = new HMACSHA1(key))
            {
                // The string is hashed as its UTF-8 bytes, so this overload gives the same tag as
                // the byte overload called with Encoding.UTF8.GetBytes(source).
                return hmacsha1.ComputeHash(Encoding.UTF8.GetBytes(source));
            }
        }
        /// <summary>
        /// 使用HMAC_SHA1加密算法对二进制加密
        /// </summary>
        /// <param name="source">待加密的二进制</param>
        /// <param name="key">秘钥</param>
        /// <returns></returns>
        public static byte[] Encrypt(byte[] source, byte[] key)
        {
            using (HMACSHA1 hmacsha1 = new HMACSHA1(key))
            {
                return hmacsha1.ComputeHash(source);
            }
        }

    }

}
