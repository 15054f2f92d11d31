/*
 * Builds the ordered list of communication items that reads back every user and admin parameter of
 * a CPU configuration. When ReadDispValues is set, it also adds one show-out command per D field.
 * Generate clears the list and appends, in order, get commands for all user parameters, sys
 * commands for all admin parameters, and then the optional show-out commands. Callers read CmdList
 * after calling Generate.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.CmdInterface;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V1
{
    class ReadAllCpuParamsGenV1 : IXC4SettingsGenerator
    {
        /// <summary>
        /// Both handlers are required, and a null one throws ArgumentNullException, so the generate
        /// steps use them without further checks.
        /// </summary>
        public ReadAllCpuParamsGenV1(XC4UserParamHandlerV1 cpuUserParams, XC4AdminParamHandlerV1 cpuAdminParams)
        {
            if (cpuUserParams == null)
                throw new ArgumentNullException("cpuUserParams");
            if (cpuAdminParams == null)
                throw new ArgumentNullException("cpuAdminParams");

            this.CpuUserParams = cpuUserParams;
            this.CpuAdminParams = cpuAdminParams;
            this.ReadDispValues = false;
        }

        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public XC4UserParamHandlerV1 CpuUserParams { get; private set; }

        public XC4AdminParamHandlerV1 CpuAdminParams { get; private set; }

        public bool ReadDispValues { get; set; }

        /// <summary>
        /// Returns the live list, not a copy, so a caller holding it sees the contents replaced on
        /// the next Generate.
        /// </summary>
        public List<ComSourceItem> CmdList { get { return _cmdList; } }

        public void Generate()
        {
            // Clearing first stops repeated Generate calls from piling up duplicate commands.
            _cmdList.Clear();
            GenerateUserParamsToRead();
            GenerateAdminParamsToRead();

            if (ReadDispValues)
            {
                GenerateReadDispValues();
            }
        }

        private void GenerateUserParamsToRead()
        {
            var list = new List<XC4Parameter>(this.CpuUserParams.GetAllParameter());
            var readcmdlist = new List<string>();

            // User parameters become get commands built with cmdGet. Admin parameters below go
            // through the sys converter with cmdSys instead.
            XC4ParamConverter.XC4ParamListToGetCmdList(list, readcmdlist, XC4CpuCmdList.cmdGet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(readcmdlist));
        }

        private void GenerateAdminParamsToRead()
        {
            var list = new List<XC4Parameter>(this.CpuAdminParams.GetAllParameter());
            var readcmdlist = new List<string>();

            XC4ParamConverter.XC4ParamListToSysCmdList(list, readcmdlist, XC4CpuCmdList.cmdSys);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(readcmdlist));
        }

        /// <summary>
        /// Adds one show-out command for each index from 0 to DFields minus 1. With DFields of 3
        /// this adds items for 0, 1 and 2, and a DFields of zero adds none.
        /// </summary>
        private void GenerateReadDispValues()
        {
            var cmdList = new List<XC4Command>();

            for (int i = 0; i < this.CpuUserParams.DFields; i++)
            {
                cmdList.Add(XC4CpuCmdList.GetShowOut(i));
            }

            var strCmdList = new List<string>();

            foreach(var cmd in cmdList)
            {
                strCmdList.Add(cmd.Format());
            }

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(strCmdList));
        }
    }
}
