using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;

namespace DALNOVAN.Settings.Builder
{
    /// <summary>
    /// Sends the wizard's brightness parameters as set commands.
    /// </summary>
    internal class XC4BrightnessSettings : IXC4SettingsGenerator
    {
        public XC4BrightnessSettings(WizardData wizardData, XC4UserParamHandler userParams)
        {
            if (wizardData == null)
                throw new ArgumentNullException("wizardData");
            if (userParams == null)
                throw new ArgumentNullException("userParams");

            _wizardData = wizardData;
            _userParams = userParams;
            // The builder is shared, so the handler is set here for XC4UserParamBuilder to use.
            XC4UserParamBuilder.UserParams = _userParams;
        }

        private WizardData _wizardData;
        private XC4UserParamHandler _userParams;
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public List<ComSourceItem> CmdList
        {
            get
            {
                return _cmdList;
            }
        }

        /// <summary>
        /// Clearing first means that calling this again replaces the list instead of adding to it.
        /// </summary>
        public void Generate()
        {
            _cmdList.Clear();

            var cmdList = new List<String>();

            var xc4Params = XC4UserParamBuilder.BrightnessSettings(_wizardData.BrightnessParameter);
            XC4ParamConverter.XC4ParamListToSetCmdList(xc4Params.ToArray(), cmdList, XC4CpuCmdList.cmdSet);
            
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }
    }
}
