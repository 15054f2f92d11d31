/*
 * Holds the fixed argument strings passed after CPU commands (admin, echo, prefix, reset, save,
 * show and sys) and the BrightnessAutoMode values. The static classes hold only constants and have
 * no behavior.
 */
using DALNOVAN.Config.Builder;
using DALNOVAN.Config.Converter;
using DALNOVAN.IO;

namespace DALNOVAN.CmdInterface.CPU
{
    public enum BrightnessAutoMode
    {
        False,
        True,
        rc5,
        rc
    }


    static class XC4CpuCmdAdminArgs
    {
        public const string Enter = "<ADMIN_PASSWORD>";
        public const string Leave = "off";
    }

    static class XC4CpuCmdEchoArgs
    {  
        public const string On = "on";
        public const string Off = "off";
    }

    static class XC4CpuCmdPrefixArgs
    {
        public const string DelPrefix = ".";
    }

    static class XC4CpuCmdResetArgs
    {
        public const string userRst = "usr";
    }

    static class XC4CpuCmdSaveArgs
    {
        /// <summary>
        /// Persist and Discard use the same "on" and "off" text as the echo arguments.
        /// </summary>
        public const string Persist = "on";
        public const string Discard = "off";
    }

    static class XC4CpuCmdShowArgs
    {
        public const string Out = "Out";
        public const string Rdr = "Rdr";
    }

    static class XC4CpuCmdSysArgs
    {
        /// <summary>
        /// The sys setting names begin with ".", the same text as XC4CpuCmdPrefixArgs.DelPrefix.
        /// </summary>
        public const string EnableAmbient = ".EnableAmbient";
        public const string IdNumber = ".IdNumber";
    }
}
