/*
 * Keys and marker strings of the XCplus UDP scan protocol, plus the scan request payload. Keys are
 * written in lower case because the parser looks them up directly in the lower-cased reply
 * dictionary. The marker values, such as SCAN_TOKEN, are compared case-sensitively against reply
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.DALNOVAN.IO
{
    class XCplusUDPTokens
    {
        /// <summary>
        /// Tokenizer for keyvalue pair
        /// </summary>
        public const string KEY_VAL_TOKEN = "=";
        /// <summary>
        /// Tokenizer for each keyvalue pair
        /// </summary>
        public const string DELIMITER = ",";

        /// <summary>
        /// Must stay lower case, because GetResponseValues lower-cases reply keys and the parser
        /// looks keys up without calling ToLower.
        /// </summary>
        public const string SCAN_TYPE_INFO = "info";

        public const string IP_ADDR_ETH = "ip_eth";
        public const string SUBNET_MASK_ETH = "netmask_eth";
        public const string MAC_ADDR_ETH = "mac_eth";
        public const string DHCP_ETH = "dhcp_eth";
        public const string GATEWAY_ETH = "gw_eth";

        public const string IP_ADDR_WLAN = "ip_wlan";
        public const string SUBNET_MASK_WLAN = "netmask_wlan";
        public const string MAC_ADDR_WLAN = "mac_wlan";
        public const string DHCP_WLAN = "dhcp_wlan";
        public const string GATEWAY_WLAN = "gw_wlan";
        
        public const string IP_ADDR_SERVICE = "ip_service";
        public const string SUBNET_MASK_SERVICE = "netmask_service";

        public const string IP_ADDR_WLAN_AP = "ip_ap";
        public const string SUBNET_MASK_WLAN_AP = "netmask_ap";

        public const string VERSION = "version";
        public const string NAME = "devicename";
        public const string APP_TYPE = "apptype";
        public const string TRUE = "true";
        public const string FALSE = "false";

        /// <summary>
        /// Sent as the request payload and expected back as the info value, so both directions
        /// depend on this exact spelling.
        /// </summary>
        public const string SCAN_TOKEN = "Pelmeto_XCplus_DeviceSearch";
        public const string CONFIG_TOKEN = "Configure:";
        public const string RECONFIG_TOKEN = "Reconfigured:";
        public const string CONFIG_ERR_TOKEN = "Invalid Configuration:";
        public const string CONFIG_ERR_PSWD = "Invalid Password:";

        public const string APP_TYPE_SAFETY = "safety";

        /// <summary>
        /// return byte array from remote request
        /// </summary>
        /// <returns></returns>
        public static byte[] ScanRequestBytes()
        {
            // The request is just the scan token's ASCII bytes, with no terminator or delimiter.
            // The list is only copied back into an array.
            List<byte> lstRequest = new List<byte>(Encoding.ASCII.GetBytes(XCplusUDPTokens.SCAN_TOKEN));
            return lstRequest.ToArray();
        }

    }
}
