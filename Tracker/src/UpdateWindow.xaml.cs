/*
 * Checks the tracker service for client versions and, when the user accepts, downloads and starts
 * an update. GetMostUpdatedVersion asks the service and completes a staged update in "new\tracker"
 * when the service cannot be reached. It shuts the app down for an obsolete version and queues a
 * yes/no prompt for a newer one. Accepting opens this window modally. On load, the window asks the
 * service again for the link and size, streams the file to disk, checks its signature, starts it
 * elevated and shuts down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Controls;
using Configuration;
using LocalizeExtension;
using Tracker.TrackerService;


namespace Tracker
{
    /// <summary>
    /// Interaction logic for UpdateWindow.xaml
    /// </summary>
    public partial class UpdateWindow : Window
    {
        /// <summary>
        /// DownloadFile overwrites requestURI with the server plus the service's link;
        /// saveToLocation is a folder prefix that must end with a separator, because file names are
        /// appended to it directly.
        /// </summary>
        string requestURI, saveToLocation;
        /// <summary>
        /// Download state shared between UpdateWindow_Loaded, which opens the streams and buffer,
        /// and DownloadNextBuffer, which reads from them and closes them.
        /// </summary>
        int numBytesRead;
        Stream responseStream;
        byte[] buffer;
        FileStream fileStream;
        /// <summary>
        /// Size reported by the server, used in the progress text; zero or less closes the window
        /// without downloading.
        /// </summary>
        int fileSize = 0;
        static List<string> updateDetails = new List<string>();

        /// <summary>
        /// Only stores the arguments and hooks the events; nothing is fetched until the window is
        /// shown and Loaded fires.
        /// </summary>
        public UpdateWindow(string requestURI, string saveToLocation, string remark)
        {
            InitializeComponent();
            
            //start downloading update
            this.requestURI = requestURI;
            this.saveToLocation = saveToLocation;
            remarkLabel.Text = remark;

            this.Loaded += new RoutedEventHandler(UpdateWindow_Loaded);
            this.Closing += new CancelEventHandler(UpdateWindow_Closing);
        }

        //retrieving theme version information from the tracker service
        int DownloadFile()
        {            
            // Returns the update's size in bytes, or -1 when the service names no current version;
            // service and network errors reach the caller.
            string server = AppSettings.ServiceServer;
            TrackerServices service = new TrackerServices();
            
            TrackerCurrentClientInfo clientInfo = service.CurrentClientInfo();
            if (string.IsNullOrEmpty(clientInfo.CurrentVersion))
                return -1;

            // "trackerupdate" is appended to this value, so the link must end with a separator,
            // e.g. link "files/" requests server + "files/trackerupdate".
            requestURI = server + clientInfo.CurrentVersionLink;
            ThemeInfo.SetThemeInfo(clientInfo.CurrentVersion, requestURI, DateTime.Now, DateTime.Now, "", "", 0, "", "", ""); 

            int length;
            Uri uri = new Uri(requestURI);
            // FTP needs its own request type to ask for the size; the UserName and Password
            // settings are sent only when a user name is set.
            if (uri.Scheme == Uri.UriSchemeFtp)
            {                
                string user = AppSettings.Get("UserName");
                string password = AppSettings.Get("Password");
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(requestURI + "trackerupdate");
                ftpWebRequest.Method = WebRequestMethods.Ftp.GetFileSize;
                if (!string.IsNullOrEmpty(user))
                    ftpWebRequest.Credentials = new NetworkCredential(user, password);
                // ContentLength is narrowed to int; a server that reports no length gives -1, and
                // the caller then closes the window.
                using (WebResponse response = ftpWebRequest.GetResponse())
                    length = (int)response.ContentLength;
            }
            else
            {
                WebRequest webRequest = WebRequest.Create(requestURI + "trackerupdate");
                using (WebResponse response = webRequest.GetResponse())
                    length = (int)response.ContentLength;
            }
            return length;
        }

        //downloading update
        void UpdateWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any failure while querying the service or the size is logged and treated as size
                // 0, which closes the window below.
                this.fileSize = DownloadFile();
            }
            catch (Exception x)
            {
                AppSettings.LogWarning(string.Format("DownloadFile({0}): {1}",requestURI,x.Message));
                this.fileSize = 0;
            }
            if (fileSize <= 0)
            {
                Close();
                return;
            }
            // A second request, following the same scheme rules, opens the download stream; it
            // sits outside both try blocks.
            Uri uri = new Uri(requestURI);
            if (uri.Scheme == Uri.UriSchemeFtp)
            {
                string user = AppSettings.Get("UserName");
                string password = AppSettings.Get("Password");
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(requestURI + "trackerupdate");
                ftpWebRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                if (!string.IsNullOrEmpty(user))
                    ftpWebRequest.Credentials = new NetworkCredential(user, password);
                responseStream = ftpWebRequest.GetResponse().GetResponseStream();
            }
            else
                responseStream = WebRequest.Create(requestURI + "trackerupdate").GetResponse().GetResponseStream();
            this.Topmost = true;
            this.Visibility = Visibility.Visible;
            this.Activate();
            // The update is written as "trackerupdate" in saveToLocation, and File.Create replaces
            // any earlier file with that name.
            fileStream = File.Create(saveToLocation + "trackerupdate");
            buffer = new Byte[1024];
            try
            {
                // Errors from reading, writing, the signature check or the launch all end here;
                // the streams are closed, the user is told, and closing an already closed stream
                // has no effect.
                DownloadNextBuffer();
            }
            catch (Exception x)
            {
                fileStream.Close();
                responseStream.Close();
                AppSettings.UserNotification(LocalizationData.GetLocalizedString("AppUpgradeAvailable3") + "\n" + x.Message);
                Close();
            }
        }

        void UpdateWindow_Closing(object sender, CancelEventArgs e)
        {
        }

        void DownloadNextBuffer()
        {
            // One chunk after another in a loop: a call per chunk would use up the stack.
            while ((numBytesRead = responseStream.Read(buffer, 0, 1024)) != 0)
            {
                // A failed write ends the download; the caller tells the user.
                fileStream.Write(buffer, 0, numBytesRead);
                // Sizes are truncated to whole kilobytes before NumDecs, e.g. 51200 of 204800
                // bytes gives 50 and 200.
                statusLabel.Text = LocalizationData.GetLocalizedString("AppUpgradeAvailable2") + " (" + (AppSettings.NumDecs((int)(fileStream.Length / 1024.0), 2)) + " kb of " + (AppSettings.NumDecs((int)(fileSize / 1024.0), 2)) + " kb)";
            }
            // Closing flushes the file and releases it before it is checked and started.
            fileStream.Close();                
            responseStream.Close();

            string loc = saveToLocation;
            // Strips the listed characters from the folder path only; loc feeds the new folder and
            // /target, while the download keeps the unstripped path.
            string[] invalidFileNameChars = new string[] { "\"", "<", ">", "|", "\0", "\x0001", "\x0002", "\x0003", "\x0004", "\x0005", "\x0006", "\a", "\b", "\t", "\n", "\v", "\f", "\r", "\x000e", "\x000f", "\x0010", "\x0011", "\x0012", "\x0013", "\x0014", "\x0015", "\x0016", "\x0017", "\x0018", "\x0019", "\x001a", "\x001b", "\x001c", "\x001d", "\x001e", "\x001f", "*", "?" };
            foreach (string t in invalidFileNameChars)
                loc = loc.Replace(t, string.Empty);
            
            System.IO.Directory.CreateDirectory(loc + "tracker new/");
            // The updater runs elevated, so only a download whose signature Windows trusts is started.
            if (!HasTrustedSignature(saveToLocation + "trackerupdate"))
                throw new System.Security.SecurityException("The downloaded update carries no trusted signature.");
            // The runas verb asks Windows to start the file elevated, and a verb only takes effect
            // with UseShellExecute set to true.
            ProcessStartInfo procInfo = new ProcessStartInfo(saveToLocation + "trackerupdate");
            procInfo.Verb = "runas";
            procInfo.UseShellExecute = true;
            // e.g. saveToLocation "C:\App\" gives /source:"C:\App\trackerupdate"
            // /target:"C:\App\tracker new/".
            procInfo.Arguments = "/source:\"" + saveToLocation + "trackerupdate\" /target:\"" + loc + "tracker new/\"";
            Process.Start(procInfo);
                            
            Application.Current.Shutdown();
        }

        /// <summary>
        /// WinTrustData is passed by reference, so its layout must match the native structure field
        /// for field.
        /// </summary>
        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid action, ref WinTrustData data);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct WinTrustFileInfo
        {
            public int StructSize;
            public string FilePath;
            public IntPtr File, KnownSubject;
        }

        [StructLayout(LayoutKind.Sequential)]
        struct WinTrustData
        {
            public int StructSize;
            public IntPtr PolicyCallbackData, SIPClientData;
            public int UIChoice, RevocationChecks, UnionChoice;
            public IntPtr FileInfo;
            public int StateAction;
            public IntPtr StateData, URLReference;
            public int ProvFlags, UIContext;
        }

        // Authenticode check (WINTRUST_ACTION_GENERIC_VERIFY_V2, no UI): true when the file is
        // signed, unchanged since, and its signer is trusted on this machine.
        static bool HasTrustedSignature(string file)
        {
            // The file info is copied to unmanaged memory because WinTrustData holds it only as a
            // pointer, and that block must live until WinVerifyTrust returns.
            WinTrustFileInfo fileInfo = new WinTrustFileInfo { StructSize = Marshal.SizeOf(typeof(WinTrustFileInfo)), FilePath = file };
            IntPtr filePointer = Marshal.AllocHGlobal(fileInfo.StructSize);
            try
            {
                Marshal.StructureToPtr(fileInfo, filePointer, false);
                WinTrustData data = new WinTrustData { StructSize = Marshal.SizeOf(typeof(WinTrustData)), UIChoice = 2, UnionChoice = 1, FileInfo = filePointer };
                // Only a result of 0 counts as a passed check; any other value gives false.
                return WinVerifyTrust(new IntPtr(-1), new Guid("00AAC56B-CD44-11D0-8CC2-00C04FC295EE"), ref data) == 0;
            }
            finally
            {
                // DestroyStructure frees the marshaled FilePath string before the block itself is
                // freed, both on success and on exception.
                Marshal.DestroyStructure(filePointer, typeof(WinTrustFileInfo));
                Marshal.FreeHGlobal(filePointer);
            }
        }

#region Version retrieval

        public static string GetCurrentVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Returns the service's client info, or null when the service call fails or the app is
        /// shutting down; the newer-version prompt is queued on the main window's dispatcher and
        /// not awaited.
        /// </summary>
        public static TrackerCurrentClientInfo GetMostUpdatedVersion(out bool test)
        {
            test = false;
            UpdateWindow updateWindow = null;

            TrackerCurrentClientInfo clientInfo = null;
            try
            {
                TrackerServices service = new TrackerServices();
                // ThemeInfo gets the service URL as its link before the call, so the link is set
                // even if the call fails.
                ThemeInfo.SetThemeInfo("", service.Url, DateTime.Now, DateTime.Now, "", "", 0, "", "", ""); //compatibility with old application conf service
                clientInfo = service.CurrentClientInfo();
            }
            catch (Exception e)
            {
                // With the service unreachable and a staged "new\tracker" folder beside the
                // executable, that folder is swapped in and the app restarts.
                if (Directory.Exists(new FileInfo(AppSettings.ExePath).Directory.FullName + "\\new"))
                {
                    if (Directory.Exists(new FileInfo(AppSettings.ExePath).Directory.FullName + "\\new\\tracker"))
                    {
                        if (Directory.Exists(new FileInfo(AppSettings.ExePath).Directory.FullName + "\\old"))
                            Directory.Delete(new FileInfo(AppSettings.ExePath).Directory.FullName + "\\old", true);
                        // The program's files go aside to "old"; its folder cannot move into itself.
                        FileSystem.MoveFilesByExtension(new FileInfo(AppSettings.ExePath).Directory.FullName, new FileInfo(AppSettings.ExePath).Directory.FullName + "\\old", ".exe");

                        // Directory.Move throws if "tracker" already exists beside the executable,
                        // and nothing catches that here.
                        Directory.Move(new FileInfo(AppSettings.ExePath).Directory.FullName + "\\new\\tracker", new FileInfo(AppSettings.ExePath).Directory.FullName + "\\tracker");
                        Directory.Delete(new FileInfo(AppSettings.ExePath).Directory.FullName + "\\new", true);

                        // clientInfo is still null on this path because the service call failed.
                        AppSettings.AddToLog(clientInfo, "1.8.5");

                        ProcessStartInfo restart = new ProcessStartInfo();
                        restart.WindowStyle = ProcessWindowStyle.Hidden;
                        restart.CreateNoWindow = true;
                        restart.FileName = "cmd.exe";
                        // ping -n 6 sends six pings about a second apart, so the executable is
                        // relaunched roughly five seconds later, giving this process time to exit.
                        restart.Arguments = string.Format("/c ping 127.0.0.1 -n 6 && \"{0}\"", AppSettings.ExePath.Replace("/", "\\"));
                        Process.Start(restart);

                        Application.Current.Shutdown();
                        return null;
                    }
                }
                // Without a staged update, a hidden UpdateWindow with empty arguments is created
                // on the main window's thread; Invoke waits for this, and then null is returned.
                Window.GetWindow(AppSettings.MainWindow).Dispatcher.Invoke(new Action(() =>
                {
                    if (updateWindow == null)
                        updateWindow = new UpdateWindow("", "", "");
                    updateWindow.Hide();
                }));
            }

            if (clientInfo == null)
                return null;

            if (!string.IsNullOrEmpty(clientInfo.ObsoleteVersion))
                if (CompareVersions(GetCurrentVersion(), clientInfo.ObsoleteVersion) <= 0)
                {
                    MessageBox.Show(AppSettings.MainWindow, clientInfo.ObsoleteMessage, "RENRODEX TRACKER", MessageBoxButton.OK, MessageBoxImage.Error);
                    Application.Current.Shutdown();
                    return null;
                }

            if (!string.IsNullOrEmpty(clientInfo.CurrentVersion))
                if (CompareVersions(GetCurrentVersion(), clientInfo.CurrentVersion) < 0)
                    Window.GetWindow(AppSettings.MainWindow).Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // A missing message gets the localized default; a missing link ends the
                        // action without a prompt.
                        if (string.IsNullOrEmpty(clientInfo.CurrentVersionMessage))
                            clientInfo.CurrentVersionMessage = LocalizationData.GetLocalizedString("AppUpgradeAvailable1");
                        if (string.IsNullOrEmpty(clientInfo.CurrentVersionLink))
                            return;
                        //there is a update to download and install available
                        if (MessageBox.Show(AppSettings.MainWindow, clientInfo.CurrentVersionMessage, "RENRODEX TRACKER", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                        {
                            // The file is saved in the executable's folder, and this window's
                            // Loaded handler replaces the passed link with a fresh one from the
                            // service.
                            updateWindow = new UpdateWindow(AppSettings.ServiceServer + clientInfo.CurrentVersionLink, new FileInfo(AppSettings.ExePath).Directory.FullName + "\\", clientInfo.CurrentVersionMessage);
                            updateWindow.ShowDialog();
                        }
                    }));
            return clientInfo;
        }

        /// <summary>
        /// ThemeInfo is first set to the service URL with status "NONE", then replaced by the
        /// service's version and link when a link is given; service errors reach the caller.
        /// </summary>
        public static void GetThemeInfo()
        {                       
            TrackerServices service = new TrackerServices();
            ThemeInfo.SetThemeInfo("", service.Url, DateTime.Now, DateTime.Now, "NONE", "", 0, "", "", ""); //compatibility with old application conf service
            TrackerCurrentClientInfo clientInfo = service.CurrentClientInfo();
            if (!string.IsNullOrEmpty(clientInfo.CurrentVersionLink))
                ThemeInfo.SetThemeInfo(clientInfo.CurrentVersion, clientInfo.CurrentVersionLink, DateTime.Now, DateTime.Now, "", clientInfo.CurrentVersion, 0, "", "", "");
        }

        /// <summary>
        /// Compares dot-separated numeric parts from left to right and stops at the shorter list,
        /// so "1.2" equals "1.2.7"; a non-numeric part makes int.Parse throw.
        /// </summary>
        public static int CompareVersions(string version1, string version2)
        {
            string[] v1 = version1.Split('.');
            string[] v2 = version2.Split('.');
            for (int c = 0; c < v1.Length & c < v2.Length; c++)
                if (int.Parse(v1[c]) > int.Parse(v2[c]))
                    return 1;
                else
                    if (int.Parse(v1[c]) < int.Parse(v2[c]))
                        return -1;
            return 0;
        }
#endregion

    }
}
