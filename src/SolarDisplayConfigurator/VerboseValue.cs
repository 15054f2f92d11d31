namespace SolarDisplayConfigurator
{
    /// <summary>
    /// A simple text message will be displayed on the display device.
    /// </summary>
    public class VerboseValue : SysNumDispConfig
    {
        /// <summary>
        /// Text shown on the display as it stands.
        /// </summary>
        public string Text { get; set; }
    }
}
