/*
 * Exception types for the message protocol: one base type plus two subclasses for secure-session
 * and HMAC-mismatch failures, so catching the base type handles all three.
 */
using System;


namespace Melvator.DrasaVio.Protocol
{
    /// <summary>
    /// Generic parser/build protocol exception
    /// </summary>
    public class DrasaVioProtocolException : Exception
    {
        public DrasaVioProtocolException() : base() { }
        public DrasaVioProtocolException(string message) : base(message) { }
        /// <summary>
        /// Each type offers the three standard Exception constructors and passes each unchanged to
        /// its base; this overload keeps the underlying cause.
        /// </summary>
        public DrasaVioProtocolException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Secure session protocol exception
    /// </summary>
    public class DrasaVioSecureProtocolException : DrasaVioProtocolException
    {
        public DrasaVioSecureProtocolException() : base() { }
        public DrasaVioSecureProtocolException(string message) : base(message) { }
        public DrasaVioSecureProtocolException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Tried to validate an incorrect HMAC
    /// </summary>
    public class IncorrectHMACException : DrasaVioProtocolException
    {
        /// <summary>
        /// This type derives directly from DrasaVioProtocolException, so catching
        /// DrasaVioSecureProtocolException does not catch it.
        /// </summary>
        public IncorrectHMACException() : base() { }
        public IncorrectHMACException(string message) : base(message) { }
        public IncorrectHMACException(string message, Exception inner) : base(message, inner) { }
    }
}
