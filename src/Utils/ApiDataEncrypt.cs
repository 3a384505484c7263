/*
 * Encrypt uses the key string's UTF-8 bytes as the AES key and puts a fresh random IV in front of
 * the ciphertext. Decrypt takes the first 16 bytes back off as the IV and decrypts the rest.
 * IsEncrypt just reports whether Decrypt gets through.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// Api数据加密：AES-256-CBC，密钥为32位accessKey，Base64(随机IV + 密文)
    /// </summary>
    public static class ApiDataEncrypt
    {
        public static string Encrypt(string data, string accessKey)
        {
            using (Aes aes = Aes.Create())
            {
                // The key's UTF-8 length must be 16, 24 or 32 bytes, or this setter throws
                // CryptographicException; a 32-character ASCII key gives AES-256.
                aes.Key = Encoding.UTF8.GetBytes(accessKey);
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(data);
                // With the default PKCS7 padding, 5 plaintext bytes fill one 16-byte block, so
                // with the IV the result is 32 bytes, or 44 Base64 characters.
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string data, string accessKey)
        {
            byte[] bytes = Convert.FromBase64String(data);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(accessKey);
                byte[] iv = new byte[16];
                // Input shorter than 16 bytes makes this copy throw ArgumentException, which
                // IsEncrypt counts as not encrypted.
                Array.Copy(bytes, iv, 16);
                aes.IV = iv;
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(bytes, 16, bytes.Length - 16);
                return Encoding.UTF8.GetString(plain);
            }
        }

        /// <summary>
        /// 能用该密钥解密即为加密数据
        /// </summary>
        public static bool IsEncrypt(string data, string accessKey)
        {
            try
            {
                Decrypt(data, accessKey);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
            {
                return false;
            }
        }
    }
}
