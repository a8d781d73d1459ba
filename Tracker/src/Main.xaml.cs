#region

using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using evlerix.Tools;
using LocalizeExtension;
using Tracker.DL;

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
            tripTab.spWizard = media.spWizard;
            tripTab.ocMediaProgress = media.mediaProgress;
            // YouTube, the site the upload screen sends to: 15 minutes a video unless the user's
            // "Google" setting says more.
            cbYouTubeUL.DataContext = new Site { SiteId = 1, LimitUL = 900, LimitType = "Google" };
            GlobalEvents.ShowStartScreen += (sender, e) => Dispatcher.BeginInvoke(new Action(() => ChangeView("Tracker.SelectTrip")));
            // A shown trip brings its photos and videos into the media list in place of the
            // previous trip's, and its map into the Web tab.
            GlobalEvents.ShowGpxTrack += (sender, e) => Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.TripId <= 0)
                    return;
                BusinessLayer.Trip trip = new BusinessLayer.Trip(e.TripId);
                ClearTrip(false, true);
                media.mediaList.Directory = Globals.Directory + @"\photo\" + trip.PhotoDir;
                media.mediaList.LoadImages();
                XmlDocument gpx = new XmlDocument();
                gpx.LoadXml(trip.GPX);
                WizardControl.LoadGpx(gpx, e.CalculateAll);
                media.browser.NavigateToString(WizardControl.GetKml(media.tsScreens.ActualHeight, media.tsScreens.ActualWidth));
            }));
            GlobalEvents.DeleteActiveTrip += (sender, e) => Dispatcher.BeginInvoke(new Action(() => ClearTrip(e.ClearMap, e.ClearMedia)));
            // The wizard's cancel hid the window to ask about saving; it shows the start screen.
            GlobalEvents.WindowClosing += (sender, e) => Show();

            // The update check runs on the worker, so the window is shown meanwhile; the offer
            // comes on the window's own thread.
            wkWebService = new BackgroundWorker { WorkerSupportsCancellation = true };
            wkWebService.DoWork += wkWebService_DoWork;
            wkWebService.RunWorkerCompleted += wkWebService_RunWorkerCompleted;
            wkWebService.RunWorkerAsync();
        }

        /// <summary>
        /// Empties the map page and the media list of the trip that was shown.
        /// </summary>
        private void ClearTrip(bool map, bool mediaList)
        {
            if (map)
                media.browser.Navigate("about:blank");
            if (mediaList && media.mediaList.DirectoryTemp != null)
                media.mediaList.MediaListObject.ClearDirectory(false);
        }

        /// <summary>
        /// A click in the country box opens the country picker over the window.
        /// </summary>
        private void txtCountryCode_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!MainGrid.Children.OfType<CountryForm>().Any())
                MainGrid.Children.Add(new CountryForm { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
        }

        private void loadTimer_Tick(object sender, EventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainGrid.Children.Add(new SplashScreen());
            GlobalEvents.OnShowStartScreen(new GlobalEvents.ShowStartScreenEventArgs());
        }

        private void wkWebService_DoWork(object sender, DoWorkEventArgs e)
        {
            bool test;
            e.Result = UpdateCheck.Run(NGPSTagger.App.Version.Major, NGPSTagger.App.Version.Minor, NGPSTagger.App.Version.Build,
                NGPSTagger.App.Version.ReleaseDate, () => Dispatcher.BeginInvoke(new Action(() => UpdateWindow.GetMostUpdatedVersion(out test))));
        }


        private void wkWebService_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            served = e.Error == null ? (TrackerService.TrackerCurrentClientInfo)e.Result : null;
            this.ShowTestWarning();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            if (loadTimer != null) this.loadTimer.Stop();
        }

        /// <summary>
        /// Closing this window shuts down the whole application, unless the wizard allowed it to
        /// close alone.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Kill app
            if (!AllowExit)
                Application.Current.Shutdown();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (wkWebService != null && wkWebService.IsBusy)
            {
                // This only requests cancellation and does not wait for the work to stop.
                wkWebService.CancelAsync();
            }
        }

        /// <summary>
        /// A version newer than the newest the service offers is a test version.
        /// </summary>
        public void ShowTestWarning()
        {
            if (served != null && served.ApplicationVersion_date < NGPSTagger.App.Version.ReleaseDate)
                ___TestVersion.Visibility = Visibility.Visible;
        }

        private TrackerService.TrackerCurrentClientInfo served;
        private string nextScreen = string.Empty;

        /// <summary>
        /// Set by the wizard when the window may close without ending the program.
        /// </summary>
        public bool AllowExit { get; set; }

        public ToggleButton btnBrowse { get { return media.menu.btnBrowse; } }

        public string CachedListFolder { get { return Path.Combine(Globals.Directory, "cache"); } }

        public string StartupPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        public string PythonFolder { get { return Path.Combine(StartupPath, "Python") + Path.DirectorySeparatorChar; } }

        public int DefaultPageSize { get { return int.Parse(UserSettings.TextSetting("DefaultPageSize", "25")); } }

        public bool MediaCaching { get { return UserSettings.TextSetting("MediaCaching", "True") == "True"; } }

        public DataTable VideoData { get; set; }

        public readonly UserSettings UserSettings = new UserSettings();

        public readonly ListDatabase Db = new ListDatabase();

        /// <summary>
        /// The one YouTube uploader of the program.
        /// </summary>
        public YouTubeUploader yt { get { return VideoStuff.yt; } }

        /// <summary>
        /// The trip being worked on.
        /// </summary>
        public TripInfo DlList { get { return new TripInfo { ID = Globals.ActiveTrip == null ? 0 : Globals.ActiveTrip.Id }; } }

        public IWebProxy GetProxy()
        {
            return WebRequest.DefaultWebProxy;
        }

        public void LogActivity(string activity)
        {
            File.AppendAllText(Path.Combine(Globals.Directory, "activity.log"), DateTime.Now.ToString("s") + " " + activity + Environment.NewLine);
        }

        /// <summary>
        /// The videos of the trip already uploaded to the site, which are not uploaded again.
        /// </summary>
        public string GetVideoNotUploadList(TripInfo trip, int siteId)
        {
            return UserSettings.TextSetting("Uploaded." + siteId + "." + trip.ID, string.Empty);
        }

        public string GetResourceSystemString(string key)
        {
            return LocalizationData.GetLocalizedString(key);
        }

        /// <summary>
        /// Unticks the menu button of that name; an empty name unticks them all.
        /// </summary>
        public void ResetFlags(string buttonName)
        {
            foreach (ToggleButton button in ((Panel)media.menu.Content).Children.OfType<ToggleButton>())
                if (buttonName.Length == 0 || button.Name == buttonName)
                    button.IsChecked = false;
        }

        /// <summary>
        /// Shows the screen of that type name in the wizard tab.
        /// </summary>
        public void ChangeView(string screenTypeName)
        {
            WizardControl.LoadUserControl((FrameworkElement)Assembly.GetExecutingAssembly().CreateInstance(screenTypeName), false);
            media.tsScreens.SelectedIndex = 0;
        }

        public void HomeEvent(string screenTypeName)
        {
            GlobalEvents.OnShowStartScreen(new GlobalEvents.ShowStartScreenEventArgs());
        }

        /// <summary>
        /// Chooses the screen that ChangeScreen shows, and shows it at once when named.
        /// </summary>
        public void ClickSetScreen(string screenTypeName)
        {
            nextScreen = screenTypeName;
            if (nextScreen.Length > 0)
                ChangeView(nextScreen);
        }

        /// <summary>
        /// Shows the chosen screen; with none chosen, starts the wizard.
        /// </summary>
        public void ChangeScreen()
        {
            if (nextScreen.Length > 0)
                ChangeView(nextScreen);
            else
            {
                WizardControl.Reset();
                ChangeView("Tracker." + WizardScreenEnum.SelectMode);
            }
        }

        public void PopUpMsg(string message, bool show)
        {
            popUpText.Text = message;
            popUp.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        public void VideoControlLoadMsg(bool show)
        {
            PopUpMsg(GetResourceSystemString("Edit_Loading"), show);
        }

        /// <summary>
        /// "ClearBrowse" empties the browse cache folder that MyTracker names.
        /// </summary>
        public void FireHandleNavigation(string action)
        {
            if (action == "ClearBrowse" && Directory.Exists(MyTracker.Instance.DirectoryToClear))
                foreach (string file in Directory.GetFiles(MyTracker.Instance.DirectoryToClear))
                    File.Delete(file);
        }

        private Edit EditScreen
        {
            get { return media.spWizard.Children.OfType<Edit>().FirstOrDefault(); }
        }

        /// <summary>
        /// Saves a copy of the selected video of the edit screen where the user chooses.
        /// </summary>
        public void ExportVideoItem(bool all)
        {
            Video video = EditScreen == null ? null : EditScreen.SelectedVideo;
            if (video == null)
                return;
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog { FileName = Path.GetFileName(video.FileName) };
            if (dialog.ShowDialog(this) == true)
                File.Copy(video.FileName, dialog.FileName, true);
        }

        /// <summary>
        /// Deletes the selected video of the edit screen, its file and its row.
        /// </summary>
        public void DeleteVideoItem()
        {
            Video video = EditScreen == null ? null : EditScreen.SelectedVideo;
            if (video == null)
                return;
            video.Delete();
            EditScreen.Videos.Remove(video);
        }

        /// <summary>
        /// A screen's flow is done: back to the trips.
        /// </summary>
        public void FlowDocCallback(object sender)
        {
            ChangeView("Tracker.SelectTrip");
        }
    }
}
