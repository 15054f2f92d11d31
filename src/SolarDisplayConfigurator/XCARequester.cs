using System;
using System.Windows.Forms;
using System.Resources;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO.Evaluation;
using DALNOVAN.IO.AppData;
using DALNOVAN.Settings.Builder;
using SafetyDisplayConfigurator;

namespace SolarDisplayConfigurator {
    /// <summary>
    /// Sends command sequence to device to read XCA parameters.
    /// Reads and parses the response of the device.    
    /// </summary>
    internal class XCARequester : XC4ParamRequester {
        /// <summary>
        /// Read only property
        /// </summary>
        public DisplayData DispData { get; private set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public XCADisplayType Display { get; private set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public BrightnessParam Brightness { get; private set; }
        /// <summary>
        /// Read only property; Null if read failed or not configured.
        /// </summary>
        public RelayDevice RelayDevice { get; private set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public Temperature[] TempValues { get; private set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public Humidity[] HumidityValues { get; private set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public DateTimeValue TimeValue { get; private set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public DateTimeValue DateValue { get; private set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public VerboseValue[] VerboseValues { get; private set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public IntensityValue[] IntensityValues { get; private set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public NetworkParam Network { get; private set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public StandbyParam Standby { get; private set; }
        public XCARequester(ResourceManager rmMessage) : base(rmMessage) {
            // Virtual display values are set here so a virtually detected display gets XCA values.
            VirtualDispParams = new VirtualXCAParams();
        }

        protected override IXC4SettingsGenerator GetCpuParamsToReadGen() {
            // Unlike the base class, missing CPU handlers are an error here, not a skipped read.
            if (CpuUserParams == null) {
                throw new ArgumentNullException("CpuUserParams");
            }
            if (CpuAdminParams == null) {
                throw new ArgumentNullException("CpuAdminParams");
            }
            return new ReadCpuParamsGen(CpuUserParams, CpuAdminParams) {
                ReadDispValues = true,
                ReadStandbyParams = XCAChainDef.IsPowerSavingModeSupported(DispDevice.VerCpu),
            };
        }
        protected override IXC4SettingsGenerator GetEthParamsToReadGen() {
            if (EthUserParams == null) {
                return null;
            }
            return new ReadEthNetworkParamsGen(EthUserParams);
        }

        protected override bool ProcessReadedParams() {
            // Runs first because CpuParamsToRelayDevice reads DispData.
            DispValuesToDispData();

            bool success = true;

            if (!CpuParamsToDisplay()) {
                success = false;
            }

            if (!CpuParamsToBrightness()) {
                success = false;
            }

            // No ETH handler means no network read, and Network stays unset without counting as a
            // failure.
            if (EthUserParams != null) {
                if (!EthParamsToNetParams()) {
                    success = false;
                }
            }

            // Must match the check in GetCpuParamsToReadGen, or standby is evaluated on values
            // never read.
            if (XCAChainDef.IsPowerSavingModeSupported(DispDevice.VerCpu)) {
                if (!CpuParamsToStandby()) {
                    success = false;
                }
            }

            // These conversions do not affect the result; failure just leaves the matching
            // property null or default.
            CpuParamsToRelayDevice();
            CpuParamsToTempSensor();
            CpuParamsToTimeValue();
            CpuParamsToDateValue();
            CpuParamsToVerboseValues();
            CpuParamsToIntensityValues();

            return success;
        }

        private void DispValuesToDispData() {
            if (_readCpuCommandsResult == null) {
                throw new InvalidOperationException("readCpuCommandsResult == null");
            }
            // Ten lines; show responses with a line number outside 0 to 9 are dropped by
            // DisplayData.Add.
            this.DispData = new DisplayData(10);

            XC4ShowOutParamParser p = new XC4ShowOutParamParser();
            foreach (XC4ReadParam tmpRead in _readCpuCommandsResult) {
                if (tmpRead.ReadCmd == XC4CpuCmdList.cmdShow.Name) {
                    // Unparsable show responses are skipped; a later response for the same line
                    // overwrites the earlier one.
                    if (p.Parse(tmpRead)) {
                        this.DispData.Add(p.LineNb, p.LineData);
                    }
                }
            }
        }

        private bool CpuParamsToDisplay() {
            XCADisplayType type;
            TypeTransformer tt = XCAOptionHandler.GetDisplayTypeConverter(CpuUserParams, CpuAdminParams, null);
            if (tt.ToXCADisplayType(out type)) {
                Display = type;
                return true;
            }
            return false;
        }

        private bool CpuParamsToBrightness() {
            BrightnessParam param;
            BrightnessConverter converter = new BrightnessConverter() { UserParams = this.CpuUserParams };
            if (converter.ToBrightness(out param)) {
                Brightness = param;
                return true;
            }
            return false;
        }
        private bool CpuParamsToRelayDevice() {
            RelayDevice param;
            RelayDeviceConverter converter = new RelayDeviceConverter() {
                UserParams = this.CpuUserParams,
                AdminParams = this.CpuAdminParams,
                DispData = this.DispData,
            };
            if (converter.ToRelayDevice(out param)) {
                this.RelayDevice = param;
                return true;
            }
            // Cleared so an older device from a previous call does not remain.
            this.RelayDevice = null;
            return false;
        }
        private void CpuParamsToTempSensor() {
            TempSensorConverter converter = new TempSensorConverter() {
                AdminParams = this.CpuAdminParams,
                UserParams = null,
                WizardData = null,
            };

            Temperature[] temp;
            converter.ToTemperature(out temp);
            Humidity[] humidity;
            converter.ToHumidity(out humidity);

            this.TempValues = temp;
            this.HumidityValues = humidity;
        }
        private bool CpuParamsToTimeValue() {
            DateTimeValue param;
            TimeFieldConverter converter = new TimeFieldConverter() {
                AdminParams = this.CpuAdminParams,
                UserParams = null,
                WizardData = null,
            };
            if (converter.ToTimeValue(out param)) {
                this.TimeValue = param;
                return true;
            }
            // The converter's output is kept even on failure.
            this.TimeValue = param;
            return false;
        }
        private bool CpuParamsToDateValue() {
            DateTimeValue param;
            DateFieldConverter converter = new DateFieldConverter() {
                AdminParams = this.CpuAdminParams,
                UserParams = null,
                WizardData = null,
            };
            if (converter.ToDateValue(out param)) {
                this.DateValue = param;
                return true;
            }
            this.DateValue = param;
            return false;
        }
        private void CpuParamsToVerboseValues() {
            VerboseValue[] verbose;
            VerboseFieldConverter converter = new VerboseFieldConverter() {
                AdminParams = this.CpuAdminParams,
                UserParams = null,
                WizardData = null,
            };
            converter.ToVerboseValue(out verbose);
            this.VerboseValues = verbose;
        }
        private void CpuParamsToIntensityValues() {
            IntensityValue[] param;
            IntensityConverter converter = new IntensityConverter() {
                AdminParams = this.CpuAdminParams,
                UserParams = null,
                WizardData = null,
            };
            converter.ToIntensity(out param);
            this.IntensityValues = param;
        }

        private bool EthParamsToNetParams() {
            NetworkParam param;
            NetworkConverter converter = new NetworkConverter() { EthUserParams = this.EthUserParams };
            if (converter.ToNetwork(out param)) {
                Network = param;
                return true;
            }
            return false;
        }

        private bool CpuParamsToStandby() {
            StandbyParam param;
            StandbyConverter converter = new StandbyConverter() { UserParams = this.CpuUserParams };
            if (converter.ToStandby(out param)) {
                this.Standby = param;
                return true;
            }
            return false;
        }
    }
}
