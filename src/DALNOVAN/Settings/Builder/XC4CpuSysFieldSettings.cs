using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;
using DALNOVAN;



namespace DALNOVAN.Settings.Builder
{
    /// <summary>
    /// CPU Setup for DALNOVAN SystemFields
    /// </summary>
    [CLSCompliant(false)]
    class XC4CpuSysFieldSettings : IXC4SettingsGenerator
    {
        private WizardData _wizardData;
        private XC4UserParamHandler _userParams;

        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();
 
        /// <summary>
        /// Unlike the XCA generators, this one does not set the static builder UserParams.
        /// </summary>
        public XC4CpuSysFieldSettings(WizardData wizardData, 
            XC4UserParamHandler userParams)
        {
            if (wizardData == null)
                throw new ArgumentNullException("wizardData");

            if (userParams == null)
                throw new ArgumentNullException("userParams");

            _wizardData = wizardData;
            _userParams = userParams;
        }

        /// <summary>
        /// Holt die Liste der Kommandostrings, die zu Setup der Zielkarte notwendig sind
        /// </summary>
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }
      
        /// <summary>
        /// Generates the CPU settings
        /// </summary>
        public void Generate()
        {
            // Each converter appends its own commands in this fixed order; AdminParams are always
            // left null.
            _cmdList.Clear();

            RelayDeviceSettings();
            TempSensorSettings();

            TimeValueSettings();
            DateValueSettings();
            VerboseValueSettings();
            IntensityValueSettings();
        }

        /// <summary>
        /// DispData is cleared explicitly here; the other converters don't set it.
        /// </summary>
        private void RelayDeviceSettings()
        {
            RelayDeviceConverter converter = new RelayDeviceConverter();
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;
            converter.AdminParams = null;
            converter.DispData = null;

            List<string> cmdList = converter.ToXC4UserParameter();

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void TempSensorSettings()
        {
            TempSensorConverter converter = new TempSensorConverter();
            converter.AdminParams = null;
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;

            List<string> cmdList = converter.ToXC4UserParameter();

            // add zum rest
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void TimeValueSettings()
        {
            TimeFieldConverter converter = new TimeFieldConverter();
            converter.AdminParams = null;
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;
                     
            List<string> cmdList = converter.ToXC4UserParameter();
         
            // add zum rest
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));

        }
       
        private void DateValueSettings()
        {
            DateFieldConverter converter = new DateFieldConverter();
            converter.AdminParams = null;
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;
            
            List<string> cmdList = converter.ToXC4UserParameter();

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void VerboseValueSettings()
        {
            VerboseFieldConverter converter = new VerboseFieldConverter();
            converter.AdminParams = null;
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;
                      
            List<string> cmdList = converter.ToXC4UserParameter();

            // add zum rest
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void IntensityValueSettings()
        {
            IntensityConverter converter = new IntensityConverter();
            converter.AdminParams = null;
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;

            List<string> cmdList = converter.ToXC4UserParameter();
                
            // add zum rest
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

    }
}
