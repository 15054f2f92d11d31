/*
 * Program settings with their defaults given in attributes; the one synchronized instance,
 * Default, serves all reads. Each property stores its value in the base class's indexer under its
 * own name and casts it back on read, so the name string and the property type must match the
 * setting definition. Values come from the application's .config file when it has them; otherwise
 * the DefaultSettingValue text is converted to the property type.
 */
namespace SafetyDisplayConfigurator.Properties
{
    /// <summary>
    /// The program's settings; the defaults stand here and in the application's .config.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Created once, when the class is first used; Synchronized wraps it so that access to the
        /// settings is locked across threads.
        /// </summary>
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// These settings are application-scoped, so a setter changes only the in-memory value;
        /// Save does not write application-scoped settings back to the .config.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("default")]
        public string configOption
        {
            get { return (string)this["configOption"]; }
            set { this["configOption"] = value; }
        }

        /// <summary>
        /// The default text "False" is parsed to false, here and for the next three flags.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool multiEthDisp
        {
            get { return (bool)this["multiEthDisp"]; }
            set { this["multiEthDisp"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool multiSerDisp
        {
            get { return (bool)this["multiSerDisp"]; }
            set { this["multiSerDisp"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool disableUdpConfig
        {
            get { return (bool)this["disableUdpConfig"]; }
            set { this["disableUdpConfig"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool autoCloseApp
        {
            get { return (bool)this["autoCloseApp"]; }
            set { this["autoCloseApp"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double brightnessCorrection
        {
            // Stored as a double; the default text "1" becomes 1.0.
            get { return (double)this["brightnessCorrection"]; }
            set { this["brightnessCorrection"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9600")]
        public int baudrateCOMA
        {
            // The value is 9600 unless the .config gives another one.
            get { return (int)this["baudrateCOMA"]; }
            set { this["baudrateCOMA"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int timeOffset
        {
            get { return (int)this["timeOffset"]; }
            set { this["timeOffset"] = value; }
        }

        /// <summary>
        /// A version string kept as plain text and not parsed here.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2.05.01")]
        public string virtualCpuVer
        {
            get { return (string)this["virtualCpuVer"]; }
            set { this["virtualCpuVer"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3.0.5")]
        public string virtualEthVer
        {
            get { return (string)this["virtualEthVer"]; }
            set { this["virtualEthVer"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255.255.255.255")]
        public string broadcastAddress
        {
            get { return (string)this["broadcastAddress"]; }
            set { this["broadcastAddress"] = value; }
        }
    }
}
