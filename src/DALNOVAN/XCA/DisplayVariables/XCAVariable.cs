using System;

namespace SafetyDisplayConfigurator.XCAType
{
    /// <summary>
    /// Base class for different kind of variables: static variable, computed variable (trend, temperature conversion), TFT-variable
    /// </summary>
    public class XCAVariable
    {
        // -----------------
        // properties
        public XCAVariableType VarType { get; private set; }

        /// <summary>
        /// Base class for different kind of variables: static variable, computed variable (trend, temperature conversion), TFT-variable
        /// </summary>
        /// <param name="varType">Type of the variable</param>
        public XCAVariable(XCAVariableType varType)
        {
            VarType = varType;
        }

        /// <summary>
        /// Any integer not defined in XCAVariableType maps to None instead of producing an
        /// undefined enum value.
        /// </summary>
        public static XCAVariableType ToVarType(int i)
        {
            XCAVariableType type = (XCAVariableType)Enum.ToObject(typeof(XCAVariableType), i);

            if (!Enum.IsDefined(typeof(XCAVariableType), type))
            {
                type = XCAVariableType.None;
            }

            return type;
        }
    }
}
