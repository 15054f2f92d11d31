/*
 * Converts the date cell marked "D" between admin parameters and XC4 set commands. ToDateValue
 * builds a DateTimeValue from the first such cell and parses its three-character config.
 * ToXC4UserParameter later turns a valid DateValue from the wizard data into RTC, efield and
 * display field settings. These are appended after the base class's commands.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.Calc;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.Exceptions;

namespace DALNOVAN.Config.Converter.V2
{
    internal class DateFieldConverterV2 : SysNumDispConverterV2
    {
        #region Constructor
        public DateFieldConverterV2()
        {
            
        }
        #endregion

        #region Functions

        public bool ToDateValue(out DateTimeValue dateValue)
        {
            if (_adminParams == null) throw new ArgumentNullException("_adminParams");
            dateValue = null;
            // Only the first cell carrying the "D" marker is used; with none, the method returns
            // false and dateValue stays null.
            int[] cellIndexes = GetNumCell("D");
            if (cellIndexes.Length == 0) return false;

            try
            {
                dateValue = new DateTimeValue();
                InitSysNumDispConfig(dateValue, cellIndexes[0], "D");
                // On a parse failure the partly filled dateValue, with its ErrMsg, is still handed
                // out through the out parameter.
                if (!ParseDateConfig(dateValue)) return false;
                dateValue.Valid = true;
            }
            catch (Exception)
            {
                // Any exception, for example from a null Config in ParseDateConfig, is turned into
                // false.
                return false;
            }
            
            return true;
        }

        public override List<string> ToXC4UserParameter()
        {
            List<string> ret = base.ToXC4UserParameter();
            // Without a valid date entry only the base commands are returned.
            if (_wizardData.DateValue == null) return ret;
            if (!_wizardData.DateValue.Valid) return ret;

            List<XC4Parameter> cmdParams = new List<XC4Parameter>();
            XC4Parameter xcParam;
            int pre_zero;

            // The format picks the RTC parameter for a 4- or 6-digit date and the matching
            // leading-zero count; any other format throws.
            if (_wizardData.DateValue.Format == 4)
            {
                xcParam = _userParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChDate4);
                pre_zero = 4;
            }
            else if (_wizardData.DateValue.Format == 6)
            {
                xcParam = _userParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChDate6);
                pre_zero = 6;
            }
            else
            {
                throw new InvalidOperationException("DateValue.Format");
            }

            // A negative efield index aborts with EfieldResourceException.
            int channel = _wizardData.XC4GlobalParams.NextEfieldIndex;
            if (channel < 0) throw new EfieldResourceException("Cant´t get efield for date value!");
            // The same channel number is reused in the RTC parameter, the efield settings and the
            // display field below.
            xcParam.Value = channel.ToString();
            cmdParams.Add(xcParam);

            // The builder's static UserParams is set to this converter's handler before its
            // methods are called.
            XC4UserParamBuilderV2.UserParams = _userParams;
            cmdParams.AddRange(XC4UserParamBuilderV2.EFieldSettings(channel, 1,0,0,0,0,0));

            // Leading zeros are only requested when PreZero is set; for example, Format 6 gives 6
            // with PreZero and 0 without it.
            pre_zero = _wizardData.DateValue.PreZero ? pre_zero : 0;
            int dotPos = GeneralCalculator.XC4DotPos(DateTimeValue.DotMask(_wizardData.DateValue));

            cmdParams.AddRange(XC4UserParamBuilderV2.DFieldSettings(_wizardData.DateValue.NumCellIndex, 1,0,0,dotPos,pre_zero, channel, XC4UserParamValues.VAL_NOT_DEF));

            // For the date cell, the no-data text becomes an encoded empty string and the invalid
            // value becomes VAL_NOT_DEF.
            xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.NoDataTxt,
                _wizardData.DateValue.NumCellIndex);
            xcParam.Value = XC4UserParamValues.EncodeStringEx("");
            cmdParams.Add(xcParam);
            xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.InvalidVal,
                _wizardData.DateValue.NumCellIndex);
            xcParam.Value = XC4UserParamValues.VAL_NOT_DEF;
            cmdParams.Add(xcParam);

            // All collected parameters are turned into set commands and appended after the base
            // commands in ret.
            XC4ParamConverter.XC4ParamListToSetCmdList(cmdParams.ToArray(), ret, XC4CpuCmdList.cmdSet);

            return ret;
        }

        /// <summary>
        /// Parses a config of exactly three characters: a dot flag ('.' or 'x'), a leading-zero
        /// flag ('0' or 'x') and the date format ('6' or '4'). For example, ".x4" gives Dots true,
        /// PreZero false and Format 4. All three positions are checked, so every error message is
        /// appended to ErrMsg before false is returned.
        /// </summary>
        private bool ParseDateConfig(DateTimeValue dateValue)
        {
            string config = dateValue.Config;
            // A wrong length stops before any field is read, so only the length message is added.
            if (config.Length != 3)
            {
                dateValue.ErrMsg += "Ungültige Länge.\r\n";
                return false;
            }

            bool ret = true;
            string tmpStr = config.Substring(0, 1);
            if (tmpStr == ".")
            {
                dateValue.Dots = true;
            }
            else if (tmpStr == "x")
            {
                dateValue.Dots = false;
            }
            else
            {
                dateValue.ErrMsg += "Ungültiges Zeichen für Dezimalpunktanzeige.\r\n";
                ret = false;
            }

            tmpStr = config.Substring(1, 1);
            if (tmpStr == "0")
            {
                dateValue.PreZero = true;
            }
            else if (tmpStr == "x")
            {
                dateValue.PreZero = false;
            }
            else
            {
                dateValue.ErrMsg += "Ungültiges Zeichen für Vornullenanzeige.\r\n";
                ret = false;
            }

            tmpStr = config.Substring(2, 1);
            if (tmpStr == "6")
            {
                dateValue.Format = 6;
            }
            else if (tmpStr == "4")
            {
                dateValue.Format = 4;
            }
            else
            {
                dateValue.ErrMsg += "Ungültiges Datumsformat.\r\n";
                ret = false;
            }

            return ret;
        }
        #endregion
    }
}
