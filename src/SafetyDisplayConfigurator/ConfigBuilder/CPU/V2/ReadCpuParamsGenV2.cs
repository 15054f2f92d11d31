/*
 * Builds the ordered list of serial commands that read back the configuration of a V2 CPU.
 * Generate clears the list, appends get-commands for user parameters collected from the
 * user-parameter handler, then sys-commands for the admin parameters, and finally, if enabled, one
 * show-out command per D field. ReadStandbyParams and ReadDispValues must be set before Generate
 * is called to take effect. CmdList returns the same list instance each time, and the next
 * Generate empties and refills it.
 */
using System;
using System.Collections.Generic;

using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V2
{
    /// <summary>
    /// Generates command list to read DALNOVAN CPU parameters.
    /// </summary>
    internal class ReadCpuParamsGenV2 : IXC4SettingsGenerator
    {
        /// <summary>
        /// Handed out by reference through CmdList, so a caller holding it sees it cleared and
        /// rebuilt by the next Generate.
        /// </summary>
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        /// <summary>
        /// Initializes a new instance of the <see Name="ReadCpuParamsGEn"/> class.
        /// </summary>
        /// <param Name="cpuUserParams">The CPU user params.</param>
        /// <param Name="cpuAdminParams">The CPU admin params.</param>
        public ReadCpuParamsGenV2(XC4UserParamHandlerV2 cpuUserParams, XC4AdminParamHandlerV2 cpuAdminParams)
        {
            // Both handlers are used later without further null checks, so they are rejected here.
            if (cpuUserParams == null) throw new ArgumentNullException("cpuUserParams");
            if (cpuAdminParams == null) throw new ArgumentNullException("cpuAdminParams");

            CpuUserParams = cpuUserParams;
            CpuAdminParams = cpuAdminParams;

            // Both optional reads start disabled, so a plain Generate produces only the user
            // get-commands and the admin sys-commands.
            ReadStandbyParams = false;
            ReadDispValues = false;
        }

        /// <summary>
        /// Gets the CPU user params.
        /// </summary>
        /// <value>The CPU user params.</value>
        public XC4UserParamHandlerV2 CpuUserParams { get; private set; }

        /// <summary>
        /// Gets the CPU admin params.
        /// </summary>
        /// <value>The CPU admin params.</value>
        public XC4AdminParamHandlerV2 CpuAdminParams { get; private set; }

        /// <summary>
        /// When true, UserParamsToRead appends the standby parameters as the last user group before
        /// conversion.
        /// </summary>
        public bool ReadStandbyParams { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [read display values].
        /// </summary>
        /// <value><c>true</c> if [read display values]; otherwise, <c>false</c>.</value>
        public bool ReadDispValues { get; set; }

        /// <summary>
        /// Gets the command list.
        /// </summary>
        /// <value>The command list.</value>
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        /// <summary>
        /// Generates the commands to read the CPU parameters.
        /// </summary>
        public void Generate()
        {
            // Clearing first keeps repeated Generate calls from piling up duplicate commands.
            _cmdList.Clear();

            // The order is fixed: user reads, then admin reads, then the optional display reads at
            // the end.
            UserParamsToRead();
            AdminParamsToRead();

            if (ReadDispValues)
            {
                GenerateReadDispValues();
            }
        }

        #region DALNOVAN CPU V2

        /// <summary>
        /// Gathers user parameters in a fixed sequence: D fields, E fields, reader, brightness, S0,
        /// S0 channels, S0 counters, arithmetic modules, fix modules, EOD, reflection, RTC, RTC
        /// time span and, optionally, standby. All of them are converted to get-commands in one
        /// batch.
        /// </summary>
        private void UserParamsToRead()
        {
            List<XC4Parameter> paramList = new List<XC4Parameter>();

            // Adds one parameter per D field index for every DFieldParams value except DivPow10.
            // For example, two D fields and an enum of five values add 2 × 4 = 8 parameters. A
            // count of zero adds nothing.
            for (int i = 0; i < CpuUserParams.DFields; i++)
            {
                foreach (XC4UserParamHandlerV2.DFieldParams dFieldParam in Enum.GetValues(typeof(XC4UserParamHandlerV2.DFieldParams)))
                {
                    // DivPow10 is left out here, so it is never included in the get-commands.
                    if (dFieldParam != XC4UserParamHandlerV2.DFieldParams.DivPow10)
                    {
                        paramList.Add(CpuUserParams.GetDFieldParam(dFieldParam, i));
                    }
                }
            }

            // E fields use every EFieldParams value per index, with no exclusion.
            for (int i = 0; i < CpuUserParams.EFields; i++)
            {
                foreach (XC4UserParamHandlerV2.EFieldParams eFieldParam in Enum.GetValues(typeof(XC4UserParamHandlerV2.EFieldParams)))
                {
                    paramList.Add(CpuUserParams.GetEFieldParam(eFieldParam, i));
                }
            }

            // Reader, brightness and S0 groups exist once and are fetched without an index.
            foreach (XC4UserParamHandlerV2.ReaderParams readerParams in Enum.GetValues(typeof(XC4UserParamHandlerV2.ReaderParams)))
            {
                paramList.Add(CpuUserParams.GetReaderParam(readerParams));
            }

            foreach (XC4UserParamHandlerV2.BrightnessParams bParam in Enum.GetValues(typeof(XC4UserParamHandlerV2.BrightnessParams)))
            {
                paramList.Add(CpuUserParams.GetBrightnessParam(bParam));
            }

            foreach (XC4UserParamHandlerV2.S0Params s0Param in Enum.GetValues(typeof(XC4UserParamHandlerV2.S0Params)))
            {
                paramList.Add(CpuUserParams.GetS0Param(s0Param));
            }

            // Indexed groups repeat the whole enum for each channel, counter or module. The counts
            // come from the handler's properties.
            for (int i = 0; i < CpuUserParams.S0Channels; i++)
            {
                foreach (XC4UserParamHandlerV2.S0PulseParams pulsePram in Enum.GetValues(typeof(XC4UserParamHandlerV2.S0PulseParams)))
                {
                    paramList.Add(CpuUserParams.GetS0PulseParam(pulsePram, i));
                }
            }

            for (int i = 0; i < CpuUserParams.S0Counters; i++)
            {
                foreach (XC4UserParamHandlerV2.S0CounterParams counterParam in Enum.GetValues(typeof(XC4UserParamHandlerV2.S0CounterParams)))
                {
                    paramList.Add(CpuUserParams.GetS0CounterParam(counterParam, i));
                }
            }

            for (int i = 0; i < CpuUserParams.CalcArithmeticModules; i++)
            {
                foreach (XC4UserParamHandlerV2.CalcArithmeticParams arithmeticPram in Enum.GetValues(typeof(XC4UserParamHandlerV2.CalcArithmeticParams)))
                {
                    paramList.Add(CpuUserParams.GetCalcArithmeticParam(arithmeticPram, i));
                }
            }

            for (int i = 0; i < CpuUserParams.CalcFixModules; i++)
            {
                foreach (XC4UserParamHandlerV2.CalcFixParams calcFixParam in Enum.GetValues(typeof(XC4UserParamHandlerV2.CalcFixParams)))
                {
                    paramList.Add(CpuUserParams.GetCalcFixParam(calcFixParam, i));
                }
            }

            // The EOD, reflection, RTC and RTC time-span groups are again single instances fetched
            // by enum value only.
            foreach (XC4UserParamHandlerV2.EodParams eodParam in Enum.GetValues(typeof(XC4UserParamHandlerV2.EodParams)))
            {
                paramList.Add(CpuUserParams.GetEodParam(eodParam));
            }

            foreach (XC4UserParamHandlerV2.ReflectionParams reflParam in Enum.GetValues(typeof(XC4UserParamHandlerV2.ReflectionParams)))
            {
                paramList.Add(CpuUserParams.GetReflectionParam(reflParam));
            }

            foreach (XC4UserParamHandlerV2.RtcParams rtcParam in Enum.GetValues(typeof(XC4UserParamHandlerV2.RtcParams)))
            {
                paramList.Add(CpuUserParams.GetRtcParam(rtcParam));
            }

            foreach (XC4UserParamHandlerV2.RtcTimeSpanParams rtcTimeSpanParam in Enum.GetValues(typeof(XC4UserParamHandlerV2.RtcTimeSpanParams)))
            {
                paramList.Add(CpuUserParams.GetRtcTimeSpanParam(rtcTimeSpanParam));
            }

            // Standby parameters are added only when ReadStandbyParams is set.
            if (ReadStandbyParams)
            {
                foreach (XC4UserParamHandlerV2.StandbyParams standbyParam in Enum.GetValues(typeof(XC4UserParamHandlerV2.StandbyParams)))
                {
                    paramList.Add(CpuUserParams.GetStandbyParam(standbyParam));
                }
            }

            List<string> newCmdList = new List<string>();

            // The converter fills newCmdList with get-command strings built from the cmdGet
            // template. These are then wrapped as ComSourceItems and appended.
            XC4ParamConverter.XC4ParamListToGetCmdList(paramList, newCmdList, XC4CpuCmdList.cmdGet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(newCmdList));
        }

        /// <summary>
        /// Admin parameters are taken as the handler's full set and formatted with the cmdSys
        /// template rather than cmdGet.
        /// </summary>
        private void AdminParamsToRead()
        {
            List<XC4Parameter> paramList = new List<XC4Parameter>(CpuAdminParams.GetAllParameter());
            List<string> newCmdList = new List<string>();

            XC4ParamConverter.XC4ParamListToSysCmdList(paramList, newCmdList, XC4CpuCmdList.cmdSys);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(newCmdList));
        }

        private void GenerateReadDispValues()
        {
            List<XC4Command> cmdList = new List<XC4Command>();
            // Indices run from 0 to DFields − 1, so three D fields give show-out commands for
            // indices 0, 1 and 2.
            for (int i = 0; i < CpuUserParams.DFields; i++)
            {
                cmdList.Add(XC4CpuCmdList.GetShowOut(i));
            }

            // Each command is formatted to its string form because the item builder takes strings.
            List<string> strCmdList = new List<string>();
            foreach (XC4Command cmd in cmdList)
            {
                strCmdList.Add(cmd.Format());
            }

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(strCmdList));
        }

        #endregion
    }
}
