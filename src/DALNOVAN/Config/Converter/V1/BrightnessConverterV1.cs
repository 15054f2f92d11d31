/*
 * Reads brightness settings from a user-parameter handler and packs them into a BrightnessParam.
 * The handler must be set through the write-only UserParams property before ToBrightness is
 * called. The stored auto-mode text is matched against BrightnessAutoMode names. Then the default,
 * maximum and minimum intensities are parsed, each as hex or decimal. Any failure gives false with
 * a zero-filled result.
 */
using System;

using DALNOVAN.Exceptions;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V1 {
    
    /// <summary>
    /// Converter class for Brightness
    /// </summary>
    /// <remarks>
    /// FW: V1
    /// XC-Board: DALNOVAN
    /// </remarks>
    class BrightnessConverterV1 {

        /// <summary>
        /// Null until the UserParams setter runs; ToBrightness throws if it is still null.
        /// </summary>
        private XC4UserParamHandlerV1 _userParams;

        /// <summary>
        /// UserParam handler
        /// </summary>
        public XC4UserParamHandlerV1 UserParams {
            set { _userParams = value; }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public BrightnessConverterV1() {
        }


        /// <summary>
        /// Convert UserParams to BrightnessParam
        /// </summary>
        /// <param name="brightnessParam">brightness param (out)</param>
        /// <returns>false = error e.g. brightness not configured</returns>
        public bool ToBrightness(out BrightnessParam brightnessParam) {

            if (_userParams == null) {
                throw new System.ArgumentNullException("_userParams");
            }

            bool autoBrightness = false;
            int defBrightness = 0;
            int maxBrightness = 0;
            int minBrightness = 0;
            BrightnessAutoMode? readedBrightnessMode = null;

            // The out parameter must be assigned before any return, so this zero-filled object is
            // what callers get on every false result.
            brightnessParam = new BrightnessParam() {
                AutoBrightness = autoBrightness,
                DefBrightness = defBrightness,
                MaxBrightness = maxBrightness,
                MinBrightness = minBrightness
            };

            try {
                XC4Parameter param = _userParams.GetBrightnessParam(XC4UserParamHandlerV1.BrightnessParams.AutoMode);
                // Compares the stored text with each enum name ignoring case. For example, "RC5"
                // matches rc5 and leaves auto brightness off, while any mode other than False, rc5
                // and rc turns it on.
                foreach (BrightnessAutoMode autoMode in System.Enum.GetValues(typeof(BrightnessAutoMode))) {
                    if (autoMode.ToString().ToLower() == param.Value.ToLower()) {
                        switch (autoMode) {
                            case BrightnessAutoMode.False:
                            case BrightnessAutoMode.rc5:
                            case BrightnessAutoMode.rc:
                                autoBrightness = false;
                                break;

                            default:
                                autoBrightness = true;
                                break;
                        }

                        readedBrightnessMode = autoMode;
                    }
                }

                // Text that matches no enum name leaves the mode null and ends the conversion
                // here.
                if (readedBrightnessMode == null) {
                    return false;
                }

                param = _userParams.GetBrightnessParam(XC4UserParamHandlerV1.BrightnessParams.DefIntensity);
                // The base is chosen per value, so each of the three intensities can be stored in
                // hex or decimal on its own.
                int fromBase = XC4UserParamValues.IsHexVal(param.Value) ? 16 : 10;
                defBrightness = System.Convert.ToInt32(param.Value, fromBase);

                param = _userParams.GetBrightnessParam(XC4UserParamHandlerV1.BrightnessParams.MaxIntensity);
                fromBase = XC4UserParamValues.IsHexVal(param.Value) ? 16 : 10;
                maxBrightness = System.Convert.ToInt32(param.Value, fromBase);

                param = _userParams.GetBrightnessParam(XC4UserParamHandlerV1.BrightnessParams.MinIntensity);
                fromBase = XC4UserParamValues.IsHexVal(param.Value) ? 16 : 10;
                minBrightness = System.Convert.ToInt32(param.Value, fromBase);
            }
            catch (System.Exception) {
                return false;
            }

            // Only this successful path records the matched mode in ReadedAutoBrightness.
            brightnessParam = new BrightnessParam() {
                AutoBrightness = autoBrightness,
                DefBrightness = defBrightness,
                MaxBrightness = maxBrightness,
                MinBrightness = minBrightness,
                ReadedAutoBrightness = readedBrightnessMode
            };

            return true;
        }
    }
}
