using System;
using System.Text;

namespace Melvator.YubiAuth
{
    public static class Hex
    {
        #region Methods

        /// <summary>
        /// Converts the given hex string to a byte array.
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static byte[] Decode(string hexString)
        {
            // The string is not validated: a character outside 0-9, a-f, A-F makes
            // Convert.ToUInt32 throw a FormatException.
            if (hexString == null) {
                throw new ArgumentNullException("hexString");
            }

            // if there are not an even number of characters, pad the hex
            // string with a 0 at the front
            if (hexString.Length % 2 != 0) {
                // An odd length is read as a number with its leading zero left out, so "abc"
                // decodes as "0abc", giving the bytes 0x0a and 0xbc.
                hexString = "0" + hexString;
            }

            StringBuilder sb = new StringBuilder(hexString);

            // create a byte array to hold the hex string
            byte[] bytes = new byte[hexString.Length / 2];
            int i = 0;

            // loop through the string and convert each two 
            // characters to a byte
            for (int x = 0; x < hexString.Length; x += 2) {
                // Each pair of characters is one byte; "ff" parses to 255, which fits in a byte
                // without loss.
                uint b = Convert.ToUInt32(sb.ToString(x, 2), 16);
                bytes[i++] = (byte)b;
            }
            return bytes;
        }

        /// <summary>
        /// Converts the given byte array to a lower-case hex string.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string Encode(byte[] bytes)
        {
            if (bytes == null) {
                throw new ArgumentNullException("bytes");
            }
            return Encode(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Converts the given byte array to a lower-case hex string.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string Encode(ArraySegment<byte> bytes)
        {
            return Encode(bytes.Array, bytes.Offset, bytes.Count);
        }

        /// <summary>
        /// Converts the given byte array to a lower-case hex string.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string Encode(byte[] bytes, int offset, int count)
        {
            if (bytes == null) {
                throw new ArgumentNullException("bytes");
            }

            // Sized from the whole array and not from count, so for a segment the initial capacity
            // can be larger than the text produced.
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            for (int i = 0; i < count; i++) {
                byte b = bytes[offset+i];
                // The "x2" format writes two lower-case digits, so 0x0a becomes "0a" and not "a".
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        #endregion
    }
}
