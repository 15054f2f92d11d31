/*
 * Outcome of one scan: the overall result plus one error text per failed interface address. The
 * list starts empty and is only appended to.
 */
using System;
using System.Collections.Generic;

namespace DALNOVAN.IO
{
    class EthScanFinishedEventArgs : EventArgs
    {
        public EthScanResult Result { get; set; }
        public List<string> ErrMessage { get; private set; }

        public EthScanFinishedEventArgs(EthScanResult result)
        {
            Result = result;
            ErrMessage = new List<string>();
        }
    }
}
