using System;

namespace SolarDisplayConfigurator
{
    /// <summary>
    /// Reads the program's command line.
    /// </summary>
    internal static class CmdLineParser
    {
        /// <summary>
        /// The file named after "/f", or "" when there is none.
        /// </summary>
        public static string GetOpenFile()
        {
            string[] args = Environment.GetCommandLineArgs();
            for (int i = 1; i < args.Length - 1; i++)
            {
                if (string.Equals(args[i], "/f", StringComparison.OrdinalIgnoreCase))
                    return args[i + 1];
            }
            return "";
        }
    }
}
