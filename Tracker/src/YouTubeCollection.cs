using System.Collections.Generic;
using System.Linq;
using Google.YouTube;
using Google.GData.YouTube;
using System.Xml;
using System.IO;
using System.Web;
using evlerix.Tools;
using Google.GData.Client;

namespace Tracker
{
    class YouTubeCollection : IPagedCollection
    {
        /// <summary>
        /// Static, so SetPageSize changes the page size for every instance.
        /// </summary>
        private static int _pageSize = 5;

        private const string _clientCode = @"YOUR_YOUTUBE_CLIENT_ID";
        private const string _devCode = @"YOUR_YOUTUBE_DEVELOPER_KEY";
        private YouTubeRequest request;
        /// <summary>
        /// The search term of the last page read, which NumberOfPages counts with.
        /// </summary>
        private string searchTerm;
        internal static string _email = null;
        internal static string _username = null;
        internal static string _password = null;

        public YouTubeCollection()
        {
            SignIn();
        }

        /// <summary>
        /// Set the number of items that should appear on a single page.
        /// </summary>
        /// <param name="size">The number of items that should appear on a single page.</param>
        public void SetPageSize(int size)
        {
            _pageSize = size;
        }

        /// <summary>
        /// Retrieves the number of items that appear on a single page.
        /// </summary>
        /// <returns>The number of items that appear on a single page.</returns>
        public int GetPageSize()
        {
            return _pageSize;
        }

        /// <summary>
        /// Retrieves the items from a specific page.
        /// </summary>
        /// <param name="index">The index of the page to retrieve the items from.</param>
        /// <returns>The items that appear on a specific page.</returns>
        public IEnumerable<XmlDocument> GetPage(int index, string searchTerm)
        {
            // An iterator: the query is sent only when the result is first enumerated, not when
            // GetPage is called.
            this.searchTerm = searchTerm;
            YouTubeQuery query = new YouTubeQuery(YouTubeQuery.DefaultVideoUri);
            // Pages are 1-based: page 3 with size 5 starts at item 11.
            query.StartIndex = ((index - 1) * _pageSize) + 1; // index on the cursor
            query.NumberToRetrieve = _pageSize; // total records on the page
            query.Query = searchTerm; // text search term
            query.Location = "50@80";
            query.LR = "en";
            // Results must be in the travel category.
            query.Categories.Add(new QueryCategory("travel", QueryCategoryOperator.AND));

            Feed<Video> videos = this.request.Get<Video>(query);

            foreach (Video video in videos.Entries)
            {
                XmlDocument xml = new XmlDocument();
                using (MemoryStream stream = new MemoryStream())
                {
                    video.AtomEntry.SaveToXml(stream);
                    stream.Position = 0;
                    xml.Load(stream);
                }

                yield return xml;
            }
        }

        /// <summary>
        /// Retrieves the number of pages of items within the list.
        /// </summary>
        /// <returns>The number of pages of items within the list.</returns>
        public int NumberOfPages()
        {
            int numberOfPages = 0;

            YouTubeQuery query = new YouTubeQuery(YouTubeQuery.DefaultVideoUri);
            query.NumberToRetrieve = 0; // don't return any actual feed items
            query.Query = this.searchTerm; // the search of the last page
            query.Categories.Add(new QueryCategory("travel", QueryCategoryOperator.AND));
            query.Location = "50@80";
            query.LR = "en";

            // Pages are TotalResults / page size rounded up, capped at 5: 23 results at size 5
            // give 5 pages, 10 give 2, and 0 results give 0.
            Feed<Video> videos = this.request.Get<Video>(query);
            // return the total number of found results
            numberOfPages = (videos.TotalResults + _pageSize - 1) / _pageSize;

            if (numberOfPages > 5)
                numberOfPages = 5;

            return numberOfPages;
        }

        private void SignIn()
        {
            // Signs in with the stored user name and password when both are set; otherwise only
            // the client and developer codes are used. An existing request is kept.
            if (this.request == null && _username != null && _password != null)
            {
                YouTubeRequestSettings settings = new YouTubeRequestSettings(
                    "YOUR_APPLICATION_NAME", _clientCode, _devCode,
                    _username, _password);
                // With AutoPaging off, each Get returns only the single page set by StartIndex and
                // NumberToRetrieve.
                settings.AutoPaging = false;
                this.request = new YouTubeRequest(settings);
            }
            else if (this.request == null)
            {
                YouTubeRequestSettings settings = new YouTubeRequestSettings("YOUR_APPLICATION_NAME", YouTubeCollection._clientCode, YouTubeCollection._devCode);
                settings.AutoPaging = false;
                this.request = new YouTubeRequest(settings);
            }
        }
    }
}
