using System;
using System.Windows;
using System.Windows.Threading;
using Tracker;

namespace NGPSTagger
{
    /// <summary>
    /// The program: traps unhandled exceptions, then lets the user choose the edition.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// The running version and its release date, which the update check compares with the
        /// service's.
        /// </summary>
        public class VersionInfo
        {
            public int Major { get; set; }
            public int Minor { get; set; }
            public int Build { get; set; }
            public DateTime ReleaseDate { get; set; }
        }

        public static readonly VersionInfo Version = new VersionInfo
        {
            Major = typeof(App).Assembly.GetName().Version.Major,
            Minor = typeof(App).Assembly.GetName().Version.Minor,
            Build = typeof(App).Assembly.GetName().Version.Build,
            ReleaseDate = System.IO.File.GetLastWriteTime(typeof(App).Assembly.Location)
        };

        [STAThread]
        public static void Main()
        {
            App app = new App();
            app.DispatcherUnhandledException += delegate(object sender, DispatcherUnhandledExceptionEventArgs e)
            {
                CustomErrorTrapper.ReportError(e.Exception, false);
                e.Handled = true;
            };
            app.Run(new ChooseApplication());
        }
    }
}
