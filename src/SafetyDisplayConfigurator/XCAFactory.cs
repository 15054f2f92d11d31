/*
 * Chooses the concrete display converter, wizard page and CPU settings class that the configurator
 * uses. The static constructor reads configOption once and maps it, ignoring case, to an
 * XCAOptions value. The option-based factories then switch on that fixed value. The requester,
 * brightness-test and CPU-settings-generator factories instead pick a V1 or V2 class by the
 * runtime type of WizardData.XC4GlobalParams. Because Option is resolved in the type initializer,
 * a changed configOption only takes effect in a new process.
 */
using System.Collections.Generic;
using DALNOVAN.CmdInterface.CPU;
using SolarDisplayConfigurator;
using SafetyDisplayConfigurator.ConfigBuilder.CPU.V1;
using SafetyDisplayConfigurator.XCAType;
using SafetyDisplayConfigurator.XCAType.V1;
using SafetyDisplayConfigurator.Properties;
using SafetyDisplayConfigurator.ConfigBuilder.CPU.V2;
using SafetyDisplayConfigurator.XCAType.V2;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;
using DALNOVAN.Config.Builder;
using SafetyDisplayConfigurator.Communication;

namespace SafetyDisplayConfigurator
{
    internal class XCAFactory
    {
        /// <summary>
        /// Accepted configOption values, compared in lower case, so "coupledextreset" also selects
        /// ExtResetCount.
        /// </summary>
        private const string OptDefault = "default";
        private const string OptExtReset = "ExtReset";
        private const string OptExtResetCount = "CoupledExtReset";
        private const string OptSumCountExtReset = "SumCounterExtReset";

        /// <summary>
        /// Raw configOption text; it is only read by the static constructor.
        /// </summary>
        private static string OptSettings = "";
        /// <summary>
        /// Fixed for the lifetime of the process once the type initializer has run.
        /// </summary>
        public static readonly XCAOptions Option;

        static XCAFactory()
        {
            // ToLower is called on this value in every branch below, so configOption has to be
            // non-null for the type to initialize.
            OptSettings = Settings.Default.configOption;
            if (OptSettings.ToLower() == OptDefault.ToLower())
            {
                Option = XCAOptions.Default;
            }
            else if (OptSettings.ToLower() == OptExtReset.ToLower())
            {
                Option = XCAOptions.ExtReset;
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
                // Unrecognised text falls back to Default instead of failing. The default cases in
                // the switches below therefore only fire for an XCAOptions value that is not
                // mapped here.
                Option = XCAOptions.Default;
            }
        }

        /// <summary>
        /// Returns the info text for the selected options.
        /// </summary>
        public static string GetOptionInfo()
        {
            // Starts with the multi-display label when either multiEthDisp or multiSerDisp is set,
            // otherwise with an empty string.
            string sInfo = (Settings.Default.multiEthDisp || Settings.Default.multiSerDisp ? "Op. 1479" : "");
            switch (Option)
            {
                case XCAOptions.ExtReset:
                    // The space is added only when the multi-display label is already present.
                    // With multiSerDisp set and ExtReset selected, the result is "Op. 1479 Op.
                    // 1700".
                    if (sInfo != "")
                    {
                        sInfo += " ";
                    }
                    sInfo += "Op. 1700";
                    break;
                case XCAOptions.ExtResetCount:
                    if (sInfo != "")
                    {
                        sInfo += " ";
                    }
                    sInfo += "Op. 1439";
                    break;
                case XCAOptions.SumCountExtReset:
                    if (sInfo != "")
                    {
                        sInfo += " ";
                    }
                    sInfo += "Op. 1477";
                    break;
                case XCAOptions.Default:
                    // Default adds nothing, so with both multi-display flags off the result is an
                    // empty string.
                    break;
                default:
                    throw new System.InvalidOperationException("XCAOption unknown!");
            }
            return sInfo;
        }

        public static IXCADisplayTypeConverter GetDisplayTypeConverterV1(XC4UserParamHandlerV1 userParams, XC4AdminParamHandlerV1 adminParams, WizardData wizardData)
        {
            // ExtReset and ExtResetCount share one converter class; Default gets the AutoRecord
            // variant. The V2 method mirrors this mapping.
            switch (Option)
            {
                case XCAOptions.ExtReset:
                case XCAOptions.ExtResetCount:
                    return new XCADisplayTypeConverterV1 { UserParams = userParams, AdminParams = adminParams, WizardData = wizardData };
                case XCAOptions.Default:
                    return new XCADisplayTypeConverterAutoRecordV1 { UserParams = userParams, AdminParams = adminParams, WizardData = wizardData };
                case XCAOptions.SumCountExtReset:
                    return new XCADisplayTypeConverterSumCounterExtResetV1 { UserParams = userParams, AdminParams = adminParams, WizardData = wizardData };
                default:
                    throw new System.InvalidOperationException("XCAOption unknown!");
            }
        }

        public static IXCADisplayTypeConverter GetDisplayTypeConverterV2(XC4UserParamHandlerV2 userParams, XC4AdminParamHandlerV2 adminParams, WizardData wizardData) 
        {
            switch (Option)
            {
                case XCAOptions.ExtReset:
                case XCAOptions.ExtResetCount:
                    return new XCADisplayTypeConverterV2 { UserParams = userParams, AdminParams = adminParams, WizardData = wizardData };
                case XCAOptions.Default:
                    return new XCADisplayTypeConverterAutoRecordV2 { UserParams = userParams, AdminParams = adminParams, WizardData = wizardData };
                case XCAOptions.SumCountExtReset:
                    return new XCADisplayTypeConverterSumCounterExtResetV2 { UserParams = userParams, AdminParams = adminParams, WizardData = wizardData };
                default:
                    throw new System.InvalidOperationException("XCAOption unknown!");
            }
        }

        public static DisplayDevice GetRequestDisplayDevice(WizardData wizardData)
        {
            // List.Find returns the first display whose Detection is not Virtual, or null when
            // every display is virtual or the list is empty.
            DisplayDevice requestDisplayDevice = wizardData.DisplayList.Find(disp => disp.Detection != DispDetectionType.Virtual);

            return requestDisplayDevice;
        }

        public static XCARequester createXCARequester(WizardData wizardData)
        {
            DisplayDevice requestDisplayDevice = GetRequestDisplayDevice(wizardData);
            if (requestDisplayDevice == null)
            {
                // Falls back to the first display, which may be virtual. An empty DisplayList
                // makes this indexer throw ArgumentOutOfRangeException.
                requestDisplayDevice = wizardData.DisplayList[0];
            }

            string sDispDetection = "";
            // The CPU-mode channel only decides the title suffix. Other channel types, or a null
            // channel, leave sDispDetection empty and the title unchanged.
            IComChannel comChannel = requestDisplayDevice.GetComChannel(ComMode.Cpu);
            if (comChannel != null)
            {
                if(comChannel is TcpClientCom)
                {
                    sDispDetection = "TCP";
                }
                else if(comChannel is SolarDisplayConfigurator.DALNOVAN.IO.UdpBroadcastCom)
                {
                    sDispDetection = "UDP";
                }
            }

            XCARequester requester;

            // Any XC4GlobalParams that is not V1 is treated as V2, including a null value.
            if (wizardData.XC4GlobalParams is XC4GlobalParamsV1)
            {
                requester = new XCARequesterV1(Program.RmMessage)
                {
                    DispDevice = requestDisplayDevice,
                    CpuUserParams = wizardData.XC4GlobalParams.UserParamHandler,
                    CpuAdminParams = wizardData.XC4GlobalParams.AdminParamHandler,
                    EthUserParams = null, // set this later
                    RxTimeoutMSec = 10000,
                    DlgTitle = Program.RmMessage.GetString("strDlgTitleCheckConnection")
                };
            }
            else
            {
                requester = new XCARequesterV2(Program.RmMessage)
                {
                    DispDevice = requestDisplayDevice,
                    CpuUserParams = wizardData.XC4GlobalParams.UserParamHandler,
                    CpuAdminParams = wizardData.XC4GlobalParams.AdminParamHandler,
                    EthUserParams = null, // set this later
                    RxTimeoutMSec = 10000,
                    DlgTitle = Program.RmMessage.GetString("strDlgTitleCheckConnection")
                };
            }

            if(requester != null && sDispDetection != "")
            {
                // Appends the channel kind, turning a title "T" into "T (TCP)" for a TcpClientCom
                // channel.
                requester.DlgTitle += string.Format(" ({0})", sDispDetection);
            }

            // This checks DisplayList[0], not the request display chosen above. EthUserParams
            // stays null unless that first display is an EthDisplay whose Detection differs from
            // the enum's default value.
            if (wizardData.DisplayList[0] is EthDisplay)
            {
                requester.EthUserParams = wizardData.DisplayList[0].Detection != default(DispDetectionType) ? wizardData.XC4GlobalParams.EthModuleParamHandler : null;
            }

            return requester;
        }

        public static System.Type WizPageDefineXCADisp
        {
            get
            {
                // Unlike the converter factories, ExtResetCount has its own page type here rather
                // than sharing the ExtReset one.
                switch (Option)
                {
                    case XCAOptions.ExtReset:
                        return typeof(SolarDisplayConfigurator.WizPageDefineXCADisp);
                    case XCAOptions.Default:
                        return typeof(WizPageDefineXCADispAutoRecord);
                    case XCAOptions.ExtResetCount:
                        return typeof(WizPageDefineXCADispExtResetCount);
                    case XCAOptions.SumCountExtReset:
                        return typeof(WizPageDefineXCADispSumCountExtReset);
                    default:
                        throw new System.InvalidOperationException("XCAOption unknown!");
                }
            }
        }

        public static XC4CpuSettingsXCABaseV1 GetXC4CpuSettingsXCAV1(WizardData wizardData, XC4UserParamHandlerV1 userParams)
        {
            // Each of the four options maps to its own settings class. The V2 method below follows
            // the same mapping with V2 classes.
            switch (Option)
            {
                case XCAOptions.ExtReset:
                    return new XC4CpuSettingsXCAV1(wizardData, userParams);
                case XCAOptions.Default:
                    return new XC4CpuSettingsXCAAutoRecordV1(wizardData, userParams);
                case XCAOptions.ExtResetCount:
                    return new XC4CpuSettingsXCAExtResetCountV1(wizardData, userParams);
                case XCAOptions.SumCountExtReset:
                    return new XC4CpuSettingsXCASumCountExtResetV1(wizardData, userParams);
                default:
                    throw new System.InvalidOperationException("XCAOption unknown!");
            }
        }

        public static XC4CpuSettingsXCABaseV2 GetXC4CpuSettingsXCAV2(WizardData wizardData, XC4UserParamHandlerV2 userParams)
        {
            switch (Option)
            {
                case XCAOptions.ExtReset:
                    return new XC4CpuSettingsXCAV2(wizardData, userParams);
                case XCAOptions.Default:
                    return new XC4CpuSettingsXCAAutoRecordV2(wizardData, userParams);
                case XCAOptions.ExtResetCount:
                    return new XC4CpuSettingsXCAExtResetCountV2(wizardData, userParams);
                case XCAOptions.SumCountExtReset:
                    return new XC4CpuSettingsXCASumCountExtResetV2(wizardData, userParams);
                default:
                    throw new System.InvalidOperationException("XCAOption unknown!");
            }
        }

        public static IXC4SettingsGenerator createBrightnessTestParams(WizardData wizardData, int intensity)
        {
            IXC4SettingsGenerator paramGen;

            // Uses the same V1/V2 test as createXCARequester. The "as" cast yields null when the
            // handler's type does not match that version, and that null is passed to the
            // constructor.
            if (wizardData.XC4GlobalParams is XC4GlobalParamsV1)
            {
                paramGen = new BrightnessTestParamsGenV1(wizardData.XC4GlobalParams.UserParamHandler as XC4UserParamHandlerV1)
                {
                    Intensity = intensity
                };
            }
            else
            {
                paramGen = new BrightnessTestParamsGenV2(wizardData.XC4GlobalParams.UserParamHandler as XC4UserParamHandlerV2)
                {
                    Intensity = intensity
                };
            }

            return paramGen;
        }

        public static IXC4SettingsGenerator createXC4CpuSettings(WizardData wizardData, List<string> extCmdList)
        {
            IXC4SettingsGenerator cpuSettingsGen;

            // The user parameter handler is cast to the version that matches XC4GlobalParams
            // before the generator is built. The extra command list is attached as given.
            if (wizardData.XC4GlobalParams is XC4GlobalParamsV1)
            {
                XC4UserParamHandlerV1 userParams = wizardData.XC4GlobalParams.UserParamHandler as XC4UserParamHandlerV1;
                cpuSettingsGen = new XC4CpuSettingsGeneratorXCAV1(wizardData, userParams)
                {
                    ExtCmdList = extCmdList
                };
            }
            else
            {
                XC4UserParamHandlerV2 userParams = wizardData.XC4GlobalParams.UserParamHandler as XC4UserParamHandlerV2;
                cpuSettingsGen = new XC4CpuSettingsGeneratorXCAV2(wizardData, userParams)
                {
                    ExtCmdList = extCmdList
                };
            }
            return cpuSettingsGen;
        }
    }
}
