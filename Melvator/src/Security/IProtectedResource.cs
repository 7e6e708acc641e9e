using System;

namespace Melvator.Security
{
    /// <summary>
    /// Represents data that need to be protected in memory.
    /// </summary>
    /// <typeparam name="W">An type that represents the working, unprotected copy of the protected object.</typeparam>
    public interface IProtectedResource<W> : IDisposable where W : struct, IUnprotectedResource
    {
        /// <summary>
        /// Gets an indication of whether the secret is in protected or unprotected memory.
        /// </summary>
        /// <value><code>true</code> if the secret is protected, <code>false</code> otherwise.</value>
        bool IsProtected { get; }

        /// <summary>
        /// Gets an indication of whether the secret has been disposed or not. If it has, the native buffer to hold it is NULL.
        /// </summary>
        /// <value><code>true</code> if the secret has been disposed, <code>false</code> otherwise.</value>
        bool IsDisposed { get; }

        /// <summary>
        /// Unprotects the secret secret unless the implementation has determined the secret is already unprotected.
        /// </summary>
        /// <exception cref="InvalidOperationException">If the secret has already been freed.</exception>
        void Unprotect();

        /// <summary>
        /// Creates a copy of the secret in a type useful for operating with it, then zeros out the original copy. The caller must zero out this copy when done.
        /// </summary>
        /// <param name="data">A copy of the unprotected secret.</param>
        /// <exception cref="InvalidOperationException">If the secret has already been freed.</exception>
        void GetWorkingData(out W data);

        /// <summary>
        /// Protects the secret unless the implementation has determined the secret is already protected.
        /// </summary>
        /// <exception cref="InvalidOperationException">If the secret has already been freed.</exception>
        void Protect();

        /// <summary>
        /// Zero out the secret data.
        /// </summary>
        void ZeroOut();
    }
}
