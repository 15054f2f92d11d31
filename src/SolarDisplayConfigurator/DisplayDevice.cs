/*
 * Models a detected or simulated display and picks the communication channel used to reach it. The
 * abstract base stores the version text, the detection kind, the ambient flag and the size
 * parameters. SerialDisplay and EthDisplay override GetComChannel to map a ComMode to a serial
 * port, a TCP client, a UDP broadcast or a file channel. Devices whose Detection is Virtual get a
 * FileCom on the log paths built in WizardData for the modes they support, so no hardware is
 * touched. For Ethernet devices the TCP-or-UDP choice also depends on VerEth, which must be
 * assigned before GetComChannel for UDP to be considered.
 */
using System;
using DALNOVAN.IO;
using DALNOVAN.Config.Converter;
using DALNOVAN.Evaluation;

namespace SolarDisplayConfigurator
{
    /// <summary>
    /// Display Data for UI and navigation purpose
    /// Every display interface has a derived class
    /// </summary>
    public abstract class DisplayDevice
    {
        public string Version { get; private set; }
        public DispDetectionType Detection { get; private set; }
        public bool AmbientEnabled { get; private set; }
        public DispSizeParam DispSize { get; set; }

        public DisplayDevice(string version, bool ambientEnabled, DispDetectionType detection)
        {
            this.Version = version;
            this.Detection = detection;
            this.AmbientEnabled = ambientEnabled;
            // DispSize starts as a default DispSizeParam, so it is non-null after construction;
            // its public setter can still replace it.
            this.DispSize = new DispSizeParam();
        }

        /// <summary>
        /// Plain virtual property that stays null until assigned. SerialDisplay overrides it to
        /// fall back to Version; EthDisplay does not.
        /// </summary>
        public virtual string VerCpu { get; set; }

        /// <summary>
        /// The base case returns null for every mode, meaning no channel. Callers must handle null,
        /// which the subclasses also return for unsupported modes.
        /// </summary>
        public virtual IComChannel GetComChannel(ComMode comMode)
        {
            return null;
        }
    }

    public class SerialDisplay : DisplayDevice
    {
        private string _comPort;
        private int _baudRate;

        public string ComPort => this._comPort;
        public int BaudRate => this._baudRate;

        public SerialDisplay(string version, string comPort, int baudRate, bool ambientEnabled, DispDetectionType detection):base(version, ambientEnabled, detection)
        {
            this._comPort = comPort;
            this._baudRate = baudRate;
        }

        public override IComChannel GetComChannel(ComMode comMode)
        {
            // Eth and None have no serial counterpart, so they yield null before Detection is even
            // checked.
            if(comMode != ComMode.Cpu)
            {
                return null;
            }

            // A real device gets a SerialCom on the stored port and baud rate. A virtual one
            // writes to the CPU log file instead, so its port and baud values are not used.
            if (this.Detection != DispDetectionType.Virtual)
            {
                return new SerialCom
                {
                    PortName = this.ComPort,
                    BaudRate = this.BaudRate,
                    RxContinueTout = WizardData.SER_RX_CONTINUE_TOUT
                };
            }
            else
            {
                return new FileCom { FilePath = WizardData.CONFIG_FILE_CPU_PATH };
            }          
        }

        public override string VerCpu
        { 
            // Falls back to Version when nothing was assigned. For example, a SerialDisplay built
            // with version "Virtual Display" and a null VerCpu returns "Virtual Display".
            get { return base.VerCpu != null ? base.VerCpu : this.Version;  } 
            set { base.VerCpu = value; } 
        }

    }

    public class EthDisplay : DisplayDevice
    {
        private string _ipAdr;
        private string _subnetMask;
        private int _portTunnel;
        private int _portConfig;
        private string _gateway;
        private string _dns1;
        private string _dns2;
        private string _macAdr;
        private bool _dhcp;

        public string IpAdr => this._ipAdr;
        public string SubnetMask => this._subnetMask;
        public int PortTunnel => this._portTunnel;
        public int PortConfig => this._portConfig;
        public string Gateway => this._gateway;
        public string Dns1 => this._dns1;
        public string Dns2 => this._dns2;
        public string MacAdr => this._macAdr;
        public bool Dhcp => this._dhcp;

        /// <summary>
        /// Ethernet-side version text, assigned after construction. IsUdpConfigAvailable passes it
        /// to the version checker with "3.1.0", and while it is null UDP is never chosen.
        /// </summary>
        public string VerEth { get; set; } 

        public BroadcastDevResponseEventArgs ScannedData { get; set; }

        public EthDisplay(string version, string ipAdr, string subnetMask, int portTunnel, int portConfig, string gateway, string dns1, string dns2, string macAdr, bool dhcp, bool ambientEnabled, DispDetectionType detection) : base(version, ambientEnabled, detection)
        {
            this._ipAdr = ipAdr;
            this._subnetMask = subnetMask;
            this._portTunnel = portTunnel;
            this._portConfig = portConfig;
            this._gateway = gateway;
            this._dns1 = dns1;
            this._dns2 = dns2;
            this._dhcp = dhcp;
            this._macAdr = macAdr;
        }

        /// <summary>
        /// Chooses by Detection first: non-virtual devices use UDP when IsUdpConfigAvailable allows
        /// it and TCP otherwise, while virtual devices use files. Within each branch, ComMode.Cpu
        /// and ComMode.Eth select different ports or paths, and ComMode.None returns null.
        /// </summary>
        public override IComChannel GetComChannel(ComMode comMode)
        {
            if (this.Detection != DispDetectionType.Virtual)
            {
                if (this.IsUdpConfigAvailable() == false)
                {
                    TcpClientCom tcpCom = new TcpClientCom
                    {
                        IpAddress = this.IpAdr                       
                    };
                    tcpCom.RxContinueTout = WizardData.TCP_RX_CONTINUE_TOUT;

                    // Cpu goes through the device's tunnel port and Eth through its config port,
                    // both on the same IpAdr and with the same timeout.
                    switch (comMode)
                    {
                        case ComMode.Cpu:
                            tcpCom.Port = this.PortTunnel;
                            return tcpCom;
                        case ComMode.Eth:
                            tcpCom.Port = this.PortConfig;                            
                            return tcpCom;
                        case ComMode.None:
                        default:
                            return null;
                    }
                }
                else
                {
                    // The UDP channel addresses the device by MacAdr and uses fixed port pairs
                    // from WizardData, not the device's own tunnel or config ports.
                    SolarDisplayConfigurator.DALNOVAN.IO.UdpBroadcastCom udpCom = new SolarDisplayConfigurator.DALNOVAN.IO.UdpBroadcastCom
                    {
                        MacAddr = this.MacAdr
                    };
                    udpCom.RxContinueTout = WizardData.UDP_RX_CONTINUE_TOUT;

                    switch (comMode)
                    {
                        case ComMode.Cpu:
                            udpCom.RxPort = WizardData.UDP_CONFIG_CPU_RXPORT;  // Remote-Port
                            udpCom.TxPort = WizardData.UDP_CONFIG_CPU_TXPORT;  // Local-Port                            
                            return udpCom;
                        case ComMode.Eth:
                            udpCom.RxPort = WizardData.UDP_CONFIG_ETH_RXPORT;  // Remote-Port
                            udpCom.TxPort = WizardData.UDP_CONFIG_ETH_TXPORT;  // Local-Port
                            return udpCom;
                        case ComMode.None:
                        default:
                            return null;
                    }
                }
            }
            else
            {
                // Virtual devices map Cpu to CONFIG_FILE_CPU_PATH and Eth to CONFIG_FILE_ETH_PATH.
                FileCom fileCom = new FileCom();
                switch (comMode)
                {
                    case ComMode.Cpu:
                        fileCom.FilePath = WizardData.CONFIG_FILE_CPU_PATH;
                        return fileCom;
                    case ComMode.Eth:
                        fileCom.FilePath = WizardData.CONFIG_FILE_ETH_PATH;
                        return fileCom;
                    case ComMode.None:
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// UDP is allowed only for Scanned devices whose non-null VerEth the version checker
        /// accepts against "3.1.0". After that, either the user setting disableUdpConfig or the
        /// static WizardData.DisableUdpConfig turns a positive result back to false. Any other
        /// Detection value therefore leads GetComChannel to TCP.
        /// </summary>
        private bool IsUdpConfigAvailable()
        {
            if(this.Detection != DispDetectionType.Scanned)
            {
                return false;
            }

            XC4VersionChecker versionChecker = new XC4VersionChecker(".");
            bool isAvailable = false;

            if(this.VerEth != null)
            {
                isAvailable = versionChecker.Check(this.VerEth, "3.1.0");
            }

            // Disable UDP access from user interface
            if (isAvailable == true && SafetyDisplayConfigurator.Properties.Settings.Default.disableUdpConfig == true)
            {
                isAvailable = false;
            }

            // Disable UDP access    
            if (isAvailable == true && WizardData.DisableUdpConfig == true)
            {
                isAvailable = false;
            }

            return isAvailable;
        }
    }
}
