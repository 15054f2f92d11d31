using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;
using SafetyDisplayConfigurator;


namespace DALNOVAN.Settings.Builder
{
    /// <summary>
    /// This type generates the DALNOVAN settings for ethernet source settings for
    /// safety display.
    /// </summary>
    [CLSCompliant(false)]
    class XC4EthSourceSettingsXCA : IXC4SettingsGenerator
    {
        private EthModuleParamHandler _ethModuleParams;
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public XC4EthSourceSettingsXCA(EthModuleParamHandler ethModuleParams)
        {
            if (ethModuleParams == null)
            {
                throw new ArgumentNullException("ethModuleParams");
            }

            _ethModuleParams = ethModuleParams;
        }

        /// <summary>
        /// Holt die Liste der Kommandostrings, die zu Setup
        /// der Zielkarte notwendig sind
        /// </summary>
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        /// <summary>
        /// Generate the DALNOVAN settings needed for this type
        /// </summary>
        public void Generate()
        {
            // The list is cleared first, so a repeated call yields the same single command.
            _cmdList.Clear();

            // source settings parameter "type" set to empty value, otherwise ecom100xc4 does not put data into mdp
            SourceSettings();
        }

       
        private void SourceSettings()
        {
            List<XC4Parameter> paramList = new List<XC4Parameter>();
            List<String> cmdList = new List<string>();

            // remove last dataset
            XC4Parameter typeParam = _ethModuleParams.GetSourceParam(
                EthModuleParamHandler.SourceParams.Type, 0);          

            // Sent as empty, as the remark in Generate requires, so the module puts data through.
            typeParam.Value = String.Empty;
            paramList.Add(typeParam);

            XC4ParamConverter.XC4ParamListToSetCmdList(paramList.ToArray(), cmdList,
                XC4EthCmdList.cmdSet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

    }

}
