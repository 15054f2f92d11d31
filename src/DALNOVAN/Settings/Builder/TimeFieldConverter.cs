/*
 * Reads the time cell configuration (format "T") into a DateTimeValue and turns it into RTC and
 * numeric-display set commands. ToTimeValue runs first and fills the value from the first matching
 * cell through ParseTimeConfig. ToXC4UserParameter later reads it back from _wizardData.TimeValue
 * and can emit only formats 4 and 6.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.Settings.Calc;

namespace DALNOVAN.Settings.Builder
{
    internal class TimeFieldConverter : SysNumDispConverter
    {
        public TimeFieldConverter()
            : base()
        {
        }

        /// <summary>
        /// Returns false with timeValue null when no "T" cell exists; only the first matching cell
        /// is used. Any exception, including one from a null Config, is caught and yields false,
        /// and timeValue may then already hold a partly filled object.
        /// </summary>
        public Boolean ToTimeValue(out SolarDisplayConfigurator.DateTimeValue timeValue)
        {
            if (_adminParams == null)
                throw new ArgumentNullException("_adminParams");

            timeValue = null;
            int[] cellIndices = GetNumCell("T"); // get indices of cells with formatstring "T"
            if (cellIndices.Length == 0)
                return false;

            try
            {
                timeValue = new SolarDisplayConfigurator.DateTimeValue();
                InitSysNumDispConfig(timeValue, cellIndices[0], "T");

                // On a parse failure, timeValue stays non-null with ErrMsg filled and Valid not
                // set.
                if (!ParseTimeConfig(timeValue))
                    return false;

                timeValue.Valid = true;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns only the base commands when no time value is stored; the Valid flag is not
        /// checked. A Format other than 4 or 6 throws InvalidOperationException.
        /// </summary>
        public override List<string> ToXC4UserParameter()
        {
            var cmdList = base.ToXC4UserParameter();

            if (_wizardData.TimeValue == null)
                return cmdList; // return without time value


            var xc4Params = new List<XC4Parameter>();

            XC4Parameter param;
            int format;

            if (_wizardData.TimeValue.Format == 4)
            {
                param = _userParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChTime4);
                format = 4;
            }
            else if (_wizardData.TimeValue.Format == 6)
            {
                param = _userParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChTime6);
                format = 6;
            }
            else
                throw new InvalidOperationException("TimeValue.Format");

            // The same 11 is also passed to EvalParamSettings and as the last
            // NumDisplayParamSettings argument below.
            param.Value = (11).ToString(); // struct time
            xc4Params.Add(param);

            xc4Params.AddRange(XC4UserParamBuilder.EvalParamSettings(11, 1, 0, 0, 0, 0, 0));

            // Without leading zeros the format is sent as 0; with them it is the digit count, 4 or
            // 6.
            format = _wizardData.TimeValue.PreZero ? format : 0;
            // The dot position comes from the mask that DotMask computes for the stored time
            // value.
            var dotPos = GeneralCalculator.XC4DotPos(SolarDisplayConfigurator.DateTimeValue.DotMask(_wizardData.TimeValue));
            
            xc4Params.AddRange(XC4UserParamBuilder.NumDisplayParamSettings(_wizardData.TimeValue.NumCellIndex, 1, 0, 0, dotPos, format, 11));

            param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.NoDataTxt, _wizardData.TimeValue.NumCellIndex);
            param.Value = XC4UserParamHandler.EncodeStringEx("");
            xc4Params.Add(param);

            param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.InvalidVal, _wizardData.TimeValue.NumCellIndex);
            param.Value = "0x80000000";
            xc4Params.Add(param);

            XC4ParamConverter.XC4ParamListToSetCmdList(xc4Params.ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            return cmdList;
        }

        /// <summary>
        /// Config must be exactly three characters: dots "." or "x", leading zeros "0" or "x", and
        /// format "6" or "4". Example: ".04" gives dots on, leading zeros and the four-digit
        /// format. Errors in the first two positions make the result false, but parsing goes on so
        /// all messages are appended to ErrMsg; an invalid format returns at once.
        /// </summary>
        private Boolean ParseTimeConfig(SolarDisplayConfigurator.DateTimeValue timeValue)
        {
            string fmt = timeValue.Config;
            if (fmt.Length != 3)
            {
                timeValue.ErrMsg += "Ungültige Länge.\r\n";
                return false;
            }

            Boolean ret = true;
            string str = fmt.Substring(0, 1); // Dot control
            if (str == ".")
                timeValue.Dots = true;
            else if (str == "x")
                timeValue.Dots = false;
            else
            {
                timeValue.ErrMsg += "Ungültiges Zeichen für Dezimalpunktanzeige.\r\n";
                ret = false; // warning only
            }

            str = fmt.Substring(1, 1); // Pre Zero control
            if (str == "0")
                timeValue.PreZero = true;
            else if (str == "x")
                timeValue.PreZero = false;
            else
            {
                timeValue.ErrMsg += "Ungültiges Zeichen für Vornullenanzeige.\r\n";
                ret = false; // warning only
            }

            str = fmt.Substring(2, 1); // time format control
            if (str == "6")
                timeValue.Format = 6;
            else if (str == "4")
                timeValue.Format = 4;
            else
            {
                timeValue.ErrMsg += "Ungültiges Zeitformat.\r\n";
                return false;
            }

            return ret;
        }
    }
}
