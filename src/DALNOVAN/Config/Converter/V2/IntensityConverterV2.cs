/*
 * Reads the brightness setting of every numeric cell tagged with the token "I" and writes the
 * valid settings back as device set commands. ToIntensity uses the base class to find the tagged
 * cells and to fill each IntensityValue, then parses the text after the token as a single digit
 * from 0 to 3. ToXC4UserParameter takes the values stored in the wizard data, writes each valid
 * intensity into the IntensityMode parameter of its cell, and turns those parameters into set
 * commands. The base class admin, user and wizard properties must be set before the matching
 * method is called.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;

namespace DALNOVAN.Config.Converter.V2
{
    internal class IntensityConverterV2 : SysNumDispConverterV2
    {
        #region --- Constructors --------------------------------------------------
        public IntensityConverterV2() : base()
        {
        }
        #endregion

        #region --- Intensity Methods ---------------------------------------------
        /// <summary>
        /// One IntensityValue is returned per tagged cell, in cell order, whether or not it is
        /// valid. Values that fail to parse keep Valid false.
        /// </summary>
        public void ToIntensity(out IntensityValue[] values)
        {
            if (_adminParams == null)
                throw new ArgumentNullException(nameof(_adminParams));

            values = new IntensityValue[0];
            List<IntensityValue> tempValues = new List<IntensityValue>();
            int[] numCells = GetNumCell("I");
            // With no "I" cells, values stays the empty array set just above.
            if (numCells.Length == 0) return;

            // There is no catch, so an exception still propagates. The finally block makes sure
            // the caller still gets every value built up to that point.
            try
            {
                for (int i = 0; i < numCells.Length; i++)
                {
                    IntensityValue temp = new IntensityValue();
                    InitSysNumDispConfig(temp, numCells[i], "I");
                    // The value is added to the list before it is parsed, so invalid entries still
                    // appear in the result with their error message.
                    tempValues.Add(temp);
                    if (ParseIntensityConfig(temp))
                        temp.Valid = true;
                }
            }
            finally
            {
                values = tempValues.ToArray();
            }
        }

        /// <summary>
        /// The base call checks that the user parameters and wizard data are set and returns an
        /// empty list. The intensity commands are appended to that list.
        /// </summary>
        public override List<string> ToXC4UserParameter()
        {
            List<string> cmdList = base.ToXC4UserParameter();

            List<XC4Parameter> xc4Params = new List<XC4Parameter>();
            if (_wizardData.IntensityValues == null)
                throw new ArgumentNullException("_wizardData.IntensityValues");

            for (int i = 0; i < _wizardData.IntensityValues.Length; i++)
            {
                IntensityValue intensityCfg = _wizardData.IntensityValues[i];
                if (!intensityCfg.Valid) continue;

                // NumCellIndex ties each intensity to the same cell index in the user parameters,
                // so a value parsed from admin cell 3 writes the IntensityMode of cell 3.
                XC4Parameter param = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.IntensityMode, intensityCfg.NumCellIndex);
                param.Value = intensityCfg.Intensity.ToString();
                xc4Params.Add(param);
            }
            // param to commands
            XC4ParamConverter.XC4ParamListToSetCmdList(xc4Params.ToArray(), cmdList, XC4CpuCmdList.cmdSet);
            return cmdList;
        }
        #endregion

        #region --- Private Methods -----------------------------------------------	
        /// <summary>
        /// Only the first character of Config is used, so "2" and "2abc" both give 2. An empty
        /// Config returns false and leaves ErrMsg empty. This happens when the cell entry is just
        /// "I", because GetConfig then returns "".
        /// </summary>
        private bool ParseIntensityConfig(IntensityValue value)
        {
            if (value.Config == null)
                value.Config = "";

            if (value.Config.Length < 1)
                return false;

            if (!int.TryParse(value.Config.Substring(0, 1), out int result))
            {
                value.ErrMsg = "Wert muss eine Ganze Zahl zwischen 0 und 3 sein.\r\n";
                return false;
            }

            // The digit already lies between 0 and 9, so this check keeps only 0 to 3.
            if (result < 0 || result > 3)
            {
                value.ErrMsg = "Wert außerhalb des Wertebereichs (0-3).\r\n";
                return false;
            }

            value.Intensity = result;
            return true;
        }
        #endregion
    }
}
