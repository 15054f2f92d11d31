/*
 * Builds the command list for a brightness test on a V2 CPU. Generate first queues get commands
 * for the auto mode and the default, maximum and minimum intensity. It then queues set commands
 * that switch auto mode to false and set the default intensity to Intensity, so the reads sit
 * ahead of the writes. CpuUserParams is required at construction, and Intensity must be set
 * beforehand or 0 is used.
 */
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V2
{
    class BrightnessTestParamsGenV2 : IXC4SettingsGenerator
    {
        public XC4UserParamHandlerV2 CpuUserParams { get; private set; }

        int _intensity;
        public int Intensity
        {
            get { return _intensity; }
            set 
            {
                // Accepts 0 to 255. Anything else throws and leaves the old value in place.
                if ((value < 0) || (value > 255))
                {
                    throw new System.ArgumentOutOfRangeException("intensity");
                }

                _intensity = value;
            }
        }

        readonly List<global::DALNOVAN.IO.ComSourceItem> _cmdList = new List<global::DALNOVAN.IO.ComSourceItem>();
        public List<global::DALNOVAN.IO.ComSourceItem> CmdList { get { return _cmdList; } }

        public BrightnessTestParamsGenV2(XC4UserParamHandlerV2 cpuUserParams)
        {
            if (cpuUserParams == null)
            {
                throw new System.ArgumentNullException("cpuUserParams");
            }

            CpuUserParams = cpuUserParams;
        }

        public void Generate()
        {
            // The list is cleared so each Generate call yields one fresh get-then-set sequence.
            _cmdList.Clear();

            GenerateGetCurrentBrightnessCmds();
            GenerateBrightnessTestCmds();
        }

        void GenerateGetCurrentBrightnessCmds()
        {
            List<XC4Parameter> cpuParams = new List<XC4Parameter>();
            List<string> cmds = new List<string>();

            XC4Parameter xc4Param = CpuUserParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.AutoMode);
            cpuParams.Add(xc4Param);

            xc4Param = CpuUserParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.DefIntensity);
            cpuParams.Add(xc4Param);

            xc4Param = CpuUserParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.MaxIntensity);
            cpuParams.Add(xc4Param);

            xc4Param = CpuUserParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.MinIntensity);
            cpuParams.Add(xc4Param);

            // The parameters are passed unchanged to build read-only get commands.
            XC4ParamConverter.XC4ParamListToGetCmdList(cpuParams, cmds, XC4CpuCmdList.cmdGet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmds));
        }

        void GenerateBrightnessTestCmds()
        {
            List<XC4Parameter> cpuParams = new List<XC4Parameter>();
            List<string> cmds = new List<string>();

            XC4Parameter xc4Param = CpuUserParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.AutoMode);
            // New parameters carry only the name and the test value, leaving the objects held by
            // CpuUserParams unchanged.
            cpuParams.Add(new XC4Parameter(xc4Param.Name, "false"));

            xc4Param = CpuUserParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.DefIntensity);
            cpuParams.Add(new XC4Parameter(xc4Param.Name, Intensity.ToString()));

            XC4ParamConverter.XC4ParamListToSetCmdList(cpuParams.ToArray(), cmds, XC4CpuCmdList.cmdSet);
            // Items get no delay, since ItemList without a delay uses 0.
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmds));
        }
    }
}
