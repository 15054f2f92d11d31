/*
 * Contract for a source of commands to transmit: the list of items, the terminator added when
 * sending, the terminators expected in replies, and a handler for each reply.
 */
using System.Collections.Generic;

namespace DALNOVAN.IO
{
    /// <summary>
    /// Interface for command sources
    /// </summary>
    public interface IComSource
    {
        List<ComSourceItem> CmdList();
        string TxEndOfTelegram();
        string[] RxEndOfTelegram();
        bool ResponseHandler(string response, string cmd);
    }

}
