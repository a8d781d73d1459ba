using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Web;
using System.Windows.Input;

namespace Tracker
{
    /// <summary>
    /// Interaction logic for MainMenu.xaml
    /// </summary>
    public partial class MainMenu : UserControl
    {
        public string Url { get; set; }
        
        public MainMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resets the flags of every menu button except the sender. Each button's Tag must hold the
        /// MainWin.
        /// </summary>
        private void ClearAll(object sender)
        {
            if (sender != btnBrowse)  ((MainWin)btnBrowse.Tag).ResetFlags("btnBrowse");
            if (sender != btnEdit) ((MainWin)btnEdit.Tag).ResetFlags("btnEdit");
            if (sender != btnHelp) ((MainWin)btnHelp.Tag).ResetFlags("btnSettings");
            if (sender != btnWeb) ((MainWin)btnWeb.Tag).ResetFlags("btnWeb");
        }

        // browsing and navigating between web pages
        private bool AllowNavigation(bool keepSelectScreen)
        {
            // Always returns false, whatever keepSelectScreen is.
            return false;
        }

        public void btnBrowse_Checked(object sender, RoutedEventArgs e)
        {
            Url = "home";
        }

        private void btnEdit_Checked(object sender, RoutedEventArgs e)
        {
            Url = "home";
        }

        public void Disable()
        {
            Url = "home";
        }

        public void Enable()
        {
            Url = "home";
        }

        public void btnAdd_Checked(object sender, RoutedEventArgs e)
        {
            Url = "home";
        }

        private void btnPhoto_Checked(object sender, RoutedEventArgs e)
        {
            Url = "home";
        }

        public void btnWeb_Checked(object sender, RoutedEventArgs e)
        {
             // Every other menu handler sets Url to "home", so this does nothing until
             // browser_Navigated has recorded a real address.
             if (this.Url == "home") return;

             MyTracker.Instance.Appl.WindowState = System.Windows.WindowState.Maximized;

             AllowNavigation(false)   ;
        }

        private void browser_Navigated(object sender, NavigationEventArgs e)
        {
            // Stores the absolute address so btnWeb_Checked can tell a page has been visited.
            this.Url = e.Uri.AbsoluteUri;
        }

        private void btnForward_Click(object sender, RoutedEventArgs e)
        {
            // Assumes Parent is a MediaControl whose selected tab holds a WebBrowser. Otherwise
            // the cast below throws.
            AllowNavigation(true);

            ((System.Windows.Controls.WebBrowser)((MediaControl)this.Parent).tsScreens.SelectedContent).GoForward();

        }

        private void btnBackward_Click(object sender, RoutedEventArgs e)
        {
            AllowNavigation(true);
            
            ((System.Windows.Controls.WebBrowser)((MediaControl)this.Parent).tsScreens.SelectedContent).GoBack();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            this.Url = "home";
            ((MainWin)btnHome.Tag).ChangeView("Tracker.SelectTrip");

            MyTracker.Instance.DirectoryToClear = MyTracker.Instance.Appl.CachedListFolder + "\\bp\\";   // initialise cache directory to avoid delete all          
            // DirectoryToClear is set on the line above first, so the ClearBrowse handler sees the
            // bp subfolder.
            MyTracker.Instance.Appl.FireHandleNavigation("ClearBrowse");

            ((MainWin)btnHome.Tag).btnBrowse.IsChecked = true;
            ((MainWin)this.Parent).PopUpMsg("", false);
        }

        private void btnSettings_Checked(object sender, RoutedEventArgs e)
        {
            Url = "home";
        }

        public void Reset()
        {
            if (!AllowNavigation(false)) return;

            MyTracker.Instance.DirectoryToClear = MyTracker.Instance.Appl.CachedListFolder + "\\bp\\";   // initialise cache directory to avoid delete all

            ((MainWin)btnEdit.Tag).ResetFlags("");  // needed to clear reset reset button
            ((MainWin)btnEdit.Tag).HomeEvent("Tracker.SelectTrip");

            ((MainWin)btnEdit.Tag).ClickSetScreen("Tracker.SelectTrip");
        }


        // active menu homepage palay
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Playback toggles only when the media player's content is an activated GpxImage. Any
            // other content makes the cast throw.
            MediaControl mc = (MediaControl)this.Parent;
            GpxImage gi = (GpxImage)VideoStuff.videoView.dpMediaPlayer.Content;

            if (gi.IsActivatedImage)
            {
                if (mc.MC.MediaPlayer.IsPlaying)
                    mc.MC.btnPause_Click(sender, null);
                else
                    mc.MC.btnPlay_Click(sender, null);
            }
        }
    }



}
