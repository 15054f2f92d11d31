/*
 * Builds outgoing command packets and checks incoming reply packets in the comma-separated
 * key=value format. CommandPacketToString writes an optional Id, the fixed Info, MacAddr and Cmd.
 * ResponsePacketFromString splits a reply into a dictionary, throws InvalidOperationException
 * unless Info and MacAddr match and Resp is present, and then stores Resp. UdpBroadcastCom catches
 * that exception to drop packets meant for other commands or devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;

namespace SolarDisplayConfigurator.DALNOVAN.IO
{
    /// <summary>
    /// Text packet made of comma-separated key=value tokens; an example is
    /// "Id=3,Info=PelmetoConfigDALNOVAN,MacAddr=...,Cmd=...".
    /// </summary>
    class UdpConfigPacket
    {
        /// <summary>
        /// Sent as Info in every command packet. ResponsePacketFromString accepts only replies
        /// whose Info equals ConfigResponseInfo.
        /// </summary>
        public static readonly string ConfigInfo = "PelmetoConfigDALNOVAN";
        public static readonly string ConfigResponseInfo = "PelmetoConfigXC4Response";

        private static readonly string TokenDelim = ",";
        private static readonly string ValueDelim = "=";

        private static readonly string IdToken = "Id";
        private static readonly string InfoToken = "Info";
        private static readonly string MacAddrToken = "MacAddr";
        private static readonly string CmdToken = "Cmd";
        private static readonly string RespToken = "Resp";

        //ctor
        #region ctor
        public UdpConfigPacket()
        {
            // An empty Id means no Id token is written. An empty MacAddr or Command makes
            // CommandPacketToString throw ArgumentException.
            Id = "";
            MacAddr = "";
            Command = "";
            Response = "";
        }
        #endregion

        //properties
        #region properties
        public string Id { get; set; }//optional
        /// <summary>
        /// Read-only, so outgoing packets always carry ConfigInfo.
        /// </summary>
        public string Info
        {
            get { return ConfigInfo; }
        }
        public string MacAddr { get; set; }
        public string Command { get; set; }
        /// <summary>
        /// Set only by ResponsePacketFromString, from the untrimmed Resp value.
        /// </summary>
        public string Response { get; private set; }
        #endregion

        //methodes
        #region methodes
        public string CommandPacketToString()
        {
            StringBuilder sb = new StringBuilder();
            // With Id "7", MacAddr "M" and Command "c", the result is
            // "Id=7,Info=PelmetoConfigDALNOVAN,MacAddr=M,Cmd=c". No escaping is done, so
            // separators inside values go into the packet as they are.
            if (!string.IsNullOrEmpty(Id))
            {
                sb.Append(IdToken).Append(ValueDelim).Append(Id);
                sb.Append(TokenDelim);
            }
            sb.Append(InfoToken).Append(ValueDelim).Append(Info);
            sb.Append(TokenDelim);
            if (string.IsNullOrEmpty(MacAddr))
                throw new ArgumentException("Invalid Mac Address");
            sb.Append(MacAddrToken).Append(ValueDelim).Append(MacAddr);
            sb.Append(TokenDelim);
            if (string.IsNullOrEmpty(Command))
                throw new ArgumentException("Invalid Command");
            sb.Append(CmdToken).Append(ValueDelim).Append(Command);
            return sb.ToString();
        }

        public void ResponsePacketFromString(string data)
        {
            Dictionary<string, string> keyValues;
            string value;

            keyValues = GetKeyValuePairs(data);
            // A reply without an Id token passes this check; one carrying a different Id is
            // rejected as belonging to another command.
            if (keyValues.ContainsKey(IdToken))
                if(!string.IsNullOrEmpty(keyValues[IdToken]) && keyValues[IdToken] != Id)
                    throw new InvalidOperationException("Invalid Id");

            // These comparisons are ordinal and case-sensitive.
            if(!keyValues.TryGetValue(InfoToken, out value))
                throw new InvalidOperationException("missing " + InfoToken);
            if(value != ConfigResponseInfo)
                throw new InvalidOperationException("invalid Info: " + value);

            if (!keyValues.TryGetValue(MacAddrToken, out value))
                throw new InvalidOperationException("missing " + MacAddrToken);
            if (value != MacAddr)
                throw new InvalidOperationException("invalid MacAddr: " + value);

            if (!keyValues.TryGetValue(RespToken, out value))
                throw new InvalidOperationException("missing " + RespToken);

            // Response changes only after every check passes, so a rejected packet leaves the
            // previous value in place.
            Response = value;
        }

        private Dictionary<string, string> GetKeyValuePairs(string data)
        {
            string[] keyValues;

            // Empty tokens, for example from a trailing comma, are skipped.
            keyValues = data.Split(new string[] { TokenDelim }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            foreach (string keyValue in keyValues)
            {
                string[] parts = keyValue.Split(new string[] { ValueDelim }, StringSplitOptions.RemoveEmptyEntries);
                // Every token needs exactly one key and one value. "Key=" or "a=b=c" throws, and
                // so does a value containing a comma, because the text after that comma becomes a
                // token without "=".
                if (parts.Length != 2)
                    throw new InvalidOperationException("keyVal.Length != 2");
                // The response keeps its whitespace: its end marker may be "\r\n".
                keyValuePairs.Add(parts[0].Trim(), parts[0].Trim() == RespToken ? parts[1] : parts[1].Trim());
            }
            return keyValuePairs;
        }
        #endregion
    }
}
