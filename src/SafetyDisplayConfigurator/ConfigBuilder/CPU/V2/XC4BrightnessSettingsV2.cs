/*
 * Turns the wizard's brightness setting into CPU set-commands. The constructor stores the wizard
 * data and user-parameter handler and passes the handler to the static XC4UserParamBuilderV2.
 * Generate then asks that builder for the brightness parameters, formats them with the cmdSet
 * template and puts them into CmdList.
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
    internal class XC4BrightnessSettingsV2 : IXC4SettingsGenerator
    {
        private WizardData _wizardData;
        private XC4UserParamHandlerV2 _userParams;
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        /// <summary>
        /// Initializes a new instance of the <see Name="XC4BrightnessSettings"/> class.
        /// </summary>
        /// <param Name="wizardData">The wizard data.</param>
        /// <param Name="userParams">The user params.</param>
        public XC4BrightnessSettingsV2(WizardData wizardData, XC4UserParamHandlerV2 userParams)
        {
            if (wizardData == null) throw new ArgumentNullException("wizardData");
            if (userParams == null) throw new ArgumentNullException("userParams");

            _wizardData = wizardData;
            _userParams = userParams;

            // This static assignment is shared by every user of the builder. The handler from the
            // most recently constructed instance is the one used when any Generate runs.
            XC4UserParamBuilderV2.UserParams = _userParams;
        }

        /// <summary>
        /// Gets the command list.
        /// </summary>
        /// <value>The command list.</value>
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        /// <summary>
        /// Generates the brightness settings commands.
        /// </summary>
        public void Generate()
        {
            // Clearing first keeps repeated Generate calls from accumulating duplicate commands.
            _cmdList.Clear();

            List<XC4Parameter> paramList = XC4UserParamBuilderV2.BrightnessSettings(_wizardData.BrightnessParameter);

            List<string> newCmdList = new List<string>();

            // The builder returns a list, but the set-command converter is called with an array.
            XC4ParamConverter.XC4ParamListToSetCmdList(paramList.ToArray(), newCmdList, XC4CpuCmdList.cmdSet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(newCmdList));
        }
    }
}
