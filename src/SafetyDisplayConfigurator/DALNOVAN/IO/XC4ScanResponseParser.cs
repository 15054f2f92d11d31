/*
 * Defines the scan reply record for XC4 devices and the parser that fills it. Parse decodes the
 * reply bytes with ResponseParserTools and requires the Info value to be the broadcast token. It
 * then reads each field into one shared response object, checking IP, mask and MAC formats and
 * decoding ports, booleans and the device id. A missing required key ends parsing with a Missing
 * key error. An invalid value clears ok and adds a line to the error text, but parsing goes on.
 * RemoteIpAddr is copied into the response at the start, so set it before calling Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DALNOVAN.IO;
using System.Net;

namespace SafetyDisplayConfigurator.DALNOVAN.IO
{
    /// <summary>
    /// Scan response from a device
    /// </summary>
    class XC4ScanResponseEventArgs : BroadcastDevResponseEventArgs
    {
        private string _ipAddrEth;
        /// <summary>
        /// Ethernet IPAddress
        /// </summary>
        public string IpAddrEth
        {
            get { return _ipAddrEth; }
            set { _ipAddrEth = value; }
        }
        private string _subnetMaskEth;
        /// <summary>
        /// Ethernet Net Subnetmask
        /// </summary>
        public string SubnetMaskEth
        {
            get { return _subnetMaskEth; }
            set { _subnetMaskEth = value; }
        }
        private string _macAddrEth;
        /// <summary>
        /// Ethernet Mac Address
        /// </summary>
        public string MacAddrEth
        {
            get { return _macAddrEth; }
            set { _macAddrEth = value; }
        }
        private string _verEth;
        /// <summary>
        /// Firmware Version of Ethernet Module
        /// </summary>
        public string VerEth
        {
            get { return _verEth; }
            set { _verEth = value; }
        }
        private string _verCpu;
        /// <summary>
        /// Firmware version of CPU
        /// </summary>
        public string VerCpu
        {
            get { return _verCpu; }
            set { _verCpu = value; }
        }
        /// <summary>
        /// Stays 0, or keeps an earlier value, when the reply has no TcpPortTunnel key, because
        /// Parse only sets it when the key is present.
        /// </summary>
        private int _tcpPortTunnel;
        /// <summary>
        /// TCP Port for Modbustunnel on Ethernet module
        /// </summary>
        public int TcpPortTunnel
        {
            get { return _tcpPortTunnel; }
            set { _tcpPortTunnel = value; }
        }
        private int _tcpPortEthConfig;
        /// <summary>
        /// TCP Port for Ethernet Configuration
        /// </summary>
        public int TcpPortEthConfig
        {
            get { return _tcpPortEthConfig; }
            set { _tcpPortEthConfig = value; }
        }
        /// <summary>
        /// Stays null when the key is absent. It becomes an empty string when the value is not a
        /// valid address. The two DNS properties follow the same rule.
        /// </summary>
        private string _gateway;
        /// <summary>
        /// IPAddress of Gateway
        /// </summary>
        public string Gateway
        {
            get { return _gateway; }
            set { _gateway = value; }
        }
        private string _dns1;
        /// <summary>
        /// IPAddress of DNSServer 1
        /// </summary>
        public string Dns1
        {
            get { return _dns1; }
            set { _dns1 = value; }
        }
        private string _dns2;
        /// <summary>
        /// IPAddress of DNSServer 2
        /// </summary>
        public string Dns2
        {
            get { return _dns2; }
            set { _dns2 = value; }
        }
        /// <summary>
        /// Written as false when the reply value is neither true nor false.
        /// </summary>
        private bool _dhcp;
        /// <summary>
        /// DHCP mode enabled/disabled
        /// </summary>
        public bool DHCP
        {
            get { return _dhcp; }
            set { _dhcp = value; }
        }
        private bool _ambientEnabled;
        /// <summary>
        /// Ambient Mode enabled/disabled
        /// </summary>
        public bool AmbientEnabled
        {
            get { return _ambientEnabled; }
            set { _ambientEnabled = value; }
        }

        /// <summary>
        /// Holds 0 when IdNumber is not an integer, because int.TryParse sets its output to 0 when
        /// it fails.
        /// </summary>
        private int _devId;
        /// <summary>
        /// Device number id of device
        /// </summary>
        public int DevId
        {
            get { return _devId; }
            set { _devId = value; }
        }

        /// <summary>
        /// Set from the second comma-separated field of Info, or to an empty string.
        /// </summary>
        private string _devType;
        /// <summary>
        /// Device Type of device
        /// </summary>
        public string DevType
        {
            get { return _devType; }
            set { _devType = value; }
        }

        /// <summary>
        /// return Ethernet IPAddr
        /// </summary>
        public override string IpAddr { get { return IpAddrEth; } }
        /// <summary>
        /// return Ethernet Mac Address
        /// </summary>
        public override string MacAddr { get { return MacAddrEth; } }
    }

    class XC4ScanResponseParser : IBroadcastDevResponseParser
    {
        /// <summary>
        /// Created once per parser and filled in place by Parse. A second Parse overwrites the
        /// object that Response already handed out, and optional fields missing from the new reply
        /// keep their earlier values.
        /// </summary>
        private XC4ScanResponseEventArgs _scanResponse;

        public XC4ScanResponseParser()
        {
            _scanResponse = new XC4ScanResponseEventArgs();
        }

        public BroadcastDevResponseEventArgs Response
        {
            get { return _scanResponse; }
        }

        /// <summary>
        /// Copied into the response at the start of Parse, so set it before calling Parse.
        /// </summary>
        public string RemoteIpAddr { get; set; }
        public string Error { get; private set; }

        /// <summary>
        /// Fills the scan response from an DALNOVAN reply. Returns false with Error set on a wrong type,
        /// a missing required key or an invalid value. Invalid values are still stored, so Response
        /// can hold unchecked data when this returns false.
        /// </summary>
        public bool Parse(byte[] response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // Reset on every call. It stays empty when Parse returns true.
            Error = "";
            string strResponse = ResponseParserTools.ResponseToString(response);


            // Every error message starts with this heading and the raw reply text, so a failure
            // report always includes the full reply.
            StringBuilder sbError = new StringBuilder();
            sbError.AppendLine("Error Parsing ScanResponse");
            sbError.AppendLine(strResponse);

            _scanResponse.RemoteIpAddr = RemoteIpAddr;

            // A null dictionary means some item was not a single key=value pair. At that point
            // only RemoteIpAddr has been written to the response.
            Dictionary<string, string> dictValues = ResponseParserTools.GetResponseValues(strResponse, XC4UDPTokens.KEY_VAL_TOKEN, XC4UDPTokens.DELIMITER);
            if (dictValues == null)
            {
                sbError.AppendLine("Cant detect key value pairs");
                Error = sbError.ToString();
                return false;
            }


            // key tracks the field being read so that the KeyNotFoundException handler can name
            // the missing one. It must be updated before each required lookup.
            string key = "";
            bool ok = true;


            try
            {
                key = XC4UDPTokens.INFO;
                // Lookups use the lower-cased token because GetResponseValues lower-cases every
                // key. The value itself is compared case-sensitively.
                string val = dictValues[XC4UDPTokens.INFO.ToLower()];
                // A wrong reply type stops parsing at once and leaves every later field untouched.
                if (val != XC4UDPTokens.BROADCAST_REQUEST)
                {
                    sbError.AppendLine("Invalid response type " + val);
                    sbError.AppendLine("Expected response type " + XC4UDPTokens.BROADCAST_REQUEST);
                    Error = sbError.ToString();
                    return false;
                }

                _scanResponse.Info = val;
                _scanResponse.DevType = GetDevType(_scanResponse.Info);

                key = XC4UDPTokens.IP_ADR;
                val = dictValues[XC4UDPTokens.IP_ADR.ToLower()];
                if (!ResponseParserTools.ParseIPAddr(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.IpAddrEth = val;

                key = XC4UDPTokens.SUBNET_MASK;
                val = dictValues[XC4UDPTokens.SUBNET_MASK.ToLower()];
                if (!ResponseParserTools.ParseSubnetMask(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.SubnetMaskEth = val;

                key = XC4UDPTokens.MAC_ADR;
                val = dictValues[XC4UDPTokens.MAC_ADR.ToLower()];
                if (!ResponseParserTools.ParseMacAddr(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.MacAddrEth = val;

                // tmp is reused for both optional ports and for DevId.
                int tmp;
                // Both port keys are optional. When a port key is absent, that property keeps its
                // previous value, which is 0 on a new parser.
                if (dictValues.ContainsKey(XC4UDPTokens.TCP_PORT_TUNNEL.ToLower()))
                {
                    if (int.TryParse(dictValues[XC4UDPTokens.TCP_PORT_TUNNEL.ToLower()], out tmp))
                    {
                        _scanResponse.TcpPortTunnel = tmp;
                    }
                    else
                    {
                        ok = false;
                        sbError.AppendLine(val + " Invalid value for key " + XC4UDPTokens.TCP_PORT_TUNNEL);
                    }
                }

                if (dictValues.ContainsKey(XC4UDPTokens.TCP_PORT_ETH_CONFIG.ToLower()))
                {
                    if (int.TryParse(dictValues[XC4UDPTokens.TCP_PORT_ETH_CONFIG.ToLower()], out tmp))
                    {
                        _scanResponse.TcpPortEthConfig = tmp;
                    }
                    else
                    {
                        ok = false;
                        sbError.AppendLine(val + " Invalid value for key " + XC4UDPTokens.TCP_PORT_ETH_CONFIG);
                    }
                }

                // VerEth and VerCpu are required but are stored as given, with no format check.
                key = XC4UDPTokens.VER_ETH;
                _scanResponse.VerEth = dictValues[XC4UDPTokens.VER_ETH.ToLower()];
                key = XC4UDPTokens.VER_CPU;
                _scanResponse.VerCpu = dictValues[XC4UDPTokens.VER_CPU.ToLower()];

                // Gateway and both DNS keys are optional. Unlike the address fields above, an
                // invalid value here is replaced by an empty string instead of being stored.
                if (dictValues.ContainsKey(XC4UDPTokens.GATEWAY.ToLower()))
                {
                    val = dictValues[XC4UDPTokens.GATEWAY.ToLower()];
                    if (!ResponseParserTools.ParseIPAddr(val))
                    {
                        _scanResponse.Gateway = "";
                        ok = false;
                        sbError.AppendLine(val + " Invalid value for key " + XC4UDPTokens.GATEWAY);
                    }
                    else
                    {
                        _scanResponse.Gateway = val;
                    }
                }

                if (dictValues.ContainsKey(XC4UDPTokens.DNS1.ToLower()))
                {
                    val = dictValues[XC4UDPTokens.DNS1.ToLower()];
                    if (!ResponseParserTools.ParseIPAddr(val))
                    {
                        _scanResponse.Dns1 = "";
                        ok = false;
                        sbError.AppendLine(val + " Invalid value for key " + XC4UDPTokens.DNS1);
                    }
                    else
                    {
                        _scanResponse.Dns1 = val;
                    }
                }

                if (dictValues.ContainsKey(XC4UDPTokens.DNS2.ToLower()))
                {
                    val = dictValues[XC4UDPTokens.DNS2.ToLower()];
                    if (!ResponseParserTools.ParseIPAddr(val))
                    {
                        _scanResponse.Dns2 = "";
                        ok = false;
                        sbError.AppendLine(val + " Invalid value for key " + XC4UDPTokens.DNS2);
                    }
                    else
                    {
                        _scanResponse.Dns2 = val;
                    }
                }

                key = XC4UDPTokens.DHCP;
                val = dictValues[XC4UDPTokens.DHCP.ToLower()];
                bool dhcp;
                // DecodeBool sets dhcp to false on failure, so DHCP is written as false for an
                // unreadable value.
                if (!ResponseParserTools.DecodeBool(val, out dhcp))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.DHCP = dhcp;

                key = XC4UDPTokens.AMBIENT_ENABLED;
                val = dictValues[XC4UDPTokens.AMBIENT_ENABLED.ToLower()];
                // The same local is reused for AmbientEnabled, which also ends up false when
                // decoding fails.
                if (!ResponseParserTools.DecodeBool(val, out dhcp))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.AmbientEnabled = dhcp;

                key = XC4UDPTokens.DEV_ID;
                val = dictValues[XC4UDPTokens.DEV_ID.ToLower()];
                if (!int.TryParse(val, out tmp))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.DevId = tmp;
            }
            catch (KeyNotFoundException)
            {
                // Fields read before the missing key remain written in the response, even though
                // Parse returns false.
                sbError.Append("Missing key: ");
                sbError.AppendLine(key);
                Error = sbError.ToString();
                return false;
            }

            // Reaching here with ok false means every required key was present but at least one
            // value failed its check. The error text then lists each such value.
            if (!ok)
            {
                Error = sbError.ToString();
            }
            return ok;
        }

        /// <summary>
        /// Returns the second comma-separated field of the info text, so "a,b,c" gives "b". Null
        /// input, or fewer than two fields, gives an empty string.
        /// </summary>
        private string GetDevType(string devInfo)
        {
            if (devInfo == null)
            {
                return string.Empty;
            }

            // RemoveEmptyEntries drops empty fields, so ",x" yields only one field and the result
            // is empty.
            string[] temp = devInfo.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (temp.Length >= 2)
            {
                return temp[1];
            }

            return string.Empty;
        }
    }
}
