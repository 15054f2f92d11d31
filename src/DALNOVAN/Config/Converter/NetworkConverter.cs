/*
 * Reads the Ethernet module's DHCP flag, IP address, subnet mask, gateway and first DNS server
 * from EthUserParams and packs them into a NetworkParam. EthUserParams must be assigned before
 * ToNetwork is called, or ToNetwork throws ArgumentNullException. ToNetwork returns false on any
 * of these: a DHCP flag that doesn't decode, an empty value, an address that IPAddress.Parse
 * rejects, or an exception while reading.
 */
using System.Net;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.ETH;

namespace DALNOVAN.Config.Converter
{
    class NetworkConverter
    {
        public NetworkConverter()
        {
        }

        public EthModuleParamHandler EthUserParams { get; set; }

        public bool ToNetwork(out SolarDisplayConfigurator.NetworkParam networkParam)
        {
            if (EthUserParams == null)
            {
                throw new System.ArgumentNullException("EthUserParams");
            }

            string ipAdr = "";
            string subnet = "";
            string gateway = "";
            string dns1 = "";
            bool dhcpEnable = false;
            // The out parameter is assigned up front, so every early return hands back empty
            // strings with DHCP off.
            networkParam = new SolarDisplayConfigurator.NetworkParam(ipAdr, subnet, gateway, dns1, dhcpEnable);

            try
            {
                XC4Parameter tempParam = EthUserParams.GetSystemParams(EthModuleParamHandler.SystemParams.Dhcp);
                bool newDhcpEnable = false;
                if (EthModuleParamHandler.DecodeBool(tempParam.Value, out newDhcpEnable))
                {
                    dhcpEnable = newDhcpEnable;
                }
                else
                {
                    // ERROR! Readed parameter has no valid bool value.
                    return false;
                }

                tempParam = EthUserParams.GetSystemParams(EthModuleParamHandler.SystemParams.IpAdr);
                // A null Value throws here, and the catch below turns that into false as well.
                if (tempParam.Value.Equals("") == true)
                {
                    return false;
                }
                ipAdr = tempParam.Value;
                // The parsed result is discarded. Parse only validates, throwing FormatException
                // for text that is not an address, which the catch turns into false.
                IPAddress.Parse(ipAdr);

                tempParam = EthUserParams.GetSystemParams(EthModuleParamHandler.SystemParams.Subnet);
                if (tempParam.Value.Equals("") == true)
                {
                    return false;
                }
                subnet = tempParam.Value;
                IPAddress.Parse(subnet);

                tempParam = EthUserParams.GetSystemParams(EthModuleParamHandler.SystemParams.Gateway);
                if (tempParam.Value.Equals("") == true)
                {
                    return false;
                }
                gateway = tempParam.Value;
                IPAddress.Parse(gateway);

                tempParam = EthUserParams.GetSystemParams(EthModuleParamHandler.SystemParams.Dns1);
                // Unlike the three addresses above, the DNS value is only checked for emptiness
                // and is not passed to IPAddress.Parse.
                if (tempParam.Value == "")
                {
                    return false;
                }
                dns1 = tempParam.Value;
            }
            catch (System.Exception)
            {
                return false;
            }

            // The result is rebuilt only after every value has been read and checked.
            networkParam = new SolarDisplayConfigurator.NetworkParam(ipAdr, subnet, gateway, dns1, dhcpEnable);
            return true;
        }
    }
}
