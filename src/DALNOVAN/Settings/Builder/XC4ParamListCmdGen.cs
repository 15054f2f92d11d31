/*
 * Turns a fixed list of parameters into set commands from the CPU command set and wraps them as
 * command items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;
using DALNOVAN;

namespace DALNOVAN.Settings.Builder
{
    /// <summary>
    /// Konvertiert DALNOVAN-Parameter in Kommandostrings 
    /// </summary>
    [CLSCompliant(false)]
    class XC4ParamListCmdGen : IXC4SettingsGenerator
    {
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        /// <summary>
        /// A null list throws. The list is kept by reference, so changes made to it before Generate
        /// appear in the output.
        /// </summary>
        public XC4ParamListCmdGen(List<XC4Parameter> paramList)
        {
            if (paramList == null)
                throw new ArgumentNullException("paramList");
            ParamList = paramList;
        }

        public List<XC4Parameter> ParamList { get; private set; }

        /// <summary>
        /// Holt die Liste der von diesem Generator erezugten Kommandos
        /// </summary>
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        /// <summary>
        /// Erzeugt die Kommandostrings
        /// </summary>
        public void Generate()
        {
            // Cleared first, so each Generate replaces the earlier output.
            _cmdList.Clear();
            List<String> cmdString = new List<string>();
            XC4ParamConverter.XC4ParamListToSetCmdList(ParamList.ToArray(), cmdString, XC4CpuCmdList.cmdSet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdString));
        }
    }
}
