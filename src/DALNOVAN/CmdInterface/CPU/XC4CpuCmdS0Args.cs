/*
 * String arguments for S0 commands: energy with its reset, write and read sub-arguments, plus
 * counter and setup.
 */
using DALNOVAN.IO;

namespace DALNOVAN.CmdInterface.CPU
{
    static class XC4CpuCmdS0Args
    {
        public const string Energy = "energy";
        public const string EnergyReset = "reset";
        public const string EnergyWrite = "write";
        public const string EnergyRead = "read";

        public const string Counter = "counter";

        public const string Setup = "setup";
    }
}
