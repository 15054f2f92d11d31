/*
 * Reads temperature and humidity display settings from the numeric-display cells tagged "t" and
 * "f" and turns the wizard's values back into XC4 set commands. On the read side, each cell's
 * config string is parsed field by field and then checked against the cell's digit count. A value
 * that fails stays not valid and gets the collected ErrorMsg text in its ErrMsg. On the write
 * side, ToXC4UserParameter claims two e-field channels and stores them in _channelTemperature and
 * _channelHumidity. Only then does it run ReaderSettings and the NumDisplaySettings overloads,
 * which read those fields. ErrorMsg is shared by the parse and check helpers and is reset before
 * each value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALNOVAN.Calc;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;

namespace DALNOVAN.Config.Converter.V1
{
    //-----------------------------------------------------------------
    internal class TempSensorConverterV1 : SysNumDispConverterV1
    {
        //-------------------------------------------------------------
        private int _channelTemperature;
        /// <summary>
        /// Together with _channelTemperature, this holds a channel index assigned in
        /// ToXC4UserParameter and read by ReaderSettings and both NumDisplaySettings overloads. The
        /// fields carry meaning only after that assignment.
        /// </summary>
        private int _channelHumidity;
        /// <summary>
        /// Collects the messages from ParseTempConfig, ParseHumidityConfig and CheckConfigDigits
        /// for the value currently being processed.
        /// </summary>
        private string ErrorMsg { get; set; }
        //-------------------------------------------------------------
        public TempSensorConverterV1() : base()
        {
            ErrorMsg = "";
        }
        //-------------------------------------------------------------
        public void ToTemperature(out Temperature[] values)
        {
            if(_adminParams == null)
            {
                throw new ArgumentNullException("_adminParams");
            }

            // Starts as an empty array, which is what the no-cell return hands back.
            values = new Temperature[0];
            List<Temperature> valList = new List<Temperature>();
            int[] indexes = GetNumCell("t");
            if(indexes.Length == 0)
            {
                return;   // wizard not used
            }

            try
            {
                for(int i = 0; i < indexes.Length; i++)
                {
                    // Reset per value so that messages from the previous cell do not carry over.
                    ErrorMsg = "";
                    Temperature val = new Temperature();
                    InitSysNumDispConfig(val, indexes[i], "t");
                    // Added before parsing, so values that fail parsing or the digit check are
                    // still returned, with ErrMsg filled and Valid not set to true.
                    valList.Add(val);

                    // parse and check the config part of temperature
                    if(!ParseTempConfig(val))
                    {
                        // Parse messages are copied to the value, and the digit check is skipped,
                        // because its fields may be incomplete.
                        val.ErrMsg = ErrorMsg;
                        continue;
                    }
                    // The 2 is the digit count reserved for the unit when it is shown.
                    if(!CheckConfigDigits(val, 2))
                    {
                        val.ErrMsg = ErrorMsg;
                        continue;
                    }

                    // Valid is set only when both the parse and the digit check pass.
                    val.Valid = true;
                }
            }
            finally
            {
                // Runs on every exit, so values holds what was collected so far even when
                // InitSysNumDispConfig throws; that exception still propagates.
                values = valList.ToArray();
            }
        }
        //-------------------------------------------------------------
        public void ToHumidity(out Humidity[] values)
        {
            if(_adminParams == null)
            {
                throw new ArgumentNullException("_adminParams");
            }

            values = new Humidity[0];
            List<Humidity> humList = new List<Humidity>();
            // Humidity uses the cells tagged "f", and the loop below follows the same steps as
            // ToTemperature.
            int[] indexes = GetNumCell("f");
            if(indexes.Length == 0)
            {
                return;   // wizard not used
            }

            try
            {
                for(int i = 0; i < indexes.Length; i++)
                {
                    ErrorMsg = "";
                    Humidity val = new Humidity();
                    InitSysNumDispConfig(val, indexes[i], "f");
                    humList.Add(val);

                    // parse and check the config part of humidity
                    if(!ParseHumidityConfig(val))
                    {
                        val.ErrMsg = ErrorMsg;
                        continue;
                    }
                    if(!CheckConfigDigits(val, 2))
                    {
                        val.ErrMsg = ErrorMsg;
                        continue;
                    }

                    val.Valid = true;
                }
            }
            finally
            {
                values = humList.ToArray();
            }
        }
        //-------------------------------------------------------------
        public override List<string> ToXC4UserParameter()
        {
            List<string> params1 = base.ToXC4UserParameter();

            // Both arrays must exist, even if empty; a null array throws instead of being treated
            // as an unused wizard.
            if(_wizardData.TempValues == null)
            {
                throw new ArgumentNullException("_wizardData.TempValues");
            }
            if(_wizardData.HumidityValues == null)
            {
                throw new ArgumentNullException("_wizardData.HumidityValues");
            }

            // is data valid
            TempSensorValue[] tsValues;
            tsValues = _wizardData.TempValues;
            // Temperature values are checked first and humidity only as a fallback. When neither
            // has a valid entry, a new empty list is returned, so the base commands in params1 are
            // dropped as well.
            if(!HasValidValues(tsValues))
            {
                tsValues = _wizardData.HumidityValues;
                if(!HasValidValues(tsValues))
                {
                    return new List<string>();  // wizard values not available
                }
            }

            // Both channels are claimed before any commands are built, even if only one kind of
            // value is valid. A negative index aborts with EfieldResourceException.
            _channelTemperature = _wizardData.XC4GlobalParams.NextEfieldIndex;
            if(_channelTemperature < 0)
            {
                throw new Exceptions.EfieldResourceException("Cant´t get efield for temperature value!");
            }

            _channelHumidity = _wizardData.XC4GlobalParams.NextEfieldIndex;
            if(_channelHumidity < 0)
            {
                throw new Exceptions.EfieldResourceException("Cant´t get efield for humidity value!");
            }

            // prepare data for dalnovan
            params1.AddRange(ReaderSettings());
            // Only values marked Valid get display settings, so a cell whose parse failed produces
            // no commands. Humidity cells follow the temperature cells in the output.
            for(int i = 0; i < _wizardData.TempValues.Length; i++)
            {
                if(_wizardData.TempValues[i].Valid)
                {
                    params1.AddRange(NumDisplaySettings(_wizardData.TempValues[i], 2));
                }
            }
            for(int i = 0; i < _wizardData.HumidityValues.Length; i++)
            {
                if(_wizardData.HumidityValues[i].Valid)
                {
                    params1.AddRange(NumDisplaySettings(_wizardData.HumidityValues[i], 2));
                }
            }

            return params1;
        }
        //-------------------------------------------------------------
        private bool ParseTempConfig(Temperature value)
        {
            if (value.Config == null)
            {
                value.Config = "";
            }

            // The expected form is six characters: sign flag, integer digits, '.', decimal digits,
            // unit letter and unit flag, for example "s2.1C1". Characters past the sixth are
            // ignored.
            if (value.Config.Length < 6)
            {
                // A short config replaces any earlier ErrorMsg and stops at once. Past this point
                // every position is checked and all errors are appended, so one call can report
                // several.
                ErrorMsg = "Konfiguration unvollständig.";
                return false;
            }

            string temp;
            int val;
            bool retVal = true;

            // first char
            temp = value.Config.Substring(0, 1);
            // 's' allows a sign and 'u' does not; NegativeEnabled adds one digit in
            // RequiredDigits.
            if (temp == "s")
            {
                value.NegativeEnabled = true;
            }
            else if (temp == "u")
            {
                value.NegativeEnabled = false;
            }
            else
            {
                ErrorMsg += "Ungültiges Zeichen an Position 0.\r\n";
                retVal = false;
            }

            // second character
            temp = value.Config.Substring(1, 1);
            if (!int.TryParse(temp, out val))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 1.\r\n";
                retVal = false;
            }
            else if (val < 1 || val > 3)
            {
                ErrorMsg += "Wert an Position 1 außerhalb des gültigen Bereichs.\r\n";
                retVal = false;
            }
            else
            {
                value.IntegerDigits = val;
            }

            // third character
            temp = value.Config.Substring(2, 1);
            if (temp != ".")
            {
                ErrorMsg += "Ungültiges Zeichen an Position 2.\r\n";
                retVal = false;
            }

            // fourth character
            temp = value.Config.Substring(3, 1);
            // int.TryParse on one character only accepts a digit, and values above 2 are rejected,
            // so decimal digits end up as 0, 1 or 2.
            if (!int.TryParse(temp, out val))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 3.\r\n";
                retVal = false;
            }
            else if (val > 2)
            {
                ErrorMsg += "Wert an Position 3 außerhalb des gültigen Bereichs.\r\n";
                retVal = false;
            }
            else
            {
                value.DecimalDigits = val;
            }

            // fifth char
            temp = value.Config.Substring(4, 1);
            if (temp == "C")
            {
                value.Unit = TempUnit.C;
            }
            else if (temp == "F")
            {
                value.Unit = TempUnit.F;
            }
            else
            {
                ErrorMsg += "Ungültiges Zeichen an Position 4.\r\n";
                retVal = false;
            }

            // sixth char
            temp = value.Config.Substring(5, 1);
            // The unit flag decides whether RequiredDigits reserves the unit digits and whether
            // TempUnitEpilog writes an epilog.
            if (!int.TryParse(temp, out val))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 5.\r\n";
                retVal = false;
            }
            else if (val == 0)
            {
                value.UnitEnabled = false;
            }
            else if (val == 1)
            {
                value.UnitEnabled = true;
            }
            else
            {
                ErrorMsg += "Wert an Position 5 außerhalb des gültigen Bereichs.\r\n";
                retVal = false;
            }

            return retVal;
        }
        //-------------------------------------------------------------
        private bool ParseHumidityConfig(Humidity value)
        {
            if (value.Config == null)
            {
                value.Config = "";
            }

            // The humidity form has no sign flag and is five characters, for example "2.1H1", so
            // each field sits one position earlier than in the temperature form.
            if (value.Config.Length < 5)
            {
                ErrorMsg = "Konfiguration unvollständig.";
                return false;
            }

            string temp;
            int val;
            bool retVal = true;

            // first character
            temp = value.Config.Substring(0, 1);
            if (!int.TryParse(temp, out val))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 0.\r\n";
                retVal = false;
            }
            else if (val < 1 || val > 3)
            {
                ErrorMsg += "Wert an Position 0 außerhalb des gültigen Bereichs.\r\n";
                retVal = false;
            }
            else
            {
                value.IntegerDigits = val;
            }

            // second character
            temp = value.Config.Substring(1, 1);
            if (temp != ".")
            {
                ErrorMsg += "Ungültiges Zeichen an Position 1.\r\n";
                retVal = false;
            }

            // third character
            temp = value.Config.Substring(2, 1);
            if (!int.TryParse(temp, out val))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 2.\r\n";
                retVal = false;
            }
            else if (val > 2)
            {
                ErrorMsg += "Wert an Position 2 außerhalb des gültigen Bereichs.\r\n";
                retVal = false;
            }
            else
            {
                value.DecimalDigits = val;
            }

            // fourth char
            temp = value.Config.Substring(3, 1);
            // Unit is kept as the letter itself and appended verbatim by HumidityUnitEpilog.
            if (temp == "F" || temp == "H")
            {
                value.Unit = temp;
            }
            else
            {
                ErrorMsg += "Ungültiges Zeichen an Position 3.\r\n";
                retVal = false;
            }

            // fifth char
            temp = value.Config.Substring(4, 1);
            if (!int.TryParse(temp, out val))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 4.\r\n";
                retVal = false;
            }
            else if (val == 0)
            {
                value.UnitEnabled = false;
            }
            else if (val == 1)
            {
                value.UnitEnabled = true;
            }
            else
            {
                ErrorMsg += "Wert an Position 4 außerhalb des gültigen Bereichs.\r\n";
                retVal = false;
            }

            return retVal;
        }
        //-------------------------------------------------------------
        private bool CheckConfigDigits(TempSensorValue value, int unitDigits)
        {
            // Example for "s2.1C1": 1 for the sign, plus 2 integer, plus 1 decimal, plus 2 unit
            // digits needs 6, so a cell with 5 digits fails.
            if (RequiredDigits(value, unitDigits) > value.Digits)
            {
                ErrorMsg += "Nicht genügend Stellen für das angegebene Format verfügbar.\r\n";
                return false;
            }

            return true;
        }
        //-------------------------------------------------------------
        private int RequiredDigits(TempSensorValue value, int unitDigits)
        {
            int retVal = 0;

            // Sums one digit for the sign when NegativeEnabled is set, then the integer and
            // decimal digits, then unitDigits when UnitEnabled is set.
            retVal = (value.NegativeEnabled) ? retVal + 1 : retVal;
            retVal += value.IntegerDigits;
            retVal += value.DecimalDigits;
            retVal = (value.UnitEnabled) ? retVal += unitDigits : retVal;

            return retVal;
        }
        //-------------------------------------------------------------
        private bool HasValidValues(TempSensorValue[] values)
        {
            // Returns true at the first Valid entry; an empty array gives false.
            for(int n = 0; n < values.Length; n++)
            {
                if(values[n].Valid)
                {
                    return true;
                }
            }

            return false;
        }
        //-------------------------------------------------------------
        private List<string> ReaderSettings()
        {
            // Builds four groups in a fixed order: the fixed reader, then the reader port at 9600
            // baud with the -1 arguments left unchanged, then one e-field for each of the
            // temperature and humidity channels. Each group is converted to set commands and
            // appended to data. The two e-field calls differ only in their channel and in their
            // fourth and fifth arguments, 7 and 0 against 6 and 14.
            List<string> data = new List<string>();

            // fix reader
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.InitFixedReader(0,
                                    true,
                                    "@T;",
                                    10,
                                    46,
                                    "\\t ._").ToArray(), data, XC4CpuCmdList.cmdSet);


            // reader port
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.InitReaderPort(1,
                                    -1,     // unchanged
                                    9600,   // Baudrate
                                    -1)     // unchanged
                                    .ToArray(), data, XC4CpuCmdList.cmdSet);

            // XF0310
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.EFieldSettings(_channelTemperature,
                                     1,     // ScaleFactor
                                     0,     // ShiftNum
                                     0,     // ByteOffset
                                     7,     // EfOffset
                                     0,     // EfFilter
                                     0)     // FormatOptions
                                     .ToArray(), data, XC4CpuCmdList.cmdSet);

            // XF0310
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilderV1.EFieldSettings(_channelHumidity,
                                     1,    // ScaleFactor
                                     0,    // ShiftNum
                                     0,    // ByteOffset
                                     6,
                                     14,
                                     0)    // FormatOptions
                                     .ToArray(), data, XC4CpuCmdList.cmdSet);

            return data;
        }
        //-------------------------------------------------------------
        private List<string> NumDisplaySettings(Temperature value, int unitDigits)
        {
            // Builds the display settings for one temperature cell, bound to _channelTemperature,
            // and returns them as set commands.
            List<string> data = new List<string>();

            // dalnovan dot position
            int dotPos = GeneralCalculator.XC4DotPos(value.Digits, value.DecimalDigits);  // XF5089 + XF5092
            // With the unit shown, the dot value is shifted right by unitDigits bits, so 8 becomes
            // 2 for unitDigits 2. DOT_POSITION_NONE is left as it is.
            if((value.UnitEnabled) && (dotPos != XC4UserParamValues.DOT_POSITION_NONE))
            {
                dotPos = dotPos >> unitDigits; //  XF5899
            }


            // XF0307
            double scaleFactor = Math.Pow(10, -value.ValidDecDigits + value.DecimalDigits);
            // The scale factor above is 10 raised to DecimalDigits minus ValidDecDigits;
            // ValidDecDigits 2 and DecimalDigits 1 give 0.1. CalcScaling fills scaleParam with the
            // ScaleFactor and ShiftNum pair passed to DFieldSettings.
            XC4ScaleParam scaleParam = new XC4ScaleParam();
            GeneralCalculator.CalcScaling(scaleFactor, true, ref scaleParam);


            
            // mask for unit epilog
            int positiveMask = value.DecimalDigits + 1;
    
            // XF5912
            List<XC4Parameter> xc4Params = XC4UserParamBuilderV1.DFieldSettings(value.NumCellIndex,
                                                                     scaleParam.ScaleFactor,
                                                                     scaleParam.ShiftNum,
                                                                     0,  // fix
                                                                     dotPos,
                                                                     positiveMask,
                                                                     _channelTemperature, // channel
                                                                     XC4UserParamValues.VAL_NOT_DEF);


            // XF0206
            XC4Parameter xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.Comment, value.NumCellIndex);
            // The comment and no-data text for the cell are both written as empty strings.
            xc4P.Value = XC4UserParamValues.EncodeStringEx("");
            xc4Params.Add(xc4P);

            // XF0207
            xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.NoDataTxt, value.NumCellIndex);
            xc4P.Value = XC4UserParamValues.EncodeStringEx("");
            xc4Params.Add(xc4P);

            // XF0204
            xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.InvalidVal, value.NumCellIndex);
            xc4P.Value = XC4UserParamValues.VAL_NOT_DEF;
            xc4Params.Add(xc4P);

            // XF0209
            string txtEpilog = TempUnitEpilog(value);
            // TempUnitEpilog returns an empty string when the unit is hidden, so the epilog
            // parameter is written in both cases.
            xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.Epilog, value.NumCellIndex);
            xc4P.Value = XC4UserParamValues.EncodeStringEx(txtEpilog);
            xc4Params.Add(xc4P);

            // XF0306
            if (value.UnitEnabled == true)
            {
                // With the unit shown, the text attribute takes the cell's current IntensityMode
                // value from the parameter handler.
                xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.TxtAttrib, value.NumCellIndex);
                xc4P.Value = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.IntensityMode, value.NumCellIndex).Value;
                xc4Params.Add(xc4P);
            }


            // create set commands
            XC4ParamConverter.XC4ParamListToSetCmdList(xc4Params.ToArray(), data, XC4CpuCmdList.cmdSet);

            return data;
        }
        //-------------------------------------------------------------
        private List<string> NumDisplaySettings(Humidity value, int unitDigits)
        {
            // Same steps as the temperature overload, but bound to _channelHumidity and using
            // HumidityUnitEpilog.
            List<string> data = new List<string>();

            // dalnovan dot position
            int dotPos = GeneralCalculator.XC4DotPos(value.Digits, value.DecimalDigits);  // XF5089 + XF5092
            if((value.UnitEnabled) && (dotPos != XC4UserParamValues.DOT_POSITION_NONE))
            {
                dotPos = dotPos >> unitDigits; //  XF5899
            }

            // Example: ValidDecDigits 1 and DecimalDigits 1 give 10 to the power 0, a factor of 1.
            double scaleFactor = Math.Pow(10, -value.ValidDecDigits + value.DecimalDigits);
            XC4ScaleParam scaleParam = new XC4ScaleParam();
            GeneralCalculator.CalcScaling(scaleFactor, true, ref scaleParam);

            // DecimalDigits 1 gives a mask of 2.
            int positiveMask = value.DecimalDigits + 1;

            // XF5912
            List<XC4Parameter> xc4Params = XC4UserParamBuilderV1.DFieldSettings(value.NumCellIndex,
                                                                     scaleParam.ScaleFactor,
                                                                     scaleParam.ShiftNum,
                                                                     0, // fix
                                                                     dotPos,
                                                                     positiveMask,
                                                                     _channelHumidity, // channel
                                                                     XC4UserParamValues.VAL_NOT_DEF);

            // XF0206
            XC4Parameter xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.Comment, value.NumCellIndex);
            xc4P.Value = XC4UserParamValues.EncodeStringEx("");
            xc4Params.Add(xc4P);

            // XF0207
            xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.NoDataTxt, value.NumCellIndex);
            xc4P.Value = XC4UserParamValues.EncodeStringEx("");
            xc4Params.Add(xc4P);

            // XF0204
            xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.InvalidVal, value.NumCellIndex);
            xc4P.Value = XC4UserParamValues.VAL_NOT_DEF;
            xc4Params.Add(xc4P);

            // XF0209
            string txtEpilog = HumidityUnitEpilog(value);
            xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.Epilog, value.NumCellIndex);
            xc4P.Value = XC4UserParamValues.EncodeStringEx(txtEpilog);
            xc4Params.Add(xc4P);

            // XF0306
            if(value.UnitEnabled == true)
            {
                xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.TxtAttrib, value.NumCellIndex);
                xc4P.Value = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.IntensityMode, value.NumCellIndex).Value;
                xc4Params.Add(xc4P);
            }

            // create set commands
            XC4ParamConverter.XC4ParamListToSetCmdList(xc4Params.ToArray(), data, XC4CpuCmdList.cmdSet);

            return data;
        }
        //-------------------------------------------------------------
        private string TempUnitEpilog(Temperature value)
        {
            // The epilog is the escape text followed by the unit letter, for example "@63C" for
            // Celsius. Any other unit value throws ArgumentOutOfRangeException.
            if (value.UnitEnabled == false)
            {
                return "";
            }

            string retVal = "@63";   // XP6389

            switch (value.Unit)
            {
                case TempUnit.C:
                    return retVal + "C";

                case TempUnit.F:
                    return retVal + "F";

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        //-------------------------------------------------------------
        private string HumidityUnitEpilog(Humidity value)
        {
            if (value.UnitEnabled == false)
            {
                return "";
            }

            // For example "@50H" for Unit "H".
            return "@50" + value.Unit;
        }
        //-------------------------------------------------------------
    }
    //-----------------------------------------------------------------
}
