/*
 * Does the same mapping for CPUs with the V2 parameter set: the base requester's handlers are cast
 * to V2 types and passed to V2 converters, and each result is stored in a property of the base.
 * GetCpuParamsToReadGen needs both handlers to be set and builds the generator that reads them.
 * Besides the V1 set of values, the temperature step also fills separate arrays for external
 * sensors, using both admin and user parameters. Handlers of another type cast to null through
 * "as".
 */
using System;
using System.Resources;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.Config.Converter;
using DALNOVAN.Config.Converter.V2;
using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.ConfigBuilder.CPU.V2;
using SafetyDisplayConfigurator.XCAType;

namespace SolarDisplayConfigurator {
    /// <summary>
    /// XCARequester for the V2 CPU parameter set (CPU version 2.04 and later).
    /// </summary>
    internal class XCARequesterV2 : XCARequester {
        public XCARequesterV2(ResourceManager rmMessage) : base(rmMessage) {
        }

        /// <summary>
        /// CpuUserParams as V2 handler
        /// </summary>
        private XC4UserParamHandlerV2 CpuUserParamsV2 { get { return CpuUserParams as XC4UserParamHandlerV2; } }
        /// <summary>
        /// CpuAdminParams as V2 handler
        /// </summary>
        private XC4AdminParamHandlerV2 CpuAdminParamsV2 { get { return CpuAdminParams as XC4AdminParamHandlerV2; } }

        /// <summary>
        /// Both base handlers must be non-null; the V2 casts are not checked, so a handler of a
        /// different type passes here as null.
        /// </summary>
        protected override IXC4SettingsGenerator GetCpuParamsToReadGen() {
            if (CpuUserParams == null) {
                throw new ArgumentNullException("CpuUserParams");
            }
            if (CpuAdminParams == null) {
                throw new ArgumentNullException("CpuAdminParams");
            }
            // Display values are always requested; standby parameters only if the CPU version
            // supports power saving according to XCAChainDef.
            return new ReadCpuParamsGenV2(CpuUserParamsV2, CpuAdminParamsV2) {
                ReadDispValues = true,
                ReadStandbyParams = XCAChainDef.IsPowerSavingModeSupported(DispDevice.VerCpu),
            };
        }

        protected override IXCADisplayTypeConverter GetDisplayTypeConverter() {
            return XCAFactory.GetDisplayTypeConverterV2(CpuUserParamsV2, CpuAdminParamsV2, null);
        }

        protected override bool CpuParamsToBrightness() {
            BrightnessParam param;
            // Only the user parameters feed the brightness conversion.
            BrightnessConverterV2 converter = new BrightnessConverterV2() { UserParams = this.CpuUserParamsV2 };
            // A failed conversion leaves Brightness unchanged.
            if (converter.ToBrightness(out param)) {
                Brightness = param;
                return true;
            }
            return false;
        }
        protected override bool CpuParamsToRelayDevice() {
            RelayDevice param;
            RelayDeviceConverterV2 converter = new RelayDeviceConverterV2() {
                UserParams = this.CpuUserParamsV2,
                AdminParams = this.CpuAdminParamsV2,
                DispData = this.DispData,
            };
            if (converter.ToRelayDevice(out param)) {
                this.RelayDevice = param;
                return true;
            }
            // Reset on failure, so no relay device from an earlier read survives.
            this.RelayDevice = null;
            return false;
        }
        protected override void CpuParamsToTempSensor() {
            // The built-in sensors need only the admin parameters.
            TempSensorConverterV2 converter = new TempSensorConverterV2() {
                AdminParams = this.CpuAdminParamsV2,
                UserParams = null,
                WizardData = null,
            };

            Temperature[] temp;
            // Success flags are ignored; whatever arrays the converter assigns are taken as they
            // are.
            converter.ToTemperature(out temp);
            Humidity[] humidity;
            converter.ToHumidity(out humidity);

            this.TempValues = temp;
            this.HumidityValues = humidity;

            // External sensors ("S" and "s" cells); their reader index is checked against the
            // sensor count of the user parameters.
            TempSensorConverterExt converterExt = new TempSensorConverterExt() {
                AdminParams = this.CpuAdminParamsV2,
                UserParams = this.CpuUserParamsV2,
                WizardData = null,
            };
            // The temp and humidity locals are reused; their earlier arrays have already been
            // stored, so overwriting them here is harmless.
            converterExt.ToTemperature(out temp);
            converterExt.ToHumidity(out humidity);

            // The external values go into their own properties and do not replace the built-in
            // ones.
            this.TempValuesExt = temp;
            this.HumidityValuesExt = humidity;
        }
        protected override bool CpuParamsToTimeValue() {
            DateTimeValue param;
            TimeFieldConverterV2 converter = new TimeFieldConverterV2() {
                AdminParams = this.CpuAdminParamsV2,
                UserParams = null,
                WizardData = null,
            };
            if (converter.ToTimeValue(out param)) {
                this.TimeValue = param;
                return true;
            }
            // Even on failure TimeValue takes the converter's out value, which replaces the
            // previous time.
            this.TimeValue = param;
            return false;
        }
        protected override bool CpuParamsToDateValue() {
            DateTimeValue param;
            DateFieldConverterV2 converter = new DateFieldConverterV2() {
                AdminParams = this.CpuAdminParamsV2,
                UserParams = null,
                WizardData = null,
            };
            if (converter.ToDateValue(out param)) {
                this.DateValue = param;
                return true;
            }
            // DateValue is overwritten on failure as well, just like TimeValue.
            this.DateValue = param;
            return false;
        }
        protected override void CpuParamsToVerboseValues() {
            VerboseValue[] verbose;
            VerboseFieldConverterV2 converter = new VerboseFieldConverterV2() {
                AdminParams = this.CpuAdminParamsV2,
                UserParams = null,
                WizardData = null,
            };
            // The outcome of the conversion is ignored, and the array is stored as assigned.
            converter.ToVerboseValue(out verbose);
            this.VerboseValues = verbose;
        }
        protected override void CpuParamsToIntensityValues() {
            IntensityValue[] param;
            IntensityConverterV2 converter = new IntensityConverterV2() {
                AdminParams = this.CpuAdminParamsV2,
                UserParams = null,
                WizardData = null,
            };
            converter.ToIntensity(out param);
            this.IntensityValues = param;
        }

        protected override bool CpuParamsToStandby() {
            StandbyParam param;
            StandbyConverterV2 converter = new StandbyConverterV2() { UserParams = this.CpuUserParamsV2 };
            // Standby is updated only when the conversion succeeds.
            if (converter.ToStandby(out param)) {
                this.Standby = param;
                return true;
            }
            return false;
        }
    }
}
