using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using DALNOVAN;
using SafetyDisplayConfigurator;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V1
{
    /// <summary>
    /// CPU Settings for XCA AutoRecord 
    /// </summary>
    /// <remarks>
    /// This settings generator will start auto records
    /// for the saftey display.
    /// </remarks>
    [CLSCompliant(false)]
    class XC4CpuSettingsXCAAutoRecordV1 : XC4CpuSettingsXCABaseV1
    {
        public XC4CpuSettingsXCAAutoRecordV1(WizardData wizardData,
            XC4UserParamHandlerV1 userParams)
            : base(wizardData, userParams)
        {
           
        }

        /// <summary>
        /// Order matters: modules are disabled and counters cleared before anything is configured,
        /// and display and auto record come last so they build on the counters and sources set up
        /// before.
        /// </summary>
        public override void Generate()
        {
            _cmdList.Clear();

            // disable all modules
            DisableModules();

            // clear S0 Counter
            ClearS0Counter();

            // set time interval of main data update
            ClockSettings();

            // setup meter reader
            ReaderSettings();

            // setup S0-counter
            S0SettingsAutoRecord();

            SourceSettingsAutoRecord();

            // setup the display output
            DisplaySettings();

            // setup auto record
            AutoRecordSettings();

        }


        /// <summary>
        /// Both counters are set to external mode with power from variable 6; counter 0 feeds
        /// channel 1 and counter 1 feeds channel 0.
        /// </summary>
        private void S0SettingsAutoRecord()
        {
          
            List<String> cmdList = new List<string>();
            // setup external receiver reset counter 1
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.S0ParamSettings(
                0,                        //counter
                true,                     //enable
                -1,                       //channel
                XCACpuParamsDef.CHANNEL_COUNTER_EXT_RESET_1,  //Var
                1,                       //S0-Mode (external) 
                XCACpuParamsDef.S0_SHIFT,  //shift 
                XCACpuParamsDef.ENERGY_MULT, //all S0 meter power are given in W
                XC4UserParamHandlerV1.EVENT_DAY_OF_MONTH, //count event
                XC4UserParamHandlerV1.EVENT_NONE, //reset event
                XCACpuParamsDef.S0_SCF,         //SCF 
                false).ToArray(), cmdList, XC4CpuCmdList.cmdSet);


           // setup external receiver reset counter 1
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.S0ParamSettings(
                1,                        //counter
                true,                     //enable
                -1,                       //channel
                XCACpuParamsDef.CHANNEL_COUNTER,  //Var
                1,                        //S0-Mode (external) 
                XCACpuParamsDef.S0_SHIFT, //shift
                XCACpuParamsDef.ENERGY_MULT,         //all S0 meter power are given in W
                XC4UserParamHandlerV1.EVENT_DAY_OF_MONTH, //count event
                XC4UserParamHandlerV1.EVENT_NONE, //reset event
                XCACpuParamsDef.S0_SCF,        //SCF 
                false).ToArray(), cmdList, XC4CpuCmdList.cmdSet);



           // Both counter commands are collected first and appended in one batch.
           _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        /// <summary>
        /// Enables the evaluation of channels 0 to 3 only; other fields are left as DisableModules
        /// and the device leave them.
        /// </summary>
        private void SourceSettingsAutoRecord()
        {
         
            List<String> cmdList = new List<string>();
            // If EFields is 3 or less, channel 3 or higher channels are never enabled.
            for (int i = 0; i < _userParams.EFields; i++)
            {
                switch (i)
                {
                    case XCACpuParamsDef.CHANNEL_COUNTER:
                    case XCACpuParamsDef.CHANNEL_COUNTER_EXT_RESET_1:
                    case 3:
                    case XCACpuParamsDef.CHANNEL_COUNTER_EXT_RESET_2:
                        int scaleFactor = 1;
                        int shiftNum = 0;
                        int offset = 0;
                        XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.EFieldSettings(
                             i,                   //Var
                             scaleFactor,                       //ScaleFactor
                             shiftNum,                       //ShiftNum
                             offset,                       //Offset
                             0,                       //stop recording value
                             0,                       //stop recording charge
                             0).ToArray(),            //stop recording error
                             cmdList, XC4CpuCmdList.cmdSet);
                        break;
                    default:
                        break;
                }
            }
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        /// <summary>
        /// The arithmetic module is only set up when some display line shows source 3; otherwise it
        /// stays disabled by DisableModules.
        /// </summary>
        private void AutoRecordSettings()
        {
            if (HasDispSourceChannel(3))
            {
                // setup power calculation
                List<String> cmdList = new List<string>();

                XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.CalcArithmeticSettings(
                    0,                        //AritDel Index
                    true,                     // enable
                    7,                        // Function
                    3,                        // Var0 
                    2,                        // Var1 
                    1).ToArray(),              // unused operand A only       
                    cmdList, XC4CpuCmdList.cmdSet);

                _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
            }

        }

    }

}
