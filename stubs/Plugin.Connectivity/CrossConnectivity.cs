// Stand-in for the Plugin.Connectivity package, which the registry does not serve: IsConnected
// reports this machine's real network state; only a test's own call sets it.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        bool? connected;

        public bool IsConnected
        {
            get => connected ?? NetworkInterface.GetIsNetworkAvailable();
            set => connected = value;
        }
    }
}
