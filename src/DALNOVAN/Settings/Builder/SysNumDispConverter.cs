/*
 * Shared base for converters that tie a device feature to a numeric display cell. Each cell's
 * generic text parameter holds ';'-separated tokens. GetNumCell finds the cells that have a token
 * starting with a given prefix. InitSysNumDispConfig fills a config object with that cell's index,
 * digit count and the text following the prefix. Subclasses receive the handlers and wizard data
 * through write-only properties and extend ToXC4UserParameter, whose base version only validates
 * and returns an empty list.
 */
using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;

namespace DALNOVAN.Settings.Builder
{
    abstract class SysNumDispConverter
    {
        protected WizardData _wizardData;
        protected XC4UserParamHandler _userParams;
        protected XC4AdminParamHandler _adminParams;
        public WizardData WizardData { set { _wizardData = value; } }
        public XC4UserParamHandler UserParams { set { _userParams = value; } }
        public XC4AdminParamHandler AdminParams { set { _adminParams = value; } }

        /// <summary>
        /// Checks that UserParams and WizardData are set and returns a new empty list for overrides
        /// to append to; AdminParams is not checked here.
        /// </summary>
        public virtual List<string> ToXC4UserParameter()
        {
            if(_userParams == null)
                throw new ArgumentNullException("_userParams");

            if(_wizardData == null)
                throw new ArgumentOutOfRangeException("_wizardData");

            return new List<string>();
        }

        protected int[] GetNumCell(string valueToken)
        {
            List<int> retList = new List<int>();
            
            string textNumCell;
            string[] tokens;
            // AdminParams must be set. Each cell index appears at most once and in ascending
            // order, because the token loop stops at the first match.
            for (int i = 0; i < _adminParams.NumOfCellsDigits; i++)
            {
                // Get generic num cell param
                textNumCell = _adminParams.GetGenericNumCellParam(XC4AdminParamHandler.GenericNumCellParams.TextNumCell, i).Value;

                // Decode this param
                textNumCell = XC4UserParamHandler.DecodeStringEx(textNumCell);

                // Split this param into its tokens
                tokens = textNumCell.Split(new char[] { ';' });

                for (int j = 0; j < tokens.Length; j++)
                {
                    tokens[j] = tokens[j].Trim();

                    // Found a token that starts with the value token
                    if (tokens[j].Length >= valueToken.Length)
                    {
                        // Because the length test uses >=, a token equal to the prefix, such as a
                        // bare "r", counts as a match here, as do "r12" and "relay".
                        if (tokens[j].Substring(0, valueToken.Length) == valueToken)
                        {
                            retList.Add(i);
                            break;
                        }
                    }
                }
            }

            return retList.ToArray();
        }

        protected void InitSysNumDispConfig(SysNumDispConfig numDispConfig, int numCellIndex, string valueToken)
        {
            if (numDispConfig == null)
                throw new ArgumentNullException("numDispConfig");

            if (valueToken == null)
                throw new ArgumentNullException("valueToken");

            numDispConfig.NumCellIndex = numCellIndex;
            numDispConfig.Digits = GetNumCellDigits(numDispConfig.NumCellIndex);
            numDispConfig.Config = GetConfig(numDispConfig.NumCellIndex, valueToken);
            // Valid starts false and ErrMsg empty. RelayDeviceConverter sets Valid to true only
            // after its own parsing succeeds.
            numDispConfig.Valid = false;
            numDispConfig.ErrMsg = "";
        }

        private int GetNumCellDigits(int index)
        {
            if (index < 0 || index >= _adminParams.NumOfCellsDigits)
                throw new ArgumentOutOfRangeException("index");

            // NumCellSize is stored as hex text, so "0A" gives 10 digits. Non-hex text throws
            // FormatException.
            return Convert.ToInt32(_adminParams.GetNumCellParam(XC4AdminParamHandler.NumCellParams.NumCellSize, index).Value, 16);
        }

        private string GetConfig(int index, string valueToken)
        {
            if (index < 0 || index >= _adminParams.NumOfCellsDigits)
                throw new ArgumentOutOfRangeException("index");

            // Get generic num cell param
            string textNumCell = _adminParams.GetGenericNumCellParam(XC4AdminParamHandler.GenericNumCellParams.TextNumCell, index).Value;

            // Decode this param
            textNumCell = XC4UserParamHandler.DecodeStringEx(textNumCell);

            // Split this param into its tokens
            string[] tokens = textNumCell.Split(new char[] { ';' });

            // Unlike GetNumCell, a token must be longer than the prefix here, so a bare "r" yields
            // no config. For "r12" the result is "12", and only the first such token counts.
            for (int i = 0; i < tokens.Length; i++)
            {
                tokens[i] = tokens[i].Trim();
                
                // Found a token that starts with the value token
                if (tokens[i].Length > valueToken.Length)
                {
                    if (tokens[i].Substring(0, valueToken.Length) == valueToken)
                        return tokens[i].Substring(valueToken.Length, tokens[i].Length - valueToken.Length);
                }
            }

            // Without a matching token that has text after the prefix, the config is an empty
            // string.
            return "";
        }
    }
}
