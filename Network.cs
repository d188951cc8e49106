/*
 * Decides whether the machine is online in two stages: a local pass over the network interfaces
 * and, only if that succeeds, a request to a public web address. Either stage failing yields
 * false, and a VerboseLogging value of exactly 2 logs each stage's result.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace Zentadex
{
    static class Network
    {
        /// <summary>
        /// True only when the OS reports a network and at least one interface is up, is not a
        /// tunnel, loopback or the excluded adapter type, and has both sent and received IPv4
        /// bytes; an interface that is up but has no traffic does not count.
        /// </summary>
        public static bool GetLocalNetworkAvailability()
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface netInterface in interfaces)
                {
                    if (netInterface.OperationalStatus == OperationalStatus.Up)
                    {
                        if ((netInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                            && (netInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                            && (netInterface.NetworkInterfaceType != (NetworkInterfaceType)53)) // Hyper-V Virtual Ethernet Adapter
                        {
                            IPv4InterfaceStatistics interfaceStats = netInterface.GetIPv4Statistics();
                            if ((interfaceStats.BytesReceived > 0)
                                && (interfaceStats.BytesSent > 0))
                            {
                                return true; // at least one valid network interface found
                            }
                        }
                    }
                }
            }
            return false; // no valid network interface found
        }

        public static bool CheckNetworkConnectivity() {
            // Read directly rather than through Logger's cached value, so a changed setting takes
            // effect on the next call.
            int verboseLogging = Registry.GetDwordValue("VerboseLogging");

            bool localNetworkAvailable = GetLocalNetworkAvailability();
            if (verboseLogging == 2) Logger.WriteLine("Local network available: " + localNetworkAvailable);
            if (localNetworkAvailable)
            {
                bool onlineNetworkAvailable = CheckPublicInternetConnectivity();
                if (verboseLogging == 2) Logger.WriteLine("Online network available: " + onlineNetworkAvailable);
                if (onlineNetworkAvailable) return true;
            }
            return false;
        }

        /// <summary>
        /// Success means the response stream could be opened; its body is never read. Only
        /// WebException is caught, so other failures reach the caller.
        /// </summary>
        public static bool CheckPublicInternetConnectivity()
        {
            try
            {
                using (var client = new WebClient())
                {
                    using (client.OpenRead("http://www.gstatic.com/generate_204"))
                    {
                        return true;
                    }
                }
            }
            catch (WebException e)
            {
                Logger.WriteLine("Network check: no net active. " + e.Message);
                return false;
            }
        }
    }
}
