/*
 * Keeps a set of caches reloading together whenever the shared reload event is signalled. Start
 * opens the event and runs the reload once on the calling thread. Each reload write-locks every
 * cache in the order added, loads them all, releases the locks and runs the post-process
 * callbacks. It then waits for the event to go unsignalled and registers a one-shot thread-pool
 * wait that calls the same reload on the next signal. Caches and callbacks must be added before
 * Start.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using log4net;
using Melvator.Configuration;

namespace Melvator.DrasaVio.Settings
{

    public class CacheCoordinator
        : ICacheCoordinator,
        IConfigurable,
        IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CacheCoordinator));
        private EventWaitHandle resetEvent;
        /// <summary>
        /// Null while a reload runs. It is registered with executeOnlyOnce, so each registration
        /// yields one callback, and the reload itself re-registers.
        /// </summary>
        private RegisteredWaitHandle threadPoolWaiter;
        /// <summary>
        /// The order of addition is the order of locking, loading and releasing.
        /// </summary>
        private List<ICacheCoordinated> coordinatedCaches;
        private List<CallbackPair> postProcesses;

        /// <summary>
        /// A container for a pair of a delegate function, plus a context object to be passed.
        /// </summary>
        public class CallbackPair
        {
            public WaitOrTimerCallback Function;
            /// <summary>
            /// Passed as the state argument when Function runs after a reload.
            /// </summary>
            public object ContextObject;

            public CallbackPair() { }
            public CallbackPair(WaitOrTimerCallback f, object c)
            {
                Function = f;
                ContextObject = c;
            }
        }

        public CacheCoordinator()
        {
            coordinatedCaches = new List<ICacheCoordinated>();
            postProcesses = new List<CallbackPair>();
            resetEvent = null;
            threadPoolWaiter = null;
        }

        /// <summary>
        /// Delegate method to gather the necessary write locks and then
        /// force the coordinated caches to reload.
        /// </summary>
        /// <param name="state">The CacheCoordinator instance.</param>
        /// <param name="timedOut">Unused.</param>
        public static void OnTrigger(object state, bool timedOut)
        {
            (state as CacheCoordinator).OnTrigger();
        }

        /// <summary>
        /// Reloads the coordinated caches under their write locks, runs the
        /// post-process callbacks and re-registers the threadpool waiter.
        /// </summary>
        private void OnTrigger()
        {
            log.Debug("OnTrigger");
            try
            {
                // Make sure we can't be re-triggered by remaking
                // the waiter, even though we haven't re-checked the
                // event yet.
                if (threadPoolWaiter != null)
                {
                    // On the first call, made from Start, no waiter exists yet.
                    threadPoolWaiter.Unregister(null);
                    threadPoolWaiter = null;
                }

                try
                {
                    // acquire the writer lock from all coordinated caches
                    // 
                    foreach (ICacheCoordinated cc in coordinatedCaches)
                    {
                        // Every lock is taken before any load, so each LoadCache runs while all
                        // coordinated caches are write-locked. MockCacheCoordinated checks this
                        // through its peer.
                        cc.AcquireWriteLock();
                    }
                    // Run through the caches and trigger the loading
                    //
                    foreach (ICacheCoordinated cc in coordinatedCaches)
                    {
                        cc.LoadCache();
                    }
                }
                finally
                {
                    // Runs even when a load throws. Each release has its own catch, so one failing
                    // cache still lets the later ones be released.
                    foreach (ICacheCoordinated cc in coordinatedCaches)
                    {
                        try
                        {
                            cc.ReleaseWriteLock();
                        }
                        catch (System.Exception e)
                        {
                            log.DebugFormat("Caught exception while releasing writer locks {0}", e.ToString());
                        }
                    }
                }

                // Run through and call the post-process callbacks
                //
                foreach (CallbackPair p in postProcesses)
                {
                    try
                    {
                        // Runs after the locks are released, with timedOut always true. A throwing
                        // callback is logged and the remaining callbacks still run.
                        p.Function.Invoke(p.ContextObject, true);
                    }
                    catch (System.Exception e)
                    {
                        log.DebugFormat("Caught exception while running post process {0}", e.ToString());
                    }
                }
            }
            catch (System.Exception e)
            {
                // A failed reload is logged and not rethrown, so control still reaches the
                // re-registration below and later signals still trigger a reload.
                log.ErrorFormat("Caught exception in CacheCoordinator:OnTrigger {0}", e.ToString());
            }
            try
            {
                // WaitOne with a zero timeout returns at once. Polling every 100 ms until the
                // event reads unsignalled keeps the new waiter from firing straight away on the
                // signal that triggered this reload.
                while (resetEvent.WaitOne(0, false))
                {
                    // scoop the event down 'til it is not signaled
                    Thread.Sleep(100);
                }

                // With an infinite timeout and executeOnlyOnce set to true, the thread pool calls
                // the static OnTrigger with this instance once, on the next signal.
                threadPoolWaiter = ThreadPool.RegisterWaitForSingleObject(
                    resetEvent,
                    new WaitOrTimerCallback(CacheCoordinator.OnTrigger),
                    this,
                    Timeout.Infinite,
                    true
                );
            }
            catch (System.Exception e)
            {
                // Getting here may mean the service is stopping (e.g. wait handle could not
                // be opened because the service is closing it) so this is just
                // informative at the moment
                log.WarnFormat("Caught exception trying to wait/re-register settings event. This is OK if the service is stopping. {0}", e.ToString());
            }
        }

        /// <summary>
        /// Add a cache instance to our list of coordinated caches. This has to
        /// be done before starting as they will be notified and locked in the
        /// order they are added.
        /// </summary>
        /// <param name="settings">An object to coordinate</param>
        public void Add(ICacheCoordinated settings)
        {
            log.Debug("Add " + settings.GetType().ToString());
            coordinatedCaches.Add(settings);
        }

        /// <summary>
        /// Add a post process function to be called, and it's context.
        /// </summary>
        /// <param name="p">The callback to run after a reload.</param>
        /// <param name="c">The context object passed to the callback.</param>
        public void AddPostProcess(WaitOrTimerCallback p, Object c)
        {
            // Logs the delegate's type, not the method it targets.
            log.Debug("Add post process " + p.GetType().ToString());
            postProcesses.Add(new CallbackPair(p, c));
        }

        /// <summary>
        /// Start watching the settings reload event, register responsible
        /// cache instances to receive the updates when the settings module
        /// signals.
        ///
        /// You must add all caches to be coordinated before starting.
        /// </summary>
        public void Start()
        {
            log.Debug("Start");
            if (resetEvent != null)
            {
                // Releases the handle from an earlier Start before opening a new one.
                resetEvent.Dispose();
            }
            // Throws SettingsException if the named event cannot be opened, before anything is
            // loaded.
            resetEvent = GlobalSettings.GetReloadEvent();
            log.Debug("Triggering once to set up threadpool waiter");
            // The first load runs synchronously here. Errors from the caches are logged inside
            // OnTrigger, so Start returns normally even if that load failed.
            OnTrigger();
        }

        /// <summary>
        /// Implement IConfigurable.
        /// </summary>
        /// <param name="config">The configuration.</param>
        public void Configure(IConfiguration config)
        {
            log.Debug("Configure");
        }

        public void Dispose()
        {
            log.Debug("Dispose");
            // Unregistering first stops the thread pool from waiting on the handle that is
            // disposed below.
            if (threadPoolWaiter != null)
            {
                threadPoolWaiter.Unregister(null);
                threadPoolWaiter = null;
            }
            if (resetEvent != null)
            {
                resetEvent.Dispose();
            }
        }

    }

}
