/*
 * Reads intensity settings for numcells tagged with an "I" token and writes them back as
 * display-field intensity modes. ToIntensity builds one IntensityValue per matching cell. A value
 * is marked valid only when its first config character is a digit from 0 to 3. ToXC4UserParameter
 * emits set commands only for the valid entries in wizard data.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.Config.Builder;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V1
{
    
    /// <summary>
    /// Converter class for intensity
    /// </summary>
    /// <remarks>
    /// FW: V1
    /// XC-Board: DALNOVAN
    /// </remarks>
    class IntensityConverterV1 : SysNumDispConverterV1 {

        /// <summary>
        /// Constructor
        /// </summary>
        public IntensityConverterV1() {
        }


        /// <summary>
        /// Convert AdminParams to IntensityValue
        /// </summary>
        /// <param name="values">IntensityValues (out)</param>
        public void ToIntensity(out IntensityValue[] values) {

            if (_adminParams == null) {
                throw new System.ArgumentNullException("_adminParams");
            }

            // Empty array when no cell matches, so callers never get null.
            values = new IntensityValue[0];

            List<IntensityValue> intensityValueList = new List<IntensityValue>();

            int[] numCellIndexArray = GetNumCell("I");
            if (numCellIndexArray.Length == 0) {
                return;
            }

            try {
                for (int i = 0; i < numCellIndexArray.Length; i++) {

                    IntensityValue intensityValue = new IntensityValue();
                    InitSysNumDispConfig(intensityValue, numCellIndexArray[i], "I");
                    // Values are added before parsing, so cells with a bad config still appear,
                    // with Valid false and usually an ErrMsg.
                    intensityValueList.Add(intensityValue);
                    if (ParseIntensityConfig(intensityValue)) {
                        intensityValue.Valid = true;

                    }
                }
            } finally {
                // There is no catch, so an exception still propagates, but the values collected up
                // to that point are assigned first.
                values = intensityValueList.ToArray();
            }
        }


        /// <summary>
        /// Convert WizardData.IntensityValues to DALNOVAN command list
        /// </summary>
        /// <returns>DALNOVAN command list</returns>
        public override List<string> ToXC4UserParameter() {

            List<string> cmdList = base.ToXC4UserParameter();

            List<XC4Parameter> xc4ParamList = new List<XC4Parameter>();

            // Unlike the date and time converters, missing intensity data is an error here rather
            // than a no-op.
            if (_wizardData.IntensityValues == null)
            {
                throw new ArgumentNullException("_wizardData.IntensityValues");
            }

            for (int i = 0; i < _wizardData.IntensityValues.Length; i++)
            {
                IntensityValue intensityValue = _wizardData.IntensityValues[i];

                if (intensityValue.Valid) {
                    // The intensity goes into the IntensityMode parameter of the cell's display
                    // field as decimal text.
                    XC4Parameter Param = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.IntensityMode, intensityValue.NumCellIndex);
                    Param.Value = intensityValue.Intensity.ToString();
                    xc4ParamList.Add(Param);
                }
            }

            XC4ParamConverter.XC4ParamListToSetCmdList(xc4ParamList.ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            return cmdList;
        }


        /// <summary>
        /// Parse intensity config
        /// </summary>
        /// <param name="value">IntensityValue</param>
        /// <returns>false = error</returns>
        private bool ParseIntensityConfig(IntensityValue value) {

            // A null config becomes empty and then fails the length check without an error
            // message.
            if (value.Config == null) {
                value.Config = "";
            }
            if (value.Config.Length < 1) {
                return false;
            }

            int intValue;

            // Only the first character is read, so "2" and "25" both give 2, while "7" is rejected
            // as out of range.
            string strIntensity = value.Config.Substring(0, 1);
            if (!int.TryParse(strIntensity, out intValue)) {
                // ErrMsg is overwritten here rather than appended to.
                value.ErrMsg = "Wert muss eine Ganze Zahl zwischen 0 und 3 sein.\r\n";
                return false;
            }

            if (intValue >= 0 && intValue <= 3) {
                value.Intensity = intValue;
            }
            else {
                value.ErrMsg = "Wert außerhalb des Wertebereichs (0-3).\r\n";
                return false;
            }

            return true;
        }
    }


}
