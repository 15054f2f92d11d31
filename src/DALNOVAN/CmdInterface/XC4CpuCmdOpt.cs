/*
 * Constant command keywords and small enums used when composing CPU commands: a prefix string,
 * system argument names that begin with that prefix, S0 energy, counter and setup keywords,
 * parameter value kinds and output target names.
 */
using System;

namespace DALNOVAN.CmdInterface
{
    internal static class XC4CpuCmdPrefixArgs
    {
        public const string DelPrefix = ".";
    }

    internal static class XC4CpuCmdSysArgs
    {
        public const string EnableAmbient = ".EnableAmbient";
        public const string IdNumber      = ".IdNumber";
    }

    internal static class XC4CpuCmdS0Args
    {
        public const string Energy      = "energy";
        public const string EnergyReset = "reset";
        public const string EnergyWrite = "write";
        public const string EnergyRead  = "read";
        public const string Counter     = "counter";
        public const string Setup       = "setup";
    }

    public enum XC4ParamType { Int, Bool, String };

    internal static class XC4CpuCmdShowArgs
    {
        public const string Out = "Out";
        public const string Rdr = "Rdr";
    }

    public enum BrightnessAutoMode
    {
        /// <summary>
        /// A third mode, rc5, sits beside False and True, so this setting does not fit in a plain
        /// bool.
        /// </summary>
        False, True, rc5
    };
}
