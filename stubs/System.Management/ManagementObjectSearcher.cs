// Stand-in for System.Management (WMI) on builds off Windows, where Mono's throws NotImplementedException.
// Only what Utils.NumActiveNetworks asks of WMI: how many network interfaces are up, loopback left out.
using System.Linq;
using System.Net.NetworkInformation;

namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
        }
    }

    public class ManagementObjectSearcher
    {
        public ManagementObjectSearcher(ObjectQuery query)
        {
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(NetworkInterface.GetAllNetworkInterfaces().Count(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback));
        }
    }

    public class ManagementObjectCollection
    {
        internal ManagementObjectCollection(int count)
        {
            Count = count;
        }

        public int Count { get; private set; }
    }
}
