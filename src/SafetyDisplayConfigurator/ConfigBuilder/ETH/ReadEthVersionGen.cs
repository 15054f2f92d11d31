/*
 * Produces one command from the cmdVersion template: Generate clears CmdList and adds that
 * formatted command, so after each call CmdList holds exactly one item.
 */
using System.Collections.Generic;
using DALNOVAN.CmdInterface.ETH;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.ETH
{
    class ReadEthVersionGen : 
            IXC4SettingsGenerator
    {
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public ReadEthVersionGen()
        {
        }

        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }
        public void Generate()
        {
            _cmdList.Clear();
            GenerateReadVersion();
        }

        private void GenerateReadVersion()
        {
            // The command needs no parameters, which is why this generator takes no handler.
            string cmd = XC4EthCmdList.cmdVersion.Format();

            _cmdList.Add(ComSourceItemBuilder.Item(cmd));
        }      
    }
}
