using System;
using System.Security.Cryptography;
using System.Security;

namespace Melvator.YubiAuth
{
    /// <summary>
    /// This enum is a base-16 alphabet. Different keyboard layouts are used in the wild, so this enum represents the five most common.
    /// </summary>
    [Flags]
    public enum ModHexClass
    {
        NotModHex = 0,
        Null = 1,
        /// <summary>
        /// Each member is a separate bit so that one input can be tagged with several layouts at
        /// once; NotModHex is the empty set.
        /// </summary>
        Zero = 1 << 1,
        Qwerty = 1 << 2,
        Dvorak = 1 << 3,
        Colemak = 1 << 4,
    }

}
