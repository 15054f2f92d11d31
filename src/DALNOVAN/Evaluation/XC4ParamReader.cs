using System;

using DALNOVAN.CmdInterface;
using DALNOVAN.Config.Builder;

namespace DALNOVAN.Evaluation
    {
    /// <summary>
    /// The XC4ParamReader class validates and extracts the received dalnovan device
    /// responses to serial port commands. 
    /// 
    /// The XC4ParamReader must be able to handle commands like "S1" as well as
    /// "S1.Baud". if the command sent is "S1.baud"
    /// then the device's response might be only the value, 
    /// or maybe the namespace and value. For example:
    /// 
    ///     Send Command:   S1.Baudrate
    ///     Example 1:      38400
    ///     Example 2:      S1.Baudrate=38400
    /// 
    /// The parsed out response of the  DALNOVAN device to the serial port command
    /// is stored in the class properties.
    /// </summary>
    public class XC4ParamReader
        {
        private const string VALUE_DELIMITER     = "\r\n";      // value delimiter used by the device responses.
        private const string NAMESPACE_DELIMITER = ".";         // namespace delimiter.
        private XC4ReadParam _param;                            // the response of the command
        private string[]     _readCmds;                         // commands sent to get the _param response


        public XC4ReadParam Param { get { return _param; } }


        /// <summary>
        ///  Create the XC4ParamReader with the commands expected to be sent.
        /// </summary>
        /// <param name="readCmds">The commands expected to be sent.</param>
        public XC4ParamReader(string[] readCmds)
            {
            if (readCmds == null)
                throw new ArgumentNullException("readCmds");
            if (readCmds.Length < 1)
                throw new ArgumentOutOfRangeException ("readCmds.Count");
            _readCmds = readCmds;
            }

        /// <summary>
        /// Parse the response string to extract response parameters. If the response string is valid
        /// the XC4ReadParam for this response can be read out of the Param property. For example, the
        /// responses to a S1.Baudrate command would result in a Param.ReadCmd property of "S1" with a
        /// Param.Name of "Baudrate" and Param.Value of "38400" as calculated from the response string.
        /// </summary>
        /// <param name="cmd">The DALNOVAN command used.</param>
        /// <param name="response">The DALNOVAN devices response to the command</param>
        /// <returns>Returns true if the read param was extracted from, false if it failed to parse.</returns>
        public bool Parse (string cmd, string response)
            {
            _param = null;

            if (cmd == null || response == null)
                return false;

            // cmd should only contain valid commands, no wildcards or null strings.
            // a command like "S1" will contain only the device ID and command group,
            // another example of a valid command not containing a parameter name is "SER".

            int    cmdIndex  = -1;
            string readCmd   = "";

            foreach (string tmp in _readCmds)
                {
                // Matching is by prefix, and the first entry in _readCmds that matches wins. Put
                // longer commands before their own prefixes, for example "S1.x" before "S1".
                cmdIndex = cmd.IndexOf (tmp, 0);
                if (cmdIndex == 0)
                    {
                    readCmd = tmp;
                    break;
                    }
                }
            if (cmdIndex != 0)
                return false;

                string paramName = cmd.Substring (cmdIndex + readCmd.Length);

            paramName = paramName.Trim ();
            // The leading '.' is removed, so "S1.Baudrate" gives the name "Baudrate". With no name
            // left, the name is set to the command itself, which marks a read-all.
            paramName = paramName.TrimStart (NAMESPACE_DELIMITER.ToCharArray ());
            if (paramName == string.Empty)
                paramName = readCmd;

            // Only the outer CR/LF are stripped. Inner line breaks are kept so that
            // ParseReadAllResult can split them.
            response = response.Trim (VALUE_DELIMITER.ToCharArray ());

            _param = new XC4ReadParam (readCmd, paramName, response);

            return true;
            }


        /// <summary>
        /// Calculates all of the parameter values from a "ReadAll" command.
        /// </summary>
        /// <param name="readParam">The result of a readall command, e.g. for the command S2 the
        /// readParam.Value property contains:
        ///    "S2.Power_Out=38400,38400,38400,38400\r\nS2.Power_In=38400,38400,38400,38400\r\nS2.Baudrate=38400,38400,38400,38400"
        /// </param>
        /// <returns>Returns the parameters read, an empty array if readParam contains a namespace.</returns>
        public static XC4ReadParam[] ParseReadAllResult (XC4ReadParam readParam)
            {
            if (readParam == null)
                throw new ArgumentNullException ("param");

            // A name that differs from ReadCmd marks a single parameter, not a read-all reply.
            if (readParam.Name != readParam.ReadCmd) // contains namespace
                return new XC4ReadParam [0];

            // This changes the Value of the caller's object as well.
            readParam.Value = readParam.Value.Trim (VALUE_DELIMITER.ToCharArray ());
            string[] values = readParam.Value.Split (VALUE_DELIMITER.ToCharArray (), StringSplitOptions.RemoveEmptyEntries);
            XC4ReadParam[] xp = new XC4ReadParam[values.Length];
            
            for (int i = 0; i < values.Length; i++)
                {
                // Convert parameter to DALNOVAN name/value pair. Use XC4ParamConverter because this naming is 
                // standardized in other SW parts too.
                XC4Parameter tmp = XC4ParamConverter.StringToXC4Param (values[i].TrimStart (NAMESPACE_DELIMITER.ToCharArray ()));
                xp[i] = new XC4ReadParam (readParam.ReadCmd, tmp.Name, tmp.Value);
                }

            return xp;
            }


        /// <summary>
        /// Remove the eval data from the response string.
        /// </summary>
        /// <param name="readParam">The parameter to remove the eval data from.</param>
        public static void RemoveHeader (XC4ReadParam readParam)
            {
            if (readParam == null)
                throw new ArgumentNullException ("param");

            // Only the text after the last CR or LF is kept. A reply that ends in a line break
            // leaves an empty value.
            string[] vals = readParam.Value.Split (VALUE_DELIMITER.ToCharArray ());

            if (vals.Length != 0)
                readParam.Value = vals[vals.Length - 1];
            }
        }
    }
