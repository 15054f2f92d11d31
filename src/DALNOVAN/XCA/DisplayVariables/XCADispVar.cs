using System;

namespace SafetyDisplayConfigurator.XCAType
{
    /// <summary>
    /// A variable as displayed on and connected to a connected XCA display
    /// </summary>
    public class XCADispVar : XCAVariable
    {
        // -----------------
        // properties
        public int Digits { get; protected set; }
        /// <summary>
        /// Values are stored as passed, with no range check.
        /// </summary>
        public int Line { get; protected set; }
        /// <summary>
        /// Source is read by the converters: -1 means a fixed value and 2 an S0-fed variable; other
        /// values make the SumCounterExtReset converter throw.
        /// </summary>
        public int Source { get; protected set; }

        /// <summary>
        /// Creates a variable as displayed on and connected to a connected XCA display
        /// </summary>
        /// <param name="varType">Type of the variable</param>
        /// <param name="digits">Displayed digits</param>
        /// <param name="line">Display line</param>
        /// <param name="source">Source of the displayed value</param>
        public XCADispVar(XCAVariableType varType, int digits, int line, int source)
            :
            base(varType)
        {
            Digits = digits;
            Line = line;
            Source = source;
        }
    }
}
