/*
 * Runs a configuration dialogue with an XC4 CPU over an IComChannel as a state machine. Start
 * connects and sends the first state's command. Each successful end-of-transmission event then
 * advances NextConfigState and lets DoConfig load the next command and its expected response
 * terminators into the shared ComSource. Responses reach ResponseReceived through that ComSource,
 * where parsed errors go to ErrList and read-back parameters to ParamList. A one-shot receive
 * timer, armed on the first incoming data and stopped on each complete response, ends a stalled
 * run; a run ends through Terminate, which raises ConfigFinished on a thread-pool thread and
 * disconnects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DALNOVAN.Config.Builder;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Evaluation;

namespace DALNOVAN.IO
{
    public class XC4CpuConfigurator : IDisposable, IXC4Configurator
    {
        /// <summary>
        /// Equals the number of states that each send one fixed command (MonitorOn, EchoOff,
        /// AdminOff, PrefixOff, SaveOn, EchoOn, MonitorOff, Terminate). SequCount adds the
        /// generated list's size to it.
        /// </summary>
        private const int CMD_SEQU_COUNT = 8;

        private bool _disposed = false;
        private IComChannel _comChannel;
        private ComSource _comSource;
        /// <summary>
        /// Set by Start and cleared only in OnConfigFinished, so a second Start while a run is
        /// active returns false.
        /// </summary>
        private bool _configRunning = false;
        private ConfigState _configState;
        /// <summary>
        /// Whether the current state's reply was acceptable. _comChannel_Eot reads it for Config
        /// and SaveOn to decide whether the restart step is still allowed.
        /// </summary>
        private bool _responseValid = false;
        /// <summary>
        /// _terminate, _save and _monitorOff are set by SetConfigMode; _terminate can also be
        /// cleared mid-run, which makes NextConfigState skip the Terminate step.
        /// </summary>
        private bool _terminate = false;
        private bool _save = false;
        private bool _monitorOff = false;
        private XC4ParamReader _paramReader;

        private Timer _timerRxTimeout;
        /// <summary>
        /// Keeps Rx events from re-arming the timer, so the timeout counts from the first received
        /// data of a response rather than the latest.
        /// </summary>
        private bool _rxTimeoutRunning = false;

        /// <summary>
        /// Counts MonitorOn receive timeouts: the first one triggers a retry, the second ends the
        /// run.
        /// </summary>
        private int _switchMonitorOnCount = 0;

        /// <summary>
        /// Progress accumulated from finished transmissions. The public CurSequIndex adds the
        /// channel's own position within the transmission in flight.
        /// </summary>
        private int _curSequIndex;

        private List<XC4ConfigError> _errList = new List<XC4ConfigError>();
        private XC4ErrorParser _errParser = new XC4ErrorParser();

        private List<XC4ReadParam> _xc4ParamList = new List<XC4ReadParam>();

        public event XC4ConfigFinishedEventHandler ConfigFinished;

        private IXC4SettingsGenerator _cmdListGen;
        /// <summary>
        /// Milliseconds the receive timer waits, from the first Rx event, for a complete response;
        /// 5000 unless changed.
        /// </summary>
        public int RxTimeout { get; set; }

        #region Construction

        public XC4CpuConfigurator(IComChannel comChannel, XC4ParamReader paramReader)
        {
            if (comChannel == null)
            {
                throw new ArgumentNullException("comChannel");
            }
            _paramReader = paramReader;

            RxTimeout = 5000;
            // The Tx terminator stays fixed. The Rx terminators and command list are placeholders
            // that each state helper replaces before transmitting, and the back-reference routes
            // responses to ResponseReceived.
            _comSource = new ComSource("\r\n"
                                      , new string[] { "" }
                                      , new List<ComSourceItem>()
                                      , this
                                      );

            _comChannel = comChannel;
            // The same three handlers are removed again in Dispose.
            _comChannel.Rx += new ComChannelRxEventHandler(_comChannel_Rx);
            _comChannel.Eot += new ComChannelEotEventHandler(_comChannel_Eot);
            _comChannel.ReportError += new ComChannelErrorEventHandler(_comChannel_ReportError);

            //
            //  RxTimeout timer

            _timerRxTimeout = new Timer(new TimerCallback(RxTimeoutHandler));
        }

        #endregion Construction

        #region Properties

        public IXC4SettingsGenerator CmdListGenerator
        {
            get
            {
                return _cmdListGen;
            }

            set
            {
                _cmdListGen = value;
                // An empty list is generated right away so SequCount can include its length; 5
                // generated commands give 8 + 5 = 13. A null generator gives 8, but Start then
                // throws.
                if (_cmdListGen != null && _cmdListGen.CmdList.Count == 0)
                {
                    _cmdListGen.Generate();
                }
                SequCount = CMD_SEQU_COUNT + (_cmdListGen == null ? 0 : _cmdListGen.CmdList.Count);
            }
        }

        public List<XC4ConfigError> ErrList
        {
            get
            {
                return _errList;
            }
        }

        public bool ConfigSuccess
        {
            get
            {
                // True when no error has been recorded since the last Start, and also before any
                // run, since the list starts empty.
                return (_errList.Count() == 0);
            }
        }

        public int SequCount { get; private set; }

        public int CurSequIndex
        {
            get
            {
                if (_comChannel != null)
                {
                    // Adds the channel's position inside the running transmission, so the value
                    // also moves while the command list is being sent.
                    return _curSequIndex + _comChannel.CurSequIndex;
                }
                return _curSequIndex;
            }
            
            private set
            {
                _curSequIndex = value;
            }
        }

        public List<XC4ReadParam> ParamList
        {
            get
            {
                return _xc4ParamList;
            }
        }

        #endregion Properties

        #region IXC4Config

        /// <summary>
        /// Throws when no generator is set. Returns false if a run is already active or the channel
        /// fails to connect. Otherwise it resets errors, parameters, progress and the MonitorOn
        /// retry counter before the first command is sent.
        /// </summary>
        public bool Start(XC4ConfigMode mode)
        {
            if (CmdListGenerator == null)
            {
                throw new ArgumentNullException("CmdListGenerator");
            }

            if (_configRunning)
            {
                return false;
            }

            // Start processing
            _configRunning = true;
            SetConfigMode(mode);
            _errList.Clear();
            _xc4ParamList.Clear();
            CurSequIndex = 0;
            _switchMonitorOnCount = 0;

            // first state is MonitorOn
            _configState = ConfigState.MonitorOn;

            // The channel gets this configurator's ComSource before connecting. On a failed
            // connect the running flag is reset so Start can be called again.
            _comChannel.ComSource = _comSource;
            if (!_comChannel.Connect())
            {
                _configRunning = false;
                return false;
            }

            // Only the MonitorOn command is sent here; every later step is driven from
            // _comChannel_Eot.
            DoConfig();
            return true;
        }

        /// <summary>
        /// Permanent saves and terminates with a restart command but stays in monitor mode; Volatile
        /// neither saves nor terminates and leaves monitor mode instead.
        /// </summary>
        private void SetConfigMode(XC4ConfigMode mode)
        {
            switch (mode)
            {
                case XC4ConfigMode.Permanent:
                    _terminate = true;
                    _save = true;
                    _monitorOff = false;
                    break;
                case XC4ConfigMode.Volatile:
                    _terminate = false;
                    _save = false;
                    _monitorOff = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        #endregion IXC4Config

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        ///     Dispose method
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // A second call does nothing once _disposed is set. Handlers are removed before
            // Disconnect, so channel events raised while disconnecting no longer reach this
            // instance.
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_comChannel != null)
                    {
                        _comChannel.Rx -= _comChannel_Rx;
                        _comChannel.Eot -= _comChannel_Eot;
                        _comChannel.ReportError -= _comChannel_ReportError;
                        _comChannel.Disconnect();
                    }
                    if (_timerRxTimeout != null)
                    {
                        _timerRxTimeout.Dispose();
                    }

                    _disposed = true;
                }
            }
        }



        #endregion IDisposable

        #region Confguration

        private void DoConfig()
        {
            // Cleared before every step and set again by ResponseReceived. Only Config starts out
            // valid, and it is cleared there when an error is parsed.
            _responseValid = false;

            // Each branch first loads ComSource with that step's command and terminators, then
            // starts the transmission whose end arrives in _comChannel_Eot.
            if (_configState == ConfigState.MonitorOn)
            {
                XC4CpuMonitorOn();
                _comChannel.StartTransmission();
            }
            else if (_configState == ConfigState.EchoOff)
            {
                XC4CpuEchoOff();
                _comChannel.StartTransmission();
            }
            else if (_configState == ConfigState.AdminOff)
            {
                XC4CpuAdminOff();
                _comChannel.StartTransmission();
            }
            else if (_configState == ConfigState.PrefixOff)
            {
                XC4CpuPrefixOff();
                _comChannel.StartTransmission();
            }
            else if (_configState == ConfigState.Config)
            {
                _responseValid = true;
                XC4Config();
                _comChannel.StartTransmission();
            }
            else if (_configState == ConfigState.SaveOn)
            {
                XC4CpuSaveOn();
                _comChannel.StartTransmission();
            }
            else if (_configState == ConfigState.EchoOn)
            {
                XC4CpuEchoOn();
                _comChannel.StartTransmission();
            }
            else if (_configState == ConfigState.MonitorOff)
            {
                XC4CpuMonitorOff();
                _comChannel.StartTransmission();
            }
            else if (_configState == ConfigState.Terminate)
            {
                XC4CpuTerminate();
                _comChannel.StartTransmission();
            }
            else if (_configState == ConfigState.Finish)
            {
                // Finish sends nothing and ends the run.
                Terminate();
            }
            else
            {
                throw new ArgumentOutOfRangeException("_configState");
            }
        }

        /// <summary>
        /// ConfigFinished is raised from a thread-pool work item rather than on the calling thread.
        /// The channel is disconnected right after queuing, so handlers may run before or after
        /// Disconnect returns.
        /// </summary>
        private void Terminate()
        {
            ThreadPool.QueueUserWorkItem(OnConfigFinishedEx);
            _comChannel.Disconnect();
        }

        private void ResponseReceived(string response, string cmd)
        {
            // Called by ComSource for every complete response; the receive timer is stopped first
            // so it can be re-armed by the next response's data.
            StopRxTimeout();

            // For MonitorOn any reply counts as valid.
            if (_configState == ConfigState.MonitorOn)
            {
                _responseValid = true;
            }
            else if (_configState == ConfigState.Config)
            {
                // An error parsed from the reply to a listed command is recorded under that
                // command and marks the list invalid. Otherwise the reply is offered to the
                // parameter reader, if one was given, and the parsed parameter is kept.
                if (_errParser.Parse(response))
                {
                    _responseValid = false;
                    AddError(XC4ConfigErrCode.CmdListErr, cmd, _errParser.Error);
                }
                else if (_paramReader != null)
                {
                    if (_paramReader.Parse(cmd, response))
                    {
                        _xc4ParamList.Add(_paramReader.Param);
                    }
                }
            }
            else if (_configState == ConfigState.SaveOn
                   || _configState == ConfigState.Terminate
                   || _configState == ConfigState.AdminOff
                   || _configState == ConfigState.PrefixOff
                   || _configState == ConfigState.MonitorOff)
            {
                _responseValid = true;
                if (_errParser.Parse(response))
                {
                    _responseValid = false;
                    AddError(XC4ConfigErrCode.CmdErr, cmd, _errParser.Error);
                }
            }
            else if (_configState == ConfigState.EchoOff
                   || _configState == ConfigState.EchoOn)
            {
                _responseValid = true;
            }
        }
        #endregion Confguration

        #region Com event handlers

        private void _comChannel_Eot(object sender, ComChannelEotResultEventArgs e)
        {
            // A failed transmission records DeviceNotAvailable and ends the run at once, without
            // advancing the state.
            if (e.Result != ComEotResult.Success)
            {
                AddError(XC4ConfigErrCode.DeviceNotAvailable
                        , "ComChannel transmission finished."
                        , e.Result.ToString()
                        );
                Terminate();
                return;
            }

            // A rejected command list or an unacknowledged save clears _terminate, so in Permanent
            // mode the Terminate step after EchoOn is skipped.
            if (!_responseValid)
            {
                if (_configState == ConfigState.Config || _configState == ConfigState.SaveOn)
                {
                    _terminate = false;
                    // Exit request was not acknowledged
                }
            }

            // comChannel sequcount + state sequcount

            CurSequIndex += (_comChannel.SequCount);
            
            // The state advances and the next command is sent. A clean Permanent run goes
            // MonitorOn, EchoOff, AdminOff, PrefixOff, Config, SaveOn, EchoOn, Terminate, Finish.
            // A clean Volatile run goes from Config to EchoOn, MonitorOff, Finish.
            NextConfigState();
            DoConfig();
        }

        private void _comChannel_Rx(object sender, EventArgs e)
        {
            // Only the first Rx event after the timer was stopped arms it; later Rx events before
            // the response completes do not extend it.
            if (!_rxTimeoutRunning)
            {
                TriggerRxTimeout();
            }
        }

        private void _comChannel_ReportError(object sender, ComChannelErrorEventArgs e)
        {
            // Only receive timeouts are handled; other channel errors are ignored here. Each step
            // records an RxTimeOut error labelled with its name.
            if (e.Error == ComError.RxTimeOut)
            {
                if (_configState == ConfigState.MonitorOn)
                {
                    // With the counter at 0 the state becomes RetryMonitorOn and the counter 1.
                    // NextConfigState maps that back to MonitorOn, so the monitor command is sent
                    // again on the next Eot. With the counter at 1 the state becomes Finish and
                    // DeviceNotAvailable is recorded.
                    if (_switchMonitorOnCount <= 0)
                    {
                        _switchMonitorOnCount ++;
                        _configState = ConfigState.RetryMonitorOn;
                    }
                    else
                    {
                        _configState = ConfigState.Finish;
                        AddError(XC4ConfigErrCode.DeviceNotAvailable
                                , "Enter Monitor failed"
                                , e.Message);
                    }
                }
                else if (_configState == ConfigState.Config)
                {
                    // A timeout on the command list or on save clears _terminate, so no restart
                    // command is sent later.
                    _terminate = false;
                    AddError(XC4ConfigErrCode.RxTimeOut
                            , "CpuCmdList"
                            , e.Message);
                }
                else if (_configState == ConfigState.SaveOn)
                {
                    _terminate = false;
                    AddError(XC4ConfigErrCode.RxTimeOut
                            , "SaveOn"
                            , e.Message);
                }
                else if (_configState == ConfigState.Terminate)
                {
                    AddError(XC4ConfigErrCode.RxTimeOut
                            , "Terminate"
                            , e.Message);
                }
                else if (_configState == ConfigState.MonitorOff)
                {
                    AddError(XC4ConfigErrCode.RxTimeOut
                            , "MonitorOff"
                            , e.Message);
                }
                else if (_configState == ConfigState.AdminOff)
                {
                    AddError(XC4ConfigErrCode.RxTimeOut
                            , "AdminOff"
                            , e.Message);
                }
                else if (_configState == ConfigState.EchoOff)
                {
                    AddError(XC4ConfigErrCode.RxTimeOut
                            , "EchoOff"
                            , e.Message);
                }
                else if (_configState == ConfigState.EchoOn)
                {
                    AddError(XC4ConfigErrCode.RxTimeOut
                            , "EchoOn"
                            , e.Message);
                }
            }
        }

        #endregion Com event handlers

        #region Helper methods

        /// <summary>
        /// Steps in sending order. RetryMonitorOn is entered only from a MonitorOn receive timeout.
        /// </summary>
        enum ConfigState
        {
            MonitorOn,
            EchoOff,
            AdminOff,
            PrefixOff,
            Config,
            SaveOn,
            EchoOn,
            MonitorOff,
            Terminate,
            Finish,
            RetryMonitorOn
        }

        /// <summary>
        /// After Config, Permanent goes to SaveOn and Volatile to EchoOn. After EchoOn, Volatile
        /// goes to MonitorOff, and Permanent goes to Terminate unless _terminate was cleared.
        /// Finish and anything unexpected stay at Finish, so DoConfig ends the run.
        /// </summary>
        private void NextConfigState()
        {
            switch (_configState)
            {
                case ConfigState.MonitorOn:
                    _configState = ConfigState.EchoOff;
                    break;
                case ConfigState.EchoOff:
                    _configState = ConfigState.AdminOff;
                    break;
                case ConfigState.AdminOff:
                    _configState = ConfigState.PrefixOff;
                    break;
                case ConfigState.PrefixOff:
                    _configState = ConfigState.Config;
                    break;
                case ConfigState.Config:
                    _configState = _save ? ConfigState.SaveOn : ConfigState.EchoOn;
                    break;
                case ConfigState.SaveOn:
                    _configState = ConfigState.EchoOn;
                    break;
                case ConfigState.EchoOn:
                    if (_monitorOff)
                    {
                        _configState = ConfigState.MonitorOff;
                    }
                    else
                    {
                        _configState = _terminate ? ConfigState.Terminate : ConfigState.Finish;
                    }
                    break;
                case ConfigState.MonitorOff:
                    _configState = ConfigState.Finish;
                    break;
                case ConfigState.Terminate:
                    _configState = ConfigState.Finish;
                    break;
                case ConfigState.RetryMonitorOn:
                    _configState = ConfigState.MonitorOn;
                    break;
                default:
                    _configState = ConfigState.Finish;
                    break;
            }
        }

        private void AddError(XC4ConfigErrCode errCode, string cmd, string errMsg)
        {
            XC4ConfigError err = new XC4ConfigError(errCode, cmd, errMsg);
            _errList.Add(err);
        }

        private void OnConfigFinished()
        {
            // Cleared before subscribers run so a handler may call Start again. The delegate is
            // copied to a local so an unsubscribe between the null check and the call cannot leave
            // a null invocation.
            _configRunning = false;

            XC4ConfigFinishedEventHandler tmp = ConfigFinished;
            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Matches the WaitCallback signature for ThreadPool.QueueUserWorkItem; the state argument
        /// is unused.
        /// </summary>
        private void OnConfigFinishedEx(object state)
        {
            OnConfigFinished();
        }


        /// <summary>
        /// The list is regenerated on every run and all generated commands go out in one
        /// transmission, each reply ending at RxEchoOffEot.
        /// </summary>
        private void XC4Config()
        {
            _comSource.Commands.Clear();

            _cmdListGen.Generate();

            _comSource.Commands.AddRange(_cmdListGen.CmdList);

            _comSource.RxEot = new string[]{XC4CpuCmdList.RxEchoOffEot};

        }

        private void XC4CpuMonitorOn()
        {
            _comSource.Commands.Clear();

            _comSource.Commands.Add(ComSourceItemBuilder.Item(XC4CpuCmdList.cmdMonitor.Format()));

            // Either terminator ends the reply, so the monitor response is accepted whichever of
            // the two arrives.
            _comSource.RxEot = new string[] { "?:", XC4CpuCmdList.RxEchoOffEot };
        }

        private void XC4CpuEchoOff()
        {
            _comSource.Commands.Clear();

            // Sets the argument on the shared command object; the Args setter throws unless
            // cmdEcho allows exactly one argument.
            XC4CpuCmdList.cmdEcho.Args = new string[]{"off"};
            _comSource.Commands.Add(ComSourceItemBuilder.Item(XC4CpuCmdList.cmdEcho.Format()));

            _comSource.RxEot = new string[] { XC4CpuCmdList.RxEchoOffEot };
        }

        private void XC4CpuSaveOn()
        {
            _comSource.Commands.Clear();

            XC4CpuCmdList.cmdSave.Args = new string[]{"on"};
            _comSource.Commands.Add(ComSourceItemBuilder.Item(XC4CpuCmdList.cmdSave.Format()));

            _comSource.RxEot = new string[]{XC4CpuCmdList.RxEchoOffEot};
        }

        private void XC4CpuEchoOn()
        {
            _comSource.Commands.Clear();

            XC4CpuCmdList.cmdEcho.Args = new string[]{"on"};
            _comSource.Commands.Add(ComSourceItemBuilder.Item(XC4CpuCmdList.cmdEcho.Format()));

            // Waits for "?:" only, unlike the echo-off step.
            _comSource.RxEot = new string[]{"?:"};
        }

        private void XC4CpuMonitorOff()
        {
            _comSource.Commands.Clear();

            _comSource.Commands.Add(ComSourceItemBuilder.Item(XC4CpuCmdList.cmdExit.Format()));

            // Replies to the exit command here, and to the terminate command below, end at a line
            // break.
            _comSource.RxEot = new string[]{"\r\n"};
        }

        private void XC4CpuTerminate()
        {
            _comSource.Commands.Clear();

            _comSource.Commands.Add(ComSourceItemBuilder.Item(XC4CpuCmdList.cmdTerminate.Format()));

            _comSource.RxEot = new string[] { "\r\n" };
        }

        private void XC4CpuAdminOff()
        {
            _comSource.Commands.Clear();

            XC4CpuCmdList.cmdAdmin.Args = new string[] { "off" };
            _comSource.Commands.Add(ComSourceItemBuilder.Item(XC4CpuCmdList.cmdAdmin.Format()));

            _comSource.RxEot = new string[] { XC4CpuCmdList.RxEchoOffEot };
        }

        private void XC4CpuPrefixOff()
        {
            _comSource.Commands.Clear();

            // cmdPrefix must allow exactly one argument for the setter to accept ".".
            XC4CpuCmdList.cmdPrefix.Args = new string[] { "." };
            _comSource.Commands.Add(ComSourceItemBuilder.Item(XC4CpuCmdList.cmdPrefix.Format()));

            _comSource.RxEot = new string[] { XC4CpuCmdList.RxEchoOffEot };
        }

        #endregion Helper methods

        #region RxTimeout

        /// <summary>
        /// One-shot: with period Infinite the callback fires once, RxTimeout milliseconds after the
        /// first Rx event.
        /// </summary>
        private void TriggerRxTimeout()
        {
            _rxTimeoutRunning = true;
            _timerRxTimeout.Change(RxTimeout, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Disables the timer without disposing it, so it can be re-armed for the next response.
        /// </summary>
        private void StopRxTimeout()
        {
            _rxTimeoutRunning = false;
            _timerRxTimeout.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a thread-pool timer thread. It records DeviceNotAvailable and ends the run
        /// without advancing the state machine.
        /// </summary>
        private void RxTimeoutHandler(object state)
        {
            StopRxTimeout();

            AddError(XC4ConfigErrCode.DeviceNotAvailable
                    , ""
                    , "XC4CpuConfigurator.RxTimeoutHandler");

            Terminate();
        }

        #endregion RxTimeout

        #region ComSource

        /// <summary>
        /// Object the channel queries for commands and terminators. Its Commands and RxEot are
        /// replaced by each state helper before a transmission starts.
        /// </summary>
        class ComSource : IComSource
        {
            private readonly string MSG_SEPARATOR = "\r\n";
            XC4CpuConfigurator _parent;
            public List<ComSourceItem> Commands { get; set; }
            public string TxEot { get; set; }
            public string[] RxEot { get; set; }

            public ComSource(string txEot, string[] rxEot, List<ComSourceItem> commands, XC4CpuConfigurator parent)
            {
                Commands = commands;
                TxEot = txEot;
                RxEot = rxEot;
                _parent = parent;
            }
            #region IComSource Members

            public List<ComSourceItem> CmdList()
            {
                return Commands;
            }

            public string TxEndOfTelegram()
            {
                return TxEot;
            }

            public string[] RxEndOfTelegram()
            {
                return RxEot;
            }

            public bool ResponseHandler(string response, string cmd)
            {
                // TrimStart with the separator's characters removes any leading run of \r and \n
                // characters, so "\r\n\r\nOK" becomes "OK". The handler returns true in every
                // case.
                response = response.TrimStart(MSG_SEPARATOR.ToCharArray());
                if (_parent != null)
                {
                    _parent.ResponseReceived(response, cmd);
                }
                return true;
            }

            #endregion IComSource Members
        }
        #endregion ComSource
    }
}
