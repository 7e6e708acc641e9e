/*
 * Test double that asserts the coordinator's lock discipline. It acquires only while unlocked,
 * loads and releases only while locked, and, when linked to a peer, loads only while the peer is
 * locked too; loaded counts the reloads.
 */
using NUnit.Framework;
using log4net;

namespace Melvator.DrasaVio.Settings.Tests
{
    class MockCacheCoordinated : ICacheCoordinated
    {
        public MockCacheCoordinated peer;
        public bool locked = false;
        public int loaded = 0;

        public void AcquireWriteLock()
        {
            Assert.IsFalse(locked);
            locked = true;
        }

        public void LoadCache()
        {
            Assert.IsTrue(locked);
            if (peer != null)
            {
                Assert.IsTrue(peer.locked);
            }
            loaded++;
        }

        public void ReleaseWriteLock()
        {
            Assert.IsTrue(locked);
            locked = false;
        }
    }
}
