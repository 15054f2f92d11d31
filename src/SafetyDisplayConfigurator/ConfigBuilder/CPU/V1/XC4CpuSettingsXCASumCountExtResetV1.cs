using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using SolarDisplayConfigurator;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V1
{
    /// <summary>
    /// Copy of class XC4CpuSettingsXCA. Needed to cover feature XCAOption.SumCounterExtReset (op. 1477).
    /// CPU settings for display type XCA.
    /// </summary>
    internal class XC4CpuSettingsXCASumCountExtResetV1 : XC4CpuSettingsXCABaseV1
    {
        // ---------------
        // public methods
        public XC4CpuSettingsXCASumCountExtResetV1(WizardData wizardData, XC4UserParamHandlerV1 userParams)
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

            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.S0ParamSettings(0, true, -1, 0, 1, 0, 1000, XC4UserParamHandlerV1.EVENT_DAY_OF_MONTH, XC4UserParamHandlerV1.EVENT_S0_CHANNEL_0, 1, false).ToArray(), set, XC4CpuCmdList.cmdSet);
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.S0ParamSettings(1, true, -1, 1, 1, 0, 1000, XC4UserParamHandlerV1.EVENT_S0_CHANNEL_1, XC4UserParamHandlerV1.EVENT_S0_CHANNEL_0, 1, false).ToArray(), set, XC4CpuCmdList.cmdSet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(set));

        }

        // eval 1, eval 2, eval 3 static enabled
        private void SourceSettings()
        {
            List<String> set = new List<string>();

            int scaleFactor;
            int shiftNum;
            int offset;

            // Only the three evaluation fields are written, all with scale factor 1, shift 0 and
            // offset 0; every other evaluation field gets no command from this step.
            for (int i = 0; i < _userParams.EFields; i++)
            {
                if (i == 0 ||
                    i == 1 ||
                    i == 2)
                {
                    scaleFactor = 1;
                    shiftNum = 0;
                    offset = 0;
                    XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.EFieldSettings(i, scaleFactor, shiftNum, offset, 0, 0, 0).ToArray(), set, XC4CpuCmdList.cmdSet);
                }
            }
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(set));
        }

        private void CalcCounterSumSettings()
        {
            List<String> set = new List<string>();

            // A single arithmetic entry at index 0: operation 0 adds channels 0 and 1 into result channel 2.
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.CalcArithmeticSettings(0, true, 0, 2, 0, 1).ToArray(), set, XC4CpuCmdList.cmdSet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(set));
        }
    }
}
