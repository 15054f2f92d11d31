/*
 * Turns a read command sent to the device, plus the device's reply, into an XC4ReadParam. Parse
 * matches the command against the configured read commands and derives the parameter namespace
 * from the rest of it. The static helpers then split a read-all reply into single parameters, or
 * keep only the last line of a value.
 */
using System;
using DALNOVAN.CmdInterface;
using DALNOVAN.Settings.Builder;

namespace DALNOVAN.IO.Evaluation
{
    public class XC4ParamReader
    {
        private const string VALUE_DELIMITER = "\r\n";
        private const string NAMESPACE_DELIMITER = ".";

        private XC4ReadParam _param;
        private string[] _readCmds;

        public XC4ReadParam Param
        {
            get { return _param; }
        }

        /// <summary>
        /// At least one read command is required; the array is kept by reference.
        /// </summary>
        public XC4ParamReader(string[] readCmds)
        {
            if (readCmds == null)
            {
                throw new ArgumentNullException("readCmds");
            }
            if (readCmds.Length < 1)
            {
                throw new ArgumentOutOfRangeException("readCmds.Count");
            }
            this._readCmds = readCmds;
        }

        public bool Parse(string cmd, string response)
        {
            _param = null;
            if (cmd == null || response == null)
            {
                return false;
            }

            int readCmdIndex = -1;
            string readCmd = "";

            // detect the read command at the start of cmd and remember its index
            foreach (string s in this._readCmds)
            {
                // The first configured command found at position 0 of cmd wins. When one command
                // is a prefix of another, the one earlier in the array is chosen.
                readCmdIndex = cmd.IndexOf(s, 0);
                if (readCmdIndex == 0)
                {
                    readCmd = s;
                    break;
                }
            }
            // read command was not found return false
            if (readCmdIndex != 0)
            {
                return false;
            }

            // get the namespace out of the command
            // cut off read command
            string strWithoutReadCmd = cmd.Substring(readCmdIndex + readCmd.Length);
            // take out unnecessary whitespace characters
            strWithoutReadCmd = strWithoutReadCmd.Trim();
            // remove leading dots
            strWithoutReadCmd = strWithoutReadCmd.TrimStart(NAMESPACE_DELIMITER.ToCharArray());
            

            // With read command "get", "get .Disp.Bright" gives namespace "Disp.Bright", while a
            // bare "get" uses "get" itself as the namespace.
            string nameSpace;
            // namespace was not set in cmd, pass the rootnode as namespace
            if (strWithoutReadCmd == string.Empty)
            {
                nameSpace = readCmd;
            }
            // set the name space
            else
            {
                nameSpace = strWithoutReadCmd;
            }
            // delete unnecessary delimiters
            response = response.Trim(VALUE_DELIMITER.ToCharArray());

            // create the read "parameter", workaround since reading dalnovan commands behaves different than write commands
            _param = new XC4ReadParam(readCmd, nameSpace, response);
            return true;
        }

        public static XC4ReadParam[] ParseReadAllResult(XC4ReadParam readParam)
        {
            if (readParam == null)
            {
                throw new ArgumentNullException("param");
            }

            // Only a parameter with an empty Name is expanded; any other gets an empty array.
            if (readParam.Name != "")
            {
                return new XC4ReadParam[0];
            }

            // The Value of readParam itself is trimmed in place before splitting.
            readParam.Value = readParam.Value.Trim(VALUE_DELIMITER.ToCharArray());

            string[] result = readParam.Value.Split(VALUE_DELIMITER.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            XC4ReadParam[] readParams = new XC4ReadParam[result.Length];

            for (int i = 0; i < result.Length; i++)
            {
                // Each non-empty line, with leading dots removed, is converted by
                // XC4ParamConverter into a name and value and paired with the original read
                // command.
                XC4Parameter p = XC4ParamConverter.StringToXC4Param(result[i].TrimStart(NAMESPACE_DELIMITER.ToCharArray()));
                readParams[i] = new XC4ReadParam(readParam.ReadCmd, p.Name, p.Value);
            }
            return readParams;
        }

        public static void RemoveHeader(XC4ReadParam readParam)
        {
            if (readParam == null)
            {
                throw new ArgumentNullException("param");
            }

            // Splits on CR and LF and keeps only the text after the last one, so "Disp\r\n5"
            // becomes "5".
            string[] namespaces = readParam.Value.Split(VALUE_DELIMITER.ToCharArray());
            if (namespaces.Length != 0)
            {
                readParam.Value = namespaces[namespaces.Length - 1];
            }
        }
    }
}
