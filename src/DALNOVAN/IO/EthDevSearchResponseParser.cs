/*
 * Turns one raw broadcast reply into device event data by choosing a parser from the reply's own
 * type field. The bytes become text, the text is split into key/value pairs, and the "info" value
 * selects either the XC4 or the XCplus parser. The remote address set by the caller is handed on
 * to that parser. Its result, or its error text, becomes this parser's result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SafetyDisplayConfigurator.DALNOVAN.IO;

namespace DALNOVAN.IO
{
    internal class EthDevSearchResponseParser : IBroadcastDevResponseParser
    {
        private string _remoteIpaddr;
        private BroadcastDevResponseEventArgs _response;

        public EthDevSearchResponseParser()
        {
        }

        public bool Parse(byte[] response)
        {
            // Clearing Error first means a null input returns false with an empty Error, and no
            // earlier failure text survives a later parse.
            Error = "";
            if (response == null)
                return false;

            string str = ResponseParserTools.ResponseToString(response);

            // The header and the raw reply text go in first, so every failure message below also
            // shows the full reply as it was received.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Error Parsing ScanResponse");
            sb.AppendLine(str);
            Dictionary<string, string> dict = ResponseParserTools.GetResponseValues(str, "=", ",");
            if (dict == null)
            {
                sb.AppendLine("Cant detect key value pairs");
                Error = sb.ToString();
                return false;
            }
            try
            {
                // The lookup uses the lowercase key "info"; if that key is absent, the
                // KeyNotFoundException is caught below and reported as a missing key.
                string type = dict["Info".ToLower()];
                if (type != "PelmetoDeviceSearch" && type != "Pelmeto_XCplus_DeviceSearch")
                {
                    sb.AppendLine($"Invalid response type {type}");
                    sb.AppendLine("Expected response types PelmetoDeviceSearch, Pelmeto_XCplus_DeviceSearch");
                    Error = sb.ToString();
                    return false;
                }

                IBroadcastDevResponseParser rp = null;
                if (type == "PelmetoDeviceSearch")
                {
                    rp = new XC4ScanResponseParser();
                }
                else if (type == "Pelmeto_XCplus_DeviceSearch")
                {
                    rp = new XCplusScanResponseParser();
                }
                else
                {
                    throw new InvalidOperationException("Unknown Response Parser Type");
                }


                // The address must be copied before Parse, because a new inner parser is made for
                // every reply and does not otherwise know the sender.
                rp.RemoteIpAddr = RemoteIpAddr;
                if (!rp.Parse(response))
                {
                    Error = rp.Error;
                    return false;
                }

                // _response changes only on success; after a failed parse, Response still returns
                // the previous successful result.
                _response = rp.Response;
                return true;
            }
            catch (KeyNotFoundException)
            {
                sb.Append("Missing key: ");
                sb.AppendLine("Info".ToLower());
                Error = sb.ToString();
                return false;
            }
        }

        public BroadcastDevResponseEventArgs Response
        {
            get { return _response; }
        }

        public string RemoteIpAddr { get => _remoteIpaddr; set => _remoteIpaddr = value; }

        public string Error { get; private set; }
    }
}
