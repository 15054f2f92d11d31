using SolarDisplayConfigurator;
using System.Collections.Generic;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V2
{
    // sum of S0 input channel 1 and 2 per day with reset of S0 input channel 1 and 2 via external a/b signal at the beginning of the day
    internal class XC4CpuSettingsXCASumCountExtResetV2 : XC4CpuSettingsXCABaseV2
    {
        public XC4CpuSettingsXCASumCountExtResetV2(WizardData wizardData, XC4UserParamHandlerV2 userParams) : base(wizardData, userParams)
        {
        }

        /// <summary>
        /// SourceSettings sets up fields 0 to 2, which makes 3 the first free one.
        /// </summary>
        public override int FirstUnusedEField => 3;

        public override void Generate()
        {
            _cmdList.Clear();

            DisableModules();

            ClearS0Counter();

            ClockSettings();

            ReaderSettings();

            S0Settings();

            SourceSettings();

            // The sum calculation is emitted on every run, before DisplaySettings, unlike the mode
            // that makes it depend on a display channel.
            CalcCounterSumSettings();

            DisplaySettings();
        }

        // Note: reset state depends on counter index since these are different event generators!
        private void S0Settings()
        {
            // Counter 0 writes energy channel 0 with the daily count event. Counter 1 writes channel 1
            // with count event S0_CHANNEL_1. Both are reset on S0_CHANNEL_0, so one
            // event restarts the counts of both.
            List<string> paramList = new List<string>();

            // S1Ch0 -> C0 reset state by 20
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.S0ParamSettings(
                0,
                enable: true,
                powerChannel: -1,
                energyChannel: 0,
                scaleFactor: 1,
                shiftNum: 0,
                energyMult: 1000,
                countEvent: XC4UserParamHandlerV2.XC4Event.DAY_OF_MONTH,
                resetEvent: XC4UserParamHandlerV2.XC4Event.S0_CHANNEL_0,
                mode: 1
                ).ToArray(), paramList, XC4CpuCmdList.cmdSet);

            // S1Ch1 -> C1 reset state by 21
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.S0ParamSettings(
                1,
                enable: true,
                powerChannel: -1,
                energyChannel: 1,
                scaleFactor: 1,
                shiftNum: 0,
                energyMult: 1000,
                countEvent: XC4UserParamHandlerV2.XC4Event.S0_CHANNEL_1,
                resetEvent: XC4UserParamHandlerV2.XC4Event.S0_CHANNEL_0,
                mode: 1
                ).ToArray(), paramList, XC4CpuCmdList.cmdSet);


            // Both counters are always configured and sent as one item list.
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(paramList));
        }

        private void SourceSettings()
        {
            int scaleFactor;
            int shiftNum;
            int offset;

            List<string> paramList = new List<string>();

            // Only indices 0 to 2 are handled. Larger values of EFields get no extra settings, and
            // smaller ones leave the upper fields unset.
            for (int i = 0; i < _userParams.EFields; i++)
            {
                // Each branch carries its own copy of the values, identical for now.
                if (i == 0)
                {
                    scaleFactor = 1;
                    shiftNum = 0;
                    offset = 0;
                    XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.EFieldSettings(
                        i, // index of E Field
                        scaleFactor,
                        shiftNum,
                        offset,
                        textWidth: 0,
                        valuePosition: 0,
                        fraction: 0
                    ).ToArray(), paramList, XC4CpuCmdList.cmdSet);
                }
                else if (i == 1)
                {
                    scaleFactor = 1;
                    shiftNum = 0;
                    offset = 0;
                    XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.EFieldSettings(
                        i, // index of E Field
                        scaleFactor,
                        shiftNum,
                        offset,
                        textWidth: 0,
                        valuePosition: 0,
                        fraction: 0
                    ).ToArray(), paramList, XC4CpuCmdList.cmdSet);
                }
                else if (i == 2)
                {
                    scaleFactor = 1;
                    shiftNum = 0;
                    offset = 0;
                    XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.EFieldSettings(
                        i, // index of E Field
                        scaleFactor,
                        shiftNum,
                        offset,
                        textWidth: 0,
                        valuePosition: 0,
                        fraction: 0
                    ).ToArray(), paramList, XC4CpuCmdList.cmdSet);
                }
            }

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(paramList));
        }

        /// <summary>
        /// Calculation slot 0 is enabled. The remaining arguments are passed by position, so their
        /// order must match CalcArithmeticSettings.
        /// </summary>
        private void CalcCounterSumSettings()
        {
            List<string> paramList = new List<string>();

            // calculated value of E field 1
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.CalcArithmeticSettings(
                0,
                true,
                0, // arithmetic operation
                2, // E source 0, 1,
                0, // weight of source 0
                1 // weight of source 1
            ).ToArray(), paramList, XC4CpuCmdList.cmdSet);

            // The calculation goes out as its own item list, separate from the counter and E field
            // lists.
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(paramList));
        }
    }
}
