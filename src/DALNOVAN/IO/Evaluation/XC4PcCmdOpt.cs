/*
 * Declares the device type selectors, including All and Extern, a contract that parses a broadcast
 * response string into event data, and the error kinds for a settings file parser.
 */
namespace DALNOVAN.IO.Evaluation
{
    public enum XC4DeviceType { Solar_0, Solar_1, XCA_0, XCA_1, S0_GTY,
        Display,
        /// <summary>
        /// All devices
        /// </summary>
        All,
        Extern
    };

    internal interface IBroadcastDevResponseParser
    {
        bool Parse(string broadcastResponse);
        BroadcastDevResponseEventArgs Response { get; }
    }

    internal enum SettingsFileParserErr { NoCpuSection, NoEthSection, NoSection };
}
