namespace DALNOVAN.Config.Converter
{
    /// <summary>
    /// This value will be displayed on the display device for displaying brightness
    /// </summary>
    public class IntensityValue : SysNumDispConfig
    {
        /// <summary>
        /// Brightness level shown on the display.
        /// </summary>
        public int Intensity { get; set; }
    }
}
