using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using evlerix.Tools;
using Microsoft.Win32;
using Tracker.BusinessLayer;

namespace Tracker
{
    /// <summary>
    /// A screen of the wizard; its ControlType names its class.
    /// </summary>
    public interface IWizardUserControl
    {
        WizardScreenEnum ControlType { get; }

        /// <summary>
        /// Whether the screen's input lets the wizard go on.
        /// </summary>
        bool CheckScreen();
    }

    /// <summary>
    /// The wizard screens; each value is the name of its class in namespace Tracker.
    /// </summary>
    public enum WizardScreenEnum
    {
        SelectMode,
        SelectTrip,
        Preparing
    }

    /// <summary>
    /// A window that can host the wizard.
    /// </summary>
    public interface IWindow
    {
    }

    /// <summary>
    /// The main window's content: hosts the wizard screens and the media progress.
    /// </summary>
    public class TripTab : ContentControl, IWindow
    {
        public Panel spWizard;
        public ProgressBar ocMediaProgress;
    }

    /// <summary>
    /// The trip map's state.
    /// </summary>
    public static class MainTab
    {
        /// <summary>
        /// Where the map's animation of the track is.
        /// </summary>
        public static TimeSpan CurrentTime { get; set; }

        public static bool CalculateAll
        {
            get { return Globals.CalculateAll; }
        }

        public static bool BackButtonEnabled { get; private set; }

        public static void SetBackButtonState(bool enabled)
        {
            BackButtonEnabled = enabled;
        }

        /// <summary>
        /// The wizard screen shown now.
        /// </summary>
        public static object CurrentControl
        {
            get
            {
                TripTab tab = Globals.Windows.OfType<TripTab>().FirstOrDefault();
                return tab == null ? null : tab.spWizard.Children.OfType<IWizardUserControl>().FirstOrDefault();
            }
        }

        public static readonly TileBrowser TileBrowser = new TileBrowser();

        public static string HomeURL
        {
            get { return Globals.GetSetting("HomeURL", "about:blank"); }
        }
    }

    /// <summary>
    /// Stand-in for the map tile server, which the program cannot reach here: every tile is a
    /// blank 256-pixel square at its place.
    /// </summary>
    public class TileBrowser
    {
        public Tile GetTile(int level, int tileX, int tileY)
        {
            return new Tile { Level = level, TileX = tileX, TileY = tileY, Bitmap = BitmapSource.Create(256, 256, 96, 96, System.Windows.Media.PixelFormats.Gray8, null, new byte[256 * 256], 256) };
        }
    }

    /// <summary>
    /// A tile's place on a map level: the tile, and the position in tiles with its fraction.
    /// </summary>
    public class TileRef
    {
        public int Level { get; set; }
        public int TileX { get; set; }
        public int TileY { get; set; }
        public double PixelX { get; set; }
        public double PixelY { get; set; }
    }

    public static class Tools
    {
        /// <summary>
        /// The tile that holds a position on a map level, in the usual web map tiling (Mercator,
        /// 2^level tiles a side).
        /// </summary>
        public static TileRef GetMapBlockPosition(double lon, double lat, int level)
        {
            double tiles = Math.Pow(2, level);
            double x = (lon + 180.0) / 360.0 * tiles;
            double sinLat = Math.Sin(lat * Math.PI / 180.0);
            double y = (0.5 - Math.Log((1 + sinLat) / (1 - sinLat)) / (4 * Math.PI)) * tiles;
            return new TileRef { Level = level, TileX = (int)Math.Floor(x), TileY = (int)Math.Floor(y), PixelX = x, PixelY = y };
        }
    }

    /// <summary>
    /// A window that browses a site; it can host the wizard.
    /// </summary>
    public class XmlDataViewer : Window, IWindow
    {
    }

    public static class Status
    {
        /// <summary>
        /// The progress bar of that name in the main window, or null.
        /// </summary>
        public static ProgressBar GetProgressBar(string name)
        {
            return Globals.Instance == null ? null : Globals.Instance.FindName(name) as ProgressBar;
        }
    }

    /// <summary>
    /// The static maps of the active trip, kept in the data folder's cache.
    /// </summary>
    public static class StaticMap
    {
        public static void Reset()
        {
            string cache = Globals.CacheFile(Globals.TripID);
            if (System.IO.File.Exists(cache))
                System.IO.File.Delete(cache);
        }
    }

    /// <summary>
    /// The stored trips, as the wizard loads and registers them.
    /// </summary>
    public static class Service
    {
        /// <summary>
        /// The trip's row, in a data set; an unknown trip gives an empty table.
        /// </summary>
        public static DataSet GetTrip(int tripId)
        {
            DataSet trip = new DataSet();
            trip.Tables.Add(new Trip(tripId).DefaultView.ToTable());
            return trip;
        }

        /// <summary>
        /// Tells the web service how many trips there are and how many were uploaded; the first
        /// time, the service gives the program its id, which is kept in the setting ApplicationId.
        /// </summary>
        public static void AddTrip(Trip trip)
        {
            TrackerService.TrackerServices service = new TrackerService.TrackerServices();
            Action<string> register = applicationId => service.RegisterStatisticsV2Async(applicationId, Trip.AllTrips, Trip.UploadedTrips, UpdateWindow.GetCurrentVersion());
            string known = Globals.GetSetting("ApplicationId", string.Empty);
            if (known.Length > 0)
            {
                register(known);
                return;
            }
            service.GetApplicationIdCompleted += (sender, e) =>
            {
                if (e.Error != null)
                    return;
                Globals.AddSetting("ApplicationId", e.Result);
                register(e.Result);
            };
            service.GetApplicationIdAsync();
        }
    }

    /// <summary>
    /// Shows the wait cursor while it lives.
    /// </summary>
    public class VisualScopeIndicator : IDisposable
    {
        private readonly Cursor previous = Mouse.OverrideCursor;

        public VisualScopeIndicator()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = previous;
        }
    }

    public enum MessageBoxResultCancel
    {
        Yes,
        No,
        Cancel
    }

    /// <summary>
    /// Asks whether to save the trip before closing.
    /// </summary>
    public class SaveTripMessageBox : Window
    {
        private MessageBoxResultCancel result = MessageBoxResultCancel.Cancel;

        public SaveTripMessageBox()
        {
            Title = "Tracker";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (MessageBoxResultCancel choice in Enum.GetValues(typeof(MessageBoxResultCancel)))
            {
                Button button = new Button { Content = choice.ToString(), Margin = new Thickness(4), MinWidth = 75 };
                MessageBoxResultCancel chosen = choice;
                button.Click += delegate { result = chosen; Close(); };
                buttons.Children.Add(button);
            }
            Content = new StackPanel
            {
                Margin = new Thickness(10),
                Children = { new TextBlock { Text = LocalizeExtension.LocalizationData.GetLocalizedString("SaveTrip_Question"), Margin = new Thickness(0, 0, 0, 10) }, buttons }
            };
        }

        public new MessageBoxResultCancel ShowDialog()
        {
            base.ShowDialog();
            return result;
        }
    }

    /// <summary>
    /// The background tasks that are running, by name.
    /// </summary>
    public static class Worker
    {
        public static readonly Dictionary<string, object> Tasks = new Dictionary<string, object>();

        /// <summary>
        /// A background task over the media, with progress.
        /// </summary>
        public class Engine : System.ComponentModel.BackgroundWorker
        {
            public Engine()
            {
                WorkerReportsProgress = true;
                WorkerSupportsCancellation = true;
            }
        }
    }

    /// <summary>
    /// First wizard screen: start a trip from GPX files, or open a stored trip; or cancel.
    /// </summary>
    public class SelectMode : UserControl, IWizardUserControl
    {
        public SelectMode()
        {
            Button load = new Button { Content = LocalizeExtension.LocalizationData.GetLocalizedString("SelectMode_LoadGpx"), Margin = new Thickness(5) };
            Button open = new Button { Content = LocalizeExtension.LocalizationData.GetLocalizedString("SelectMode_OpenTrip"), Margin = new Thickness(5) };
            load.Click += delegate
            {
                OpenFileDialog dialog = new OpenFileDialog { Filter = "GPX|*.gpx", Multiselect = true };
                if (dialog.ShowDialog() == true)
                {
                    Globals.GpxFiles.Clear();
                    Globals.GpxFiles.AddRange(dialog.FileNames);
                    WizardControl.WizardScreens = new List<WizardScreenEnum> { WizardScreenEnum.SelectMode, WizardScreenEnum.Preparing };
                    WizardControl.NextStep(this);
                }
            };
            open.Click += delegate { WizardControl.LoadNextControl(this, WizardScreenEnum.SelectTrip); };
            Button cancel = new Button { Content = "Cancel", Margin = new Thickness(5) };
            cancel.Click += delegate { WizardControl.Cancel(); };
            Content = new StackPanel { Children = { load, open, cancel } };
        }

        public WizardScreenEnum ControlType { get { return WizardScreenEnum.SelectMode; } }

        public bool CheckScreen()
        {
            return Globals.GpxFiles.Count > 0;
        }
    }

    /// <summary>
    /// The stored trips; a double click opens one, and a new trip starts the wizard.
    /// </summary>
    public class SelectTrip : UserControl, IWizardUserControl
    {
        private readonly ListBox trips = new ListBox { DisplayMemberPath = "TripName", SelectedValuePath = "Id", MinHeight = 200 };

        public SelectTrip()
        {
            trips.ItemsSource = new Trip().ListTrips();
            trips.MouseDoubleClick += delegate
            {
                if (CheckScreen())
                    WizardControl.LoadTrip(TripId, true);
            };
            Button edit = new Button { Content = LocalizeExtension.LocalizationData.GetLocalizedString("Menu_Edit"), Margin = new Thickness(5) };
            edit.Click += delegate
            {
                if (CheckScreen())
                    WizardControl.LoadUserControl(new Edit(this), false);
            };
            // A new trip starts the wizard as the edit screen's start button does.
            Button start = new Button { Content = LocalizeExtension.LocalizationData.GetLocalizedString("Edit_btnStart"), Margin = new Thickness(5) };
            start.Click += delegate
            {
                Globals.ActiveTrip = null;
                Globals.Instance.ClickSetScreen("");
                Globals.Instance.ChangeScreen();
            };
            Content = new StackPanel { Children = { trips, edit, start } };
        }

        /// <summary>
        /// The chosen trip.
        /// </summary>
        public int TripId
        {
            get { return Convert.ToInt32(trips.SelectedValue); }
        }

        public WizardScreenEnum ControlType { get { return WizardScreenEnum.SelectTrip; } }

        public bool CheckScreen()
        {
            return trips.SelectedValue != null;
        }
    }

    /// <summary>
    /// Loads the chosen GPX files with progress and names the trip made of them; saving ends the
    /// wizard, and it can go back or cancel.
    /// </summary>
    public class Preparing : UserControl, IWizardUserControl
    {
        private readonly TextBox name = new TextBox { Margin = new Thickness(5) };

        public Preparing()
        {
            ProgressBar progress = new ProgressBar { Height = 10, Margin = new Thickness(5) };
            WizardControl.ReportLoadProgress += (sender, e) => progress.Value = e.ProgressPercentage;
            Button next = new Button { Content = LocalizeExtension.LocalizationData.GetLocalizedString("Preparing_Save"), Margin = new Thickness(5) };
            next.Click += delegate
            {
                if (CheckScreen())
                {
                    WizardControl.NextStep(this);
                    WizardControl.LoadUserControl(new Finished { sender = this }, false);
                }
            };
            // Loaded comes after the wizard has reset itself for this screen.
            Loaded += delegate
            {
                WizardControl.LoadGpx(Globals.GpxFiles.ToArray());
                List<string> names = WizardControl.Gpx.TripName as List<string>;
                name.Text = names != null && names.Count > 0 ? names[0] : string.Empty;
            };
            Button back = new Button { Content = LocalizeExtension.LocalizationData.GetLocalizedString("Menu_Backward"), Margin = new Thickness(5) };
            back.Click += delegate { WizardControl.PreviousStep(); };
            Button cancel = new Button { Content = "Cancel", Margin = new Thickness(5) };
            cancel.Click += delegate { WizardControl.Cancel(); };
            Content = new StackPanel { Children = { progress, name, next, back, cancel } };
        }

        public WizardScreenEnum ControlType { get { return WizardScreenEnum.Preparing; } }

        /// <summary>
        /// A trip needs a name that can be a file name; the name goes to the active trip.
        /// </summary>
        public bool CheckScreen()
        {
            if (!name.Text.IsValidFileName(true))
                return false;
            if (Globals.ActiveTrip == null)
                Globals.NewActiveTrip(false);
            Globals.ActiveTrip.TripName = name.Text;
            Globals.ActiveTrip.GPX = WizardControl.Gpx.CompleteGpx.OuterXml;
            Globals.ActiveTrip.StartDate = WizardControl.Gpx.StartDate;
            Globals.ActiveTrip.EndDate = WizardControl.Gpx.EndDate;
            return true;
        }
    }
}

namespace Tracker.SiteBrowser
{
    /// <summary>
    /// A window that browses a site and can host the wizard.
    /// </summary>
    public class Browser : Window, Tracker.IWindow
    {
        public readonly StackPanel ocMainContent = new StackPanel();
        public readonly ProgressBar ocMediaProgress = new ProgressBar { Height = 6 };
        public readonly TextBox txtUrl = new TextBox();

        public Browser()
        {
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(txtUrl, Dock.Top);
            DockPanel.SetDock(ocMediaProgress, Dock.Bottom);
            panel.Children.Add(txtUrl);
            panel.Children.Add(ocMediaProgress);
            panel.Children.Add(ocMainContent);
            Content = panel;
        }
    }
}
