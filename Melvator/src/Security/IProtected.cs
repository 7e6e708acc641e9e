using System;
namespace Melvator.Security
{
    /// <summary>
    /// Shared interface for protected objects.
    /// </summary>
    public interface IProtected : IDisposable
    {
        /// <summary>
        /// Gets an indication of whether the secret is in protected or unprotected memory.
        /// </summary>
        /// <value>
        /// <c>true</c> if the secret is protected; otherwise, <c>false</c>.
        /// </value>
        bool IsProtected { get; }

        /// <summary>
        /// Protects the memory if it isn't in a protected state at the time of the call.
        /// </summary>
        void Protect();

        /// <summary>
        /// Unprotects the memory if it isn't in an unprotected state at the time of the call.
        /// </summary>
        void Unprotect();

        /// <summary>
        /// Zero out the secret data.
        /// </summary>
        void ZeroOut();
    }
}
