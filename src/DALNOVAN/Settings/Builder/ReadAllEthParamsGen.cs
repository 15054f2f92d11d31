/*
 * Builds get commands for every parameter of the Ethernet module. Generate clears CmdList and
 * takes all parameters from EthUserParams. It converts them with the Ethernet get command and
 * wraps the strings as command items, so each call replaces the list rather than extending it.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;

namespace DALNOVAN.Settings.Builder
{
    class ReadAllEthParamsGen : IXC4SettingsGenerator
    {
        List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public ReadAllEthParamsGen(EthModuleParamHandler ethUserParams)
        {
            if (ethUserParams == null)
                throw new ArgumentNullException("ethUserParams");

            EthUserParams = ethUserParams;
        }

        public EthModuleParamHandler EthUserParams { get; private set; }

        public List<ComSourceItem> CmdList { get { return _cmdList; } }

        public void Generate()
        {
            _cmdList.Clear();
            
            List<XC4Parameter> paramList = new List<XC4Parameter>(EthUserParams.GetAllParameter());

            List<string> cmdList = new List<string>();
            XC4ParamConverter.XC4ParamListToGetCmdList(paramList, cmdList, XC4EthCmdList.cmdGet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }
    }
}
