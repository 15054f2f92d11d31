/*
 * Handles a date field shown on a numeric display cell, building on SysNumDispConverter.
 * ToDateValue takes the first number cell tagged D, lets the base class fill it in, and decodes
 * its three-character config into dot, leading-zero and format settings. ToXC4UserParameter turns
 * the stored wizard date value into CPU set commands. These cover the RTC date channel for the
 * chosen format, the evaluation and number-display settings for the cell, an empty no-data text
 * and an invalid-value marker. Both methods rely on state held by the base class (_adminParams,
 * _userParams, _wizardData).
 */
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using SolarDisplayConfigurator;
using DALNOVAN.Settings.Calc;

namespace DALNOVAN.Settings.Builder
{
    class DateFieldConverter : SysNumDispConverter
    {
        public DateFieldConverter()
        { 
        }

        public bool ToDateValue(out DateTimeValue dateValue)
        {
            if (_adminParams == null)
            {
                throw new System.ArgumentNullException("_adminParams");
            }

            dateValue = null;
            // Only the first D cell is used and further D cells are ignored. If there are no D
            // cells, the method returns false with dateValue null.
            int[] numCellIndexes = GetNumCell("D");
            if (numCellIndexes.Length == 0)
            {
                return false;
            }

            try
            {
                dateValue = new DateTimeValue();
                InitSysNumDispConfig(dateValue, numCellIndexes[0], "D");

                // On a parse failure dateValue is still returned, with Valid unset and ErrMsg
                // listing the problems.
                if (ParseDateConfig(dateValue) == false)
                {
                    return false;
                }

                dateValue.Valid = true;
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        public override List<string> ToXC4UserParameter()
        {
            List<string> cmds =  base.ToXC4UserParameter();

            // With no date value, only the base class commands are returned.
            if (_wizardData.DateValue == null)
            {
                return cmds;
            }

            List<XC4Parameter> cpuParams = new List<XC4Parameter>();

            XC4Parameter tempParam;
            int numWidth;
            // Format 4 or 6 picks the matching RTC channel and sets the digit width used for
            // leading zeros. Any other Format throws.
            if (_wizardData.DateValue.Format == 4)
            {
                tempParam = _userParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChDate4);
                numWidth = 4;
            }
            else if (_wizardData.DateValue.Format == 6)
            {
                tempParam = _userParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChDate6);
                numWidth = 6;
            }
            else
            {
                throw new System.InvalidOperationException("DateValue.Format");
            }

            // The same value 10 is passed as evalNumCell just below.
            tempParam.Value = 10.ToString();
            cpuParams.Add(tempParam);

            // Build common Formatter parameter for NumCell
            cpuParams.AddRange( XC4UserParamBuilder.EvalParamSettings(
                evalNumCell: 10,
                evalScalingFactor: 1,
                evalOffset: 0,
                shiftCalcAt: 0,
                log1000e3: 0,
                log10e3: 0,
                prescaleDigits: 0) );

            // With leading zeros the order equals the width, so Format 6 with PreZero gives 6.
            // Without leading zeros it is 0.
            int decOrder = _wizardData.DateValue.PreZero ? numWidth : 0;

            // Build common NumberDisplay parameter for NumCell
            cpuParams.AddRange( XC4UserParamBuilder.NumDisplayParamSettings( 
                numCell: _wizardData.DateValue.NumCellIndex,
                lowerLimit: 1,
                upperLimit: 0,
                dummyZero: 0,
                dotPos: GeneralCalculator.XC4DotPos(DateTimeValue.DotMask(_wizardData.DateValue)),
                decOrder: decOrder,
                dispWidth: 10) );

            tempParam = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.NoDataTxt, _wizardData.DateValue.NumCellIndex);
            tempParam.Value = XC4UserParamHandler.EncodeStringEx("");
            cpuParams.Add(tempParam);

            tempParam = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.InvalidVal, _wizardData.DateValue.NumCellIndex);
            tempParam.Value = "0x80000000";
            cpuParams.Add(tempParam);

            // The collected parameters are converted to set commands and appended after the base
            // commands in cmds.
            XC4ParamConverter.XC4ParamListToSetCmdList(cpuParams.ToArray(), cmds, XC4CpuCmdList.cmdSet);

            return cmds;
        }

        bool ParseDateConfig(DateTimeValue dateValue)
        {
            // The config must be exactly three characters. For example, .06 means dots, leading
            // zeros and format 6, and xx4 means neither and format 4.
            string dateConfig = dateValue.Config;
            if (dateConfig.Length != 3)
            {
                dateValue.ErrMsg += "Ungültige Länge.\r\n";
                return false;
            }

            // Each character is checked even after an earlier one fails, so ErrMsg gathers every
            // problem in one pass.
            bool result = true;
            string config_part = dateConfig.Substring(0, 1);

            // Char 1
            if (config_part == ".")
            {
                dateValue.Dots = true;
            }
            else if (config_part == "x")
            {
                dateValue.Dots = false;
            }
            else
            {
                dateValue.ErrMsg += "Ungültiges Zeichen für Dezimalpunktanzeige.\r\n";
                result = false;
            }

            // Char 2
            config_part = dateConfig.Substring(1, 1);
            if (config_part == "0")
            {
                dateValue.PreZero = true;
            }
            else if (config_part == "x")
            {
                dateValue.PreZero = false;
            }
            else
            {
                dateValue.ErrMsg += "Ungültiges Zeichen für Vornullenanzeige.\r\n";
                result = false;
            }

            // Char 3
            config_part = dateConfig.Substring(2, 1);
            if (config_part == "6")
            {
                dateValue.Format = 6;
            }
            else if (config_part == "4")
            {
                dateValue.Format = 4;
            }
            else
            {
                dateValue.ErrMsg += "Ungültiges Datumsformat.\r\n";
                result = false;
            }

            return result;
        }
   }
}
