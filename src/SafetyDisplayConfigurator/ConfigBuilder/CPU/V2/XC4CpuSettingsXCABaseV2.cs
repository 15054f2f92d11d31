/*
 * Abstract base for generators that build CPU set commands for an XCA display configuration. Each
 * protected helper turns builder or converter output into command strings, wraps them with
 * ComSourceItemBuilder.ItemList and appends them to _cmdList, which CmdList exposes. Subclasses
 * implement Generate and choose which helpers run and in what order. Because the helpers only
 * append, that call order is the order of the commands in the list. The constructor also writes
 * the user-parameter handler into the static XC4UserParamBuilderV2.UserParams, which is shared
 * across all instances.
 */
using SafetyDisplayConfigurator.Properties;
using SolarDisplayConfigurator;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V2
{
    abstract class XC4CpuSettingsXCABaseV2 : IXC4SettingsGenerator
    {
        /// <summary>
        /// Collects the commands from every helper call. Nothing in this class clears it, so a
        /// subclass whose Generate may run more than once has to empty it first or the commands
        /// will repeat.
        /// </summary>
        protected List<ComSourceItem> _cmdList = new List<ComSourceItem>();
        protected WizardData _wizardData;
        protected XC4UserParamHandlerV2 _userParams;

        public abstract int FirstUnusedEField { get; }

        #region std methods
        public XC4CpuSettingsXCABaseV2(WizardData wizardData, XC4UserParamHandlerV2 userParams)
        {
            if (wizardData == null) throw new ArgumentNullException("wizardData");
            if (userParams == null) throw new ArgumentNullException("userParams");
            _wizardData = wizardData;
            _userParams = userParams;
            // This is static state shared by all instances, so constructing another generator that
            // sets it replaces the handler seen by every later XC4UserParamBuilderV2 call.
            XC4UserParamBuilderV2.UserParams = _userParams;
        }

        public List<ComSourceItem> CmdList
        {
            // Returns the live list rather than a copy, so callers see later appends and any
            // clearing.
            get { return _cmdList; }
        }
        #endregion

        public abstract void Generate();

        protected void DisplaySettings()
        {
            // The converter that XCAFactory picks for the wizard's display type produces the
            // command strings, which are then wrapped and appended.
            List<string> cmdList = XCAFactory.GetDisplayTypeConverterV2(_userParams, null, _wizardData).ToXC4UserParameter();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        protected void ClearS0Counter()
        {
            List<string> tempCmd = new List<string>();
            // Uses the non-V2 XC4UserParamBuilder, which fills tempCmd directly instead of
            // returning parameters to convert.
            XC4UserParamBuilder.ClearS0Counter(tempCmd);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(tempCmd));
        }

        protected void ReaderSettings()
        {
            List<string> tempCmd = new List<string>();

            // Reader configuration (always disabled)
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.InitFixedReader(0, false, "", 0, 0, "'").ToArray(),
                                                       tempCmd, XC4CpuCmdList.cmdSet);

            // Reader port commands are added only for an RS232 display interface. Any other
            // interface gets just the disable command above.
            if (_wizardData.DispInterface == DisplayInterfaceType.RS232)
            {
                // The baud rate comes from the application settings, not from the wizard data.
                int baudrate = Settings.Default.baudrateCOMA;
                XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.InitReaderPort(0, baudrate, -1, -1).ToArray(),
                                                           tempCmd, XC4CpuCmdList.cmdSet);
            }

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(tempCmd));
        }

        protected void DisableModules()
        {
            List<string> tempCmd = new List<string>();

            // disable arithmetic modules
            for (int i = 0; i < _userParams.CalcArithmeticModules; i++)
            {
                // One disable command set is added per arithmetic module. A module count of zero
                // adds none, and the same holds for the fixed-module loop below.
                XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.CalcArithmeticSettings(i, false, 0, -1, -1, -1).ToArray(),
                                                           tempCmd, XC4CpuCmdList.cmdSet);
            }            

            for (int i = 0; i < _userParams.CalcFixModules; i++)
            {
                XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.CalcFixSettings(i, -1, 0, 10).ToArray(),
                                                           tempCmd, XC4CpuCmdList.cmdSet);
            }

            // disable event day calc
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.EodParamSettings(false, -1, -1,
                                                                                               XC4UserParamHandlerV2.XC4Event.DAY_OF_MONTH).ToArray(),
                                                       tempCmd, XC4CpuCmdList.cmdSet);
            


            // disable S0 pulses simulation
            for (int i = 0; i < _userParams.S0Channels; i++)
            {
                // For each S0 channel, the simulation-enable parameter is fetched, its value is
                // set to the encoded false, and it is converted on its own as a one-element array.
                XC4Parameter simulationParameter = _userParams.GetS0PulseParam(XC4UserParamHandlerV2.S0PulseParams.SimEnable, i);

                simulationParameter.Value = XC4UserParamValues.EncodeBool(false);

                XC4ParamConverter.XC4ParamListToSetCmdList(new XC4Parameter[] { simulationParameter }, tempCmd, 
                                                           XC4CpuCmdList.cmdSet);
            }

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(tempCmd));
        }

        /// <summary>
        /// Adds the RTC settings and then the RTC time-span settings in that order. Both are built
        /// from fixed argument values and do not depend on the wizard data.
        /// </summary>
        protected void ClockSettings()
        {
            List<string> tempCmdList = new List<string>();

            // RTC
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.RtcSettings(true, // enable DST!
                                                                                         3600, 3600,
                                                                                         -1, -1, -1, -1, -1, -1, -1, -1, -1, -1).ToArray(),
                                                       tempCmdList, XC4CpuCmdList.cmdSet);

            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.RtcTimeSpanSettings(0, 0,
                                                                                                 -1, -1, -1, -1, -1, -1, -1, -1, -1, -1).ToArray(),
                                                       tempCmdList, XC4CpuCmdList.cmdSet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(tempCmdList));
        }

        /// <summary>
        /// Scans the display type's lines in order and returns true at the first variable whose
        /// Source equals sourceToFind. For example, with three lines whose sources are 2, 5 and 7,
        /// a search for 5 returns true at the second line. A display type with zero lines returns
        /// false.
        /// </summary>
        protected bool HasDispSourceChannel(int sourceToFind)
        {
            XCADisplayType type = _wizardData.DisplayType;

            for (int i = 0; i < type.Lines; i++)
            {
                if (type.GetVariable(i).Source == sourceToFind) return true;
            }

            return false;
        }
    }
}
