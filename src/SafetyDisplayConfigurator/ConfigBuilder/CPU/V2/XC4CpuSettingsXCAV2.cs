/*
 * Builds the command list for a variant whose display sources are fed by S0 counters chosen from
 * the display's channel use. Generate empties _cmdList, runs the shared base steps, then
 * S0Settings, SourceSettings and DisplaySettings, each appending to _cmdList in that order.
 * S0Settings always configures counter 1. It then configures either counter 2 or counter 0,
 * depending on whether display source channel 2 is in use, and rejects a display that needs both
 * channel 2 and channel 0. E field settings for indices 0 to 2 follow.
 */
using SolarDisplayConfigurator;
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V2
{
    // device has 3 inputs channels and is equipped with an RS485 communication module
    // counter 1 and 2 are sources for the display
    // counter 0 is main counter
    internal class XC4CpuSettingsXCAV2 : XC4CpuSettingsXCABaseV2
    {
        public XC4CpuSettingsXCAV2(WizardData wizardData, XC4UserParamHandlerV2 userParams) : base(wizardData, userParams)
        {
        }
        
        /// <summary>
        /// Three, matching the E field indices 0 to 2 handled by SourceSettings.
        /// </summary>
        public override int FirstUnusedEField => 3;

        public override void Generate()
        {
            // Cleared first, so a second Generate call does not keep the previous commands.
            _cmdList.Clear();

            DisableModules();

            ClearS0Counter();

            ClockSettings();

            ReaderSettings();

            // Can throw InvalidOperationException. In that case the commands added by the earlier
            // steps stay in _cmdList, and none from S0Settings onward are added.
            S0Settings();

            SourceSettings();

            DisplaySettings();
        }

        /// <summary>
        /// Sets up counter 1 unconditionally, with the daily count event and a reset on
        /// S0_CHANNEL_0. When the method returns normally, exactly one more counter follows:
        /// counter 2 if the display uses source channel 2, otherwise counter 0.
        /// </summary>
        private void S0Settings()
        {
            List<string> paramList = new List<string>();

            // S0 Ch 0 -> C1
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

            // Counter 2 writes energy channel 2 and restarts its count on S0_CHANNEL_1. Counter 0 is then
            // left unconfigured.
            if (HasDispSourceChannel(2))
            { 
                // S0 Ch 1 -> C2 // restart every day at 0:00
                XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.S0ParamSettings(
                    XCACpuParamsDef.CounterIndex(2),
                    enable: true,
                    powerChannel: -1,
                    energyChannel: 2,
                    scaleFactor: 1,
                    shiftNum: 0,
                    energyMult: 1000,
                    countEvent: XC4UserParamHandlerV2.XC4Event.DAY_OF_MONTH,
                    resetEvent: XC4UserParamHandlerV2.XC4Event.S0_CHANNEL_1,
                    mode: 1
                    ).ToArray(), paramList, XC4CpuCmdList.cmdSet);

                // The check comes after counter 2 has been converted into paramList. The throw
                // happens before the AddRange below, so nothing from this method reaches _cmdList
                // in that case.
                if (HasDispSourceChannel(0)) // and C0
                {
                    throw new InvalidOperationException("Not enough S0 resources!");
                }
            }
            else
            {

                // S0 Ch 0 -> C0 // display and transmission sum of S0 channels 0 and 1
                XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.S0ParamSettings(
                    // resolve by interrupt vector of first E field (C0)
                    XCACpuParamsDef.CounterIndex(0),
                    enable: true,
                    powerChannel: -1,
                    energyChannel: 0,
                    scaleFactor: 1,
                    shiftNum: 0,
                    energyMult: 1000,
                    countEvent: XC4UserParamHandlerV2.XC4Event.DAY_OF_MONTH,
                    resetEvent: XC4UserParamHandlerV2.XC4Event.None,
                    mode: 1
                    ).ToArray(), paramList, XC4CpuCmdList.cmdSet);
            }

            // Reached only when no exception was thrown; it appends the two counters' commands in
            // one block, counter 1 first.
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(paramList));
        }

        /// <summary>
        /// Writes E field settings for each index below _userParams.EFields, but only indices 0 to
        /// 2 have a branch. Higher indices are skipped, so an EFields of 4 produces three settings.
        /// </summary>
        private void SourceSettings()
        {
            int scaleFactor;
            int shiftNum;
            int offset;

            List<string> paramList = new List<string>();

            for (int i = 0; i < _userParams.EFields; i++)
            {
                // All three branches currently pass identical scale, shift and offset values.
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

            // With an EFields of 0, paramList stays empty and is still handed to ItemList.
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(paramList));
        }
    }
}
