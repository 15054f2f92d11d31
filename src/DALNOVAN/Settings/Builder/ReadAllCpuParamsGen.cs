/*
 * Builds the list of read commands that fetch every CPU parameter from the device. Generate
 * empties CmdList and then appends get commands for all user parameters and system commands for
 * all admin parameters. When ReadDispValues is true, it also appends ten show-output commands.
 * Each step passes its parameters and command to XC4ParamConverter, which fills a string list, and
 * wraps the strings with ComSourceItemBuilder. CmdList therefore always holds user, admin and
 * display commands in that order.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;

namespace DALNOVAN.Settings.Builder
{
    class ReadAllCpuParamsGen : IXC4SettingsGenerator
    {
        List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public ReadAllCpuParamsGen(XC4UserParamHandler cpuUserParams, XC4AdminParamHandler cpuAdminParams)
        {
            if (cpuUserParams == null)
                throw new ArgumentNullException("cpuUserParams");

            if (cpuAdminParams == null)
                throw new ArgumentNullException("cpuAdminParams");
                
            CpuUserParams = cpuUserParams;
            CpuAdminParams = cpuAdminParams;

            // Display values are read only if a caller sets ReadDispValues after construction and
            // before Generate.
            ReadDispValues = false;
        }

        public XC4UserParamHandler CpuUserParams { get; private set; }

        public XC4AdminParamHandler CpuAdminParams { get; private set; }

        public bool ReadDispValues { get; set; }

        public List<ComSourceItem> CmdList { get { return _cmdList; } }

        /// <summary>
        /// Clearing first lets a second call rebuild the list instead of appending duplicates.
        /// CmdList hands out this same list object, so a caller holding it sees it emptied and
        /// refilled.
        /// </summary>
        public void Generate()
        {
            _cmdList.Clear();

            GenerateUserParamsToRead();

            GenerateAdminParamsToRead();

            if (ReadDispValues)
                GenerateReadDispValues();
        }

        private void GenerateUserParamsToRead()
        {
            List<XC4Parameter> paramList = new List<XC4Parameter>(CpuUserParams.GetAllParameter());

            List<string> cmdList = new List<string>();
            XC4ParamConverter.XC4ParamListToGetCmdList(paramList, cmdList, XC4CpuCmdList.cmdGet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void GenerateAdminParamsToRead()
        {
            List<XC4Parameter> paramList = new List<XC4Parameter>(CpuAdminParams.GetAllParameter());

            List<string> cmdList = new List<string>();
            XC4ParamConverter.XC4ParamListToSysCmdList(paramList, cmdList, XC4CpuCmdList.cmdSys);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void GenerateReadDispValues()
        {
            List<XC4Command> cmdObj = new List<XC4Command>();

            // Indices 0 through 9 give exactly ten show-output commands, formatted in ascending
            // index order.
            for (int i = 0; i < 10; i++)
                cmdObj.Add(XC4CpuCmdList.GetShowOut(i));

            List<string> cmdList = new List<string>();
            foreach (XC4Command cmd in cmdObj)
                cmdList.Add(cmd.Format());

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }
    }
}
