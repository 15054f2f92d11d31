/*
 * Holds the constants for CPU user parameters and a few static helpers that convert strings and
 * booleans to and from the text form those parameters use. EncodeStringEx wraps a value in double
 * quotes and DecodeStringEx strips them again, which restores any value that has no quotes at its
 * own ends. EncodeString instead marks an empty value with two single quotes. DecodeBool and
 * EncodeBool map between bool and the "true"/"false" literals, and IsHexVal tests for a
 * 0x-prefixed hex literal. The class keeps no state: every member is a constant or a static
 * method.
 */
using System;
using System.Text.RegularExpressions;

using DALNOVAN.CmdInterface;

namespace DALNOVAN.CmdInterface.CPU
    {
    ////////////////////////////////////////////////////////////////////////////////
    //
    // Values and helpers for DALNOVAN CPU user parameters.
    // 
    // 
    internal class XC4UserParamValues
        {
        // READER_TYPE
        public const int READER_TYPE_S0                  =  0;
        public const int READER_TYPE_FIXED_VALUE_POSITION=  1;
        public const int READER_TYPE_MODBUS              =  4;

        /// <summary>
        /// The characters '0' and space, held as a char array; READER_IGNORE below is a separate
        /// string made of the single quote.
        /// </summary>
        public static readonly char[] READER_DEF_IGNORE =  { '0', ' ' };
        public const int DOT_POSITION_NONE =  255;
        public const int DOT_MASK_NO_DOT   = 0;

        public const int DEF_EXT_BAUDRATE = 9600;
        public const int DEF_INT_BAUDRATE = 38400;

        public const int RS232_PORT      = 0;
        public const int RS485_PORT1     = 1;
        public const int RS485_PORT2     = 2;
        public const int INTERNAL_SER_PORT  = 3;

        public const int DEF_ENERGY_MULT = 1000;


        /// <summary>
        /// EncodeBool writes these literals in lower case, and DecodeBool compares against them
        /// case-insensitively.
        /// </summary>
        public const string VAL_FALSE   = "false";
        public const string VAL_TRUE    = "true";
        /// <summary>
        /// Written as a hex literal, so IsHexVal returns true for it.
        /// </summary>
        public const string VAL_NOT_DEF = "0x80000000";

        public const int CHANNEL_UNDEF = -1;
        /// <summary>
        /// A single double quote, used by EncodeStringEx and DecodeStringEx to bracket a value.
        /// </summary>
        public const string STRING_TOKEN = "\"";

        private const string QUOTE       = "'";
        /// <summary>
        /// The single quote; EncodeString writes it twice to stand for an empty value.
        /// </summary>
        public const string READER_IGNORE = QUOTE;

        public const int S0_COUNTER_MODE_BOTH         = 0;
        public const int S0_COUNTER_MODE_ENERGY_BIAS  = 1;
        public const int S0_COUNTER_MODE_POWER        = 2;
        public const int S0_COUNTER_MODE_ENERGY       = 3;

        public const int TS_MODE_NONE                 = 0;
        public const int TS_MODE_COUNTDOWN_TO_0       = 1;
        public const int TS_MODE_COUNTDOWN_FROM_0     = 2;

        public const int TXT_ATTRB_BRIGHTNESS_0          = 0;
        public const int TXT_ATTRB_BRIGHTNESS_1          = 1;
        public const int TXT_ATTRB_BRIGHTNESS_2          = 2;
        public const int TXT_ATTRB_BRIGHTNESS_3          = 3;
        public const int TXT_ATTRB_BRIGHTNESS_PULSE_0    = 4;
        public const int TXT_ATTRB_BRIGHTNESS_PULSE_1    = 5;
        public const int TXT_ATTRB_BRIGHTNESS_FLASH_0    = 6;
        public const int TXT_ATTRB_BRIGHTNESS_FLASH_1    = 7;
        public const int TXT_ATTRB_BRIGHTNESS_FLASH_2    = 8;
        public const int TXT_ATTRB_PROLOG_EPILOG_OFF     = 9;

        public const int MATHOP_ADD         = 0;
        public const int MATHOP_SUB         = 1;
        public const int MATHOP_MULT        = 2;
        public const int MATHOP_DIV         = 3;
        public const int MATHOP_ADD_WEAK    = 4;
        public const int MATHOP_SUB_WEAK    = 5;
        public const int MATHOP_MIN         = 6;
        public const int MATHOP_MAX         = 7;


        // Modbus.
        public const int MODBUS_REGISTER_OFFSET        = 40000;
        public const int MODBUS_REGISTER_DEF_ASCII     = 50001;

        public const int MODBUS_ASCII_DISABLED         = 0;
        public const int MODBUS_ASCII_FIXED_READER     = 1;
        public const int MODBUS_ASCII_CSV_READER       = 2; // proprietary

        public const int MODBUS_RTU_U16BIT             = 0;
        public const int MODBUS_RTU_16BIT              = 1;
        public const int MODBUS_RTU_U24BIT             = 2;
        public const int MODBUS_RTU_24BIT              = 3;
        public const int MODBUS_RTU_32BIT              = 4;




        // NOTE: "...Ex" versions MUST be used, if a string is read from the display into a programming software.
        // Leading and trailing Quotes are used to mark leading and trailing spaces.
        // TRIM() would remove the leading and trailing spaces.
        public static string EncodeString (string strVal)
        {
            string encodedVal;
            // A null or empty value becomes two single quotes (''). Any other value passes through
            // unchanged, including leading and trailing spaces, which a later trim can therefore
            // still remove.
            if ( strVal == null || strVal.Length == 0)
                encodedVal = READER_IGNORE + READER_IGNORE;
            else
                encodedVal = strVal;
            return encodedVal;
        }
        /// <summary>
        /// Brackets the value in double quotes so leading and trailing spaces are no longer at the
        /// ends of the string: " ab " becomes "\" ab \"", and null or empty becomes a bare pair of
        /// quotes.
        /// </summary>
        public static string EncodeStringEx (string strVal)
        {
            string encodedVal;
            if ( strVal == null || strVal.Length == 0)
                encodedVal = STRING_TOKEN + STRING_TOKEN;
            else
                encodedVal = STRING_TOKEN + strVal + STRING_TOKEN;
            return encodedVal;
        }
        /// <summary>
        /// Trim removes every double quote at either end but keeps the spaces inside them, so "\"
        /// ab \"" gives " ab " and "\"\"" gives an empty string; null also yields an empty string.
        /// </summary>
        public static string DecodeStringEx (string strVal)
        {
            if ( strVal == null )
                return string.Empty;
            // TRIM does not work in cases where leading and trailing strings are because they are defineds as 
            // spaces and need to be displayed on the display.
            return strVal.Trim(STRING_TOKEN.ToCharArray());
        }


        /// <summary>
        /// Accepts "true" or "false" in any letter case, sets decodedVal and returns true. Any
        /// other text returns false and leaves decodedVal false, so only the return value tells a
        /// real false apart from text that could not be read.
        /// </summary>
        public static bool DecodeBool (string boolVal, out bool decodedVal)
            {
            // Preset so the out parameter holds false on every path that does not match "true".
            decodedVal = false;
            bool rv = true;

            if (boolVal.ToLower() == VAL_TRUE.ToLower() )
                {
                decodedVal = true;
                }
            else if (boolVal.ToLower() == VAL_FALSE.ToLower() )
                {
                decodedVal = false;
                }
            else
                {
                rv = false;
                }
            return rv;
            }

        /// <summary>
        /// Inverse of DecodeBool; its output is always one of the two literals that DecodeBool
        /// accepts.
        /// </summary>
        public static string EncodeBool (bool boolVal)
            {
            if (boolVal)
                return VAL_TRUE;
            else
                return VAL_FALSE;
            }

        /// <summary>
        /// The string must begin with 0x or 0X and continue with one or more hex digits to its end.
        /// VAL_NOT_DEF matches, while "0x", "80" or " 0x1" do not.
        /// </summary>
        public static bool IsHexVal (string val)
        {
            if (val == null)
                return false;
            return Regex.IsMatch(val, @"^0[xX][\da-fA-F]+$");
        }

        }
    }
