/*
 * Defines the scan reply record for XCplus devices, which report Ethernet, WLAN, service and
 * access point interfaces, and the parser that fills it. Parse follows the same steps as the XC4
 * parser: decode the bytes, split them into lower-cased key/value pairs, require the scan token in
 * info, then read every field in a fixed order. A missing key stops parsing with a Missing key
 * error. Invalid values are stored anyway while ok turns false. IpAddr and MacAddr pick the
 * Ethernet value when it is valid and fall back to the WLAN value otherwise.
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
    class XCplusScanResponseEventArgs : BroadcastDevResponseEventArgs
    {
        private string _version;
        /// <summary>
        /// Version of Firmware
        /// </summary>
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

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
        /// <summary>
        /// Holds the raw gw_eth text, even when that text failed address validation.
        /// </summary>
        private string _gatewayEth;
        /// <summary>
        /// IPAddress of Gateway
        /// </summary>
        public string GatewayEth
        {
            get { return _gatewayEth; }
            set { _gatewayEth = value; }
        }
        /// <summary>
        /// Keeps its previous value when dhcp_eth is not a boolean. DhcpWlan behaves the same way.
        /// </summary>
        private bool _dhcpEth;
        /// <summary>
        /// DHCP mode enabled/disabled
        /// </summary>
        public bool DhcpEth
        {
            get { return _dhcpEth; }
            set { _dhcpEth = value; }
        }

        private string _ipAddrWlan;
        /// <summary>
        /// Wlan IPAddress
        /// </summary>
        public string IpAddrWlan
        {
            get { return _ipAddrWlan; }
            set { _ipAddrWlan = value; }
        }
        private string _subnetMaskWlan;
        /// <summary>
        /// Wlan Net Subnetmask
        /// </summary>
        public string SubnetMaskWlan
        {
            get { return _subnetMaskWlan; }
            set { _subnetMaskWlan = value; }
        }
        private string _macAddrWlan;

        /// <summary>
        /// Wlan Mac Address
        /// </summary>
        public string MacAddrWlan
        {
            get { return _macAddrWlan; }
            set { _macAddrWlan = value; }
        }
        private string _gatewayWlan;
        /// <summary>
        /// IPAddress of Gateway
        /// </summary>
        public string GatewayWlan
        {
            get { return _gatewayWlan; }
            set { _gatewayWlan = value; }
        }
        private bool _dhcpWlan;
        /// <summary>
        /// DHCP mode enabled/disabled
        /// </summary>
        public bool DhcpWlan
        {
            get { return _dhcpWlan; }
            set { _dhcpWlan = value; }
        }

        private string _ipAddrService;
        /// <summary>
        /// Service IPAddress
        /// </summary>
        public string IpAddrService
        {
            get { return _ipAddrService; }
            set { _ipAddrService = value; }
        }
        private string _subnetMaskService;
        /// <summary>
        /// Service Net Subnetmask
        /// </summary>
        public string SubnetMaskService
        {
            get { return _subnetMaskService; }
            set { _subnetMaskService = value; }
        }

        private string _ipAddrWlanAP;
        /// <summary>
        /// Wlan AP IPAddress
        /// </summary>
        public string IpAddrWlanAP
        {
            get { return _ipAddrWlanAP; }
            set { _ipAddrWlanAP = value; }
        }
        private string _subnetMaskWlanAP;
        /// <summary>
        /// Wlan AP net Subnetmask
        /// </summary>
        public string SubnetMaskWlanAP
        {
            get { return _subnetMaskWlanAP; }
            set { _subnetMaskWlanAP = value; }
        }

        /// <summary>
        /// Taken from devicename with no check.
        /// </summary>
        private string _name;
        /// <summary>
        /// Name of device
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _appType;
        /// <summary>
        /// Application Type
        /// </summary>
        public string AppType
        {
            get { return _appType; }
            set { _appType = value; }
        }        

        /// <summary>
        /// Constructor
        /// </summary>
        public XCplusScanResponseEventArgs()
        {
            // AppType starts as an empty string rather than null, until Parse reads apptype.
            AppType = "";
        }

        /// <summary>
        /// return Active IP Adress
        /// Eth or Wlan
        /// </summary>
        public override string IpAddr 
        { 
            get 
            {
                // Validity, not presence, decides here. An Ethernet value such as "" or "abc"
                // makes this return the WLAN address, even if that address is invalid too.
                if (ResponseParserTools.ParseIPAddr(IpAddrEth))
                {
                    return IpAddrEth; 
                }
                return IpAddrWlan;
            } 
        }

        /// <summary>
        /// return Active mac address Eth or Wlan
        /// </summary>
        public override string MacAddr 
        {
            get
            {
                // The same rule applies to MAC: a well-formed Ethernet MAC wins, otherwise the
                // WLAN MAC is returned without a check.
                if (ResponseParserTools.ParseMacAddr(MacAddrEth))
                {
                    return MacAddrEth;
                }
                return MacAddrWlan;
            }
        }
    }

    class XCplusScanResponseParser : IBroadcastDevResponseParser
    {
        /// <summary>
        /// Reused across calls, like the DALNOVAN parser; use a new parser for each reply.
        /// </summary>
        private XCplusScanResponseEventArgs _scanResponse;

        public XCplusScanResponseParser()
        {
            _scanResponse = new XCplusScanResponseEventArgs();
            // Both addresses start empty, so IpAddr returns an empty string rather than null
            // before any successful parse.
            _scanResponse.IpAddrEth = "";
            _scanResponse.IpAddrWlan = "";
        }

        public BroadcastDevResponseEventArgs Response
        {
            get { return _scanResponse; }
        }

        /// <summary>
        /// Copied into the response at the start of Parse, so set it first.
        /// </summary>
        public string RemoteIpAddr { get; set; }
        public string Error { get; private set; }

        /// <summary>
        /// Fills the scan response from an XCplus reply. Unlike the DALNOVAN parser, every key is
        /// required, including all WLAN, service and AP fields.
        /// </summary>
        public bool Parse(byte[] response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // Cleared on every call. It stays empty when Parse returns true.
            Error = "";
            string strResponse = ResponseParserTools.ResponseToString(response);

            StringBuilder sbError = new StringBuilder();
            sbError.AppendLine("Error Parsing ScanResponse");
            // Every error message begins with this heading and the full reply text.
            sbError.AppendLine(strResponse);

            _scanResponse.RemoteIpAddr = RemoteIpAddr;

            // XCplus tokens are already lower case, so they index the lower-cased dictionary
            // directly, without ToLower.
            Dictionary<string, string> dictValues = ResponseParserTools.GetResponseValues(strResponse, XCplusUDPTokens.KEY_VAL_TOKEN, XCplusUDPTokens.DELIMITER);
            if (dictValues == null)
            {
                sbError.AppendLine("Cant detect key value pairs");
                Error = sbError.ToString();
                return false;
            }

            // key always holds the token being looked up, so the missing-key message names the
            // field that failed.
            string key = "";
            string val = "";
            bool ok = true;


            try
            {
                key = XCplusUDPTokens.SCAN_TYPE_INFO;
                val = dictValues[key];
                // The value check is case-sensitive. A mismatch stops parsing before Version or
                // any address is written.
                if (val != XCplusUDPTokens.SCAN_TOKEN)
                {
                    sbError.AppendLine("Invalid response type " + val);
                    sbError.AppendLine("Expected response type " + XCplusUDPTokens.SCAN_TOKEN);
                    Error = sbError.ToString();
                    return false;
                }

                // After the check passes, Info holds the scan token itself.
                _scanResponse.Info = val;
                // Version and devicename are stored without validation.
                key = XCplusUDPTokens.VERSION;
                val = dictValues[key];
                _scanResponse.Version = val;
                key = XCplusUDPTokens.NAME;
                val = dictValues[key];
                _scanResponse.Name = val;

                key = XCplusUDPTokens.MAC_ADDR_ETH;
                val = dictValues[key];
                if (!ResponseParserTools.ParseMacAddr(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.MacAddrEth = val;
                key = XCplusUDPTokens.IP_ADDR_ETH;
                // An Ethernet address that fails here still reaches IpAddrEth. IpAddr then falls
                // back to the WLAN address.
                val = dictValues[key];
                if (!ResponseParserTools.ParseIPAddr(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.IpAddrEth = val;
                key = XCplusUDPTokens.SUBNET_MASK_ETH;
                val = dictValues[key];
                if (!ResponseParserTools.ParseSubnetMask(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.SubnetMaskEth = val;
                key = XCplusUDPTokens.GATEWAY_ETH;
                val = dictValues[key];
                // Unlike the DALNOVAN parser, an invalid gateway is still stored rather than replaced
                // with an empty string.
                if (!ResponseParserTools.ParseIPAddr(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.GatewayEth = val;
                key = XCplusUDPTokens.DHCP_ETH;
                val = dictValues[key];
                // tmp is reused for both DHCP flags.
                bool tmp;
                // bool.TryParse accepts true or false in any letter case. On failure DhcpEth is
                // left unchanged, rather than set to false as the XC4 parser does.
                if (!bool.TryParse(val, out tmp))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                else
                    _scanResponse.DhcpEth = tmp;

                // The WLAN block repeats the Ethernet checks for MAC, address, mask, gateway and
                // DHCP flag, and it stores invalid text the same way.
                key = XCplusUDPTokens.MAC_ADDR_WLAN;
                val = dictValues[key];
                if (!ResponseParserTools.ParseMacAddr(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.MacAddrWlan = val;
                key = XCplusUDPTokens.IP_ADDR_WLAN;
                val = dictValues[key];
                if (!ResponseParserTools.ParseIPAddr(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.IpAddrWlan = val;
                key = XCplusUDPTokens.SUBNET_MASK_WLAN;
                val = dictValues[key];
                if (!ResponseParserTools.ParseSubnetMask(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.SubnetMaskWlan = val;
                key = XCplusUDPTokens.GATEWAY_WLAN;
                val = dictValues[key];
                if (!ResponseParserTools.ParseIPAddr(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.GatewayWlan = val;
                key = XCplusUDPTokens.DHCP_WLAN;
                val = dictValues[key];
                // As with dhcp_eth, an unreadable value leaves DhcpWlan unchanged.
                if (!bool.TryParse(val, out tmp))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                else
                    _scanResponse.DhcpWlan = tmp;

                // The service and access point interfaces each supply an address and a mask, and
                // these are checked like the Ethernet ones.
                key = XCplusUDPTokens.IP_ADDR_SERVICE;
                val = dictValues[key];
                if (!ResponseParserTools.ParseIPAddr(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.IpAddrService = val;
                key = XCplusUDPTokens.SUBNET_MASK_SERVICE;
                val = dictValues[key];
                if (!ResponseParserTools.ParseSubnetMask(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.SubnetMaskService = val;

                key = XCplusUDPTokens.IP_ADDR_WLAN_AP;
                val = dictValues[key];
                if (!ResponseParserTools.ParseIPAddr(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.IpAddrWlanAP = val;
                key = XCplusUDPTokens.SUBNET_MASK_WLAN_AP;
                val = dictValues[key];
                if (!ResponseParserTools.ParseSubnetMask(val))
                {
                    ok = false;
                    sbError.AppendLine(val + " Invalid value for key " + key);
                }
                _scanResponse.SubnetMaskWlanAP = val;

                // apptype is stored as given, with no validation.
                key = XCplusUDPTokens.APP_TYPE;
                val = dictValues[key];
                _scanResponse.AppType = val;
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

            // ok is false here only when all keys were present but some value failed its check.
            // Error then lists every failing key.
            if (!ok)
            {
                Error = sbError.ToString();
            }
            return ok;
        }
    }
}
