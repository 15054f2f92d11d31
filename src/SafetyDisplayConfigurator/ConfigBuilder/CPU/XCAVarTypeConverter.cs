using System;
using System.Text;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU
{
    /// <summary>
    /// Type conversion for XCA VarType.
    /// </summary>
    internal static class XCAVarTypeConverter
    {
        /// <summary>
        /// Info strings have the form "type;division", for example type 3 with division 2 gives
        /// "3;2".
        /// </summary>
        private static readonly string DELIMITER = ";";
        private static readonly int INDEX_VARTYPE = 0;

        /// <summary>
        /// Read varType from info string.
        /// </summary>
        /// <param Name="info"></param>
        /// <returns></returns>
        public static SafetyDisplayConfigurator.XCAType.XCAVariableType InfoToVarType(string info)
        {
            // Split with None keeps empty parts, so the type field's position does not shift. Only
            // the first field is read here.
            string[] infoArray = info.Split(new string[]{ DELIMITER }, StringSplitOptions.None);
            // Split always returns at least one element, so this branch cannot trigger for
            // non-null input. A null info throws before this point.
            if (infoArray.Length < INDEX_VARTYPE + 1)
            {
                return SafetyDisplayConfigurator.XCAType.XCAVariableType.None;
            }

            // Non-numeric text, an empty first field, or any failure in ToVarType all end in None
            // rather than an exception.
            try
            {
                int varValue = int.Parse(infoArray[INDEX_VARTYPE]);
                return SafetyDisplayConfigurator.XCAType.XCAVariable.ToVarType(varValue);
            }
            catch (Exception)
            {
                return SafetyDisplayConfigurator.XCAType.XCAVariableType.None;
            }
        }

        /// <summary>
        /// Create info string from varType or division.
        /// </summary>
        /// <param Name="varType">VarType of parameter.</param>
        /// <param Name="division">DFiled division number. If not defined negative value should be used.</param>
        /// <returns></returns>
        public static string VarTypeToInfo(SafetyDisplayConfigurator.XCAType.XCAVariableType varType, int division = -1)
        {
            StringBuilder infoBuild = new StringBuilder();

            // The enum is written as its integer value, which is what InfoToVarType parses back.
            // The default division of -1 gives "type;-1".
            infoBuild.Append((int)varType); infoBuild.Append(DELIMITER);
            infoBuild.Append(division);

            return infoBuild.ToString();
        }

    }
}
