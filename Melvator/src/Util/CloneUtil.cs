using System.Collections.Generic;

namespace Melvator.Util
{
    public static class CloneUtil
    {
        /// <summary>
        /// A new set holding a copy of every array; null stays null.
        /// </summary>
        public static HashSet<byte[]> SafeClone(HashSet<byte[]> set)
        {
            if (set == null) {
                return null;
            }
            HashSet<byte[]> clone = new HashSet<byte[]>(set.Comparer);
            foreach (byte[] bytes in set) {
                clone.Add(bytes == null ? null : (byte[])bytes.Clone());
            }
            return clone;
        }
    }
}
