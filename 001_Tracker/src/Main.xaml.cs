#region

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

#endregion

namespace Tracker
{
    /// <summary>
    ///   Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {
        private bool IsMenuCollapsed = false;
        private DispatcherTimer loadTimer;
        private BackgroundWorker wkWebService;
        private DispatcherTimer timer;


        /// <summary>
        ///   Constructor of the Main screen
        /// </summary>
        public Main()
        {
            InitializeComponent();

            // Runs the update check synchronously on the constructing thread, before the window is
            // shown. Sender and args are unused, so null is passed.
            wkWebService_DoWork(null, null);
        }

        private void loadTimer_Tick(object sender, EventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void wkWebService_DoWork(object sender, DoWorkEventArgs e)
        {
            #region Checking for updates

            // The check runs only when all four hold. A frequency of zero or less disables it, and
            // it waits until the stored next-check time has passed.
            var showUpdateCheck = Properties.Settings.Default.CatchWebExceptions
                                  && Settings.Instance.CheckForUpdates
                                  && (Settings.Instance.CheckForUpdatesTime < DateTime.Now)
                                  && (Settings.Instance.CheckForUpdatesFrequency > 0);


            if (showUpdateCheck)
            {
                TrackerService.TrackerCurrentClientInfo versionInfo = null;
                var mandatoryUpdate = false;
                try
                {
                    var currentClient = new TrackerService.TrackerServices();
                    currentClient.Url = Properties.Settings.Default.Tracker_Tracker_TrackerServices;

                    versionInfo = currentClient.CurrentClientInfo();

                    // Compares major, then minor, then build, so 2.1.0 beats 2.0.9. A later
                    // release date alone also counts as newer, even when the numbers are equal.
                    if ((versionInfo.ApplicationVersion_major > NGPSTagger.App.Version.Major)
                        || ((versionInfo.ApplicationVersion_major == NGPSTagger.App.Version.Major) &&
                            versionInfo.ApplicationVersion_minor > NGPSTagger.App.Version.Minor)
                        || ((versionInfo.ApplicationVersion_major == NGPSTagger.App.Version.Major) &&
                            (versionInfo.ApplicationVersion_minor == NGPSTagger.App.Version.Minor) &&
                            (versionInfo.ApplicationVersion_build > NGPSTagger.App.Version.Build))
                        || ((versionInfo.ApplicationVersion_date > NGPSTagger.App.Version.ReleaseDate)))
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
                            }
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
        }


        private void wkWebService_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.ShowTestWarning();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            if (loadTimer != null) this.loadTimer.Stop();
        }

        /// <summary>
        /// Closing this window shuts down the whole application.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Kill app
            App.Current.Shutdown();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (wkWebService != null && wkWebService.IsBusy)
            {
                // This only requests cancellation and does not wait for the work to stop.
                wkWebService.CancelAsync();
            }
        }

        public void ShowTestWarning()
        {
        }
    }
}
