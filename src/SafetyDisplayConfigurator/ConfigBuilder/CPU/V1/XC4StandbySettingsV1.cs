/*
 * Builds the standby time window command. Generate reads the start and end seconds from the
 * wizard's standby parameters. If standby is disabled, it replaces both with 86400. It then
 * converts the two values into set commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using DALNOVAN;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V1
{
    /// <summary>
    /// Settings for Standby Device
    /// </summary>
    [CLSCompliant(false)]
    class XC4StandbySettingsV1 : IXC4SettingsGenerator
    {
        private SolarDisplayConfigurator.WizardData _wizardData;
        private XC4UserParamHandlerV1 _userParams;
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();
         
        /// <summary>Konstruktor</summary>
        public XC4StandbySettingsV1(SolarDisplayConfigurator.WizardData wizardData, 
            XC4UserParamHandlerV1 userParams)
        {
            if (wizardData == null)
                throw new ArgumentNullException("wizardData");

            if (userParams == null)
                throw new ArgumentNullException("userParams");

            _wizardData = wizardData;
            _userParams = userParams;

            // Sets the builder's shared static handler, so the generator constructed last decides
            // which handler the StandbySettings call uses.
            XC4UserParamBuilderV1.UserParams = _userParams;
        }

        /// <summary>
        /// Holt die Liste der Kommandostrings, die zu Setup der Zielkarte notwendig sind
        /// </summary>
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }
              
        /// <summary>
        /// Erzeugt die Standby-Einstellungen
        /// </summary>
        public void Generate()
        {
            _cmdList.Clear();
            List<String> cmdList = new List<string>();

            int startTimeSecs = _wizardData.StandbyParameter.StartTimeSec;
            int endTimeSecs = _wizardData.StandbyParameter.EndTimeSec;

            // For example, when standby is disabled with start 3600 and end 7200, both values
            // become 86400 and the stored times are ignored.
            if (!_wizardData.StandbyParameter.Enabled)
            {
                // 86400 is the number of seconds in a day. The code marks it as never on, with
                // start equal to end.
                startTimeSecs = 86400; //never on
                endTimeSecs = 86400;   //never on
            }

            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.StandbySettings(
                startTimeSecs,
                endTimeSecs).ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            // Cleared at the start, so CmdList holds only this call's commands.
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
            
        }

}
}
