/*
 * Event data for a broadcast reply: info text and IP address, set by subclasses.
 */
using System;

namespace DALNOVAN.IO.Evaluation
{
    abstract class BroadcastDevResponseEventArgs : System.EventArgs
    {
        public string Info { get; protected set; }
        public string IpAdr { get; protected set; }
    }
}
