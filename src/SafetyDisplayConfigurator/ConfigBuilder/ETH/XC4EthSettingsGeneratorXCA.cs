/*
 * Assembles the Ethernet configuration by chaining child generators. Generate rebuilds the child
 * list from the wizard's config mode and ExtCmdList, then runs each child in turn and appends its
 * CmdList. The result lists network settings first, then source settings, then any raw extra
 * commands. Both lists are cleared at the start, so each call begins fresh.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface.ETH;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using SolarDisplayConfigurator;

namespace SafetyDisplayConfigurator.ConfigBuilder.ETH
{
    class XC4EthSettingsGeneratorXCA :
            IXC4SettingsGenerator
    {
        private WizardData _wizardData;
        private EthModuleParamHandler _ethModuleParams;
        /// <summary>
        /// This list is rebuilt on every Generate with new child instances, so no child keeps
        /// results between calls.
        /// </summary>
        private List<IXC4SettingsGenerator> _generatorList = new List<IXC4SettingsGenerator>();
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public XC4EthSettingsGeneratorXCA(WizardData wizardData,
                EthModuleParamHandler ethModuleParams)
        {
            if (wizardData == null)
            {
                throw new ArgumentNullException("wizardData");
            }

            if (ethModuleParams == null)
            {
                throw new ArgumentNullException("ethModuleParams");
            }

            _wizardData = wizardData;
            _ethModuleParams = ethModuleParams;
        }

        /// <summary>
        /// Possibility to append raw commands to config
        /// </summary>
        public List<string> ExtCmdList
        {
            get;
            set;
        }

        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }
        public void Generate()
        {
            _cmdList.Clear();
            _generatorList.Clear();
            InitDisplaySettings();

            foreach (IXC4SettingsGenerator gen in _generatorList)
            {
                gen.Generate();
                _cmdList.AddRange(gen.CmdList);
            }                            
        }

        private void InitDisplaySettings()
        {
            // Only Configuration mode emits network and source settings. In any other mode the
            // output is just the extra commands, or nothing.
            if (_wizardData.ConfigMode == XCAConfigModeType.Configuration)
            {                
                XC4EthNetSettings netSettings =
                        new XC4EthNetSettings(_wizardData, _ethModuleParams);
                _generatorList.Add(netSettings);                
                
                XC4EthSourceSettingsXCA src = new XC4EthSourceSettingsXCA(_ethModuleParams);
                _generatorList.Add(src);                
            }            

            // ExtCmdList is read here, during Generate, so it must be set before Generate is
            // called. A null or empty list adds no generator.
            if (ExtCmdList != null && ExtCmdList.Count > 0)
            {
                _generatorList.Add(new GenericCmdGen(ExtCmdList));
            }
        }
    }
}
