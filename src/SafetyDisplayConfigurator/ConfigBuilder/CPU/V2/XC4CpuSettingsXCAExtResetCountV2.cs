/*
 * Builds the command list for a variant with two S0 counters, 1 and 2, linked through S0 channel
 * events, and three E fields. Generate empties _cmdList, runs the shared base steps, then the
 * counter and E field steps, then DisplaySettings. Each step appends to _cmdList, so the order of
 * calls is the order of the commands. Each step gathers its counter or field parameters in a local
 * string list and appends them as one block via ComSourceItemBuilder.ItemList.
 */
using SolarDisplayConfigurator;
using System.Collections.Generic;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V2
{
    /// <summary>
    /// Declares no fields of its own; it works on the base class's _cmdList and _userParams.
    /// </summary>
    internal class XC4CpuSettingsXCAExtResetCountV2 : XC4CpuSettingsXCABaseV2
    {
        public XC4CpuSettingsXCAExtResetCountV2(WizardData wizardData, XC4UserParamHandlerV2 userParams) : base(wizardData, userParams)
        {
        }

        /// <summary>
        /// Three, because SourceSettings has branches for E field indices 0 to 2 only.
        /// </summary>
        public override int FirstUnusedEField => 3;

        public override void Generate()
        {
            // Cleared so that a repeated Generate starts from an empty list.
            _cmdList.Clear();

            DisableModules();

            ClearS0Counter();

            ClockSettings();

            ReaderSettings();

            // Counters are set up before the E fields and the display, which keeps their commands
            // ahead of those in _cmdList.
            S0Settings();

            SourceSettings();

            DisplaySettings();
        }

        /// <summary>
        /// Both counters are always configured, whatever the display uses. Counter 1 has the daily
        /// count event and is reset on S0_CHANNEL_0. Counter 2 has count event S0_CHANNEL_0
        /// and is reset on S0_CHANNEL_1.
        /// </summary>
        private void S0Settings()
        {
            // Gathers both counters' parameters so they are appended together in one ItemList
            // call.
            List<string> paramList = new List<string>();

            // S1Ch0 -> C1
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.S0ParamSettings(
                XCACpuParamsDef.CounterIndex(1),
                enable: true,
                powerChannel: -1,
                energyChannel: 1,
                scaleFactor: 1,
                shiftNum: 0,
                energyMult: 1000,
                countEvent: XC4UserParamHandlerV2.XC4Event.DAY_OF_MONTH,
                resetEvent: XC4UserParamHandlerV2.XC4Event.S0_CHANNEL_0,
                mode: 1
                ).ToArray(), paramList, XC4CpuCmdList.cmdSet);

            // S0Ch1 -> C2
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.S0ParamSettings(
                XCACpuParamsDef.CounterIndex(2),
                enable: true,
                powerChannel: -1,
                energyChannel: 2,
                scaleFactor: 1,
                shiftNum: 0,
                energyMult: 1000,
                countEvent: XC4UserParamHandlerV2.XC4Event.S0_CHANNEL_0,
                resetEvent: XC4UserParamHandlerV2.XC4Event.S0_CHANNEL_1,
                mode: 1
                ).ToArray(), paramList, XC4CpuCmdList.cmdSet);

            // Both counter blocks reach _cmdList together, counter 1 first.
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(paramList));
        }

        /// <summary>
        /// Writes the same E field settings (scaleFactor 1, shiftNum 0, offset 0, zero width,
        /// position and fraction) for each index below _userParams.EFields, up to index 2. An index
        /// of 3 or more matches no branch and is skipped, so an EFields of 5 yields three settings
        /// and an EFields of 0 yields none.
        /// </summary>
        private void SourceSettings()
        {
            int scaleFactor;
            int shiftNum;
            int offset;

            List<string> paramList = new List<string>();

            for (int i = 0; i < _userParams.EFields; i++)
            {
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

            // Appended after the counter commands because Generate runs SourceSettings after
            // S0Settings.
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(paramList));
        }
    }
}
