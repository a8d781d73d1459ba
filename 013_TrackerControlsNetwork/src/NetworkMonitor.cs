using System;
using System.Net.NetworkInformation;
namespace Tracker.Controls.Network
{
    public static class NetworkMonitor
    {
        static NetworkMonitor()
        {
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(OnAvailabilityChanged);
            // The first access to any member pings synchronously here, so it blocks the calling
            // thread.
            networkAvailable = CheckInternet();
        }

        public static void OnAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            // Clearing the cache before re-checking stops a stale true from being returned; the
            // recheck runs on the thread raising the event.
            networkAvailable = null;
            CheckInternet();
            if (AvailabilityChanged != null) AvailabilityChanged(sender, e);
        }

        public static event System.EventHandler<System.Net.NetworkInformation.NetworkAvailabilityEventArgs> AvailabilityChanged;

        public static bool? networkAvailable = null;

        public static bool IsAvailable { get { return CheckInternet(); } }

        public static bool CheckInternet()
        {
            try
            {
                // Only a cached true short-circuits; a cached false or null pings again, so while
                // offline every IsAvailable read repeats a blocking Send.
                if ((networkAvailable != null) && networkAvailable == true) return (bool)networkAvailable;
                var ping = new System.Net.NetworkInformation.Ping();

                System.Net.NetworkInformation.PingOptions options = new System.Net.NetworkInformation.PingOptions();
                options.DontFragment = true;

                // The host to ping is the setting NetworkMonitorHost, www.google.com when unset.
                System.Net.NetworkInformation.PingReply pingResult = ping.Send(System.Configuration.ConfigurationManager.AppSettings["NetworkMonitorHost"] ?? "www.google.com");
                ping.Dispose();
                ping = null;
                options = null;

                if (pingResult.Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    pingResult = null;
                    networkAvailable = true;
                    return true;
                }
                else
                {
                    pingResult = null;
                    networkAvailable = false;
                    return false;
                }


            }
            catch
            {
                // Any exception, such as name resolution failing, is treated as offline.
                networkAvailable = false;
                return false;
            }
        }

    }
}
