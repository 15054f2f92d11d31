/*
 * Builds the Ethernet module's parameter catalogue. The constructor registers system, per-source,
 * per-field reflection, energy-counter and per-source-per-field Modbus parameters through the base
 * class. Each becomes an XC4Parameter with a dotted name such as Eth.http_fetch.sources.0.host,
 * built from the constants below. Each parameter is stored twice: under that name, and under a key
 * made from an enum type, an enum member name and any indices, which the typed getters use. Enum
 * names are taken by position, so each Init method's call order must follow its enum's declaration
 * order.
 */
using System;

namespace DALNOVAN.CmdInterface.ETH
{
  public class EthModuleParamHandler : XC4ParamHandler
  {
    public const string IP_NOTHING = "0.0.0.0";
    #region ConstValues
    // Gültigkeitsbereiche für Globale Parameter
    private const String GLOBAL_NAME_SPACE = "Eth";

    #region Config / Maske
    // Systemkonfiguration
    private const String SYSTEM_CONF = "System";
    // Datenquelleneinstellungen
    private const String SOURCE_CONF = "http_fetch";
    // Trennzeichen für Parameternamen
    private const string DELIMITER = ".";
    #endregion

    #region Value
    // Boolscher Wert
    public const String VAL_FALSE = "false";
    public const String VAL_TRUE = "true";
    #endregion

    #region System Parameter
    /// <summary>
    /// Paired by position with the AddParam calls in InitSystemParams: IpAdr keys the IpAddr
    /// parameter, Subnet keys SubnetMask, and so on down to SavedEnergy for savedenergy, so
    /// reordering members without reordering those calls maps getters onto the wrong parameter.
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
    // IP-Adresse
    public const String IP_ADR = "IpAddr";
    // Subnetzmask
    public const String SUBNET_MASK = "SubnetMask";
    // TCP Port für Tunnelverbindungen
    public const String TCP_PORT_TUNNEL = "TcpPortTunnel";
    // TCP Port Ethernet-Modul Konfiguraton
    public const String TCP_PORT_ETH_CONFIG = "TcpPortEthConfig";
    // Gateway
    public const String GATEWAY = "DefaultGateway";
    // DHCP
    public const String DHCP = "DhcpEnabled";
    // DNS1
    public const String DNS1 = "DnsServer";
    // DNS2
    public const String DNS2 = "DnsServer2";
    // Energie, die Eth-Modul anhand des AC abholt
    public const String SAVED_ENERGY = "savedenergy";
    #endregion

    #region Source Parameter
    // Datenquellenzugriff
    private const String SOURCE = "sources";
    /// <summary>
    /// Paired by position with the sixteen AddDecIndexParam calls in InitSourceParams; a member
    /// inserted out of step with a matching call shifts every later name onto the wrong parameter,
    /// and GetSourceParam then returns the wrong entry or throws KeyNotFoundException.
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
      Port,
      UrlSuffix,
      User,
      Password,
      PortNum,
      ConverterType,
      DataTout
    };
    public static class SourceType
    {
      public const string NONE = "";
      public const string SMA_UDP = "sma_udp";
      public const string SMA_HTTP = "sma_http";
      public const string RSS_FEED = "rss";
      public const string PELMETO_XML_HTTP = "pelmetoxml_http";
      public const string FRONIUS_XML_HTTP = "froniusxml_http";
      public const string SIEMENS_USS_TCP = "sinvertpvm_tcp";
      public const string EDF_CSV_FTP = "csv_edf";
      public const string MAX_COMM_TCP = "passivetcp_maxcomm";
      public const string METEO_CONTROL_XML_HTTP = "xml_solar";
      public const string MODBUS_TCP = "solar_modbus_tcp";
    };
    // Datenquellentyp
    private const String SOURCE_TYPE = "type";
    // IP-Adresse der Datenquelle
    private const String SOURCE_HOST = "host";
    // liste aller IP-Adressen der Datenquelle (SMA Sunny Home Manager)
    private const String SOURCE_HOST_LIST = "hostlist";
    // Port für ausgehende Verbindung
    private const String SOURCE_PORT_LOCAL = "port_local";
    // Port für eingehende Verbindung
    private const String SOURCE_PORT_REMOTE = "port_remote";
    // Intervall
    private const String SOURCE_INTERVAL = "interval";
    // URL
    private const String SOURCE_URL = "url";
    // Sensorparameter (Siemens)
    private const String SOURCE_READ_SENSOR = "readsensor";
    // XML-Version (FroniusXML, MaxComm)
    private const String SOURCE_VERSION = "version";
    // Port für TCP-Server Port
    private const String SOURCE_PORT = "port";
    // URL's und URI's
    private const String SOURCE_URL_SUFFIX = "url_suffix";
    // Benutzername (TCP-Server)
    private const String SOURCE_USER = "username";
    // Password (TCP-Server)
    private const String SOURCE_PASSWORD = "password";
    // Port Nummer der Datenbuchse (Froniusdatenbuchse)
    private const String SOURCE_PORT_NUM = "portnum";
    // Converter Typ (Froniusdatenbuchse)
    private const String SOURCE_CONVERTER_TYPE = "converter_type";
    // Timeout mit dem Verbindungsaufbau zur Datenquelle abgebrochen wird;
    // Verbindung wird wiederholt (sekündlich)
    private const String SOURCE_DATA_TOUT = "data_timeout";
    #endregion

    #region Zaehlerstand Register
    // Energieoffset des Datenloggers
    private const String ACCU = "accu";
    private const String OFFSETS = "offsets";
    private const String ETOTAL = "etotal";
    /// <summary>
    /// EtotalOffset keys the etotal parameter under accu.offsets and ObserveEnergy the
    /// observeenergy parameter directly under accu, in the order InitSrcAccuParams consumes them.
    /// </summary>
    public enum SrcAccuParams : int
    {
      EtotalOffset,
      ObserveEnergy
    };
    private const String OBSERVE_ENERGY = "observeenergy";
    #endregion

    #region Reflection
    private const String REFLECTION = "reflection";
    private const String FIELDS = "fields";
    private const String FACTOR = "factor";
    /// <summary>
    /// Its single member keys the factor parameter registered once per field index under
    /// reflection.fields.
    /// </summary>
    public enum GatewayParams : int
    {
      Factor
    };
    #endregion

    #region Datenquellenfelder (Modbus)
    // Index 0 - 19
    private const String FIELD_UNIT_ID = "unit_ID";
    private const String FIELD_FUNC_CODE = "function_code";
    private const String FIELD_NAME = "name";
    private const String FIELD_REG_ADR = "register_address";
    private const String FIELD_NUM_OF_REG = "num_of_register";
    private const String FIELD_DATA_TYPE = "data_type";
    private const String FIELD_UNIT = "unit";
    private const String FIELD_REG_ORDER = "register_order";
    private const String FIELD_DEC_FACTOR = "decimal_factor";
    /// <summary>
    /// Paired by position with the nine AddIndexParam calls in InitSourceFieldParams, from UnitId
    /// for unit_ID through DecimalFactor for decimal_factor.
    /// </summary>
    public enum SourceFieldParams
    {
      UnitId,
      FuncCode,
      Name,
      RegisterAdr,
      NumOfRegister,
      DataType,
      Unit,
      RegisterOrder,
      DecimalFactor
    };
    #endregion

    #region Modbus Parameteritems
    /// <summary>
    /// Held as strings because parameter values are strings (XC4Parameter.Value); 3 and 4 are the
    /// standard Modbus function codes for reading holding registers and input registers.
    /// </summary>
    public static class ModbusParamVal
    {
      public const String ReadHoldingRegister = "3";
      public const String ReadInputRegister = "4";

      // Sliding Window Value Items
      public const String EnergyValue = "E_LIFE";
      public const String PowerValue = "POWER";
      public const String EDayValue = "E_DAY";
      public const String TmpAmbientValue = "TEMP_AMB";
      public const String TmpModuleValue = "TEMP_MDL";
      public const String WindVelocityValue = "WIND";
      public const String IntSolarValue = "INSOL_INT";

      // Unit Items
      public const String Unit_W = "W";
      public const String Unit_kW = "kW";
      public const String Unit_MW = "MW";
      public const String Unit_Wh = "Wh";
      public const String Unit_kWh = "kWh";
      public const String Unit_MWh = "MWh";
      public const String Unit_DegC = "DegC";
      public const String Unit_W_per_sqm = "W/m^2";
      public const String Unit_mps = "m/s";

      // Data Type Items
      // SINT is signed int (16/32 bit)
      public const String DataTypeInt16 = "SINT16";
      public const String DataTypeInt32 = "SINT32";
      public const String DateTypeInt64 = "SINT64";
      // UINT is unsigned int (16/32/64 bit)
      public const String DataTypeUInt16 = "UINT16";
      public const String DataTypeUInt32 = "UINT32";
      public const String DataTypeUInt64 = "UINT64";
      public const String DataTypeFloat = "FLOAT";

      public const String DataTypeInt16SunSpec = "SINT16SUNSPEC";
      public const String DataTypeInt32SunSpec = "SINT32SUNSPEC";
      public const String DateTypeInt64SunSpec = "SINT64SUNSPEC";
      public const String DataTypeUInt16SunSpec = "UINT16SUNSPEC";
      public const String DataTypeUInt32SunSpec = "UINT32SUNSPEC";
      public const String DataTypeUInt64SunSpec = "UINT64SUNSPEC";

      // Register Order
      public const String RegOrderHigh = "high";
      public const String RegOrderLow = "low";
    };
    #endregion


    #endregion

    /// <summary>
    /// One instance shared by every handler; it exposes its port table read-only through an
    /// indexer.
    /// </summary>
    private static EthServerPorts _serverPorts = new EthServerPorts();

    /// <summary>
    /// Static, so it returns the same object whichever handler or caller asks.
    /// </summary>
    public static EthServerPorts ServerPorts
    {
      get
      {
        return _serverPorts;
      }
    }


    /// <summary>
    /// Konstruktor
    /// </summary>
    public EthModuleParamHandler(Int32 sourceCount, Int32 fieldCount) : base(DELIMITER)
    {

      // Group order does not affect lookups, since each group keys with its own enum type; within
      // one handler a repeated key or dotted name would make Dictionary.Add throw
      // ArgumentException.
      InitSystemParams();

      // Sixteen source parameters per source index from 0 to sourceCount - 1; with sourceCount 0
      // or less none are created and GetSourceParam throws KeyNotFoundException for any index.
      for (int i = 0; i < sourceCount; i++)
      {
        InitSourceParams(i);
      }

      // Reflection factors are indexed by field, not by source: fieldCount 8 gives
      // Eth.http_fetch.reflection.fields.0.factor through ...fields.7.factor.
      for (int i = 0; i < fieldCount; i++)
      {
        InitGatewayParams(i);
      }

      InitSrcAccuParams();

      // Creates sourceCount × fieldCount × 9 parameters; with the counts XC4GlobalParams passes
      // and EthDataSourceCount at 0 that is 1 × 8 × 9 = 72.
      InitSourceFieldParams(sourceCount, fieldCount);

      DictTrace(_dictParams);
    }

    #region Properties
    
    /// <summary>
    /// Anzahl der Datenquellen im Datenlogger
    /// </summary>
    public static Int32 EthDataSourceCount
    {
      // Static and 0 by default; XC4GlobalParams reads it only when it first builds its handler,
      // so it must be set before that.
      get;
      set;
    }

    /// <summary>
    /// Anzahl der Datenquellenfelder im Datenlogger
    /// </summary>
    public static Int32 EthFieldsCount
    {
      get
      {
        // Fixed at 8 and passed as fieldCount when XC4GlobalParams builds the handler, so every
        // source gets fields 0 to 7.
        return 8;
      }
    }

    // Maximale Anzahl an IP-Adressen innerhalb der Hostliste
    public static Int32 EthHostListMaxHosts
    {
      get
      {
        return 20;
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Datenquellenparameter zurückgeben
    /// </summary>
    /// <param name="param">Jeweiliger Parameter</param>
    /// <param name="index">Datenquelleindex</param>
    /// <returns></returns>
    public XC4Parameter GetSourceParam(SourceParams param, Int32 index)
    {
      // The key is the SourceParams type name, a dot, the index with an empty index name, a dot
      // and the member name, mirroring what AddDecIndexParam stored; an unregistered index makes
      // the dictionary indexer throw KeyNotFoundException.
      return _dictParams[GetIndexParamKey(param.ToString(), typeof(SourceParams), "", index)];
    }

    /// <summary>
    /// Datenquellenfeldparameter zurückgeben
    /// </summary>
    /// <param name="param">Jeweiliger Parameter</param>
    /// <param name="indexSource">Datenquelleindex</param>
    /// <param name="indexField">Datenquellenfeldindex</param>
    /// <returns></returns>
    public XC4Parameter GetSourceFieldParam(SourceFieldParams param, Int32 indexSource, Int32 indexField)
    {
      // Here the member name comes before both indices, matching the multi-index key used at
      // registration: (UnitId, 1, 2) looks up a key ending in +SourceFieldParams.UnitId.1.2.
      return _dictParams[GetIndexParamKey(param.ToString(), typeof(SourceFieldParams),new int[]{indexSource, indexField})];
    }

    /// <summary>
    /// Systemparameter zurückgeben
    /// </summary>
    /// <param name="param">Jeweiliger Parameter</param>
    /// <returns></returns>
    public XC4Parameter GetSystemParams(SystemParams param)
    {
      // No index in this key, only the enum type name and the member name.
      return _dictParams[GetParamKey(param.ToString(), typeof(SystemParams))];
    }

    /// <summary>
    /// Gatewayparameter zurückgeben
    /// </summary>
    /// <param name="param">Jeweiliger Parameter</param>
    /// <param name="index">Datenquelleindex</param>
    /// <returns></returns>
    public XC4Parameter GetGatewayParam(GatewayParams param, Int32 index)
    {
      // Valid indices are the field indices registered by the constructor's second loop, 0 to
      // fieldCount - 1.
      return _dictParams[GetIndexParamKey(param.ToString(), typeof(GatewayParams), "", index)];
    }

    /// <summary>
    /// Zählerstandparameter zurückgeben
    /// </summary>
    /// <param name="param">Jeweiliger Parameter</param>
    /// <returns></returns>
    public XC4Parameter GetSrcAccuParams(SrcAccuParams param)
    {
      return _dictParams[GetParamKey(param.ToString(), typeof(SrcAccuParams))];
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Datenquellenparameterhandler initialisieren
    /// </summary>
    private void InitSourceParams(int index)
    {
      // Enum.GetNames returns names in ascending value order, which for these implicitly numbered
      // members is declaration order; enumIndex walks that array in step with the calls below.
      String[] enumNames = Enum.GetNames(typeof(SourceParams));

      // Gültigkeitsbereich der Source-Params (Namespace) setzen
      String nameSpace = ToNameSpace(new[] { GLOBAL_NAME_SPACE, SOURCE_CONF, SOURCE });

      Int16 enumIndex = 0;

      // One minimum digit and an empty index name, so source 0's type becomes
      // Eth.http_fetch.sources.0.type and source 12's becomes Eth.http_fetch.sources.12.type.
      AddDecIndexParam(nameSpace, SOURCE_TYPE, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_HOST, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_URL, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_PORT_LOCAL, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_PORT_REMOTE, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_INTERVAL, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_READ_SENSOR, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_VERSION, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_HOST_LIST, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_PORT, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_URL_SUFFIX, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_USER, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_PASSWORD, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_PORT_NUM, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_CONVERTER_TYPE, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
      AddDecIndexParam(nameSpace, SOURCE_DATA_TOUT, "", index, 1, enumNames[enumIndex++], typeof(SourceParams));
    }

    /// <summary>
    /// Datenquellenfeldparameterhandler initialisieren
    /// </summary>
    private void InitSourceFieldParams(int sourceCount, int sourceFieldCount)
    {
      String[] enumNames = Enum.GetNames(typeof(SourceFieldParams));

      // Gültigkeitsbereich der Field-Params (Namespace) setzen
      String sourceNames = ToNameSpaceEx(new[] { GLOBAL_NAME_SPACE, SOURCE_CONF, SOURCE, "" });
      // Source Felder
      String sourceNames2 = ToNameSpaceEx(new[] { FIELDS, "" });
      // ToNameSpaceEx keeps the trailing empty part, so each prefix ends with the delimiter
      // (Eth.http_fetch.sources. and fields.) and the formatted index is appended directly after
      // it.
      string[] indexNames = new string[] { sourceNames, sourceNames2 };

      for (int indexSource = 0; indexSource < sourceCount; indexSource++)
      {
        for (int indexField = 0; indexField < sourceFieldCount; indexField++)
        {
          // Reset per field so each field's nine calls start again at the first enum name.
          Int16 iParam = 0;

          // For source 1 and field 2 the prefixes format to Eth.http_fetch.sources.1 and fields.2,
          // ToNameSpace joins them with unit_ID into Eth.http_fetch.sources.1.fields.2.unit_ID,
          // and the key ends in UnitId.1.2.
          AddIndexParam(FIELD_UNIT_ID, indexNames, new int[] { indexSource, indexField }, "{0:D1}", enumNames[iParam++], typeof(SourceFieldParams));
          AddIndexParam(FIELD_FUNC_CODE, indexNames, new int[] { indexSource, indexField }, "{0:D1}", enumNames[iParam++], typeof(SourceFieldParams));
          AddIndexParam(FIELD_NAME, indexNames, new int[] { indexSource, indexField }, "{0:D1}", enumNames[iParam++], typeof(SourceFieldParams));
          AddIndexParam(FIELD_REG_ADR, indexNames, new int[] { indexSource, indexField }, "{0:D1}", enumNames[iParam++], typeof(SourceFieldParams));
          AddIndexParam(FIELD_NUM_OF_REG, indexNames, new int[] { indexSource, indexField }, "{0:D1}", enumNames[iParam++], typeof(SourceFieldParams));
          AddIndexParam(FIELD_DATA_TYPE, indexNames, new int[] { indexSource, indexField }, "{0:D1}", enumNames[iParam++], typeof(SourceFieldParams));
          AddIndexParam(FIELD_UNIT, indexNames, new int[] { indexSource, indexField }, "{0:D1}", enumNames[iParam++], typeof(SourceFieldParams));
          AddIndexParam(FIELD_REG_ORDER, indexNames, new int[] { indexSource, indexField }, "{0:D1}", enumNames[iParam++], typeof(SourceFieldParams));
          AddIndexParam(FIELD_DEC_FACTOR, indexNames, new int[] { indexSource, indexField }, "{0:D1}", enumNames[iParam++], typeof(SourceFieldParams));
        }
      }

    }

    /// <summary>
    /// Systemparameterhandler initialisieren
    /// </summary>
    private void InitSystemParams()
    {
      String[] enumNames = Enum.GetNames(typeof(SystemParams));

      // Gültigkeitsbereich der System-Params (Namespace) setzen
      String nameSpace = ToNameSpace(new[] { GLOBAL_NAME_SPACE, SYSTEM_CONF });

      Int16 iParam = 0;
      // Names become Eth.System.IpAddr, Eth.System.SubnetMask and so on; each call consumes the
      // next enum name, binding this order to SystemParams.
      AddParam(nameSpace, IP_ADR, enumNames[iParam++], typeof(SystemParams));
      AddParam(nameSpace, SUBNET_MASK, enumNames[iParam++], typeof(SystemParams));
      AddParam(nameSpace, GATEWAY, enumNames[iParam++], typeof(SystemParams));
      AddParam(nameSpace, DHCP, enumNames[iParam++], typeof(SystemParams));
      AddParam(nameSpace, DNS1, enumNames[iParam++], typeof(SystemParams));
      AddParam(nameSpace, DNS2, enumNames[iParam++], typeof(SystemParams));
      AddParam(nameSpace, SAVED_ENERGY, enumNames[iParam++], typeof(SystemParams));
    }

    /// <summary>
    /// Gatewayparameterhandler initialisieren
    /// </summary>
    private void InitGatewayParams(int index)
    {
      String[] enumNames = Enum.GetNames(typeof(GatewayParams));
      // Gültigkeitsbereich der Field-Params (Namespace) setzen
      String nameSpace = ToNameSpace(new[] { GLOBAL_NAME_SPACE, SOURCE_CONF, REFLECTION, FIELDS });

      int iParam = 0;
      // Index 3 gives Eth.http_fetch.reflection.fields.3.factor, keyed by the GatewayParams type,
      // 3 and Factor.
      AddDecIndexParam(nameSpace, FACTOR, "", index, 1, enumNames[iParam++], typeof(GatewayParams));
    }
    
    /// <summary>
    /// Zählerstandparameterhandler initialisieren
    /// </summary>
    private void InitSrcAccuParams()
    {
      String[] enumNames = Enum.GetNames(typeof(SrcAccuParams));

      // Gültigkeitsbereich der Field-Params (Namespace) setzen
      String nameSpace = ToNameSpace(new[] { GLOBAL_NAME_SPACE, SOURCE_CONF, ACCU, OFFSETS });

      int iParam = 0;
      AddParam(nameSpace, ETOTAL, enumNames[iParam++], typeof(SrcAccuParams));
      // etotal sits one level deeper, so the namespace is rebuilt before the second parameter,
      // giving Eth.http_fetch.accu.offsets.etotal and Eth.http_fetch.accu.observeenergy.
      nameSpace = ToNameSpace(new[] { GLOBAL_NAME_SPACE, SOURCE_CONF, ACCU });
      // iParam is already 1 here, which selects ObserveEnergy.
      AddParam(nameSpace, OBSERVE_ENERGY, enumNames[iParam], typeof(SrcAccuParams));
    }

    /// <summary>
    /// Compares lower-cased text, so TRUE and False decode. Any other text, including padded text
    /// such as " true", leaves decodedVal false and returns false. A null boolVal throws
    /// NullReferenceException at ToLower.
    /// </summary>
    public static bool DecodeBool(String boolVal, out Boolean decodedVal)
    {
      decodedVal = false;
      Boolean success = true;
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
        success = false;
      }
      return success;
    }

    /// <summary>
    /// Returns the constants unchanged, so its output always decodes back through DecodeBool.
    /// </summary>
    public static String EncodeBool(Boolean boolVal)
    {
      if (boolVal == true)
      {
        return VAL_TRUE;
      }
      else
      {
        return VAL_FALSE;
      }
    }

    
    #endregion
  }

  /// <summary>
  /// The port table is a private static array reached only through the get-only indexer and Length,
  /// so callers can read entries but not replace them, and every instance sees the same five
  /// values.
  /// </summary>
  public class EthServerPorts
  {
    private static readonly Int32[] _serverPorts = new Int32[] { 21, 23, 80, 8000, 8100 };

    public Int32 this[Int32 index]
    {
      get
      {
        // Negative or too-large indices reach the explicit IndexOutOfRangeException; with five
        // entries, index 5 throws.
        if (index >= 0 && index < _serverPorts.Length)
        {
          return _serverPorts[index];
        }
        throw new IndexOutOfRangeException();
      }
    }

    public Int32 Length
    {
      get
      {
        return _serverPorts.Length;
      }
    }
  }
}
