/*
 * Holds three per-user settings through ApplicationSettingsBase. Each property reads and writes
 * the indexer entry of the same name, so a renamed property must keep its string key.
 */
namespace SafetyDisplayConfigurator
{
    using System.Configuration;
    using System.Collections.Generic;

    internal class UserSettings : ApplicationSettingsBase
    {
        [UserScopedSetting, DefaultSettingValue("COM1")]
        public string StartComPort
        {
            // Assigned values stay in memory until Save is called on the settings instance.
            get => (string)this["StartComPort"];
            set => this["StartComPort"] = value;
        }

        [UserScopedSetting, DefaultSettingValue("true")]
        public bool AbortComPortSearch
        {
            get => (bool)this["AbortComPortSearch"];
            set => this["AbortComPortSearch"] = value;
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public List<string> ManualDisplays
        {
            get => (List<string>)this["ManualDisplays"];
            set => this["ManualDisplays"] = value;
        }
    }
}
