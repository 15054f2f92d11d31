/*
 * Handles numeric cells that show values from external sensor readers: temperature cells use the
 * token "S" and humidity cells use the token "s". ToTemperature and ToHumidity parse each cell's
 * fixed-position config into a value object. The object is valid only if parsing succeeds and the
 * cell has enough digits for the format. ToXC4UserParameter turns the valid values held in the
 * wizard data into set commands. First, for each reader index that has a valid value, it enables
 * the reader, reserves an e-field per measured quantity and records it in the channel
 * dictionaries. Then, for each value, it writes the display field settings, which look up those
 * dictionaries, and the sensor address. ErrorMsg collects the parse and check messages for the
 * cell being processed.
 */
using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.Config.Converter;
using DALNOVAN.Calc;

namespace DALNOVAN.Config.Converter.V2
{
    internal class TempSensorConverterExt : SysNumDispConverterV2
    {
        #region --- Fields --------------------------------------------------------
        /// <summary>
        /// Maps a reader index to the e-field reserved for its temperature channel. ReaderSettings
        /// fills it, and the temperature DFieldSettings reads it.
        /// </summary>
        private Dictionary<int, int> _temperatureChannels = new Dictionary<int, int>();
        /// <summary>
        /// Maps a reader index to the e-field reserved for its humidity channel. It follows the
        /// same fill-then-read order as the temperature map.
        /// </summary>
        private Dictionary<int, int> _humidityChannels = new Dictionary<int, int>();
        #endregion

        #region --- Properties ----------------------------------------------------
        /// <summary>
        /// Cleared before each cell. Parsing and CheckConfigDigits append their messages to it, and
        /// the caller copies it into the value's ErrMsg.
        /// </summary>
        private string ErrorMsg { get; set; }
        #endregion

        #region --- Constructors --------------------------------------------------
        public TempSensorConverterExt() : base()
        {
            ErrorMsg = "";
        }
        #endregion

        #region --- Temp Methods --------------------------------------------------
        /// <summary>
        /// One Temperature is returned per "S" cell, valid or not, in cell order. As in the other
        /// converters, the finally block still sets values if an exception propagates.
        /// </summary>
        public void ToTemperature(out Temperature[] values)
        {
            if (_adminParams == null)
                throw new ArgumentNullException("_adminParams");

            values = new Temperature[0];
            List<Temperature> tempValues = new List<Temperature>();
            int[] numCells = GetNumCell("S");
            if (numCells.Length == 0) return;

            try
            {
                for (int i = 0; i < numCells.Length; i++)
                {
                    ErrorMsg = "";
                    Temperature temp = new Temperature();
                    InitSysNumDispConfig(temp, numCells[i], "S");
                    tempValues.Add(temp);
                    //parse
                    if (!ParseTempConfig(temp))
                    {
                        temp.ErrMsg = ErrorMsg;
                        continue;
                    }

                    //check 
                    if (!CheckConfigDigits(temp, 2))
                    {
                        temp.ErrMsg = ErrorMsg;
                        continue;
                    }
                    temp.Valid = true;
                }
            }
            finally
            {
                values = tempValues.ToArray();
            }
        }

        /// <summary>
        /// Works like ToTemperature but for "s" cells, using the humidity parser.
        /// </summary>
        public void ToHumidity(out Humidity[] values)
        {
            if (_adminParams == null)
                throw new ArgumentNullException("_adminParams");

            values = new Humidity[0];
            List<Humidity> tempValues = new List<Humidity>();
            int[] numCells = GetNumCell("s");
            if (numCells.Length == 0) return;

            try
            {
                for (int i = 0; i < numCells.Length; i++)
                {
                    ErrorMsg = "";
                    Humidity humidity = new Humidity();
                    InitSysNumDispConfig(humidity, numCells[i], "s");
                    tempValues.Add(humidity);
                    //parse
                    if (!ParseHumidityConfig(humidity))
                    {
                        humidity.ErrMsg = ErrorMsg;
                        continue;
                    }

                    //check 
                    if (!CheckConfigDigits(humidity, 2))
                    {
                        humidity.ErrMsg = ErrorMsg;
                        continue;
                    }
                    humidity.Valid = true;
                }
            }
            finally
            {
                values = tempValues.ToArray();
            }
        }

        /// <summary>
        /// Commands come in three groups and in a fixed order: reader settings for every reader
        /// index with a valid value, then temperature fields, then humidity fields. The field
        /// settings look up the e-fields that the reader step recorded.
        /// </summary>
        public override List<string> ToXC4UserParameter()
        {
            List<string> cmdList = base.ToXC4UserParameter();

            if (_wizardData.TempValuesExt == null)
                throw new ArgumentNullException("_wizardData.TempValues");
            if (_wizardData.HumidityValuesExt == null)
                throw new ArgumentNullException("_wizardData.HumidityValues");

            // check if any value is valid
            bool valueSet = false;
            for (int i = 0; i < _userParams.ExtSensors; i++)
            {
                if (HasValidTemperature(i) || HasValidHumidity(i))
                {
                    valueSet = true;
                    break;
                }
            }

            // When no reader index in 0 to ExtSensors-1 has a valid value, no commands are
            // produced at all.
            if (!valueSet) return new List<string>();

            // reader config
            _temperatureChannels.Clear();
            _humidityChannels.Clear();
            for (int i = 0; i < _userParams.ExtSensors; i++)
            {
                if (HasValidTemperature(i) || HasValidHumidity(i))
                {
                    cmdList.AddRange(ReaderSettings(i));
                }
            }

            //temp
            for (int i = 0; i < _wizardData.TempValuesExt.Length; i++)
            {
                if (!_wizardData.TempValuesExt[i].Valid)
                    continue;

                cmdList.AddRange(DFieldSettings(_wizardData.TempValuesExt[i], 2));
                cmdList.AddRange(SetI2CAddr(_wizardData.TempValuesExt[i]));
            }

            //humidity
            for (int i = 0; i < _wizardData.HumidityValuesExt.Length; i++)
            {
                if (!_wizardData.HumidityValuesExt[i].Valid)
                    continue;

                cmdList.AddRange(DFieldSettings(_wizardData.HumidityValuesExt[i], 2));
                cmdList.AddRange(SetI2CAddr(_wizardData.HumidityValuesExt[i]));
            }
            return cmdList;
        }

        /// <summary>
        /// True if any valid temperature value uses reader index index.
        /// </summary>
        public bool HasValidTemperature(int index)
        {
            TempSensorValue[] values = _wizardData.TempValuesExt;
            return HasValidValues(values, index);
        }

        public bool HasValidHumidity(int index)
        {
            TempSensorValue[] values = _wizardData.HumidityValuesExt;
            return HasValidValues(values, index);
        }
        #endregion

        #region --- Private Methods -----------------------------------------------	
        /// <summary>
        /// Reads fixed positions of Config, for example "s1.1C1001". Position 0 is s for signed or
        /// u for unsigned. Position 1 is the number of integer digits, from 1 to 3. Position 2 must
        /// be '.'. Position 3 is the number of decimal digits, from 0 to 2. Position 4 is the unit,
        /// C or F. Position 5 is 1 or 0, to show or hide the unit. Position 6 is the reader index.
        /// Positions 7 and 8 are the address. Characters after position 8 are ignored. After the
        /// length check, every position is still examined when an earlier one fails, so all errors
        /// are reported together.
        /// </summary>
        private bool ParseTempConfig(Temperature value)
        {
            if (value.Config == null)
                value.Config = "";

            //example config = s1.1C1001 .. sign, int-dig, dec-dig, unit, unit-enabled, reader index, address (minimum length)
            if (value.Config.Length < 9)
            {
                ErrorMsg = "Konfiguration unvollständig.";
                return false;
            }

            bool result = true;
            string temp;
            int intTemp;
            temp = value.Config.Substring(0, 1);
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
                result = false;
            }

            temp = value.Config.Substring(1, 1);
            if (!int.TryParse(temp, out intTemp))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 1.\r\n";
                result = false;
            }
            else if (intTemp < 1 || intTemp > 3)
            {
                ErrorMsg += "Wert an Position 1 außerhalb des gültigen Bereichs.\r\n";
                result = false;
            }
            else
            {
                value.IntegerDigits = intTemp;
            }

            temp = value.Config.Substring(2, 1);
            if (temp != ".")
            {
                ErrorMsg += "Ungültiges Zeichen an Position 2.\r\n";
                result = false;
            }

            temp = value.Config.Substring(3, 1);
            if (!int.TryParse(temp, out intTemp))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 3.\r\n";
                result = false;
            }
            else if (intTemp > 2)
            {
                ErrorMsg += "Wert an Position 3 außerhalb des gültigen Bereichs.\r\n";
                result = false;
            }
            else
            {
                value.DecimalDigits = intTemp;
            }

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
                result = false;
            }

            temp = value.Config.Substring(5, 1);
            if (!int.TryParse(temp, out intTemp))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 5.\r\n";
                result = false;
            }
            else if (intTemp == 0)
            {
                value.UnitEnabled = false;
            }
            else if (intTemp == 1)
            {
                value.UnitEnabled = true;
            }
            else
            {
                ErrorMsg += "Wert an Position 5 außerhalb des gültigen Bereichs.\r\n";
                result = false;
            }

            temp = value.Config.Substring(6, 1);
            if (!int.TryParse(temp, out intTemp))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 6.\r\n";
                result = false;
            }

            // The reader index must be below the user parameter ExtSensors. For example, with 2
            // readers, only 0 and 1 pass.
            if (intTemp < 0 || intTemp >= _userParams.ExtSensors)
            {
                ErrorMsg += "Ungültiger Reader Index.\r\n";
                result = false;
            }
            value.Index = intTemp;

            // The address is parsed as a decimal number, so "01" becomes 1 and "48" becomes 48.
            temp = value.Config.Substring(7, 2);
            if (!int.TryParse(temp, out intTemp))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 7,8.\r\n";
                result = false;
            }

            value.Address = intTemp;

            if (result == false)
            {
                value.ErrMsg = ErrorMsg;
            }
            return result;
        }

        /// <summary>
        /// Reads fixed positions of Config, for example "2H1001". Position 0 is the number of
        /// integer digits, from 1 to 3. Position 1 is the unit letter, F or H, which is stored as
        /// text. Position 2 is 1 or 0, to show or hide the unit. Position 3 is the reader index.
        /// Positions 4 and 5 are the address. The sign and decimal fields are not set here.
        /// </summary>
        private bool ParseHumidityConfig(Humidity value)
        {
            if (value.Config == null)
                value.Config = "";

            //example config = 2H1001 .. int-dig, unit, unit-enabled, reader index, address (minimum length)
            if (value.Config.Length < 6)
            {
                ErrorMsg = "Konfiguration unvollständig.";
                return false;
            }

            bool result = true;
            string temp;
            int intTemp;
            temp = value.Config.Substring(0, 1);
            if (!int.TryParse(temp, out intTemp))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 0.\r\n";
                result = false;
            }
            else if (intTemp < 1 || intTemp > 3)
            {
                ErrorMsg += "Wert an Position 0 außerhalb des gültigen Bereichs.\r\n";
                result = false;
            }
            else
            {
                value.IntegerDigits = intTemp;
            }

            temp = value.Config.Substring(1, 1);
            if (temp == "F" || temp == "H")
            {
                value.Unit = temp;
            }
            else
            {
                ErrorMsg += "Ungültiges Zeichen an Position 1.\r\n";
                result = false;
            }

            temp = value.Config.Substring(2, 1);
            if (!int.TryParse(temp, out intTemp))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 2.\r\n";
                result = false;
            }
            else if (intTemp == 0)
            {
                value.UnitEnabled = false;
            }
            else if (intTemp == 1)
            {
                value.UnitEnabled = true;
            }
            else
            {
                ErrorMsg += "Wert an Position 4 außerhalb des gültigen Bereichs.\r\n";
                result = false;
            }

            temp = value.Config.Substring(3, 1);
            if (!int.TryParse(temp, out intTemp))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 3.\r\n";
                result = false;
            }

            if (intTemp < 0 || intTemp >= _userParams.ExtSensors)
            {
                ErrorMsg += "Ungültiger Reader Index.\r\n";
                result = false;
            }
            value.Index = intTemp;

            temp = value.Config.Substring(4, 2);
            if (!int.TryParse(temp, out intTemp))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 4,5.\r\n";
                result = false;
            }

            value.Address = intTemp;

            if (result == false)
            {
                value.ErrMsg = ErrorMsg;
            }
            return result;
        }

        /// <summary>
        /// Fails when the format needs more digits than the cell offers. For example, "s1.1C1"
        /// needs 5 digits, so a 4-digit cell fails.
        /// </summary>
        private bool CheckConfigDigits(TempSensorValue value, int unitDigits)
        {
            if (RequiredDigits(value, unitDigits) > value.Digits)
            {
                ErrorMsg += "Nicht genügend Stellen für das angegebene Format verfügbar.\r\n";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds one digit for the sign, then the integer and decimal digits, then unitDigits when
        /// the unit is shown. For example, a signed value with 2 integer digits, 1 decimal digit
        /// and a shown unit with unitDigits 2 gives 1+2+1+2 = 6.
        /// </summary>
        private int RequiredDigits(TempSensorValue value, int unitDigits)
        {
            int temp = 0;
            temp = (value.NegativeEnabled) ? temp + 1 : temp;
            temp += value.IntegerDigits;
            temp += value.DecimalDigits;
            temp = (value.UnitEnabled) ? temp + unitDigits : temp;
            return temp;
        }

        /// <summary>
        /// Only valid values count, so an entry with a reader index that failed parsing never
        /// reserves reader resources.
        /// </summary>
        private bool HasValidValues(TempSensorValue[] values, int index)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i].Valid)
                {
                    if (values[i].Index == index)
                        return true;

                }
            }
            return false;
        }

        /// <summary>
        /// Builds the set commands for one reader index. It enables the reader and reserves a new
        /// e-field for each quantity that has a valid value. It stores that e-field in the reader's
        /// channel parameter, adds default e-field settings, and records the e-field in the channel
        /// map that DFieldSettings uses later.
        /// </summary>
        private List<string> ReaderSettings(int index)
        {
            List<string> CmdList = new List<string>();
            List<XC4Parameter> XC4Params = new List<XC4Parameter>();

            // The static builder is given the current user parameters here, before EFieldSettings
            // is called below.
            XC4UserParamBuilderV2.UserParams = _userParams;
            XC4Parameter param = _userParams.GetRdrExtParam(XC4UserParamHandlerV2.RdrExtParams.Enable);
            param.Value = XC4UserParamValues.EncodeBool(true);
            XC4Params.Add(param);

            if (HasValidTemperature(index))
            {
                int efield = _wizardData.XC4GlobalParams.NextEfieldIndex;
                // A negative index means no e-field is left. The exception stops command
                // generation for the whole call.
                if (efield < 0)
                    throw new Exceptions.EfieldResourceException("XC4CpuSysFieldSettings cant´t get efield for temperature value!");
                _temperatureChannels.Add(index, efield);

                param = _userParams.GetRdrExtSensorParam(XC4UserParamHandlerV2.RdrExtSensorParams.ChTemperature, index);
                param.Value = efield.ToString();
                XC4Params.Add(param);

                List<XC4Parameter> temp = XC4UserParamBuilderV2.EFieldSettings(efield, 1, 0, 0, 0, 0, 0);
                XC4Params.AddRange(temp);
            }

            if (HasValidHumidity(index))
            {
                int efield = _wizardData.XC4GlobalParams.NextEfieldIndex;
                if (efield < 0)
                    throw new Exceptions.EfieldResourceException("XC4CpuSysFieldSettings cant´t get efield for humidity value!");
                _humidityChannels.Add(index, efield);

                param = _userParams.GetRdrExtSensorParam(XC4UserParamHandlerV2.RdrExtSensorParams.ChHumidity, index);
                param.Value = efield.ToString();
                XC4Params.Add(param);

                List<XC4Parameter> temp = XC4UserParamBuilderV2.EFieldSettings(efield, 1, 0, 0, 0, 0, 0);
                XC4Params.AddRange(temp);
            }
            // param to commands
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4Params.ToArray(), CmdList, XC4CpuCmdList.cmdSet);
            return CmdList;
        }

        /// <summary>
        /// Builds the display field commands for a temperature cell. It takes the decimal point
        /// position from the digit counts and derives a scale from the difference between the
        /// value's ValidDecDigits and DecimalDigits. It fixes the minimum shown digits at
        /// DecimalDigits + 1, links the field to the temperature e-field of the value's reader, and
        /// sets the empty comment and no-data text, the invalid value marker and the unit epilog.
        /// </summary>
        private List<string> DFieldSettings(Temperature value, int unitDigits)
        {
            List<string> cmdList = new List<string>();

            // calculate
            // calculate dp position numerical visualization
            int dpPos = GeneralCalculator.XC4DotPos(value.Digits, value.DecimalDigits);
            if (value.UnitEnabled && dpPos != XC4UserParamValues.DOT_POSITION_NONE)
                dpPos >>= unitDigits;

            // The scale is 10 raised to the power DecimalDigits minus ValidDecDigits. For example,
            // ValidDecDigits 2 and DecimalDigits 1 give 0.1.
            double scale = Math.Pow(10, -value.ValidDecDigits + value.DecimalDigits);
            XC4ScaleParam tempScale = new XC4ScaleParam();
            GeneralCalculator.CalcScaling(scale, true, ref tempScale);
            int minDigits = value.DecimalDigits + 1;

            List<XC4Parameter> XC4Params = XC4UserParamBuilderV2.DFieldSettings(value.NumCellIndex, tempScale.ScaleFactor, tempScale.ShiftNum, 0, dpPos, minDigits, _temperatureChannels[value.Index], XC4UserParamValues.VAL_NOT_DEF);

            XC4Parameter param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Comment, value.NumCellIndex);
            param.Value = XC4UserParamValues.EncodeStringEx("");
            XC4Params.Add(param);

            param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.NoDataTxt, value.NumCellIndex);
            param.Value = XC4UserParamValues.EncodeStringEx("");
            XC4Params.Add(param);

            param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.InvalidVal, value.NumCellIndex);
            param.Value = XC4UserParamValues.VAL_NOT_DEF;
            XC4Params.Add(param);

            string unit = TempUnitEpilog(value);
            param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Epilog, value.NumCellIndex);
            param.Value = XC4UserParamValues.EncodeStringEx(unit);
            XC4Params.Add(param);

            if (value.UnitEnabled)
            {
                param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.TxtAttrib, value.NumCellIndex);
                // When the unit text is shown, its attribute is copied from the cell's current
                // IntensityMode value in the user parameters.
                param.Value = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.IntensityMode, value.NumCellIndex).Value;
                XC4Params.Add(param);
            }
            // param to commands
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4Params.ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            return cmdList;
        }

        /// <summary>
        /// Does the same as the temperature version, except that scale, shift and decimal point
        /// position are all 0 and the field is linked to the humidity e-field of the value's
        /// reader.
        /// </summary>
        private List<string> DFieldSettings(Humidity value, int unitDigits)
        {
            List<string> cmdList = new List<string>();

            // calculate
            // calculate dp position numerical visualization
            int dpPos = 0;
            int minDigits = value.DecimalDigits + 1;

            List<XC4Parameter> XC4Params = XC4UserParamBuilderV2.DFieldSettings(value.NumCellIndex, 0, 0, 0, dpPos, minDigits, _humidityChannels[value.Index], XC4UserParamValues.VAL_NOT_DEF);

            XC4Parameter param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Comment, value.NumCellIndex);
            param.Value = XC4UserParamValues.EncodeStringEx("");
            XC4Params.Add(param);

            param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.NoDataTxt, value.NumCellIndex);
            param.Value = XC4UserParamValues.EncodeStringEx("");
            XC4Params.Add(param);

            param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.InvalidVal, value.NumCellIndex);
            param.Value = XC4UserParamValues.VAL_NOT_DEF;
            XC4Params.Add(param);

            string unit = HumidityUnitEpilog(value);
            param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Epilog, value.NumCellIndex);
            param.Value = XC4UserParamValues.EncodeStringEx(unit);
            XC4Params.Add(param);

            if (value.UnitEnabled)
            {
                param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.TxtAttrib, value.NumCellIndex);
                param.Value = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.IntensityMode, value.NumCellIndex).Value;
                XC4Params.Add(param);
            }
            // param to commands
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4Params.ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            return cmdList;
        }

        /// <summary>
        /// The parsed decimal address is written after "0x" without conversion, so address 48
        /// becomes "0x48".
        /// </summary>
        private List<string> SetI2CAddr(TempSensorValue sensorValue)
        {
            List<string> cmdList = new List<string>();
            List<XC4Parameter> XC4Params = new List<XC4Parameter>();

            XC4Parameter param = _userParams.GetRdrExtSensorParam(XC4UserParamHandlerV2.RdrExtSensorParams.Address, sensorValue.Index);
            param.Value = "0x" + sensorValue.Address.ToString();
            XC4Params.Add(param);

            // param to commands
            XC4ParamConverter.XC4ParamListToSetCmdList(XC4Params.ToArray(), cmdList, XC4CpuCmdList.cmdSet);

            return cmdList;
        }

        /// <summary>
        /// Returns "" when the unit is hidden. Otherwise it returns the fixed prefix followed by C
        /// or F, and any other unit value throws.
        /// </summary>
        private string TempUnitEpilog(Temperature value)
        {
            if (!value.UnitEnabled)
                return "";

            string str = "@63";
            switch (value.Unit)
            {
                case TempUnit.C:
                    return str + "C";
                case TempUnit.F:
                    return str + "F";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns "" when the unit is hidden. Otherwise it returns the fixed prefix followed by
        /// the parsed unit letter, F or H.
        /// </summary>
        private string HumidityUnitEpilog(Humidity value)
        {
            if (!value.UnitEnabled)
                return "";

            return "@50" + value.Unit;
        }
        #endregion
    }
}
