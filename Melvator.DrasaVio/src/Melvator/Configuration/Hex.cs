using System;
using System.Text;

namespace Melvator.Configuration
{
	/// <summary>
	/// A very simple utility class for hex processing of binary data.
	/// </summary>
	internal static class Hex
	{
		/// <summary>
		/// Decodes a hex-encoded string into the byte array it represents.
		/// </summary>
		/// <param name="hexString">the hex-encoded string.</param>
		/// <returns>the byte represented by the string.</returns>
		public static byte[] Decode(string hexString)
		{
			if (hexString == null)
			{
				throw new ArgumentNullException("hexString");
			}
			// Odd-length input gets a leading zero, so "abc" decodes as 0x0a, 0xbc.
			if (hexString.Length % 2 != 0)
			{
				hexString = "0" + hexString;
			}
			StringBuilder builder = new StringBuilder(hexString);
			byte[] result = new byte[hexString.Length/2];
			int idx = 0;
			for (int i = 0; i < hexString.Length; i += 2)
			{
				string chars = builder.ToString(i, 2);
				// Any non-hex pair throws FormatException from Convert. An empty string yields an
				// empty array.
				uint b = Convert.ToUInt32(chars, 16);
				result[idx++] = (byte) b;
			}
			return result;
		}

		/// <summary>
		/// Encodes a byte array into a hex-encoded string.
		/// </summary>
		/// <param name="bytes">the byte array to encode.</param>
		/// <returns>the hex-encoded string representation of <paramref name="bytes"/></returns>
		public static string Encode(byte[] bytes)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException("bytes");
			}
			StringBuilder buf = new StringBuilder(bytes.Length*2);
			for (int i = 0; i < bytes.Length; i++)
			{
				byte b = bytes[i];
				// The lowercase "x2" format always writes two digits per byte, so Decode reverses
				// Encode exactly.
				buf.Append(b.ToString("x2"));
			}
			return buf.ToString();
		}
	}
}
