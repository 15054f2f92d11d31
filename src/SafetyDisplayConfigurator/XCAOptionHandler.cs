/*
 * Picks one XCA configuration option from the configOption application setting and uses it to
 * select the matching converter, CPU settings class and wizard page type. It also selects the
 * resource texts and a power-saving flag. The option is read once in the static constructor, so it
 * holds for the life of the process and a changed setting is only seen in a later process. Every
 * switch throws InvalidOperationException for a value outside the four known options.
 */
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.Settings.Builder;
using SafetyDisplayConfigurator.Properties;
using System;

namespace SafetyDisplayConfigurator
{
    // for using different XCA configurations
    internal static class XCAOptionHandler
    {
        // ------------------
        // constants
        private const string OptDefault = "default";
        /// <summary>
        /// These names are compared case-insensitively with the setting, so "autorecord" also
        /// selects AutoRecord.
        /// </summary>
        private const string OptAutoRecord = "AutoRecord";
        private const string OptExtResetCount = "CoupledExtReset";
        private const string OptSumCountExtReset = "SumCounterExtReset";

        // ------------------
        // data member
        private static string OptSettings = "";      //configuration option: copy to the settings property (configOption)

        /// <summary>
        /// Set only in the static constructor; every factory method and property below switches on
        /// this value.
        /// </summary>
        public static readonly XCAOptions Option;

        // ------------------
        // constructor
        static XCAOptionHandler()
        {
            // A null setting would make ToLower throw here, and the class would then fail to
            // initialize on its first use.
            OptSettings = Settings.Default.configOption;

            if (OptSettings.ToLower() == OptDefault.ToLower())
            {
                Option = XCAOptions.Default;
            }
            else if (OptSettings.ToLower() == OptAutoRecord.ToLower())
            {
                Option = XCAOptions.AutoRecord;
            }
            else if (OptSettings.ToLower() == OptExtResetCount.ToLower())
            {
                Option = XCAOptions.ExtResetCount;
            }
            else if (OptSettings.ToLower() == OptSumCountExtReset.ToLower())
            {
                Option = XCAOptions.SumCountExtReset;
            }
            else
            {
                Option = XCAOptions.Default;
            }
        }

        // ------------------
        // public methods
        public static string GetOptionInfo()
        {
            // Example: with multiEthDisp set and option SumCountExtReset the result is "Op. 1479
            // Op. 1477"; with neither flag set and Default it is empty.
            string info = ((Settings.Default.multiEthDisp || Settings.Default.multiSerDisp) ? "Op. 1479" : "");
            string optionInfo;

            switch (Option)
            {
                case XCAOptions.AutoRecord:
                    {
                        optionInfo = "Op. 1412";
                    } break;
                case XCAOptions.ExtResetCount:
                    {
                        optionInfo = "Op. 1439";
                    } break;
                case XCAOptions.SumCountExtReset:
                    {
                        optionInfo = "Op. 1477";
                    } break;
                case XCAOptions.Default:
                    {
                        optionInfo = "";
                    } break;
                default:
                    {
                        throw new InvalidOperationException("XCAOption unknown!");
                    }
            }

            // The space is added only when both parts are present, so the result never starts or
            // ends with a space.
            if (optionInfo != "")
            {
                if (info != "")
                {
                    info += " ";
                }
                info += optionInfo;
            }
            return info;
        }

        // ------------------
        // public static methods
        // abstract factory for IXCADisplayTypeConverter
        public static IXCADisplayTypeConverter GetDisplayTypeConverter(XC4UserParamHandler userParams,
                                                                        XC4AdminParamHandler adminParams,
                                                                        WizardData wizardData)
        {
            switch (Option)
            {
                // Default and ExtResetCount share one converter; they differ only in CPU settings
                // class and wizard page.
                case XCAOptions.Default:
                case XCAOptions.ExtResetCount:
                    {
                        // The object initializer sets UserParams, AdminParams and WizardData, the
                        // properties that ToXC4UserParameter of the sum counter converter checks
                        // for null.
                        return new XCADisplayTypeConverter()
                        {
                            UserParams = userParams,
                            AdminParams = adminParams,
                            WizardData = wizardData
                        };
                    }
                case XCAOptions.AutoRecord:
                    {
                        return new XCADisplayTypeConverterAutoRecord()
                        {
                            UserParams = userParams,
                            AdminParams = adminParams,
                            WizardData = wizardData
                        };
                    }
                case XCAOptions.SumCountExtReset:
                    {
                        return new XCADisplayTypeConverterSumCounterExtReset()
                        {
                            UserParams = userParams,
                            AdminParams = adminParams,
                            WizardData = wizardData
                        };
                    }
                default:
                    {
                        throw new InvalidOperationException("XCAOption unknown!");
                    }
            }
        }

        // abstract factory XC4CpuSettingsXCABase
        public static XC4CpuSettingsXCABase GetXC4CpuSettingsXCA(WizardData wizardData, XC4UserParamHandler userParams)
        {
            // Unlike the converter factory, each option here gets its own CPU settings class.
            switch (Option)
            {
                case XCAOptions.Default:
                    {
                        return new XC4CpuSettingsXCA(wizardData, userParams);
                    }
                case XCAOptions.AutoRecord:
                    {
                        return new XC4CpuSettingsXCAAutoRecord(wizardData, userParams);
                    }
                case XCAOptions.ExtResetCount:
                    {
                        return new XC4CpuSettingsXCAExtResetCount(wizardData, userParams);
                    }
                case XCAOptions.SumCountExtReset:
                    {
                        return new XC4CpuSettingsXCASumCountExtReset(wizardData, userParams);
                    }
                default:
                    {
                        throw new InvalidOperationException("XCAOption unknown!");
                    }
            }
        }

        // -----------------
        // properties

        public static Type WizPageDefineXCADisp
        {
            get
            {
                switch (Option)
                {
                    case XCAOptions.Default:
                        {
                            // Fully qualified because, inside this class, the simple name would
                            // resolve to this property rather than to the form type.
                            return typeof(SolarDisplayConfigurator.WizPageDefineXCADisp);
                        }
                    case XCAOptions.AutoRecord:
                        {
                            return typeof(WizPageDefineXCADispAutoRecord);
                        }
                    case XCAOptions.ExtResetCount:
                        {
                            return typeof(WizPageDefineXCADispExtResetCount);
                        }
                    case XCAOptions.SumCountExtReset:
                        {
                            return typeof(WizPageDefineXCADispSumCountExtReset);
                        }
                    default:
                        {
                            throw new InvalidOperationException("XCAOption unknown!");
                        }
                }
            }
        }

        public static string VirtualCpuUserParams
        {
            get
            {
                // All four options share one virtual CPU user resource; the switch still throws
                // for any other value.
                switch (Option)
                {
                    case XCAOptions.Default:
                    case XCAOptions.AutoRecord:
                    case XCAOptions.ExtResetCount:
                    case XCAOptions.SumCountExtReset:
                        {
                            return Resources.VirtualDispXCA_User;
                        }
                    default:
                        {
                            throw new InvalidOperationException("XCAOption unknown!");
                        }
                }
            }
        }

        public static string VirtualCpuAdminParams
        {
            get
            {
                switch (Option)
                {
                    case XCAOptions.Default:
                    case XCAOptions.AutoRecord:
                    case XCAOptions.ExtResetCount:
                    case XCAOptions.SumCountExtReset:
                        {
                            return Resources.VirtualDispXCA_Sys;
                        }
                    default:
                        {
                            throw new InvalidOperationException("XCAOption unknown!");
                        }
                }
            }
        }

        public static string VirtualEthUserParams
        {
            get
            {
                switch (Option)
                {
                    case XCAOptions.Default:
                    case XCAOptions.AutoRecord:
                    case XCAOptions.ExtResetCount:
                    case XCAOptions.SumCountExtReset:
                        {
                            return Resources.VirtualDispDALNOVAN_Eth;
                        }
                    default:
                        {
                            throw new InvalidOperationException("XCAOption unknown!");
                        }
                }
            }
        }

        /// <summary>
        /// Only SumCountExtReset turns power saving off; every other value returns true.
        /// </summary>
        public static bool IsPowerSavingEnabled()
        {
            switch (Option)
            {
                case XCAOptions.SumCountExtReset:
                    {
                        return false;
                    }
                default:
                    {
                        return true;
                    }
            }
        }
    }
}
