/*
 * Abstract base for the event data of one device's reply to a broadcast search; derived classes
 * override the read-only addresses, while remote address and info start as empty strings.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace DALNOVAN.IO
{
    public abstract class BroadcastDevResponseEventArgs : EventArgs
    {
        public virtual string IpAddr { get; }

        public virtual string MacAddr { get; }

        public virtual string RemoteIpAddr { get; set; } = "";

        /// <summary>
        /// Any extra custom Device Info
        /// </summary>
        public virtual string Info { get; set; }

        public BroadcastDevResponseEventArgs()
        {
            Info = "";
        }
    }
}
