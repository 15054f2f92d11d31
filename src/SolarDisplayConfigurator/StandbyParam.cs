/*
 * Standby window settings: an enable flag plus integer start and end times.
 */
using SolarDisplayConfigurator;

namespace SolarDisplayConfigurator
{
    public class StandbyParam
    {
        public bool Enabled { get; set; }
        public int StartTimeSec { get; set; }
        public int EndTimeSec { get; set; }
    }
}
