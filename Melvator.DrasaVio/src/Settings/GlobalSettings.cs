/*
 * Gives processes one named, machine-wide event for settings reloads. SignalReload opens the event
 * and sets it, and GetReloadEvent opens it for waiters such as CacheCoordinator. Opening uses
 * OpenExisting, which never creates the event, so the event must already exist; open failures are
 * rethrown as SettingsException naming the event. GetEffectiveLogThreshold computes a log4net
 * level value from settings, forced to Trace when a per-machine regex override matches.
 */
using System;
using log4net;
using System.Threading;
using System.IO;
using log4net.Core;

namespace Melvator.DrasaVio.Settings
{
    /// <summary>
    /// Provides the settings manager functionality to other modules.
    /// </summary>
    public static class GlobalSettings
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(GlobalSettings));

        /// <summary>
        /// The Global\ prefix places the event in the global kernel namespace, so processes in
        /// every session share it.
        /// </summary>
        public const string GLOBAL_SETTINGS_RELOAD_EVENT =
            @"Global\ZALLAVIKSettingsReloadEvent";

        public static void SignalReload()
        {
            log.Debug("Reloading global settings.");
            try
            {
                log.DebugFormat("Opening event handle: {0}",GLOBAL_SETTINGS_RELOAD_EVENT);
                using (EventWaitHandle weh = GetReloadEvent())
                {
                    log.Debug("Setting event.");
                    // Set reports failure by returning false rather than throwing, so that case is
                    // turned into a SettingsException here.
                    if (!weh.Set()) {
                        throw new SettingsException(
                            "Reload of settings failed.");
                    } else {
                        log.Debug("Settings event successfully set.");
                    }
                }
            }
            catch (WaitHandleCannotBeOpenedException e)
            {
                throw new SettingsException(
                    String.Format("Unable to open settings re-load handle: {0}"
                                  , GLOBAL_SETTINGS_RELOAD_EVENT)
                    , e);
            }
            catch (IOException e)
            {
                throw new SettingsException(
                    String.Format("Unable to set settings re-load handle: {0}"
                                  , GLOBAL_SETTINGS_RELOAD_EVENT)
                    , e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SettingsException(
                    String.Format("Permission denied to settings re-load handle: {0}"
                                  , GLOBAL_SETTINGS_RELOAD_EVENT)
                    , e);
            }
        }

        public static EventWaitHandle GetReloadEvent()
        {
            try
            {
                log.DebugFormat("Opening event handle: {0}", GLOBAL_SETTINGS_RELOAD_EVENT);
                // The returned handle belongs to the caller, who must dispose it. SignalReload
                // does this with using, and CacheCoordinator does it on restart or in Dispose.
                return EventWaitHandle.OpenExisting(GLOBAL_SETTINGS_RELOAD_EVENT);
            }
            catch (WaitHandleCannotBeOpenedException e)
            {
                throw new SettingsException(
                    String.Format("Unable to open settings re-load handle: {0}"
                                  , GLOBAL_SETTINGS_RELOAD_EVENT)
                    , e);
            }
            catch (IOException e)
            {
                throw new SettingsException(
                    String.Format("Unable to set settings re-load handle: {0}"
                                  , GLOBAL_SETTINGS_RELOAD_EVENT)
                    , e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SettingsException(
                    String.Format("Permission denied to settings re-load handle: {0}"
                                  , GLOBAL_SETTINGS_RELOAD_EVENT)
                    , e);
            }

        }

        public static int GetEffectiveLogThreshold(ISettings settings)
        {
            // Stays false unless the override pattern matches this machine's name. Any exception
            // from the match, such as one from a malformed pattern, also leaves it false.
            bool localTraceOverride = false;

            // We nominally shouldn't throw exceptions
            // here, but if regex evaluation fails, because
            // it is a new regex or a poorly configured one,
            // we should
            // fail safe.
            //
            try
            {
                // Do we have a local debugging override setting that matches?
                //
                if (settings.MatchesRegexSetting(Constants.EVENT_LOG_TRACE_OVERRIDE,
                        Environment.MachineName))
                {
                    localTraceOverride = true;
                }
            }
            catch (Exception)
            {
                // Intentionally blank
                // If the override is misconfigured,
                // we don't use it.
            }

            if (localTraceOverride)
            {
                // Level.Trace.Value is 20000 in log4net, the lowest of the levels mapped in
                // Constants, below Debug at 30000.
                return Level.Trace.Value;
            }

            // The default "40000" equals log4net's Level.Info.Value. A setting that is not a whole
            // number makes Int32.Parse throw FormatException, which is not caught here.
            return Int32.Parse(settings.GetString(Constants.EVENT_LOG_THRESHOLD, Constants.EVENT_LOG_THRESHOLD_DEFAULT));
        }
    }
}
