/*
 * Copies free-text settings between the numeric-display cells tagged "v" and XC4 set commands.
 * ToVerboseValue marks every such cell valid and takes its config string as the text, without
 * parsing. ToXC4UserParameter emits display-field settings for each wizard verbose value, with no
 * channel and with the text stored as the cell's no-data text. These are appended after the base
 * class commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;

namespace DALNOVAN.Config.Converter.V2
{
    //-----------------------------------------------------------------
    internal class VerboseFieldConverterV2 : SysNumDispConverterV2
    {
        //-------------------------------------------------------------
        public VerboseFieldConverterV2()
            :base()
        {
        }
        //-------------------------------------------------------------
        public void ToVerboseValue(out VerboseValue[] values)
        {
            if(_adminParams == null)
            {
                throw new ArgumentNullException("_adminParams");
            }

            List<VerboseValue> valList = new List<VerboseValue>();
            // values starts as an empty array, which is what the no-cell return hands back.
            values = valList.ToArray();

            int[] indexes = GetNumCell("v");
            if(indexes.Length == 0)
            {
                return;   // wizard not used
            }

            try
            {
                for(int i = 0; i < indexes.Length; i++)
                {
                    VerboseValue value = new VerboseValue();
                    InitSysNumDispConfig(value, indexes[i], "v");
                    // The config is not checked: every tagged cell is valid and keeps its config
                    // as its text unchanged.
                    value.Valid = true;
                    value.Text = value.Config;
                    valList.Add(value);
                }
            }
            finally
            {
                // Assigns the collected values on every exit, including when InitSysNumDispConfig
                // throws.
                values = valList.ToArray();
            }
        }
        //-------------------------------------------------------------
        public override List<string> ToXC4UserParameter()
        {
            List<string> params1 = base.ToXC4UserParameter();

            // A null array throws; an empty one adds no commands.
            if(_wizardData.VerboseValues == null)
            {
                throw new ArgumentNullException("_wizardData.VerboseValues");
            }

            // Every entry is written, whether or not it is marked Valid.
            for(int i = 0; i < _wizardData.VerboseValues.Length; i++)
            {
                VerboseValue val = _wizardData.VerboseValues[i];

                List<XC4Parameter> params2 = XC4UserParamBuilderV2.DFieldSettings(      // XF5912
                                                                        val.NumCellIndex,
                                                                        1,              // ScaleFactor
                                                                        0,              // ShiftNum
                                                                        0,              // ByteOffset
                                                                        0,              // dot pos
                                                                        0,              // dot mask
                                                                        XC4UserParamValues.CHANNEL_UNDEF,             // channel
                                                                        XC4UserParamValues.VAL_NOT_DEF);

                // XF0207
                XC4Parameter xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.NoDataTxt, val.NumCellIndex);
                // The text goes into the no-data text, since the cell is given CHANNEL_UNDEF and
                // so has no channel.
                xc4P.Value = XC4UserParamValues.EncodeStringEx(val.Text);
                params2.Add(xc4P);

                // XF0204
                xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.InvalidVal, val.NumCellIndex);
                xc4P.Value = XC4UserParamValues.VAL_NOT_DEF;
                params2.Add(xc4P);

                // create set commands
                XC4ParamConverter.XC4ParamListToSetCmdList(params2.ToArray(), params1, XC4CpuCmdList.cmdSet);
            }
        
            return params1;
        }
        //-------------------------------------------------------------
    }
    //-----------------------------------------------------------------
}
