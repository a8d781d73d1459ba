using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Timers;

namespace Media_glass
{
    public partial class MediaPlayerFlash : Window
    {
        private const double minWidth = 100;
        private const double minHeight = 100;

        public event EventHandler WindowClosing;

        private FlashPlayer.Player flashPlayer;


        public MediaPlayerFlash()
        {
            InitializeComponent();
            flashPlayer = new FlashPlayer.Player();
            host.Child = flashPlayer;
        }


        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
}

        /// <summary>
        /// The close is cancelled and the window only hidden, so this instance and its Flash player
        /// can be shown again. Subscribers are told before the Flash content is closed, on every
        /// close attempt.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (WindowClosing != null) WindowClosing(sender, e);
            flashPlayer.CloseFlash();
            this.Hide();
            e.Cancel = true;
        }
      
        private void Window_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Resize(e.Delta);
        }


        public void Resize(int wheelDelta)
        {
            // Integer division happens first, so each 120-unit wheel notch adds 24 to the width.
            // Deltas under 120 either way add nothing. For example, 240 gives 48 and -360 gives
            // -72.
            int delta = wheelDelta / 120 * 24;
            double width = ActualWidth + delta;
            if (width < minWidth) width = minWidth;
            // Height follows the current aspect ratio. For example, a 400x300 window widened to
            // 424 becomes 318 high.
            double height = ActualHeight * width / ActualWidth;
            // When height hits its floor, width is taken back from the height so the ratio still
            // holds.
            if (height < minHeight)
            {
                height = minHeight;
                width = ActualWidth * height / ActualHeight;
            }

            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
            // Left and top are passed back truncated to int, so only the size changes.
            SetWindowPos(helper.Handle, IntPtr.Zero, (int)Left, (int)Top, (int)width, (int)height, SWP.SHOWWINDOW);
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        public static extern int SetWindowPos(IntPtr hWnd, IntPtr pos, int X, int Y,
                                              int cx, int cy, SWP uFlags);

        [Flags()]
        public enum SWP
        {
            NOSIZE = 1,
            NOMOVE = 2,
            NOZORDER = 4,
            NOREDRAW = 8,
            NOACTIVATE = 16,

            FRAMECHANGED = 32, /* The frame changed: send WM_NCCALCSIZE */
            SHOWWINDOW = 64, /* Show the window */
            HIDEWINDOW = 128, /* Hide the window */
            NOCOPYBITS = 256, /* Don't copy the window contents */
            NOOWNERZORDER = 512, /* Don't do owner Z ordering */
            NOSENDCHANGING = 1024, /* Don't send WM_WINDOWPOSCHANGING */

            DRAWFRAME = FRAMECHANGED,
            NOREPOSITION = NOOWNERZORDER,

            DEFERERASE = 8192,
            ASYNCWINDOWPOS = 16384
        }

        public string Url
        {
            set
            {
                flashPlayer.Load(value);
            }
        }




        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void mediaElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }




        /// <summary>
        /// When we "open" this flashing window we want to show it like a dialog,
        /// Because we want the users for only in this window.
        /// P.S. sorry for the randomly InvalidOperationExceptions it's only happens
        /// when the users close the window before it shows up,
        /// Meaning an unimportant exception raised somewhere.
        /// </summary>
        /// 
        public new void ShowDialog()
        {
            try
            {
                base.ShowDialog();
            }
            catch (InvalidOperationException ) { }
        }
    }
}
