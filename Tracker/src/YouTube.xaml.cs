/*
 * Opens a window listing YouTube videos in a paging control: the account details go into this
 * window's fields and into YouTubeCollection's static fields, then the list box and a new
 * collection are given to the pager and page 1 is loaded with an empty search term.
 */
#region

using System.Windows;
using Google.YouTube;

#endregion

namespace Tracker
{
    public partial class YouTube : Window
    {
        private const string _clientCode = "YOUR_YOUTUBE_CLIENT_ID";
        private const string _devCode = "YOUR_YOUTUBE_DEVELOPER_KEY";
        private YouTubeRequest request;
        private string _email;
        private string _username;
        private string _password;

        /// <summary>
        /// Stores the account details as passed. Nothing here checks them for null or empty or
        /// contacts YouTube.
        /// </summary>
        public YouTube(string email, string username, string password)
        {
            InitializeComponent();

            // These YouTubeCollection fields are static, so every instance shares them; they are
            // filled before the collection is created and its first page requested below.
            YouTubeCollection._email = this._email = email;
            YouTubeCollection._username = this._username = username;
            YouTubeCollection._password = this._password = password;
            paging.Listbox = videosList;
            paging.ListCollection = new YouTubeCollection();
            paging.SetPage(1, string.Empty);
        }
    }
}
