/*
 * Wraps a fixed list of command strings as command items with no delay.
 */
using System.Collections.Generic;

namespace DALNOVAN.Settings.Builder
{
    class ListCmdGen : IXC4SettingsGenerator
    {
        public List<string> ParamList { get; private set; }

        readonly List<DALNOVAN.IO.ComSourceItem> _cmdList = new List<DALNOVAN.IO.ComSourceItem>();
        public List<DALNOVAN.IO.ComSourceItem> CmdList { get { return _cmdList; } }

        public ListCmdGen(List<string> paramList)
        {
            if (paramList == null)
            {
                throw new System.ArgumentNullException("paramList");
            }

            // The caller's list itself is kept, so later changes to it show up in the next
            // Generate.
            ParamList = paramList;
        }

        public void Generate()
        {
            // Clearing first means repeated calls rebuild the list instead of appending
            // duplicates.
            _cmdList.Clear();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(ParamList));
        }
    }
}
