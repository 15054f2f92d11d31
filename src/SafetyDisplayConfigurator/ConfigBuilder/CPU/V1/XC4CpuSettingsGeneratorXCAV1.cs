/*
 * Assembles the full command list for an XCA display by choosing sub-generators from the wizard's
 * configuration mode and running them in order. Generate clears both lists, lets InitXCASettings
 * fill the generator list, then runs each generator and appends its CmdList, so list order is
 * command order. Every supported mode starts with time and then date. Configuration and Brightness
 * may end with standby commands, and any commands in ExtCmdList come last.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.IO;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using SolarDisplayConfigurator;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V1
{
    internal class XC4CpuSettingsGeneratorXCAV1 : IXC4SettingsGenerator
    {
        public XC4CpuSettingsGeneratorXCAV1(WizardData wizardData, XC4UserParamHandlerV1 userParams)
        {
            if (wizardData == null)
                throw new ArgumentNullException("wizardData");
            if (userParams == null)
                throw new ArgumentNullException("userParams");

            _wizardData = wizardData;
            _userParams = userParams;
        }

        private WizardData _wizardData;
        private XC4UserParamHandlerV1 _userParams;
        /// <summary>
        /// Rebuilt on every Generate call, so generators never carry over between calls.
        /// </summary>
        private List<IXC4SettingsGenerator> _generatorList = new List<IXC4SettingsGenerator>();
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        /// <summary>
        /// Optional extra commands; null or an empty list adds nothing.
        /// </summary>
        public List<string> ExtCmdList { get; set; }

        public List<ComSourceItem> CmdList
        {
            get
            {
                return _cmdList;
            }
        }


        public void Generate()
        {
            _cmdList.Clear();
            _generatorList.Clear();

            InitXCASettings();

            foreach (var gen in _generatorList)
            {
                gen.Generate();
                _cmdList.AddRange(gen.CmdList);
            }
        }

        private void InitXCASettings()
        {
            // A mode other than Configuration, Brightness or Value throws NotImplementedException
            // after the lists were cleared, so CmdList stays empty.
            if (_wizardData.ConfigMode == XCAConfigModeType.Configuration)
            {
                _generatorList.Add(new XC4CpuTimeSettings() { Delay = 1000 });
                _generatorList.Add(new XC4CpuDateSettings() { Delay = 0 });

                var settings = XCAFactory.GetXC4CpuSettingsXCAV1(_wizardData, _userParams);
                _generatorList.Add(settings);

                var sysFieldGen = new XC4CpuSysFieldSettingsV1(_wizardData, _userParams);
                _generatorList.Add(sysFieldGen);

                var bnsGen = new XC4BrightnessSettingsV1(_wizardData, _userParams);
                _generatorList.Add(bnsGen);

                StandbySettings();
            }
			else if (_wizardData.ConfigMode == SolarDisplayConfigurator.XCAConfigModeType.Brightness)
            {
                _generatorList.Add(new XC4CpuTimeSettings() { Delay = 1000 });
                _generatorList.Add(new XC4CpuDateSettings() { Delay = 0 });

                var bnsGen = new XC4BrightnessSettingsV1(_wizardData, _userParams);
                _generatorList.Add(bnsGen);

                StandbySettings();
            }
            else if (_wizardData.ConfigMode == SolarDisplayConfigurator.XCAConfigModeType.Value)
            {
                _generatorList.Add(new XC4CpuTimeSettings() { Delay = 1000 });
                _generatorList.Add(new XC4CpuDateSettings() { Delay = 0 });

                // Value mode uses one value generator in place of the configuration, system field
                // and brightness generators, and it adds no standby commands.
                var valueGen = new XCAValueSettingsV1(_wizardData, _userParams);
                _generatorList.Add(valueGen);
            }
            else
                throw new NotImplementedException("XCAConfigModeType");

            if ((ExtCmdList != null) && (ExtCmdList.Count > 0))
            {
                // Added after the mode's generators, so the external commands are sent last.
                var list = new GenericCmdGen(ExtCmdList);
                _generatorList.Add(list);
            }
        }

        private void StandbySettings()
        {
            // Without standby parameters, no standby generator is added.
            if (_wizardData.StandbyParameter == null)
                return;

            // Reads the CPU version of the first display only, so DisplayList must hold at least
            // one entry when standby parameters are set; an unsupported version skips standby.
            if (!XCAChainDef.IsPowerSavingModeSupported(_wizardData.DisplayList[0].VerCpu))
                return; // xca chain does not support power saving mode


            var sga = new XC4StandbySettingsV1(_wizardData, _userParams);
            _generatorList.Add(sga);
        }
    }
}
