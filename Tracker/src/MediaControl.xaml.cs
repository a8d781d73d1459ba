using System.Windows.Controls;

namespace Tracker
{
    /// <summary>
    /// The main window's working area: the menu, the tabs for the wizard, the media list and the
    /// web, and the media player.
    /// </summary>
    public partial class MediaControl : DockPanel
    {
        public MediaControl()
        {
            InitializeComponent();
            browser.Navigated += menu.browser_Navigated;
            VideoStuff.videoView = this;
            // Video stills come from the ffmpeg.exe beside the program.
            mediaList.MediaListObject.StartupPath = System.AppDomain.CurrentDomain.BaseDirectory;
            // A video chosen in the media list goes to the player; it lies in the list's folder.
            mediaList.SelectedIndexChanged += delegate
            {
                EvleRix.Controls.PhotoList.exListBoxItem item = mediaList.SelectedIndex < 0 ? null : mediaList.GetItem(mediaList.SelectedIndex);
                if (item != null && item.VideoFilename != null)
                    MC.FileName = mediaList.Directory + "\\" + item.VideoFilename;
            };
        }
    }
}
