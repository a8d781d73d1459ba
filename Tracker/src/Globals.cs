using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using Tracker;
using Tracker.BusinessLayer;

namespace evlerix.Tools
{
    /// <summary>
    /// What the program shares between its screens: the open windows, the active trip, the data
    /// folder and the stored settings.
    /// </summary>
    public static class Globals
    {
        private static readonly Tracker.BusinessLayer.Settings store = new Tracker.BusinessLayer.Settings();

        /// <summary>
        /// The main window, once an edition is open. Kept untyped so that this class loads where
        /// WPF does not.
        /// </summary>
        public static Main Instance
        {
            get { return (Main)instance; }
            private set { instance = value; }
        }

        private static object instance;

        /// <summary>
        /// The trip windows that are open.
        /// </summary>
        public static List<IWindow> Windows { get; } = new List<IWindow>();

        public static Trip ActiveTrip { get; set; }

        public static void OpenEvlerix()
        {
            Open("evlerix");
        }

        public static void OpenSailTail()
        {
            Open("SailTail");
        }

        /// <summary>
        /// Opens the main window for the edition in place of the chooser.
        /// </summary>
        private static void Open(string edition)
        {
            Window chooser = Application.Current.MainWindow;
            Instance = new Main { Title = "Tracker - " + edition };
            Windows.Add(Instance.tripTab);
            Instance.Closed += delegate { Windows.Remove(Instance.tripTab); };
            Application.Current.MainWindow = Instance;
            Instance.Show();
            if (chooser != null && chooser != Instance)
                chooser.Close();
        }

        /// <summary>
        /// Starts a new trip, or with fromSettings the one the setting ActiveTrip names.
        /// </summary>
        public static void NewActiveTrip(bool fromSettings)
        {
            int id = Settings.Loading.ActiveTrip;
            ActiveTrip = fromSettings && id > 0 ? new Trip(id) : new Trip();
            ActiveTrip.NewTrip = ActiveTrip.IsColumnNull("Id");
        }

        public static int TripID
        {
            get { return ActiveTrip == null || ActiveTrip.EOF || ActiveTrip.IsColumnNull("Id") ? 0 : ActiveTrip.Id; }
        }

        /// <summary>
        /// The program's data folder: the setting DataDirectory, or Tracker under the user's
        /// application data.
        /// </summary>
        public static string Directory
        {
            get
            {
                string directory = Configuration.AppSettings.Get("DataDirectory");
                if (string.IsNullOrEmpty(directory))
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Tracker");
                System.IO.Directory.CreateDirectory(directory);
                return directory;
            }
        }

        public static bool CalculateAll
        {
            get { return GetSetting("CalculateAll", "True") == "True"; }
        }

        /// <summary>
        /// Above this many points in a segment the loaded values are calculated again.
        /// </summary>
        public static int PointsCalculationForAllValues
        {
            get { return int.Parse(GetSetting("PointsCalculationForAllValues", "1000")); }
        }

        /// <summary>
        /// The GPX files the user picked.
        /// </summary>
        public static List<string> GpxFiles { get; } = new List<string>();

        /// <summary>
        /// Above this many photos the GPX view is loaded later.
        /// </summary>
        public static int MaxGpxImages
        {
            get { return int.Parse(GetSetting("MaxGpxImages", "50")); }
        }

        /// <summary>
        /// Milliseconds of the map animation per point, with and without all values calculated.
        /// </summary>
        public static double PointTimeDifference
        {
            get { return double.Parse(GetSetting("PointTimeDifference", "10"), System.Globalization.CultureInfo.InvariantCulture); }
        }

        public static double PointPerTimeDifference
        {
            get { return double.Parse(GetSetting("PointPerTimeDifference", "20"), System.Globalization.CultureInfo.InvariantCulture); }
        }

        public static bool OnlineMode { get; set; } = true;

        public static XmlDocument LoadXML { get; set; }

        public static string GetSetting(string key, string defaultValue)
        {
            return store.GetSetting(key, defaultValue);
        }

        public static void AddSetting(string key, string value)
        {
            store.SetSetting(key, value);
        }

        public static void DeleteSetting(string key)
        {
            store.LoadAll();
            store.Filter = "Id='" + key.Replace("'", "''") + "'";
            foreach (System.Data.DataRowView row in store.DefaultView.Cast<System.Data.DataRowView>().ToList())
                row.Row.Delete();
            store.Save();
            store.FlushData();
        }

        /// <summary>
        /// Whether the trip's simplified track is cached.
        /// </summary>
        public static bool CacheAvailable(int tripId)
        {
            return File.Exists(CacheFile(tripId));
        }

        /// <summary>
        /// Where the trip's simplified track is cached, as Trip.SimplifiedTrack3 names it.
        /// </summary>
        public static string CacheFile(int tripId)
        {
            return Directory + @"\cache\" + @"\" + "trip" + tripId + ".xml";
        }

        /// <summary>
        /// Strips the ID3v2 tag from the start of an mp3 file; gives the path, or null when the
        /// file is missing or has no such tag.
        /// </summary>
        public static object RemoveID3FromMp3(string path)
        {
            if (!File.Exists(path))
                return null;
            byte[] data = File.ReadAllBytes(path);
            if (data.Length < 10 || data[0] != 'I' || data[1] != 'D' || data[2] != '3')
                return null;
            // The tag size is four 7-bit bytes after the 10-byte header.
            int size = 10 + (data[6] << 21 | data[7] << 14 | data[8] << 7 | data[9]);
            File.WriteAllBytes(path, data.Skip(Math.Min(size, data.Length)).ToArray());
            return path;
        }

        public static readonly GlobalSettings Settings = new GlobalSettings();

        /// <summary>
        /// The map and loading settings, read from the stored settings.
        /// </summary>
        public class GlobalSettings
        {
            public readonly MapSettings Map = new MapSettings();
            public readonly LoadingSettings Loading = new LoadingSettings();
        }

        public class MapSettings
        {
            public int DetailLevel { get { return int.Parse(GetSetting("Map.DetailLevel", "12")); } }

            public int ImageServerNumber { get { return int.Parse(GetSetting("Map.ImageServerNumber", "0")); } }

            /// <summary>
            /// The track colour's "Red", "Green" and "Blue" parts, 0 to 255.
            /// </summary>
            public ColourSetting Colour { get; } = new ColourSetting();
        }

        public class ColourSetting
        {
            public int this[string part]
            {
                get { return int.Parse(GetSetting("Map.Colour." + part, part == "Red" ? "255" : "0")); }
            }
        }

        public class LoadingSettings
        {
            /// <summary>
            /// The trip to open at start; 0 for none.
            /// </summary>
            public int ActiveTrip { get { return int.Parse(GetSetting("ActiveTrip", "0")); } }
        }
    }

    /// <summary>
    /// The program's events between screens.
    /// </summary>
    public static class GlobalEvents
    {
        public static event EventHandler<LoadFileEventArgs> LoadGpxFile;
        public static event EventHandler<SaveTripEventArgs> SaveTrip;
        public static event EventHandler<ShowGpxTrackEventArgs> ShowGpxTrack;
        public static event EventHandler<DeleteActiveTripEventArgs> DeleteActiveTrip;
        public static event EventHandler<ShowStartScreenEventArgs> ShowStartScreen;
        public static event EventHandler<WindowClosingEventArgs> WindowClosing;

        /// <summary>
        /// Whether the trip has been saved since the last GPX was loaded.
        /// </summary>
        public static bool IsTripSaved { get; set; }

        public static void OnLoadGpxFile(LoadFileEventArgs e)
        {
            IsTripSaved = false;
            if (LoadGpxFile != null) LoadGpxFile(null, e);
        }

        public static void OnSaveTrip(SaveTripEventArgs e)
        {
            IsTripSaved = true;
            if (SaveTrip != null) SaveTrip(null, e);
        }

        public static void OnShowGpxTrack(ShowGpxTrackEventArgs e)
        {
            if (ShowGpxTrack != null) ShowGpxTrack(null, e);
        }

        public static void OnDeleteActiveTrip(DeleteActiveTripEventArgs e)
        {
            if (DeleteActiveTrip != null) DeleteActiveTrip(null, e);
        }

        public static void OnShowStartScreen(ShowStartScreenEventArgs e)
        {
            if (ShowStartScreen != null) ShowStartScreen(null, e);
        }

        public static void OnWindowClosing(WindowClosingEventArgs e)
        {
            if (WindowClosing != null) WindowClosing(null, e);
        }

        public class LoadFileEventArgs : EventArgs
        {
            public LoadFileEventArgs(object filename) { Filename = filename; }

            /// <summary>
            /// A file name, or a List&lt;string&gt; of them.
            /// </summary>
            public object Filename { get; private set; }
        }

        public class SaveTripEventArgs : EventArgs
        {
            public SaveTripEventArgs(int tripId) { TripId = tripId; }

            public int TripId { get; private set; }
        }

        public class ShowGpxTrackEventArgs : EventArgs
        {
            public ShowGpxTrackEventArgs(int tripId, bool reset) : this(tripId, reset, false, false) { }

            public ShowGpxTrackEventArgs(int tripId, bool reset, bool zoom, bool calculateAll)
            {
                TripId = tripId;
                Reset = reset;
                Zoom = zoom;
                CalculateAll = calculateAll;
            }

            public int TripId { get; private set; }
            public bool Reset { get; private set; }
            public bool Zoom { get; private set; }
            public bool CalculateAll { get; private set; }
        }

        public class DeleteActiveTripEventArgs : EventArgs
        {
            public DeleteActiveTripEventArgs(bool clearMap, bool clearMedia)
            {
                ClearMap = clearMap;
                ClearMedia = clearMedia;
            }

            public bool ClearMap { get; private set; }
            public bool ClearMedia { get; private set; }
        }

        public class ShowStartScreenEventArgs : EventArgs
        {
        }

        public class WindowClosingEventArgs : EventArgs
        {
            public WindowClosingEventArgs(TripTab window, bool saved)
            {
                Window = window;
                Saved = saved;
            }

            public TripTab Window { get; private set; }
            public bool Saved { get; private set; }
        }
    }
}
