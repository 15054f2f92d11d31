/*
 * Handles numcells tagged with a lowercase "v" token that show fixed text. ToVerboseValue turns
 * each matching cell's config text into a VerboseValue. ToXC4UserParameter writes that text back
 * as the no-data text of the cell's display field, with the channel left as CHANNEL_UNDEF.
 */
using System;
using System.Collections.Generic;

using DALNOVAN.Config.Builder;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V1 {
    /// <summary>
    /// Converter class for verbose display
    /// </summary>
    /// <remarks>
    /// FW: V1
    /// </remarks>
    class VerboseFieldConverterV1 : SysNumDispConverterV1 {

        /// <summary>
        /// Constructor
        /// </summary>
        public VerboseFieldConverterV1() {
        }


        /// <summary>
        /// Convert AdminParams to VerboseValues
        /// </summary>
        /// <param name="values">VerboseValues (out)</param>
        public void ToVerboseValue(out VerboseValue[] values) {

            if (_adminParams == null) {
                throw new ArgumentNullException("_adminParams");
            }

            List<VerboseValue> valueList = new List<VerboseValue>();

            // Assigned up front so callers get a non-null empty array when no cell matches.
            values = valueList.ToArray();
            
            int[] numCellIndexArray = GetNumCell("v");
            if (numCellIndexArray.Length == 0) {
                return;
            }

            try {
                for (int i = 0; i < numCellIndexArray.Length; i++) {

                    VerboseValue verboseValue = new VerboseValue();
                    InitSysNumDispConfig(verboseValue, numCellIndexArray[i], "v");
                    // Any text counts as valid, including an empty config when the token stands
                    // alone.
                    verboseValue.Valid = true;
                    verboseValue.Text = verboseValue.Config;
                    valueList.Add(verboseValue);
                }
            } finally {
                // Assigns the values collected so far even when an exception propagates, since
                // there is no catch.
                values = valueList.ToArray();
            }
        }


        /// <summary>
        /// Convert WizardData.VerboseValues to DALNOVAN command list
        /// </summary>
        /// <returns>DALNOVAN command list</returns>
        public override List<string> ToXC4UserParameter() {

            List<string> cmdList = base.ToXC4UserParameter();
            
            if (_wizardData.VerboseValues == null) {
                throw new ArgumentNullException("_wizardData.VerboseValues");
            }

            // Every entry is written; Valid is not checked here.
            for (int i = 0; i < _wizardData.VerboseValues.Length; i++) {
                
                VerboseValue verboseValue = _wizardData.VerboseValues[i];

                // Unlike date and time, no efield is bound; the channel stays CHANNEL_UNDEF.
                List<XC4Parameter> xc4ParamList = XC4UserParamBuilderV1.DFieldSettings(verboseValue.NumCellIndex, 1, 0, 0, 0, 0, XC4UserParamValues.CHANNEL_UNDEF, XC4UserParamValues.VAL_NOT_DEF);

                XC4Parameter xc4Param = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.NoDataTxt, verboseValue.NumCellIndex);
                // The text is encoded before it becomes the no-data text parameter.
                xc4Param.Value = XC4UserParamValues.EncodeStringEx(verboseValue.Text);
                xc4ParamList.Add(xc4Param);

                xc4Param = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.InvalidVal, verboseValue.NumCellIndex);
                xc4Param.Value = XC4UserParamValues.VAL_NOT_DEF;
                xc4ParamList.Add(xc4Param);

                // Commands are appended per cell, so their order follows VerboseValues.
                XC4ParamConverter.XC4ParamListToSetCmdList(xc4ParamList.ToArray(), cmdList, XC4CpuCmdList.cmdSet);
            }

            return cmdList;
        }   
    }
}
