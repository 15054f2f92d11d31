/*
 * Configures a device's CPU and ETH parts one after the other, each through its own channel and
 * its own sub-configurator. StartConfig selects every part that has both a channel and a command
 * list generator, builds a fresh configurator for it and sums their transaction counts. DoConfig
 * then walks a small state machine (Start, Prepare, Cpu, Eth, Finish), starting one part at a
 * time. When a part raises ConfigFinished, the matching handler adds that part's count to the
 * progress offset, merges its result and calls DoConfig to move on. ConfigResult keeps the first
 * non-success outcome, and ConfigFinished is raised on reaching Finish.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DALNOVAN.Config.Builder;
using DALNOVAN.Evaluation;

namespace DALNOVAN.IO
{

    public class XC4Configurator : IDisposable
    {
        /// <summary>
        /// States are visited in the order NextConfigState returns them; Prepare does no work and
        /// only leads on to the first selected part.
        /// </summary>
        private enum ConfigState
        {
            Start,          // Start for config process
            Prepare,        // Prepare config process
            Cpu,            // CPU configurator setup
            Eth,            // ETH configurator setup
            Finish          // Finished config process
        }
        private bool _disposed = false;
        private XC4CpuConfigurator _cpuConfigurator;
        private XC4EthConfigurator _ethConfigurator;
        /// <summary>
        /// The part running now, whose CurSequIndex feeds CurSequ; it is null before the first part
        /// starts and after Finish.
        /// </summary>
        private IXC4Configurator _curConfigurator;
        /// <summary>
        /// Bit flags for the parts selected by StartConfig, combined with |; NextConfigState tests
        /// them with &amp;.
        /// </summary>
        XC4ConfigTarget _configTarget;
        private ConfigState _configState;
        private XC4ConfigResult _configResult;
        /// <summary>
        /// Total transactions of all selected parts, summed once in StartConfig.
        /// </summary>
        private int _sequCount;
        /// <summary>
        /// Transactions of the parts that have already raised ConfigFinished; it is added to the
        /// current part's index to give overall progress.
        /// </summary>
        private int _sequOffset;
        private IComChannel _comChannelCpu;
        private IComChannel _comChannelEth;

        /// <summary>
        /// Timeout to wait for every Cpu response.
        /// </summary>
        /// <value>The timeout value.</value>
        public int RxTimeout { get; set; }

        /// <summary>
        /// Cpu CmdList generator.
        /// </summary>
        /// <value>
        /// The cpu commands list generator.
        /// </value>
        /// <seealso cref="XC4Configurator"/>
        public IXC4SettingsGenerator CpuCmdListGen { get; set; }

        /// <summary>
        /// Eth CmdList generator.
        /// </summary>
        /// <value>
        /// The eth commands list generator.
        /// </value>
        /// <seealso cref="XC4Configurator"/>
        public IXC4SettingsGenerator EthCmdListGen { get; set; }

        /// <summary>
        /// cpu parameter reader.
        /// </summary>
        /// <value>
        /// The cpu parameter reader.
        /// </value>
        /// <seealso cref="XC4Configurator"/>
        public XC4ParamReader CpuParamReader { get; set; }

        /// <summary>
        /// Eth parameter reader.
        /// </summary>
        /// <value>
        /// The eth parameter reader.
        /// </value>
        /// <seealso cref="XC4Configurator"/>
        public XC4ParamReader EthParamReader { get; set; }

        /// <summary>
        /// The <c>XC4ConfigMode</c> determines whether the new configuration will be stored permantly or temporarily.
        /// </summary>
        /// <value>
        /// The configuration mode.
        /// </value>
        public XC4ConfigMode ConfigMode { get; set; }

        public XC4ConfigTarget ConfigTarget
        {
            get
            {
                return this._configTarget;
            }
        }

        public XC4ConfigResult ConfigResult
        {
            get
            {
                return this._configResult;
            }
        }

        /// <summary>
        /// Gets the numbe rof send-receive transactions.
        /// </summary>
        /// <value>The number of send-receive transactions.</value>
        public int SequCount
        {
            get
            {
                return this._sequCount;
            }
        }

        /// <summary>
        /// Gets the current send/receive count.
        /// </summary>
        /// <value>the current send/receive count.</value>
        public int CurSequ
        {
            get
            {
                if (this._curConfigurator != null)
                {
                    // Example: the CPU part has finished with 10 transactions and the ETH part is
                    // at index 3, so the result is 10 + 3 = 13.
                    return this._curConfigurator.CurSequIndex + this._sequOffset;
                }
                else
                {
                    // Between parts and after Finish, only the counts of the finished parts are
                    // reported.
                    return this._sequOffset;

                }
            }
        }

        /// <summary>
        /// DALNOVAN CPU Error-List
        /// </summary>
        /// <value>The CPU error list.</value>
        /// <seealso cref="XC4Configurator"/>
        public List<XC4ConfigError> CpuErrList
        {
            get
            {
                if (_cpuConfigurator != null)
                {
                    return this._cpuConfigurator.ErrList;
                }
                // With no configurator, each call returns a new empty list, so items added to it
                // are not kept anywhere.
                return new List<XC4ConfigError>();
            }
        }

        /// <summary>
        /// DALNOVAN ETH Error-List
        /// </summary>
        /// <value>The ETH error list.</value>
        /// <seealso cref="XC4Configurator"/>
        public List<XC4ConfigError> EthErrList
        {
            get
            {
                if (_ethConfigurator != null)
                {
                    return this._ethConfigurator.ErrList;
                }
                return new List<XC4ConfigError>();
            }
        }

        /// <summary>
        /// DALNOVAN CPU ReadParamList
        /// </summary>
        /// <value>The cpu parameter list.</value>
        /// <seealso cref="XC4Configurator"/>
        public List<CmdInterface.XC4ReadParam> CpuParamList
        {
            get
            {
                if (_cpuConfigurator != null)
                {
                    return this._cpuConfigurator.ParamList;
                }
                return new List<CmdInterface.XC4ReadParam>();
            }
        }

        /// <summary>
        /// DALNOVAN ETH ReadParamList
        /// </summary>
        /// <value>The eth parameter list.</value>
        /// <seealso cref="XC4Configurator"/>
        public List<CmdInterface.XC4ReadParam> EthParamList
        {
            get
            {
                if (_ethConfigurator != null)
                {
                    return this._ethConfigurator.ParamList;
                }
                return new List<CmdInterface.XC4ReadParam>();
            }
        }

        /// <summary>
        /// Occurs when config finished.
        /// </summary>
        public event XC4ConfigFinishedEventHandler ConfigFinished;

        /// <summary>
        /// Initializes a new instance of the <see cref="XC4Configurator"/> class.
        /// </summary>
        /// <param name="comChannelCpu">The channel to communicate with the CPU.</param>
        /// <param name="comChannelEth">The channel to communicate with the ETH module.</param>
        public XC4Configurator(IComChannel comChannelCpu, IComChannel comChannelEth)
        {
            this._comChannelCpu = comChannelCpu;
            this._comChannelEth = comChannelEth;
            this.ConfigMode = XC4ConfigMode.Permanent;
            // RxTimeout is copied into each sub-configurator when it is created, so a change made
            // after StartConfig does not reach a part that is already running.
            RxTimeout = 5000;
        }

        /// <summary>
        /// Cleanup the XC4Configurator.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Only the sub-configurators are disposed; the two channels passed to the constructor are
        /// left open.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this._disposed && disposing)
            {
                if (this._cpuConfigurator != null)
                {
                    this._cpuConfigurator.Dispose();
                }
                
                if (this._ethConfigurator != null)
                {
                    this._ethConfigurator.Dispose();
                }

                this._disposed = true;
            }
        }

        /// <summary>
        /// Raises the <c>ConfigFinished</c> event.
        /// </summary>
        private void OnConfigFinished()
        {
            // The handler is copied to a local so that the null check and the call use the same
            // delegate.
            XC4ConfigFinishedEventHandler handler = this.ConfigFinished;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Starts the configuration process.
        /// </summary>
        public void StartConfig()
        {
            // Resets progress and the selected parts so that StartConfig can be called again for a
            // new run.
            this._curConfigurator = null;
            this._configTarget = XC4ConfigTarget.None;
            this._sequCount = 0;
            this._sequOffset = 0;

            // Clears read parameters left from a previous run; a part not selected this time keeps
            // its old configurator, so its ParamList ends up empty but its ErrList still holds the
            // old errors.
            if (this._cpuConfigurator != null)
            {
                this._cpuConfigurator.ParamList.Clear();
            }
            if (this._ethConfigurator != null)
            {
                this._ethConfigurator.ParamList.Clear();
            }

            // A part is selected only when both its channel and its generator are set, and its
            // SequCount is read right after creation, before it has started.
            if ((this._comChannelCpu != null) && (CpuCmdListGen != null) )
            {
                this.InitCpuConfigurator(CpuCmdListGen);
                this._configTarget = this._configTarget | XC4ConfigTarget.Cpu;
                this._sequCount = this._sequCount + this._cpuConfigurator.SequCount;
            }

            if ((this._comChannelEth != null) && (EthCmdListGen != null) )
            {
                this.InitEthConfigurator(EthCmdListGen);
                this._configTarget = this._configTarget | XC4ConfigTarget.Eth;
                this._sequCount = this._sequCount + this._ethConfigurator.SequCount;
            }
            // The result starts as Success so that SetConfigResult can record the first failure
            // that follows.
            this._configResult = XC4ConfigResult.Success;
            // With the state set to Start, the first DoConfig call moves to Prepare and then to
            // the first selected part.
            this._configState = ConfigState.Start;
            this.DoConfig();
        }

        private void InitCpuConfigurator(IXC4SettingsGenerator cmdListGen)
        {
            if (this._cpuConfigurator != null)
            {
                this._cpuConfigurator.Dispose();
            }
            this._cpuConfigurator = new XC4CpuConfigurator(this._comChannelCpu, this.CpuParamReader);
            // The handler is attached before Start so that the part's completion drives the next
            // step; the handler detaches itself when it runs.
            this._cpuConfigurator.ConfigFinished += new XC4ConfigFinishedEventHandler(this._cpuConfigurator_ConfigFinished);
            this._cpuConfigurator.CmdListGenerator = cmdListGen;
            this._cpuConfigurator.RxTimeout = this.RxTimeout;
        }

        private void InitEthConfigurator(IXC4SettingsGenerator cmdListGen)
        {
            if (this._ethConfigurator != null)
            {
                this._ethConfigurator.Dispose();
            }
            this._ethConfigurator = new XC4EthConfigurator(this._comChannelEth, this.EthParamReader);
            this._ethConfigurator.ConfigFinished += new XC4ConfigFinishedEventHandler(this._ethConfigurator_ConfigFinished);
            this._ethConfigurator.CmdListGenerator = cmdListGen;
            this._ethConfigurator.RxTimeout = this.RxTimeout;
        }

        private void DoConfig()
        {
            // DoConfig advances the state first and then acts on the new one, so each call moves
            // exactly one step.
            this._configState = this.NextConfigState();
            switch (this._configState)
            {
                // Prepare has nothing to do, so it recurses at once to reach Cpu, Eth or Finish.
                case ConfigState.Prepare:
                    DoConfig();
                    return;

                case ConfigState.Finish:
                    // Clearing the current part makes CurSequ report only the finished offset from
                    // here on.
                    this._curConfigurator = null;
                    this.OnConfigFinished();
                    return;

                case ConfigState.Cpu:
                    this._curConfigurator = this._cpuConfigurator;
                    // A successful Start leaves the part running; the run continues later in
                    // _cpuConfigurator_ConfigFinished. A failed Start records StartFailed and
                    // advances at once, and NextConfigState then goes straight to Finish.
                    if (this._cpuConfigurator.Start(this.ConfigMode) == false)
                    {
                        this._configResult = XC4ConfigResult.StartFailed;
                        DoConfig();
                        return;
                    }
                    // Returns without advancing; the state stays Cpu until the part's
                    // ConfigFinished handler calls DoConfig.
                    break;

                case ConfigState.Eth:
                    this._curConfigurator = this._ethConfigurator;
                    if (this._ethConfigurator.Start(this.ConfigMode) == false)
                    {
                        // Eth always moves to Finish next, so a failed start here ends the run
                        // with StartFailed, unless the CPU part has already failed.
                        this.SetConfigResult(XC4ConfigResult.StartFailed);
                        DoConfig();
                        return;
                    }
                    break;

                default:
                    throw new NotImplementedException("_configState");
            }
        }

        /// <summary>
        /// Example: with target Cpu|Eth the order is Start, Prepare, Cpu, Eth, Finish; with Eth
        /// only it is Start, Prepare, Eth, Finish; with None it is Start, Prepare, Finish.
        /// </summary>
        private ConfigState NextConfigState()
        {
            switch (this._configState)
            {
                case ConfigState.Start:
                    return ConfigState.Prepare;

                case ConfigState.Prepare:
                    {
                        if ((this._configTarget & XC4ConfigTarget.Cpu) > 0)
                        {
                            return ConfigState.Cpu;
                        }
                        if ((this._configTarget & XC4ConfigTarget.Eth) > 0)
                        {
                            return ConfigState.Eth;
                        }
                        return ConfigState.Finish;
                    }
                case ConfigState.Cpu:
                    {
                        // Only a CPU start failure skips the ETH part; a CPU ConfigFailed result
                        // still goes on to ETH.
                        if (this._configResult == XC4ConfigResult.StartFailed)
                        {
                            return ConfigState.Finish;
                        }
                        if ((this._configTarget & XC4ConfigTarget.Eth) > 0)
                        {
                            return ConfigState.Eth;
                        }
                        return ConfigState.Finish;
                    }

                case ConfigState.Eth:
                    return ConfigState.Finish;

                // Finish maps to itself, so a further DoConfig call lands on Finish again.
                case ConfigState.Finish:
                    return ConfigState.Finish;
            }
            throw new NotImplementedException("_configState");
        }

        private void _cpuConfigurator_ConfigFinished(object sender, EventArgs e)
        {
            // Detaching by a new delegate works because delegates to the same method on the same
            // instance compare equal, so later events from this part no longer drive the state
            // machine.
            this._cpuConfigurator.ConfigFinished -= new XC4ConfigFinishedEventHandler(this._cpuConfigurator_ConfigFinished);
            // The finished part's full count moves into the offset, so CurSequ stays continuous
            // when the next part starts again at index 0.
            this._sequOffset = this._sequOffset + this._cpuConfigurator.SequCount;
            XC4ConfigResult cpuResult = (this._cpuConfigurator.ConfigSuccess) ? XC4ConfigResult.Success : XC4ConfigResult.ConfigFailed;
            this.SetConfigResult(cpuResult);
            this.DoConfig();
        }

        private void _ethConfigurator_ConfigFinished(object sender, EventArgs e)
        {
            this._ethConfigurator.ConfigFinished -= new XC4ConfigFinishedEventHandler(this._ethConfigurator_ConfigFinished);
            this._sequOffset = this._sequOffset + this._ethConfigurator.SequCount;
            XC4ConfigResult ethResult = (this._ethConfigurator.ConfigSuccess) ? XC4ConfigResult.Success : XC4ConfigResult.ConfigFailed;
            this.SetConfigResult(ethResult);
            this.DoConfig();
        }

        /// <summary>
        /// Only the first non-success value is kept. Example: the CPU part ends with ConfigFailed,
        /// then the ETH part succeeds; the result stays ConfigFailed.
        /// </summary>
        private void SetConfigResult(XC4ConfigResult configResult)
        {
            if ( this._configResult == XC4ConfigResult.Success)
            {
                this._configResult = configResult;
            }
        }

    }
}
