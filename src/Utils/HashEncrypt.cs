/*
 * Produces lowercase hex digests of text: SHA-1 always with the class salt appended, and MD5 with
 * the salt, with no salt, or with a key the caller gives. Text becomes bytes through
 * Encoding.Default, so the same input can hash differently where the default encoding differs.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ALMEVIA.PC.Utils
{
    public class HashEncrypt
    {
        /// <summary>
        /// Hash安全加密串，可更改
        /// </summary>
        static string HASHKEY = "<hash-salt>";

        /// <summary>
        /// SHA1 加密
        /// </summary>
        /// <returns></returns>
        public static string JYQSHA1(string value)
        {

            byte[] hash = null;
            using (SHA1 provider = SHA1.Create())
            {
                // A null value concatenates as "", so null hashes the salt alone. The 20-byte
                // result becomes 40 hex characters.
                hash = provider.ComputeHash(Encoding.Default.GetBytes(value + HASHKEY));
            }

            return string.Join(string.Empty, hash.Select(c => c.ToString("x2")).ToArray());
        }


        /// <summary>
        /// MD5 32位加密
        /// </summary>
        /// <param name="value">字符串</param>
        /// <param name="isSalt">是否使用加密串，默认：是</param>
        /// <returns></returns>
        public static string JYQMD5(string value, bool isSalt = true)
        {
            if (isSalt)
            {
                return JYQMD5(value, HASHKEY);
            }
            return JYQMD5(value, string.Empty);
        }

        /// <summary>
        /// MD5 32位加密
        /// </summary>
        /// <param name="value"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string JYQMD5(string value, string key)
        {

            byte[] hash = null;
            using (MD5 provider = MD5.Create())
            {
                hash = provider.ComputeHash(Encoding.Default.GetBytes(value + key));
            }

            // Each of the 16 bytes becomes two lowercase hex digits ("x2"), giving 32 characters.
            return string.Join(string.Empty, hash.Select(c => c.ToString("x2")).ToArray());
        }
    }
}
