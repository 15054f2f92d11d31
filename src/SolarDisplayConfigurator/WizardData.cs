/*
 * Holds the wizard's shared state: static file paths, port numbers, timeouts and defaults used by
 * the display channel code, plus per-session selections such as the interface type, display list
 * and value arrays. The static constructor fixes every log and config path once, under the user's
 * local application-data folder and optionally in a subfolder from XCAFactory.GetOptionInfo.
 * CreateBaseAppDataPath creates that folder. VirtualDisplay builds a fresh simulated device from
 * DispInterface on every read, so DispInterface must first be set to Ethernet or RS232.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using DALNOVAN.AppData;
using DALNOVAN.CmdInterface;
using DALNOVAN.Config.Converter;
using DALNOVAN.IO;

namespace SolarDisplayConfigurator
{
    public class WizardData
    {
        public static readonly Color ForeColorDisabled = Color.FromArgb(120, 120, 120);  
        public static readonly Color BackColorDisabled = Color.FromArgb(220, 220, 220);

        public const string DISP_BATCH_FILE_EXT = "soc";

        /// <summary>
        /// The default brightness of 50 lies within the 1 to 75 range given by the minimum and
        /// maximum defaults.
        /// </summary>
        public const int DEF_BRIGHTNESS = 50;

        public const int DEF_MIN_BRIGHTNESS = 1;
        public const int DEF_MAX_BRIGHTNESS = 75;

        public const bool DEF_BRIGHTNESS_CTRL = true;

        public const string SETTINGS_FILE = "Config.log";
        public static readonly string SETTINGS_FILE_PATH;
        public const string ERR_LOG_FILE = "Error.log";
        public static readonly string ERR_LOG_FILE_PATH;
        public const string CONFIG_FILE_CPU = "Cpu.log";
        public static readonly string CONFIG_FILE_CPU_PATH;
        public const string CONFIG_FILE_ETH = "Eth.log";
        public static readonly string CONFIG_FILE_ETH_PATH;
        public const string PARAM_LOG_FILE = "Param.log";
        public static readonly string PARAM_LOG_FILE_PATH;
        public const string SER_SCANNER_LOG_FILE = "SerScan.log";
        public static readonly string SER_SCANNER_LOG_FILE_PATH;
        public const string ETH_SCANNER_LOG_FILE = "EthScan.log";
        public static readonly string ETH_SCANNER_LOG_FILE_PATH;

        /// <summary>
        /// Runs once before any static member is used. All seven paths share the same directory,
        /// which CreateBaseAppDataPath relies on.
        /// </summary>
        static WizardData()
        {
            // Use the local user application data directory for configuration files etc.
            string local = System.Windows.Forms.Application.LocalUserAppDataPath;

            // Add Variant Optioninfo string to path
            if (SafetyDisplayConfigurator.XCAFactory.GetOptionInfo() != string.Empty)
            {
                // A non-empty option string inserts one subfolder between the data folder and
                // every file name.
                local = Path.Combine(local, SafetyDisplayConfigurator.XCAFactory.GetOptionInfo());
            }
       
            CONFIG_FILE_CPU_PATH = Path.Combine(local, CONFIG_FILE_CPU);
            CONFIG_FILE_ETH_PATH = Path.Combine(local, CONFIG_FILE_ETH);       
            SETTINGS_FILE_PATH = Path.Combine(local, SETTINGS_FILE);
            ERR_LOG_FILE_PATH = Path.Combine(local, ERR_LOG_FILE);
            PARAM_LOG_FILE_PATH = Path.Combine(local, PARAM_LOG_FILE);
            SER_SCANNER_LOG_FILE_PATH = Path.Combine(local, SER_SCANNER_LOG_FILE);
            ETH_SCANNER_LOG_FILE_PATH = Path.Combine(local, ETH_SCANNER_LOG_FILE);
        }

        /// <summary>
        /// Mutable static flag read by EthDisplay.IsUdpConfigAvailable; once it is set true, every
        /// scanned Ethernet display falls back to TCP.
        /// </summary>
        public static bool DisableUdpConfig = false;

        public const int UDP_BROADCAST_RXPORT = 20100; // Broadcast remote port
        public const int UDP_BROADCAST_TXPORT = 20000; // Broadcast local port

        public const int TCP_PORT_TUNNEL = 8100;
        public const int TCP_PORT_ETH_CONFIG = 8000;        
        // UDP-Ports for configuration via ethernet (firmware 3.1 beta) 
        public const int UDP_CONFIG_ETH_RXPORT = 20210;        // ETH: Remote port
        /// <summary>
        /// Each UDP pair is a remote port and a local port. EthDisplay assigns the Rx value to
        /// RxPort and the Tx value to TxPort.
        /// </summary>
        public const int UDP_CONFIG_ETH_TXPORT = 20200;        // ETH: Local port

        public const int UDP_CONFIG_CPU_RXPORT = 20230;        // CPU: Remote port 
        public const int UDP_CONFIG_CPU_TXPORT = 20220;        // CPU: Local port
        
        /// <summary>
        /// These receive-continue timeouts are passed to SerialCom, TcpClientCom and
        /// UdpBroadcastCom respectively by SerialDisplay and EthDisplay.
        /// </summary>
        public const int SER_RX_CONTINUE_TOUT = 5000;          // Serial receive continue timeout
        public const int TCP_RX_CONTINUE_TOUT = 21000;         // Larger than inactivity timeout on XC4Platform
        public const int UDP_RX_CONTINUE_TOUT = 20000;         // Should be mostly same time as the TCP-inactivity timeout time on XC4Platform

        public XC4GlobalParams XC4GlobalParams { get; set; }

        // Attention: Order depends on the corresponding image lists 
        public DisplayInterfaceType DispInterface { get; set; }

        public XCAConfigModeType ConfigMode { get; set; }

        public List<DisplayDevice> DisplayList { get; set; }

        /// <summary>
        /// Computed property: each read creates a new display, so changes made to one instance are
        /// not seen on the next read. It throws NotImplementedException while DispInterface is
        /// None, which is its value after construction.
        /// </summary>
        public DisplayDevice VirtualDisplay => this.CreateVirtualDisplay();

        public NetworkParam NetworkParameter { get; set; }

        public XCADisplayType DisplayType { get; set; }

        public BrightnessParam BrightnessParameter { get; set; }

        public StandbyParam StandbyParameter { get; set; }

        public DisplayData DisplayData { get; set; }

        public RelayDevice RelayDevice { get; set; }

        public Temperature[] TempValues { get; set; }
        public Humidity[] HumidityValues { get; set; }
        public DateTimeValue TimeValue { get; set; }
        public DateTimeValue DateValue { get; set; }
        public VerboseValue[] VerboseValues { get; set; }
        public IntensityValue[] IntensityValues { get; set; }

        public Temperature[] TempValuesExt { get; set; }
        public Humidity[] HumidityValuesExt { get; set; }
        
        public WizardData()
        {
            this.DispInterface = DisplayInterfaceType.None;
            this.ConfigMode = XCAConfigModeType.None;
        }

        /// <summary>
        /// Returns true when at least one value set is present; IntensityValues
        /// is not checked.
        /// </summary>
        public bool HasConfigurableValues()
        {
            // Each check only sets the flag, so their order does not matter. Arrays count only
            // when non-empty, while TimeValue and DateValue count as soon as they are non-null.
            bool isConfigurable = false;

            // Test Display Storage                 
            if (this.TempValues != null && this.TempValues.Length > 0) { isConfigurable = true; }
            if (this.HumidityValues != null && this.HumidityValues.Length > 0) { isConfigurable = true; }

            // Test Display Storage Extension                 
            if (this.TempValuesExt != null && this.TempValuesExt.Length > 0) { isConfigurable = true; }
            if (this.HumidityValuesExt != null && this.HumidityValuesExt.Length > 0) { isConfigurable = true; }

            if (this.TimeValue != null) { isConfigurable = true; }
            if (this.DateValue != null) { isConfigurable = true; }

            // Test Display Configuration                
            if (this.VerboseValues != null && this.VerboseValues.Length > 0) { isConfigurable = true; }
            
            return isConfigurable;
        }
      
        #region Display Device

        /// <summary>
        /// Virtual detection makes SerialDisplay.GetComChannel return a FileCom, so COM1 and 14400
        /// are stored but not opened. If the virtualCpuVer setting is null, VerCpu falls back to
        /// the version text "Virtual Display".
        /// </summary>
        private DisplayDevice CreateSerialVirtualDisplay()
        {
            SerialDisplay display = new SerialDisplay(
                "Virtual Display",
                "COM1",
                14400,
                true,
                DispDetectionType.Virtual);

            display.VerCpu = SafetyDisplayConfigurator.Properties.Settings.Default.virtualCpuVer;

            return display;
        }

        private DisplayDevice CreateEthVirtualDisplay()
        {
            // The loopback address and the standard tunnel and config ports fill the network
            // fields, with empty gateway, DNS and MAC. Because the device is Virtual, it is served
            // by FileCom, so none of these values reach a socket.
            EthDisplay display = new EthDisplay(
                "Virtual Device",
                "127.0.0.1",
                "255.0.0.0",
                TCP_PORT_TUNNEL,
                TCP_PORT_ETH_CONFIG,
                "",
                "",
                "",
                "",
                false,
                true,
                DispDetectionType.Virtual);

            display.VerCpu = SafetyDisplayConfigurator.Properties.Settings.Default.virtualCpuVer;
            display.VerEth = SafetyDisplayConfigurator.Properties.Settings.Default.virtualEthVer;

            return display;
        }

        /// <summary>
        /// Ethernet and RS232 select the matching simulated device; None or any other value throws
        /// NotImplementedException.
        /// </summary>
        private DisplayDevice CreateVirtualDisplay()
        {
            switch (this.DispInterface)
            {
                case DisplayInterfaceType.Ethernet:
                    return this.CreateEthVirtualDisplay();
                case DisplayInterfaceType.RS232:
                    return this.CreateSerialVirtualDisplay();
                case DisplayInterfaceType.None:                
                default:
                    throw new NotImplementedException();
            }
        }

        #endregion Display Device

        #region Directories

        /// <summary>
        /// Creates the folder holding CONFIG_FILE_CPU_PATH, which is the folder of every path
        /// above. Any exception is swallowed, so callers get no sign that creation failed.
        /// </summary>
        public static void CreateBaseAppDataPath()
        {
            // Test path for config file
            try
            {
                string path = Path.GetDirectoryName(WizardData.CONFIG_FILE_CPU_PATH);
                if (Directory.Exists(path) == false)
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch(Exception)
            {
            }
        }

        #endregion Directories     
    }    
}
