using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALNOVAN.Config.Builder;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.CmdInterface.ETH;
using DALNOVAN.IO;
using DALNOVAN.IO.AppData;
using DALNOVAN.Evaluation;

namespace SolarDisplayConfigurator {
    /// <summary>
    /// Wrapper class for DALNOVAN configuration process. read XC4ParamList's for CPU and ETH.
    /// </summary>
    internal class CpuEthParamReader {
        /// <summary>
        /// May stay null; InitConfigurator passes it on unchanged.
        /// </summary>
        private IXC4SettingsGenerator _readCpuParamsGen;
        private IXC4SettingsGenerator _readEthParamsGen;

        /// <summary>
        /// textbar text for TransmitDialog
        /// TransmitDialog.Text
        /// </summary>
        public string DlgTitle { get; set; }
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
        public XC4ParamHandler EthUserParams { get; set; }

        /// <summary>
        /// Channel for CPU-Parameter-IO
        /// </summary>
        public IComChannel ComChannelCpu { get; set; }
        /// <summary>
        /// Channel for ETH-Parameter-IO
        /// </summary>
        public IComChannel ComChannelEth { get; set; }
        /// <summary>
        /// Timeout for suspending the configuration pattern request after sending a command
        /// XC4Configurator.RxTimeout
        /// </summary>        
        public int RxTimeoutMSec { get; set; }
        /// <summary>
        /// IXC4SettingsGenerator for CPU parameters.
        /// must be set before execution of read procedure
        /// </summary>
        public IXC4SettingsGenerator ReadCpuParamsGen { get { return _readCpuParamsGen; } set { _readCpuParamsGen = value; } }
        /// <summary>
        /// IXC4SettingsGenerator for ETH parameters.
        /// must be set before execution of read procedure
        /// </summary>
        public IXC4SettingsGenerator ReadEthParamsGen { get { return _readEthParamsGen; } set { _readEthParamsGen = value; } }

        /// <summary>
        /// List of errors during configuration attempt for CPU
        /// </summary>
        public List<XC4ConfigError> CpuConfigError { get; private set; }
        /// <summary>
        /// List of errors during configuration attempt for ETH
        /// </summary>
        public List<XC4ConfigError> EthConfigError { get; private set; }
        /// <summary>
        /// Entire result of the configuration process
        /// </summary>
        public XC4ConfigResult Result { get; private set; }
        /// <summary>
        /// List of received response lines for CPU
        /// </summary>
        public List<XC4ReadParam> ReadCpuCommandsResult { get; private set; }
        /// <summary>
        /// List of received response lines for ETH
        /// </summary>
        public List<XC4ReadParam> ReadEthCommandsResult { get; private set; }

        /// <summary>
        /// 10000 ms is the default receive timeout; callers may override it before Read.
        /// </summary>
        public CpuEthParamReader() {
            DlgTitle = "";
            RxTimeoutMSec = 10000;
            Reset();
        }

        /// <summary>
        /// Read parameters from device
        /// </summary>
        /// <returns>true - configuration was successfully</returns>
        public bool Read() {
            // Results from a previous call are discarded so each Read reports only its own run.
            Reset();

            XC4Configurator configurator = InitConfigurator();

            TransmitDialog td = new TransmitDialog();
            if (DlgTitle != String.Empty) {
                td.Text = DlgTitle;
            }
            td.Configurator = configurator;
            // Modal: the transfer runs inside the dialog and this call returns only after it ends.
            td.ShowDialog();

            // Parameter handlers are filled even when the run failed, with whatever responses
            // arrived.
            CpuResponseToParamHandler(configurator.CpuParamList);
            EthResponseToParamHandler(configurator.EthParamList);

            bool success = true;
            Result = configurator.ConfigResult;
            // Error lists are copied only on failure; on success they stay the empty lists from
            // Reset.
            if (Result != XC4ConfigResult.Success) {
                CpuConfigError = configurator.CpuErrList;
                EthConfigError = configurator.EthErrList;
                if (Result == XC4ConfigResult.StartFailed) {
                    success = false;
                } else if (Result == XC4ConfigResult.ConfigFailed) {
                    // A config failure counts as success when every CPU error is a show-command
                    // list error; ETH errors are not checked here.
                    if (IsRealCpuError(CpuConfigError)) {
                        success = false;
                    }
                } else {
                    success = false;
                }
            }

            td.Close();
            configurator.Dispose();
            return success;
        }

        private void Reset() {
            ReadCpuCommandsResult = new List<XC4ReadParam>();
            ReadEthCommandsResult = new List<XC4ReadParam>();

            CpuConfigError = new List<XC4ConfigError>();
            EthConfigError = new List<XC4ConfigError>();
            Result = XC4ConfigResult.Success;
        }

        /// <summary>
        /// init configurator for communication with device
        /// </summary>
        /// <returns>ready to use configurator class</returns>
        private XC4Configurator InitConfigurator() {
            XC4Configurator configurator = new XC4Configurator(ComChannelCpu, ComChannelEth);

            // Volatile mode is set for this read-only run.
            configurator.ConfigMode = XC4ConfigMode.Volatile;
            configurator.RxTimeout = RxTimeoutMSec;
            // Only responses to these commands are collected for the CPU; the ETH side only to get
            // and version.
            configurator.CpuParamReader = new XC4ParamReader(
                new string[] {
                    XC4CpuCmdList.cmdGet.Name, 
                    XC4CpuCmdList.cmdSys.Name,
                    XC4CpuCmdList.cmdShow.Name,
                    XC4CpuCmdList.cmdTime.Name,
                    XC4CpuCmdList.cmdDate.Name,
                    XC4CpuCmdList.cmdVersion.Name
                }
            );
            configurator.EthParamReader = new XC4ParamReader(
                new string[] { 
                    XC4EthCmdList.cmdGet.Name ,
                    XC4EthCmdList.cmdVersion.Name
                }
            );
            configurator.CpuCmdListGen = ReadCpuParamsGen;
            configurator.EthCmdListGen = ReadEthParamsGen;

            return configurator;
        }

        private bool IsRealCpuError(List<XC4ConfigError> errList) {
            if (errList == null) {
                return false;
            }
            // The first error that is not an ignorable one makes the whole list a real error.
            foreach (XC4ConfigError error in errList) {
                if (error.ErrCode != XC4ConfigErrCode.CmdListErr) {
                    return true;
                } else {
                    // Ignore display value errors
                    if (error.Cmd.IndexOf(XC4CpuCmdList.cmdShow.Name, 0) != 0) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// get responses go into user parameters, sys responses into admin parameters, and
        /// everything else is kept in ReadCpuCommandsResult for later parsing.
        /// </summary>
        private void CpuResponseToParamHandler(List<XC4ReadParam> readParamList) {
            if (readParamList == null) {
                throw new ArgumentNullException("readParamList");
            }
            XC4Parameter param;
            foreach (XC4ReadParam tmpRead in readParamList) {
                if (tmpRead.ReadCmd == XC4CpuCmdList.cmdGet.Name) {
                    if (CpuUserParams != null) {
                        param = CpuUserParams.GetParamByName(tmpRead.Name);
                        if (param != null) {
                            // Names with no matching parameter are dropped silently.
                            param.Value = tmpRead.Value;
                        }
                    }
                } else if (tmpRead.ReadCmd == XC4CpuCmdList.cmdSys.Name) {
                    if (CpuAdminParams != null) {
                        // for XC4AdminParamHandler combine tmpRead.ReadCmd and tmpRead.Name to use GetParamByName
                        string name = XC4CpuCmdList.cmdSys.Name + "." + tmpRead.Name;
                        param = CpuAdminParams.GetParamByName(name);
                        if (param != null) {
                            param.Value = tmpRead.Value;
                        }
                    }
               } else {
                    ReadCpuCommandsResult.Add(tmpRead);
                }                
            }
            if (CpuUserParams != null) {
                // Trace runs after all values are assigned so it records the final state.
                CpuUserParams.Trace();
            }
            if (CpuAdminParams != null) {
                CpuAdminParams.Trace();
            }
        }

        /// <summary>
        /// Same split as on the CPU side: get responses into EthUserParams, all others kept in
        /// ReadEthCommandsResult.
        /// </summary>
        private void EthResponseToParamHandler(List<XC4ReadParam> readParamList) {
            if (readParamList == null) {
                throw new ArgumentNullException("readParamList");
            }
            XC4Parameter param;
            foreach (XC4ReadParam tmpRead in readParamList) {
                if (tmpRead.ReadCmd == XC4EthCmdList.cmdGet.Name) {
                    if (EthUserParams != null) {
                        param = EthUserParams.GetParamByName(tmpRead.Name);
                        if (param != null) {
                            param.Value = tmpRead.Value;
                        }
                    }
                } else {
                    ReadEthCommandsResult.Add(tmpRead);
                }
            }
            if (EthUserParams != null) {
                EthUserParams.Trace();
            }
        }
    }
}
