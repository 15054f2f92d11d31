/*
 * Holds brightness settings and converts between a percentage and a 0–255 brightness value. Both
 * directions pick the correction factor the same way, so one conversion undoes the other up to
 * rounding.
 */
using System;
using SolarDisplayConfigurator;

namespace DALNOVAN.Config.Converter
{
    public class BrightnessParam
    {
        public bool AutoBrightness { get; set; }
        public int  DefBrightness { get; set; }
        public int MaxBrightness { get; set; }
        public int MinBrightness { get; set; }

        public DALNOVAN.CmdInterface.CPU.BrightnessAutoMode? ReadedAutoBrightness { get; set; }

        /// <summary>
        /// Example: percent 50, extCorrection 0 and intCorrection 0.8 give a factor of 0.8, so 40
        /// percent, and 40/100*255 = 102.
        /// </summary>
        public static int PercentToBrightness(double percent, double extCorrection, double intCorrection)
        {
            if(percent < 0 || percent > 100)
                throw new ArgumentOutOfRangeException("percent");
            
            // zulässige Bereiche:
            double val = intCorrection;
            // Only the upper bound is clamped, so a factor above 1 becomes 1; values at or below 1
            // pass through unchanged.
            val = val <= 1 ? val : 1;
            extCorrection = extCorrection <= 1 ? extCorrection : 1;
            // A positive extCorrection replaces the internal correction (the setting
            // brightnessCorrection); zero or a negative value falls back to it.
            val = extCorrection > 0 ? extCorrection : val;
            percent = percent * val;

            // Scales 0–100 percent onto the 0–255 byte range and rounds to the nearest integer.
            return (int) Math.Round(percent / 100 * 255);
        }

        public static decimal BrightnessToPercent(int brightness, double extCorrection, double intCorrection)
        {
            if (brightness < 0)
                throw new ArgumentOutOfRangeException("brightness");            
             
            // zulässige Bereiche:
            double val = intCorrection;
            val = val <= 1 ? val : 1;
            extCorrection = extCorrection <= 1 ? extCorrection : 1;
            val = extCorrection > 0 ? extCorrection : val;
            
            // This is the inverse of PercentToBrightness: with a factor of 0.8, the full scale is
            // 204, so brightness 102 gives 102/204*100 = 50.
            double percentVal = (255 * val);
            double percent = brightness / percentVal * 100;
            percent = Math.Round(percent);
            percent = percent > 100 ? 100 : percent;//In case percent is>100, return 100 otherwise false-warning 'percentage of backlight' message is shown.

            return (decimal)(percent);
        }
    }
}
