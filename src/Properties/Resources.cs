/*
 * Typed lookups into the embedded resource table: one ResourceManager, built on first use, serves
 * every property, and each property fetches one named entry and either casts it to Bitmap or
 * returns it as a string. No culture is passed, so lookups use the current UI culture, and
 * localized resource files can override entries.
 */
namespace SafetyDisplayConfigurator.Properties
{
    /// <summary>
    /// Typed access to the images and texts in Resources.resx.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Holds the cached manager; it stays null until ResourceManager is first read.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Every typed property below goes through this getter, so the first property read creates
        /// the manager.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is built only on the first read; later reads return the same
                // instance.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded .resources name in this assembly,
                    // otherwise the first lookup throws MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("SafetyDisplayConfigurator.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// GetObject yields null for an absent entry, so these Bitmap properties then return null;
        /// an entry of another type makes the cast throw InvalidCastException.
        /// </summary>
        internal static global::System.Drawing.Bitmap IconIpAdrChecked
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconIpAdrChecked"); }
        }

        internal static global::System.Drawing.Bitmap IconIpAdrNotChecked
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("IconIpAdrNotChecked"); }
        }

        internal static global::System.Drawing.Bitmap LedGreenOff
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LedGreenOff"); }
        }

        internal static global::System.Drawing.Bitmap LedGreenOn
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LedGreenOn"); }
        }

        internal static global::System.Drawing.Bitmap LedOff
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LedOff"); }
        }

        internal static global::System.Drawing.Bitmap LedRedOff
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LedRedOff"); }
        }

        internal static global::System.Drawing.Bitmap LedRedOn
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LedRedOn"); }
        }

        internal static global::System.Drawing.Bitmap LedWhiteOff
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LedWhiteOff"); }
        }

        internal static global::System.Drawing.Bitmap LedWhiteOn
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LedWhiteOn"); }
        }

        internal static global::System.Drawing.Bitmap LedYellowOff
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LedYellowOff"); }
        }

        internal static global::System.Drawing.Bitmap LedYellowOn
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LedYellowOn"); }
        }

        /// <summary>
        /// BrightnessTestDlg shows this bitmap as its display picture.
        /// </summary>
        internal static global::System.Drawing.Bitmap NumDisp_Blue
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("NumDisp_Blue"); }
        }

        internal static global::System.Drawing.Bitmap PelmetoLogo_rgb_181x63
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PelmetoLogo_rgb_181x63"); }
        }

        internal static global::System.Drawing.Bitmap PowerSavingMode_Blue
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PowerSavingMode_Blue"); }
        }

        internal static global::System.Drawing.Bitmap Usb_Bluetooth_40_50_30
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Usb_Bluetooth_40_50_30"); }
        }

        internal static global::System.Drawing.Bitmap icons8_internetkabel_eingeschaltet_40_50
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("icons8_internetkabel_eingeschaltet_40_50"); }
        }

        /// <summary>
        /// BrightnessTestDlg shows this bitmap as its PC picture.
        /// </summary>
        internal static global::System.Drawing.Bitmap icons8_laptop_40
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("icons8_laptop_40"); }
        }

        /// <summary>
        /// GetString returns null when the name is absent and throws InvalidOperationException if
        /// the entry is not a string.
        /// </summary>
        internal static string VirtualDispDALNOVAN_Eth
        {
            get { return ResourceManager.GetString("VirtualDispDALNOVAN_Eth"); }
        }

        internal static string VirtualDispXCA_Sys
        {
            get { return ResourceManager.GetString("VirtualDispXCA_Sys"); }
        }

        internal static string VirtualDispXCA_User
        {
            get { return ResourceManager.GetString("VirtualDispXCA_User"); }
        }
    }
}
