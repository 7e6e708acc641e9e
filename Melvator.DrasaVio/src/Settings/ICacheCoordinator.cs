/*
 * Cache holders expose a write lock and a cache reload. A coordinator gathers them through Add and
 * has its own Start.
 */
namespace Melvator.DrasaVio.Settings
{
    public interface ICacheCoordinated
    {
        void AcquireWriteLock();

        void LoadCache();

        void ReleaseWriteLock();
    }

    public interface ICacheCoordinator
    {
        void Add(ICacheCoordinated settings);

        void Start();
    }
}
