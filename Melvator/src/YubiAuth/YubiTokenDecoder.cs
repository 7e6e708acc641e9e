using System;

namespace Melvator.YubiAuth
{
    public static class YubiTokenDecoder
    {
        /// <summary>
        /// A copy of bytes, zero-padded at the end up to the next multiple of size.
        /// </summary>
        public static byte[] CloneAndResizeToMultiple(byte[] bytes, int size)
        {
            byte[] result = new byte[(bytes.Length + size - 1) / size * size];
            Array.Copy(bytes, result, bytes.Length);
            return result;
        }
    }
}
