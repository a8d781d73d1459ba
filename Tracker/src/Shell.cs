using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using evlerix.Tools;
using LocalizeExtension;
using Tracker.BusinessLayer;

namespace Tracker
{
    /// <summary>
    /// The program's own settings, kept in the stored settings table.
    /// </summary>
    public class Settings
    {
        public static readonly Settings Instance = new Settings();

        private readonly BusinessLayer.Settings store = new BusinessLayer.Settings();

        public bool CheckForUpdates
        {
            get { return store.GetSetting("CheckForUpdates", "True") == "True"; }
        }

        /// <summary>
        /// When the next update check is due.
        /// </summary>
        public DateTime CheckForUpdatesTime
        {
            get { return DateTime.Parse(store.GetSetting("CheckForUpdatesTime", DateTime.MinValue.ToString("o")), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind); }
            set { store.SetSetting("CheckForUpdatesTime", value.ToString("o")); }
        }

        /// <summary>
        /// Days between update checks; 0 turns them off.
        /// </summary>
        public int CheckForUpdatesFrequency
        {
            get { return int.Parse(store.GetSetting("CheckForUpdatesFrequency", "7")); }
        }

        public bool ReportBuggesToCustomers
        {
            get { return store.GetSetting("ReportBuggesToCustomers", "True") == "True"; }
        }
    }

    /// <summary>
    /// Texts of the program's own messages.
    /// </summary>
    public class Strings
    {
        public string TrackerProbablyInformation
        {
            get { return LocalizationData.GetLocalizedString("TrackerProbablyInformation"); }
        }
    }

    /// <summary>
    /// The running program: its main window and the browse cache folder to clear.
    /// </summary>
    public class MyTracker
    {
        public static readonly MyTracker Instance = new MyTracker();

        public Main Appl
        {
            get { return Globals.Instance; }
        }

        public string DirectoryToClear { get; set; }
    }

    /// <summary>
    /// The picture in the media player area; when activated, a click plays or pauses.
    /// </summary>
    public class GpxImage : ContentControl
    {
        public bool IsActivatedImage { get; set; }
    }

    /// <summary>
    /// The video parts the screens share: the media area and the YouTube uploader.
    /// </summary>
    public static class VideoStuff
    {
        public static MediaControl videoView;

        public static readonly YouTubeUploader yt = new YouTubeUploader();

        /// <summary>
        /// The YouTube playlists to upload to: the setting YouTube.Playlists, comma separated.
        /// </summary>
        public static string[] ImportYouTubeSettings()
        {
            return new[] { "" }.Concat(new UserSettings().TextSetting("YouTube.Playlists", "Trips").Split(',').Select(p => p.Trim())).ToArray();
        }
    }

    /// <summary>
    /// The user's text settings.
    /// </summary>
    public class UserSettings
    {
        private readonly BusinessLayer.Settings store = new BusinessLayer.Settings();

        public string TextSetting(string key, string defaultValue = "")
        {
            return store.GetSetting(key, defaultValue);
        }
    }

    /// <summary>
    /// A trip as the upload screens know it.
    /// </summary>
    public class TripInfo
    {
        public int ID { get; set; }
    }

    /// <summary>
    /// A site to upload to, with its upload limit in seconds of video.
    /// </summary>
    public class Site
    {
        public int SiteId { get; set; }
        public bool SiteUpload { get; set; }
        public int LimitUL { get; set; }

        /// <summary>
        /// The user setting that may give another limit.
        /// </summary>
        public string LimitType { get; set; }

        /// <summary>
        /// The site's limit, or the user's own setting when it is a number; Google allows 1800 s
        /// below 6000.
        /// </summary>
        public int UploadLimit(UserSettings userSettings)
        {
            int uploadLimit = LimitUL;
            try
            {
                uploadLimit = Convert.ToInt32(userSettings.TextSetting(LimitType));
            }
            catch (FormatException)
            {
            }
            finally
            {
                // "Google" account can get deluxe upload limit or normal upload limit depending on account status
                if (LimitType == "Google" && uploadLimit < 6000)
                    uploadLimit = 1800;
            }
            return uploadLimit;
        }
    }

    /// <summary>
    /// The media of the trips, as the upload screens read them.
    /// </summary>
    public class ListDatabase
    {
        /// <summary>
        /// The trip's videos for the site, one row each.
        /// </summary>
        public DataSet GetMediaToUpload(string site, int tripId)
        {
            DataSet media = new DataSet();
            DataTable photos = TripTrackPhoto.ListPhotos(tripId).Table;
            DataTable videos = photos.Clone();
            foreach (DataRow row in photos.Rows)
                if (!string.IsNullOrEmpty(row["VideoFilename"] as string))
                    videos.ImportRow(row);
            media.Tables.Add(videos);
            return media;
        }
    }

    public static class UI
    {
        public static void ChangeCursorToDefault(FrameworkElement element)
        {
            element.Cursor = null;
            Mouse.OverrideCursor = null;
        }
    }

    public class FileUtil
    {
        public void AppendFileText(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.AppendAllText(path, text);
        }
    }

    /// <summary>
    /// GPS times are UTC; these show them in local time.
    /// </summary>
    public static class MyTime
    {
        public static string GpsDateTimeToLocalDateString(DateTime gpsTime)
        {
            return DateTime.SpecifyKind(gpsTime, DateTimeKind.Utc).ToLocalTime().ToShortDateString();
        }

        public static string GpsTimeToLocalTimeString(DateTime gpsTime)
        {
            return DateTime.SpecifyKind(gpsTime, DateTimeKind.Utc).ToLocalTime().ToLongTimeString();
        }
    }

    /// <summary>
    /// Errors met while a trip was prepared.
    /// </summary>
    public static class Recovery
    {
        public static int ErrorCount { get; set; }
    }
}

namespace Tracker.DL
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using Tracker.BusinessLayer;

    /// <summary>
    /// A video of a trip, in the edit screen's list.
    /// </summary>
    public class Video
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime StartTime { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// How many videos the list holds.
        /// </summary>
        public int IndexCount { get; set; }

        public Visibility CanPlay { get; set; }

        /// <summary>
        /// The videos of the trip, oldest first.
        /// </summary>
        public static ObservableCollection<Video> ListVideos(int tripId)
        {
            DataRow[] rows = new ListDatabase().GetMediaToUpload(string.Empty, tripId).Tables[0].Select();
            return new ObservableCollection<Video>(rows.Select(row => new Video
            {
                Id = Convert.ToInt32(row["Id"]),
                FileName = FileOf(row),
                StartDate = Convert.ToDateTime(row["Time"]),
                StartTime = Convert.ToDateTime(row["Time"]),
                Title = row["UserCommentText"] as string ?? string.Empty,
                IndexCount = rows.Length,
                CanPlay = Visibility.Visible
            }));
        }

        /// <summary>
        /// The video file of a media row: its folder, in two parts, and its name.
        /// </summary>
        public static string FileOf(DataRow row)
        {
            return row["PhotoPath1"].ToString() + row["PhotoPath2"] + @"\" + row["VideoFilename"];
        }

        /// <summary>
        /// Deletes the video file and its row.
        /// </summary>
        public void Delete()
        {
            if (File.Exists(FileName))
                File.Delete(FileName);
            TripTrackPhoto photo = new TripTrackPhoto(Id);
            photo.DeleteAll();
            photo.Save();
        }
    }
}
