using System.Collections.Generic;

using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU
{
    /// <summary>
    /// Generates command list to read DALNOVAN CPU version information.
    /// </summary>
    internal class ReadCpuVersionGen : IXC4SettingsGenerator
    {
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        /// <summary>
        /// Gets the command list.
        /// </summary>
        /// <value>
        /// The command list.
        /// </value>
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        /// <summary>
        /// Generates the command to read the version.
        /// </summary>
        public void Generate()
        {
            // Clearing first means each Generate call yields exactly one version command, however
            // often it runs.
            _cmdList.Clear();

            GenerateReadVersion();
        }

        #region DALNOVAN CPU Version V1 and V2

        private void GenerateReadVersion()
        {
            // The version command has no parameters, so it is formatted once and sent as a single
            // item.
            string cmdStr = XC4CpuCmdList.cmdVersion.Format();
            _cmdList.Add(ComSourceItemBuilder.Item(cmdStr));
        }

        #endregion
    }
}
