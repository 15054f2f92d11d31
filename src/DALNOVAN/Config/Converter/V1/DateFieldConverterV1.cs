/*
 * Maps the date numeral display between admin-parameter text and device user parameters.
 * ToDateValue finds the first numcell whose text has a "D" token, takes the rest of that token as
 * a three-character config and parses it into a DateTimeValue. ToXC4UserParameter works the other
 * way: for a valid value it claims the next free efield, links the 4- or 6-digit RTC date channel
 * to it, fills in efield and display-field settings, and turns them into set commands. Reading
 * needs admin params; writing needs user params and wizard data.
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
    /// Converter class for date
    /// </summary>
    /// <remarks>
    /// FW: V1
    /// </remarks>
    class DateFieldConverterV1 : SysNumDispConverterV1 {

        /// <summary>
        /// Constructor
        /// </summary>
        public DateFieldConverterV1() {
        }


        /// <summary>
        /// Convert AdminParams to DateValue
        /// </summary>
        /// <param name="dateValue">DateValue (out)</param>
        /// <returns>false = error e.g. no user numcells</returns>
        public bool ToDateValue(out DateTimeValue dateValue) {

            if (_adminParams == null) {
                throw new System.ArgumentNullException("_adminParams");
            }

            // Callers get null when no date cell exists, but a non-null value with Valid false
            // when parsing fails.
            dateValue = null;

            // Only the first matching numcell is used; any further date cells are ignored.
            int[] numCellIndexArray = GetNumCell("D");
            if (numCellIndexArray.Length == 0) {
                return false;
            }

            try {
                dateValue = new DateTimeValue();
                InitSysNumDispConfig(dateValue, numCellIndexArray[0], "D");
               
                // Valid stays false, as set by InitSysNumDispConfig, unless all three characters
                // parse.
                if (!ParseDateConfig(dateValue)) {
                    return false;
                }
                dateValue.Valid = true;
            }
            catch (Exception) {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Convert WizardData.DateValue to DALNOVAN command list
        /// </summary>
        /// <returns>DALNOVAN command list</returns>
        public override List<string> ToXC4UserParameter() {

            List<string> cmdList = base.ToXC4UserParameter();

            // A missing or invalid date produces no commands rather than an error.
            if (_wizardData.DateValue == null) {
                return cmdList;
            }
            if (!_wizardData.DateValue.Valid) {
                return cmdList;
            }

            List<XC4Parameter> xc4ParamList = new List<XC4Parameter>();

            XC4Parameter xc4Param;
            int minDigits;

            // Any other format throws instead of being skipped, e.g. 0 from a value whose format
            // character never parsed.
            if (_wizardData.DateValue.Format == 4) {
                xc4Param = _userParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChDate4);
                minDigits = 4;
            }
            else if (_wizardData.DateValue.Format == 6) {
                xc4Param = _userParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChDate6);
                minDigits = 6;
            }
            else {
                throw new InvalidOperationException("DateValue.Format");
            }

            // A negative index means no efield is free, which is reported as an
            // EfieldResourceException.
            int nextEfield = _wizardData.XC4GlobalParams.NextEfieldIndex;
            if (nextEfield < 0) {
                throw new EfieldResourceException("Cant´t get efield for date value!");
            }

            // The RTC date channel parameter gets the efield index, which ties the clock output to
            // that efield.
            xc4Param.Value = nextEfield.ToString();
            xc4ParamList.Add(xc4Param);

            // The builder keeps the handler statically, so it must be set before EFieldSettings
            // and DFieldSettings are called.
            XC4UserParamBuilderV1.UserParams = _userParams;
            xc4ParamList.AddRange(XC4UserParamBuilderV1.EFieldSettings(nextEfield, 1, 0, 0, 0, 0, 0));
            // Without leading zeros the minimum digit count drops to 0, e.g. format 6 with PreZero
            // false gives 0 instead of 6.
            minDigits = _wizardData.DateValue.PreZero ? minDigits : 0;
            int dotPos = GeneralCalculator.XC4DotPos(DateTimeValue.DotMask(_wizardData.DateValue));

            // Binds the date numcell's display field to the efield claimed above, with the
            // computed dot position and minimum digits.
            xc4ParamList.AddRange(XC4UserParamBuilderV1.DFieldSettings(_wizardData.DateValue.NumCellIndex, 1, 0, 0, dotPos, minDigits, nextEfield, XC4UserParamValues.VAL_NOT_DEF));

            // The no-data text is an encoded empty string, and the invalid value is marked not
            // defined for this display field.
            xc4Param = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.NoDataTxt, _wizardData.DateValue.NumCellIndex);
            xc4Param.Value = XC4UserParamValues.EncodeStringEx("");
            xc4ParamList.Add(xc4Param);

            xc4Param = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.InvalidVal, _wizardData.DateValue.NumCellIndex);
            xc4Param.Value = XC4UserParamValues.VAL_NOT_DEF;
            xc4ParamList.Add(xc4Param);

            XC4ParamConverter.XC4ParamListToSetCmdList(xc4ParamList.ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            return cmdList;
        }


        /// <summary>
        /// Parse date config
        /// </summary>
        /// <param name="dateValue">DateTimeValue</param>
        /// <returns>false = error</returns>
        private bool ParseDateConfig(DateTimeValue dateValue) {

            // Config is the text after the "D" token. For example, a token "D.06" gives ".06":
            // dots on, leading zeros on, six-digit format. "xx4" turns both dots and leading zeros
            // off, with four digits.
            string parseItem = dateValue.Config;

            if (parseItem.Length != 3) {
                dateValue.ErrMsg += "Ungültige Länge.\r\n";
                return false;
            }

            // Each position is still checked after an earlier one fails, so ErrMsg can collect
            // several lines.
            bool ret = true;

            string parseNextItem = parseItem.Substring(0, 1);
            if (parseNextItem == ".") {
                dateValue.Dots = true;
            }
            else if (parseNextItem == "x") {
                dateValue.Dots = false;
            }
            else {
                dateValue.ErrMsg += "Ungültiges Zeichen für Dezimalpunktanzeige.\r\n";
                ret = false;
            }

            parseNextItem = parseItem.Substring(1, 1);
            if (parseNextItem == "0") {
                dateValue.PreZero = true;
            }
            else if (parseNextItem == "x") {
                dateValue.PreZero = false;
            }
            else {
                dateValue.ErrMsg += "Ungültiges Zeichen für Vornullenanzeige.\r\n";
                ret = false;
            }

            parseNextItem = parseItem.Substring(2, 1);
            if(parseNextItem == "6") {
                dateValue.Format = 6;
            }
            else if(parseNextItem == "4") {
                dateValue.Format = 4;
            }
            else {
                dateValue.ErrMsg += "Ungültiges Datumsformat.\r\n";
                ret = false;
            }

            return ret;
        }
    }


}
