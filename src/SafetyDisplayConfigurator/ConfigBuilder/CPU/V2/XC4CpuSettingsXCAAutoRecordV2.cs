/*
 * Builds the command list for a device variant in which two S0 counters feed crossed energy
 * channels and, when the display shows source channel 3, an arithmetic calculation is added.
 * Generate empties _cmdList and then calls each settings step in a fixed order. Every step appends
 * to _cmdList, so the order of calls is the order of the commands. The private steps pass a local
 * list of parameter strings to XC4ParamConverter, then hand that list to
 * ComSourceItemBuilder.ItemList before appending the result. The state they share is _cmdList and
 * _userParams from the base class.
 */
using SolarDisplayConfigurator;
using System.Collections.Generic;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V2
{
    // device has 3 channels and is equipped with an RS485 communication module
    // counter 2 is automatically recorded every second and can be read out from the device
    internal class XC4CpuSettingsXCAAutoRecordV2 : XC4CpuSettingsXCABaseV2
    {
        /// <summary>
        /// Passes both arguments to the base class unchanged and sets up no state of its own.
        /// </summary>
        public XC4CpuSettingsXCAAutoRecordV2(WizardData wizardData, XC4UserParamHandlerV2 userParams) : base(wizardData, userParams)
        {
        }

        /// <summary>
        /// Reports E field 4 as the first free one, which matches SourceSettingsAutoRecord writing
        /// settings for indices 0 to 3 only.
        /// </summary>
        public override int FirstUnusedEField => 4;

        public override void Generate()
        {
            // Emptied first, so calling Generate again rebuilds the list instead of appending a
            // second copy.
            _cmdList.Clear();

            DisableModules();

            ClearS0Counter();

            ClockSettings();

            ReaderSettings();

            // Runs after the base steps and before DisplaySettings, so the counter commands come
            // before the display commands in _cmdList.
            S0SettingsAutoRecord();

            SourceSettingsAutoRecord();

            DisplaySettings();
            // Comes last; when the display does not use source channel 3 it appends nothing, and
            // the list then ends with the display commands.
            AutoRecordSettings();
        }

        /// <summary>
        /// Counters 0 and 1 write crossed channels: counter 0 writes energy channel 1 and counter 1
        /// channel 0. Both have the daily count event and no reset event.
        /// </summary>
        private void S0SettingsAutoRecord()
        {
            // Both counters' parameters go into this one list, so a single ItemList call below
            // covers them.
            List<string> paramList = new List<string>();

            // S0 Ch 0 -> C0
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.S0ParamSettings(
                0,
                enable: true,
                powerChannel: -1,
                energyChannel: 1,
                scaleFactor: 1,
                shiftNum: 0,
                energyMult: 1000,
                countEvent: XC4UserParamHandlerV2.XC4Event.DAY_OF_MONTH,
                resetEvent: XC4UserParamHandlerV2.XC4Event.None,
                mode: 1
                ).ToArray(), paramList, XC4CpuCmdList.cmdSet);

            // S0 Ch 1 -> C1  restart every day at 0:00
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.S0ParamSettings(
                1,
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

            // Nothing from this method reaches _cmdList until both counters have been converted.
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(paramList));
        }

        /// <summary>
        /// Writes E field settings for each index below _userParams.EFields, with scaleFactor 1,
        /// shiftNum 0, offset 0 and zero text width, value position and fraction for every index.
        /// Branches exist for indices 0 to 3, tested in the order 0, 1, 3, 2. An index of 4 or more
        /// matches no branch, so an EFields of 6 writes only four settings, and an EFields of 0
        /// never runs the loop body.
        /// </summary>
        private void SourceSettingsAutoRecord()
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
                else if (i == 3)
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
        /// Adds calculation slot 0 only when HasDispSourceChannel(3) is true; otherwise no
        /// calculation commands are produced.
        /// </summary>
        private void AutoRecordSettings()
        {
            if (HasDispSourceChannel(3))
            {
                List<string> paramList = new List<string>();

                // calculated value of E field 3
                XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.CalcArithmeticSettings(
                    0,
                    true,
                    7, // operation weighted sum
                    3, // C sources: 2, -1
                    2, // weight of counter 0
                    1 // weight of counter -1
                ).ToArray(), paramList, XC4CpuCmdList.cmdSet);

                _cmdList.AddRange(ComSourceItemBuilder.ItemList(paramList));
            }

        }
    }
}
