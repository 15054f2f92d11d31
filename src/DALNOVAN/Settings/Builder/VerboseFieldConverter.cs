/*
 * Collects every cell with format "v" as a text value and turns each into numeric-display settings
 * that show its text. ToVerboseValue fills the values, and ToXC4UserParameter reads them back from
 * _wizardData.VerboseValues.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;

namespace DALNOVAN.Settings.Builder
{
    class VerboseFieldConverter : SysNumDispConverter
    {
        public VerboseFieldConverter()
            :
			base()
        {
        }

        /// <summary>
        /// Nothing is validated: each value is marked Valid and its Text is the raw config string.
        /// Throws when _adminParams is null and yields an empty array when no "v" cell exists.
        /// </summary>
        public void ToVerboseValue(out SolarDisplayConfigurator.VerboseValue[] values)
        {
            if (_adminParams == null)
                throw new ArgumentNullException("_adminParams");

            var vlist = new List<SolarDisplayConfigurator.VerboseValue>();
            values = vlist.ToArray();

            int[] cellIndices = GetNumCell("v"); // get indices of cells with formatstring "v"
            if (cellIndices.Length == 0)
                return;

            try
            {
                for (int i = 0; i < cellIndices.Length; ++i)
                {
                    var value = new SolarDisplayConfigurator.VerboseValue();

                    InitSysNumDispConfig(value, cellIndices[i], "v");
                    value.Valid = true;
                    value.Text = value.Config;
                    vlist.Add(value);
                }
            }
            finally
            {
                // Runs even on an exception, so values holds the cells collected so far.
                values = vlist.ToArray();
            }
        }

        /// <summary>
        /// Throws when VerboseValues is null. Each entry, valid or not, adds a display block whose
        /// no-data text is the value's Text, appended in array order after the base commands.
        /// </summary>
        public override List<string> ToXC4UserParameter()
        {
            var cmdList = base.ToXC4UserParameter();

            if (_wizardData.VerboseValues == null)
                throw new ArgumentNullException("_wizardData.VerboseValues");

            for(int i = 0; i < _wizardData.VerboseValues.Length; ++i)
            {
                var vv = _wizardData.VerboseValues[i];
                var xc4Params = XC4UserParamBuilder.NumDisplayParamSettings(vv.NumCellIndex, 1, 0, 0, 0, 0, -1);

                XC4Parameter param;
                param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.NoDataTxt, vv.NumCellIndex);
                param.Value = XC4UserParamHandler.EncodeStringEx(vv.Text);
                xc4Params.Add(param);

                param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.InvalidVal, vv.NumCellIndex);
                param.Value = "0x80000000";
                xc4Params.Add(param);

                XC4ParamConverter.XC4ParamListToSetCmdList(xc4Params.ToArray(), cmdList, XC4CpuCmdList.cmdSet);
            }

            return cmdList;
        }
    }
}
