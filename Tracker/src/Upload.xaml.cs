/*
 * Uploads a trip's media to the site bound to the main window's cbYouTubeUL checkbox. On load,
 * cbPlaylist is filled from the saved YouTube settings. btnUpload_Click checks that the site
 * allows uploads and that media is waiting. It then passes site, trip, limit, playlist and the
 * not-upload list to videoUploader1 and subscribes to its Engine's progress and completion events.
 * While an upload runs, the button is disabled and lblStatus is shown; every early exit restores
 * both, and the completion handler does so through btnCancel_Click.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Resources;
using Tracker;
using Tracker.Controls;
using NGPSTagger;
using System.ComponentModel;
using UserControl = System.Windows.Controls.UserControl;
using CheckBox = System.Windows.Controls.CheckBox;
using MessageBox = System.Windows.Forms.MessageBox;


namespace Tracker
{
    /// <summary>
    /// Interaction logic for Upload.xaml
    /// </summary>
    public partial class Upload : UserControl
    {
        public Upload()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // load up saved youtube settings for this machine and user
            cbPlaylist.ItemsSource = VideoStuff.ImportYouTubeSettings();
            // Index 1 selects the first saved playlist; index 0 is the blank entry (no playlist).
            cbPlaylist.SelectedIndex = 1;
            
            // Clears any table left over from an earlier upload.
            this.videoUploader1.VideosYT = null;       
        }


        private void videoUploader1_OnProcessingComplete(DataTable videosYT, bool error)
        {
            try
            {
                UI.ChangeCursorToDefault(this);
           }
            finally
            {
                UI.ChangeCursorToDefault(this);
            }

        }

        private string Parse(string rtf)
        {
            return null;
        }

        private string GetText()
        {
            return "";
        }

        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled until one of the exit paths below, or btnCancel_Click,
            // re-enables it.
            this.btnUpload.IsEnabled = false;
            this.lblStatus.Visibility = Visibility.Visible;

            // Check we have files to upload and the upload site is enabled
            Site site = ((Site)((CheckBox)App.Current.MainWindow.FindName("cbYouTubeUL")).DataContext);
            // The site is the DataContext of the cbYouTubeUL checkbox found in the main window.
            // Its id is logged before the upload check.
            MyTracker.Instance.Appl.LogActivity(site.SiteId.ToString());
            // A site without uploads enabled ends the click with the controls restored and no
            // message.
            if (!site.SiteUpload)
            {
                this.lblStatus.Visibility = Visibility.Hidden;
                this.btnUpload.IsEnabled = true;
                return;
            }

            TripInfo trip;
            try
            {
                trip = MyTracker.Instance.Appl.DlList;

                // Only media for the "YT" site and the current trip are read. An empty first table
                // ends the click with a message.
                DataSet ds = MyTracker.Instance.Appl.Db.GetMediaToUpload("YT", trip.ID);

                if (ds.Tables[0].Rows.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show("No files to upload.", "7-Zip Tracker", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.lblStatus.Visibility = Visibility.Hidden;
                    this.btnUpload.IsEnabled = true;
                    return;
                }

                videoUploader1.Site = site;
                videoUploader1.TripInfo = trip;

            }
            catch (Exception ex)
            {
                this.lblStatus.Visibility = Visibility.Hidden;
                this.btnUpload.IsEnabled = true;
                System.Windows.Forms.MessageBox.Show(ex.Message);
                // This return also lets trip be used below, because C# treats it as assigned only
                // on paths that leave the try normally.
                return;
            }

            // The list of videos not to upload is built for this trip and site and passed on to
            // Process.
            string vdoNotUploadList = MyTracker.Instance.Appl.GetVideoNotUploadList(trip, site.SiteId);

            int uploadLimit = site.UploadLimit(MyTracker.Instance.Appl.UserSettings);

            MyTracker.Instance.Appl.yt.CheckConnection(MyTracker.Instance.Appl.StartupPath, MyTracker.Instance.Appl.GetProxy(),
                        MyTracker.Instance.Appl.MediaCaching, MyTracker.Instance.Appl.DefaultPageSize);

            // The playlist is sent as a one-element array. ToString on a null SelectedValue would
            // throw, so a playlist entry must be selected.
            this.videoUploader1.Process(MyTracker.Instance.Appl, GetText()
                 , uploadLimit
                 , new string[1] { cbPlaylist.SelectedValue.ToString() }
                 , vdoNotUploadList);
            this.videoUploader1.Engine.ProgressChanged += we_ProgressChanged;
            this.videoUploader1.Engine.RunWorkerCompleted += we_RunWorkerCompleted;
        }


        private void we_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MyTracker.Instance.Appl.yt.UsingMedia = false;

            // Cancellation is checked first, then an error, and only a run with neither shows the
            // completion notice.
            if (e.Cancelled)
            {
                MessageBox.Show("You cancelled uploading of the files. Upload is now complete.", "7-Zip Tracker Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                if (e.Error != null)
                {
                    MessageBox.Show(e.Error.Message, "7-Zip Tracker Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("Please check the information reported below.\n\nUpload is now complete.", "7-Zip Tracker Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }

            // Reuses the cancel handler to abort media collection and restore the button and
            // label. It ignores both arguments, so passing nulls works.
            btnCancel_Click(null, null);
        }

        private void we_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Every progress report shows the status label again.
            this.lblStatus.Visibility = Visibility.Visible;
        }

        private bool CheckAdventureType()
        {
            // True when any of the four radio buttons is checked. Casting IsChecked to bool throws
            // if a button is in the null, indeterminate state.
            if ((bool)this.rbAdventures.IsChecked || (bool)this.rbSchedule.IsChecked || (bool)this.rbSection.IsChecked || (bool)this.rbSubsection.IsChecked)
                return true;

            return false;
        }

        private void ts_Unloaded(object sender, RoutedEventArgs e)
        {
            // Aborts only while media is in use, as reported by VideoStuff.yt.
            if (VideoStuff.yt.UsingMedia)
                MyTracker.Instance.Appl.yt.AbortMediaCollection(true);            
        }


        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The abort runs whether or not an upload was started.
            VideoStuff.yt.AbortMediaCollection(true);
            // abort media collection if user cancels before media url's are processed

            this.btnUpload.IsEnabled = true;
            this.lblStatus.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The account's videos on YouTube, with the account that the upload signs in with.
        /// </summary>
        private void btnYouTube_Click(object sender, RoutedEventArgs e)
        {
            UserSettings settings = MyTracker.Instance.Appl.UserSettings;
            // The window gets the stored user name and password, and this control's window as its
            // owner.
            new YouTube(string.Empty, settings.TextSetting("YouTube.User"), settings.TextSetting("YouTube.Password")) { Owner = Window.GetWindow(this) }.Show();
        }

        private void InitVideoDataTable()
        {
            // Replaces the shared VideoData table with an empty one that has an Int32 VideoId
            // column and string columns YTitle, YDescription, YTags and YPlaylist.
            MyTracker.Instance.Appl.VideoData = new DataTable();
            MyTracker.Instance.Appl.VideoData.Columns.Add("VideoId", System.Type.GetType("System.Int32"));
            MyTracker.Instance.Appl.VideoData.Columns.Add("YTitle", System.Type.GetType("System.String"));
            MyTracker.Instance.Appl.VideoData.Columns.Add("YDescription", System.Type.GetType("System.String"));
            MyTracker.Instance.Appl.VideoData.Columns.Add("YTags", System.Type.GetType("System.String"));
            MyTracker.Instance.Appl.VideoData.Columns.Add("YPlaylist", System.Type.GetType("System.String"));
        }

        private void ProcessMedia(Worker.Engine we)
        {
        }

        private void AppendToFile(string toAppend)
        {
            // PythonFolder is joined without a separator, so it must end with one: "Python\" gives
            // "Python\Scripts\args.txt".
            new FileUtil().AppendFileText(MyTracker.Instance.Appl.PythonFolder + "Scripts\\args.txt", toAppend);


        }


    }
}
