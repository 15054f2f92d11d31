/*
 * Enums for communication mode, XCA configuration mode, display interface type and how a display
 * was detected. Every one except DispDetectionType ends in None.
 */
using System.Windows.Forms.VisualStyles;

namespace SolarDisplayConfigurator
{
    public enum ComMode
    {
        Cpu, Eth, None
    }

    public enum XCAConfigModeType
    {
        Configuration,
        Brightness,
        Value,
        Archive,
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
