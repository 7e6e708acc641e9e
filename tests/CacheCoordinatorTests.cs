using System;
using System.Threading;
using NUnit.Framework;

namespace Melvator.DrasaVio.Settings.Tests
{
    [TestFixture]
    public class CacheCoordinatorTests
    {
        [Test]
        public void CoordinatedCachesLoadOnStartAndAgainOnReload()
        {
            using (CacheCoordinator coordinator = new CacheCoordinator())
            {
                MockCacheCoordinated first = new MockCacheCoordinated();
                MockCacheCoordinated second = new MockCacheCoordinated { peer = first };
                first.peer = second;
                coordinator.Add(first);
                coordinator.Add(second);

                // The settings service creates the reload event; the coordinator only opens it.
                Assert.Throws<SettingsException>(coordinator.Start);
                using (new EventWaitHandle(false, EventResetMode.AutoReset, GlobalSettings.GLOBAL_SETTINGS_RELOAD_EVENT))
                {
                    coordinator.Start();
                    Assert.AreEqual(1, first.loaded);
                    Assert.AreEqual(1, second.loaded);

                    GlobalSettings.SignalReload();
                    DateTime deadline = DateTime.Now.AddSeconds(10);
                    while (second.loaded < 2 && DateTime.Now < deadline)
                        Thread.Sleep(20);
                    Assert.AreEqual(2, first.loaded);
                    Assert.AreEqual(2, second.loaded);
                }
            }
        }
    }
}
