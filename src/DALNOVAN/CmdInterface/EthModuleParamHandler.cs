/*
 * Builds the set of Eth module parameters and keeps them in the base class's _dictParams, so
 * callers can fetch each entry through a typed getter. Each entry is looked up by its enum member
 * name and enum type. The constructor registers the fixed System entries first. It then adds one
 * block of source entries per source index, one gateway factor per field index and the two accu
 * entries, and only then traces the dictionary. Each Init method pairs a parameter name with an
 * enum member by position, so the enum order has to follow the call order. Two static helpers
 * convert booleans to and from the "true"/"false" text used for values.
 */
using System;
using System.Linq;

namespace DALNOVAN.CmdInterface
{
    /// <summary>
    /// Class generates from some params the dalnovan param.iddx commands and save them into lists. enums are defined for params.iddx.
    /// </summary>
    internal class EthModuleParamHandler : XC4ParamHandler
    {
        // no address for module eth, IP_NOTHING will be saved, if no address is known.
        public const string IP_NOTHING = "0.0.0.0";

        // fix dalnovan param by dalnovan definition
        private const string GLOBAL_NAME_SPACE = "Eth";
        private const string SYSTEM_CONF = "System";
        /// <summary>
        /// SOURCE_CONF is the second namespace level for every source, gateway and accu entry; only
        /// the system entries sit under SYSTEM_CONF instead.
        /// </summary>
        private const string SOURCE_CONF = "http_fetch";

        private const string DELIMITER = ".";
        /// <summary>
        /// Booleans are written as these lowercase words; DecodeBool compares case-insensitively,
        /// so text such as "TRUE" is read back as well.
        /// </summary>
        public const string VAL_FALSE = "false";
        public const string VAL_TRUE = "true";

        // dalnovan-param and enum names by order like defined by dalnovan-param.iddx
        public static class SourceType
        {
            /// <summary>
            /// Empty text stands for a source without a type.
            /// </summary>
            public const String NONE = "";
            public const String SMA_UDP = "sma_udp";
            public const String SMA_HTTP = "sma_http";
            public const String RSS_FEED = "rss";
            public const String PELMETO_XML_HTTP = "pelmetoxml_http";
            public const String FRONIUS_XML_HTTP = "froniusxml_http";
            public const String SIEMENS_USS_TCP = "sinvertpvm_tcp";
        }


        // system

        public const string IP_ADR = "IpAddr";
        public const string SUBNET_MASK = "SubnetMask";
        public const string TCP_PORT_TUNNEL = "TcpPortTunnel";
        public const string TCP_PORT_ETH_CONFIG = "TcpPortEthConfig";
        public const string GATEWAY = "DefaultGateway";
        public const string DHCP = "DhcpEnabled";
        public const string DNS1 = "DnsServer";
        public const string DNS2 = "DnsServer2";
        public const string SAVED_ENERGY = "savedenergy";

        /// <summary>
        /// Member order must match the AddParam calls in InitSystemParams, because each call takes
        /// the next name from Enum.GetNames; swapping two members would swap which parameter a
        /// getter returns.
        /// </summary>
        public enum SystemParams
        {
            IpAdr,
            Subnet,
            Gateway,
            Dhcp,
            Dns1,
            Dns2,
            SavedEnergy
        }

        // source

        private const string SOURCE = "sources";
        private const string SOURCE_TYPE = "type";
        private const string SOURCE_HOST = "host";
        private const string SOURCE_HOST_LIST = "hostlist";
        private const string SOURCE_PORT_LOCAL = "port_local";
        private const string SOURCE_PORT_REMOTE = "port_remote";
        private const string SOURCE_INTERVAL = "interval";
        private const string SOURCE_URL = "url";
        private const string SOURCE_READ_SENSOR = "readsensor";
        private const string SOURCE_VERSION = "version";
        private const string SOURCE_PORT = "port";

        /// <summary>
        /// Same positional rule as SystemParams, checked against InitSourceParams: LocalPort and
        /// RemotePort pair with port_local and port_remote, and the last member, Port, pairs with
        /// SOURCE_PORT.
        /// </summary>
        public enum SourceParams
        {
            Type,
            Host,
            Url,
            LocalPort,
            RemotePort,
            Interval,
            ReadSensor,
            Version,
            HostList,
            Port
        }

        // accu

        private const string ACCU = "accu";
        private const string OFFSETS = "offsets";
        private const string ETOTAL = "etotal";
        private const string OBSERVE_ENERGY = "observeenergy";

        /// <summary>
        /// EtotalOffset and ObserveEnergy map by position to ETOTAL and OBSERVE_ENERGY in
        /// InitSrcAccuParams, even though the two entries live in different namespaces.
        /// </summary>
        public enum SrcAccuParams
        {
            EtotalOffset,
            ObserveEnergy
        }

        // gateway

        private const string REFLECTION = "reflection";
        private const string FIELDS = "fields";
        private const string FACTOR = "factor";

        public enum GatewayParams
        {
            Factor
        }

        // -------------
        // constructor
        public EthModuleParamHandler(int sourceCount, int fieldCount)
            :
            base(DELIMITER)
        {
            // System entries come first and do not depend on either count.
            InitSystemParams();

            // A sourceCount of 0 or less registers no source entries, so no later GetSourceParam
            // call can find a key.
            for (int i = 0; i < sourceCount; i++)
            {
                InitSourceParams(i);
            }

            // One Factor entry is added per field index, all under the same reflection fields
            // namespace.
            for (int i = 0; i < fieldCount; i++)
            {
                InitGatewayParams(i);
            }

            // accu
            InitSrcAccuParams();

            // trace
            DictTrace(_dictParams);
        }

        // -------------
        // public methods
        public XC4Parameter GetSourceParam(SourceParams param, int index)
        {
            // The key is rebuilt from the member name, the enum type and the index, mirroring the
            // AddDecIndexParam call in InitSourceParams; index must be below the sourceCount given
            // to the constructor, since only those indexes were registered.
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(SourceParams), "", index)];
        }

        public XC4Parameter GetSystemParams(SystemParams param)
        {
            // Looked up without an index, which matches the plain AddParam registration in
            // InitSystemParams.
            return _dictParams[GetParamKey(param.ToString(), typeof(SystemParams))];
        }

        public XC4Parameter GetGatewayParam(GatewayParams param, int index)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(GatewayParams), "", index)];
        }

        public XC4Parameter GetSrcAccuParams(SrcAccuParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(SrcAccuParams))];
        }

        // --------------
        // private methods
        private void InitSourceParams(int index)
        {
            // Enum.GetNames returns member names in value order, so names[i++] walks Type, Host,
            // Url and so on in step with the calls below.
            String[] names = Enum.GetNames(typeof(SourceParams));
            // Every source index shares this one namespace; only the index passed to
            // AddDecIndexParam keeps the entries of source 0 and source 1 apart.
            String nameSpace = ToNameSpace(GLOBAL_NAME_SPACE, SOURCE_CONF, SOURCE);
            int i = 0;

            AddDecIndexParam(nameSpace, SOURCE_TYPE, "", index, 1, names[i++], typeof(SourceParams));
            AddDecIndexParam(nameSpace, SOURCE_HOST, "", index, 1, names[i++], typeof(SourceParams));
            AddDecIndexParam(nameSpace, SOURCE_URL, "", index, 1, names[i++], typeof(SourceParams));
            AddDecIndexParam(nameSpace, SOURCE_PORT_LOCAL, "", index, 1, names[i++], typeof(SourceParams));
            AddDecIndexParam(nameSpace, SOURCE_PORT_REMOTE, "", index, 1, names[i++], typeof(SourceParams));
            AddDecIndexParam(nameSpace, SOURCE_INTERVAL, "", index, 1, names[i++], typeof(SourceParams));
            AddDecIndexParam(nameSpace, SOURCE_READ_SENSOR, "", index, 1, names[i++], typeof(SourceParams));
            AddDecIndexParam(nameSpace, SOURCE_VERSION, "", index, 1, names[i++], typeof(SourceParams));
            AddDecIndexParam(nameSpace, SOURCE_HOST_LIST, "", index, 1, names[i++], typeof(SourceParams));
            AddDecIndexParam(nameSpace, SOURCE_PORT, "", index, 1, names[i++], typeof(SourceParams));
        }

        private void InitSystemParams()
        {
            String[] names = Enum.GetNames(typeof(SystemParams));
            // The array form of ToNameSpace is used here; the system entries sit directly under
            // the global Eth name plus System.
            String nameSpace = ToNameSpace(new String[] { GLOBAL_NAME_SPACE, SYSTEM_CONF });
            int i = 0;

            AddParam(nameSpace, IP_ADR, names[i++], typeof(SystemParams));
            AddParam(nameSpace, SUBNET_MASK, names[i++], typeof(SystemParams));
            AddParam(nameSpace, GATEWAY, names[i++], typeof(SystemParams));
            AddParam(nameSpace, DHCP, names[i++], typeof(SystemParams));
            AddParam(nameSpace, DNS1, names[i++], typeof(SystemParams));
            AddParam(nameSpace, DNS2, names[i++], typeof(SystemParams));
            AddParam(nameSpace, SAVED_ENERGY, names[i++], typeof(SystemParams));
        }

        private void InitGatewayParams(int index)
        {
            String[] names = Enum.GetNames(typeof(GatewayParams));
            // Four-level namespace used for the per-field gateway factor.
            String nameSpace = ToNameSpace(new String[] { GLOBAL_NAME_SPACE, SOURCE_CONF, REFLECTION, FIELDS });
            int i = 0;

            AddDecIndexParam(nameSpace, FACTOR, "", index, 1, names[i++], typeof(GatewayParams));
        }

        private void InitSrcAccuParams()
        {
            String[] names = Enum.GetNames(typeof(SrcAccuParams));
            // The counter runs across both namespaces, so the first enum member goes to the
            // offsets entry and the second to the accu entry.
            int i = 0;
            String nameSpace;

            nameSpace = ToNameSpace(new String[] { GLOBAL_NAME_SPACE, SOURCE_CONF, ACCU, OFFSETS });
            AddParam(nameSpace, ETOTAL, names[i++], typeof(SrcAccuParams));

            nameSpace = ToNameSpace(new String[] { GLOBAL_NAME_SPACE, SOURCE_CONF, ACCU });
            AddParam(nameSpace, OBSERVE_ENERGY, names[i++], typeof(SrcAccuParams));
        }

        /// <summary>
        /// Returns true when boolVal is "true" or "false" in any casing, with decodedVal set to
        /// match. For any other text it returns false and leaves decodedVal false. Example: "False"
        /// returns true with decodedVal false, while "yes" returns false. A null boolVal throws at
        /// ToLower.
        /// </summary>
        public static bool DecodeBool(String boolVal, out bool decodedVal)
        {
            decodedVal = false;
            bool decodeErr = true;
            if (boolVal.ToLower() == VAL_TRUE.ToLower())
            {
                decodedVal = true;
            }
            else if (boolVal.ToLower() == VAL_FALSE.ToLower())
            {
                decodedVal = false;
            }
            else
            {
                decodeErr = false;
            }
            return decodeErr;
        }

        public static String EncodeBool(bool boolVal)
        {
            // Produces exactly the two words DecodeBool accepts, so an encoded value always
            // decodes back to the same bool.
            String encodedVal = VAL_TRUE;
            if (boolVal == false)
            {
                encodedVal = VAL_FALSE;
            }
            return encodedVal;
        }
    }
}
