/*
 * Reads temperature ("t") and humidity ("f") cell configurations into value objects, checks their
 * format strings and digit counts, and turns the valid ones into XC4 set commands. ToTemperature
 * and ToHumidity run first. Each collects one value per matching cell, parses its config string,
 * checks that the cell has enough digits, and marks the value Valid or records an error text.
 * ToXC4UserParameter later reads those results back from _wizardData, emits the shared reader
 * settings once, and then emits one numeric-display block per valid value. The private ErrorMsg
 * text is shared between the parsers and the digit check and is reset before each cell.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.Settings.Calc;

namespace DALNOVAN.Settings.Builder
{
    /// <summary>
    /// Adds temperature and humidity handling on top of SysNumDispConverter, whose _adminParams,
    /// _wizardData and _userParams it reads.
    /// </summary>
    internal class TempSensorConverter : SysNumDispConverter
    {
        public TempSensorConverter()
            : base()
        {
            ErrorMsg = "";
        }

        /// <summary>
        /// Holds the messages for the cell being checked. The parsers append to it with +=, while
        /// the short-config branch overwrites it; on failure ToTemperature and ToHumidity copy it
        /// into ErrMsg.
        /// </summary>
        private string ErrorMsg { get; set; }

        /// <summary>
        /// Throws when _adminParams is null; yields an empty array when no cell uses "t". Cells
        /// that fail are included too, with ErrMsg filled and Valid not set, so the caller sees
        /// every cell.
        /// </summary>
        public void ToTemperature(out SolarDisplayConfigurator.Temperature[] values)
        {
            if (_adminParams == null)
                throw new ArgumentNullException("_adminParams");

            // The out parameter must be assigned before the early return below.
            values = new SolarDisplayConfigurator.Temperature[0];
            var tlist = new List<SolarDisplayConfigurator.Temperature>();

            int[] cellIndices = GetNumCell("t"); // get indices of cells with formatstring "t"
            if (cellIndices.Length == 0)
                return;

            try
            {
                for (int i = 0; i < cellIndices.Length; ++i)
                {
                    // The parsers append to ErrorMsg, so it is cleared here to keep one cell's
                    // messages out of the next cell.
                    ErrorMsg = "";
                    var value = new SolarDisplayConfigurator.Temperature();
                    InitSysNumDispConfig(value, cellIndices[i], "t");
                    // The value is added before validation, so cells that fail still reach the
                    // output.
                    tlist.Add(value);

                    // The digit check runs only after parsing succeeds, because RequiredDigits
                    // reads the fields the parser fills. Example: config "s2.1C1" parses and needs
                    // 1+2+1+2 = 6 digits; a cell with Digits 5 then gets the digit error.
                    if (!ParseTempConfig(value))
                        value.ErrMsg = ErrorMsg;
                    else if (!CheckConfigDigits(value, 2))
                        value.ErrMsg = ErrorMsg;
                    else
                        value.Valid = true;
                }
            }
            finally
            {
                // Runs even when a step throws, so values holds every cell collected up to that
                // point while the exception still propagates.
                values = tlist.ToArray();
            }
        }

        /// <summary>
        /// Follows the same flow as ToTemperature for cells with format "f", using the humidity
        /// parser; the digit check again reserves 2 digits for the unit.
        /// </summary>
        public void ToHumidity(out SolarDisplayConfigurator.Humidity[] values)
        {
            if (_adminParams == null)
                throw new ArgumentNullException("_adminParams");

            values = new SolarDisplayConfigurator.Humidity[0];
            var hlist = new List<SolarDisplayConfigurator.Humidity>();

            int[] cellIndices = GetNumCell("f"); // get indices of cells with formatstring "f"
            if (cellIndices.Length == 0)
                return;

            try
            {
                for (int i = 0; i < cellIndices.Length; ++i)
                {
                    ErrorMsg = "";
                    var value = new SolarDisplayConfigurator.Humidity();
                    InitSysNumDispConfig(value, cellIndices[i], "f");
                    hlist.Add(value);

                    if (!ParseHumidityConfig(value))
                        value.ErrMsg = ErrorMsg;
                    else if (!CheckConfigDigits(value, 2))
                        value.ErrMsg = ErrorMsg;
                    else
                        value.Valid = true;
                }
            }
            finally
            {
                values = hlist.ToArray();
            }
        }

        /// <summary>
        /// Builds on the base command list, and both value arrays must be non-null or an
        /// ArgumentNullException is thrown. If neither array holds a Valid entry, an empty list is
        /// returned and the base commands are dropped too. Otherwise the reader settings come
        /// first, then one block per valid temperature, then one per valid humidity, in array
        /// order.
        /// </summary>
        public override List<string> ToXC4UserParameter()
        {
            var cmdList = base.ToXC4UserParameter();

            if (_wizardData.TempValues == null)
                throw new ArgumentNullException("_wizardData.TempValues");
            if (_wizardData.HumidityValues == null)
                throw new ArgumentNullException("_wizardData.HumidityValues");

            // Array covariance lets the Temperature array be tested through its TempSensorValue
            // base type; sensorValues serves only this validity test.
            SolarDisplayConfigurator.TempSensorValue[] sensorValues = _wizardData.TempValues;
            if (!HasValidValues(sensorValues))
            {
                sensorValues = _wizardData.HumidityValues;
                if (!HasValidValues(sensorValues))
                    return new List<string>();
            }

            // Reader settings are added once, however many sensor values follow.
            cmdList.AddRange(ReaderSettings());

            for (int i = 0; i < _wizardData.TempValues.Length; ++i)
            {
                if (_wizardData.TempValues[i].Valid)
                    cmdList.AddRange(NumDisplaySettings(_wizardData.TempValues[i], 2));
            }

            for (int i = 0; i < _wizardData.HumidityValues.Length; ++i)
            {
                if (_wizardData.HumidityValues[i].Valid)
                    cmdList.AddRange(NumDisplaySettings(_wizardData.HumidityValues[i], 2));
            }

            return cmdList;
        }

        /// <summary>
        /// Needs a config of at least six characters, read position by position: sign "s" or "u",
        /// integer digits 1–3, ".", decimal digits 0–2, unit "C" or "F", and unit display 0 or 1.
        /// Characters after the sixth are ignored. Every position is checked even after a failure,
        /// so all messages accumulate, and fields at failing positions keep their previous values.
        /// Example: "u3.2F0" gives unsigned, 3 integer and 2 decimal digits, Fahrenheit, unit
        /// hidden.
        /// </summary>
        private Boolean ParseTempConfig(SolarDisplayConfigurator.Temperature value)
        {
            // A null config is treated as empty, so it fails the length check instead of throwing.
            if (value.Config == null)
                value.Config = "";

            if (value.Config.Length < 6)
            {
                // The message is assigned rather than appended, and the method returns at once, so
                // no per-position messages follow.
                ErrorMsg = "Konfiguration unvollständig.";
                return false;
            }

            string str;
            int num;
            Boolean ret = true;

            str = value.Config.Substring(0, 1); // sign
            if (str == "s")
                value.NegativeEnabled = true;
            else if (str == "u")
                value.NegativeEnabled = false;
            else
            {
                ErrorMsg += "Ungültiges Zeichen an Position 0.\r\n";
                ret = false;
            }

            str = value.Config.Substring(1, 1); // integer digits
            if (!int.TryParse(str, out num))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 1.\r\n";
                ret = false;
            }
            else if (num < 1 || num > 3)
            {
                ErrorMsg += "Wert an Position 1 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }
            else
                value.IntegerDigits = num;

            str = value.Config.Substring(2, 1); // decimal point
            if (str != ".")
            {
                ErrorMsg += "Ungültiges Zeichen an Position 2.\r\n";
                ret = false;
            }

            // A single character that parses gives 0–9, so only values above 2 need rejecting
            // here.
            str = value.Config.Substring(3, 1); // decimal digits
            if (!int.TryParse(str, out num))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 3.\r\n";
                ret = false;
            }
            else if (num > 2)
            {
                ErrorMsg += "Wert an Position 3 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }
            else
                value.DecimalDigits = num;

            str = value.Config.Substring(4, 1); // unit
            if (str == "C")
                value.Unit = SolarDisplayConfigurator.TempUnit.C;
            else if (str == "F")
                value.Unit = SolarDisplayConfigurator.TempUnit.F;
            else
            {
                ErrorMsg += "Ungültiges Zeichen an Position 4.\r\n";
                ret = false;
            }

            str = value.Config.Substring(5, 1); // unit display
            if (!int.TryParse(str, out num))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 5.\r\n";
                ret = false;
            }
            else if (num == 0)
                value.UnitEnabled = false;
            else if (num == 1)
                value.UnitEnabled = true;
            else
            {
                ErrorMsg += "Wert an Position 5 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Works like ParseTempConfig but has no sign position, so five characters suffice: integer
        /// digits 1–3, ".", decimal digits 0–2, unit "F" or "H" kept as the string itself, and unit
        /// display 0 or 1. No sign flag is set here. Example: "2.1H1" gives 2 integer and 1 decimal
        /// digits, unit "H", unit shown.
        /// </summary>
        private Boolean ParseHumidityConfig(SolarDisplayConfigurator.Humidity value)
        {
            if (value.Config == null)
                value.Config = "";

            if (value.Config.Length < 5)
            {
                ErrorMsg = "Konfiguration unvollständig.";
                return false;
            }

            string str;
            int num;
            Boolean ret = true;

            str = value.Config.Substring(0, 1); // integer digits
            if (!int.TryParse(str, out num))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 0.\r\n";
                ret = false;
            }
            else if (num < 1 || num > 3)
            {
                ErrorMsg += "Wert an Position 0 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }
            else
                value.IntegerDigits = num;

            str = value.Config.Substring(1, 1); // decimal point
            if (str != ".")
            {
                ErrorMsg += "Ungültiges Zeichen an Position 1.\r\n";
                ret = false;
            }

            str = value.Config.Substring(2, 1); // decimal digits
            if (!int.TryParse(str, out num))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 2.\r\n";
                ret = false;
            }
            else if (num > 2)
            {
                ErrorMsg += "Wert an Position 2 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }
            else
                value.DecimalDigits = num;

            str = value.Config.Substring(3, 1); // unit
            if (str == "F" || str == "H")
                value.Unit = str;
            else
            {
                ErrorMsg += "Ungültiges Zeichen an Position 3.\r\n";
                ret = false;
            }

            str = value.Config.Substring(4, 1); // unit display
            if (!int.TryParse(str, out num))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 4.\r\n";
                ret = false;
            }
            else if (num == 0)
                value.UnitEnabled = false;
            else if (num == 1)
                value.UnitEnabled = true;
            else
            {
                ErrorMsg += "Wert an Position 4 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Fails with an appended message when the cell's Digits is smaller than the count from
        /// RequiredDigits; equal counts pass.
        /// </summary>
        private Boolean CheckConfigDigits(SolarDisplayConfigurator.TempSensorValue value, int unitDigits)
        {
            if (RequiredDigits(value, unitDigits) > value.Digits)
            {
                ErrorMsg += "Nicht genügend Stellen für das angegebene Format verfügbar.\r\n";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds up an optional sign digit, the integer and decimal digits, and unitDigits when the
        /// unit is shown. Example: signed, 2 integer, 1 decimal, unit shown and unitDigits 2 gives
        /// 1+2+1+2 = 6.
        /// </summary>
        private int RequiredDigits(SolarDisplayConfigurator.TempSensorValue value, int unitDigits)
        {
            int digits = 0;
            digits = value.NegativeEnabled ? digits + 1 : digits;
            digits += value.IntegerDigits;
            digits += value.DecimalDigits;
            digits = value.UnitEnabled ? digits + unitDigits : digits;
            return digits;
        }

        /// <summary>
        /// Returns at the first Valid entry; an empty array yields false.
        /// </summary>
        private Boolean HasValidValues(SolarDisplayConfigurator.TempSensorValue[] values)
        {
            for (int i = 0; i < values.Length; ++i)
            {
                if (values[i].Valid)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Emits four parameter groups as set commands in this order; all arguments are constants
        /// and none depend on the wizard data.
        /// </summary>
        private List<string> ReaderSettings()
        {
            var cmdList = new List<string>();

            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilder.InitReader(3, true, "@T;", 10, 46, "\\t ._").ToArray(), cmdList, XC4CpuCmdList.cmdSet);
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilder.InitReaderPort(1, -1, 9600, -1).ToArray(), cmdList, XC4CpuCmdList.cmdSet);
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilder.EvalParamSettings(7, 1, 0, 0, 7, 0, 0).ToArray(), cmdList, XC4CpuCmdList.cmdSet);
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4UserParamBuilder.EvalParamSettings(6, 1, 0, 0, 6, 14, 0).ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            return cmdList;
        }

        /// <summary>
        /// Builds the display parameters for one temperature cell and converts them to set
        /// commands. Dot position and scaling are derived from the value's digit settings; then the
        /// comment, no-data, invalid-value and unit epilog parameters are appended.
        /// </summary>
        private List<string> NumDisplaySettings(SolarDisplayConfigurator.Temperature value, int unitDigits)
        {
            var cmdList = new List<string>();

            // When the unit is shown and the result is not 255, it is shifted right by unitDigits
            // bits; with unitDigits 2, a position of 12 becomes 3.
            int dotPos = GeneralCalculator.XC4DotPos(value.Digits, value.DecimalDigits);
            if (value.UnitEnabled && dotPos != 255)
                dotPos >>= unitDigits;

            // The factor is 10 to the power DecimalDigits minus ValidDecDigits. Example:
            // ValidDecDigits 2 and DecimalDigits 1 give 10^-1 = 0.1, which CalcScaling turns into
            // ScaleFactor and ShiftNum.
            double factor = Math.Pow(10d, (double)(-value.ValidDecDigits + value.DecimalDigits));
            var scale = new XC4ScaleParam();
            GeneralCalculator.CalcScaling(factor, true, ref scale);
            // Example: 1 decimal digit gives format 2.
            int format = value.DecimalDigits + 1;

            var xc4Params = XC4UserParamBuilder.NumDisplayParamSettings(value.NumCellIndex, scale.ScaleFactor, scale.ShiftNum, 0, dotPos, format, 7);

            XC4Parameter param;
            // Each parameter is fetched from _userParams for this cell, and its Value is
            // overwritten before it is added.
            param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.Comment, value.NumCellIndex);
            param.Value = XC4UserParamHandler.EncodeStringEx("");
            xc4Params.Add(param);

            param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.NoDataTxt, value.NumCellIndex);
            param.Value = XC4UserParamHandler.EncodeStringEx("");
            xc4Params.Add(param);

            param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.InvalidVal, value.NumCellIndex);
            param.Value = "0x80000000";
            xc4Params.Add(param);

            string epilog = TempUnitEpilog(value);
            param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.Epilog, value.NumCellIndex);
            param.Value = XC4UserParamHandler.EncodeStringEx(epilog);
            xc4Params.Add(param);

            // The text attribute is added only when the unit is visible, and it copies the cell's
            // current intensity mode value.
            if (value.UnitEnabled)
            {
                param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.TxtAttrib, value.NumCellIndex);
                param.Value = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.IntensityMode, value.NumCellIndex).Value;
                xc4Params.Add(param);
            }

            XC4ParamConverter.XC4ParamListToSetCmdList(xc4Params.ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            return cmdList;
        }

        /// <summary>
        /// Same steps as the temperature overload, except for the last NumDisplayParamSettings
        /// argument and the humidity epilog.
        /// </summary>
        private List<string> NumDisplaySettings(SolarDisplayConfigurator.Humidity value, int unitDigits)
        {
            var cmdList = new List<string>();

            int dotPos = GeneralCalculator.XC4DotPos(value.Digits, value.DecimalDigits);
            if (value.UnitEnabled && dotPos != 255)
                dotPos >>= unitDigits;

            double factor = Math.Pow(10d, (double)(-value.ValidDecDigits + value.DecimalDigits));
            var scale = new XC4ScaleParam();
            GeneralCalculator.CalcScaling(factor, true, ref scale);
            int format = value.DecimalDigits + 1;

            var xc4Params = XC4UserParamBuilder.NumDisplayParamSettings(value.NumCellIndex, scale.ScaleFactor, scale.ShiftNum, 0, dotPos, format, 6);

            XC4Parameter param;
            param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.Comment, value.NumCellIndex);
            param.Value = XC4UserParamHandler.EncodeStringEx("");
            xc4Params.Add(param);

            param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.NoDataTxt, value.NumCellIndex);
            param.Value = XC4UserParamHandler.EncodeStringEx("");
            xc4Params.Add(param);

            param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.InvalidVal, value.NumCellIndex);
            param.Value = "0x80000000";
            xc4Params.Add(param);

            string epilog = HumidityUnitEpilog(value);
            param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.Epilog, value.NumCellIndex);
            param.Value = XC4UserParamHandler.EncodeStringEx(epilog);
            xc4Params.Add(param);

            if (value.UnitEnabled)
            {
                param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.TxtAttrib, value.NumCellIndex);
                param.Value = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.IntensityMode, value.NumCellIndex).Value;
                xc4Params.Add(param);
            }

            XC4ParamConverter.XC4ParamListToSetCmdList(xc4Params.ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            return cmdList;
        }

        /// <summary>
        /// Returns an empty epilog when the unit is hidden; otherwise returns the fixed prefix
        /// followed by "C" or "F". Any other enum value throws ArgumentOutOfRangeException.
        /// </summary>
        private string TempUnitEpilog(SolarDisplayConfigurator.Temperature value)
        {
            if (!value.UnitEnabled)
                return "";

            string prefix = "@63";
            switch (value.Unit)
            {
                case SolarDisplayConfigurator.TempUnit.C:
                    return prefix + "C";
                case SolarDisplayConfigurator.TempUnit.F:
                    return prefix + "F";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns empty when the unit is hidden; otherwise appends the unit string kept by
        /// ParseHumidityConfig ("F" or "H") to the fixed prefix.
        /// </summary>
        private string HumidityUnitEpilog(SolarDisplayConfigurator.Humidity value)
        {
            if (!value.UnitEnabled)
                return "";

            return "@50" + value.Unit;
        }
    }
}
