/*
 * Searches serial ports for a device by trying each port at each rate in _baudRatesToCheck. At
 * each attempt it sends a monitor command over a SerialCom and counts any reply ending in a listed
 * marker as a find. A find starts a chain of single-command steps tracked by _cmdMode: echo off,
 * version, ambient flag, ID, echo on, monitor off. Each step loads one command into the shared
 * ScannerComSource, and the next step starts from the channel's Eot, so a reply is handled before
 * the step after it begins. Finds collect in FoundDALNOVAN, and ScanFinished fires when ports run
 * out or the scan is cut short.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Evaluation;

namespace DALNOVAN.IO
{
  class SerialXC4Scanner : IDisposable
  {
    public delegate void FinishedEventHandler(object sender, EventArgs e);

    private bool _disposed;

    private SerialCom _comPort = new SerialCom();

    private string _curPortName = "";

    private string[] _devTypeToScan;

    private ScannerComSource _scComSource;

    private bool _scanning;
    private bool _deviceFound;

    private List<SerialXC4ScannerData> _scannerData = new List<SerialXC4ScannerData>();
    public List<SerialXC4ScannerData> FoundDALNOVAN
    {
      get
      {
        return _scannerData;
      }
    }

    private string[] _portNameList;
    private int _portIndex;
    
    /// <summary>
    /// Rates are tried in this order on every port; a port is left after the first rate that gets a
    /// reply.
    /// </summary>
    private readonly int[] _baudRatesToCheck = { 38400, 9600, 19200, 1200, 2400, 4800, 14400, 56000, 115200 };
    private int _baudRateIndex;
    private int _curBaudRate;

    private readonly string _CrLf = "\r\n";

    private XC4CmdMode _cmdMode;
    
    private Timer _timerRxTimeout;
    /// <summary>
    /// One-shot timer period in milliseconds, started by the first received bytes of a reply. If no
    /// end marker arrives by then, the attempt is treated as an invalid reply.
    /// </summary>
    private const int _rxTimeout = 1000;
    private bool _rxTimeoutRunning;
    // Taken by the receive timeout and the serial callbacks, so only one of them moves the scan on.
    private readonly object _scanSync = new object();

    /// <summary>
    /// Total attempts for progress display: ports times rates, e.g. 3 ports give 27; the value is 0
    /// before the first Scan.
    /// </summary>
    public int ScanCount
    {
      get
      {
        if (_portNameList == null) return 0;

        return (_portNameList.Count()) * _baudRatesToCheck.Length;
      }
    }

    /// <summary>
    /// Advanced by one for each rate tried and by the untried remainder in SkipComPort.
    /// </summary>
    public int ScanIndex { get; private set; }

    public bool AbortAfterFirstFinding { get; set; }

    public int OpenPortDelay { get; set; }

    public bool AbortScan { get; set; }

    private XC4DeviceTypeChecker[] _devTypeChecker;

    public event FinishedEventHandler ScanFinished;
    
    public string[] DevTypeToScan
    {
      get
      {
        return _devTypeToScan;
      }

      // Builds one checker per type string; a null array throws here on Length.
      set
      {
        _devTypeToScan = value;
        _devTypeChecker = new XC4DeviceTypeChecker[_devTypeToScan.Length];
        for (var i = 0; i < _devTypeChecker.Length; i++)
        {
          _devTypeChecker[i] = new XC4DeviceTypeChecker(_devTypeToScan[i]);
        }
      }
    }

    public List<string> LogMsg { get; private set; }
    
    public SerialXC4Scanner(string[] devTypeToScan)
    {
      DevTypeToScan = devTypeToScan;
      AbortAfterFirstFinding = false;
      OpenPortDelay = 2 * 1000; // 2 Sek.
      // One command source serves the whole scan; each step replaces its command list and end
      // markers.
      _scComSource = new ScannerComSource(_CrLf, new string[] {""}, new List<ComSourceItem>(), this);
      // The write timeout reaches the port at the next Open. A reply must start within 500 ms, or
      // the channel reports a timeout and moves on.
      _comPort.WriteTimeout = 2 * 1000; // 2 Sek.
      _comPort.RxContinueTout = 500; // 500 ms
      // Both channel callbacks run under _scanSync, the same lock taken by the timer handler and
      // ResponseHandler.
      _comPort.Eot += (sender, e) => { lock (_scanSync) _comPort_Eot(sender, e); };
      _comPort.Rx += (sender, e) => { lock (_scanSync) _comPort_Rx(sender, e); };
      _timerRxTimeout = new Timer(RxTimeoutHandler);

      LogMsg = new List<string>(); 
    }

    public void Dispose()
    {
      Dispose(true);
    }

    private void Dispose(bool disposing)
    {
      if (!_disposed & disposing)
      {
        if (_comPort != null) _comPort.Close();

        if (_timerRxTimeout != null) _timerRxTimeout.Dispose();

        _disposed = true;
      }
    }

    public void Scan(string[] scanPorts)
    {
      // A second call while a scan runs is ignored; OnScanFinished clears the flag.
      if (_scanning) return;
      _scanning = true;

      if (scanPorts == null)
      {
        // A null list means every port name the system reports.
        _portNameList = System.IO.Ports.SerialPort.GetPortNames();
      }
      else
      {
        _portNameList = scanPorts;
      }

      AbortScan = false;
      _portIndex = 0;
      _baudRateIndex = 0;

      _scannerData.Clear();

      ScanIndex = 1;
      LogMsg.Clear();

      _comPort.ComSource = _scComSource;

      // An empty port list finishes at once without opening anything.
      if (!GetNextPortName(out _curPortName))
      {
        OnScanFinished();
        return;
      }

      ContinueScanEx();
    }

    /// <summary>
    /// Gives the scanner write access to the protected fields of the result record. Entries in
    /// FoundDALNOVAN are created only as this type, so the casts in ResponseReceived hold.
    /// </summary>
    private class ScannerData : SerialXC4ScannerData
    {
      public void SetComPort(string comPort)
      {
        _comPort = comPort;
      }

      public void SetBaudRate(int baudRate)
      {
        _baudRate = baudRate;
      }

      public void SetVersion(string version)
      {
        _version = version;
      }

      public void SetAmbientEnabled(bool enabled)
      {
        _ambientEnabled = enabled;
      }

      public void SetDeviceId(string deviceId)
      {
        _deviceId = deviceId;
      }
    }

    #region private

    private class ScannerComSource : IComSource
    {
      public List<ComSourceItem> Commands { get; set; }
      public string TxEot { get; set; }
      public string[] RxEot { get; set; }

      private SerialXC4Scanner _parent;
      private readonly string MSG_SEPARATOR = "\r\n";

      public ScannerComSource(string txEot, string[] rxEot, List<ComSourceItem> commands, SerialXC4Scanner parent)
      {
        Commands = commands;
        TxEot = txEot;
        RxEot = rxEot;
        _parent = parent;
      }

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
        // Leading CR and LF characters are stripped before the reply is passed on.
        response = response.TrimStart(MSG_SEPARATOR.ToCharArray());

        // ReSharper disable once UseNullPropagation
        if (_parent != null)
        {
          // Needed because this call comes from the serial thread inside SerialCom.DataReceived.
          lock (_parent._scanSync) _parent.ResponseReceived(response, cmd);
        }

        return true;
      }
    }
    
    /// <summary>
    /// Steps of the query chain, in the order _comPort_Eot walks them.
    /// </summary>
    private enum XC4CmdMode { 
      MonitorOn, 
      EchoOff, 
      Version, 
      AmbientEnabled,
      IdNumber,
      EchoOn, 
      MonitorOff 
    }
    
    /// <summary>
    /// Loads the monitor probe for the next attempt, then finishes if the scan was aborted or
    /// AbortAfterFirstFinding is met by a find. Otherwise it picks the next rate, moving to the
    /// next port when rates run out, and calls DoScan to send the probe.
    /// </summary>
    private void ContinueScanEx()
    {
      _deviceFound = false;
      _cmdMode = XC4CmdMode.MonitorOn;

      // Only loads the command; StartTransmission in DoScan sends it.
      XC4Monitor();

      if (AbortAfterFirstFinding && _scannerData.Count != 0)
      {
        _comPort.Close();
        OnScanFinished();
        return;
      }

      if (AbortScan)
      {
        _comPort.Close();
        OnScanFinished();
        return;
      }


      // GetNextBaudRate resets its index when it runs out, so the second call returns the first
      // rate again for the new port. The port is closed so that DoScan reopens it under the new
      // name.
      if (!GetNextBaudRate(out _curBaudRate))
      {
        LogMsg.Add(String.Format("Close Port: {0}", _curPortName));
        _comPort.Close();
        if (!GetNextBaudRate(out _curBaudRate))
        {
          OnScanFinished();
          return;
        }

        if (!GetNextPortName(out _curPortName))
        {
          OnScanFinished();
          return;
        }
        DoScan();
      }
      else
      {
        DoScan();
      }
    }
    /// <summary>
    /// A closed port is opened after OpenPortDelay at the current rate; an open one stays open and
    /// only its rate changes.
    /// </summary>
    private void DoScan()
    {
      if (!_comPort.IsOpen)
      {
        Thread.Sleep(OpenPortDelay);

        if (!_comPort.Open(_curPortName, _curBaudRate))
        {
          LogMsg.Add(String.Format("Open Port failed! {0} {1}", _curPortName, _curBaudRate));
          // A port that cannot be opened is skipped at all remaining rates; the call back into
          // ContinueScanEx nests one level deeper for each failing port in a row.
          SkipComPort();
          ContinueScanEx();
          return;
        }
        
        LogMsg.Add(String.Format("Open Port: {0} {1}", _curPortName, _curBaudRate));

        _comPort.StartTransmission();
      }
      else
      {
        try
        {
          LogMsg.Add(String.Format("Set Baudrate: {0} {1}", _curPortName, _curBaudRate));
          _comPort.BaudRate = _curBaudRate;
          _comPort.StartTransmission();
        }
        catch (System.IO.IOException)
        {
          LogMsg.Add(String.Format("Set Baudrate failed! {0} {1}", _curPortName, _curBaudRate));
          ContinueScanEx();

          return;
        }

        _comPort.DiscardBuffers();
      }
    }

    private bool GetNextBaudRate(out int baudRate)
    {
      if (_baudRateIndex < _baudRatesToCheck.Length)
      {
        baudRate = _baudRatesToCheck[_baudRateIndex++];
        ScanIndex++;
        return true;
      }

      _baudRateIndex = 0;
      baudRate = 0;

      return false;
    }

    private bool GetNextPortName(out string portName)
    {
      if (_portIndex < _portNameList.Length)
      {
        portName = _portNameList[_portIndex++];
        return true;
      }

      _portIndex = 0;
      portName = "";

      return false;
    }

    /// <summary>
    /// The timer is stopped first, so a reply that arrived in full does not also count as a
    /// timeout.
    /// </summary>
    private void ResponseReceived(string response, string cmd)
    {
      StopRxTimeout();

      // In the monitor step, any complete reply counts as a find. Remaining rates on this port are
      // skipped and an entry with port and rate is added; later steps fill in the rest of this
      // last entry.
      if (_cmdMode == XC4CmdMode.MonitorOn)
      {
        LogMsg.Add(String.Format("Device found: {0} {1}", _curPortName, _curBaudRate));

        _deviceFound = true;
        SkipComPort();
        var comPortdata = new ScannerData();
        comPortdata.SetBaudRate(_curBaudRate);
        comPortdata.SetComPort(_curPortName);
        _scannerData.Add(comPortdata);
        return;
      }

      if (_cmdMode == XC4CmdMode.Version)
      {
        if (_scannerData.Count > 0)
        {
          ((ScannerData)_scannerData[_scannerData.Count - 1]).SetVersion(response.Trim(_CrLf.ToCharArray()));
          LogMsg.Add(String.Format("Device Version: {0}", _scannerData[_scannerData.Count - 1].Version));
        }

        return;
      }

      if (_cmdMode == XC4CmdMode.AmbientEnabled)
      {
        if (_scannerData.Count > 0)
        {
          bool enabled;
          // The reply, trimmed of CR and LF, is decoded into the ambient flag of the last entry.
          XC4UserParamValues.DecodeBool(response.Trim(_CrLf.ToCharArray()), out enabled);
          ((ScannerData)_scannerData[_scannerData.Count - 1]).SetAmbientEnabled(enabled);
        }

        return;
      }


      if (_cmdMode == XC4CmdMode.IdNumber)
      {
        if (_scannerData.Count > 0)
        {
          var comPortData = (ScannerData)_scannerData[_scannerData.Count - 1];

          // The ID is stored as received, after only the leading CR/LF strip in ResponseHandler.
          comPortData.SetDeviceId(response);
          LogMsg.Add(String.Format("Device ID: {0}", comPortData.DeviceId));

          var valid = false;
          // The device is kept if any checker accepts the ID. With an empty type list none can, so
          // every find is removed.
          foreach (var checker in _devTypeChecker)
          {
            if (checker.Check(comPortData.DeviceId))
            {
              valid = true;
              break;
            }
          }

          if (!valid)
          {
            _scannerData.Remove(comPortData);
            // Log text lists each checker's ID, separated by single spaces.
            var fltIds = "";
            foreach (var checker in _devTypeChecker)
            {
              if (fltIds.Length != 0) fltIds += " ";

              fltIds = fltIds + checker.GetDeviceId(); 
            }

            LogMsg.Add(String.Format("Remove Device. Filter Device ID: {0}", fltIds));
          }
        }

        return;
      }
    }

    private void _comPort_Eot(object sender, ComChannelEotResultEventArgs e)
    {
      // A non-success end, such as an abort after a failed write, abandons the rest of this port.
      if (e.Result != ComEotResult.Success)
      {
        LogMsg.Add(String.Format("ComPort Transmission Error {0}", e.Result));
        StopRxTimeout();
        SkipComPort();
        ContinueScanEx();
        return;
      }

      if (_cmdMode == XC4CmdMode.MonitorOn)
      {
        // Without a reply to the monitor command, for instance after the channel's receive timeout
        // ended the sequence, the next rate is tried.
        if (_deviceFound)
        {
          _cmdMode = XC4CmdMode.EchoOff;
          XC4EchoOffStart();
        }
        else
        {
          LogMsg.Add("No Device found!");
          ContinueScanEx();
        }

        return;
      }

      if (_cmdMode == XC4CmdMode.EchoOff)
      {
        _cmdMode = XC4CmdMode.Version;
        XC4VersionStart();

        return;
      }

      if (_cmdMode == XC4CmdMode.Version)
      {
        _cmdMode = XC4CmdMode.AmbientEnabled;
        XC4AmbientEnabledStart();

        return;
      }

      if (_cmdMode == XC4CmdMode.AmbientEnabled)
      {
        _cmdMode = XC4CmdMode.IdNumber;
        XC4IdNumberStart();

        return;
      }

      if (_cmdMode == XC4CmdMode.IdNumber)
      {
        _cmdMode = XC4CmdMode.EchoOn;
        XC4EchoOnStart();

        return;
      }

      if (_cmdMode == XC4CmdMode.EchoOn)
      {
        _cmdMode = XC4CmdMode.MonitorOff;
        XC4MonitorOffStart();
        return;
      }

      // The chain is complete and the scan moves on; SkipComPort already ran at the find, so this
      // goes to the next port.
      if (_cmdMode == XC4CmdMode.MonitorOff)
      {
        ContinueScanEx();
        return;
      }
    }

    private void _comPort_Rx(object sender, EventArgs e)
    {
      // Only the first chunk of a reply starts the timer; later chunks do not extend it.
      if (!_rxTimeoutRunning) TriggerRxTimeout();

    }

    /// <summary>
    /// Runs on a timer thread, so ContinueScanEx and LogMsg are reached here from a different
    /// thread than the serial callbacks: both take _scanSync, and a timeout that a response has
    /// stopped in the meantime does nothing.
    /// </summary>
    private void RxTimeoutHandler(object state)
    {
      lock (_scanSync)
      {
        // A reply that stopped the timer while this callback waited for the lock makes the
        // callback do nothing.
        if (!_rxTimeoutRunning) return;
        LogMsg.Add("Rceive Timeout! Invalid Response, continue scan!");
        StopRxTimeout();
        ContinueScanEx();
      }
    }

    private void TriggerRxTimeout()
    {
      _rxTimeoutRunning = true;
      _timerRxTimeout.Change(_rxTimeout, Timeout.Infinite);
    }

    private void StopRxTimeout()
    {
      _rxTimeoutRunning = false;
      _timerRxTimeout.Change(Timeout.Infinite, Timeout.Infinite);
    }

    private void XC4Monitor()
    {
      _scComSource.Commands.Clear();

      _scComSource.Commands.Add(new ComSourceItem()
      {
        Content = XC4CpuCmdList.cmdMonitor.Format()
      });

      // The probe accepts either the "?:" prompt or the echo-off marker as the end of a reply.
      _scComSource.RxEot = new string[] { "?:", XC4CpuCmdList.RxEchoOffEot };
    }

    private void XC4EchoOffStart()
    {
      _scComSource.Commands.Clear();

      // Args is set before Format, so the formatted command carries the "off" argument.
      XC4CpuCmdList.cmdEcho.Args = new[] { "off" };
      _scComSource.Commands.Add(new ComSourceItem()
        {
          Content = XC4CpuCmdList.cmdEcho.Format()
        } );

      _scComSource.RxEot = new string[] { XC4CpuCmdList.RxEchoOffEot };

      _comPort.StartTransmission();
    }

    private void XC4EchoOnStart()
    {
      _scComSource.Commands.Clear();

      XC4CpuCmdList.cmdEcho.Args = new[] { "on" };
      _scComSource.Commands.Add(new ComSourceItem()
      {
        Content = XC4CpuCmdList.cmdEcho.Format()
      });

      // With echo back on, the reply end is taken as the "?:" prompt.
      _scComSource.RxEot = new string[] { "?:" };

      _comPort.StartTransmission();
    }

    private void XC4VersionStart()
    {
      _scComSource.Commands.Clear();

      _scComSource.Commands.Add(new ComSourceItem()
      {
        Content = XC4CpuCmdList.cmdVersion.Format()
      });

      _scComSource.RxEot = new string[] { XC4CpuCmdList.RxEchoOffEot };

      _comPort.StartTransmission();
    }

    private void XC4MonitorOffStart()
    {
      _scComSource.Commands.Clear();

      _scComSource.Commands.Add(new ComSourceItem()
      {
        Content = XC4CpuCmdList.cmdExit.Format()
      });

      // The reply to this command is taken as complete at the first CR LF.
      _scComSource.RxEot = new string[] { _CrLf };

      _comPort.StartTransmission();
    }

    private void XC4AmbientEnabledStart()
    {
      _scComSource.Commands.Clear();

      // The same sys command reads a different parameter depending on Args: here .EnableAmbient,
      // and .IdNumber in the next step.
      XC4CpuCmdList.cmdSys.Args = new[] { ".EnableAmbient" };

      _scComSource.Commands.Add(new ComSourceItem()
        {
          Content = XC4CpuCmdList.cmdSys.Format()
        });

      _scComSource.RxEot = new string[] { XC4CpuCmdList.RxEchoOffEot };

      _comPort.StartTransmission();
    }

    private void XC4IdNumberStart()
    {
      _scComSource.Commands.Clear();

      XC4CpuCmdList.cmdSys.Args = new[] { ".IdNumber" };

      _scComSource.Commands.Add(new ComSourceItem()
      {
        Content = XC4CpuCmdList.cmdSys.Format()
      });

      _scComSource.RxEot = new string[] { XC4CpuCmdList.RxEchoOffEot };

      _comPort.StartTransmission();
    }

    private void OnScanFinished()
    {
      // Clears the busy flag before raising the event, so a handler can start a new Scan.
      _scanning = false;

      if (ScanFinished != null)
        ScanFinished(this, EventArgs.Empty);
    }

    /// <summary>
    /// Adds the untried rates to ScanIndex and moves the index past the end, so the next
    /// GetNextBaudRate fails and the scan moves to the next port. Example: after 38400 the index is
    /// 1, so ScanIndex rises by 8.
    /// </summary>
    private void SkipComPort()
    {
      ScanIndex = ScanIndex + (_baudRatesToCheck.Length - _baudRateIndex);
      _baudRateIndex = _baudRatesToCheck.Length;
    }
    #endregion

    /// <summary>
    /// Cuts each name, in place, after its first run of digits: "COM12x" becomes "COM12". Names
    /// without digits, or ending in digits, stay unchanged.
    /// </summary>
    public static void CorrectPortNames(string[] portNames)
    {
      if (portNames == null) return;

      for (var i = 0; i < portNames.Length; i++)
      {
        var portName = portNames[i];
        var pos = -1;
        int val;
        for (var t = 0; t < portName.Length; t++)
        {
          if (pos < 0 && Int32.TryParse(new string(portName[t], 1), out val))
            pos = t;

          if (pos > -1 && !Int32.TryParse(new string(portName[t], 1), out val))
          {
            portNames[i] = portName.Substring(0, t);
            break;
          }
        }
      }
    }
  }
}
