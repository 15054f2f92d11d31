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
    /// CPU Settings for XCA CountInverted 
    /// </summary>
    [CLSCompliant(false)]
    class XC4CpuSettingsXCAExtResetCountV1 : XC4CpuSettingsXCABaseV1
    {
        /// <summary>
        /// Builds the setup for two externally reset counters on channels 1 and 2.
        /// </summary>
        public XC4CpuSettingsXCAExtResetCountV1(WizardData wizardData,
            XC4UserParamHandlerV1 userParams)
            : base(wizardData, userParams)
        {
           
        }

        /// <summary>
        /// Generates the settings for the CPU
        /// </summary>
        public override void Generate()
        {
            // Same order as the auto record variant, but without auto record and with its own S0
            // and source setup.
            _cmdList.Clear();

            // disable all modules not used anymore
            DisableModules();

            // clear S0 Counter
            ClearS0Counter();

            // set time interval of main data update
            ClockSettings();

            ReaderSettings();

            // setup S0-Counter, S0-counter-external  
            S0Settings();

            // enable the used sources
            SourceSettings();

            // setup display line content
            DisplaySettings();

        }


        /// <summary>
        /// CounterIndex maps channel 1 to counter 0 and channel 2 to counter 1, so each counter
        /// writes to its own variable.
        /// </summary>
        private void S0Settings()
        {
            List<String> cmdList = new List<string>();

            // setup external receiver reset counter 1
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.S0ParamSettings(
                XCACpuParamsDef.CounterIndex(1),              //counter //must be special defined in cpu ops
                true,                         //enable
                -1,                           //channel
                XCACpuParamsDef.CHANNEL_COUNTER_EXT_RESET_1,  //Var of counter 1
                1,                           //S0-Mode (external) 
                XCACpuParamsDef.S0_SHIFT,          //shift 
                XCACpuParamsDef.ENERGY_MULT, //all S0 meter power is given in W
                XC4UserParamHandlerV1.EVENT_DAY_OF_MONTH, //count event
                XC4UserParamHandlerV1.EVENT_S0_CHANNEL_0, //reset event
                XCACpuParamsDef.S0_SCF,              //value scale factor  
                false).ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            // setup external receiver reset counter 2
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.S0ParamSettings(
               XCACpuParamsDef.CounterIndex(2),              //counter
                true,                         //enable
                -1,                           //channel
                XCACpuParamsDef.CHANNEL_COUNTER_EXT_RESET_2, //Var of counter 2
                1,                            //S0-Mode
                XCACpuParamsDef.S0_SHIFT,     //shift
                1000,                         //subst = 1000    
                XC4UserParamHandlerV1.EVENT_S0_CHANNEL_0, //count event
                XC4UserParamHandlerV1.EVENT_S0_CHANNEL_1, //reset event
                1,                             //value scale factor  
                false).ToArray(), cmdList, XC4CpuCmdList.cmdSet);        // simulator must be set to inactive


            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        /// <summary>
        /// Only channels 0, 1 and 2 are enabled; channel 3 stays off in this variant.
        /// </summary>
        private void SourceSettings()
        {
           // enable the counter sources
            List<String> cmdList = new List<string>();
            // Fields beyond EFields are never sent, so a small EFields value leaves counter
            // channels disabled.
            for (int i = 0; i < _userParams.EFields; i++)
            {
                switch (i)
                {
                    case XCACpuParamsDef.CHANNEL_COUNTER:
                    case XCACpuParamsDef.CHANNEL_COUNTER_EXT_RESET_1:
                    case XCACpuParamsDef.CHANNEL_COUNTER_EXT_RESET_2:
                        int scaleFactor = 1;
                        int shiftNum = 0;
                        int offset = 0;
                        XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.EFieldSettings(
                             i,                    //Var
                               scaleFactor,             //ScaleFactor
                               shiftNum,            //ShiftNum
                               offset,              //Offset
                                0,                 //stop recording value
                                0,                 //stop recording charge
                                0).ToArray(),      //stop recording error
                                cmdList, XC4CpuCmdList.cmdSet);
                        break;
                    default:
                        break;
                }
            }
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));

        }


       
    }
}
