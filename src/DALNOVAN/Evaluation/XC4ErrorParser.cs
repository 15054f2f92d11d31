/*
 * Recognises a device reply that reports errors and gathers its message lines into Error. The
 * first line must read "ERROR(S):" in any case. Error changes only when Parse returns true.
 */
using System;
using System.Text;

namespace DALNOVAN.Evaluation
    {
    internal class XC4ErrorParser
        {
        private const string DELIMITER      = "\r\n";
        private const string ERROR_ID       = "ERROR(S):";
        private const string ERR_MSG_DELIMITER = "\r\n";

        public string Error { get; private set; }

        public XC4ErrorParser()
            {
            Error = "";
            }

        public bool Parse (string error)
            {
            if (error == null)
                throw new ArgumentNullException ("error");

            // trim any leading \r\n
            error = error.TrimStart (DELIMITER.ToCharArray ());

            // CR and LF are split on separately, so "ERROR(S):\r\nA\r\nB" gives "ERROR(S):", "",
            // "A", "", "B". The loop skips the empty pieces and ends each message with CRLF,
            // giving "A\r\nB\r\n".
            string[] list = error.Split (DELIMITER.ToCharArray ());

            if (list[0].ToLower() != ERROR_ID.ToLower())
                return false;

            StringBuilder sb = new StringBuilder ();
            for (int i = 1; i < list.Length; i++)
                {
                if (list[i] != "")
                    {
                    sb.Append (list[i]);
                    sb.Append (ERR_MSG_DELIMITER);
                    }
                }

            Error = sb.ToString ();

            return true;
            }
        }
    }
