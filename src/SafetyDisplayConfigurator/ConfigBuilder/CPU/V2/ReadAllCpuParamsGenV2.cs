using System;
using System.Collections.Generic;

using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V2
{
    /// <summary>
    /// Generates command list to read DALNOVAN CPU parameters.
    /// </summary>
    internal class ReadAllCpuParamsGenV2 : IXC4SettingsGenerator
    {
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        /// <summary>
        /// Initializes a new instance of the <see Name="ReadAllCpuParamsGen"/> class.
        /// </summary>
        /// <param Name="cpuUserParams">The CPU user params.</param>
        /// <param Name="cpuAdminParams">The CPU admin params.</param>
        public ReadAllCpuParamsGenV2(XC4UserParamHandlerV2 cpuUserParams, XC4AdminParamHandlerV2 cpuAdminParams)
        {
            if (cpuUserParams == null) throw new ArgumentNullException("cpuUserParams");
            if (cpuAdminParams == null) throw new ArgumentNullException("cpuAdminParams");

            CpuUserParams = cpuUserParams;
            CpuAdminParams = cpuAdminParams;

            // Display values are not read unless a caller sets ReadDispValues before calling
            // Generate.
            ReadDispValues = false;
        }

        /// <summary>
        /// Gets the CPU user params.
        /// </summary>
        /// <value>The CPU user params.</value>
        public XC4UserParamHandlerV2 CpuUserParams { get; private set; }

        /// <summary>
        /// Gets the CPU admin params.
        /// </summary>
        /// <value>The CPU admin params.</value>
        public XC4AdminParamHandlerV2 CpuAdminParams { get; private set; }

        public bool ReadDispValues { get; set; }

        /// <summary>
        /// Gets the command list.
        /// </summary>
        /// <value>The command list.</value>
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        /// <summary>
        /// Generates the commands to read all CPU parameters.
        /// </summary>
        public void Generate()
        {
            // The list is rebuilt from scratch on each call. The order is user get commands, then
            // admin sys commands, then optional display reads.
            _cmdList.Clear();

            GenerateUserParamsToRead();
            GenerateAdminParamsToRead();

            if (ReadDispValues)
            {
                GenerateReadDispValues();
            }
        }

        #region DALNOVAN CPU V2

        private void GenerateUserParamsToRead()
        {
            // Unlike ReadCpuParamsGenV2, this reads every user parameter the handler reports, with
            // nothing filtered out.
            List<XC4Parameter> paramList = new List<XC4Parameter>(CpuUserParams.GetAllParameter());
            List<string> newCmdList = new List<string>();

            XC4ParamConverter.XC4ParamListToGetCmdList(paramList, newCmdList, XC4CpuCmdList.cmdGet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(newCmdList));
        }

        private void GenerateAdminParamsToRead()
        {
            List<XC4Parameter> paramList = new List<XC4Parameter>(CpuAdminParams.GetAllParameter());
            List<string> newCmdList = new List<string>();

            // Admin parameters are read with the sys command rather than the get command used for
            // user parameters.
            XC4ParamConverter.XC4ParamListToSysCmdList(paramList, newCmdList, XC4CpuCmdList.cmdSys);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(newCmdList));
        }

        private void GenerateReadDispValues()
        {
            List<XC4Command> cmdList = new List<XC4Command>();
            // There is one show-out command per display field, indexed from 0 to DFields-1. If
            // DFields is 0, nothing is added.
            for (int i = 0; i < CpuUserParams.DFields; i++)
            {
                cmdList.Add(XC4CpuCmdList.GetShowOut(i));
            }

            List<string> strCmdList = new List<string>();
            foreach (XC4Command cmd in cmdList)
            {
                strCmdList.Add(cmd.Format());
            }

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(strCmdList));
        }

        #endregion
    }
}
