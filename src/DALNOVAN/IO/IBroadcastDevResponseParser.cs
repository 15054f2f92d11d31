/*
 * Declares a parser for raw broadcast reply bytes that exposes the parsed result, the remote IP
 * and the error text, plus a two-valued scan result.
 */
namespace DALNOVAN.IO
{
    internal enum EthScanResult
    {
        Success,
        Error
    }
    interface IBroadcastDevResponseParser
    {
        bool Parse(byte[] response);
        BroadcastDevResponseEventArgs Response { get; }
        string RemoteIpAddr { get; set; }
        string Error { get; }
    }
}
