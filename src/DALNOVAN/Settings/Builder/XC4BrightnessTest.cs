using System;
using System.Collections.Generic;
using DALNOVAN.Utility;
using DALNOVAN.CmdInterface;

namespace DALNOVAN.Settings.Builder {
    /// <summary>
    /// Control the dalnovan brightness configuration for testing purposes
    /// </summary>
    class XC4BrightnessTest {

        #region Private Fields

        private XC4Parameter    _brightnessAutoMode;
        private XC4Parameter    _brightnessDefIntens;
        private int             _intensity;
        private List<string>    _cmdList = new List<string>();

        #endregion
        #region Constructors

        public XC4BrightnessTest(XC4UserParamHandler userParams) {
            if (userParams == null) {
                throw new ArgumentNullException("userParams");
            }
            XC4Parameter p = userParams.GetBrightnessParam(XC4UserParamHandler.BrightnessParams.AutoMode);
            // Auto mode is always sent as "false" so that the device keeps the fixed test
            // intensity instead of regulating brightness itself.
            _brightnessAutoMode = new XC4Parameter(p.Name, "false");
            p = userParams.GetBrightnessParam(XC4UserParamHandler.BrightnessParams.DefIntensity);
            // The value starts empty and is only filled when Intensity is set, so CmdList stays
            // empty until the first assignment.
            _brightnessDefIntens = new XC4Parameter(p.Name, "");
        }
        #endregion
        #region Properties

        /// <summary>
        /// Get/Set screen intensity, uses the decimal DALNOVAN format, wich differs from normal used hex format
        /// </summary>
        public int Intensity {
            get {
                return _intensity;
            }
            set {
                // Accepts 0 to 255 and sends it as decimal text, so 255 goes out as "255" and not
                // as "FF".
                if (value < 0 || value > 255) {
                    throw new ArgumentOutOfRangeException("intensity");
                }
                _intensity = value;

                _brightnessDefIntens.Value = _intensity.ToString();
                GenerateCmdList();
            }
        }
        /// <summary>
        /// Returns the cmd list wich contains the set commands of the last write access
        /// </summary>
        public List<string> CmdList {
            get { 
                // Returns the live list, which the next Intensity write clears and refills.
                return _cmdList;
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Generates a set command list on intensity change
        /// </summary>
        private void GenerateCmdList() {
            // Each write replaces the previous commands instead of adding to them.
            _cmdList.Clear();
            // The shared command object is reused, so each Format call must directly follow the
            // Args assignment it belongs to; auto mode is listed before the intensity.
            XC4CpuCmdList.cmdSet.Args = new string[] { _brightnessAutoMode.Name, _brightnessAutoMode.Value };
            _cmdList.Add(XC4CpuCmdList.cmdSet.Format());
            XC4CpuCmdList.cmdSet.Args = new string[] { _brightnessDefIntens.Name, _brightnessDefIntens.Value };
            _cmdList.Add(XC4CpuCmdList.cmdSet.Format());
        }
        #endregion
    }
}
