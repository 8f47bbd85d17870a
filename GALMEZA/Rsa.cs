/*
 * Converts a Base64 DER public key into the XML key format used by .NET's RSA classes. It also
 * encrypts text with that key in chunks using PKCS#1 v1.5 padding and returns the concatenated
 * ciphertext as Base64.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class Rsa
{
    /// <summary>
    /// 把公钥转为.Net使用的格式
    /// </summary>
    /// <param name="publicKey">首先使用java生成的一对秘钥中的公钥,Base64串格式</param>
    /// <returns>转换为.Net使用的格式，格式为：<Modulus></Modulus><Exponent></Exponent></returns>
    public static string RSAPublicKeyJava2DotNet(string publicKey)
    {
        // The cast fails for a non-RSA key; ToByteArrayUnsigned drops any leading sign byte, so
        // the XML holds plain big-endian magnitudes.
        RsaKeyParameters publicKeyParam = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));
        return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>",
            Convert.ToBase64String(publicKeyParam.Modulus.ToByteArrayUnsigned()),
            Convert.ToBase64String(publicKeyParam.Exponent.ToByteArrayUnsigned()));
    }

    #region RSA加密解密    
    /// <summary>
    /// RSA公钥分段加密
    /// </summary>
    /// <param name="text">明文字符串</param>
    /// <param name="EnRsaPublicKeyXml">XML格式的公钥</param>
    /// <returns></returns>
    public static string RSAEncrypt(string text, string EnRsaPublicKeyXml)
    {
        try
        {
            // Encoding.Default depends on the machine's code page, so the decrypting side must
            // decode with the same encoding.
            byte[] data = Encoding.Default.GetBytes(text);
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(EnRsaPublicKeyXml);
                // PKCS#1 v1.5 padding uses 11 bytes per block. A 2048-bit key therefore takes 256
                // - 11 = 245 plaintext bytes per chunk, so 500 input bytes become chunks of 245,
                // 245 and 10 and 768 output bytes.
                int bufferSize = (rsa.KeySize / 8) - 11;
                byte[] buffer = new byte[bufferSize];
                using (MemoryStream msInput = new MemoryStream(data))
                using (MemoryStream msOutput = new MemoryStream())
                {
                    int readLen;
                    while ((readLen = msInput.Read(buffer, 0, bufferSize)) > 0)
                    {
                        byte[] dataToEnc = new byte[readLen];
                        Array.Copy(buffer, 0, dataToEnc, 0, readLen);
                        byte[] encData = rsa.Encrypt(dataToEnc, false);
                        msOutput.Write(encData, 0, encData.Length);
                    }
                    byte[] result = msOutput.ToArray();
                    rsa.Clear();
                    return Convert.ToBase64String(result);
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine("RSA加密异常" + ex.Message);
            // Any failure is written to the console and returns null rather than throwing.
            return null;
        }
    }
    #endregion
}
