/*
 * Integer codes for auto-record options in three separate groups: channel modes 0–3, S0 counter
 * modes 0–1 and calc record kinds 0–1. Values repeat across groups, so a code only means something
 * together with its group.
 */
namespace DALNOVAN.Config.Builder
{
    internal static class XCACpuParamsDefAutoRecord
    {
        public const int CHANNEL_COUNTER = 0;
        public const int CHANNEL_COUNTER_RECORD = 1;
        public const int CHANNEL_MANUAL_RECORD = 2;
        public const int CHANNEL_CALC_RECORD = 3;
        public const int S0_COUNTER_RECORD = 0;
        public const int S0_COUNTER_NO_RESET = 1;
        public const int FIX_CALC_RECORD = 0;
        public const int ARITHMETIC_CALC_RECORD = 1;
    }
}
