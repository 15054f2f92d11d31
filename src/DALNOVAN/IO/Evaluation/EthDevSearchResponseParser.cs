/*
 * Turns one broadcast reply string of comma-separated Key=Value pairs into event data for a found
 * Ethernet device. Parse builds a fresh private event object on every call and fills the fields
 * whose keys it recognizes; Response then hands that object out, typed as the base event data. A
 * malformed pair or an unparsable number stops parsing and returns false. The object stays
 * available with whatever fields were set before the failure.
 */
using System;

namespace DALNOVAN.IO.Evaluation
{
    class EthDevSearchResponseParser : IBroadcastDevResponseParser
    {
        public const string BROADCAST_REQUEST = "PelmetoDeviceSearch";

        public const string INFO = "Info";
        private const string IP_ADR = "IpAddr";
        private const string SUBNET_MASK = "SubnetMask";
        private const string MAC_ADR = "MacAddr";
        private const string TCP_PORT_TUNNEL = "TcpPortTunnel";
        private const string TCP_PORT_ETH_CONFIG = "TcpPortEthConfig";
        private const string VER_ETH = "VerEth";
        private const string VER_CPU = "VerCpu";
        private const string GATEWAY = "DefaultGateway";
        private const string DHCP = "DhcpEnabled";
        private const string DNS1 = "DnsServer";
        private const string DNS2 = "DnsServer2";
        private const string AMBIENT_ENABLED = "AmbientEnabled";
        /// <summary>
        /// BROADCAST_REQUEST and INFO are public; the remaining keys are private and matched only
        /// inside Parse.
        /// </summary>
        private const string DEV_ID = "IdNumber";


        /// <summary>
        /// A reply such as "Info=DALNOVAN Solar 1.0,IdNumber=7" is split first on the pair
        /// delimiter, then each pair on this token.
        /// </summary>
        private const string KEY_VAL_TOKEN = "=";
        private const string DELIMITER = ",";
        private const string VAL_DELIMITER = " ";

        /// <summary>
        /// Object filled by the most recent Parse; null until Parse is first called.
        /// </summary>
        private InternalEthDevSearchEventArgs _response;

        public EthDevSearchResponseParser()
        {
        }

        public bool Parse(string broadcastResponse)
        {
            // A null reply returns false without replacing the previous result.
            if (broadcastResponse == null)
            {
                return false;
            }

            // A new object is created on each call, so fields from an earlier reply never carry
            // over.
            _response = new InternalEthDevSearchEventArgs();
            bool ret = true;
            bool dhcp;
            int i;

            // Empty entries are dropped, so doubled or trailing commas are harmless.
            string[] nameVal = broadcastResponse.Split(DELIMITER.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            foreach (string s in nameVal)
            {
                // Each pair must split into exactly two non-empty parts. "Key=" gives one part and
                // "A=B=C" gives three, and either ends parsing with false.
                string[] keyValPair = s.Split(KEY_VAL_TOKEN.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (keyValPair.Length != 2)
                {
                    ret = false;
                    break;
                }

                // Keys match case-insensitively because both sides are lowered. Unknown keys are
                // skipped without error, and a repeated key overwrites the earlier value.
                if (keyValPair[0].ToLower() == INFO.ToLower())
                {
                    _response.SetInfo = keyValPair[1];
                    // DevType is re-derived whenever an Info pair is read, so it stays null if the
                    // reply has no Info key.
                    _response.SetDevType = GetDevType(_response.Info);
                }
                else if (keyValPair[0].ToLower() == IP_ADR.ToLower())
                {
                    _response.SetIpAdr = keyValPair[1];
                }
                else if (keyValPair[0].ToLower() == SUBNET_MASK.ToLower())
                {
                    _response.SetSubnetMask = keyValPair[1];
                }
                else if (keyValPair[0].ToLower() == MAC_ADR.ToLower())
                {
                    _response.SetMacAdr = keyValPair[1];
                }
                else if (keyValPair[0].ToLower() == VER_ETH.ToLower())
                {
                    _response.SetVerEth = keyValPair[1];
                }
                else if (keyValPair[0].ToLower() == VER_CPU.ToLower())
                {
                    _response.SetVerCpu = keyValPair[1];
                }
                else if (keyValPair[0].ToLower() == TCP_PORT_TUNNEL.ToLower())
                {
                    // Port values must parse as Int32. A failure sets false, and the check after
                    // the chain stops the loop, leaving the port at 0.
                    if (Int32.TryParse(keyValPair[1], out i))
                    {
                        _response.SetTcpPortTunnel = i;
                    }
                    else
                    {
                        ret = false;
                    }
                }
                else if (keyValPair[0].ToLower() == TCP_PORT_ETH_CONFIG.ToLower())
                {
                    if (Int32.TryParse(keyValPair[1], out i))
                    {
                        _response.SetTcpPortEthConfig = i;
                    }
                    else
                    {
                        ret = false;
                    }
                }
                else if (keyValPair[0].ToLower() == GATEWAY.ToLower())
                {
                    _response.SetGateway = keyValPair[1];
                }
                else if (keyValPair[0].ToLower() == DNS1.ToLower())
                {
                    _response.SetDns1 = keyValPair[1];
                }
                else if (keyValPair[0].ToLower() == DNS2.ToLower())
                {
                    _response.SetDns2 = keyValPair[1];
                }
                else if (keyValPair[0].ToLower() == DHCP.ToLower())
                {
                    // DecodeBool's out value is stored even when decoding fails; the false result
                    // still ends parsing right after.
                    if (!DALNOVAN.CmdInterface.EthModuleParamHandler.DecodeBool(keyValPair[1], out dhcp))
                    {
                        ret = false;
                    }
                    _response.SetDHCP = dhcp;
                }
                else if (keyValPair[0].ToLower() == AMBIENT_ENABLED.ToLower())
                {
                    // The dhcp variable is reused here as scratch space for the ambient flag.
                    if (!DALNOVAN.CmdInterface.EthModuleParamHandler.DecodeBool(keyValPair[1], out dhcp))
                    {
                        ret = false;
                    }
                    _response.SetAmbientEnabled = dhcp;
                }
                else if (keyValPair[0].ToLower() == DEV_ID.ToLower())
                {
                    // IdNumber follows the same Int32 rule as the ports.
                    if (Int32.TryParse(keyValPair[1], out i))
                    {
                        _response.SetDevId = i;
                    }
                    else
                    {
                        ret = false;
                    }
                }
                // Single exit point for every failure inside the chain, so fields read before the
                // bad pair remain set in the result.
                if (ret == false)
                {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Exposed as the base type. It returns the object from the last Parse, whether that call
        /// succeeded or not.
        /// </summary>
        public BroadcastDevResponseEventArgs Response
        {
            get { return _response; }
        }

        /// <summary>
        /// Private subclass whose write-only properties reach the protected setters, so only this
        /// parser can fill the event data while other code sees read-only properties.
        /// </summary>
        private class InternalEthDevSearchEventArgs : EthDevSearchEventArgs
        {

            public string SetInfo
            {
                set
                {
                    this.Info = value;
                }
            }

            public string SetIpAdr
            {
                set
                {
                    this.IpAdr = value;
                }
            }

            public string SetSubnetMask
            {
                set
                {
                    this.SubnetMask = value;
                }
            }

            public string SetMacAdr
            {
                set
                {
                    this.MacAdr = value;
                }
            }
            public string SetVerEth
            {
                set
                {
                    this.VerEth = value;
                }
            }

            public string SetVerCpu
            {
                set
                {
                    this.VerCpu = value;
                }
            }

            public int SetTcpPortTunnel
            {
                set
                {
                    this.TcpPortTunnel = value;
                }
            }

            public int SetTcpPortEthConfig
            {
                set
                {
                    this.TcpPortEthConfig = value;
                }
            }

            public string SetGateway
            {
                set
                {
                    this.Gateway = value;
                }
            }

            public string SetDns1
            {
                set
                {
                    this.Dns1 = value;
                }
            }

            public string SetDns2
            {
                set
                {
                    this.Dns2 = value;
                }
            }

            public bool SetDHCP
            {
                set
                {
                    this.DHCP = value;
                }
            }

            public bool SetAmbientEnabled
            {
                set
                {
                    this.AmbientEnabled = value;
                }
            }

            public int SetDevId
            {
                set
                {
                    this.DevId = value;
                }
            }

            public string SetDevType
            {
                set
                {
                    this.DevType = value;
                }
            }
        }

        /// <summary>
        /// Returns the second space-separated word of Info, for example "DALNOVAN Solar 1.0" gives
        /// "Solar", or empty when there are fewer than two words.
        /// </summary>
        private string GetDevType(string devInfo)
        {
            if (devInfo == null)
            {
                return string.Empty;
            }
            const char SEPARATOR = ' ';
            // Empty entries are removed, so repeated spaces do not shift which word counts as the
            // second.
            string[] arr = devInfo.Split(SEPARATOR.ToString().ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length >= 2)
            {
                return arr[1];
            }
            return string.Empty;
        }
    }
}
