/*
 * Produces the CPU system-field settings by running six V1 converters in a fixed order: relay
 * device, temperature sensor, time, date, verbose and intensity. Each converter is a new instance
 * that gets the same wizard data and user parameter handler, with AdminParams set to null. Each
 * converter's string commands are wrapped as command items and appended to one shared list, so the
 * output order follows the call order in Generate.
 */
using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.Config.Converter.V1;
using DALNOVAN.IO;
using DALNOVAN;



namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V1
{
    /// <summary>
    /// CPU Setup for DALNOVAN SystemFields
    /// </summary>
    [CLSCompliant(false)]
    class XC4CpuSysFieldSettingsV1 : IXC4SettingsGenerator
    {
        private WizardData _wizardData;
        private XC4UserParamHandlerV1 _userParams;

        /// <summary>
        /// Collects the output of all six steps. It is emptied only at the start of Generate.
        /// </summary>
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();
 
        /// <summary>
        /// Unlike the standby generator, this constructor does not set the static builder handler.
        /// Each converter gets the handler through its own UserParams property instead.
        /// </summary>
        public XC4CpuSysFieldSettingsV1(WizardData wizardData, 
            XC4UserParamHandlerV1 userParams)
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
            // Clearing first keeps repeated calls from duplicating commands.
            _cmdList.Clear();

            // Changing the order of these calls changes the order of the commands in CmdList.
            RelayDeviceSettings();
            TempSensorSettings();

            TimeValueSettings();
            DateValueSettings();
            VerboseValueSettings();
            IntensityValueSettings();
        }

        private void RelayDeviceSettings()
        {
            // The relay converter is the only one here whose DispData is set, and it is set
            // explicitly to null.
            RelayDeviceConverterV1 converter = new RelayDeviceConverterV1();
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;
            converter.AdminParams = null;
            converter.DispData = null;

            // The converter builds its own string list, which is then wrapped as command items.
            List<string> cmdList = converter.ToXC4UserParameter();

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void TempSensorSettings()
        {
            // Gets the same handler and wizard data as the relay step, so both read the same
            // parameter set.
            TempSensorConverterV1 converter = new TempSensorConverterV1();
            converter.AdminParams = null;
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;

            List<string> cmdList = converter.ToXC4UserParameter();

            // add zum rest
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void TimeValueSettings()
        {
            // A fresh converter per step means no state carries over from the earlier converters.
            TimeFieldConverterV1 converter = new TimeFieldConverterV1();
            converter.AdminParams = null;
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;
                     
            // The time commands are appended after the relay and sensor commands.
            List<string> cmdList = converter.ToXC4UserParameter();
         
            // add zum rest
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));

        }
       
        private void DateValueSettings()
        {
            // Configured the same way as the time converter. Its output follows the time commands.
            DateFieldConverterV1 converter = new DateFieldConverterV1();
            converter.AdminParams = null;
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;
            
            List<string> cmdList = converter.ToXC4UserParameter();

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void VerboseValueSettings()
        {
            // The verbose settings come after time and date, before intensity.
            VerboseFieldConverterV1 converter = new VerboseFieldConverterV1();
            converter.AdminParams = null;
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;
                      
            List<string> cmdList = converter.ToXC4UserParameter();

            // add zum rest
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void IntensityValueSettings()
        {
            // This is the last step, so its commands end CmdList.
            IntensityConverterV1 converter = new IntensityConverterV1();
            converter.AdminParams = null;
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;

            List<string> cmdList = converter.ToXC4UserParameter();
                
            // add zum rest
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

    }
}
