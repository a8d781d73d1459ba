/*
 * Menu bar whose buttons drive the Main window stored in their Tag and the web browser shown in
 * the parent MediaControl. Url holds either "home" or the last address the browser reached: most
 * check handlers set it to "home", and browser_Navigated stores each new address. Home returns to
 * the trip selection screen, Forward and Back step through the browser history, and a click on the
 * video image toggles play and pause.
 */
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

        private void ClearAll(object sender)
        {
            // Resets the flags of every menu button except the one that raised the event, passing
            // each button's own name.
            if (sender != btnBrowse)  ((Main)btnBrowse.Tag).ResetFlags("btnBrowse");
            if (sender != btnEdit) ((Main)btnEdit.Tag).ResetFlags("btnEdit");
            if (sender != btnHelp) ((Main)btnHelp.Tag).ResetFlags("btnHelp");
            if (sender != btnWeb) ((Main)btnWeb.Tag).ResetFlags("btnWeb");
        }

        // browsing and navigating between web pages
        private bool AllowNavigation(bool keepSelectScreen)
        {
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
             // While Url is still "home" the web button does nothing. Only after a navigation has
             // stored a real address does it maximize the application window.
             if (this.Url == "home") return;

             MyTracker.Instance.Appl.WindowState = System.Windows.WindowState.Maximized;

             AllowNavigation(false)   ;
        }

        public void browser_Navigated(object sender, NavigationEventArgs e)
        {
            // Stores the full absolute address, so Url stops being "home" once the first page has
            // loaded.
            this.Url = e.Uri.AbsoluteUri;
        }

        private void btnForward_Click(object sender, RoutedEventArgs e)
        {
            // These casts require the parent to be a MediaControl whose selected tab holds a
            // WebBrowser.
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
            ((Main)btnHome.Tag).ChangeView("Tracker.SelectTrip");

            // The path is set before the ClearBrowse navigation is fired, so that step already
            // finds the bp subfolder path.
            MyTracker.Instance.DirectoryToClear = MyTracker.Instance.Appl.CachedListFolder + "\\bp\\";   // initialise cache directory to avoid delete all          
            MyTracker.Instance.Appl.FireHandleNavigation("ClearBrowse");

            ((Main)btnHome.Tag).btnBrowse.IsChecked = true;
            ((Main)btnHome.Tag).PopUpMsg("", false);
        }

        private void btnSettings_Checked(object sender, RoutedEventArgs e)
        {
            Url = "home";
            // The tip shows until the user ticks "don't show again".
            if (new Tracker.BusinessLayer.Settings().GetSetting("SettingsTip.Hide", "False") != "True")
                new SettingsTip().ShowDialog();
        }

        public void Reset()
        {
            // Nothing below runs unless AllowNavigation returns true.
            if (!AllowNavigation(false)) return;

            // After the cache path is set, the flags are cleared with an empty name, and then both
            // the home event and the screen switch target Tracker.SelectTrip.
            MyTracker.Instance.DirectoryToClear = MyTracker.Instance.Appl.CachedListFolder + "\\bp\\";   // initialise cache directory to avoid delete all

            ((Main)btnEdit.Tag).ResetFlags("");  // needed to clear reset reset button
            ((Main)btnEdit.Tag).HomeEvent("Tracker.SelectTrip");

            ((Main)btnEdit.Tag).ClickSetScreen("Tracker.SelectTrip");
        }


        // active menu homepage palay
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MediaControl mc = (MediaControl)this.Parent;
            // The media player's content must be a GpxImage. Clicks toggle playback only while
            // that image is activated.
            GpxImage gi = (GpxImage)VideoStuff.videoView.dpMediaPlayer.Content;

            if (gi.IsActivatedImage)
            {
                // Pauses while playing and plays otherwise, calling the player's own button
                // handlers with null event arguments.
                if (mc.MC.IsPlaying)
                    mc.MC.pauseButton_Click(sender, null);
                else
                    mc.MC.playButton_Click(sender, null);
            }
        }
    }



}
