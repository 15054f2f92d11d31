/*
 * Turns a caller-supplied list of command strings into ComSourceItem entries through
 * ComSourceItemBuilder.ItemList; CmdList stays empty until Generate runs, and each call rebuilds
 * it from StrCmdList.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.IO;

namespace DALNOVAN.Config.Builder
{
    class GenericCmdGen : IXC4SettingsGenerator
    {
        public GenericCmdGen(List<string> strCmdList)
        {
            if (strCmdList == null)
            {
                throw new ArgumentNullException("strCmdList");
            }

            this.StrCmdList = strCmdList;
        }

        public List<string> StrCmdList { get; private set; }

        public List<DALNOVAN.IO.ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        public void Generate()
        {
            // Clearing first keeps repeated Generate calls from appending duplicate items.
            _cmdList.Clear();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(this.StrCmdList));
        }

        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();
    }
}
