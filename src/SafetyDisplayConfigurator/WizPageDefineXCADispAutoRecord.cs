using System.Windows.Forms;
using SolarDisplayConfigurator;

namespace SafetyDisplayConfigurator
{
    /// <summary>
    /// Define display page of the option Default (automatic record).
    /// </summary>
    public class WizPageDefineXCADispAutoRecord : WizPageDefineXCADisp
    {
        public WizPageDefineXCADispAutoRecord(WizardData wizardData, string stepName)
            : base(wizardData, stepName)
        {
        }

        protected override string SourceToolTip => "strToolTipXCAAutoUpdate";

        /// <summary>
        /// Fixed value, variable, S0 counter (userVar) and automatic record (setUserVar), the
        /// sources XCADisplayTypeConverterAutoRecordV1/V2 read.
        /// </summary>
        protected override void AddSourceItems(ComboBox comboSource)
        {
            comboSource.Items.Add(new XCSelectBoxItem(_rmMessage.GetString("strXCASourceFixValue"), (int)XCSelectBoxItem.value.val));
            comboSource.Items.Add(new XCSelectBoxItem(_rmMessage.GetString("strXCASourceVariable"), (int)XCSelectBoxItem.value.var));
            comboSource.Items.Add(new XCSelectBoxItem(_rmMessage.GetString("strXCASourceCounter"), (int)XCSelectBoxItem.value.userVar));
            comboSource.Items.Add(new XCSelectBoxItem(_rmMessage.GetString("strXCASourceAutoRecord"), (int)XCSelectBoxItem.value.setUserVar));
        }
    }
}
