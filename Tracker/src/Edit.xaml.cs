/*
 * Lists the videos of one trip and lets the user play, export or delete them. Most of the work
 * goes to the Main window held in the Tag of lblName, btnExport and btnDelete. The trip comes from
 * the SelectTrip passed to the constructor, and its videos are loaded once and bound to videoList.
 * Export and delete act on the selection in videoListBoxControl's list, not in videoList.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.ComponentModel;
using Tracker;
using Tracker.DL;
using UserControl = System.Windows.Controls.UserControl;


namespace Tracker
{
    /// <summary>
    /// Interaction logic for Edit.xaml
    /// </summary>
    public partial class Edit : UserControl
    {

        public int TripId { get; set; }

        /// <summary>
        /// The trip's videos in the list.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Video> Videos { get; private set; }

        public Video SelectedVideo
        {
            // Null when nothing is selected or the selected item is not a Video.
            get { return videoList.SelectedItem as Video; }
        }

        private string txtDeleteLabel
        {
            // Read from the localized strings on every access; nothing is cached.
            get { return LocalizeExtension.LocalizationData.GetLocalizedString("Edit_DeleteWarning"); }
        }

        private string txtConfirmation
        {
            get { return LocalizeExtension.LocalizationData.GetLocalizedString("Edit_DeleteWarning_Title"); }
        }


        public Edit(SelectTrip selectTrip)
        {
            InitializeComponent();
            TripId = selectTrip.TripId;
            Videos = Video.ListVideos(TripId);
            videoList.ItemsSource = Videos;

        }

        private void btnStartWizard_Click(object sender, RoutedEventArgs e)
        {
            ((Main)lblName.Tag).ClickSetScreen("");
            ((Main)lblName.Tag).ChangeScreen();
        }

        /// <summary>
        /// Plays the video of the item in a window of its own.
        /// </summary>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the row's Video. Its FileName goes to a playback window
            // owned by this control's window.
            new VideoPlaybackWindow { Video = ((Video)((FrameworkElement)sender).DataContext).FileName, Owner = Window.GetWindow(this) }.Show();
        }

        private void WizardControl_ReportLoadProgress(object sender, ProgressChangedEventArgs e)
        {
            ((Main)lblName.Tag).VideoControlLoadMsg(true);
        }


        // Export selected video
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            int selectIndex = this.videoListBoxControl.Listbox.SelectedIndex;
            // Runs only when a row is selected; index -1 means none.
            if (selectIndex >= 0)
            {
 
                videoListBoxControl.Listbox.SelectedIndex = selectIndex;

                ((Main)btnExport.Tag).ExportVideoItem(false);
             }
        }


        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            int selectIndex = this.videoListBoxControl.Listbox.SelectedIndex;
            if (selectIndex >= 0)
            {
                Video video = (Video)this.videoListBoxControl.Listbox.SelectedValue;
                // The prompt names the video by its local start date and time, and adds " : " and
                // the title when the title is not empty.
                string title = MyTime.GpsDateTimeToLocalDateString(video.StartDate) + " " + MyTime.GpsTimeToLocalTimeString(video.StartTime);
                if (video.Title != "") title +=  " : " + video.Title;
               
                if (System.Windows.Forms.MessageBox.Show(txtDeleteLabel + " " + title, txtConfirmation, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK)
                {
                    ((Main)btnDelete.Tag).DeleteVideoItem();

                    // The old position is reselected only if it is still inside the list and below
                    // the first item's IndexCount minus one. For example, index 4 is reselected
                    // only if at least 5 items remain and IndexCount is above 5.
                    if (selectIndex < videoListBoxControl.Listbox.Items.Count && selectIndex < ((Video)videoListBoxControl.Listbox.Items[0]).IndexCount - 1)
                    {
                        videoListBoxControl.Listbox.SelectedIndex = selectIndex;
                        ((Video)videoListBoxControl.Listbox.Items[selectIndex]).CanPlay = Visibility.Visible;
                        // Refresh redraws the rows so the changed CanPlay value shows.
                        videoListBoxControl.Listbox.Items.Refresh();
                    }

                }
            }
        }


    }
}
