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
        }
    }
}
