/*
 * Builds the CPU commands for the display's system fields. Generate empties the command list and
 * then runs six converters in a fixed order: relay device, temperature sensor, time, date, verbose
 * and intensity. Each converter gets the same wizard data and user-parameter handler and no admin
 * parameters. Its ToXC4UserParameter strings are wrapped by ComSourceItemBuilder.ItemList and
 * appended, so CmdList holds them in that order. This constructor does not set the static
 * XC4UserParamBuilderV2.UserParams.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using DALNOVAN.Config.Converter;
using DALNOVAN.Config.Converter.V2;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface.CPU;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V2
{
    class XC4CpuSysFieldSettingsV2 : IXC4SettingsGenerator
    {
        #region std methods
        private WizardData _wizardData;
        private XC4UserParamHandlerV2 _userParams;

        public XC4CpuSysFieldSettingsV2(WizardData wizardData, XC4UserParamHandlerV2 userParams)
        {
            if (wizardData == null) throw new ArgumentNullException("wizardData");
            if (userParams == null) throw new ArgumentNullException("userParams");
            _wizardData = wizardData;
            _userParams = userParams;
        }

        /// <summary>
        /// CmdList hands out this same instance, so the Clear in Generate also empties any list a
        /// caller is still holding.
        /// </summary>
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }
        #endregion

        public void Generate()
        {
            // Clearing first means that repeated calls replace the previous output instead of
            // adding to it.
            _cmdList.Clear();
            RelayDeviceSettings();
            TempSensorSettings();
            TimeValueSettings();
            DateValueSettings();
            VerboseValueSettings();
            IntensityValueSettings();
        }

        private void RelayDeviceSettings()
        {
            // Of the converters here, only this one also has DispData set explicitly, to null.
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

        private void TempSensorSettings()
        {
            // This follows the same pattern as the other converters but uses
            // TempSensorConverterExt rather than a V2 class.
            IXC4Converter converter = new TempSensorConverterExt()
            {
                AdminParams = null,
                UserParams = _userParams,
                WizardData = _wizardData
            };

            List<string> cmdList = converter.ToXC4UserParameter();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void TimeValueSettings()
        {
            IXC4Converter converter = new TimeFieldConverterV2()
            {
                AdminParams = null,
                UserParams = _userParams,
                WizardData = _wizardData
            };

            List<string> cmdList = converter.ToXC4UserParameter();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void DateValueSettings()
        {
            IXC4Converter converter = new DateFieldConverterV2()
            {
                AdminParams = null,
                UserParams = _userParams,
                WizardData = _wizardData
            };

            List<string> cmdList = converter.ToXC4UserParameter();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void VerboseValueSettings()
        {
            IXC4Converter converter = new VerboseFieldConverterV2()
            {
                AdminParams = null,
                UserParams = _userParams,
                WizardData = _wizardData
            };

            List<string> cmdList = converter.ToXC4UserParameter();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void IntensityValueSettings()
        {
            IXC4Converter converter = new IntensityConverterV2()
            {
                AdminParams = null,
                UserParams = _userParams,
                WizardData = _wizardData
            };

            List<string> cmdList = converter.ToXC4UserParameter();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }
    }
}
