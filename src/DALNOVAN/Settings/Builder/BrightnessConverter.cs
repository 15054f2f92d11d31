/*
 * Reads the display's brightness auto mode and its default, maximum and minimum intensity from the
 * user parameter handler and packs them into a BrightnessParam. UserParams must be set first, or
 * ToBrightness throws ArgumentNullException. ToBrightness returns false on an unknown auto mode,
 * an intensity that won't convert to an int, or an exception while reading. In that case the
 * result has all-zero values, auto brightness off and no ReadedAutoBrightness.
 */
namespace DALNOVAN.Settings.Builder
{
    class BrightnessConverter
    {
        DALNOVAN.CmdInterface.XC4UserParamHandler _userParams;
        /// <summary>
        /// This property is write-only, and the value is only read by ToBrightness.
        /// </summary>
        public DALNOVAN.CmdInterface.XC4UserParamHandler UserParams { set { _userParams = value; } }

        public BrightnessConverter()
        { 
        }

        public bool ToBrightness(out SolarDisplayConfigurator.BrightnessParam brightnessParam)
        {
            if (_userParams == null)
            {
                throw new System.ArgumentNullException("_userParams");
            }

            bool autoBrightness = false;
            int defBrightness = 0;
            int maxBrightness = 0;
            int minBrightness = 0;
            DALNOVAN.CmdInterface.BrightnessAutoMode? readedAutoBrightness = null;
            brightnessParam = new SolarDisplayConfigurator.BrightnessParam() { AutoBrightness = autoBrightness, DefBrightness = defBrightness, MaxBrightness = maxBrightness, MinBrightness = minBrightness };

            try
            {
                DALNOVAN.CmdInterface.XC4Parameter param = _userParams.GetBrightnessParam(DALNOVAN.CmdInterface.XC4UserParamHandler.BrightnessParams.AutoMode);
                // The read text is matched against every enum name ignoring case, so a value such
                // as OFF selects BrightnessAutoMode.off.
                foreach (DALNOVAN.CmdInterface.BrightnessAutoMode autoMode in System.Enum.GetValues(typeof(DALNOVAN.CmdInterface.BrightnessAutoMode)))
                {
                    if (autoMode.ToString().ToLower() == param.Value.ToLower())
                    {
                        // Modes off and rc5 count as no automatic brightness, and every other
                        // matched mode turns it on.
                        if ((autoMode == DALNOVAN.CmdInterface.BrightnessAutoMode.off) || (autoMode == DALNOVAN.CmdInterface.BrightnessAutoMode.rc5))
                        {
                            autoBrightness = false;
                        }
                        else
                        {
                            autoBrightness = true;
                        }
                        readedAutoBrightness = autoMode;
                    }
                }

                // This is still null when the text matched no enum name, including when the value
                // is empty.
                if (readedAutoBrightness == null)
                {
                    // ERROR! No matching Brightness mode found.
                    return false;
                }

                param = _userParams.GetBrightnessParam(DALNOVAN.CmdInterface.XC4UserParamHandler.BrightnessParams.DefIntensity);
                // IsHexVal picks the base for each value, so a hex value 1F converts to 31 and a
                // decimal 25 to 25. Text that is invalid in the chosen base throws, and the method
                // returns false.
                int radix = DALNOVAN.CmdInterface.XC4UserParamHandler.IsHexVal(param.Value) ? 16 : 10;
                defBrightness = System.Convert.ToInt32(param.Value, radix);

                param = _userParams.GetBrightnessParam(DALNOVAN.CmdInterface.XC4UserParamHandler.BrightnessParams.MaxIntensity);
                radix = DALNOVAN.CmdInterface.XC4UserParamHandler.IsHexVal(param.Value) ? 16 : 10;
                maxBrightness = System.Convert.ToInt32(param.Value, radix);

                param = _userParams.GetBrightnessParam(DALNOVAN.CmdInterface.XC4UserParamHandler.BrightnessParams.MinIntensity);
                radix = DALNOVAN.CmdInterface.XC4UserParamHandler.IsHexVal(param.Value) ? 16 : 10;
                minBrightness = System.Convert.ToInt32(param.Value, radix);
             }
             catch (System.Exception)
             {
                 return false;
             }

            // ReadedAutoBrightness keeps the exact mode, which AutoBrightness alone would lose:
            // off and rc5 both map to false.
            brightnessParam = new SolarDisplayConfigurator.BrightnessParam()
            {
                AutoBrightness = autoBrightness,
                DefBrightness = defBrightness,
                MaxBrightness = maxBrightness,
                MinBrightness = minBrightness,
                ReadedAutoBrightness = readedAutoBrightness
            };

            return true;
        }
    }
}
