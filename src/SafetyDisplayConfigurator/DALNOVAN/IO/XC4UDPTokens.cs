using System;
using DALNOVAN.IO;
using System.Net;

namespace SafetyDisplayConfigurator.DALNOVAN.IO
{
    /// <summary>
    /// Keys and values of the DALNOVAN UDP scan protocol. Keys are matched case-insensitively because
    /// the parser lower-cases them.
    /// </summary>
    class XC4UDPTokens
    {
        // UDP Request string

        /// <summary>
        /// DALNOVAN Scan Token
        /// </summary>
        public const string BROADCAST_REQUEST = "PelmetoDeviceSearch";
        /// <summary>
        /// Info Paramtetername
        /// </summary>
        public const string INFO = "Info";
        /// <summary>
        /// Ethernet IP Address Parametername
        /// </summary>
        public const string IP_ADR = "IpAddr";
        /// <summary>
        /// Ethernet Subnetmask Parametername
        /// </summary>
        public const string SUBNET_MASK = "SubnetMask";
        /// <summary>
        /// Ethernet MAC IP Address Parametername
        /// </summary>
        public const string MAC_ADR = "MacAddr";
        /// <summary>
        /// Ethernet tcp port for modbus tunnel
        /// </summary>
        public const string TCP_PORT_TUNNEL = "TcpPortTunnel";
        /// <summary>
        /// Ethernet tcp port for Ethernet Configuration
        /// </summary>
        public const string TCP_PORT_ETH_CONFIG = "TcpPortEthConfig";
        /// <summary>
        /// Ethernet Pcba Version number Parametername
        /// </summary>
        public const string VER_ETH = "VerEth";
        /// <summary>
        /// Cpu Pcba Version number Parametername
        /// </summary>
        public const string VER_CPU = "VerCpu";
        /// <summary>
        /// IPAddress of network gateway Parametername
        /// </summary>
        public const string GATEWAY = "DefaultGateway";
        /// <summary>
        /// DHCP Mode state Parametername
        /// </summary>
        public const string DHCP = "DhcpEnabled";
        /// <summary>
        /// IP Address of DNS Server 1 Parametername
        /// </summary>
        public const string DNS1 = "DnsServer";
        /// <summary>
        /// IP Address of DNS Server 2 Parametername
        /// </summary>
        public const string DNS2 = "DnsServer2";
        /// <summary>
        /// Ambient mode state Parametername
        /// </summary>
        public const string AMBIENT_ENABLED = "AmbientEnabled";
        /// <summary>
        /// Device number id Parametername
        /// </summary>
        public const string DEV_ID = "IdNumber";

        /// <summary>
        /// Tokenizer for keyvalue pair
        /// </summary>
        public const string KEY_VAL_TOKEN = "=";
        /// <summary>
        /// Tokenizer for each keyvalue pair
        /// </summary>
        public const string DELIMITER = ",";
    }
}
