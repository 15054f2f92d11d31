/*
 * Builds get commands for the Ethernet module's system parameters, leaving out SavedEnergy.
 * Generate fetches one parameter from the handler for each other SystemParams value and converts
 * the list with the cmdGet template. It stores the wrapped commands in CmdList, clearing it first
 * so each call replaces the previous result.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.ETH;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.ETH
{
    class ReadEthNetworkParamsGen : 
            IXC4SettingsGenerator
    {
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public ReadEthNetworkParamsGen(EthModuleParamHandler ethParams)
        {
            if (ethParams == null)
            {
                throw new ArgumentNullException("ethParams");
            }
            EthParams = ethParams;
        }
        
        public EthModuleParamHandler EthParams
        {
            get; private set;
        }

        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }
        public void Generate()
        {
            _cmdList.Clear();
            List<XC4Parameter> paramList = new List<XC4Parameter>();

            // Enum.GetValues returns the members sorted by value, so the commands follow that
            // order. A new SystemParams member is picked up here unless it is excluded the way
            // SavedEnergy is.
            foreach (EthModuleParamHandler.SystemParams value  in
                Enum.GetValues(typeof(EthModuleParamHandler.SystemParams)))
            {
                if (value != EthModuleParamHandler.SystemParams.SavedEnergy)
                {
                    paramList.Add(EthParams.GetSystemParams(value));
                }
            }

            List<string> commandList = new List<string>();
            XC4ParamConverter.XC4ParamListToGetCmdList(paramList, commandList, XC4EthCmdList.cmdGet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(commandList));
        }
    }
}
