/*
 * Generates the value-related CPU commands. Generate clears the list and then appends, in order,
 * the S0 counter reset, the value settings from the display-type converter that XCAFactory
 * selects, and the relay device settings. Each step converts its strings with
 * ComSourceItemBuilder.ItemList. Unlike the standby and base generators, this constructor leaves
 * the static XC4UserParamBuilderV2.UserParams untouched.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using SolarDisplayConfigurator;
using DALNOVAN.Config.Converter;
using DALNOVAN.Config.Converter.V2;
using DALNOVAN.CmdInterface.CPU;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V2
{
    class XCAValueSettingsV2 : IXC4SettingsGenerator
    {
        #region std methods
        private WizardData _wizardData;
        private XC4UserParamHandlerV2 _userParams;

        public XCAValueSettingsV2(WizardData wizardData, XC4UserParamHandlerV2 userParams)
        {
            if (wizardData == null) throw new ArgumentNullException("wizardData");
            if (userParams == null) throw new ArgumentNullException("userParams");
            _wizardData = wizardData;
            _userParams = userParams;
        }

        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }
        #endregion

        public void Generate()
        {
            // Clearing first means that repeated calls replace the previous output instead of
            // adding to it, and the S0 reset always comes first in the list.
            _cmdList.Clear();

            ClearS0Counter();
            ValueSettings();
            RelayDeviceSettings();
        }

        private void ClearS0Counter()
        {
            List<string> cmdList = new List<string>();

            XC4UserParamBuilder.ClearS0Counter(cmdList);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void ValueSettings()
        {
            // The same converter lookup is used by DisplaySettings in the base generator class, so
            // both produce value commands through the same path.
            List<string> cmdList = XCAFactory.GetDisplayTypeConverterV2(_userParams, null, _wizardData).ToXC4UserParameter();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void RelayDeviceSettings()
        {
            // This uses the same converter setup as the system-field generator, so both emit the
            // same relay device commands.
            IXC4Converter converter = new RelayDeviceConverterV2()
            {
                UserParams = _userParams,
                WizardData = _wizardData,
                AdminParams = null,
                DispData = null
            };

            List<string> cmdList = converter.ToXC4UserParameter();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }
    }
}
