/*
 * Tracks whether the internet is reachable by pinging a configured host and caching the result in
 * networkAvailable. The static constructor subscribes to the system's network availability change
 * event and runs a first check. On each change the cache is cleared, a fresh ping runs, and the
 * event is then forwarded to AvailabilityChanged subscribers. Only success is cached for good:
 * while networkAvailable is true, checks return at once, otherwise each IsAvailable read sends a
 * new ping.
 */
using System;
using System.Net.NetworkInformation;
namespace Tracker.Controls.Network
{
    public static class NetworkMonitor
    {
        static NetworkMonitor()
        {
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(OnAvailabilityChanged);
            networkAvailable = CheckInternet();
        }

        public static void OnAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            lock (checkLock)
            {
                // Clearing the cache forces CheckInternet to ping again; the nested lock there is
                // allowed because C# locks are reentrant on the same thread.
                networkAvailable = null;
                CheckInternet();
            }
            // Raised after the recheck, so handlers reading IsAvailable see the refreshed value.
            if (AvailabilityChanged != null) AvailabilityChanged(sender, e);
        }

        public static event System.EventHandler<System.Net.NetworkInformation.NetworkAvailabilityEventArgs> AvailabilityChanged;

        public static bool? networkAvailable = null;

        // One check at a time, so an older ping's result cannot overwrite a newer one.
        static readonly object checkLock = new object();

        public static bool IsAvailable { get { return CheckInternet(); } }

        public static bool CheckInternet()
        {
            System.Net.NetworkInformation.Ping ping = null;
            lock (checkLock)
            {
                try
                {
                    // A cached false or null falls through to a new ping.
                    if (networkAvailable == true) return true;
                    ping = new System.Net.NetworkInformation.Ping();

                    System.Net.NetworkInformation.PingOptions options = new System.Net.NetworkInformation.PingOptions();
                    options.DontFragment = true;

                    // The host to ping is the setting NetworkMonitorHost, www.google.com when unset.
                    System.Net.NetworkInformation.PingReply pingResult = ping.Send(System.Configuration.ConfigurationManager.AppSettings["NetworkMonitorHost"] ?? "www.google.com");
                    ping.Dispose();
                    // Nulling it keeps the catch block from disposing it a second time.
                    ping = null;

                    if (pingResult.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        networkAvailable = true;
                        return true;
                    }
                    else
                    {
                        networkAvailable = false;
                        return false;
                    }


                }
                catch
                {
                    // Any exception, such as Send failing on an unresolvable host, counts as
                    // unreachable.
                    if (ping != null) ping.Dispose();
                    networkAvailable = false;
                    return false;
                }
            }
        }

    }
}
