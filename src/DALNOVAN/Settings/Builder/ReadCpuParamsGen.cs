/*
 * Builds read commands for the CPU's user and admin parameters, picking the user parameters group
 * by group instead of taking them all at once. Generate clears CmdList and appends get commands
 * for the selected user parameters, then system commands for all admin parameters. If
 * ReadDispValues is set, it finally adds ten show-output commands. ReadStandbyParams affects only
 * the user step, where it adds the standby group at the end. Both flags start false and must be
 * set before Generate to take effect.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;

namespace DALNOVAN.Settings.Builder
{
    class ReadCpuParamsGen : IXC4SettingsGenerator
    {
        List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        public ReadCpuParamsGen(XC4UserParamHandler cpuUserParams, XC4AdminParamHandler cpuAdminParams)
        {
            if (cpuUserParams == null)
                throw new ArgumentNullException("cpuUserParams");

            if (cpuAdminParams == null)
                throw new ArgumentNullException("cpuAdminParams");
                
            CpuUserParams = cpuUserParams;
            CpuAdminParams = cpuAdminParams;

            ReadDispValues = false;

            ReadStandbyParams = false;
        }

        public XC4UserParamHandler CpuUserParams { get; private set; }

        public XC4AdminParamHandler CpuAdminParams { get; private set; }

        public bool ReadDispValues { get; set; }

        public bool ReadStandbyParams { get; set; }

        public List<ComSourceItem> CmdList { get { return _cmdList; } }

        /// <summary>
        /// The order of the three calls fixes the order of the commands in CmdList. Clearing first
        /// keeps repeated calls from piling up entries.
        /// </summary>
        public void Generate()
        {
            _cmdList.Clear();

            GenerateUserParamsToRead();

            GenerateAdminParamsToRead();

            if (ReadDispValues)
                GenerateReadDispValues();
        }

        private void GenerateAdminParamsToRead()
        {
            List<XC4Parameter> paramList = new List<XC4Parameter>(CpuAdminParams.GetAllParameter());

            List<string> cmdList = new List<string>();
            XC4ParamConverter.XC4ParamListToSysCmdList(paramList, cmdList, XC4CpuCmdList.cmdSys);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void GenerateReadDispValues()
        {
            List<XC4Command> cmdObj = new List<XC4Command>();

            // One show-output command for each index from 0 to 9, ten in all.
            for (int i = 0; i < 10; i++)
                cmdObj.Add(XC4CpuCmdList.GetShowOut(i));

            List<string> cmdList = new List<string>();
            foreach (XC4Command cmd in cmdObj)
                cmdList.Add(cmd.Format());

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }

        private void GenerateUserParamsToRead()
        {
            // Parameters are collected in a fixed order: per display field, per evaluation field,
            // reader, brightness, per S0 channel, global S0, per arithmetic module, per fixed
            // calculation module, Eod, reflection, Rtc, Rtc time span and, when ReadStandbyParams
            // is set, standby.
            List<XC4Parameter> paramList = new List<XC4Parameter>();

            // Each display field contributes one parameter per NumDisplayParams value except
            // DivPow10. With 2 fields and an enum of 6 values that is 2 × 5 = 10 parameters, and a
            // field count of zero adds none.
            for (int i = 0; i < CpuUserParams.DFields; i++)
            {
                // Enum.GetValues returns the values sorted by their numeric value, so the
                // parameters of one field stay together in that order.
                foreach (XC4UserParamHandler.NumDisplayParams param in Enum.GetValues(typeof(XC4UserParamHandler.NumDisplayParams)))
                {
                    if (param == XC4UserParamHandler.NumDisplayParams.DivPow10)
                        continue;

                    paramList.Add(CpuUserParams.GetNumDisplayParam(param, i));
                }
            }

            for (int i = 0; i < CpuUserParams.EFields; i++)
            {
                foreach (XC4UserParamHandler.EvaluationParams param in Enum.GetValues(typeof(XC4UserParamHandler.EvaluationParams)))
                    paramList.Add(CpuUserParams.GetEvaluationParam(param, i));
            }

            foreach (XC4UserParamHandler.ReaderParams param in Enum.GetValues(typeof(XC4UserParamHandler.ReaderParams)))
                paramList.Add(CpuUserParams.GetReaderParam(param));

            foreach (XC4UserParamHandler.BrightnessParams param in Enum.GetValues(typeof(XC4UserParamHandler.BrightnessParams)))
                paramList.Add(CpuUserParams.GetBrightnessParam(param));

            // Per-channel S0 parameters come first, followed by the channel-independent ones from
            // the overload without an index.
            for (int i = 0; i < CpuUserParams.S0Channels; i++)
                foreach (XC4UserParamHandler.S0ChParams param in Enum.GetValues(typeof(XC4UserParamHandler.S0ChParams)))
                    paramList.Add(CpuUserParams.GetS0Param(param, i));

            foreach (XC4UserParamHandler.S0Params param in Enum.GetValues(typeof(XC4UserParamHandler.S0Params)))
                paramList.Add(CpuUserParams.GetS0Param(param));

            for (int i = 0; i < CpuUserParams.CalcArithmeticModules; i++)
                foreach (XC4UserParamHandler.CalcArithmeticParams param in Enum.GetValues(typeof(XC4UserParamHandler.CalcArithmeticParams)))
                    paramList.Add(CpuUserParams.GetCalcArithmeticParam(param, i));

            for (int i = 0; i < CpuUserParams.CalcFixModules; i++)
                foreach (XC4UserParamHandler.CalcFixParams param in Enum.GetValues(typeof(XC4UserParamHandler.CalcFixParams)))
                    paramList.Add(CpuUserParams.GetCalcFixParam(param, i));

            foreach (XC4UserParamHandler.EodParams param in Enum.GetValues(typeof(XC4UserParamHandler.EodParams)))
                paramList.Add(CpuUserParams.GetEodParam(param));

            foreach (XC4UserParamHandler.ReflectionParams param in Enum.GetValues(typeof(XC4UserParamHandler.ReflectionParams)))
                paramList.Add(CpuUserParams.GetReflectionParam(param));

            foreach (XC4UserParamHandler.RtcParams param in Enum.GetValues(typeof(XC4UserParamHandler.RtcParams)))
                paramList.Add(CpuUserParams.GetRtcParam(param));

            foreach (XC4UserParamHandler.RtcTimeSpanParams param in Enum.GetValues(typeof(XC4UserParamHandler.RtcTimeSpanParams)))
                paramList.Add(CpuUserParams.GetRtcTimeSpanParam(param));

            // The standby group is read only on request and is the last user group in the list.
            if (ReadStandbyParams)
            {
                foreach (XC4UserParamHandler.StandbyParams param in Enum.GetValues(typeof(XC4UserParamHandler.StandbyParams)))
                    paramList.Add(CpuUserParams.GetStandbyParam(param));
            }

            List<string> cmdList = new List<string>();
            // The collected user parameters go through the same get-command conversion as in the
            // other read generators.
            XC4ParamConverter.XC4ParamListToGetCmdList(paramList, cmdList, XC4CpuCmdList.cmdGet);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
        }
    }
}
