/*
 * Converts WizardData into an XCADisplayType, reporting success through the bool result, and into
 * a list of user parameter strings.
 */
using SolarDisplayConfigurator;
using System.Collections.Generic;

namespace SafetyDisplayConfigurator.XCAType
{
    interface IXCADisplayTypeConverter
    {
        WizardData WizardData { get; set; }
        bool ToXCADisplayType(out XCADisplayType display);
        List<string> ToXC4UserParameter();
    }



}
