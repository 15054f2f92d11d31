namespace DALNOVAN.CmdInterface.CPU
{
    using System;

    /// <summary>
    /// Admin param values.
    /// </summary>
    internal class XC4AdminParamValues
    {
        #region Constants


        /// <summary>
        /// token delimiter
        /// </summary>
        public const string DELIMITER = ".";

        /// <summary>
        /// string token
        /// </summary>
        public const string STRING_TOKEN = "\"";

        /// <summary>
        /// false value
        /// </summary>
        public const string VAL_FALSE = "false";

        /// <summary>
        /// true value
        /// </summary>
        public const string VAL_TRUE = "true";


        /// <summary>
        /// token delimiter
        /// </summary>
        public const char TXT_NUM_CELL_DELIMITTER = ';';

        /// <summary>
        /// token not used
        /// </summary>
        public const string TXT_NUM_CELL_NOT_USE = "X";

        /// <summary>
        /// token for date
        /// </summary>
        public const string TXT_NUM_CELL_DATE = "D";

        /// <summary>
        /// token for time
        /// </summary>
        public const string TXT_NUM_CELL_TIME = "T";

        /// <summary>
        /// token for intensity
        /// </summary>
        public const string TXT_NUM_CELL_INTENSITY = "I";

        /// <summary>
        /// token for verbosity
        /// </summary>
        public const string TXT_NUM_CELL_VERBOSE = "v";

        /// <summary>
        /// token for extended temperature
        /// </summary>
        public const string TXT_NUM_CELL_TEMPERATURE_EXT = "S";

        /// <summary>
        /// token for extended humidity
        /// </summary>
        public const string TXT_NUM_CELL_HUMIDITY_EXT = "s";

        /// <summary>
        /// token for relay device
        /// </summary>
        public const string TXT_NUM_CELL_RELAY_DEVICE = "r";

        /// <summary>
        /// token for temperature
        /// </summary>
        public const string TXT_NUM_CELL_TEMPERATURE = "t";

        /// <summary>
        /// token for humidity
        /// </summary>
        public const string TXT_NUM_CELL_HUMIDITY = "f";


        /// <summary>
        /// All valid tokens for num cells textfield
        /// </summary>
        public static readonly string[] USED_NUM_CELL_TOKENS =
            {
                TXT_NUM_CELL_NOT_USE, 
                TXT_NUM_CELL_NOT_USE.ToLower(),
                TXT_NUM_CELL_DATE,
                TXT_NUM_CELL_TIME,
                TXT_NUM_CELL_VERBOSE,
                TXT_NUM_CELL_TEMPERATURE_EXT,
                TXT_NUM_CELL_HUMIDITY_EXT,
                TXT_NUM_CELL_INTENSITY, 
                TXT_NUM_CELL_RELAY_DEVICE, 
                TXT_NUM_CELL_TEMPERATURE,
                TXT_NUM_CELL_HUMIDITY
            };

        #endregion
    }
}
