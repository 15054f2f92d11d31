/*
 * Holds a device's network settings: address, subnet mask, gateway, DNS server and DHCP flag.
 * Every setter is private, so the values can only be set through the constructor and do not change
 * afterwards.
 */
namespace SolarDisplayConfigurator
{
    public class NetworkParam
    {
        string _ipAdr;
        string _subnetMask;
        string _gateway;
        string _dns;
        bool _dhcp;

        public string IpAdr
        {
            get { return _ipAdr; }
            private set { _ipAdr = value; }
        }

        public string SubnetMask
        {
            get { return _subnetMask; }
            private set { _subnetMask = value; }
        }

        public string Gateway
        {
            get { return _gateway; }
            private set { _gateway = value; }
        }

        public string Dns
        {
            get { return _dns; }
            private set { _dns = value; }
        }

        public bool Dhcp
        {
            get { return _dhcp; }
            private set { _dhcp = value; }
        }

        /// <summary>
        /// The strings are stored exactly as passed, with no format or null check here.
        /// </summary>
        public NetworkParam(string ipAdr, string subnetMask, string gateway, string dns, bool dhcp)
        {
            IpAdr = ipAdr;
            SubnetMask = subnetMask;
            Gateway = gateway;
            Dns = dns;
            Dhcp = dhcp;
        }

    }
}
