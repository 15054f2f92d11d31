using System;
using System.Resources;
using System.Text;

namespace SafetyDisplayConfigurator.XCAType
{
    /// <summary>
    /// Localized text of XCAVariableType
    /// </summary>
    internal class LocalizedXCAVariableType
    {
        // -----------------
        // properties
        public XCAVariableType Variable { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// Localized text of XCAVariableType
        /// </summary>
        /// <param name="variable">XCAVariableType corresponding to this text</param>
        /// <param name="rmLocalized">Return of a localized ressource manager.</param>
        public LocalizedXCAVariableType(XCAVariableType variable, ResourceManager rmLocalized)
        {
            if (rmLocalized == null)
            {
                throw new ArgumentNullException("rmLocalized");
            }
            Variable = variable;
            // The resource key is "strVarType_" plus the enum member name, so renaming an enum
            // member requires renaming its resource entry.
            String resString = "strVarType_" + variable.ToString();
            Name = rmLocalized.GetString(resString);
            // A missing resource entry throws here, so every enum member must have a localized
            // string.
            if (Name == null)
            {
                throw new ArgumentNullException("Name");
            }
        }
    }
}
