/*
 * Produces the CPU command that sets the standby window from the wizard's standby parameters. The
 * constructor stores the handler in the static XC4UserParamBuilderV2.UserParams, which the
 * StandbySettings call in Generate then relies on. Generate clears the list first, so each call
 * leaves exactly one converted standby setting set.
 */
using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V2
{
    class XC4StandbySettingsV2 : IXC4SettingsGenerator
    {
        #region std methods
        private WizardData _wizardData;
        private XC4UserParamHandlerV2 _userParams;

        public XC4StandbySettingsV2(WizardData wizardData, XC4UserParamHandlerV2 userParams)
        {
            if (wizardData == null) throw new ArgumentNullException("wizardData");
            if (userParams == null) throw new ArgumentNullException("userParams");
            _wizardData = wizardData;
            _userParams = userParams;
            XC4UserParamBuilderV2.UserParams = _userParams;
        }

        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }
        #endregion

        public void Generate()
        {
            _cmdList.Clear();
            List<string> cmdList = new List<string>();

            int startTime = _wizardData.StandbyParameter.StartTimeSec;
            int endTime = _wizardData.StandbyParameter.EndTimeSec;

            // When standby is disabled, the configured times are ignored and both start and end
            // get the same value, 86400. An enabled window passes its StartTimeSec and EndTimeSec
            // through unchanged.
            if (!_wizardData.StandbyParameter.Enabled)
            {
                startTime = 86400;
                endTime = 86400;
            }

            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV2.StandbySettings(startTime, endTime).ToArray(),
                                                       cmdList, XC4CpuCmdList.cmdSet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }
    }
}
