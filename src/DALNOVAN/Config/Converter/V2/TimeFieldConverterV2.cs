/*
 * Reads the clock display setting from the first numeric-display cell tagged "T" and writes a
 * valid wizard time value back as XC4 set commands. ToTimeValue parses that cell's three-character
 * config through ParseTimeConfig, which records the dot flag, the leading-zero flag and the 4- or
 * 6-digit format. ToXC4UserParameter claims one e-field and stores its index in the RTC channel
 * parameter that matches the format. It then emits e-field and display-field settings for the cell
 * after the base class commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALNOVAN.Calc;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;

namespace DALNOVAN.Config.Converter.V2
{
    //-----------------------------------------------------------------
    internal class TimeFieldConverterV2 : SysNumDispConverterV2
    {
        //-------------------------------------------------------------
        public TimeFieldConverterV2()
            : base()
        {
        }
        //-------------------------------------------------------------
        public bool ToTimeValue(out DateTimeValue timeValue)
        {
            if(_adminParams == null)
            {
                throw new ArgumentNullException("_adminParams");
            }

            timeValue = null;

            // Only the first "T" cell is used.
            int[] indexes = GetNumCell("T");
            if(indexes.Length == 0)
            {
                return false;   // wizard not used
            }

            try
            {
                // only one mess unit is supported
                timeValue = new DateTimeValue();
                InitSysNumDispConfig(timeValue, indexes[0], "T");

                // A parse failure returns false with timeValue left non-null and its ErrMsg
                // filled. Exceptions, such as a null Config, also end in false.
                if (!ParseTimeConfig(timeValue))
                {
                    return false;
                }

                timeValue.Valid = true;
            }
            catch(Exception)
            {
                return false;   // invalid config version
            }

            return true;
        }
        //-------------------------------------------------------------
        public override List<string> ToXC4UserParameter()
        {
            List<string> params1 = base.ToXC4UserParameter();

            // A missing or invalid time value leaves the base commands unchanged.
            if(_wizardData.TimeValue == null)
            {
                return params1;  // wizard values not available
            }
            if(!_wizardData.TimeValue.Valid)
            {
                return params1;   // wizard values not available
            }

            List<XC4Parameter> params2 = new List<XC4Parameter>() ;
            XC4Parameter xc4P;
            int formatDigits;

            //
            // XF0309
            //

            // channel settings for time field is fix, 
            // only the channel description must be updated
            if(_wizardData.TimeValue.Format == 4)
            {
                // The RTC channel parameter that matches the format receives the e-field index
                // below. Any format other than 4 or 6 throws.
                xc4P = _userParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChTime4);
                formatDigits = 4;
            }
            else if (_wizardData.TimeValue.Format == 6)
            {
                xc4P = _userParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChTime6);
                formatDigits = 6;
            }
            else
            {
                throw new InvalidOperationException("TimeValue.Format");
            }

            // A negative index aborts with EfieldResourceException before any parameter is added.
            int timeEfIdx = _wizardData.XC4GlobalParams.NextEfieldIndex;
            if(timeEfIdx < 0)
            {
                throw new Exceptions.EfieldResourceException("Cant´t get efield for time value!");
            }

            xc4P.Value = timeEfIdx.ToString();
            params2.Add(xc4P);
            // The V2 builder's static UserParams is pointed at this handler before EFieldSettings
            // and DFieldSettings run.
            XC4UserParamBuilderV2.UserParams = _userParams;
            params2.AddRange(XC4UserParamBuilderV2.EFieldSettings(
                                timeEfIdx,
                                1,    // ScaleFactor
                                0,    // ShiftNum
                                0,    // ByteOffset
                                0,    // EfOffset
                                0,    // EfFilter
                                0));  // FormatOptions
 
            // XF5912
            int mask;
            // With PreZero set, the mask covers all format digits, 4 or 6; otherwise it is 0.
            mask = (_wizardData.TimeValue.PreZero) ? formatDigits : 0;
            // The dot position comes from DateTimeValue.DotMask for the whole time value.
            int dotPos = GeneralCalculator.XC4DotPos(DateTimeValue.DotMask(_wizardData.TimeValue)); // XF5089 + XF5092
            params2.AddRange(XC4UserParamBuilderV2.DFieldSettings(      // XF5912
                        _wizardData.TimeValue.NumCellIndex,
                        1,  // ScaleFactor
                        0,  // ShiftNum
                        0,  // ByteOffset
                        dotPos,
                        mask,
                        timeEfIdx,
                        XC4UserParamValues.VAL_NOT_DEF));
           
            // XF0207
            xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.NoDataTxt, _wizardData.TimeValue.NumCellIndex);
            xc4P.Value = XC4UserParamValues.EncodeStringEx("");
            params2.Add(xc4P);

            // XF0204
            xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.InvalidVal, _wizardData.TimeValue.NumCellIndex);
            xc4P.Value = XC4UserParamValues.VAL_NOT_DEF;
            params2.Add(xc4P);

            // create set commands
            XC4ParamConverter.XC4ParamListToSetCmdList(params2.ToArray(), params1, XC4CpuCmdList.cmdSet);

            return params1;
        }
        //-------------------------------------------------------------
        private bool ParseTimeConfig(DateTimeValue timeValue)
        {
            string config = timeValue.Config;

            // Config must be exactly three characters, for example ".06": dots on, leading zeros
            // on, six-digit format. A null Config throws here and is caught by ToTimeValue.
            if (config.Length != 3)
            {
                // Messages are appended to ErrMsg, not replacing its existing text.
                timeValue.ErrMsg += "Ungültige Länge.\r\n";
                return false;
            }

            bool retVal = true;
            string configStr;

            // first char
            configStr = config.Substring(0, 1);
            if (configStr == ".")
            {
                timeValue.Dots = true;
            }
            else if(configStr == "x")
            {
                timeValue.Dots = false;
            }
            else
            {
                timeValue.ErrMsg += "Ungültiges Zeichen für Dezimalpunktanzeige.\r\n";
                retVal = false;
            }

            // second char
            configStr = config.Substring(1, 1);
            if(configStr == "0")
            {
                timeValue.PreZero = true;
            }
            else if(configStr == "x")
            {
                timeValue.PreZero = false;
            }
            else
            {
                timeValue.ErrMsg += "Ungültiges Zeichen für Vornullenanzeige.\r\n";
                retVal = false;
            }

            // third char
            configStr = config.Substring(2, 1);
            // An invalid format character returns false at once; errors from the first two
            // characters have already been appended.
            if(configStr == "6")
            {
                timeValue.Format = 6;
            }
            else if(configStr == "4")
            { 
                timeValue.Format = 4;
            }
            else
            {
                timeValue.ErrMsg += "Ungültiges Zeitformat.\r\n";
                return false;
            }

            return retVal;
        }
        //-------------------------------------------------------------
    }
    //-----------------------------------------------------------------
}
