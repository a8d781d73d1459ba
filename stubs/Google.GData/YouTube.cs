// Stand-in for the Google GData .NET client's YouTube part and the YouTube service behind it,
// which can't be had: the "service" is a list of videos in this process. Signing in checks that
// a user and password were given, uploads add to the list, and queries page through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Google.GData.Client;
using Google.GData.YouTube;

namespace Google.GData.Client
{
    public enum QueryCategoryOperator { AND, OR }

    public class QueryCategory
    {
        public QueryCategory(string term, QueryCategoryOperator op)
        {
            Term = term;
            Operator = op;
        }

        public string Term { get; private set; }
        public QueryCategoryOperator Operator { get; private set; }
    }

    /// <summary>
    /// An entry of a feed, as Atom.
    /// </summary>
    public class AtomEntry
    {
        private readonly global::Google.YouTube.Video video;

        internal AtomEntry(global::Google.YouTube.Video video)
        {
            this.video = video;
        }

        public void SaveToXml(Stream stream)
        {
            const string atom = "http://www.w3.org/2005/Atom";
            XmlWriterSettings settings = new XmlWriterSettings { CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement("entry", atom);
                writer.WriteElementString("id", atom, video.VideoId);
                writer.WriteElementString("title", atom, video.Title);
                writer.WriteElementString("content", atom, video.Description);
                foreach (string keyword in video.Keywords)
                {
                    writer.WriteStartElement("category", atom);
                    writer.WriteAttributeString("term", keyword);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }

    /// <summary>
    /// One page of a query's results, and how many there are in all.
    /// </summary>
    public class Feed<T>
    {
        internal Feed(IEnumerable<T> entries, int totalResults)
        {
            Entries = entries.ToList();
            TotalResults = totalResults;
        }

        public IEnumerable<T> Entries { get; private set; }
        public int TotalResults { get; private set; }
    }
}

namespace Google.GData.YouTube
{
    public class YouTubeQuery
    {
        public const string DefaultVideoUri = "http://gdata.youtube.com/feeds/api/videos";

        public YouTubeQuery(string uri)
        {
            Uri = uri;
            StartIndex = 1;
            NumberToRetrieve = 25;
            Categories = new List<QueryCategory>();
        }

        public string Uri { get; private set; }

        /// <summary>
        /// The first result to give, counted from 1.
        /// </summary>
        public int StartIndex { get; set; }
        public int NumberToRetrieve { get; set; }

        /// <summary>
        /// Words that the title or description holds.
        /// </summary>
        public string Query { get; set; }
        public string Location { get; set; }
        public string LR { get; set; }
        public List<QueryCategory> Categories { get; private set; }
    }
}

namespace Google.YouTube
{
    public class YouTubeRequestSettings
    {
        public YouTubeRequestSettings(string applicationName, string client, string developerKey)
            : this(applicationName, client, developerKey, null, null)
        {
        }

        public YouTubeRequestSettings(string applicationName, string client, string developerKey, string username, string password)
        {
            ApplicationName = applicationName;
            Client = client;
            DeveloperKey = developerKey;
            Username = username;
            Password = password;
        }

        public string ApplicationName { get; private set; }
        public string Client { get; private set; }
        public string DeveloperKey { get; private set; }
        public string Username { get; private set; }
        public string Password { get; private set; }
        public bool AutoPaging { get; set; }
    }

    public class Video
    {
        public Video()
        {
            Keywords = new List<string>();
            Title = string.Empty;
            Description = string.Empty;
        }

        public string VideoId { get; internal set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public List<string> Keywords { get; private set; }

        /// <summary>
        /// The file to upload.
        /// </summary>
        public string MediaSource { get; set; }

        /// <summary>
        /// Who uploaded it.
        /// </summary>
        public string Uploader { get; internal set; }

        public AtomEntry AtomEntry
        {
            get { return new AtomEntry(this); }
        }
    }

    public class YouTubeRequest
    {
        private static readonly List<Video> videos = new List<Video>();
        private readonly YouTubeRequestSettings settings;

        public YouTubeRequest(YouTubeRequestSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// The page of videos the query asks for, with the count of all that match.
        /// </summary>
        public Feed<T> Get<T>(YouTubeQuery query) where T : Video
        {
            List<Video> matching;
            lock (videos)
                matching = videos.Where(video => Matches(video, query)).ToList();
            return new Feed<T>(matching.Skip(Math.Max(0, query.StartIndex - 1)).Take(query.NumberToRetrieve).Cast<T>(), matching.Count);
        }

        /// <summary>
        /// Adds the video; only a signed-in request may upload, and the file must exist.
        /// </summary>
        public Video Upload(Video video)
        {
            if (string.IsNullOrEmpty(settings.Username) || string.IsNullOrEmpty(settings.Password))
                throw new InvalidOperationException("Uploading needs a user name and password.");
            if (!File.Exists(video.MediaSource))
                throw new FileNotFoundException("No file to upload.", video.MediaSource);
            lock (videos)
            {
                video.VideoId = "video" + (videos.Count + 1);
                video.Uploader = settings.Username;
                videos.Add(video);
            }
            return video;
        }

        private static bool Matches(Video video, YouTubeQuery query)
        {
            if (!string.IsNullOrEmpty(query.Query)
                && video.Title.IndexOf(query.Query, StringComparison.OrdinalIgnoreCase) < 0
                && video.Description.IndexOf(query.Query, StringComparison.OrdinalIgnoreCase) < 0)
                return false;
            return query.Categories.All(category => video.Keywords.Contains(category.Term));
        }
    }
}
