using SolarDisplayConfigurator;

namespace SafetyDisplayConfigurator
{
    /// <summary>
    /// Define display page of the option ExtResetCount: the sources of the ExtReset page
    /// (XCAFactory gives both options the same display type converter).
    /// </summary>
    public class WizPageDefineXCADispExtResetCount : WizPageDefineXCADisp
    {
        public WizPageDefineXCADispExtResetCount(WizardData wizardData, string stepName)
            : base(wizardData, stepName)
        {
        }
    }
}
