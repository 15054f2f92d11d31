using System.Windows.Forms;
using SolarDisplayConfigurator;

namespace SafetyDisplayConfigurator
{
    /// <summary>
    /// Define display page of the option SumCountExtReset.
    /// </summary>
    public class WizPageDefineXCADispSumCountExtReset : WizPageDefineXCADisp
    {
        public WizPageDefineXCADispSumCountExtReset(WizardData wizardData, string stepName)
            : base(wizardData, stepName)
        {
        }

        /// <summary>
        /// Fixed value and the S0 counter (source 2), the only sources
        /// XCADisplayTypeConverterSumCounterExtResetV1/V2 accept.
        /// </summary>
        protected override void AddSourceItems(ComboBox comboSource)
        {
            comboSource.Items.Add(new XCSelectBoxItem(_rmMessage.GetString("strXCASourceFixValue"), (int)XCSelectBoxItem.value.val));
            comboSource.Items.Add(new XCSelectBoxItem(_rmMessage.GetString("strXCASourceCounter"), 2));
        }
    }
}
