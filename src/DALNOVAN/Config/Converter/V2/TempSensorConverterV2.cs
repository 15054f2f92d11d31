/*
 * Parses temperature ("t") and humidity ("f") cells into sensor entries and turns the valid ones
 * into XC4 set commands. ToTemperature and ToHumidity read every matching cell and keep entries
 * that fail parsing, along with their ErrMsg. Valid is set only after the config and digit checks
 * pass. ToXC4UserParameter reserves two efield channels and stores them in fields, then builds the
 * reader setup and per-cell display settings, which read those fields. ReaderSettings and
 * NumDisplaySettings therefore depend on the channels being reserved first.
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
    internal class TempSensorConverterV2 : SysNumDispConverterV2
    {
        #region Properties
        /// <summary>
        /// Efield channels reserved in ToXC4UserParameter; the reader and display settings read
        /// them afterwards.
        /// </summary>
        private int _channelTemperature;
        private int _channelHumidity;
        /// <summary>
        /// Scratch message text for the entry being parsed; it is copied into the entry's ErrMsg on
        /// failure.
        /// </summary>
        private string ErrorMsg { get; set; }
        #endregion

        #region Constructor
        public TempSensorConverterV2()
        {
            ErrorMsg = "";
        }
        #endregion

        #region Functions

        /// <summary>
        /// Builds one Temperature per "t" cell. Entries are added to the result before validation,
        /// so the array also holds invalid entries, whose Valid is not set here and whose ErrMsg is
        /// filled in.
        /// </summary>
        public void ToTemperature(out Temperature[] values)
        {
            if (_adminParams == null) throw new ArgumentNullException("_adminParams");

            // With no "t" cells the caller gets an empty array.
            values = new Temperature[0];
            List<Temperature> list = new List<Temperature>();

            int[] cellIndexes = GetNumCell("t");
            if (cellIndexes.Length == 0) { return; }

            try
            {
                for (int i = 0; i < cellIndexes.Length; i++)
                {
                    // Reset for each entry so messages from the previous cell do not carry over.
                    ErrorMsg = "";
                    int cellIdx = cellIndexes[i];
                    Temperature st = new Temperature();
                    InitSysNumDispConfig(st, cellIdx, "t");

                    list.Add(st);
                    if (!ParseTempConfig(st)) { st.ErrMsg = ErrorMsg; continue; }
                    // The digit check only runs once parsing has succeeded, with 2 digits reserved
                    // for the unit.
                    if (!CheckConfigDigits(st, 2)) { st.ErrMsg = ErrorMsg; continue; }
                    st.Valid = true;
                }
            }
            finally
            {
                // The finally block hands out the entries gathered so far even if a later cell
                // throws; the exception still propagates.
                values = list.ToArray();
            }
        }

        /// <summary>
        /// Same flow as ToTemperature, but for "f" cells and using the humidity config layout.
        /// </summary>
        public void ToHumidity(out Humidity[] values)
        {
            if (_adminParams == null) throw new ArgumentNullException("_adminParams");

            values = new Humidity[0];
            List<Humidity> list = new List<Humidity>();

            int[] cellIndexes = GetNumCell("f");
            if (cellIndexes.Length == 0) { return; }

            try
            {
                for (int i = 0; i < cellIndexes.Length; i++)
                {
                    ErrorMsg = "";
                    int cellIdx = cellIndexes[i];
                    Humidity hum = new Humidity();
                    InitSysNumDispConfig(hum, cellIdx, "f");

                    list.Add(hum);
                    if (!ParseHumidityConfig(hum)) { hum.ErrMsg = ErrorMsg; continue; }
                    if (!CheckConfigDigits(hum, 2)) { hum.ErrMsg = ErrorMsg; continue; }
                    hum.Valid = true;
                }
            }
            finally
            {
                values = list.ToArray();
            }
        }

        /// <summary>
        /// Parses a six-character temperature config: sign ('s' signed, 'u' unsigned), integer
        /// digits 1 to 3, a '.', decimal digits 0 to 2, unit 'C' or 'F', and unit display '0' or
        /// '1'. For example, "s2.1C1" gives NegativeEnabled true, IntegerDigits 2, DecimalDigits 1,
        /// Unit C and UnitEnabled true. Characters beyond the sixth are ignored, and every position
        /// is checked so all errors are collected.
        /// </summary>
        private bool ParseTempConfig(Temperature value)
        {
            // A null config is treated as empty and so fails the length check.
            if (value.Config == null) value.Config = "";
            if (value.Config.Length < 6)
            {
                // This assignment replaces rather than appends, but ErrorMsg is already empty here
                // when called from ToTemperature.
                ErrorMsg = "Konfiguration unvollständig.";
                return false;
            }
            string tmpStr;
            int tmpVal;
            bool ret = true;

            tmpStr = value.Config.Substring(0, 1);
            if (tmpStr == "s")
            {
                value.NegativeEnabled = true;
            }
            else if (tmpStr == "u")
            {
                value.NegativeEnabled = false;
            }
            else
            {
                ErrorMsg += "Ungültiges Zeichen an Position 0.\r\n";
                ret = false;
            }

            tmpStr = value.Config.Substring(1, 1);
            // Each position is a single character, so TryParse only accepts 0 to 9; a field that
            // fails leaves its property unchanged.
            if (!int.TryParse(tmpStr, out tmpVal))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 1.\r\n";
                ret = false;
            }
            else if (tmpVal < 1 || tmpVal > 3)
            {
                ErrorMsg += "Wert an Position 1 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }
            else
            {
                value.IntegerDigits = tmpVal;
            }

            tmpStr = value.Config.Substring(2, 1);
            if (tmpStr != ".")
            {
                ErrorMsg += "Ungültiges Zeichen an Position 2.\r\n";
                ret = false;
            }

            tmpStr = value.Config.Substring(3, 1);
            if (!int.TryParse(tmpStr, out tmpVal))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 3.\r\n";
                ret = false;
            }
            else if (tmpVal > 2)
            {
                ErrorMsg += "Wert an Position 3 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }
            else
            {
                value.DecimalDigits = tmpVal;
            }

            tmpStr = value.Config.Substring(4, 1);
            if (tmpStr == "C")
            {
                value.Unit = TempUnit.C;
            }
            else if (tmpStr == "F")
            {
                value.Unit = TempUnit.F;
            }
            else
            {
                ErrorMsg += "Ungültiges Zeichen an Position 4.\r\n";
                ret = false;
            }

            tmpStr = value.Config.Substring(5, 1);
            if (!int.TryParse(tmpStr, out tmpVal))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 5.\r\n";
                ret = false;
            }
            else if (tmpVal == 0)
            {
                value.UnitEnabled = false;
            }
            else if (tmpVal == 1)
            {
                value.UnitEnabled = true;
            }
            else
            {
                ErrorMsg += "Wert an Position 5 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Parses a five-character humidity config: integer digits 1 to 3, a '.', decimal digits 0
        /// to 2, unit 'F' or 'H' stored as text, and unit display '0' or '1'. For example, "2.0H1"
        /// gives IntegerDigits 2, DecimalDigits 0, Unit "H" and UnitEnabled true. There is no sign
        /// position, so NegativeEnabled is not touched.
        /// </summary>
        private bool ParseHumidityConfig(Humidity value)
        {
            if (value.Config == null) value.Config = "";
            if (value.Config.Length < 5)
            {
                ErrorMsg = "Konfiguration unvollständig.";
                return false;
            }
            string tmpStr;
            int tmpVal;
            bool ret = true;

            tmpStr = value.Config.Substring(0, 1);
            if (!int.TryParse(tmpStr, out tmpVal))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 0.\r\n";
                ret = false;
            }
            else if (tmpVal < 1 || tmpVal > 3)
            {
                ErrorMsg += "Wert an Position 0 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }
            else
            {
                value.IntegerDigits = tmpVal;
            }

            tmpStr = value.Config.Substring(1, 1);
            if (tmpStr != ".")
            {
                ErrorMsg += "Ungültiges Zeichen an Position 1.\r\n";
                ret = false;
            }

            tmpStr = value.Config.Substring(2, 1);
            if (!int.TryParse(tmpStr, out tmpVal))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 2.\r\n";
                ret = false;
            }
            else if (tmpVal > 2)
            {
                ErrorMsg += "Wert an Position 2 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }
            else
            {
                value.DecimalDigits = tmpVal;
            }

            tmpStr = value.Config.Substring(3, 1);
            if (tmpStr == "F" || tmpStr == "H")
            {
                value.Unit = tmpStr;
            }
            else
            {
                ErrorMsg += "Ungültiges Zeichen an Position 3.\r\n";
                ret = false;
            }

            tmpStr = value.Config.Substring(4, 1);
            if (!int.TryParse(tmpStr, out tmpVal))
            {
                ErrorMsg += "Ungültiges Zeichen an Position 4.\r\n";
                ret = false;
            }
            else if (tmpVal == 0)
            {
                value.UnitEnabled = false;
            }
            else if (tmpVal == 1)
            {
                value.UnitEnabled = true;
            }
            else
            {
                ErrorMsg += "Wert an Position 4 außerhalb des gültigen Bereichs.\r\n";
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Fails when the formatted value needs more cells than the entry's Digits.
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
        /// Counts the cells a value needs: one for a sign, the integer and decimal digits, and
        /// unitDigits if the unit is shown. Example: "s2.1C1" with unitDigits 2 needs 1 + 2 + 1 + 2
        /// = 6 digits.
        /// </summary>
        private int RequiredDigits(TempSensorValue value, int unitDigits)
        {
            int ret = 0;
            ret += value.NegativeEnabled ? 1 : 0;
            ret += value.IntegerDigits;
            ret += value.DecimalDigits;
            ret += value.UnitEnabled ? unitDigits : 0;
            return ret;
        }

        /// <summary>
        /// Both arrays must be non-null even when one has no entries. If neither holds a valid
        /// entry, an empty list is returned, so even the base commands are left out. Otherwise both
        /// channels are reserved, temperature first and then humidity, even when only one kind of
        /// value is valid.
        /// </summary>
        public override List<string> ToXC4UserParameter()
        {
            List<string> ret = base.ToXC4UserParameter();
            if (_wizardData.TempValues == null) throw new ArgumentNullException("_wizardData.TempValues");
            if (_wizardData.HumidityValues == null) throw new ArgumentNullException("_wizardData.HumidityValues");

            TempSensorValue[] sensorValues = _wizardData.TempValues;
            if (!HasValidValues(sensorValues))
            {
                sensorValues = _wizardData.HumidityValues;
                if (!HasValidValues(sensorValues)) return new List<string>();
            }

            _channelTemperature = _wizardData.XC4GlobalParams.NextEfieldIndex;
            
            if (_channelTemperature<0) throw new EfieldResourceException("Cant´t get efield for temperature value!");

            _channelHumidity = _wizardData.XC4GlobalParams.NextEfieldIndex;

            if (_channelHumidity < 0) throw new EfieldResourceException("Cant´t get efield for humidity value!");

            // Reader and efield setup comes before the display fields that use the channels.
            ret.AddRange(ReaderSettings());

            // Only valid entries get display settings; invalid ones are skipped.
            for (int i = 0; i < _wizardData.TempValues.Length; i++)
            {
                if (_wizardData.TempValues[i].Valid)
                {
                    ret.AddRange(NumDisplaySettings(_wizardData.TempValues[i], 2));
                }
            }

            for (int i = 0; i < _wizardData.HumidityValues.Length; i++)
            {
                if (_wizardData.HumidityValues[i].Valid)
                {
                    ret.AddRange(NumDisplaySettings(_wizardData.HumidityValues[i], 2));
                }
            }

            return ret;
        }

        #region View functions
        /// <summary>
        /// True as soon as one entry is valid; an empty array gives false.
        /// </summary>
        private bool HasValidValues(TempSensorValue[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i].Valid) return true;
            }
            
            return false;
        }

        /// <summary>
        /// Builds set commands for the fixed reader, its port and the efields of both reserved
        /// channels, in that order.
        /// </summary>
        private List<string> ReaderSettings()
        {
            List<string> ret = new List<string>();
            XC4ParamConverter.XC4ParamListToSetCmdList(
                XC4UserParamBuilderV2.InitFixedReader(0, true, "@T;", 10, 46, @"\t ._").ToArray(),
                ret, XC4CpuCmdList.cmdSet);
            
            XC4ParamConverter.XC4ParamListToSetCmdList(
                XC4UserParamBuilderV2.InitReaderPort(1, -1, 9600, -1).ToArray(),
                ret, XC4CpuCmdList.cmdSet);
            
            XC4ParamConverter.XC4ParamListToSetCmdList(
                XC4UserParamBuilderV2.EFieldSettings(_channelTemperature, 1,0,0,7,0,0).ToArray(),
                ret, XC4CpuCmdList.cmdSet);
            
            XC4ParamConverter.XC4ParamListToSetCmdList(
                XC4UserParamBuilderV2.EFieldSettings(_channelHumidity, 1, 0, 0, 6, 14, 0).ToArray(),
                ret, XC4CpuCmdList.cmdSet);

            return ret;
        }

        /// <summary>
        /// Builds the display field commands for one temperature cell bound to the temperature
        /// channel.
        /// </summary>
        private List<string> NumDisplaySettings(Temperature value, int unitDigits)
        {
            List<string> ret = new List<string>();

            int dotPos = GeneralCalculator.XC4DotPos(value.Digits, value.DecimalDigits);
            // When the unit is shown, a dot position other than DOT_POSITION_NONE is shifted right
            // by unitDigits bits, which divides it by 4 for unitDigits 2.
            if (value.UnitEnabled && dotPos != XC4UserParamValues.DOT_POSITION_NONE)
            {
                dotPos = dotPos >> unitDigits;
            }

            // The scale is 10^(DecimalDigits - ValidDecDigits); for a Temperature with
            // ValidDecDigits 2, one decimal gives 0.1 and two decimals give 1.
            double multiplikator = Math.Pow(10, -value.ValidDecDigits + value.DecimalDigits);
            // Keeps one digit before the decimals; for example, one decimal place gives 2 minimum
            // digits.
            int minDigits = value.DecimalDigits + 1;

            XC4ScaleParam scaleParam = new XC4ScaleParam();
            // CalcScaling turns the multiplier into the ScaleFactor and ShiftNum passed to
            // DFieldSettings.
            GeneralCalculator.CalcScaling(multiplikator, true, ref scaleParam);

            List<XC4Parameter> listXC4Params = XC4UserParamBuilderV2.DFieldSettings(value.NumCellIndex,
                scaleParam.ScaleFactor, scaleParam.ShiftNum, 0, dotPos, minDigits, _channelTemperature, XC4UserParamValues.VAL_NOT_DEF);

            XC4Parameter xcParam;
            // The comment and no-data text are cleared, and the invalid value is set to
            // VAL_NOT_DEF.
            xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Comment, value.NumCellIndex);
            xcParam.Value = XC4UserParamValues.EncodeStringEx("");
            listXC4Params.Add(xcParam);

            xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.NoDataTxt, value.NumCellIndex);
            xcParam.Value = XC4UserParamValues.EncodeStringEx("");
            listXC4Params.Add(xcParam);

            xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.InvalidVal, value.NumCellIndex);
            xcParam.Value = XC4UserParamValues.VAL_NOT_DEF;
            listXC4Params.Add(xcParam);

            // The unit text goes into the epilog; it is empty when the unit is hidden.
            string epilog = TempUnitEpilog(value);
            xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Epilog, value.NumCellIndex);
            xcParam.Value = XC4UserParamValues.EncodeStringEx(epilog);
            listXC4Params.Add(xcParam);

            // When the unit is shown, the text attribute takes the cell's current intensity mode
            // value from the handler.
            if (value.UnitEnabled)
            {
                xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.TxtAttrib, value.NumCellIndex);
                xcParam.Value =
                    _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.IntensityMode, value.NumCellIndex)
                        .Value;
                listXC4Params.Add(xcParam);
            }

            XC4ParamConverter.XC4ParamListToSetCmdList(listXC4Params.ToArray(), ret, XC4CpuCmdList.cmdSet);

            return ret;
        }

        /// <summary>
        /// Same as the temperature overload, but bound to the humidity channel and using the
        /// humidity unit text; the scale depends on the Humidity entry's own ValidDecDigits.
        /// </summary>
        private List<string> NumDisplaySettings(Humidity value, int unitDigits)
        {
            List<string> ret = new List<string>();

            int dotPos = GeneralCalculator.XC4DotPos(value.Digits, value.DecimalDigits);
            if (value.UnitEnabled && dotPos != XC4UserParamValues.DOT_POSITION_NONE)
            {
                dotPos = dotPos >> unitDigits;
            }

            double multiplikator = Math.Pow(10, -value.ValidDecDigits + value.DecimalDigits);
            int minDigits = value.DecimalDigits + 1;

            XC4ScaleParam scaleParam = new XC4ScaleParam();
            GeneralCalculator.CalcScaling(multiplikator, true, ref scaleParam);

            List<XC4Parameter> listXC4Params = XC4UserParamBuilderV2.DFieldSettings(value.NumCellIndex,
                scaleParam.ScaleFactor, scaleParam.ShiftNum, 0, dotPos, minDigits, _channelHumidity, XC4UserParamValues.VAL_NOT_DEF);

            XC4Parameter xcParam;
            xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Comment, value.NumCellIndex);
            xcParam.Value = XC4UserParamValues.EncodeStringEx("");
            listXC4Params.Add(xcParam);

            xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.NoDataTxt, value.NumCellIndex);
            xcParam.Value = XC4UserParamValues.EncodeStringEx("");
            listXC4Params.Add(xcParam);

            xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.InvalidVal, value.NumCellIndex);
            xcParam.Value = XC4UserParamValues.VAL_NOT_DEF;
            listXC4Params.Add(xcParam);

            string epilog = HumidityUnitEpilog(value);
            xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Epilog, value.NumCellIndex);
            xcParam.Value = XC4UserParamValues.EncodeStringEx(epilog);
            listXC4Params.Add(xcParam);

            if (value.UnitEnabled)
            {
                xcParam = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.TxtAttrib, value.NumCellIndex);
                xcParam.Value =
                    _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.IntensityMode, value.NumCellIndex)
                        .Value;
                listXC4Params.Add(xcParam);
            }

            XC4ParamConverter.XC4ParamListToSetCmdList(listXC4Params.ToArray(), ret, XC4CpuCmdList.cmdSet);

            return ret;
        }

        private string TempUnitEpilog(Temperature value)
        {
            if (!value.UnitEnabled) return "";
            string ret = "@63";
            switch (value.Unit)
            {
                case TempUnit.C:
                    return ret + "C";
                case TempUnit.F:
                    return ret + "F";
                // Any other TempUnit value throws ArgumentOutOfRangeException.
                default: throw new ArgumentOutOfRangeException();
            }
        }

        private string HumidityUnitEpilog(Humidity value)
        {
            if (!value.UnitEnabled) return "";
            string ret = "@50";
            return ret + value.Unit;
        }
        #endregion

        #endregion
    }
}
