/*
 * Produces the set command for the Ethernet module's source Type parameter at index 0. Generate
 * clears CmdList and fetches that parameter from the handler. It then assigns the parameter an
 * empty string value, converts it with the cmdSet template and stores whatever commands the
 * converter builds.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using System.Linq;
using DALNOVAN.CmdInterface.ETH;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using SolarDisplayConfigurator;

namespace SafetyDisplayConfigurator.ConfigBuilder.ETH
{
    class XC4EthSourceSettingsXCA :
            IXC4SettingsGenerator
    {
        private EthModuleParamHandler _ethModuleParams;
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public XC4EthSourceSettingsXCA(EthModuleParamHandler ethModuleParams)
        {
            if (ethModuleParams == null)
            {
                throw new ArgumentNullException("ethModuleParams");
            }

            _ethModuleParams = ethModuleParams;
        }

        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }
        public void Generate()
        {
            _cmdList.Clear();
            SourceSettings();
        }

        private void SourceSettings()
        {
            List<XC4Parameter> userParams = new List<XC4Parameter>();

            XC4Parameter param =
                    _ethModuleParams.GetSourceParam(EthModuleParamHandler.SourceParams.Type, 0);
            // The value is fixed here rather than kept from the handler, so the output does not
            // depend on the parameter's current value.
            param.Value = "";
            userParams.Add(param);

            List<string> commandList = new List<string>();
            XC4ParamConverter.XC4ParamListToSetCmdList(userParams.ToArray(), commandList, XC4EthCmdList.cmdSet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(commandList));
        }        
    }
}
