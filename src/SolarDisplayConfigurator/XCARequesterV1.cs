/*
 * Turns the CPU parameter handlers held by the base requester into display settings for CPUs that
 * use the V1 parameter set. GetCpuParamsToReadGen builds the generator that reads the user and
 * admin parameters, and it needs both handlers to be set first. Each CpuParamsTo… method then
 * builds a V1 converter over the cast handlers and stores the converter's result in a property of
 * the base class. The V1 properties cast with "as", so a handler of another type shows up here as
 * null instead of throwing.
 */
using System;
using System.Resources;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.Config.Converter;
using DALNOVAN.Config.Converter.V1;
using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.ConfigBuilder.CPU.V1;
using SafetyDisplayConfigurator.XCAType;

namespace SolarDisplayConfigurator {
    /// <summary>
    /// XCARequester for the V1 CPU parameter set (CPU version below 2.04).
    /// </summary>
    internal class XCARequesterV1 : XCARequester {
        public XCARequesterV1(ResourceManager rmMessage) : base(rmMessage) {
        }

        /// <summary>
        /// CpuUserParams as V1 handler
        /// </summary>
        private XC4UserParamHandlerV1 CpuUserParamsV1 { get { return CpuUserParams as XC4UserParamHandlerV1; } }
        /// <summary>
        /// CpuAdminParams as V1 handler
        /// </summary>
        private XC4AdminParamHandlerV1 CpuAdminParamsV1 { get { return CpuAdminParams as XC4AdminParamHandlerV1; } }

        /// <summary>
        /// The null checks test the base properties, not the V1 casts, so a handler of the wrong
        /// type passes them and reaches the generator as null.
        /// </summary>
        protected override IXC4SettingsGenerator GetCpuParamsToReadGen() {
            if (CpuUserParams == null) {
                throw new ArgumentNullException("CpuUserParams");
            }
            if (CpuAdminParams == null) {
                throw new ArgumentNullException("CpuAdminParams");
            }
            // Display values are always read; standby parameters are read only when XCAChainDef
            // reports power saving as supported for the connected CPU version.
            return new ReadCpuParamsGenV1(CpuUserParamsV1, CpuAdminParamsV1) {
                ReadDispValues = true,
                ReadStandbyParams = XCAChainDef.IsPowerSavingModeSupported(DispDevice.VerCpu),
            };
        }

        protected override IXCADisplayTypeConverter GetDisplayTypeConverter() {
            // The third argument to the factory is passed as null here.
            return XCAFactory.GetDisplayTypeConverterV1(CpuUserParamsV1, CpuAdminParamsV1, null);
        }

        protected override bool CpuParamsToBrightness() {
            BrightnessParam param;
            BrightnessConverterV1 converter = new BrightnessConverterV1() { UserParams = this.CpuUserParamsV1 };
            // On failure Brightness keeps whatever it held before; RelayDevice, below, is cleared
            // instead.
            if (converter.ToBrightness(out param)) {
                Brightness = param;
                return true;
            }
            return false;
        }
        protected override bool CpuParamsToRelayDevice() {
            RelayDevice param;
            RelayDeviceConverterV1 converter = new RelayDeviceConverterV1() {
                UserParams = this.CpuUserParamsV1,
                AdminParams = this.CpuAdminParamsV1,
                DispData = this.DispData,
            };
            if (converter.ToRelayDevice(out param)) {
                this.RelayDevice = param;
                return true;
            }
            // Cleared so that a failed conversion leaves no relay device from an earlier read.
            this.RelayDevice = null;
            return false;
        }
        protected override void CpuParamsToTempSensor() {
            // Temperature and humidity come from the admin parameters only, so user parameters and
            // wizard data are left null.
            TempSensorConverterV1 converter = new TempSensorConverterV1() {
                AdminParams = this.CpuAdminParamsV1,
                UserParams = null,
                WizardData = null,
            };

            Temperature[] temp;
            // The return values are ignored; whatever arrays the converter assigns are stored,
            // even on failure.
            converter.ToTemperature(out temp);
            Humidity[] humidity;
            converter.ToHumidity(out humidity);

            this.TempValues = temp;
            this.HumidityValues = humidity;
        }
        protected override bool CpuParamsToTimeValue() {
            DateTimeValue param;
            TimeFieldConverterV1 converter = new TimeFieldConverterV1() {
                AdminParams = this.CpuAdminParamsV1,
                UserParams = null,
                WizardData = null,
            };
            if (converter.ToTimeValue(out param)) {
                this.TimeValue = param;
                return true;
            }
            // The out value is stored even on failure, so a failed read replaces the previous time
            // with whatever the converter assigned.
            this.TimeValue = param;
            return false;
        }
        protected override bool CpuParamsToDateValue() {
            DateTimeValue param;
            DateFieldConverterV1 converter = new DateFieldConverterV1() {
                AdminParams = this.CpuAdminParamsV1,
                UserParams = null,
                WizardData = null,
            };
            if (converter.ToDateValue(out param)) {
                this.DateValue = param;
                return true;
            }
            // As with the time, a failed read still overwrites DateValue with the converter's out
            // value.
            this.DateValue = param;
            return false;
        }
        protected override void CpuParamsToVerboseValues() {
            VerboseValue[] verbose;
            VerboseFieldConverterV1 converter = new VerboseFieldConverterV1() {
                AdminParams = this.CpuAdminParamsV1,
                UserParams = null,
                WizardData = null,
            };
            // The result of the conversion is ignored; the assigned array is stored in every case.
            converter.ToVerboseValue(out verbose);
            this.VerboseValues = verbose;
        }
        protected override void CpuParamsToIntensityValues() {
            IntensityValue[] param;
            IntensityConverterV1 converter = new IntensityConverterV1() {
                AdminParams = this.CpuAdminParamsV1,
                UserParams = null,
                WizardData = null,
            };
            converter.ToIntensity(out param);
            this.IntensityValues = param;
        }

        protected override bool CpuParamsToStandby() {
            StandbyParam param;
            StandbyConverterV1 converter = new StandbyConverterV1() { UserParams = this.CpuUserParamsV1 };
            // Standby is changed only on success; on failure the previous value stays.
            if (converter.ToStandby(out param)) {
                this.Standby = param;
                return true;
            }
            return false;
        }
    }
}
