/*
 * Builds get commands for the Ethernet module's system parameters. Generate clears CmdList and
 * collects one parameter for each SystemParams value except SavedEnergy. It then converts them
 * with the Ethernet get command and wraps the resulting strings as command items.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;

namespace DALNOVAN.Settings.Builder
{
    class ReadEthNetworkParamsGen : IXC4SettingsGenerator
    {
        List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public ReadEthNetworkParamsGen(EthModuleParamHandler ethParams)
        {
            if (ethParams == null)
                throw new ArgumentNullException("ethParams");

            EthParams = ethParams;
        }

        public EthModuleParamHandler EthParams { get; private set; }

        public List<ComSourceItem> CmdList { get { return _cmdList; } }

        public void Generate()
        {
            _cmdList.Clear();

            // System Params
            List<XC4Parameter> paramList = new List<XC4Parameter>();
            foreach (EthModuleParamHandler.SystemParams param in Enum.GetValues(typeof(EthModuleParamHandler.SystemParams)))
            {
                // SavedEnergy is skipped, so this generator never emits a get command for it. All
                // other system parameters follow enum value order.
                if (param == EthModuleParamHandler.SystemParams.SavedEnergy)
                    continue;

                paramList.Add(EthParams.GetSystemParams(param));
            }

            List<string> cmdList = new List<string>();
            XC4ParamConverter.XC4ParamListToGetCmdList(paramList, cmdList, XC4EthCmdList.cmdGet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }
    }
}
