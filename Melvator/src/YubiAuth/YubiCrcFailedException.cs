using System;

namespace Melvator.YubiAuth
{
    /// <summary>
    /// A token whose CRC does not check out.
    /// </summary>
    public class YubiCrcFailedException : Exception
    {
        public YubiCrcFailedException(string message) : base(message) { }
    }
}
