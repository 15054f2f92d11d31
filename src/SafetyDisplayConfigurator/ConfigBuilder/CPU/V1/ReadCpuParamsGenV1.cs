/*
 * Builds the list of communication items that reads a CPU configuration, picking user parameters
 * group by group rather than taking all of them. Generate clears CmdList and appends get commands
 * for the selected user parameters, then sys commands for every admin parameter, then, if asked,
 * one show-out command per D field. Two flags, set after construction and both false at first, add
 * optional parts: ReadStandbyParams adds the standby group and ReadDispValues adds the display
 * reads. Commands come out in the group order used in UserParamsToRead, and within each group in
 * the order Enum.GetValues returns the values.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V1
{
    class ReadCpuParamsGenV1 : IXC4SettingsGenerator
    {
        /// <summary>
        /// A null handler throws ArgumentNullException, so the later steps never need to check for
        /// null.
        /// </summary>
        public ReadCpuParamsGenV1(XC4UserParamHandlerV1 cpuUserParams, XC4AdminParamHandlerV1 cpuAdminParams)
        {
            if (cpuUserParams == null)
                throw new ArgumentNullException("cpuUserParams");

            if (cpuAdminParams == null)
                throw new ArgumentNullException("cpuAdminParams");

            this.CpuUserParams = cpuUserParams;
            this.CpuAdminParams = cpuAdminParams;

            // With both flags off, a plain Generate reads only the user and admin parameters.
            this.ReadStandbyParams = false;
            this.ReadDispValues = false;
        }

        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public XC4UserParamHandlerV1 CpuUserParams { get; private set; }

        public XC4AdminParamHandlerV1 CpuAdminParams { get; private set; }

        public bool ReadStandbyParams { get; set; }

        public bool ReadDispValues { get; set; }

        /// <summary>
        /// Returns the live list, which each Generate call empties and refills.
        /// </summary>
        public List<ComSourceItem> CmdList { get { return _cmdList; } }

        public void Generate() 
        {
            // Clearing first keeps repeated calls from adding duplicate commands.
            _cmdList.Clear();
            UserParamsToRead();
            AdminParamsToRead();

            if (ReadDispValues)
            {
                GenerateReadDispValues();
            }
        }

        /// <summary>
        /// Gathers parameters in this order: D fields, E fields, reader, brightness, S0 per
        /// channel, S0 general, arithmetic modules, fix modules, EOD, reflection, RTC, RTC time
        /// span and, if enabled, standby. The command order follows this list.
        /// </summary>
        private void UserParamsToRead()
        {
            List<XC4Parameter> list = new List<XC4Parameter>();
            List<string> readCmdList;

            #region parameter list and cmd list generation

            // Goes channel by channel, so every parameter of D field 0 comes before those of D
            // field 1. With DFields of 2 and a D-field enum of n values, this block adds 2 × (n −
            // 1) entries, because one value is skipped on each channel.
            for (int ch = 0; ch < this.CpuUserParams.DFields; ch++)
            {
                foreach (XC4UserParamHandlerV1.DFieldParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.DFieldParams)))
                {
                    //DivPow10 param intentionally removed
                    if(param != XC4UserParamHandlerV1.DFieldParams.DivPow10)
                        list.Add(this.CpuUserParams.GetDFieldParam(param, ch));
                }
            }

            // Each E field adds one entry per E-field enum value, with nothing skipped.
            for (int ch = 0; ch < this.CpuUserParams.EFields; ch++)
            {
                foreach (XC4UserParamHandlerV1.EFieldParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.EFieldParams)))
                {
                    list.Add(this.CpuUserParams.GetEFieldParam(param, ch));
                }
            }


            foreach (XC4UserParamHandlerV1.ReaderParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.ReaderParams)))
            {
                list.Add(this.CpuUserParams.GetReaderParam(param));
            }

            foreach (XC4UserParamHandlerV1.BrightnessParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.BrightnessParams)))
            {
                list.Add(this.CpuUserParams.GetBrightnessParam(param));
            }

            // This overload of GetS0Param takes a channel index and is called once per S0 channel.
            // The overload without an index, used below, is called once for the whole group.
            for (int ch = 0; ch < this.CpuUserParams.S0Channels; ch++)
            {
                foreach (XC4UserParamHandlerV1.S0ChParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.S0ChParams)))
                {
                    list.Add(this.CpuUserParams.GetS0Param(param, ch));
                }
            }

            foreach (XC4UserParamHandlerV1.S0Params param in Enum.GetValues(typeof(XC4UserParamHandlerV1.S0Params)))
            {
                list.Add(this.CpuUserParams.GetS0Param(param));
            }

            // The arithmetic modules and then the fix modules each add a full enum's worth of
            // entries per module index, and a count of zero adds none.
            for (int module = 0; module < this.CpuUserParams.CalcArithmeticModules; module++)
            {
                foreach (XC4UserParamHandlerV1.CalcArithmeticParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.CalcArithmeticParams)))
                {
                    list.Add(this.CpuUserParams.GetCalcArithmeticParam(param, module));
                }
            }

            for (int module = 0; module < this.CpuUserParams.CalcFixModules; module++)
            {
                foreach (XC4UserParamHandlerV1.CalcFixParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.CalcFixParams)))
                {
                    list.Add(this.CpuUserParams.GetCalcFixParam(param, module));
                }
            }

            foreach (XC4UserParamHandlerV1.EodParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.EodParams)))
            {
                list.Add(this.CpuUserParams.GetEodParam(param));
            }

            foreach (XC4UserParamHandlerV1.ReflectionParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.ReflectionParams)))
            {
                list.Add(this.CpuUserParams.GetReflectionParam(param));
            }

            foreach (XC4UserParamHandlerV1.RtcParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.RtcParams)))
            {
                list.Add(this.CpuUserParams.GetRtcParam(param));
            }

            foreach (XC4UserParamHandlerV1.RtcTimeSpanParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.RtcTimeSpanParams)))
            {
                list.Add(this.CpuUserParams.GetRtcTimeSpanParam(param));
            }

            // The standby group is added only when ReadStandbyParams is true, and it comes last
            // among the user parameters.
            if (ReadStandbyParams)
            {
                foreach (XC4UserParamHandlerV1.StandbyParams param in Enum.GetValues(typeof(XC4UserParamHandlerV1.StandbyParams)))
                {
                    list.Add(this.CpuUserParams.GetStandbyParam(param));
                }
            }

            readCmdList = new List<string>();
            #endregion

            // Turns the collected parameters into get command strings with cmdGet and wraps them
            // as items appended after any earlier ones.
            XC4ParamConverter.XC4ParamListToGetCmdList(list, readCmdList, XC4CpuCmdList.cmdGet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(readCmdList));
        }

       private void AdminParamsToRead()
        {
            // Admin parameters are always read in full, whatever the flags say, using sys commands
            // rather than get commands.
            var list = new List<XC4Parameter>(this.CpuAdminParams.GetAllParameter());
            var readcmdlist = new List<string>();

            XC4ParamConverter.XC4ParamListToSysCmdList(list, readcmdlist, XC4CpuCmdList.cmdSys);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(readcmdlist));
        }

        private void GenerateReadDispValues()
        {
            var cmdList = new List<XC4Command>();

            // Adds one show-out command for each D field index, from 0 to DFields minus 1. These
            // go after all parameter reads, so they are the last items in CmdList.
            for (int i = 0; i < this.CpuUserParams.DFields; i++)
            {
                cmdList.Add(XC4CpuCmdList.GetShowOut(i));
            }

            var strCmdList = new List<string>();

            foreach (var cmd in cmdList)
            {
                strCmdList.Add(cmd.Format());
            }

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(strCmdList));
        }
    }
}
