using System;
using System.Collections.Generic;
using System.Linq;

using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V1 {
    /// <summary>
    /// Base converter class for all system numeral displays
    /// </summary>
    abstract class SysNumDispConverterV1 {
        
        /// <summary>
        /// The setters below are write-only; a derived class reads the fields directly and checks
        /// them for null itself.
        /// </summary>
        protected WizardData _wizardData;
        protected XC4UserParamHandlerV1 _userParams;
        protected XC4AdminParamHandlerV1 _adminParams;

        /// <summary>
        /// Wizard data
        /// </summary>
        public WizardData WizardData {
            set { _wizardData = value; }
        }


        /// <summary>
        /// UserParam handler
        /// </summary>
        public XC4UserParamHandlerV1 UserParams {
            set { _userParams = value; }
        }


        /// <summary>
        /// AdminParam handler
        /// </summary>
        public XC4AdminParamHandlerV1 AdminParams {
            set { _adminParams = value; }
        }


        /// <summary>
        /// Convert derived class content to DALNOVAN command list
        /// </summary>
        /// <returns>DALNOVAN command list</returns>
        public virtual List<string> ToXC4UserParameter() {
            // The wizard data check throws ArgumentOutOfRangeException, not ArgumentNullException.
            if (_userParams == null) {
                throw new ArgumentNullException("_userParams");
            }
            if (_wizardData == null) {
                throw new ArgumentOutOfRangeException("_wizardData");
            }

            return new List<string>();
        }


        /// <summary>
        /// Gets numcell based on given token
        /// </summary>
        /// <param name="valueToken">token</param>
        /// <returns>numcell index array</returns>
        protected int[] GetNumCell(string valueToken) {

            List<int> index = new List<int>();

            // Each numcell is added at most once; the break stops after its first matching token.
            for (int i = 0; i < _adminParams.NumOfCellsDigits; i++) {
                string[] tokenParams = XC4UserParamValues.DecodeStringEx(_adminParams.GetGenericNumCellParam(XC4AdminParamHandlerV1.GenericNumCellParams.TextNumCell, i).Value).Split(';');
                for (int j = 0; j < tokenParams.Length; j++) {
                    tokenParams[j] = tokenParams[j].Trim();

                    //check char count -> prevent IndexOutOfRangeException
                    if (tokenParams[j].Length >= valueToken.Length) {
                        if (tokenParams[j].Substring(0, valueToken.Length) == valueToken) {
                            index.Add(i);
                            break;
                        }
                    }
                }
            }

            return index.ToArray();
        }


        /// <summary>
        /// Initialize system numeric display config
        /// </summary>
        /// <param name="numDispConfig"></param>
        protected void InitSysNumDispConfig(SysNumDispConfig numDispConfig, int numCellIndex, string valueToken) {

            if (numDispConfig == null) {
                throw new ArgumentNullException("numDispConfig");
            }
            if (valueToken == null) {
                throw new ArgumentNullException("valueToken");
            }

            numDispConfig.NumCellIndex = numCellIndex;
            numDispConfig.Digits = GetNumCellDigits(numDispConfig.NumCellIndex);
            // GetConfig needs a token longer than the value token, so a bare "D" gives an empty
            // config.
            numDispConfig.Config = GetConfig(numDispConfig.NumCellIndex, valueToken);
            numDispConfig.Valid = false;
            numDispConfig.ErrMsg = "";
        }


        /// <summary>
        /// Gets number of numcell area digits
        /// </summary>
        /// <param name="index">numcell index</param>
        /// <returns>number of digits</returns>
        private int GetNumCellDigits(int index) {

            if (index < 0 || index >= _adminParams.NumOfCellsDigits) {
                throw new ArgumentOutOfRangeException("index");
            }

            return Convert.ToInt32(_adminParams.GetNumCellParam(XC4AdminParamHandlerV1.NumCellParams.NumCellSize, index).Value, 16);
        }


        /// <summary>
        /// Gets config of numeral display differentiated
        /// by its token value
        /// </summary>
        /// <param name="index">numcell index</param>
        /// <param name="valueToken">numeral display token</param>
        /// <returns>config string</returns>
        private string GetConfig(int index, string valueToken) {

            if (index < 0 || index >= _adminParams.NumOfCellsDigits) {
                throw new ArgumentOutOfRangeException("index");
            }

            string[] tokenParams = XC4UserParamValues.DecodeStringEx(_adminParams.GetGenericNumCellParam(XC4AdminParamHandlerV1.GenericNumCellParams.TextNumCell, index).Value).Split(';');
            for (int j = 0; j < tokenParams.Length; j++) {
                tokenParams[j] = tokenParams[j].Trim();

                // Strictly longer than the token, so only a token with config text after it is
                // returned.
                if (tokenParams[j].Length > valueToken.Length) {
                    if (tokenParams[j].Substring(0, valueToken.Length) == valueToken) {
                        // Returns the text after the token, e.g. "D.06" with token "D" gives
                        // ".06".
                        return tokenParams[j].Substring(valueToken.Length, tokenParams[j].Length - valueToken.Length);
                    }
                }
            }

            return "";
        }
    }
}
