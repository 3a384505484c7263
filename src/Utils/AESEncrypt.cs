/*
 * Encrypts, decrypts and detects locally saved passwords by handing ApiDataEncrypt a single fixed
 * key.
 */
namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// 本地保存密码的AES加密
    /// </summary>
    public static class AESEncrypt
    {
        /// <summary>
        /// Computed once at type initialization from a constant string, so saved values stay
        /// readable only while this derivation stays the same.
        /// </summary>
        private static readonly string LocalKey = HashEncrypt.JYQMD5("ALMEVIA.PC.LocalPassword");

        public static string Encrypt(string value)
        {
            return ApiDataEncrypt.Encrypt(value, LocalKey);
        }

        public static string Decrypt(string value)
        {
            return ApiDataEncrypt.Decrypt(value, LocalKey);
        }

        public static bool IsEncrypt(string value)
        {
            return ApiDataEncrypt.IsEncrypt(value, LocalKey);
        }
    }
}
