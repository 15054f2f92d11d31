using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;
using DALNOVAN.Settings.Builder;

namespace SafetyDisplayConfigurator
{
    /// <summary>
    /// Copy of class XC4CpuSettingsXCA. Needed to cover feature XCAOption.SumCounterExtReset (op. 1477).
    /// CPU settings for display type XCA.
    /// </summary>
    internal class XC4CpuSettingsXCASumCountExtReset : XC4CpuSettingsXCABase
    {
        // ---------------
        // public methods
        public XC4CpuSettingsXCASumCountExtReset(WizardData wizardData, XC4UserParamHandler userParams)
            :
            base(wizardData, userParams)
        {
        }

        // generate the ComSourceList from the wizard data
        public override void Generate()
        {
            // clear the list to avoid accidentially call
            _cmdList.Clear();

            // The steps run in this fixed order and each appends to _cmdList, so the order here is
            // the order the commands are sent.
            DisableModules();

            ClearS0Counter();

            ClockSettings();

            ReaderSettings();

            S0Settings();

            SourceSettings();

            CalcCounterSumSettings();

            DisplaySettings();
        }

        // --------------
        // private methods
        private void S0Settings()
        {
            // Two S0 channels, 0 and 1, are configured with the same arguments except the fourth
            // and eighth; both use 1000 in the seventh argument.
            List<String> set = new List<string>();

            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilder.S0ParamSettings(0, true, -1, 0, 1, 0, 1000, 6, 1, 1, false).ToArray(), set, XC4CpuCmdList.cmdSet);
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilder.S0ParamSettings(1, true, -1, 1, 1, 0, 1000, 2, 1, 1, false).ToArray(), set, XC4CpuCmdList.cmdSet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(set));

        }

        // eval 1, eval 2, eval 3 static enabled
        private void SourceSettings()
        {
            List<String> set = new List<string>();

            int input;
            int operation;
            int divisor;

            // Only the three evaluation fields are written, all with input 1, operation 0 and
            // divisor 0; every other evaluation field gets no command from this step.
            for (int i = 0; i < _userParams.EFields; i++)
            {
                if (i == (int)XC4UserParamHandler.EvalFields.EvalField1 ||
                    i == (int)XC4UserParamHandler.EvalFields.EvalField2 ||
                    i == (int)XC4UserParamHandler.EvalFields.EvalField3)
                {
                    input = 1;
                    operation = 0;
                    divisor = 0;
                    XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilder.EvalParamSettings(i, input, operation, divisor, 0, 0, 0).ToArray(), set, XC4CpuCmdList.cmdSet);
                }
            }
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(set));
        }

        private void CalcCounterSumSettings()
        {
            List<String> set = new List<string>();

            // A single arithmetic entry at index 0 using the Plus operation.
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilder.CalcArithmeticSettings(0, true, 0, (int)XC4UserParamBuilder.CalcArithmeticSettingsOperationType.Plus, 0, 1).ToArray(), set, XC4CpuCmdList.cmdSet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(set));
        }
    }
}
