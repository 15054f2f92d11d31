/*
 * Holds the XCA CPU's channel numbers and S0 defaults, and maps counter channels to S0 counter
 * indexes for the display converters that set up S0 counters.
 */
using System;

namespace DALNOVAN.Config.Builder
{
    /// <summary>
    /// Channel and parameter definitions of the XCA CPU
    /// </summary>
    static class XCACpuParamsDef
    {
        public const int CHANNEL_FIX_VALUE = -1;
        public const int CHANNEL_COUNTER = 0;
        public const int CHANNEL_COUNTER_EXT_RESET_1 = 1;
        public const int CHANNEL_COUNTER_EXT_RESET_2 = 2;
        public const int CHANNEL_TEMPERATURE = 7;
        public const int CHANNEL_HUMIDITY = 6;
        public const int CHANNEL_DATE = 10;
        public const int CHANNEL_TIME = 11;
        public const int CHANNEL_POWER_0 = 8;
        public const int CHANNEL_POWER_1 = 9;

        private const int S0_COUNTER_EXT_RESET = 0;
        private const int S0_COUNTER_VAR_EXT_RESET = 1;

        public const int S0_SCF = 1;
        public const int S0_SHIFT = 0;
        public const int ENERGY_MULT = 1000;

        /// <summary>
        /// Maps a counter channel to the index of the S0 counter
        /// </summary>
        public static int CounterIndex(int counterChannel)
        {
            // Channel 1 maps to counter 0, and channels 2 and 0 share counter 1. Any other channel
            // throws, for example the fixed-value channel -1 or the temperature channel 7.
            if (counterChannel == CHANNEL_COUNTER_EXT_RESET_1)
            {
                return 0;
            }

            if (counterChannel == CHANNEL_COUNTER_EXT_RESET_2 || counterChannel == CHANNEL_COUNTER)
            {
                return 1;
            }

            throw new ArgumentOutOfRangeException();
        }
    }
}
