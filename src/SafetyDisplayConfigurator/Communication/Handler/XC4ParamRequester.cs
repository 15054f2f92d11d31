using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.CmdInterface.ETH;
using DALNOVAN.IO;
using DALNOVAN.AppData;
using DALNOVAN.Config.Builder;
using SafetyDisplayConfigurator.ConfigBuilder.CPU.V1;
using SafetyDisplayConfigurator.ConfigBuilder.CPU.V2;
using SafetyDisplayConfigurator.ConfigBuilder.ETH;
using SolarDisplayConfigurator;

namespace SafetyDisplayConfigurator.Communication.Handler {
    /// <summary>
    /// Sends command sequence to device to read DALNOVAN parameters.
    /// Reads and parses the response of the device.    
    /// </summary>
    internal class XC4ParamRequester {
        protected ResourceManager _rmMessage;
        protected List<XC4ReadParam> _readCpuCommandsResult;
        protected List<XC4ReadParam> _readEthCommandsResult;
        
        /// <summary>
        /// textbar text for TransmitDialog
        /// TransmitDialog.Text
        /// </summary>
        public string DlgTitle { get; set; }
        /// <summary>
        /// Timeout for suspending the configuration pattern request after sending a command
        /// XC4Configurator.RxTimeout
        /// </summary>       
        public int RxTimeoutMSec { get; set; }
        /// <summary>
        /// Display device object to configure
        /// </summary>        
        public DisplayDevice DispDevice { get; set; }

        /// <summary>
        /// XC4ParamHandler for CPU user parameters
        /// </summary>
        public XC4ParamHandler CpuUserParams { get; set; }
        /// <summary>
        /// XC4ParamHandler for CPU admin parameters
        /// </summary>
        public XC4ParamHandler CpuAdminParams { get; set; }
        /// <summary>
        /// XC4ParamHandler for ETH user parameters
        /// </summary>
        public EthModuleParamHandler EthUserParams { get; set; }

        /// <summary>
        /// Simulates a virtual DALNOVAN display configuration.
        /// This property has to be set to a meaningful value in derived classes
        /// </summary>
        protected VirtualDisplayParams VirtualDispParams { get; set; }

        /// <summary>
        /// The resource manager supplies all message box texts, so it is required up front.
        /// </summary>
        public XC4ParamRequester(ResourceManager rmMessage) {
            if (rmMessage == null) {
                throw new ArgumentNullException("rmMessage");
            }
            _rmMessage = rmMessage;

            DlgTitle = "";
        }

        /// <summary>
        /// Sends command sequence to device to read DALNOVAN parameters.
        /// Parses the response and delivers a result.    
        /// </summary>
        /// <returns>
        /// False - program execution has to end, 
        /// True - program execution can continue.</returns>
        public bool DoRequest() {
            if (DispDevice == null) {
                throw new ArgumentNullException("DispDevice");
            }

            // On a read failure the user has already been told inside RequestParams.
            if (RequestParams()) {
                // Virtual values are applied before logging so the log shows what the rest of the
                // program uses.
                if (DispDevice.Detection == DispDetectionType.Virtual) {
                    GetVirtualDisplayParams();
                }

                // Parameters are logged before evaluation, so they are saved even if evaluation
                // then fails.
                StoreXC4Parameter();

                bool success = true;

                if (!ProcessReadedParams()) {
                    MessageBox.Show(_rmMessage.GetString("strErrEvalCpuParams"),
                         _rmMessage.GetString("strAppName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    success = false;
                }
                return success;
            } else {
                return false;
            }          
        }

        /// <summary>
        /// Sends command sequence to device to read DALNOVAN parameters.
        /// Parses the response and delivers a result.    
        /// </summary>
        /// <returns>
        /// False - program execution has to end, 
        /// True - program execution can continue.</returns>
        private bool RequestParams() {
            // A new reader per request keeps results from earlier runs out.
            CpuEthParamReader reader = new CpuEthParamReader();
            reader.DlgTitle = DlgTitle;
            reader.RxTimeoutMSec = RxTimeoutMSec;

            reader.ComChannelCpu = DispDevice.GetComChannel(ComMode.Cpu);
            reader.ComChannelEth = DispDevice.GetComChannel(ComMode.Eth);

            reader.CpuUserParams = CpuUserParams;
            reader.CpuAdminParams = CpuAdminParams;
            reader.EthUserParams = EthUserParams;

            reader.ReadCpuParamsGen = GetCpuParamsToReadGen();
            reader.ReadEthParamsGen = GetEthParamsToReadGen();

            // Only StartFailed and ConfigFailed stop here; any other failed result falls through
            // and is treated as a successful read.
            if (!reader.Read()) {
                if (reader.Result == XC4ConfigResult.StartFailed) {
                    MessageBox.Show(_rmMessage.GetString("strErrDispConnect"),
                        _rmMessage.GetString("strAppName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                } else if (reader.Result == XC4ConfigResult.ConfigFailed) {
                    List<XC4ConfigError> allErrors = new List<XC4ConfigError>();
                    allErrors.AddRange(reader.CpuConfigError);
                    allErrors.AddRange(reader.EthConfigError);
                    // CPU and ETH errors are written into one log before the user sees the
                    // message.
                    DataExporter.StoreConfigError(WizardData.ERR_LOG_FILE_PATH, allErrors);
                    MessageBox.Show(_rmMessage.GetString("strErrReadCpuParams"),
                         _rmMessage.GetString("strAppName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            _readCpuCommandsResult = reader.ReadCpuCommandsResult;
            _readEthCommandsResult = reader.ReadEthCommandsResult;
            return true;
        }

        /// <summary>
        /// Store all XC4Parameters to Logfile
        /// </summary>
        private void StoreXC4Parameter() {
            // Missing handlers give empty arrays so the log call always gets a list.
            XC4Parameter[] cpuUserParameter = CpuUserParams != null ? CpuUserParams.GetAllParameter() : new XC4Parameter[] { };
            XC4Parameter[] cpuAdminParameter = CpuAdminParams != null ? CpuAdminParams.GetAllParameter() : new XC4Parameter[] { };
            XC4Parameter[] ethUserParameter = EthUserParams != null ? EthUserParams.GetAllParameter() : new XC4Parameter[] { };

            List<XC4Parameter> allParameter = new List<XC4Parameter>(cpuUserParameter);
            allParameter.AddRange(cpuAdminParameter);
            allParameter.AddRange(ethUserParameter);
            DataExporter.StoreXC4Params(WizardData.PARAM_LOG_FILE_PATH, allParameter);
        }

        /// <summary>
        /// Gets IXC4SettingsGenerator for CPU parameters to read
        /// </summary>
        /// <returns></returns>
        protected virtual IXC4SettingsGenerator GetCpuParamsToReadGen() {
            // Needs both handlers; without one no CPU command list is generated.
            if (CpuUserParams == null || CpuAdminParams == null) {
                return null;
            }
            // Screen contents are not requested by the base class.
            if (CpuUserParams is XC4UserParamHandlerV1) {
                return new ReadAllCpuParamsGenV1(CpuUserParams as XC4UserParamHandlerV1, CpuAdminParams as XC4AdminParamHandlerV1) { ReadDispValues = false, };
            }
            return new ReadAllCpuParamsGenV2(CpuUserParams as XC4UserParamHandlerV2, CpuAdminParams as XC4AdminParamHandlerV2) { ReadDispValues = false, };
        }
        /// <summary>
        /// Gets IXC4SettingsGenerator for ETH parameters to read
        /// </summary>
        /// <returns></returns>
        protected virtual IXC4SettingsGenerator GetEthParamsToReadGen() {
            if (EthUserParams == null) {
                return null;
            }
            return new ReadAllEthParamsGen(EthUserParams);
        }

        /// <summary>
        /// Will be called after device response parsing
        /// </summary>
        /// <returns></returns>
        protected virtual bool ProcessReadedParams() {
            return true;
        }
        /// <summary>
        /// Gets values for virtual display 
        /// </summary>
        protected virtual void GetVirtualDisplayParams() {
            // VirtualDispParams is null unless a derived class sets it, and then nothing happens.
            if (VirtualDispParams != null) {
                VirtualDispParams.CpuUserParams = CpuUserParams;
                VirtualDispParams.CpuAdminParams = CpuAdminParams;
                VirtualDispParams.EthUserParams = EthUserParams;
            }

            if (VirtualDispParams != null && CpuUserParams != null) {
                VirtualDispParams.GetCpuUserParams();
            }
            if (VirtualDispParams != null && CpuAdminParams != null) {
                VirtualDispParams.GetCpuAdminParams();
            }
            if (VirtualDispParams != null && EthUserParams != null) {
                VirtualDispParams.GetEthUserParams();
            }
        }        
    }
}
