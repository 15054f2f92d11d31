/*
 * Builds the Ethernet module's command list by assembling child generators and joining their
 * output. Generate clears both lists and lets InitDisplaySettings choose the generators. It then
 * runs each generator in list order and appends that generator's CmdList. In self-contained mode,
 * network settings come before source settings. The external command list is always added last,
 * whatever the config mode.
 */
using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;
using SafetyDisplayConfigurator;

namespace DALNOVAN.Settings.Builder
{
    /// <summary>
    /// SettingsGenerator for XCA DSS W SW Ethernet module
    /// </summary>
    [CLSCompliant(false)]
    class XC4EthSettingsGeneratorXCA : IXC4SettingsGenerator
    {
        private WizardData _wizardData;
        private EthModuleParamHandler _ethModuleParams;
        /// <summary>
        /// This list is rebuilt on every Generate call, so generators from an earlier run are never
        /// run again.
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
        /// Optional. A null or empty list adds no generator. It is read inside Generate, so it must
        /// be set before that call.
        /// </summary>
        public List<string> ExtCmdList { get; set; }

        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        /// <summary>
        /// Erzeugt die Kommandostrings aller enthaltenen Generatoren.
        /// </summary> 
        public void Generate()
        {
            // Both lists are cleared so that a repeated Generate returns only the current run's
            // commands and does not append to the previous output.
            _cmdList.Clear();
            _generatorList.Clear();

            InitDisplaySettings();

            foreach (IXC4SettingsGenerator gen in _generatorList)
            {
                // Each child generator is generated before its CmdList is read, because the list
                // is filled only by Generate.
                gen.Generate();
                _cmdList.AddRange(gen.CmdList);
            }
        }

        private void InitDisplaySettings()
        {
            // network layer is only run in self-contained config-mode
            if (_wizardData.ConfigMode == ConfigMode.SelfContained)
            {
                // network settings.
                XC4EthNetSettings netSetup = new XC4EthNetSettings(_wizardData, _ethModuleParams);
                _generatorList.Add(netSetup);

                // XCA Sources are different
                XC4EthSourceSettingsXCA srcSetup = new XC4EthSourceSettingsXCA(_ethModuleParams);
                _generatorList.Add(srcSetup);
            }

            // Unlike the network and source generators, this one is not tied to
            // ConfigMode.SelfContained.
            if (ExtCmdList != null)
            {
                if (ExtCmdList.Count > 0)
                {
                    _generatorList.Add(new ListCmdGen(ExtCmdList));
                }
            }

        }
    }
}
