using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.Config.Builder;
using DALNOVAN.Evaluation;

namespace DALNOVAN.IO
{
    public enum XC4ConfigResult
    {
        /// <summary>
        /// configuration success
        /// </summary>
        Success,
        /// <summary>
        /// configuration command start failure
        /// </summary>
        StartFailed,
        /// <summary>
        /// configuration based on sent cmd list failed
        /// </summary>
        ConfigFailed
    }
    public enum XC4ConfigErrCode
    {
        DeviceNotAvailable,
        CmdListErr,
        RxTimeOut,
        CmdErr
    }

    /// <summary>
    /// configuration mode for DALNOVAN configuration process
    /// Permanent - for Display configuration
    /// Volatile  - for reader configuration
    /// Permanent configuration process includes saving device settings in Flash memory additionaly.
    /// Thus settings are kept over device restarts.
    /// </summary>
    public enum XC4ConfigMode
    {
        /// <summary>
        /// Configuration of DALNOVAN Display
        /// </summary>
        Permanent,
        /// <summary>
        /// Configuration of DALNOVAN Coupler incl. Relay board and Threshold sensor board
        /// </summary>
        Volatile
    }

    /// <summary>
    /// Targets can be combined, for example Cpu | Eth gives 3.
    /// </summary>
    [Flags]
    public enum XC4ConfigTarget
    {
        None = 0,
        Cpu = 1,
        Eth = 2
    }

    public delegate void XC4ConfigFinishedEventHandler(object sender, EventArgs e);

    interface IXC4Configurator
    {
        event XC4ConfigFinishedEventHandler ConfigFinished;

        int RxTimeout { get; set; }
        /// <summary>
        /// Gets or sets DALNOVAN configuration generator
        /// 
        /// </summary>
        IXC4SettingsGenerator CmdListGenerator { get; set; }
        /// <summary>
        /// returns list of occured errors
        /// </summary>
        List<XC4ConfigError> ErrList { get; }
        /// <summary>
        /// returns true for configuration processed without errors, otherwise false
        /// </summary>
        bool ConfigSuccess { get; }
        /// <summary>
        /// returns number of commands of current configuration
        /// </summary>
        int SequCount { get; }
        /// <summary>
        /// returns current command number (0-based)
        /// </summary>
        int CurSequIndex { get; }
        List<XC4ReadParam> ParamList { get; }
        /// <summary>
        /// starts DALNOVAN configuration
        /// </summary>
        /// <param name="mode">configuration mode</param>
        /// <returns>true - configuration successfuly started. Otherwise false.   </returns>
        bool Start(XC4ConfigMode mode);
    }
}
