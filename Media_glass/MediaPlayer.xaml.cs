/*
 * Hosts a media control in a window that plays on ShowDialog and hides instead of closing, so one
 * instance can be shown again. Closing is always cancelled after subscribers are notified,
 * playback stops and the source is cleared. Wheel input, from the window or from the
 * outside-the-window catcher, goes to Resize, which keeps the aspect ratio and sets the size
 * through Win32 SetWindowPos. The resulting SizeChanged, or a ResizeRequest from the control,
 * passes the window's current size to the control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace Media_glass
{
    public partial class MediaPlayer : Window
    {
        private const double minWidth = 100.0;
        private const double minHeight = 100.0;

        /// <summary>
        /// Backing delegate for WindowClosing; it stays null while nobody subscribes.
        /// </summary>
        private EventHandler windowClosing;
        private MouseWheelOutsideTheWindowCatcher mouseWheelCatcher;

        // event publisher

        public event EventHandler WindowClosing
        {
            // Delegates are immutable, so Combine builds a new one. The swap succeeds only if windowClosing is
            // unchanged since it was read; otherwise it retries, so concurrent subscribers are not
            // lost.
            add { EventHandler handler;
                EventHandler newHandler;
                do {
                    handler = windowClosing;
                    newHandler = (EventHandler)Delegate.Combine(handler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref windowClosing, newHandler, handler) != handler);
            }
            remove {
                EventHandler handler;
                EventHandler newHandler;
                do {
                    handler = windowClosing;
                    newHandler = (EventHandler)Delegate.Remove(handler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref windowClosing, newHandler, handler) != handler);
            }
        }

        // constructor
        public MediaPlayer()
        {
            InitializeComponent();
            mouseWheelCatcher = new MouseWheelOutsideTheWindowCatcher(this);
            // The catcher's wheel deltas take the same path as wheel events inside the window.
            mouseWheelCatcher.CatchMouseWheel += Resize;
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            mediaElement.Resize(ActualWidth, ActualHeight);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // notify event
            if (windowClosing != null) {
                // Invokes the delegates.
                windowClosing(sender, e);
            }

            // stop playing when the window is closed
            mediaElement.Stop();

            // Clearing the source after Stop releases the loaded media before the window is
            // hidden.
            mediaElement.mediaElement.Source = null;

            Hide();

            // Cancelling keeps the window alive, so the next ShowDialog reuses this instance.
            e.Cancel = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            mediaElement.ResizeRequest += new EventHandler(mediaElement_ResizeRequest);
        }

        private void mediaElement_ResizeRequest(object sender, EventArgs e)
        {
            mediaElement.Resize(ActualWidth, ActualHeight);
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removal works with a fresh delegate because delegates compare equal by target and
            // method.
            mediaElement.ResizeRequest -= new EventHandler(mediaElement_ResizeRequest);
        }

        private void Window_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Resize(e.Delta);
        }

        /// <summary>
        /// Mouse wheel event handling.
        /// </summary>
        public void Resize(int wheelDelta)
        {
            // Each 120-unit wheel notch changes the width by 24, so 240 gives +48. Integer
            // division means deltas under 120 in magnitude give no change.
            int delta = (wheelDelta / 120) * 24;

            double newWidth = ActualWidth + delta;
            if (newWidth < minWidth) {
                newWidth = minWidth;
            }

            // The height scales with the width to keep the aspect ratio. For example, 400x300 with
            // delta +24 becomes 424x318.
            double newHeight = ActualHeight * newWidth / ActualWidth;
            if (newHeight < minHeight) {
                newHeight = minHeight;
                // When the height hits the minimum, the width is recomputed from it. For example,
                // 240x100 with delta -48 gives width 192 and height 80, so the height is raised to
                // 100 and the width goes back to 240.
                newWidth = ActualWidth * newHeight / ActualHeight;
            }

            WindowInteropHelper helper = new WindowInteropHelper(this);
            // IntPtr.Zero as the insert-after handle is HWND_TOP, and because NOZORDER is not set
            // the window also moves to the top. The position stays at the current Left and Top.
            SetWindowPos(helper.Handle, IntPtr.Zero,
                (int)Left, (int)Top, (int)newWidth, (int)newHeight, SWP.SHOWWINDOW);
        }

        #region SetWindowPos
        /// <summary>
        /// Flags for SetWindowPos.
        /// </summary>
        [Flags]
        public enum SWP
        {
            NOSIZE = 0x0001,
            NOMOVE = 0x0002,
            NOZORDER = 0x0004,
            NOREDRAW = 0x0008,
            NOACTIVATE = 0x0010,
            FRAMECHANGED = 0x0020,  /* The frame changed: send WM_NCCALCSIZE */
            SHOWWINDOW = 0x0040,
            HIDEWINDOW = 0x0080,
            NOCOPYBITS = 0x0100,
            NOOWNERZORDER = 0x0200,  /* Don't do owner Z ordering */
            NOSENDCHANGING = 0x0400,  /* Don't send WM_WINDOWPOSCHANGING */
            /// <summary>
            /// DRAWFRAME and NOREPOSITION are aliases that share the values of FRAMECHANGED and
            /// NOOWNERZORDER.
            /// </summary>
            DRAWFRAME = FRAMECHANGED,
            NOREPOSITION = NOOWNERZORDER,
            DEFERERASE = 0x2000,
            ASYNCWINDOWPOS = 0x4000,
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a call that returned zero failed.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int SetWindowPos(IntPtr hWnd, IntPtr pos, int X, int Y,
            int cx, int cy, SWP uFlags);
        #endregion

        /// <summary>
        /// No storage of its own; the value lives on the hosted media control.
        /// </summary>
        public string FileName
        {
            get { return mediaElement.FileName; }
            set { mediaElement.FileName = value; }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Close goes through Window_Closing, so the window is only hidden.
            Close();
        }

        private void mediaElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This hides Window.ShowDialog, so a call through a Window reference skips Play. Play
        /// comes first: ShowDialog returns only when the window closes.
        /// </summary>
        public void ShowDialog()
        {
            mediaElement.Play();
            base.ShowDialog();
        }
    }
}
