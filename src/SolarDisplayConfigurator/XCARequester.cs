using System;
using System.Windows.Forms;
using System.Resources;
using DALNOVAN.AppData;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Evaluation;
using DALNOVAN.IO.AppData;
using DALNOVAN.Config.Builder;
using DALNOVAN.Config.Converter;
using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.Communication.Handler;
using SafetyDisplayConfigurator.ConfigBuilder.ETH;
using SafetyDisplayConfigurator.XCAType;

namespace SolarDisplayConfigurator {
    /// <summary>
    /// Sends command sequence to device to read XCA parameters.
    /// Reads and parses the response of the device.    
    /// XCARequesterV1 / XCARequesterV2 supply the read command generator and the converters of
    /// their CPU parameter set.
    /// </summary>
    internal abstract class XCARequester : XC4ParamRequester {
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
        public BrightnessParam Brightness { get; protected set; }
        /// <summary>
        /// Read only property; Null if read failed or not configured.
        /// </summary>
        public RelayDevice RelayDevice { get; protected set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public Temperature[] TempValues { get; protected set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public Humidity[] HumidityValues { get; protected set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public DateTimeValue TimeValue { get; protected set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public DateTimeValue DateValue { get; protected set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public VerboseValue[] VerboseValues { get; protected set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public IntensityValue[] IntensityValues { get; protected set; }
        /// <summary>
        /// Read only property; Null for a parameter set without external sensors.
        /// </summary>
        public Temperature[] TempValuesExt { get; protected set; }
        /// <summary>
        /// Read only property; Null for a parameter set without external sensors.
        /// </summary>
        public Humidity[] HumidityValuesExt { get; protected set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public NetworkParam Network { get; private set; }
        /// <summary>
        /// Read only property
        /// </summary>
        public StandbyParam Standby { get; protected set; }
        public XCARequester(ResourceManager rmMessage) : base(rmMessage) {
            // Virtual display values are set here so a virtually detected display gets XCA values.
            VirtualDispParams = new VirtualXCAParams();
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
            IXCADisplayTypeConverter converter = GetDisplayTypeConverter();
            if (converter.ToXCADisplayType(out type)) {
                Display = type;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the display type converter of the CPU parameter set (XCAFactory, by option)
        /// </summary>
        protected abstract IXCADisplayTypeConverter GetDisplayTypeConverter();
        protected abstract bool CpuParamsToBrightness();
        protected abstract bool CpuParamsToRelayDevice();
        /// <summary>
        /// Sets TempValues and HumidityValues (and TempValuesExt, HumidityValuesExt where the
        /// parameter set has external sensors).
        /// </summary>
        protected abstract void CpuParamsToTempSensor();
        protected abstract bool CpuParamsToTimeValue();
        protected abstract bool CpuParamsToDateValue();
        protected abstract void CpuParamsToVerboseValues();
        protected abstract void CpuParamsToIntensityValues();
        protected abstract bool CpuParamsToStandby();

        private bool EthParamsToNetParams() {
            NetworkParam param;
            NetworkConverter converter = new NetworkConverter() { EthUserParams = this.EthUserParams };
            if (converter.ToNetwork(out param)) {
                Network = param;
                return true;
            }
            return false;
        }
    }
}
