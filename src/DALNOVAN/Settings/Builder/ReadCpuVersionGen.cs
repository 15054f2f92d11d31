/*
 * Produces a single command item that asks the CPU for its version. Generate clears CmdList and
 * adds the formatted version command, so after each call the list holds exactly one entry.
 */
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;

namespace DALNOVAN.Settings.Builder
{
    class ReadCpuVersionGen : IXC4SettingsGenerator
    {
        List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public ReadCpuVersionGen()
        {
         
        }

        public List<ComSourceItem> CmdList { get { return _cmdList; } }

        public void Generate()
        {
            _cmdList.Clear();

            GenerateReadVersion();
        }

        private void GenerateReadVersion()
        {
            string cmdList = XC4CpuCmdList.cmdVersion.Format();

            _cmdList.Add(ComSourceItemBuilder.Item(cmdList));
        }
    }
}
