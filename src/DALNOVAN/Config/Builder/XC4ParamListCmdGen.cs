/*
 * Builds ComSourceItem entries that set every parameter in ParamList. Generate formats each
 * parameter as a set command through XC4ParamConverter, then wraps the strings with
 * ComSourceItemBuilder.ItemList, replacing any earlier CmdList contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALNOVAN.IO;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Builder
{
    class XC4ParamListCmdGen : IXC4SettingsGenerator
    {
        public XC4ParamListCmdGen(List<XC4Parameter> paramList)
        {
            if (paramList == null)
            {
                throw new ArgumentNullException("paramList");
            }

            this.ParamList = paramList;
        }

        public List<XC4Parameter> ParamList { get; private set; }

        public List<DALNOVAN.IO.ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        public void Generate()
        {
            _cmdList.Clear();

            List<string> cmdList = new List<string>();

            // Uses the shared XC4CpuCmdList.cmdSet object, whose Args are overwritten here; an
            // empty ParamList adds no command strings.
            XC4ParamConverter.XC4ParamListToSetCmdList(this.ParamList.ToArray(),
                                cmdList, XC4CpuCmdList.cmdSet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();
    }
}
