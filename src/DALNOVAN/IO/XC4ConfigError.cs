using System;

namespace DALNOVAN.IO
{
    /// <summary>
    /// Class containing some error info and the cmd which caused the error 
    /// </summary>
    public class XC4ConfigError
    {
        public XC4ConfigErrCode ErrCode { get; private set; }

        public string Cmd { get; private set; }

        public string ErrMsg { get; private set; }


        public XC4ConfigError(XC4ConfigErrCode errCode, string cmd, string errMsg)
        {
            // cmd and errMsg must not be null but may be empty. All values are fixed after
            // construction.
            if (cmd == null)
                throw new ArgumentNullException("cmd");
            if (errMsg == null)
                throw new ArgumentNullException("errMsg");

            ErrCode = errCode;
            Cmd = cmd;
            ErrMsg = errMsg;
        }
    }
}
