/*
 * Converts a variable type to and from the comment text stored with a display line. The text is
 * the integer value of the type, a ';' and a division number.
 */
using System;
using System.Linq;
using System.Text;

namespace DALNOVAN.XCA.DisplayVariables
{
    /// <summary>
    /// Converts XCAVariableType to a transmittable comment string
    /// </summary>
    internal static class XCAVarTypeConverter
    {
        private static readonly String DELIMITER = ";";
        private static readonly int INDEX_VARTYPE = 0;

        // -------------------
        // public methods
        public static XCAVariableType InfoToVarType(String info)
        {
            // A null info throws here, before the try block.
            String[] splitInfo = info.Split(new String[] { DELIMITER }, StringSplitOptions.None);
            if (splitInfo.Length < INDEX_VARTYPE + 1)
            {
                return XCAVariableType.None;
            }
            try
            {
                // A non-numeric first field makes int.Parse throw, which yields None. A number
                // that is not a defined member also gives None through ToVarType. Example: "7;-1"
                // yields the member with value 7 if one is defined.
                return XCAVariable.ToVarType(int.Parse(splitInfo[INDEX_VARTYPE]));
            }
            catch (Exception)
            {
                return XCAVariableType.None;
            }
        }

        /// <summary>
        /// Example: a type whose integer value is 3, with the default division, gives "3;-1".
        /// </summary>
        public static String VarTypeToInfo(XCAVariableType varType, int division = -1)
        {
            StringBuilder strB = new StringBuilder();

            strB.Append((int)varType);
            strB.Append(DELIMITER);
            strB.Append(division);

            return strB.ToString();
        }
    }
}
