using System;

namespace Melvator.Security
{
    /// <summary>
    /// The working, unprotected copy of a protected resource. Dispose wipes the copy.
    /// </summary>
    public interface IUnprotectedResource : IDisposable
    {
    }
}
