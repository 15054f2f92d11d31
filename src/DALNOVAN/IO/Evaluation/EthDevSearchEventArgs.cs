/*
 * Event data for a device found by the Ethernet search. It adds the device's network settings,
 * firmware versions, ports, flags, ID number and device type to the base info and address; every
 * property is settable only by subclasses.
 */
namespace DALNOVAN.IO.Evaluation
{
    abstract class EthDevSearchEventArgs : BroadcastDevResponseEventArgs
    {
        public string SubnetMask { get; protected set; }
        public string MacAdr { get; protected set; }
        public string VerEth { get; protected set; }
        public string VerCpu { get; protected set; }
        public int TcpPortTunnel { get; protected set; }
        public int TcpPortEthConfig { get; protected set; }
        public string Gateway { get; protected set; }
        public string Dns1 { get; protected set; }
        public string Dns2 { get; protected set; }
        public bool DHCP { get; protected set; }
        public bool AmbientEnabled { get; protected set; }
        public int DevId { get; protected set; }
        public string DevType { get; protected set; }

        public EthDevSearchEventArgs()
        {

        }
    }
}
