/*
 * Sends a command source's commands one at a time as UDP broadcast text packets addressed by MAC,
 * waiting for each reply before sending the next. Connect binds one UdpClient per active interface
 * and starts a polling read thread. StartTransmission sends the first command, and
 * ContinueTransmission sends each later one after a matching reply, a timeout or an abort. Sends
 * run on the thread pool, while three ManualResetEvents and a claim lock make sure only one of
 * reply or timeout advances each step. Replies are checked by UdpConfigPacket, cut at the source's
 * end-of-telegram marker and handed to the source's ResponseHandler. Eot reports success, abort or
 * failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DALNOVAN.IO;

namespace SolarDisplayConfigurator.DALNOVAN.IO
{
    //##########################################################################################
    //main class
    //##########################################################################################
    class UdpBroadcastCom : IComChannel, IDisposable
    {
        /// <summary>
        /// Code page 437 is used both to encode outgoing packets and to decode replies, so both
        /// directions share one byte-to-character mapping.
        /// </summary>
        private const int CODE_PAGE = 437;//Dec2Hex = 1B5

        //properties
        #region properties
        public int RxPort { get { return _rxPort; } set { if (value < 1) throw new ArgumentOutOfRangeException("RxPort"); else _rxPort = value; } }
        /// <summary>
        /// TxPort is the destination port of the broadcast endpoint built in Connect; like RxPort,
        /// it must be at least 1.
        /// </summary>
        public int TxPort { get { return _txPort; } set { if (value < 1) throw new ArgumentOutOfRangeException("TxPort"); else _txPort = value; } }
        /// <summary>
        /// Milliseconds each command waits for its reply before the timeout path runs. The default
        /// is 2000, and 0 turns the wait into a single immediate check.
        /// </summary>
        public int RxContinueTout { get { return _rxContinueTout; } set { if (value < 0) throw new ArgumentOutOfRangeException(); else _rxContinueTout = value; }}
        /// <summary>
        /// Copied into both packets at Connect, so changing it later does not affect an open
        /// connection. CommandPacketToString throws if it is empty.
        /// </summary>
        public string MacAddr { get; set; }
        #endregion

        //members
        #region members
        private bool _disposed = false;//a flag to indicate whether the object has already been disposed
        /// <summary>
        /// Built in Connect from the broadcastAddress setting and TxPort. Every command is sent to
        /// it from every bound client.
        /// </summary>
        private IPEndPoint _broadcastEndPoint;
        private IComSource _comSource = null;

        /// <summary>
        /// Index of the next command to take from the source. It advances when a command is taken,
        /// so CurSequIndex counts commands already sent; for example, it is 1 while the first
        /// command awaits its reply.
        /// </summary>
        private int _txCount = 0;//tx sequ count
        /// <summary>
        /// Read only in ContinueTransmission and ReadThread, so an abort takes effect at the next
        /// reply or timeout.
        /// </summary>
        private bool _abortTx = false;
        /// <summary>
        /// Delay of the command last sent, slept before the next one is sent. For example, if the
        /// first item has Delay 500, its reply is handled, 500 ms pass, and then item two is sent.
        /// </summary>
        private int _delay = 0;

        /// <summary>
        /// Content of the command in flight, without the end-of-telegram marker. It is passed to
        /// ResponseHandler and to timeout reports.
        /// </summary>
        private string _cmd;
        private UdpConfigPacket _configPacket;
        private UdpConfigPacket _respPacket;
        /// <summary>
        /// Incremented for every command and never reset, so ids keep rising across transmissions;
        /// the first id is "1".
        /// </summary>
        private int _packetID;
        /// <summary>
        /// Non-null while connected. Connect refuses to run again until ReadThread clears it on
        /// abort or failure.
        /// </summary>
        private Thread _readThread = null;

        private int _rxPort;
        private int _txPort;
        private int _sequCount = 0;
        /// <summary>
        /// Set when a reply to the command in flight is claimed. It is reset before each send, and
        /// WriteThread waits on it.
        /// </summary>
        private ManualResetEvent _rxDataEvent = new ManualResetEvent(false);
        /// <summary>
        /// Starts set. It is reset while a send runs and set again when the send ends or fails, so
        /// ContinueTransmission never starts a new command during a send.
        /// </summary>
        private ManualResetEvent _writeDoneEvent = new ManualResetEvent(true);
        /// <summary>
        /// Set means the reply window is closed. It starts set; WriteThread resets it after
        /// sending, and ContinueTransmission or a timeout claim sets it again. ReadThread parses
        /// replies only while it is reset.
        /// </summary>
        private ManualResetEvent _lockRxEvent = new ManualResetEvent(true);

        private int _rxContinueTout = 2000;


        private class UdpInfo
        {
            public UdpClient client;
            public IPEndPoint localEndPoint;
            /// <summary>
            /// Marked before the client is closed; ReadThread skips marked entries.
            /// </summary>
            public bool closed = false;
        }
        /// <summary>
        /// One entry per bound local address. Every iteration over it, in send, receive and
        /// dispose, holds _lockUdpCom.
        /// </summary>
        private List<UdpInfo> _udpCom = new List<UdpInfo>();
        private object _lockUdpCom = new object();
        /// <summary>
        /// Guards ClaimReply and ClaimRxTimeout so that their check-and-set steps never interleave.
        /// </summary>
        private object _lockRxStep = new object();
        #endregion

        //ctor
        #region ctor
        public UdpBroadcastCom()
        {
        }
        #endregion

        //region IDisposable
        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            //This conditional is important to prevent infinite loops and unreliable code
            if (!_disposed && disposing)
            {
                // Closing under _lockUdpCom waits until no send or receive loop is iterating the
                // clients.
                lock (_lockUdpCom)
                {
                    foreach (UdpInfo info in _udpCom)
                    {
                        info.closed = true;
                        info.client.Close();
                    }
                    _udpCom.Clear();
                }

                // Connect clears _disposed again, so a closed instance can connect anew.
                _disposed = true;
                // The abort lands in ReadThread's ThreadAbortException handler, which clears
                // _readThread so that Connect can run again.
                if(_readThread != null)
                    _readThread.Abort();
            }
        }

        public void Close()
        {
            Dispose(true);
        }
        #endregion

        //implements IComChannel
        #region IComChannel
        public IComSource ComSource
        {
            get { return _comSource; }
            set
            {
                _comSource = value;
                // Caches the command count for SequCount; a null source or a null list gives 0.
                if (_comSource != null && _comSource.CmdList() != null)
                    _sequCount = _comSource.CmdList().Count();
                else
                    _sequCount = 0;
            }
        }

        public int SequCount { get { return _sequCount; } }
        public int CurSequIndex { get { return _txCount; } }

        public event ComChannelErrorEventHandler ReportError;
        public event ComChannelEotEventHandler Eot;
        public event ComChannelRxEventHandler Rx;

        public bool AbortTransmission()
        {
            // Only raises the flag and always returns true. The step in progress finishes, and the
            // next ContinueTransmission, after a reply or a timeout, raises Eot with
            // TransmissionAborted.
            _abortTx = true;
            return true;
        }

        public bool Connect()
        {
            // A running read thread means the channel is already connected, so it returns false
            // without rebinding.
            if (_readThread != null)
                return false;

            // IPAddress.Parse throws FormatException if the setting is not a valid address.
            _broadcastEndPoint = new IPEndPoint(IPAddress.Parse(SafetyDisplayConfigurator.Properties.Settings.Default.broadcastAddress), TxPort);

            // Creates one client per active interface, bound to that interface's first IPv4
            // address on RxPort. Replies are read on all of them.
            foreach (IPEndPoint localEndPoint in CreateLocalEndPoints(RxPort))
            {
                UdpInfo info = new UdpInfo();
                info.client = new UdpClient(localEndPoint);
                info.localEndPoint = localEndPoint;
                _udpCom.Add(info);
            }

            _disposed = false;

            _configPacket = new UdpConfigPacket() { MacAddr = MacAddr };
            _respPacket = new UdpConfigPacket() { MacAddr = MacAddr };

            // The read thread runs for the life of the connection, polling every client.
            _readThread = new Thread(new ThreadStart(ReadThread));
            _readThread.Start();

            return true;
        }

        public void Disconnect()
        {
            Close();
        }

        public bool StartTransmission()
        {
            // Requires a source and at least one bound client, so Connect must run first;
            // otherwise it returns false and sends nothing.
            if (_comSource == null)
                return false;
            if (_udpCom.Count() == 0)
                return false;

            _txCount = 0;
            _abortTx = false;
            _delay = 0;
            // Runs on the caller's thread up to queueing the first send. With an empty command
            // list, Eot Success is raised before this returns.
            ContinueTransmission();
            return true;
        }


        public string ComDescription { get { return string.Format("Mac: {0}", MacAddr); } }
        #endregion

        //event invocation methods
        #region event invocation methods
        private void OnReportError(ComChannelErrorEventArgs e)
        {
            if (ReportError != null)
                ReportError(this, e);
        }

        private void OnEot(ComChannelEotResultEventArgs e)
        {
            if (Eot != null)
                Eot(this, e);
        }

        private void OnRx()
        {
            if (Rx != null)
                Rx(this, EventArgs.Empty);
        }
        #endregion



        /// <summary>
        /// Returns one endpoint per operational interface, pairing its first usable IPv4 unicast
        /// address with the given port.
        /// </summary>
        private List<IPEndPoint> CreateLocalEndPoints(int port)
        {
            List<IPEndPoint> endPoints = new List<IPEndPoint>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Up) //communication active
                {
                    foreach (UnicastIPAddressInformation uni in ni.GetIPProperties().UnicastAddresses)
                    {
                        if (uni.Address.AddressFamily == AddressFamily.InterNetwork) //IPV4
                        {
                            try
                            {
                                endPoints.Add(new IPEndPoint(uni.Address, port));
                                // Stops at the first IPv4 address that yields an endpoint. If the
                                // constructor rejects the port, the next address is tried instead.
                                break;
                            }
                            catch (ArgumentOutOfRangeException) { }
                        }
                    }
                }
            }
            return endPoints;
        }

        /// <summary>
        /// Returns null when the list is null, empty or used up, which ContinueTransmission treats
        /// as the end. Otherwise it takes item _txCount; for example, with _txCount 0 and _packetID
        /// 4, it sends item 0 as packet "5" and leaves _txCount at 1.
        /// </summary>
        private byte[] GetComSourceNextItem(out int delay)
        {
            delay = 0;
            if (_comSource.CmdList() == null || _comSource.CmdList().Count == 0)
                return null;
            if (_txCount >= _comSource.CmdList().Count)
                return null;

            delay = _comSource.CmdList()[_txCount].Delay;
            _cmd = _comSource.CmdList()[_txCount].Content;
            _packetID++;
            _configPacket.Id = _packetID.ToString();
            _configPacket.Command = _cmd + _comSource.TxEndOfTelegram();
            // The reply packet expects the same Id, so a reply carrying an older command's Id is
            // rejected by ResponsePacketFromString.
            _respPacket.Id = _configPacket.Id;

            byte[] buffer = System.Text.Encoding.GetEncoding(CODE_PAGE).GetBytes(_configPacket.CommandPacketToString());
            _txCount++;
            return buffer;
        }

        private void ContinueTransmission()
        {
            // Waits for any send still running, then closes the reply window so that a late reply
            // to the previous command is ignored.
            _writeDoneEvent.WaitOne();
            _lockRxEvent.Set();

            if (_abortTx)
            {
                OnEot(new ComChannelEotResultEventArgs(ComEotResult.TransmissionAborted));
                return;
            }

            // The previous command's delay, slept after its reply or timeout. The first command
            // has none, since StartTransmission clears it.
            if (_delay > 0)
                Thread.Sleep(_delay);

            int delay;
            byte[] buffer = GetComSourceNextItem(out delay);

            if (buffer != null)
            {
                // Stored for the step after this command is answered.
                _delay = delay;
                // Cleared before the send so that WriteThread's wait covers only this command's
                // reply.
                _rxDataEvent.Reset();
                WriteAsync(buffer);
            }
            else
            {
                OnEot(new ComChannelEotResultEventArgs(ComEotResult.Success));
                return;
            }
        }
        #region WriteAsync
        private void WriteAsync(byte[] buffer)
        {
            // Reset before queueing, so a ContinueTransmission from another thread waits until
            // this send is done.
            _writeDoneEvent.Reset();
            ThreadPool.QueueUserWorkItem(new WaitCallback(WriteThread), buffer);
        }

        private void WriteThread(object stateInfo)
        {
            byte[] buffer = (byte[])stateInfo;

            try
            {
                lock (_lockUdpCom)
                {
                    foreach (UdpInfo info in _udpCom)
                    {
                        // The same packet goes out once per bound client, that is, once per
                        // interface.
                        info.client.Send(buffer, buffer.Length, _broadcastEndPoint);
                    }
                }
                // The send is marked done first, then the reply window opens. A reply can
                // therefore only be claimed after _writeDoneEvent is set, and
                // ContinueTransmission, reached from that reply, waits on that event.
                _writeDoneEvent.Set();
                _lockRxEvent.Reset();
                // A timeout continues the sequence only if no reply was claimed in the meantime;
                // otherwise the reply path has already done so.
                if (!_rxDataEvent.WaitOne(RxContinueTout) && ClaimRxTimeout())
                {
                    OnReportError(new ComChannelErrorEventArgs(ComError.RxTimeOut, _cmd));
                    ContinueTransmission();
                }
            }
            catch(Exception)
            {
                // A failed send releases the wait and ends the transmission with a failed Eot; no
                // further command is queued from here.
                _writeDoneEvent.Set();
                OnEot(new ComChannelEotResultEventArgs(ComEotResult.Failed));
            }

        }

        /// <summary>
        /// A timeout and a late reply take the same lock, so only one of them continues the
        /// sequence: the timeout closes the reply window, a reply marks itself received.
        /// </summary>
        private bool ClaimRxTimeout()
        {
            lock (_lockRxStep)
            {
                if (_rxDataEvent.WaitOne(0))
                    return false;
                _lockRxEvent.Set();
                return true;
            }
        }

        /// <summary>
        /// Reply-side counterpart of ClaimRxTimeout. It fails when the window is already closed;
        /// otherwise it marks the reply received, which also ends WriteThread's wait without a
        /// timeout.
        /// </summary>
        private bool ClaimReply()
        {
            lock (_lockRxStep)
            {
                if (_lockRxEvent.WaitOne(0))
                    return false;
                _rxDataEvent.Set();
                return true;
            }
        }
        #endregion


        #region ReadAsync
        private void ReadThread()
        {
            try
            {
                // Reused as the out-parameter of Receive, so it is overwritten with each sender's
                // address.
                IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);

                while (true)
                {
                    string response = null;
                    lock (_lockUdpCom)
                    {
                        foreach (UdpInfo info in _udpCom)
                        {
                            if (info.closed)
                                continue;
                            // Reads at most one waiting datagram per pass, from the first client
                            // in list order that has data. The loop polls Available instead of
                            // blocking in Receive.
                            if (info.client.Available > 0)
                            {
                                UdpClient udpClient = info.client;
                                byte[] data = udpClient.Receive(ref remoteEndPoint);
                                response = Encoding.GetEncoding(CODE_PAGE).GetString(data);
                                break;
                            }
                        }
                    }

                    if (response != null)
                    {
                        // Rx fires for every datagram, including ones that are rejected later.
                        OnRx();

                        // After an abort, a reply inside the open window triggers
                        // ContinueTransmission, which raises Eot with TransmissionAborted.
                        if (_abortTx)
                        {
                            if (ClaimReply())
                                ContinueTransmission();
                            continue;
                        }

                        try
                        {

                            // Replies are handled only while the window is open; any that arrive
                            // outside it are dropped.
                            if (!_lockRxEvent.WaitOne(0))
                            {
                                // Throws InvalidOperationException for a packet with a different
                                // Info, MacAddr or Id, and the catch below drops that packet.
                                _respPacket.ResponsePacketFromString(response);
                                int eotPos = ComSourceHelper.DetectEot(_comSource, _respPacket.Response);
                                // A packet without the end-of-telegram marker is ignored, and the
                                // wait goes on until the reply or the timeout.
                                if (eotPos > -1)
                                {
                                    if (!ClaimReply())
                                        continue;
                                    // Keeps the characters before eotPos; for example, eotPos 2 on
                                    // "OK\r\n" gives "OK".
                                    response = _respPacket.Response.Substring(0, eotPos);
                                    _comSource.ResponseHandler(response, _cmd);

                                    // The next command, including its delay sleep, starts on this
                                    // thread, so no datagram is read until that command is queued.
                                    ContinueTransmission();
                                }
                            }
                        }
                        catch (InvalidOperationException)
                        {
                        }
                    }

                }
            }
            catch (ThreadAbortException)
            {
                // Cleared so that Connect can start a new thread after Close.
                _readThread = null;
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException)
            {
                // A socket or IO failure ends the transmission as Failed and closes all clients.
                OnEot(new ComChannelEotResultEventArgs(ComEotResult.Failed));
                _readThread = null;
                Close();
            }
        }
        #endregion
    }
}
