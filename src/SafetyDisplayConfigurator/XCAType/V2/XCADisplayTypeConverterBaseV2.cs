/*
 * Base for V2 converters that move a display definition between the V2 admin and user parameter
 * handlers and the wizard's XCADisplayType. ToXCADisplayType reads the header values from the
 * admin parameters, then each line's digits, input channel and variable type. Subclasses implement
 * ToXC4UserParameter, which goes the other way and calls ToFixValue and ToVariableValue here to
 * build each line's D-field parameters. The three handlers are set through the properties before
 * use, and they are the only state the class holds.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using SolarDisplayConfigurator;


namespace SafetyDisplayConfigurator.XCAType.V2
{
    /// <summary>
    /// XCADisplayType Converter Class for 
    /// V2-specified Display.
    /// </summary>
    abstract class XCADisplayTypeConverterBaseV2 : IXCADisplayTypeConverter
    {
        /// <summary>
        /// These fields are null until assigned. ToXCADisplayType needs both handlers, and the
        /// subclasses' ToXC4UserParameter need UserParams and WizardData.
        /// </summary>
        XC4AdminParamHandlerV2 _adminParams = null;
        XC4UserParamHandlerV2 _userParams = null;
        WizardData _wizardData = null;
        public abstract List<String> ToXC4UserParameter();


        #region  public property
        /// <summary>XC4AdminParamHandlerV2</summary>
        public XC4AdminParamHandlerV2 AdminParams
        {
            set { _adminParams = value; }
            get { return _adminParams; }
        }

        /// <summary>
        /// XC4UserParamHandlerV2
        /// </summary>
        public XC4UserParamHandlerV2 UserParams
        {
            set { _userParams = value; }
            get { return _userParams; }
        }

        public WizardData WizardData
        {
            set {  _wizardData = value; }
            get {  return _wizardData; }
        }


        #endregion

        #region   public methods
        /// <summary>
        /// Returns true only when every line was read. The out value is assigned even when false is
        /// returned.
        /// </summary>
        public virtual bool ToXCADisplayType(out XCADisplayType display)
        {
            if (UserParams == null)
            {
                throw new ArgumentNullException("_userParams");
            }
            if (AdminParams == null)
            {
                throw new ArgumentNullException("_adminParams");
            }
            // The header values are read outside the try block, so an error from GetDisplayLines
            // or GetXCDisplayId reaches the caller. GetDisplayId and GetBrightnessCorrection fall
            // back to -1 themselves.
            display = new XCADisplayType(GetDisplayLines());
            display.XCBoardId = GetXCDisplayId();
            display.Id = GetDisplayId();
            display.BrightnessCorrection = GetBrightnessCorrection();

            // A failure in any per-line read returns false, such as a non-hex size, a non-numeric
            // input channel or a line past UserParams.DFields. The display keeps the lines added
            // before the failure.
            try
            {
                for (int i=0; i<display.Lines; i++)
                {
                    int digits = GetLineDigits(i);
                    int source = GetLineSource(i);
                    XCAVariableType varType = GetLineVarType(i);
                    display.AddVariable(varType, digits, i, source);
                }
            }catch(Exception )
            {
                return false;
            }
            return true;
        }
        #endregion

        #region protected methods

        /// <summary>
        /// The first InfoExtended entry holds the board id as an encoded string. A decoding failure
        /// is not caught here.
        /// </summary>
        protected String GetXCDisplayId()
        {
            return XC4UserParamValues.DecodeStringEx(
                AdminParams.GetGenericExtendedParam(XC4AdminParamHandlerV2.GenericExtendedParams.InfoExtended, 0).Value);
        }

        protected int GetDisplayId()
        {
            // The IdNumber value is read as a decimal integer, and a conversion error leaves -1.
            XC4Parameter param = AdminParams.GetParam(XC4AdminParamHandlerV2.Params.IdNumber);

            int id = -1;
            try
            {
                id = Convert.ToInt32(param.Value);
            }catch(Exception )
            {

            }
            return id;
        }

        protected double GetBrightnessCorrection()
        {
            // The second InfoExtended entry is a whole-number percentage: "85" gives 0.85. A
            // non-integer value leaves -1.
            double brightness = -1;
            try
            {
                brightness = Convert.ToInt32(
                    AdminParams.GetGenericExtendedParam(XC4AdminParamHandlerV2.GenericExtendedParams.InfoExtended, 1).Value) / 100.0;
            }
            catch(Exception )
            {

            }
            return brightness;
        }

        /// <summary>
        /// Counts the leading cells used as display lines. It stops at the first cell with a size
        /// of zero or less, or whose text starts with one of USED_NUM_CELL_TOKENS, and returns that
        /// index; otherwise it returns NumOfCellsDigits. Sizes "08", "06", "00" give 2.
        /// </summary>
        protected int GetDisplayLines()
        {
            List<String> usedNumCellTokens = new List<String>();
            usedNumCellTokens.AddRange(XC4AdminParamValues.USED_NUM_CELL_TOKENS);
            for(int i=0; i<_adminParams.NumOfCellsDigits; i++)
            {
                {
                    // Sizes are hex, so "0A" is 10. "FFFFFFFF" converts to -1 and ends the count,
                    // and non-hex text throws.
                    int numCellSize = Convert.ToInt32(AdminParams.GetNumCellParam(XC4AdminParamHandlerV2.NumCellParams.NumCellSize, i).Value, 16);
                    if(numCellSize <= 0)
                    {
                        return i;
                    }
                }
                {
                    // The decoded text is split on ';' and each part is trimmed before the prefix
                    // test. With a token "AB", a part " ABC1" would match.
                    String[] textNumCell = 
                        XC4UserParamValues.DecodeStringEx(
                        AdminParams.GetGenericNumCellParam(XC4AdminParamHandlerV2.GenericNumCellParams.TextNumCell, i).Value).Split(
                        new char[] { ';' });
                    for(int j=0; j<textNumCell.Length; j++ )
                    {
                        textNumCell[j] = textNumCell[j].Trim();
                        for (int k = 0; k < usedNumCellTokens.Count; k++)
                        {
                            // Parts shorter than the token are skipped, which keeps Substring from
                            // throwing.
                            if (textNumCell[j].Length >= usedNumCellTokens[k].Length)
                            {
                                if (textNumCell[j].Substring(0, usedNumCellTokens[k].Length) == usedNumCellTokens[k])
                                {
                                    return i;
                                }
                            }
                        }
                    }
                }
            }
            return AdminParams.NumOfCellsDigits;
        }

        /// <summary>
        /// Valid lines are 0 to NumOfCellsDigits - 1, and the size is read as hex.
        /// </summary>
        protected int GetLineDigits(int line)
        {
            if(line < 0 || line >= AdminParams.NumOfCellsDigits)
            {
                throw new ArgumentOutOfRangeException("lines");
            }
            return Convert.ToInt32(AdminParams.GetNumCellParam(XC4AdminParamHandlerV2.NumCellParams.NumCellSize, line).Value, 16);
        }

        protected int GetLineSource(int line)
        {
            if (line < 0 || line >= AdminParams.NumOfCellsDigits)
            {
                throw new ArgumentOutOfRangeException("lines");
            }
            // InputChannel is parsed as a decimal int, so "-1" gives -1 and non-numeric text
            // throws.
            return int.Parse(UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.InputChannel, line).Value);
        }

        protected XCAVariableType GetLineVarType(int line)
        {
            // Bounds come from UserParams.DFields. The type comes back from the Comment text that
            // ToXC4UserParameter writes.
            if(line < 0 || line >= UserParams.DFields)
            {
                throw new ArgumentOutOfRangeException("lines");
            }
            return SafetyDisplayConfigurator.ConfigBuilder.CPU.XCAVarTypeConverter.InfoToVarType(
                UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Comment, line).Value);
        }


        /// <summary>
        /// Returns the NoDataTxt parameter and D-field settings for a fixed-value line, or an empty
        /// list when Source is not CHANNEL_FIX_VALUE. A non-empty date becomes a number with dot
        /// positions; other data becomes text with VAL_NOT_DEF as the number.
        /// </summary>
        protected List<XC4Parameter> ToFixValue(XCADispVar dispVar, int line, String data)
        {
            if (dispVar == null)
            {
                throw new ArgumentNullException("dispVar == null");
            }

            if(data == null)
            {
                throw new ArgumentNullException("data");
            }

            List<XC4Parameter> paramList = new List<XC4Parameter>();
            if(dispVar.Source == XCACpuParamsDef.CHANNEL_FIX_VALUE)
            {
                // A-Field
                XC4Parameter param;

                // With no date there are no dot positions and a minimum of one digit.
                int[] dotdigits = new int[0];
                int minDigits = 1;
                // An empty date takes the path below: the line stays unset (no text, 0x80000000).
                if (data != "" && (dispVar.VarType == XCAVariableType.AccDateShort || dispVar.VarType == XCAVariableType.AccDateLong
                    || dispVar.VarType == XCAVariableType.AccDateUltraShort))
                {
                    // Throws when the line is too short for the date form, e.g. AccDateShort on a
                    // 5-digit line.
                    dotdigits = DateDotDigits(dispVar.VarType, dispVar.Digits, out minDigits);
                    param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.NoDataTxt, line);
                    param.Value = XC4UserParamValues.EncodeStringEx("");
                    paramList.Add(param);
                    int dotpos = global::DALNOVAN.Calc.GeneralCalculator.XC4DotPos(dotdigits);
                    // For "01.02.17", DateToInt gives 10217, sent as its decimal string with the
                    // offset argument at 0.
                    List<XC4Parameter> aFieldParams = XC4UserParamBuilderV2.DFieldSettings(
                        line, 1, 0, 0, dotpos, minDigits, dispVar.Source, DateToInt(data).ToString()
                        );
                    paramList.AddRange(aFieldParams);
                }
                else
                {
                    param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.NoDataTxt, line);
                    // A line typed None gets empty text whatever was entered.
                    String dataTxt = (dispVar.VarType == XCAVariableType.None) ? "" : data;                    
                    param.Value = XC4UserParamValues.EncodeStringEx(dataTxt);
                    paramList.Add(param);
                    int dotpos = global::DALNOVAN.Calc.GeneralCalculator.XC4DotPos(dotdigits);
                    List<XC4Parameter> aFieldParams = XC4UserParamBuilderV2.DFieldSettings(
                        line, 1, 0, 0, dotpos, minDigits, dispVar.Source, XC4UserParamValues.VAL_NOT_DEF
                        );
                    paramList.AddRange(aFieldParams);
                }
            }
            return paramList;
        }


        /// <summary>
        /// Builds a live line with empty no-data text, the given offset, no dots, a one-digit
        /// minimum and Source as the channel. Callers pass the entered count or 0.
        /// </summary>
        protected List<XC4Parameter> ToVariableValue(XCADispVar dispVar, int line, int offset)
        {
            if (dispVar == null)
            {
                throw new ArgumentNullException("dispVar == null");
            }

            List<XC4Parameter> paramList = new List<XC4Parameter>();

            XC4Parameter param = UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.NoDataTxt, line);
            param.Value = XC4UserParamValues.EncodeStringEx("");
            paramList.Add(param);

            List<XC4Parameter> aFieldParams = XC4UserParamBuilderV2.DFieldSettings(
                line, 1, 0, offset, 0, 1, dispVar.Source, XC4UserParamValues.VAL_NOT_DEF);
            paramList.AddRange(aFieldParams);
            return paramList;
        }


        #endregion

        #region private methods

        /// <summary>
        /// Packs a D.M.Y date as day, two month digits, then the year at its written length. For
        /// 01.02.2017 this is 1*100*10000 + 2*10000 + 2017 = 1022017.
        /// </summary>
        protected int DateToInt(String date)
        {
            if(date == null)
            {
                throw new ArgumentNullException("date");
            }
            String[] dateToken = date.Split(new Char[] { '.' });
            // D.M.Y
            int dd = (((dateToken.Length >= 1) ? int.Parse(dateToken[0]) : 0));
            int mon = (((dateToken.Length >= 2) ? int.Parse(dateToken[1]) : 0));
            int yy = ( ( (dateToken.Length >= 3) ? int.Parse(dateToken[2]) : 0));
            int f1 = 100;
            // f2 is 10 to the power of the year's written length, so a 2-digit year gives 100.
            int f2 = ((dateToken.Length >= 3) ? (int)(Math.Pow(10.0, dateToken[2].Length)) : 1);
            int intValue = dd * f1 * f2 + mon * f2 + yy;
            return intValue;
        }

        /// <summary>
        /// Returns a date form's dot positions and its minimum digit count. Extra digits n shift
        /// each position by n: AccDateShort on an 8-digit line gives n = 2 and {3, 5}, and
        /// AccDateUltraShort on 4 digits gives {1}.
        /// </summary>
        protected int[] DateDotDigits(XCAVariableType xcaVarType, int digits, out int minDigits)
        {
            if (xcaVarType == XCAVariableType.AccDateLong)
            {
                minDigits = 8;
                if (digits < minDigits)
                {
                    throw new InvalidOperationException("AccDateLong digits");
                }
                int n = digits - minDigits;
                // 01.02.2017
                return new int[] { 1 + n, 3 + n };
            }
            else if (xcaVarType == XCAVariableType.AccDateShort)
            {
                minDigits = 6;
                if (digits < minDigits)
                {
                    throw new InvalidOperationException("AccDateShort digits");
                }
                int n = digits - minDigits;
                // 01.02.17
                return new int[] { 1 + n, 3 + n };
            }
            else if (xcaVarType == XCAVariableType.AccDateUltraShort)
            {
                minDigits = 4;
                if (digits < minDigits)
                {
                    throw new InvalidOperationException("AccDateUltraShort digits");
                }
                int n = digits - minDigits;
                // DDMM
                return new int[] { 1 + n };
            }
            else
            {
                throw new ArgumentOutOfRangeException("xcaVarType");
            }
        }


        #endregion
    }
}
