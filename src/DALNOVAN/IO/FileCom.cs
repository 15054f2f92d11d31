using System;
using System.IO;
using System.Linq;
using System.Text;

namespace DALNOVAN.IO
{
    /// <summary>
    /// Implementation of ICOMChannel for local files
    /// </summary>
    class FileCom : IComChannel, IDisposable
    {
        #region Private members

        /// <summary>
        /// Code page used to encode the commands
        /// </summary>
        const int CODE_PAGE = 437;

        bool _disposed;
        FileStream _fileStream;
        string _filePath;
        IComSource _comSource;

       
        /// <summary>
        /// Indicates writing of file shall be aborted
        /// </summary>
        bool _abortTx;

        /// <summary>
        /// Number of telegrams already send out
        /// </summary>
        int _writeCount;

        /// <summary>
        /// Actual sending cmd
        /// </summary>
        string _cmd;

        /// <summary>
        /// Sending state
        /// </summary>
        bool _inProgress;

        /// <summary>
        /// The command count is taken when ComSource is set, so later changes to the list are not
        /// reflected.
        /// </summary>
        int _sequCount;

        #endregion Private members

        public string FilePath
        {
            set { _filePath = value; }
            get { return _filePath; }
        }

        #region Constructor

        public FileCom()
        {
        }

        #endregion Constructor

        #region Private methods

        /// <summary>
        /// Opens the FileStream and handles possible errors.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>True if file was successfully open otherwise false.</returns>
        private bool OpenFile(string filePath)
        {
            // FileMode.Create truncates an existing file, and FileShare.None keeps others from
            // opening it while it is open. Any exception gives false with no reason reported.
            FilePath = filePath;
            _disposed = false;
            bool openSuccess = false;

            try
            {
                _fileStream = new FileStream(filePath,
                                              FileMode.Create,
                                              FileAccess.Write,
                                              FileShare.None);

                openSuccess = true;

            }
            catch (Exception)
            {
            }
            finally
            {
                if (!openSuccess)
                {
                    if (_fileStream != null)
                    {
                        _fileStream.Close();
                    }
                }
            }

            return openSuccess;
        }

        #endregion Private methods

        #region ICOM members

        /// <summary>
        /// Sets or gets the reference to object which provides all data for TX
        /// </summary>
        public IComSource ComSource
        {
            set
            {
                _comSource = value;
                // With no source or a null command list the count is 0.
                _sequCount = _comSource != null ? _comSource.CmdList() == null ? 0 : _comSource.CmdList().Count() : 0;
            }
            get { return _comSource; }
        }

        /// <summary>
        /// Number of sequences to send
        /// </summary>
        public int SequCount { get { return _sequCount; } }

        /// <summary>
        /// Actuial sequence index
        /// </summary>
        public int CurSequIndex
        {
            // The count goes up when a command is taken from the source, before its write
            // finishes.
            get { return _writeCount; }
        }

        /// <summary>
        /// Connect to the channel
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            return OpenFile(FilePath);
        }

        /// <summary>
        /// Closes the file
        /// </summary>
        public void Disconnect()
        {
            Dispose();
        }

        /// <summary>
        /// Writes the commands of the com source to the file.
        /// </summary>
        public bool StartTransmission()
        {
            // Connect must have opened the file and a ComSource must be set. Returns false while
            // an earlier run has not reached Eot. The first write starts on the calling thread,
            // and later ones start from write callbacks.
            if (_fileStream == null)
                return false;
            if (_comSource == null)
                return false;
            if (_inProgress)
                return false; //sending unfinished---

            _inProgress = true;
            _writeCount = 0;
            _abortTx = false;
            ContinueWriting();
            return true;
        }

        /// <summary>
        /// Abort actual sending transmission
        /// </summary>
        public bool AbortTransmission()
        {
            // This only sets a flag, and it takes effect before the next command is fetched. A
            // write already started still completes.
            _abortTx = true;
            return true;
        }

        public string ComDescription
        {
            get { return $"File: {FilePath}"; }
        }

        public event ComChannelErrorEventHandler ReportError;
        public event ComChannelEotEventHandler Eot;
        public event ComChannelRxEventHandler Rx;

        private void OnReportError(ComChannelErrorEventArgs e)
        {
            ComChannelErrorEventHandler del = ReportError;
            if (del != null)
            {
                del(this, e);
            }
        }

        private void OnEot(ComChannelEotResultEventArgs e)
        {
            // The flag is cleared before the handlers run, so a handler may start a new
            // transmission.
            _inProgress = false;
            ComChannelEotEventHandler del = Eot;
            if (del != null)
            {
                del(this, e);
            }
        }

        private void OnRx()
        {
            ComChannelRxEventHandler del = Rx;
            if (del != null)
            {
                del(this, EventArgs.Empty);
            }
        }
       

        #endregion ICOM members

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    //Dispose managed ressources
                    if (_fileStream != null)
                    {
                        // The stream becomes null here, so StartTransmission returns false until
                        // Connect opens a file again.
                        _fileStream.Close();
                        _fileStream = null;
                        _disposed = true;
                    }
                }

                //No unmanaged ressources to dispose of
            }
        }

        #endregion IDisposable

        #region Write Helpers

        /// <summary>
        /// Bases on begin-end async write stream method and does continue writing until all data has been written.
        /// </summary>
        private void ContinueWriting()
        {
            // Each step writes one command, and the next step runs from WriteAsyncDone, so
            // commands go to the file strictly in order.
            if (_abortTx)
            {
                OnEot(new ComChannelEotResultEventArgs(ComEotResult.TransmissionAborted));
                return;
            }

            int delay;
            byte[] buffer = GetComSourceNextItem(out delay);

            if (buffer != null)
            {               
                WriteAsync(buffer, delay);
                return;
            }

            //Writing complete
            OnEot(new ComChannelEotResultEventArgs(ComEotResult.Success));
        }

        private byte[] GetComSourceNextItem(out int delay)
        {
            // We support delay for each cmd item
            delay = 0;

            // An empty or null list ends the run with Success.
            if (_comSource.CmdList() == null || _comSource.CmdList().Count == 0)
                return null;

            if (_writeCount >= _comSource.CmdList().Count)
                return null;    //no more data

            delay = _comSource.CmdList()[_writeCount].Delay;

            // _cmd keeps the text so ResponseHandler can get it after the write. Each command gets
            // TxEndOfTelegram appended, for example "AB" with "\r" gives 3 bytes.
            _cmd = _comSource.CmdList()[_writeCount].Content;
            //Append rx/tx EndOfFrame
            byte[] buffer = Encoding.GetEncoding(CODE_PAGE).GetBytes(_cmd + _comSource.TxEndOfTelegram());
            _writeCount++;  // go to next telegram

            return buffer;
        }

        private void WriteAsync(byte[] buffer, int delay)
        {
            _fileStream.BeginWrite(buffer, 0, buffer.Length, WriteAsyncDone, _fileStream);
        }

        /// <summary>
        /// Called after stream has written its last buffer data
        /// </summary>
        /// <param name="ar"></param>
        private void WriteAsyncDone(IAsyncResult ar)
        {
            // Continue writing on event
            // The state object was given to FileStream.BeginWrite() as a parameter.
            FileStream fileS = (FileStream)ar.AsyncState;

            try
            {
                fileS.EndWrite(ar);
                // ResponseHandler gets an empty response and the command just written.
                _comSource.ResponseHandler("", _cmd);   /* just for info */
                ContinueWriting();
            }
            catch (Exception)
            {
                // Any exception from EndWrite, the response handler or the next step lands here.
                AbortTransmission();
                if (_inProgress)
                    OnEot(new ComChannelEotResultEventArgs(ComEotResult.TransmissionAborted));
            }
        }
        #endregion Write Helpers
    }
}
