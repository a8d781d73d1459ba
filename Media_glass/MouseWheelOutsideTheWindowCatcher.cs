using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Interop;

namespace Media_glass
{
    /// <summary>
    /// This class emulates the goods of Window_MouseWheel but
    /// when the mouse is scrolled outside of the window bounds.
    /// I wrote this class because a window doesn't catch
    /// Window_MouseWheel events out of the window bounds.
    /// NB! it can be removed and replaced by Window_MouseWheel only
    /// when the following message will be fixed:
    /// http://connect.microsoft.com/wpf/feedback/ViewFeedback.aspx?FeedbackID=392518
    /// </summary>
    /// 
    public class MouseWheelOutsideTheWindowCatcher
    {
        public delegate void MouseWheelOutsideTheWindowEventHandler(int delta);
      
        private Window window;
        public MouseWheelOutsideTheWindowCatcher(Window window)
        {
            this.window = window;
            // The hook needs the window handle, so it is attached on SourceInitialized. It is
            // attached only if that event fires after this constructor runs.
            window.SourceInitialized += new EventHandler(Window_SourceInitialized);
        }

        public event MouseWheelOutsideTheWindowEventHandler CatchMouseWheel;
        
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            HwndSource src = PresentationSource.FromVisual(window) as HwndSource;
            src.AddHook(new HwndSourceHook(WndProc));
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_MOUSEWHEEL = 0x020A;

            if (msg == WM_MOUSEWHEEL)
            {
                // The high word of wParam is the signed wheel delta, usually 120 per notch. The
                // cast to short keeps the sign, so a scroll toward the user gives a negative
                // value. wParam is read as 64 bits, which a 64-bit process needs.
                short delta = (short)(wParam.ToInt64() >> 16);
                if (CatchMouseWheel != null)
                    CatchMouseWheel(delta);
            }
            // handled stays false and zero is returned, so the message still reaches normal window
            // processing.
            return new IntPtr(0);
        }


    }
}
