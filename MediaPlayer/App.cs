/*
 * Starts the WPF application: Main, on a single-threaded apartment thread, sets MainWindow.xaml as
 * the startup window and then runs the dispatcher loop until exit.
 */
using System;
using System.Windows;
namespace MediaPlayer
{
    public class App : Application
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
        }

        [STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
