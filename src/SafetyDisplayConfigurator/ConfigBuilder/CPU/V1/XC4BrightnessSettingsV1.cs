/*
 * Builds the brightness set commands for V1 display CPUs from the wizard's brightness parameters.
 * The constructor stores its inputs and hands the user parameter handler to the static
 * XC4UserParamBuilderV1.UserParams. Generate then rebuilds CmdList from scratch.
 */
using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V1
{
    internal class XC4BrightnessSettingsV1 : IXC4SettingsGenerator
    {
        /// <summary>
        /// Both arguments must be non-null. Because UserParams is static, it holds the handler of
        /// the most recently constructed instance.
        /// </summary>
        public XC4BrightnessSettingsV1(WizardData wizardData, XC4UserParamHandlerV1 userParams)
        {
            if (wizardData == null)
                throw new ArgumentNullException("wizardData");
            if (userParams == null)
                throw new ArgumentNullException("userParams");

            _wizardData = wizardData;
            _userParams = userParams;
            // The builder is shared, so the handler is set here for XC4UserParamBuilderV1 to use.
            XC4UserParamBuilderV1.UserParams = _userParams;
        }

        private WizardData _wizardData;
        private XC4UserParamHandlerV1 _userParams;
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public List<ComSourceItem> CmdList
        {
            get
            {
                return _cmdList;
            }
        }

        /// <summary>
        /// Clears earlier output, so a repeated call replaces the commands instead of appending to
        /// them.
        /// </summary>
        public void Generate()
        {
            _cmdList.Clear();

            var cmdList = new List<String>();

            var xc4Params = XC4UserParamBuilderV1.BrightnessSettings(_wizardData.BrightnessParameter);
            XC4ParamConverter.XC4ParamListToSetCmdList(xc4Params.ToArray(), cmdList, XC4CpuCmdList.cmdSet);
            
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }
    }
}
