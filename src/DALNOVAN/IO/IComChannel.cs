/*
 * Defines the command channel contract. UdpBroadcastCom shows the order of use: a channel is given
 * an IComSource, then connected, then started. It reports end of transmission (success, aborted or
 * failed), errors such as a receive timeout, and each receive through events. SequCount and
 * CurSequIndex let callers show progress.
 */
using System;

namespace DALNOVAN.IO
{
    public enum ComEotResult
    {
        Success,
        TransmissionAborted,
        Failed
    }

    public enum ComError
    {
        RxTimeOut
    }

    public delegate void ComChannelEotEventHandler(object sender, ComChannelEotResultEventArgs e);
    public delegate void ComChannelErrorEventHandler(object sender, ComChannelErrorEventArgs e);
    public delegate void ComChannelRxEventHandler(object sender, EventArgs e);

    public interface IComChannel
    {
        IComSource ComSource { get; set; }
        int SequCount { get; }
        int CurSequIndex { get; }


        bool Connect();
        void Disconnect();
        bool StartTransmission();
        bool AbortTransmission();
        string ComDescription { get; }

        event ComChannelErrorEventHandler ReportError;
        event ComChannelEotEventHandler Eot;
        event ComChannelRxEventHandler Rx;


    }
}
