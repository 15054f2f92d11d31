using System.Globalization;

namespace DALNOVAN.Config.Converter
{
    /// <summary>
    /// Checks parameter values typed in by the user before they go to the device.
    /// </summary>
    internal static class CmdParser
    {
        /// <summary>
        /// True for a dotted IPv4 address: four parts of digits only, each 0 to 255, for example
        /// "192.168.0.10"; "192.168.0", "192.168.0.256" and "" give false.
        /// </summary>
        public static bool ParseIpAddress(string ipAddress)
        {
            string[] parts = ipAddress.Split('.');
            if (parts.Length != 4)
                return false;

            foreach (string part in parts)
            {
                byte value;
                if (!byte.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out value))
                    return false;
            }
            return true;
        }
    }
}
