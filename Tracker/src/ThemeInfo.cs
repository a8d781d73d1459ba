/*
 * Holds update details in static fields written by SetThemeInfo and exposes the stored link. Two
 * properties call the tracker service again on every read to answer update questions. Failures of
 * that call are swallowed, and each property then falls back to a fixed answer. Versions are
 * compared as dot-separated numbers, one part at a time.
 */
using System;
using Tracker.TrackerService;

namespace Tracker
{
    public static class ThemeInfo
    {
        static DateTime _start;
        static DateTime _end;
        static string _link;
        static int _themeRevision;
        static string _appVersion;
        static string _currentVersion;
        static string _status;
        static string _fileHash;
        static int _themeRevisionCurrent;
        public static int Id = 0;

        public static void SetThemeInfo(string version, string link, DateTime start, DateTime end, string status, string currentVersion, int themeRevisionCurrent, string currentFileHash, string fileHash, string id)
        {
            _appVersion = version;
            _link = link;
            _start = start;
            _end = end;            
            _currentVersion = currentVersion;
            _themeRevisionCurrent = themeRevisionCurrent;            
            _fileHash = fileHash;
            _status = status;
            // TryParse leaves Id at 0 when id is empty or not a number, e.g. "" gives 0 and "17"
            // gives 17.
            int.TryParse(id, out Id);
        }

        public static string Link
        {
            get
            {
                return _link;
            }
        }

        public static bool Valid
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// False only when the service names a current version that differs from the stored app
        /// version, e.g. stored "" against "1.9.0"; an empty version or a failed call gives true.
        /// </summary>
        public static bool ThemeUpgradeAvailable
        {
            get
            {
                using (TrackerServices service = new TrackerServices())
                {
                    try
                    {
                        TrackerCurrentClientInfo clientInfo = service.CurrentClientInfo();
                        if (!string.IsNullOrEmpty(clientInfo.CurrentVersion))
                            if (_appVersion != clientInfo.CurrentVersion)
                            {                            
                                //there is a update to download and install available from new update system (no theme)
                                return false;
                            }
                    }
                    catch
                    {
                        //do nothing
                    }
                }

                return true; 
            }
        }        

        /// <summary>
        /// True when the running assembly version is at or below the service's obsolete version; an
        /// empty obsolete version or a failure, including a non-numeric part, gives false.
        /// </summary>
        public static bool MandatoryApplicationUpgrade
        {
            get
            {
                using (TrackerServices service = new TrackerServices())
                {
                    try
                    {
                        TrackerCurrentClientInfo clientInfo = service.CurrentClientInfo();
                        if (!string.IsNullOrEmpty(clientInfo.ObsoleteVersion))
                            if (CompareVersions(UpdateWindow.GetCurrentVersion(), clientInfo.ObsoleteVersion) <= 0)
                                return true;
                    }
                    catch
                    {
                    }
                }
                
                return false;
            }
        }

        /// <summary>
        /// Returns 1 or -1 at the first differing numeric part, otherwise 0; parts beyond the
        /// shorter version are ignored, e.g. "2.0" against "2.0.1" gives 0.
        /// </summary>
        static int CompareVersions(string version1, string version2)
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
    }
}
