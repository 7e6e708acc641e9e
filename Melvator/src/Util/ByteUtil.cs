using System;
using Melvator.YubiAuth;

namespace Melvator.Util
{
    public static class ByteUtil
    {
        /// <summary>
        /// Lower-case hex of bytes; null stays null.
        /// </summary>
        public static string ToSafeHexString(byte[] bytes)
        {
            return bytes == null ? null : Hex.Encode(bytes);
        }

        /// <summary>
        /// A copy of bytes cut, or zero-padded at the end, to size bytes.
        /// </summary>
        public static byte[] CloneAndResize(byte[] bytes, int size)
        {
            byte[] result = new byte[size];
            Array.Copy(bytes, result, Math.Min(bytes.Length, size));
            return result;
        }

        /// <summary>
        /// The eight bytes of value, least significant first.
        /// </summary>
        public static byte[] GetBytes(ulong value)
        {
            byte[] bytes = new byte[8];
            for (int i = 0; i < bytes.Length; i++) {
                bytes[i] = (byte)(value >> (8 * i));
            }
            return bytes;
        }
    }
}
