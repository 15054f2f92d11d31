/*
 * Immutable event data for a communication channel: one type carries an error code with its
 * message, the other the result at end of transmission. Both take their values in the constructor
 * and expose them only through getters over readonly fields.
 */
using System;
using System.Net.Sockets;

namespace DALNOVAN.IO
{
    /// <summary>
    /// Class containing com channel error info
    /// </summary>
    public class ComChannelErrorEventArgs : EventArgs
    {
        private readonly ComError _error;
          
        private readonly string _msg;

        public ComError Error
        {
            get { return _error; }
        }

        public string Message
        {
            get { return _msg; }
        }

       

        /// <summary>
        /// The message is stored as given, including null; nothing here checks it.
        /// </summary>
        public ComChannelErrorEventArgs(ComError error, string msg) 
        {
            _error = error;
            _msg = msg;
        }
    }

    public class ComChannelEotResultEventArgs : EventArgs
    {
        private readonly ComEotResult _result;
   
        #region Properties

        public ComEotResult Result
        {
            get { return _result; }
        }
        #endregion Properties

        #region Constructor

        public ComChannelEotResultEventArgs( ComEotResult result) 
        {
          
            _result = result;
        }

        #endregion Constructor
    }
}
