/*
 * Runs a list of text commands over a serial port one at a time. Each item is sent, its reply is
 * awaited, and then the next item goes out. StartTransmission resets the counters and calls
 * ContinueTransmission, which writes the next item on a background delegate. WriteAsyncDone then
 * opens reception and waits up to RxContinueTout for the first bytes, while DataReceived collects
 * bytes until the source's end marker appears, passes the reply to the source's ResponseHandler
 * and calls ContinueTransmission again. Two events gate this: a set _lockRxEvent means incoming
 * bytes are dropped, and a set _rxDataEvent means bytes for the current command have arrived.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;


namespace DALNOVAN.IO
{
  class SerialCom : IComChannel, IDisposable
  {
    #region constants

    /// <summary>
    /// Size of each chunk read in DataReceived; longer bursts are read in a loop until BytesToRead
    /// reaches zero.
    /// </summary>
    private const int READ_BUF_SIZE = 1024;

    /// <summary>
    /// Code page 437 is used both to encode outgoing commands and to decode received bytes, so each
    /// byte maps to one character.
    /// </summary>
    private const int CODE_PAGE = 437;

    #endregion

    #region members

    private IComSource _comSource;

    /// <summary>
    /// Index of the next item in the command list; GetComSourceNextItem increments it after taking
    /// an item, so it also counts the items already sent.
    /// </summary>
    private int _txCount;

    /// <summary>
    /// Checked in ContinueTransmission and after each read chunk; once set, the sequence ends with
    /// a TransmissionAborted Eot instead of sending more.
    /// </summary>
    private bool _abortTx;

    /// <summary>
    /// Delay of the item just sent. It is slept at the start of the following ContinueTransmission,
    /// so it takes effect after that item's reply and before the next item or the final Eot.
    /// </summary>
    private int _delay;

    private SerialPort _comPort;

    private bool _disposed;

    private StringBuilder _rxData = new StringBuilder();

    private ManualResetEvent _rxDataEvent = new ManualResetEvent(false);

    private ManualResetEvent _lockRxEvent = new ManualResetEvent(true);

    private readonly object _rxSync = new object();

    /// <summary>
    /// Text of the item last sent, without the end-of-telegram suffix; it is passed along with the
    /// reply and with timeout errors.
    /// </summary>
    private string _cmd;

    private IAsyncResult _arWriteAsync;

    /// <summary>
    /// Milliseconds WriteAsyncDone waits for the first received bytes after a write; this times the
    /// start of a reply, not its completion.
    /// </summary>
    private int _rxContinueTout;

    #endregion

    #region properties

    private int _sequCount;

    private int _baudRate = 9600;

    public int BaudRate
    {
      get
      {
        return _baudRate;
      }

      // Writes through to the port at once, also while it is open.
      set
      {
        _baudRate = value;
        _comPort.BaudRate = _baudRate;
      }
    }

    public string PortName
    {
      get;
      set;
    }


    public int RxContinueTout
    {
      get
      {
        return _rxContinueTout;
      }

      set
      {
        if (value < 0) throw new ArgumentOutOfRangeException();
        _rxContinueTout = value;
      }
    }

    public bool IsOpen
    {
      get
      {
        return (_comPort != null && _comPort.IsOpen);
      }
    }

    /// <summary>
    /// Copied to the port in CreateSerialPort and in Open, so a change takes effect only at the
    /// next Open.
    /// </summary>
    public int WriteTimeout { get; set; }

    public int ReadTimeout { get; set; }

    #endregion

    #region contructor/descructor

    public SerialCom()
    {
      RxContinueTout = 200;
      WriteTimeout = SerialPort.InfiniteTimeout;
      ReadTimeout = SerialPort.InfiniteTimeout;

      CreateSerialPort();
    }

    private void CreateSerialPort()
    {
      _comPort = new SerialPort();
      _comPort.Parity = Parity.None;
      _comPort.DataBits = 8;
      _comPort.StopBits = StopBits.One;
      _comPort.Handshake = Handshake.None;
      _comPort.ReadTimeout = ReadTimeout;
      _comPort.WriteTimeout = WriteTimeout;
      _comPort.RtsEnable = true;
      _comPort.DataReceived += DataReceived;
    }

    #endregion

    #region methods

    public bool Open(uint port, int baudRate)
    {
      return Open(String.Format("COM{0}", port), baudRate);
    }

    public bool Open(string portName, int baudRate)
    {
      // An already open port is refused rather than reconfigured.
      if (_comPort != null && _comPort.IsOpen) return false;

      // Clears the disposed flag, so a channel closed earlier can be closed again after reopening.
      _disposed = false;

      try
      {
        PortName = portName;

        _comPort.PortName = PortName;
        _comPort.ReadTimeout = ReadTimeout;
        _comPort.WriteTimeout = WriteTimeout;
        BaudRate = baudRate;

        _comPort.Open();
      }
      catch (IOException)
      {
        return false;
      }
      catch (UnauthorizedAccessException)
      {
        return false;
      }
      catch (ArgumentException)
      {
        return false;
      }

      return true;
    }

    public void DiscardBuffers()
    {
      if (_comPort != null)
      {
        _comPort.DiscardOutBuffer();
        _comPort.DiscardInBuffer();
      }
    }

    // ReSharper disable once UnusedParameter.Local
    /**
     * Datareceive event handler.
     */
    private void DataReceived(object sender, SerialDataReceivedEventArgs e)
    {
      var buffer = new byte[READ_BUF_SIZE];
      var count = -1;

      // A set lock event means no command is awaiting an answer, so bytes that arrive between
      // telegrams are dropped without reading. The same lock as ClaimRxTimeout, so a late answer
      // and a timeout never both continue the sequence.
      lock (_rxSync)
      {
        if (_lockRxEvent.WaitOne(0)) return;
        // Marks that bytes arrived for the current command, which keeps WriteAsyncDone from
        // reporting a timeout.
        _rxDataEvent.Set();
      }

      try
      {
        while (_comPort.BytesToRead != 0)
        {
          count = _comPort.Read(buffer, 0, buffer.Length);
          _rxData.Append(Encoding.GetEncoding(CODE_PAGE).GetString(buffer, 0, count));
          OnRx();

          // An abort requested while a reply is streaming in ends the sequence right away.
          if (_abortTx) ContinueTransmission();
        }

        var msg = _rxData.ToString();
        // A position above -1 is where the end marker starts, and only the text before it is
        // handed on. Without a marker, the collected text stays in _rxData for the next
        // DataReceived call.
        var pos = ComSourceHelper.DetectEot(_comSource, msg);

        if (pos > -1)
        {
          msg = msg.Substring(0, pos);

          _comSource.ResponseHandler(msg, _cmd);

          ContinueTransmission();
        }
      }
      catch (TimeoutException)
      {
        // A read timeout moves on to the next item as if the reply were complete.
        ContinueTransmission();
      }
    }

    #endregion

    #region IComChannel

    public IComSource ComSource
    {
      get
      {
        return _comSource;
      }

      set
      {
        _comSource = value;
        // The count is taken once here, so SequCount does not follow later changes to the list.
        _sequCount = (_comSource != null && _comSource.CmdList() != null)
          ? _comSource.CmdList().Count()
          : 0;
      }
    }

    public int SequCount
    {
      get
      {
        return _sequCount;
      }
      
    }

    public int CurSequIndex
    {
      get
      {
        return _txCount;
      }
    }

    public bool StartTransmission()
    {
      // Returns false without touching state if the port is closed or no source is set; otherwise
      // the first write starts here and the rest follow from callbacks.
      if (!_comPort.IsOpen) return false;
      if (_comSource == null) return false;

      _txCount = 0;
      _abortTx = false;
      _delay = 0;

      ContinueTransmission();

      return true;
    }

    public bool AbortTransmission()
    {
      // Only sets the flag; the TransmissionAborted Eot comes from the next ContinueTransmission.
      _abortTx = true;
      return true;
    }

    public bool Connect()
    {
      return Open(PortName, BaudRate);
    }

    public void Disconnect()
    {
      Close();
    }

    public string ComDescription
    {
      get
      {
        return String.Format("Port: {0}", PortName);
      }
    }

    public event ComChannelErrorEventHandler ReportError;

    public event ComChannelEotEventHandler Eot;

    public event ComChannelRxEventHandler Rx;
    
    #region event triggers

    private void OnReportError(ComChannelErrorEventArgs e)
    {
      var ec = ReportError;
      if (ec != null) ec(this, e);
    }

    private void OnEot(ComChannelEotResultEventArgs e)
    {
      var eeot = Eot;
      if (eeot != null) eeot(this, e);
    }

    private void OnRx()
    {
      var eComChannelRx = Rx;
      if (eComChannelRx != null) eComChannelRx(this, EventArgs.Empty);
    }

    #endregion

    #endregion
    #region disposable stuff

    public void Dispose()
    {
      Dispose(true);
    }

    private void Dispose(bool disposing)
    {
      // The port is closed only if it is open, and _disposed is set only then. Close on a closed
      // port therefore changes nothing, and the SerialPort object is kept for reuse by Open.
      if (!_disposed & disposing)
      {
        if (_comPort != null && _comPort.IsOpen)
        {
          _comPort.Close();

          _disposed = true;
        }
      }
    }

    public void Close()
    {
      Dispose(true);
    }

    #endregion
    #region private worker methods

    private void WriteAsync(byte[] buffer, int delay)
    {
      // BeginInvoke runs SerialPort.Write on a pool thread; the delegate is passed as state so
      // WriteAsyncDone can call EndInvoke on it.
      var write = new Action<byte[], int, int>(_comPort.Write);
      _arWriteAsync = write.BeginInvoke(buffer, 0, buffer.Length, WriteAsyncDone, write);
    }

    /// <summary>
    /// Under the same lock as DataReceived, a timeout wins only if no bytes have arrived; it then
    /// sets the lock event so any later bytes are dropped.
    /// </summary>
    private bool ClaimRxTimeout()
    {
      lock (_rxSync)
      {
        if (_rxDataEvent.WaitOne(0)) return false;
        _lockRxEvent.Set();
        return true;
      }
    }

    private void WriteAsyncDone(IAsyncResult ar)
    {
      var write = (Action<byte[], int, int>)ar.AsyncState;

      try
      {
        write.EndInvoke(ar);
        // Reception is opened only once the write has finished; bytes arriving before that are
        // dropped by DataReceived.
        _rxData.Remove(0, _rxData.Length);
        _lockRxEvent.Reset();
      }
      catch (Exception)
      {
        // A failed write ends the sequence: the abort flag makes the next ContinueTransmission
        // raise TransmissionAborted.
        AbortTransmission();
      }
      finally
      {
        // Runs after success or failure. If no bytes arrive within RxContinueTout and the timeout
        // claim succeeds, RxTimeOut is reported for this command and the next item is sent.
        if (!_rxDataEvent.WaitOne(RxContinueTout) && ClaimRxTimeout())
        {
          OnReportError(new ComChannelErrorEventArgs(ComError.RxTimeOut, _cmd));

          ContinueTransmission();
        }
      }
    }

    /// <summary>
    /// Returns null when the list is missing, empty or used up, which ContinueTransmission turns
    /// into a Success Eot. Otherwise it encodes the item text plus TxEndOfTelegram, e.g. "ver" with
    /// "\r\n" becomes five bytes.
    /// </summary>
    private byte[] GetComSourceNextItem(out int delay)
    {
      delay = 0;

      if (_comSource.CmdList() == null) return null;
      if (_comSource.CmdList().Count == 0) return null;
      if (_txCount >= _comSource.CmdList().Count) return null;

      delay = _comSource.CmdList()[_txCount].Delay;
      _cmd = _comSource.CmdList()[_txCount].Content;

      var item = Encoding.GetEncoding(CODE_PAGE).GetBytes(_cmd + _comSource.TxEndOfTelegram());
      _txCount++;

      return item;
    }

    /**
     * Stops reception, sends next telegram or checks if all read.
     * 
     */
    private void ContinueTransmission()
    {
      // Waits until any previous write has finished before another is started.
      if (_arWriteAsync != null) _arWriteAsync.AsyncWaitHandle.WaitOne();

      // Closes reception and empties the buffer, so bytes left from the previous reply never reach
      // the next one.
      _lockRxEvent.Set();
      _rxData.Remove(0, _rxData.Length);

      if (_abortTx)
      {
        OnEot(new ComChannelEotResultEventArgs(ComEotResult.TransmissionAborted));
        return;
      }

      // Example: items A (Delay 100) and B. The first call sleeps 0 and sends A, setting _delay to
      // 100; after A's reply this call sleeps 100 ms, then sends B.
      if (_delay > 0) Thread.Sleep(_delay);

      int delay;

      var cmd = GetComSourceNextItem(out delay);
      if (cmd != null)
      {
        _delay = delay;

        // Reset before the write, so WriteAsyncDone's wait starts unsignalled for this command.
        _rxDataEvent.Reset();
        WriteAsync(cmd, delay);
      }
      else
      {
        OnEot(new ComChannelEotResultEventArgs(ComEotResult.Success));
      }
    }

    #endregion
  }
}
