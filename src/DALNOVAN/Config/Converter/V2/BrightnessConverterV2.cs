/*
 * Reads the brightness settings from an XC4 user parameter handler and turns them into a
 * BrightnessParam. The handler must be assigned through UserParams before ToBrightness is called.
 * The auto mode text is matched against the BrightnessAutoMode names, and the three intensity
 * values are parsed as hex or decimal.
 */
using System;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V2
{
    internal class BrightnessConverterV2
    {
        private XC4UserParamHandlerV2 _userParams;
        public XC4UserParamHandlerV2 UserParams
        {
            set { _userParams = value; }
        }

        public BrightnessConverterV2()
        {
            
        }

        public bool ToBrightness(out BrightnessParam brightnessParam)
        {
            if (_userParams == null) throw new ArgumentNullException("_userParams");

            bool auto = false;
            int def = 0, max = 0, min = 0;
            BrightnessAutoMode? mode = null;

            // The out value is assigned up front, so a caller that gets false still receives an
            // all-zero, manual result.
            brightnessParam = new BrightnessParam { AutoBrightness = auto, DefBrightness = def, MaxBrightness = max, MinBrightness = min, };
            
            try
            {
                XC4Parameter param = _userParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.AutoMode);
                foreach (BrightnessAutoMode value in Enum.GetValues(typeof (BrightnessAutoMode)))
                {
                    // Case-insensitive match of the stored text against each enum name; the loop
                    // does not stop at a match.
                    if (value.ToString().ToLower() == param.Value.ToLower())
                    {
                        // False, rc and rc5 count as manual brightness; every other mode turns
                        // AutoBrightness on.
                        switch (value)
                        {
                            case BrightnessAutoMode.False:
                            case BrightnessAutoMode.rc:
                            case BrightnessAutoMode.rc5:
                                auto = false;
                                break;
                            default:
                                auto = true;
                                break;
                        }
                        mode = value;
                    }
                }

                // Text that matches no enum name makes the whole read fail.
                if (mode == null) return false;

                param = _userParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.DefIntensity);
                // Values that IsHexVal accepts are read in base 16, others in base 10; a failed
                // conversion throws and lands in the catch below.
                int numberBase = (XC4UserParamValues.IsHexVal(param.Value)) ? 16 : 10;
                def = Convert.ToInt32(param.Value, numberBase);

                param = _userParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.MaxIntensity);
                numberBase = (XC4UserParamValues.IsHexVal(param.Value)) ? 16 : 10;
                max = Convert.ToInt32(param.Value, numberBase);

                param = _userParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.MinIntensity);
                numberBase = (XC4UserParamValues.IsHexVal(param.Value)) ? 16 : 10;
                min = Convert.ToInt32(param.Value, numberBase);
            }
            catch (Exception)
            {
                // Any exception from the handler or from Convert returns false with the zeroed
                // result assigned above.
                return false;
            }

            // Only reached on success; ReadedAutoBrightness keeps the exact mode that was matched.
            brightnessParam = new BrightnessParam
            {
                AutoBrightness = auto, 
                DefBrightness = def, 
                MaxBrightness = max,
                MinBrightness = min,
                ReadedAutoBrightness = mode,
            };

            return true;
        }
    }
}
