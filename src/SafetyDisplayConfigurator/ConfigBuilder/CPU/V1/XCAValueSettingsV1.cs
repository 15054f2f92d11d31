/*
 * Produces the command list for the Value configuration mode: a reset of the S0 counter, then the
 * display's value commands, then the relay device commands, appended to CmdList in that order.
 * Generate clears the list first, so each call yields one full set.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using SolarDisplayConfigurator;
using DALNOVAN.Config.Converter.V1;
using DALNOVAN.CmdInterface.CPU;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V1
{
    class XCAValueSettingsV1 : IXC4SettingsGenerator
    {
        #region std methods
        private WizardData _wizardData;
        private XC4UserParamHandlerV1 _userParams;

        public XCAValueSettingsV1(WizardData wizardData, XC4UserParamHandlerV1 userParams)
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
            _cmdList.Clear();

            ClearS0Counter();
            ValueSettings();
            RelayDeviceSettings();
        }

        private void ClearS0Counter()
        {
            List<string> cmdList = new List<string>();

            // XC4UserParamBuilder fills cmdList with command strings, which are then wrapped as
            // ComSourceItem entries.
            XC4UserParamBuilder.ClearS0Counter(cmdList);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void ValueSettings()
        {
            // XCAFactory supplies the display type converter for the wizard data; its commands are
            // appended in the order returned.
            List<string> cmdList = XCAFactory.GetDisplayTypeConverterV1(_userParams, null, _wizardData).ToXC4UserParameter();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void RelayDeviceSettings()
        {
            // AdminParams and DispData stay null, so the relay converter receives only the user
            // parameters and the wizard data.
            RelayDeviceConverterV1 converter = new RelayDeviceConverterV1()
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
