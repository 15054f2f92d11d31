/*
 * Extracts the message lines from a device error reply whose first line is "ERROR(S):".
 */
using System;
using System.Linq;
using System.Text;

namespace DALNOVAN.IO.Evaluation
{
    class XC4ErrorParser
    {
        private const string DELIMITER = "\r\n";
        private const string ERROR_ID = "ERROR(S):";
        private const string ERR_MSG_DELIMITER = "\r\n";

        public string Error { get; private set; }

        public XC4ErrorParser()
        {
            Error = "";
        }

        public bool Parse(string error)
        {
            if (error == null)
            {
                throw new ArgumentNullException("error");
            }

            // Leading CR and LF are dropped, and the text is split on each of them separately, so
            // every CRLF leaves an empty entry that the loop skips. For example,
            // "\r\nERROR(S):\r\nE1\r\n" gives Error "E1\r\n". On false, Error keeps its earlier
            // value.
            error = error.TrimStart(DELIMITER.ToCharArray());
            string[] arr = error.Split(DELIMITER.ToCharArray());
            if (arr[0].ToLower() != ERROR_ID.ToLower())
            {
                return false;
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 1; i < arr.Length; i++)
            {
                if (arr[i] == "")
                {
                    continue;
                }
                sb.Append(arr[i]);
                sb.Append(ERR_MSG_DELIMITER);
            }
            Error = sb.ToString();
            return true;
        }
    }
}
