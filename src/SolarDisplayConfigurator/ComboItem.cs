using System.Windows.Forms.VisualStyles;

namespace SolarDisplayConfigurator
{
    public enum ComMode
    {
        Cpu, Eth
    }

    public enum XCAConfigModeType
    {
        Configuration,
        Brightness,
        Value,
        None
    }

    public enum DisplayInterfaceType
    {
        Ethernet,
        RS232,
        None
    }

    public enum DispDetectionType
    {
        Scanned,
        Virtual,
        Manual
    }

}
