/*
 * Builds the ordered lists of wizard page types that make up each part of the wizard.
 * InitChainParts must run before ChainPartInitial or ChainPartValue are read, since both stay null
 * until then. The brightness and configuration chains add the power saving page only when the CPU
 * firmware version passes the minimum-version check, and both always end with the configuration
 * page.
 */
using System;
using DALNOVAN.Evaluation;

namespace SafetyDisplayConfigurator
{
    static class XCAChainDef
    {
        // Minimum CPU firmware version that supports the power saving mode
        public const string MIN_VER_CPU_POWER_SAVING = "2.00.03";

        public static void InitChainParts()
        {
            ChainPartInitial = GetChainPartInitial();
            // The value chain reuses the display definition page from the factory and then goes
            // straight to the configuration page, with no firmware check.
            ChainPartValue = new Type[] { XCAFactory.WizPageDefineXCADisp, typeof(SolarDisplayConfigurator.WizPageConfiguration) };
        }

        public static Type[] ChainPartInitial { get; private set; }

        public static Type[] ChainPartValue { get; private set; }

        public static Type[] ChainPartConfiguration(string cpuVersion)
        {
            return GetChainPartConfiguration(cpuVersion);
        }

        public static Type[] ChainPartBrightness(string cpuVersion)
        {
            Type[] chain = new Type[] { typeof(SolarDisplayConfigurator.WizPageBrightness) };

            // The power saving page is only offered by newer firmware
            if (IsPowerSavingModeSupported(cpuVersion))
            {
                // Power saving goes after brightness and before the configuration page, which is
                // appended next.
                chain = SolarDisplayConfiguratorBase.WizardApplicationContext.AppendPageChain(chain, new Type[] { typeof(SolarDisplayConfigurator.WizPagePowerSavingMode) });
            }

            chain = SolarDisplayConfiguratorBase.WizardApplicationContext.AppendPageChain(chain, new Type[] { typeof(SolarDisplayConfigurator.WizPageConfiguration) });
            return chain;
        }

        public static bool IsPowerSavingModeSupported(string cpuVersion)
        {
            // The "." argument is the separator used to compare dotted versions such as "2.00.03".
            XC4VersionChecker checker = new XC4VersionChecker(".");
            return checker.Check(cpuVersion, MIN_VER_CPU_POWER_SAVING);
        }

        private static Type[] GetChainPartInitial()
        {
            return new Type[] { typeof(SolarDisplayConfigurator.WizPageConfigModeXCA), typeof(SolarDisplayConfigurator.WizPageInterface) };
        }

        private static Type[] GetChainPartConfiguration(string cpuVersion)
        {
            // Same as ChainPartBrightness, but led by the display definition page from the
            // factory.
            Type[] chain = new Type[] { XCAFactory.WizPageDefineXCADisp, typeof(SolarDisplayConfigurator.WizPageBrightness) };

            // The power saving page is only offered by newer firmware
            if (IsPowerSavingModeSupported(cpuVersion))
            {
                chain = SolarDisplayConfiguratorBase.WizardApplicationContext.AppendPageChain(chain, new Type[] { typeof(SolarDisplayConfigurator.WizPagePowerSavingMode) });
            }

            chain = SolarDisplayConfiguratorBase.WizardApplicationContext.AppendPageChain(chain, new Type[] { typeof(SolarDisplayConfigurator.WizPageConfiguration) });
            return chain;
        }
    }
}
