using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using evlerix.Tools;
using Tracker.TrackerService;

namespace Configuration
{
    /// <summary>
    /// The program's configuration (its app.config settings), log and notifications.
    /// </summary>
    public static class AppSettings
    {
        public enum Mode { Guest, Registered, Moderator, Administrator, DEV }

        /// <summary>
        /// The user's tier: the setting TrackerMode, Guest when unset.
        /// </summary>
        public static Mode TrackerMode
        {
            get { return (Mode)Enum.Parse(typeof(Mode), Get("TrackerMode") ?? "Guest"); }
        }

        /// <summary>
        /// The base address of the update links: the setting ServiceServer.
        /// </summary>
        public static string ServiceServer
        {
            get { return Get("ServiceServer"); }
        }

        public static string Get(string key)
        {
            return System.Configuration.ConfigurationManager.AppSettings[key];
        }

        public static string ExePath
        {
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location; }
        }

        /// <summary>
        /// The main window, readable from any thread.
        /// </summary>
        public static Window MainWindow
        {
            get { return Globals.Instance; }
        }

        public static void LogWarning(string message)
        {
            File.AppendAllText(Path.Combine(Globals.Directory, "tracker.log"), DateTime.Now.ToString("s") + " WARNING " + message + Environment.NewLine);
        }

        /// <summary>
        /// Logs the update to the version.
        /// </summary>
        public static void AddToLog(TrackerCurrentClientInfo info, string version)
        {
            File.AppendAllText(Path.Combine(Globals.Directory, "tracker.log"), DateTime.Now.ToString("s") + " UPDATE " + version
                + (info == null ? string.Empty : " (current " + info.CurrentVersion + ")") + Environment.NewLine);
        }

        public static void UserNotification(string message)
        {
            MessageBox.Show(message, "Tracker", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// The number with that many decimals, e.g. 1234 with 2 gives "1,234.00" in en-US.
        /// </summary>
        public static string NumDecs(int value, int decimals)
        {
            return value.ToString("N" + decimals, CultureInfo.CurrentCulture);
        }

        public static readonly Skin ActiveSkin = new Skin();

        /// <summary>
        /// The look of the glass windows: a style dictionary and the tab images.
        /// </summary>
        public class Skin
        {
            public readonly Dictionary<string, string> GlassUris = new Dictionary<string, string>
            {
                { "Skin", "pack://application:,,,/Tracker;component/Skin.xaml" },
                { "TimeShiftCamera", "pack://application:,,,/Tracker;component/Images/TimeShiftCamera.png" },
                { "TimeShiftCustom", "pack://application:,,,/Tracker;component/Images/TimeShiftCustom.png" }
            };
        }
    }

    public static class FileSystem
    {
        /// <summary>
        /// Moves the files of a folder that end in the extension, e.g. ".exe", to another folder.
        /// </summary>
        public static void MoveFilesByExtension(string sourceDirectory, string targetDirectory, string extension)
        {
            Directory.CreateDirectory(targetDirectory);
            foreach (string file in Directory.GetFiles(sourceDirectory, "*" + extension))
                File.Move(file, Path.Combine(targetDirectory, Path.GetFileName(file)));
        }
    }
}
