using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;

namespace DALNOVAN.Settings.Builder {
    /// <summary>
    /// Abstract base class for specialized Converter, converts DALNOVAN values into a human readable 
    /// form and vice versa
    /// </summary>
    abstract class SysFieldConverter {

        #region Protected Fields

        /// <summary>
        /// Not set by the constructor; derived converters depend on all three being assigned
        /// through the write-only properties below before any method runs.
        /// </summary>
        protected WizardData    _wizardData;
        protected XC4UserParamHandler
                                _userParams;
        protected XC4AdminParamHandler
                                _adminParams;

        #endregion
        #region Properties

        public WizardData WizardData {
            set { 
                _wizardData = value;
            }
        }
        public XC4UserParamHandler UserParams {
            set { 
                _userParams = value;
            }
        }
        public XC4AdminParamHandler AdminParams {
            set { 
                _adminParams = value;
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Checks the settings and returns a new, empty command list; derived classes add the
        /// DALNOVAN commands needed to make the Field holding the values visable
        /// </summary>
        public virtual List<string> ToXC4UserParameter() {

            // Base checks run first, so overrides that call this method fail before they build any
            // command when a handler is missing.
            if (_userParams == null) {
                throw new ArgumentNullException("_userParams");
            }
            if (_wizardData == null) {
                throw new ArgumentOutOfRangeException("_wizardData");
            }
            List<string> cmdList = new List<string>();
            return cmdList;
        }
        #endregion
        #region Protected Methods

        /// <summary>
        /// Returns a list of all configured lines that start with the lineToken
        /// </summary>
        protected int[] GetLine(string lineToken) {

            List<int> numList = new List<int>();

            // Walks every configured number cell by index, so the returned indexes can be passed
            // straight to GetLineDigits and GetConfig.
            for (int i = 0; i < _adminParams.NumOfCellsDigits; i++) {
                XC4Parameter p = _adminParams.GetGenericNumCellParam(XC4AdminParamHandler.GenericNumCellParams.TextNumCell, i);
                string s = XC4UserParamHandler.DecodeStringEx(p.Value);
                // The length test keeps Substring from throwing on a cell text shorter than the
                // token; an empty token matches every cell.
                if (s.Length >= lineToken.Length) {
                    if (s.Substring(0, lineToken.Length) == lineToken) {
                        numList.Add(i);
                    }
                }
            }
            return numList.ToArray();
        }
        /// <summary>
        /// Returns the digit count of the given line config
        /// </summary>
        protected int GetLineDigits(int line) {

            if (line < 0 || line >= _adminParams.NumOfCellsDigits) {
                throw new ArgumentOutOfRangeException("lines");
            }
            XC4Parameter p = _adminParams.GetNumCellParam(XC4AdminParamHandler.NumCellParams.NumCellSize, line);
            // The cell size is stored as hex text, so "0A" yields 10 digits; text that is not hex
            // makes Convert throw a FormatException.
            int digits = Convert.ToInt32(p.Value, 16);
            return digits;
        }
        /// <summary>
        /// Returns the part of the line config without the given token, decoded to humen readable form
        /// </summary>
        protected string GetConfig(int line, string lineToken) {

            if (line < 0 || line >= _adminParams.NumOfCellsDigits) {
                throw new ArgumentOutOfRangeException("lines");
            }
            XC4Parameter p = _adminParams.GetGenericNumCellParam(XC4AdminParamHandler.GenericNumCellParams.TextNumCell, line);
            string s = XC4UserParamHandler.DecodeStringEx(p.Value);
            // A text equal to the token, or shorter than it, has nothing after the token and gives
            // the same empty result as a mismatch.
            if (s.Length <= lineToken.Length) {
                return ""; // lineToken and config match, no more data left
            }
            if (s.Substring(0, lineToken.Length) != lineToken) {
                return ""; // config does not match
            }
            // Example: token "T" on the cell text "T12" returns "12".
            return s.Substring(lineToken.Length, s.Length - lineToken.Length);
        }
        #endregion
    }
}
