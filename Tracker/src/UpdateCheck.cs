#region

using System;
using Tracker.TrackerService;

#endregion

namespace Tracker
{
    /// <summary>
    /// The update check at start: asks the service for the newest version and, when it is newer
    /// than the running one, has the user told. Kept apart from the main window, which runs it on
    /// its worker.
    /// </summary>
    public static class UpdateCheck
    {
        /// <summary>
        /// The running version as major, minor, build and release date.
        /// </summary>
        public static TrackerCurrentClientInfo Run(int major, int minor, int build, DateTime releaseDate, Action notify)
        {
            #region Checking for updates

            // The check runs only when all four hold. A frequency of zero or less disables it, and
            // it waits until the stored next-check time has passed.
            var showUpdateCheck = Properties.Settings.Default.CatchWebExceptions
                                  && Settings.Instance.CheckForUpdates
                                  && (Settings.Instance.CheckForUpdatesTime < DateTime.Now)
                                  && (Settings.Instance.CheckForUpdatesFrequency > 0);

            TrackerService.TrackerCurrentClientInfo versionInfo = null;
            if (showUpdateCheck)
            {
                var mandatoryUpdate = false;
                try
                {
                    var currentClient = new TrackerService.TrackerServices();
                    currentClient.Url = Properties.Settings.Default.Tracker_Tracker_TrackerServices;

                    versionInfo = currentClient.CurrentClientInfo();

                    // Compares major, then minor, then build, so 2.1.0 beats 2.0.9. A later
                    // release date alone also counts as newer, even when the numbers are equal.
                    if ((versionInfo.ApplicationVersion_major > major)
                        || ((versionInfo.ApplicationVersion_major == major) &&
                            versionInfo.ApplicationVersion_minor > minor)
                        || ((versionInfo.ApplicationVersion_major == major) &&
                            (versionInfo.ApplicationVersion_minor == minor) &&
                            (versionInfo.ApplicationVersion_build > build))
                        || ((versionInfo.ApplicationVersion_date > releaseDate)))
                    {
                        var notifyDate = Settings.Instance.CheckForUpdatesTime;

                        // Skipped when the release date, the stored check time and today all fall
                        // on the same calendar day.
                        if ((notifyDate < versionInfo.ApplicationVersion_date)
                            && ((versionInfo.ApplicationVersion_date.Date != notifyDate.Date)
                                || (notifyDate.Date != DateTime.Now.Date)))
                        {
                            if (versionInfo.ApplicationVersion_important)
                            {
                                mandatoryUpdate = true;
                            }
                            // Both kinds are offered; the service marks a mandatory one obsolete.
                            notify();
                        }
                    }

                    // Calculate next popup check
                    var updateTimer = DateTime.Now.AddDays(Settings.Instance.CheckForUpdatesFrequency);
                    // For example, a frequency of 7 read on the 1st gives the 8th. Any exception
                    // jumps past this, so the stored time stays due and the next start checks
                    // again.
                    Settings.Instance.CheckForUpdatesTime = updateTimer;
                }
                catch
                {
                }
            }

            #endregion
            return versionInfo;
        }
    }
}
