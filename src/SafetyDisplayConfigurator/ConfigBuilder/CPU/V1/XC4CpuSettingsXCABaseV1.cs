using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using DALNOVAN;
using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.XCAType;


namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V1
{
    /// <summary>
    /// DALNOVAN Base class for XCA CPU setup
    /// </summary>
    [CLSCompliant(false)]
    abstract class XC4CpuSettingsXCABaseV1 : IXC4SettingsGenerator
    {
       protected WizardData _wizardData;
       protected XC4UserParamHandlerV1 _userParams;
       protected List<ComSourceItem> _cmdList = new List<ComSourceItem>();
 

        /// <summary>
        /// Sets the shared static UserParams of XC4UserParamBuilderV1, so the last constructed
        /// generator decides which handler all builder calls use.
        /// </summary>
        public XC4CpuSettingsXCABaseV1(WizardData wizardData,
            XC4UserParamHandlerV1 userParams)
        {
            if (wizardData == null)
                throw new ArgumentNullException("wizardData");
            if (userParams == null)
                throw new ArgumentNullException("userParams");

            _wizardData = wizardData;
            _userParams = userParams;

            // Static assignment: affects every later builder call, not just this instance.
            XC4UserParamBuilderV1.UserParams = _userParams;
          
        }

        /// <summary>
        /// Erzeugt die Kommandostrings
        /// </summary>
        public abstract void Generate();

        /// <summary>
        /// Holt die Liste der Kommandostrings, die zu Setup der Zielkarte notwendig sind
        /// </summary>
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }
         
        /// <summary>
        /// Setup for CPU Display settings
        /// </summary>
        protected void DisplaySettings()
        {
            // The converter is chosen from the user parameters and wizard data, so the display
            // commands differ by display type.
            IXCADisplayTypeConverter converter = XCAFactory.GetDisplayTypeConverterV1(_userParams, null, _wizardData);

            List<String> cmdList = converter.ToXC4UserParameter();

            // display data list
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        protected void ClearS0Counter()
        {
            List<String> cmdList = new List<string>();
            XC4UserParamBuilder.ClearS0Counter(cmdList);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }
       
        /// <summary>Setup of the read device</summary>
        protected void ReaderSettings()
        {
            List<String> cmdList = new List<string>();
            // Reader type None clears any reader setup; the port is set up afterwards only for
            // RS232.
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.InitFixedReader(
               0, //reader type
                false,                                  //set default versions
                "",                                     //device path if any
                0,                                      //power watch counter port
                0,                                      //flat port counter
                "'").ToArray(), cmdList, XC4CpuCmdList.cmdSet);         //password

            // The baud code comes from the application settings, not from the wizard.
            if (_wizardData.DispInterface == DisplayInterfaceType.RS232)
            {
                int baudcodeRead1 = SafetyDisplayConfigurator.Properties.Settings.Default.baudrateCOMA;
                XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.InitReaderPort(0,        //reader number
                        baudcodeRead1,       //baudrate
                       -1,                      //charsize-no setup here
                       -1).ToArray(),            //parity-no setup here
                       cmdList, XC4CpuCmdList.cmdSet);
            }

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        /// <summary> 
        /// Disable all optional modules.
        /// </summary>
        protected void DisableModules()
        {
            List<String> cmdList = new List<string>();

            // Every arithmetic and fixed-value module is switched off first, so modules from an
            // earlier setup can't keep running.
            for (int i = 0; i < _userParams.CalcArithmeticModules; i++)
            {
                // disable all aritmetic modules
                XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.CalcArithmeticSettings(
                    i,        //index
                    false,    //enable   
                    0,        //function
                    -1,        //Var0
                    -1,        //Var1
                    -1).ToArray(), cmdList, XC4CpuCmdList.cmdSet);   //Var2
            }

            // disable all fixed-value modules
            for (int i = 0; i < _userParams.CalcFixModules; i++)
            {
                XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.CalcFixSettings(
                    i,       //index
                    -1,             //Var
                     0,   //Value   
                     10).ToArray(), cmdList, XC4CpuCmdList.cmdSet); //mux-code
            }

            // disable ethnernet transfers
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.EodParamSettings(
                  false,                                 //enable ethernet transfer
                  -1,                                    //port selector EOD 
                  -1,                                    //port selector XCA              
                  XC4UserParamHandlerV1.EVENT_DAY_OF_MONTH).ToArray(), //reset event
                  cmdList, XC4CpuCmdList.cmdSet);

            // disable simulator
            XC4Parameter param = _userParams.GetS0Param(XC4UserParamHandlerV1.S0Params.SimEnable);
            param.Value = XC4UserParamValues.EncodeBool(false);
            XC4ParamConverter.XC4ParamListToSetCmdList(new[] { param }, cmdList, XC4CpuCmdList.cmdSet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        protected void ClockSettings()
        {
            List<String> cmdList = new List<string>();
           
            // Static mode with 3600 seconds refreshes the display once an hour; the unused
            // variables are set to -1.
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.RtcSettings(
                 true,  //static display, display update every x seconds
                 3600, //x,  default each display is updated every hour.
                 3600, // y is only if static is set to false. 
                 -1, // variable not used in xca variant.
                 -1,
                 -1,
                 -1,
                 -1,
                 -1,
                 -1,
                 -1,
                 -1,
                 -1).ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.RtcTimeSpanSettings(
                  0, // x
                  0, // y only if static is set to false. 
                  -1,
                  -1,
                  -1,
                  -1,
                  -1,
                  -1,
                  -1,
                  -1,
                  -1,
                  -1).ToArray(), cmdList, XC4CpuCmdList.cmdSet);

           _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        /// <summary>
        /// Returns true as soon as any display line uses the given source; with zero lines it
        /// returns false.
        /// </summary>
        protected bool HasDispSourceChannel(int sourceToFind)
        {
            XCADisplayType type = _wizardData.DisplayType;
            
            for (int i = 0; i < type.Lines; i++)
            {
                if (type.GetVariable(i).Source == sourceToFind)
                {
                    return true;
                }
            }

            return false;
        }

    }
}
