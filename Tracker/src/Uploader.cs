using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Controls;
using Google.YouTube;

namespace Tracker
{
    /// <summary>
    /// The program's YouTube account: signs in with the user's YouTube settings and uploads.
    /// </summary>
    public class YouTubeUploader
    {
        private YouTubeRequest request;

        /// <summary>
        /// Whether an upload is running.
        /// </summary>
        public bool UsingMedia { get; set; }

        /// <summary>
        /// Set to stop the running upload after its current video.
        /// </summary>
        public bool Aborted { get; private set; }

        /// <summary>
        /// Signs in with the settings YouTube.User and YouTube.Password.
        /// </summary>
        public void CheckConnection(string startupPath, IWebProxy proxy, bool mediaCaching, int pageSize)
        {
            UserSettings settings = new UserSettings();
            request = new YouTubeRequest(new YouTubeRequestSettings("Tracker", string.Empty, string.Empty,
                settings.TextSetting("YouTube.User"), settings.TextSetting("YouTube.Password")) { AutoPaging = false });
            Aborted = false;
        }

        public void AbortMediaCollection(bool abort)
        {
            Aborted = abort;
        }

        public Video Upload(string file, string title, string description, string playlist)
        {
            Video video = new Video { Title = title, Description = description, MediaSource = file };
            if (!string.IsNullOrEmpty(playlist))
                video.Keywords.Add(playlist);
            return request.Upload(video);
        }
    }

    public delegate void ProcessingCompleteHandler(DataTable videosYT, bool error);

    /// <summary>
    /// Uploads a trip's videos to the site and lists what it uploaded.
    /// </summary>
    public class VideoUploader : UserControl
    {
        private readonly ProgressBar progress = new ProgressBar { Height = 8 };

        public VideoUploader()
        {
            Content = progress;
        }

        /// <summary>
        /// The videos uploaded: VideoId, YTitle, YDescription, YTags, YPlaylist.
        /// </summary>
        public DataTable VideosYT { get; set; }

        public Site Site { get; set; }

        public TripInfo TripInfo { get; set; }

        public event ProcessingCompleteHandler OnProcessingComplete;

        /// <summary>
        /// The worker of the running upload.
        /// </summary>
        public Worker.Engine Engine { get; private set; }

        /// <summary>
        /// Uploads, in the background, the trip's videos that are not in the list of those already
        /// uploaded and last at most limit seconds, to the first playlist; the uploaded ones join
        /// that list.
        /// </summary>
        public void Process(Main appl, string description, int limit, string[] playlists, string notUploadList)
        {
            DataTable media = appl.Db.GetMediaToUpload("YT", TripInfo.ID).Tables[0];
            string[] done = (notUploadList ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string key = "Uploaded." + Site.SiteId + "." + TripInfo.ID;
            VideosYT = new DataTable();
            foreach (string column in new[] { "VideoId", "YTitle", "YDescription", "YTags", "YPlaylist" })
                VideosYT.Columns.Add(column);
            YouTubeUploader yt = appl.yt;
            Worker.Engine worker = Engine = new Worker.Engine();
            worker.DoWork += delegate
            {
                yt.UsingMedia = true;
                DataRow[] rows = media.Select().Where(row => !done.Contains(row["VideoFilename"].ToString())
                    && new EvleRix.GpxVideo().GetDuration(appl.StartupPath, DL.Video.FileOf(row)).TotalSeconds <= limit).ToArray();
                for (int i = 0; i < rows.Length && !yt.Aborted; i++)
                {
                    string file = DL.Video.FileOf(rows[i]);
                    Video video = yt.Upload(file, Path.GetFileNameWithoutExtension(file), description, playlists.FirstOrDefault());
                    VideosYT.Rows.Add(video.VideoId, video.Title, video.Description, string.Join(",", video.Keywords), playlists.FirstOrDefault());
                    done = done.Concat(new[] { rows[i]["VideoFilename"].ToString() }).ToArray();
                    worker.ReportProgress((i + 1) * 100 / rows.Length);
                }
            };
            worker.ProgressChanged += (sender, e) => progress.Value = e.ProgressPercentage;
            worker.RunWorkerCompleted += (sender, e) =>
            {
                yt.UsingMedia = false;
                new BusinessLayer.Settings().SetSetting(key, string.Join(",", done));
                if (OnProcessingComplete != null)
                    OnProcessingComplete(VideosYT, e.Error != null);
            };
            worker.RunWorkerAsync();
        }
    }
}
