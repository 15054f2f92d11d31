/*
 * Maps the time numeral display between admin-parameter text and device user parameters.
 * ToTimeValue takes the first numcell with a "T" token and parses the three characters after that
 * token into dots, leading zeros and a 4- or 6-digit format. ToXC4UserParameter turns a valid
 * value into set commands: it claims the next free efield, points the matching RTC time channel at
 * it, and configures the efield and the cell's display field. Reading needs admin params; writing
 * needs user params and wizard data.
 */
using System;
using System.Collections.Generic;

using DALNOVAN.Exceptions;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.Calc;

namespace DALNOVAN.Config.Converter.V1 {
    /// <summary>
    /// Converter class for time
    /// </summary>
    /// <remarks>
    /// FW: V1
    /// </remarks>
    class TimeFieldConverterV1 : SysNumDispConverterV1 {

        /// <summary>
        /// Constructor
        /// </summary>
        public TimeFieldConverterV1() {
        }


        /// <summary>
        /// Convert AdminParams to TimeValue
        /// </summary>
        /// <param name="timeValue">TimeValue (out)</param>
        /// <returns>false = error e.g. no user numcells</returns>
        public bool ToTimeValue(out DateTimeValue timeValue) {

            if (_adminParams == null) {
                throw new ArgumentNullException("_adminParams");
            }

            // Null means no time cell exists. A non-null value with Valid false means the config
            // text did not parse.
            timeValue = null;

            // Only the first matching numcell is used.
            int[] numCellIndexArray = GetNumCell("T");
            if (numCellIndexArray.Length == 0) {
                return false;
            }

            try {
                timeValue = new DateTimeValue();
                InitSysNumDispConfig(timeValue, numCellIndexArray[0], "T");
               
                // Valid stays false, as set by InitSysNumDispConfig, when parsing fails; ErrMsg
                // then says why.
                if (!ParseTimeConfig(timeValue)) {
                    return false;
                }
                timeValue.Valid = true;
            }
            catch (Exception) {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Convert WizardData.TimeValue to DALNOVAN command list
        /// </summary>
        /// <returns>DALNOVAN command list</returns>
        public override List<string> ToXC4UserParameter() {

            List<string> cmdList = base.ToXC4UserParameter();

            // A missing or invalid time yields no commands rather than an error.
            if (_wizardData.TimeValue == null) {
                return cmdList;
            }
            if (!_wizardData.TimeValue.Valid) {
                return cmdList;
            }

            List<XC4Parameter> xc4ParamList = new List<XC4Parameter>();

            XC4Parameter xc4Param;
            int minDigits;

            // Format chooses both the RTC channel parameter and the minimum digit count. Any value
            // besides 4 or 6 throws.
            if (_wizardData.TimeValue.Format == 4) {
                xc4Param = _userParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChTime4);
                minDigits = 4;
            }
            else if (_wizardData.TimeValue.Format == 6) {
                xc4Param = _userParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChTime6);
                minDigits = 6;
            }
            else {
                throw new InvalidOperationException("TimeValue.Format");
            }

            // A negative index means no efield is left, which is reported as an
            // EfieldResourceException.
            int nextEfield = _wizardData.XC4GlobalParams.NextEfieldIndex;
            if (nextEfield < 0) {
                throw new EfieldResourceException("Cant´t get efield for time value!");
            }

            // Writing the efield index into the RTC channel parameter links the clock time to that
            // efield.
            xc4Param.Value = nextEfield.ToString();
            xc4ParamList.Add(xc4Param);

            // The builder holds the handler statically, so it must be set before its settings
            // methods are called.
            XC4UserParamBuilderV1.UserParams = _userParams;
            xc4ParamList.AddRange(XC4UserParamBuilderV1.EFieldSettings(nextEfield, 1, 0, 0, 0, 0, 0));
            // With PreZero false the minimum digit count becomes 0, e.g. format 4 gives 0 instead
            // of 4.
            minDigits = _wizardData.TimeValue.PreZero ? minDigits : 0;
            // The dot position comes from the dot mask of the time value and is passed to the
            // display field below.
            int dotPos = GeneralCalculator.XC4DotPos(DateTimeValue.DotMask(_wizardData.TimeValue));

            xc4ParamList.AddRange(XC4UserParamBuilderV1.DFieldSettings(_wizardData.TimeValue.NumCellIndex, 1, 0, 0, dotPos, minDigits, nextEfield, XC4UserParamValues.VAL_NOT_DEF));

            // No-data text is set to an encoded empty string, and the invalid value is marked not
            // defined.
            xc4Param = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.NoDataTxt, _wizardData.TimeValue.NumCellIndex);
            xc4Param.Value = XC4UserParamValues.EncodeStringEx("");
            xc4ParamList.Add(xc4Param);

            xc4Param = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.InvalidVal, _wizardData.TimeValue.NumCellIndex);
            xc4Param.Value = XC4UserParamValues.VAL_NOT_DEF;
            xc4ParamList.Add(xc4Param);

            XC4ParamConverter.XC4ParamListToSetCmdList(xc4ParamList.ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            return cmdList;
        }


        /// <summary>
        /// Parse time config
        /// </summary>
        /// <param name="timeValue">DateTimeValue</param>
        /// <returns>false = error</returns>
        private bool ParseTimeConfig(DateTimeValue timeValue) {

            // Config is the text after "T", e.g. a token "T.x4" gives ".x4": dots on, no leading
            // zeros, four-digit format.
            string parseItem = timeValue.Config;

            if (parseItem.Length != 3) {
                timeValue.ErrMsg += "Ungültige Länge.\r\n";
                return false;
            }

            // The first two positions only clear ret, so both can add messages before the result
            // is returned.
            bool ret = true;

            string parseNextItem = parseItem.Substring(0, 1);
            if (parseNextItem == ".") {
                timeValue.Dots = true;
            }
            else if (parseNextItem == "x") {
                timeValue.Dots = false;
            }
            else {
                timeValue.ErrMsg += "Ungültiges Zeichen für Dezimalpunktanzeige.\r\n";
                ret = false;
            }

            parseNextItem = parseItem.Substring(1, 1);
            if (parseNextItem == "0") {
                timeValue.PreZero = true;
            }
            else if (parseNextItem == "x") {
                timeValue.PreZero = false;
            }
            else {
                timeValue.ErrMsg += "Ungültiges Zeichen für Vornullenanzeige.\r\n";
                ret = false;
            }

            parseNextItem = parseItem.Substring(2, 1);
            if (parseNextItem == "6") {
                timeValue.Format = 6;
            } else if (parseNextItem == "4") {
                timeValue.Format = 4;
            }
            else {
                // Unlike the first two positions, a bad format character returns at once.
                timeValue.ErrMsg += "Ungültiges Zeitformat.\r\n";
                return false;
            }

            return ret;
        }
    }
}
