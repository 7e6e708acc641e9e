/*
 * Picks the smallest QR version from 1 to 10 whose bit capacity in the table fits the string. The
 * string is counted as 12 header bits plus 8 bits per character.
 */
using System;

namespace Melvator.DrasaVio.Util
{
    public class QRUtil
    {
        protected static int BitsForString(string toEncode)
        {
            return 12+(8 * toEncode.Length);
        }

        public static int VersionForString(string toEncode)
        {
            // E.g. 20 characters give 172 bits, which is version 2; 214 characters give 1724 bits,
            // version 10; 215 characters give 1732 bits and throw.
            int bits =  BitsForString(toEncode);
            if (bits <= 128) return 1;
            if (bits <= 224) return 2;
            if (bits <= 352) return 3;
            if (bits <= 512) return 4;
            if (bits <= 688) return 5;
            if (bits <= 864) return 6;
            if (bits <= 992) return 7;
            if (bits <= 1232) return 8;
            if (bits <= 1456) return 9;
            if (bits <= 1728) return 10;
            throw new IndexOutOfRangeException("We're not set up for QR codes this big");
        }
    }
}
