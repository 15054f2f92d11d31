/*
 * Builds read commands for all Ethernet module parameters. Generate takes every parameter from the
 * handler passed to the constructor, turns each into a get command with the cmdGet template, and
 * wraps the strings as ComSourceItem entries in CmdList.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.ETH;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.ETH
{
    class ReadAllEthParamsGen :
            IXC4SettingsGenerator
    {
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public ReadAllEthParamsGen(EthModuleParamHandler ethUserParams)
        {
            if (ethUserParams == null)
            {
                throw new ArgumentNullException("ethUserParams");
            }
            EthUserParams = ethUserParams;
        }

        public EthModuleParamHandler EthUserParams
        {
            get;
            private set;
        }

        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }
        public void Generate()
        {
            // Clearing first makes a repeated Generate call replace the commands instead of
            // appending. CmdList stays the same list object and is refilled each time.
            _cmdList.Clear();
            List<XC4Parameter> paramList = new List<XC4Parameter>(EthUserParams.GetAllParameter());
            List<string> commandList = new List<string>();

            XC4ParamConverter.XC4ParamListToGetCmdList(paramList, commandList, XC4EthCmdList.cmdGet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(commandList));
        }        
    }
}
