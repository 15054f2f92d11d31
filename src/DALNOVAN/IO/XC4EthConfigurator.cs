/*
 * Runs a configuration dialogue with an XC4 device over an IComChannel, using the XC4EthCmdList
 * commands, as a short state machine. Start connects and sends the generated command list; each
 * successful end-of-transmission event advances NextConfigState and has DoConfig load the next
 * step into the shared ComSource. In Permanent mode the list is followed by a save command and a
 * restart command; in Volatile mode the run ends after the list. Responses return through
 * ComSource to ResponseReceived, which records parsed errors and collects read-back parameters
 * with their header removed. A one-shot receive timer and Terminate end the run, with
 * ConfigFinished raised on a thread-pool thread.
 */
namespace DALNOVAN.IO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using DALNOVAN.Config.Builder;
    using DALNOVAN.CmdInterface;
    using DALNOVAN.CmdInterface.ETH;
    using DALNOVAN.Evaluation;

    class XC4EthConfigurator : IDisposable, IXC4Configurator
    {
        /// <summary>
        /// Equals the number of single-command states (SaveOn, Terminate); SequCount adds the
        /// generated list's size, so 10 commands give 12.
        /// </summary>
        private const int CMD_SEQU_COUNT = 2;

        private bool _disposed = false;
        private IComChannel _comChannel;
        private ComSource _comSource;
        /// <summary>
        /// Set by Start and cleared only in OnConfigFinished, so Start returns false while a run is
        /// active.
        /// </summary>
        private bool _configRunning = false;
        private ConfigState _configState;
        private bool _responseValid = false;
        private bool _save = false;
        /// <summary>
        /// Set by SetConfigMode and cleared mid-run when the list or the save is not acknowledged,
        /// which skips the restart step.
        /// </summary>
        private bool _terminate = false;
        private XC4ParamReader _paramReader;

        private Timer _timerRxTimeout;
        /// <summary>
        /// Keeps later Rx events from re-arming the timer, so the timeout counts from the first
        /// received data.
        /// </summary>
        private bool _rxTimeoutRunning = false;

        /// <summary>
        /// Progress from finished transmissions; the public CurSequIndex adds the channel's
        /// position in the current one.
        /// </summary>
        private int _curSequIndex;

        private List<XC4ConfigError> _errList = new List<XC4ConfigError>();
        private XC4ErrorParser _errParser = new XC4ErrorParser();

        private List<XC4ReadParam> _xc4ParamList = new List<XC4ReadParam>();

        public event XC4ConfigFinishedEventHandler ConfigFinished;

        private IXC4SettingsGenerator _cmdListGen;

        /// <summary>
        /// Milliseconds allowed from the first Rx event to a complete response; 5000 unless
        /// changed.
        /// </summary>
        public int RxTimeout { get; set; }

        #region Construction

        public XC4EthConfigurator(IComChannel comChannel, XC4ParamReader paramReader)
        {
            if (comChannel == null)
            {
                throw new ArgumentNullException("comChannel");
            }
            _paramReader = paramReader;

            RxTimeout = 5000;
            // The Rx terminators and command list are placeholders replaced by each step's helper
            // before transmitting.
            _comSource = new ComSource("\r\n"
                                      , new string[] { "" }
                                      , new List<ComSourceItem>()
                                      , this
                                      );

            _comChannel = comChannel;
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
                // An empty list is generated immediately so SequCount can include its length; a
                // null generator leaves SequCount at 2, but Start then throws.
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
                // True when no error has been recorded since the last Start.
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
        /// Throws without a generator and returns false if a run is active or Connect fails.
        /// Otherwise it clears errors, parameters and progress and sends the command list directly,
        /// with no monitor or echo steps.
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

            // first state is Config
            _configState = ConfigState.Config;

            _comChannel.ComSource = _comSource;
            if (!_comChannel.Connect())
            {
                _configRunning = false;
                return false;
            }

            // Only the command list is sent here; later steps follow from _comChannel_Eot.
            DoConfig();
            return true;
        }

        /// <summary>
        /// Permanent saves and then restarts; Volatile applies the commands only.
        /// </summary>
        private void SetConfigMode(XC4ConfigMode mode)
        {
            switch (mode)
            {
                case XC4ConfigMode.Permanent:
                    _save = true;
                    _terminate = true;
                    break;
                case XC4ConfigMode.Volatile:
                    _save = false;
                    _terminate = false;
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
            // A second call does nothing. Handlers are removed before Disconnect, so events raised
            // while disconnecting no longer reach this instance.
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
            // _responseValid is cleared for SaveOn but not for Terminate;
            // ResponseReceived sets it for those states.
            if (_configState == ConfigState.Config)
            {
                // The list starts out valid and is marked invalid only when a reply parses as an
                // error.
                _responseValid = true;
                XC4Config();
                _comChannel.StartTransmission();
            }
            else if (_configState == ConfigState.SaveOn)
            {
                // Save starts invalid, so a save that gets no valid reply counts as unacknowledged
                // in _comChannel_Eot.
                _responseValid = false;
                XC4EthSaveOn();
                _comChannel.StartTransmission();
            }
            else if (_configState == ConfigState.Terminate)
            {
                XC4EthTerminate();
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
        /// Queues ConfigFinished on the thread pool instead of raising it on the calling thread,
        /// then disconnects; handlers may run before or after Disconnect returns.
        /// </summary>
        private void Terminate()
        {
            ThreadPool.QueueUserWorkItem(OnConfigFinishedEx);
            _comChannel.Disconnect();
        }

        private void ResponseReceived(string response, string cmd)
        {
            // Called by ComSource per complete response; stopping the timer lets the next
            // response's data re-arm it.
            StopRxTimeout();
            if (_configState == ConfigState.Config)
            {
                // A parsed error is recorded under the listed command that caused it and marks the
                // list invalid.
                if (_errParser.Parse(response))
                {
                    _responseValid = false;

                    AddError(XC4ConfigErrCode.CmdListErr, cmd, _errParser.Error);

                }
                else if (_paramReader != null)
                {
                    // Replies without an error are offered to the parameter reader when one was
                    // given.
                    if (_paramReader.Parse(cmd, response))
                    {
                        //
                        //Remove header
                        XC4ParamReader.RemoveHeader(_paramReader.Param);

                        _xc4ParamList.Add(_paramReader.Param);
                    }
                }
            }
            else if (_configState == ConfigState.SaveOn
                   || _configState == ConfigState.Terminate)
            {
                // Save and restart replies are valid unless they parse as an error, which is
                // recorded as CmdErr.
                _responseValid = true;
                if (_errParser.Parse(response))
                {
                    _responseValid = false;

                    AddError(XC4ConfigErrCode.CmdErr, cmd, _errParser.Error);
                }
            }
        }
        #endregion Confguration

        #region Com event handlers

        private void _comChannel_Eot(object sender, ComChannelEotResultEventArgs e)
        {
            if (e.Result != ComEotResult.Success)
            {
                // A failed transmission records DeviceNotAvailable and ends the run without
                // advancing the state.
                AddError(XC4ConfigErrCode.DeviceNotAvailable
                        , "ComChannel transmission finished."
                        , e.Result.ToString()
                        );
                Terminate();
            }
            else
            {
                if (!_responseValid)
                {
                    // In Permanent mode a failed list still moves to SaveOn, because
                    // NextConfigState checks only _save there; only the restart is dropped.
                    if (_configState == ConfigState.SaveOn || _configState == ConfigState.Config)
                    {
                        _terminate = false;

                        // Exit request was not acknowledged = Timeout
                        // Don`t Execute restart command = configState.Terminate
                    }
                }

                // comChannel sequcount + state sequcount
                CurSequIndex += (_comChannel.SequCount);

                // A clean Permanent run goes Config, SaveOn, Terminate, Finish; a Volatile run
                // goes Config, Finish.
                NextConfigState();
                DoConfig();
            }
        }

        private void _comChannel_Rx(object sender, EventArgs e)
        {
            // Only the first Rx event after the timer was stopped arms it.
            if (!_rxTimeoutRunning)
            {
                TriggerRxTimeout();
            }
        }

        private void _comChannel_ReportError(object sender, ComChannelErrorEventArgs e)
        {
            // Only receive timeouts are handled, each recorded as RxTimeOut with its step's name.
            if (e.Error == ComError.RxTimeOut)
            {
                if (_configState == ConfigState.Config)
                {
                    // A timeout on the list or on save clears _terminate, so no restart is sent
                    // afterwards.
                    _terminate = false;
                    AddError(XC4ConfigErrCode.RxTimeOut
                            , "EthCmdList"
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
            }
        }

        #endregion Com event handlers

        #region Helper methods

        /// <summary>
        /// Steps in sending order.
        /// </summary>
        enum ConfigState
        {
            Config,
            SaveOn,
            Terminate,
            Finish
        }

        private void NextConfigState()
        {
            switch (_configState)
            {
                case ConfigState.Config:
                    // Volatile mode ends right after the list.
                    _configState = _save ? ConfigState.SaveOn : ConfigState.Finish;
                    break;
                case ConfigState.SaveOn:
                    // Save leads to the restart only while _terminate is still set.
                    _configState = _terminate ? ConfigState.Terminate : ConfigState.Finish;
                    break;
                case ConfigState.Terminate:
                    _configState = ConfigState.Finish;
                    break;
                default:
                    // Finish and anything unexpected stay at Finish, which makes DoConfig end the
                    // run.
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
            // Cleared before subscribers run so a handler can call Start again. The delegate is
            // copied so an unsubscribe after the null check cannot leave a null invocation.
            _configRunning = false;

            var tmp = ConfigFinished;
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

        private void XC4Config()
        {
            _comSource.Commands.Clear();

            // The list is regenerated on every run and sent as a single transmission.
            _cmdListGen.Generate();

            _comSource.Commands.AddRange(_cmdListGen.CmdList);


            // explicity EOT -> Some commands return empty response
            _comSource.RxEot = new string[] { "<<EOT" };
        }

        private void XC4EthSaveOn()
        {
            _comSource.Commands.Clear();

            // The save and restart commands are sent with whatever arguments their shared command
            // objects already hold.
            _comSource.Commands.Add(ComSourceItemBuilder.Item(XC4EthCmdList.cmdSave.Format()));

            // explicity EOT -> Some commands return empty response
            _comSource.RxEot = new string[] { "<<EOT" };
        }

        private void XC4EthTerminate()
        {
            _comSource.Commands.Clear();

            _comSource.Commands.Add(ComSourceItemBuilder.Item(XC4EthCmdList.cmdRestart.Format()));

            // explicity EOT -> Some commands return empty response
            _comSource.RxEot = new string[] { "<<EOT" };
        }

        #endregion Helper methods

        #region RxTimeout

        private void TriggerRxTimeout()
        {
            // One-shot: with period Infinite the callback fires once, RxTimeout milliseconds after
            // the first Rx event.
            _rxTimeoutRunning = true;
            _timerRxTimeout.Change(RxTimeout, System.Threading.Timeout.Infinite);
        }

        private void StopRxTimeout()
        {
            // Disables the timer without disposing it, so the next response can re-arm it.
            _rxTimeoutRunning = false;
            _timerRxTimeout.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a thread-pool timer thread. It records DeviceNotAvailable and ends the run
        /// without advancing the state.
        /// </summary>
        private void RxTimeoutHandler(object state)
        {
            StopRxTimeout();

            AddError(XC4ConfigErrCode.DeviceNotAvailable
                    , ""
                    , "XC4EthConfigurator.RxTimeoutHandler");

            Terminate();
        }

        #endregion RxTimeout

        #region ComSource

        /// <summary>
        /// Object the channel queries for commands and terminators; each step helper replaces
        /// Commands and RxEot before transmitting.
        /// </summary>
        class ComSource : IComSource
        {
            private readonly string MSG_SEPARATOR = "\r\n";
            public List<ComSourceItem> Commands { get; set; }
            public string TxEot { get; set; }
            public string[] RxEot { get; set; }
            XC4EthConfigurator _parent;

            public ComSource(string txEot, string[] rxEot, List<ComSourceItem> commands, XC4EthConfigurator parent)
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
                // Strips any leading \r and \n characters, so "\r\n\r\nOK" becomes "OK"; the
                // handler returns true in every case.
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
