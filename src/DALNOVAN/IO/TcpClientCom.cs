using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DALNOVAN.IO
{
    /// <summary>
    /// Communication channel over a TCP client connection.
    /// </summary>
    internal class TcpClientCom : IComChannel, IDisposable
    {
        // Constants

        private const int READ_BUF_SIZE = 1024;
        private const int CODE_PAGE = 437;

        private delegate void AsyncWriteCaller(byte[] buffer, int delay);

        // Fields

        private StringBuilder _rxData = new StringBuilder();
        /// <summary>
        /// Shared receive buffer, used only by the read thread; each Read overwrites it, so only
        /// the first nrOfBytes bytes are valid.
        /// </summary>
        private byte[] _rxBuf = new byte[TcpClientCom.READ_BUF_SIZE];
        /// <summary>
        /// Signalled by the read thread whenever a Read returns, including on connection close;
        /// reset before each write so WriteAsyncDone can time the response.
        /// </summary>
        private ManualResetEvent _rxDataEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set means no response is expected and received bytes are discarded; reset once a command
        /// has been written so its response is collected.
        /// </summary>
        private ManualResetEvent _lockRxEvent = new ManualResetEvent(true);
        private readonly object _rxSync = new object();
        private bool _disposed = false;
        private TcpClient _tcpClient = null;
        private NetworkStream _netStream = null;
        private IComSource _comSource;
        private int _txCount;
        private bool _abortTx;
        private string _cmd;
        private int _delay;
        private IAsyncResult _arWriteAsync;
        private Thread _readThread = null;
        private int _port = 8000;
        /// <summary>
        /// Maximum wait in ms between the end of a write and the first received bytes before
        /// RxTimeOut is reported and the next command is sent.
        /// </summary>
        private int _rxContinueTout = 200; // In ms
        int _sequCount;

        public int Port
        {
            get { return _port; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("Port");

                _port = value;
            }
        }

        public string IpAddress { get; set; }

        /// <summary>
        /// Gets or sets the RxContinueTout.
        /// </summary>
        /// <value>The RxContinueTout.</value>
        public int RxContinueTout
        {
            get
            {
                return _rxContinueTout;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                _rxContinueTout = value;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (!this._disposed && disposing)
            {
                this._disposed = true;
                this._arWriteAsync = null;
                if (this._netStream != null)
                {
                    this._netStream.Close();
                    this._netStream = null;
                }
                if (this._tcpClient != null)
                {
                    this._tcpClient.Close();
                    this._tcpClient = null;
                }
                Thread readThread = this._readThread;
                if (readThread != null)
                    readThread.Abort();
            }
        }

        public void Close()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Gets or sets the <c>Xc.Config.ComSource</c> class.
        /// </summary>
        /// <value>The Xc.Config.ComSource class.</value>
        public IComSource ComSource
        {
            get
            {
                return _comSource;
            }
            set
            {
                _comSource = value;

                // Ensure _sequCount is up to date
                _sequCount = (_comSource?.CmdList() != null) ? _comSource.CmdList().Count() : 0;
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
                return _sequCount;
            }
        }

        /// <summary>
        /// Gets the index of the current send-receive transaction.
        /// </summary>
        /// <value>The current transaction index.</value>
        public int CurSequIndex
        {
            get
            {
                return _txCount;
            }
        }

        public bool StartTransmission()
        {
            if (this._comSource == null)
            {
                return false;
            }
            if (this._tcpClient == null || !this._tcpClient.Connected)
            {
                return false;
            }
            // Restarting resets the command index, so a new transmission always begins with the
            // first command in CmdList.
            _txCount = 0;
            _abortTx = false;
            _delay = 0;
            ContinueTransmission();
            return true;
        }

        /// <summary>
        /// Abort the transmission (takes immediate effect).
        /// </summary>
        public bool AbortTransmission()
        {
            this._abortTx = true;
            return true;
        }

        public bool Connect()
        {
            if (this._tcpClient != null)
            {
                return false; // Already connected
            }
            // A second guard besides _tcpClient, because the read thread can still be alive after
            // the client has been closed.
            if (this._readThread != null) // _readThread will be nulled by Disconnect!
            {
                return false; // Already connected
            }
            try
            {
                this._tcpClient = new TcpClient();
                this._disposed = false;
                // A timeout of zero means no timeout, so ReadThread blocks in Read until data
                // arrives or the stream is closed.
                this._tcpClient.ReceiveTimeout = 0; // Read method blocks until some data is there
                this._tcpClient.Connect(this.IpAddress, this.Port);
                this._netStream = this._tcpClient.GetStream();
                this._readThread = new Thread(new ThreadStart(this.ReadThread));
                this._readThread.Start();
                return true;
            }
            catch (SocketException)
            {
                // Releases the partly created client, so a later Connect does not fail the
                // already-connected check.
                this.Close();
                return false;
            }
        }

        public void Disconnect()
        {
            this.Close();
        }

        /// <summary>
        /// Occurs when Error.
        /// </summary>
        public event ComChannelErrorEventHandler ReportError;

        /// <summary>
        /// Occurs when EOT.
        /// </summary>
        public event ComChannelEotEventHandler Eot;

        /// <summary>
        /// Occurs when data is received.
        /// </summary>
        public event ComChannelRxEventHandler Rx;

        private void OnReportError(ComChannelErrorEventArgs e)
        {
            ComChannelErrorEventHandler ce = this.ReportError;
            if (ce != null)
            {
                ce(this, e);
            }
        }

        private void OnEot(ComChannelEotResultEventArgs e)
        {
            ComChannelEotEventHandler ce = this.Eot;
            if (ce != null)
            {
                ce(this, e);
            }
        }

        private void OnRx()
        {
            ComChannelRxEventHandler ce = this.Rx;
            if (ce != null)
            {
                ce(this, EventArgs.Empty);
            }
        }

        private byte[] GetComSourceNextItem(out int delay)
        {
            delay = 0;

            if ((this._comSource.CmdList() == null) || (this._comSource.CmdList().Count == 0))
            {
                return null;
            }

            if (this._txCount >= this._comSource.CmdList().Count)
            {
                return null;
            }

            // Delay and Content come from the same entry, which is why _txCount is only advanced
            // after both are read.
            delay = this._comSource.CmdList()[this._txCount].Delay;
            this._cmd = this._comSource.CmdList()[this._txCount].Content;
            // Code page 437 maps each character to one byte, and the end-of-telegram marker is
            // appended to every command.
            byte[] data = Encoding.GetEncoding(TcpClientCom.CODE_PAGE).GetBytes(this._cmd + this._comSource.TxEndOfTelegram());
            this._txCount++;

            return data;
        }

        private void ContinueTransmission()
        {
            // wait for socket operation is finished
            if (this._arWriteAsync != null)
            {
                // Blocks until the previous write has completed, so two writes never overlap on
                // the stream.
                this._arWriteAsync.AsyncWaitHandle.WaitOne();
            }
            // Set before the receive text is cleared, so late bytes of the previous response are
            // discarded rather than mixed into the next one.
            this._lockRxEvent.Set();
            this._rxData.Remove(0, this._rxData.Length);
            // Checked between commands only; a write already in progress is always completed
            // first.
            if (this._abortTx)
            {
                this.OnEot(new ComChannelEotResultEventArgs(ComEotResult.TransmissionAborted));
                return;
            }
            // This is the delay of the command sent last, so the pause comes after that command's
            // response, before the next command is sent.
            if (this._delay > 0)
            {
                Thread.Sleep(this._delay);
            }
            int delay;
            byte[] buffer = this.GetComSourceNextItem(out delay);
            if (buffer != null)
            {
                this._delay = delay;
                // Reset and unlocked before the write starts, so a Read returning after this point
                // counts as a reply to this command, even one that arrives before the write has
                // completed.
                this._rxDataEvent.Reset();
                this._lockRxEvent.Reset();
                this.WriteAsync(buffer, delay);
            }
            else
            {
                this.OnEot(new ComChannelEotResultEventArgs(ComEotResult.Success));
            }
        }

        private void WriteAsync(byte[] buffer, int delay)
        {
            if (this._netStream != null)
            {
                // A synchronous Write is run on a delegate thread; its completion callback then
                // waits for the response, and the read thread never blocks on a write.
                Action<byte[], int, int> caller = new Action<byte[], int, int>(this._netStream.Write);
                this._arWriteAsync = caller.BeginInvoke(buffer, 0, buffer.Length, this.WriteAsyncDone, caller);
            }
        }

        private bool ClaimRxTimeout()
        {
            // Uses the same lock as the read thread's check, so a late reply and a timeout never
            // both continue the sequence.
            lock (this._rxSync)
            {
                if (this._rxDataEvent.WaitOne(0))
                    return false;
                this._lockRxEvent.Set();
                return true;
            }
        }

        private void WriteAsyncDone(IAsyncResult ar)
        {
            Action<byte[], int, int> caller = (Action<byte[], int, int>)ar.AsyncState;
            try
            {
                caller.EndInvoke(ar);
                
                // When data arrives in time, this thread does nothing more; ReadThread advances
                // the sequence once it detects the end of the telegram.
                if (!_rxDataEvent.WaitOne(RxContinueTout) && this.ClaimRxTimeout())
                {
                    OnReportError(new ComChannelErrorEventArgs(ComError.RxTimeOut, _cmd));
                   // After a timeout the next command is sent without a response, so a command
                   // with no reply still does not stop the sequence.
                   ContinueTransmission();
                }
                
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                // A write that meets a channel closed meanwhile (Disconnect) fails the same way.
                // Close is called before Failed is raised, so an Eot handler sees a channel that
                // is already closed.
                this.Close();
                this.OnEot(new ComChannelEotResultEventArgs(ComEotResult.Failed));
            }
        }

        /// <summary>
        /// Read Rx Data
        /// </summary>
        private void ReadThread()
        {
            try
            {
                while (true)
                {
                    int nrOfBytes = this._netStream.Read(this._rxBuf, 0, this._rxBuf.Length);
                    // Set only for bytes that are kept, or for a zero-byte read, so a waiting
                    // WriteAsyncDone returns at once instead of timing out.
                    lock (this._rxSync)
                    {
                        if (nrOfBytes == 0 || !this._lockRxEvent.WaitOne(0))
                            _rxDataEvent.Set();
                    }

                    // Zero bytes mean the remote side has closed; Failed is raised and the channel
                    // closed, and the next Read on the disposed stream ends the loop through an
                    // exception.
                    if (nrOfBytes == 0)
                    {
                        this.OnEot(new ComChannelEotResultEventArgs(ComEotResult.Failed));
                        Close();
                    }

                    // A non-blocking check: a set event means no command is waiting for a reply,
                    // so the bytes are dropped.
                    if (this._lockRxEvent.WaitOne(0))
                    {
                        // Else: Just we are closing the connection, resp. there is
                        //       not a cmd to respond!
                        continue;
                    }
                    this._rxData.Append(Encoding.GetEncoding(TcpClientCom.CODE_PAGE).GetString(this._rxBuf, 0, nrOfBytes));
                    OnRx();

                    // While aborting, every received chunk moves straight to ContinueTransmission,
                    // which raises TransmissionAborted.
                    if (this._abortTx)
                    {
                        ContinueTransmission();
                    }

                    string waitSource = this._rxData.ToString();
                    // DetectEot returns the index of the end-of-telegram marker, or -1 when it has
                    // not yet arrived; until then chunks keep accumulating in _rxData.
                    int EotIndex = ComSourceHelper.DetectEot(_comSource, waitSource);
                    if (EotIndex > -1)
                    {
                        // Only the text before the marker goes to ResponseHandler, together with
                        // the command that caused it.
                        waitSource = waitSource.Substring(0, EotIndex);
                        this._comSource.ResponseHandler(waitSource, this._cmd);
                        // Runs on the read thread, so a command delay here also stops reading for
                        // that long.
                        ContinueTransmission();
                        continue;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // Clearing this lets Connect start a new read thread after Disconnect.
                this._readThread = null;
            }
            catch (IOException)
            {
                if (!this._disposed)
                    this.OnEot(new ComChannelEotResultEventArgs(ComEotResult.Failed));
                this._readThread = null;
                this.Close();
            }
        }

        public string ComDescription
        {
            get { return $"IP: {IpAddress}"; }
        }
    }
}
