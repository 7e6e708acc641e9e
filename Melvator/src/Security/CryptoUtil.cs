using System.Security.Cryptography;

namespace Melvator.Security
{
    /// <summary>
    /// Random bytes, AES and MD5 for programming keys.
    /// </summary>
    public static class CryptoUtil
    {
        /// <summary>
        /// Bytes from a cryptographic random number generator.
        /// </summary>
        public static byte[] GetRandomBytes(int count)
        {
            byte[] bytes = new byte[count];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) {
                rng.GetBytes(bytes);
            }
            return bytes;
        }

        /// <summary>
        /// Encrypts data, a multiple of 16 bytes, with AES in ECB mode without padding. The key is
        /// unprotected only for the length of the call.
        /// </summary>
        public static byte[] EncryptAes(byte[] data, AesKey key)
        {
            key.Unprotect();
            try {
                using (Aes aes = Aes.Create()) {
                    aes.Mode = CipherMode.ECB;
                    aes.Padding = PaddingMode.None;
                    aes.Key = key.KeyBytes;
                    using (ICryptoTransform encryptor = aes.CreateEncryptor()) {
                        return encryptor.TransformFinalBlock(data, 0, data.Length);
                    }
                }
            } finally {
                key.Protect();
            }
        }

        /// <summary>
        /// The MD5 digest of data as a lower-case hex string.
        /// </summary>
        public static string ComputeMd5HashString(byte[] data)
        {
            using (MD5 md5 = MD5.Create()) {
                return YubiAuth.Hex.Encode(md5.ComputeHash(data));
            }
        }
    }
}
