/*
 * Base class for converters that each handle one kind of numeric display cell picked out by a
 * token. A cell's decoded text is a ';'-separated list, and an entry that starts with the token
 * marks the cell for that converter. The rest of that entry is the cell's own configuration text.
 * The write-only properties fill the shared fields and must be set first: AdminParams for
 * GetNumCell and InitSysNumDispConfig, UserParams and WizardData for ToXC4UserParameter. Derived
 * classes call GetNumCell to find their cells, InitSysNumDispConfig to prepare each value, and
 * then parse and validate Config themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V2
{
    internal abstract class SysNumDispConverterV2 : IXC4Converter
    {
        #region --- Fields --------------------------------------------------------
        protected WizardData _wizardData;
        protected XC4UserParamHandlerV2 _userParams;
        protected XC4AdminParamHandlerV2 _adminParams;
        #endregion

        #region --- Properties ---------------------------------------------------
        public WizardData WizardData { set { _wizardData = value; } }

        public XC4UserParamHandlerV2 UserParams { set { _userParams = value; } }

        public XC4AdminParamHandlerV2 AdminParams { set { _adminParams = value; } }
        #endregion

        #region --- Methods -------------------------------------------------------
        /// <summary>
        /// Checks that the user parameters and wizard data are set, then returns an empty list.
        /// Overrides call this first and append their own commands to the returned list.
        /// </summary>
        public virtual List<string> ToXC4UserParameter()
        {
            if (_userParams == null)
                throw new ArgumentNullException("_userParams");

            if (_wizardData == null)
                throw new ArgumentOutOfRangeException(nameof(_wizardData));

            return new List<string>();
        }
        #endregion

        #region --- Protected Methods ---------------------------------------------
        /// <summary>
        /// Returns the index of every admin cell that has an entry starting with valueToken, in
        /// ascending order. The break adds each cell at most once, even if several entries match.
        /// The match is case-sensitive, so "S" and "s" select different cells.
        /// </summary>
        protected int[] GetNumCell(string valueToken)
        {
            List<int> numCells = new List<int>();

            for (int i = 0; i < _adminParams.NumOfCellsDigits; i++)
            {
                string[] configValues = XC4UserParamValues.DecodeStringEx(_adminParams.GetGenericNumCellParam(XC4AdminParamHandlerV2.GenericNumCellParams.TextNumCell, i).Value).Split(new char[] { ';' });
                for (int j = 0; j < configValues.Length; j++)
                {
                    configValues[j] = configValues[j].Trim();
                    // Unlike GetConfig, this uses >=, so an entry that is exactly the token still
                    // selects the cell. GetConfig then returns "" for that cell.
                    if (configValues[j].Length >= valueToken.Length && configValues[j].Substring(0, valueToken.Length) == valueToken)
                    {
                        numCells.Add(i);
                        break;
                    }
                }
            }
            return numCells.ToArray();
        }

        /// <summary>
        /// Sets up a value from admin cell numCellIndex: its digit count, the text after the token,
        /// and a cleared Valid flag and error message. Callers parse Config afterwards.
        /// </summary>
        protected void InitSysNumDispConfig(SysNumDispConfig numDispConfig, int numCellIndex, string valueToken)
        {
            if (numDispConfig == null)
                throw new ArgumentNullException("numDispConfig");
            if (valueToken == null)
                throw new ArgumentNullException("valueToken");

            numDispConfig.NumCellIndex = numCellIndex;
            numDispConfig.Digits = GetNumCellDigits(numDispConfig.NumCellIndex);
            numDispConfig.Config = GetConfig(numDispConfig.NumCellIndex, valueToken);

            numDispConfig.Valid = false;
            numDispConfig.ErrMsg = "";
        }
        #endregion

        #region --- Private Methods -----------------------------------------------
        private int GetNumCellDigits(int index)
        {
            if (index < 0 || index >= _adminParams.NumOfCellsDigits)
                throw new ArgumentOutOfRangeException(nameof(index));

            // NumCellSize is stored as hex, so "10" gives 16 digits.
            return Convert.ToInt32(_adminParams.GetNumCellParam(XC4AdminParamHandlerV2.NumCellParams.NumCellSize, index).Value, 16);
        }

        /// <summary>
        /// Returns the rest of the first entry that is longer than the token. For example, for
        /// token "I" the entry "I2" gives "2". The method returns "" when no entry matches or when
        /// an entry is only the token.
        /// </summary>
        private string GetConfig(int index, string valueToken)
        {
            if (index < 0 || index >= _adminParams.NumOfCellsDigits)
                throw new ArgumentOutOfRangeException(nameof(index));

            string[] configValues = XC4UserParamValues.DecodeStringEx(_adminParams.GetGenericNumCellParam(XC4AdminParamHandlerV2.GenericNumCellParams.TextNumCell, index).Value).Split(new char[] { ';' });
            for (int i = 0; i < configValues.Length; i++)
            {
                configValues[i] = configValues[i].Trim();
                if (configValues[i].Length > valueToken.Length && configValues[i].Substring(0, valueToken.Length) == valueToken)
                {
                    return configValues[i].Substring(valueToken.Length, configValues[i].Length - valueToken.Length);
                }
            }
            return "";
        }
        #endregion
    }
}
