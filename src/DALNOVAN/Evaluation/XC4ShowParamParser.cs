/*
 * Uses the same steps as XC4ShowOutParamParser. It checks that the parameter name starts with
 * "Out" and reads the integer after it into LineNb. It then takes the text between the first two
 * double quotes of the value, trims it and stores it in LineData. Parse returns false at the first
 * step that fails, so LineNb can change even when the result is false.
 */
using System;

using DALNOVAN.CmdInterface;

namespace DALNOVAN.Evaluation
    {
    // Parses the result of the "showoutX" command of the DALNOVAN device.
    internal class XC4ShowParamParser
        {
        public int    LineNb       { get; private set; }
        public string LineData     { get; private set; }

        public XC4ShowParamParser()
            {
            LineData = "";
            }

        public bool Parse (XC4Parameter param)
            {
            if (param == null)
                throw new ArgumentNullException ("param");

            if (!GetLineNb (param))
                return false;

            if (!GetLineData(param))
                return false;

            return true;
            }

        private bool GetLineNb (XC4Parameter param)
            {
            const string strShowOut = "Out";

            if (param.Name.IndexOf ("Out", 0) != 0)
                return false;

            int nbVal;
            // The rest of the name after the three characters of "Out" is trimmed before parsing,
            // so "Out 7" gives 7, while a name that is exactly "Out" leaves an empty string and
            // fails.
            if (!Int32.TryParse (param.Name.Substring (strShowOut.Length, param.Name.Length - strShowOut.Length).Trim(), out nbVal))
                return false;

            LineNb = nbVal;
            return true;
            }
        private bool GetLineData (XC4Parameter param)
            {
            int startPos = param.Value.IndexOf ('"', 0);
            if (startPos < 0)
                return false;

            // starting '"' found, finding next '"'
            // so position one char after '"'
            startPos++;

            // if string not is long enough there is possibly no more string
            if (param.Value.Length <= startPos)
                return false;

            int endPos = param.Value.IndexOf ('"', startPos);

            if (endPos < 0)
                return false;

            // With the value a"  b  "c, the quotes sit at 1 and 7, so the substring runs from 2
            // with length 5 and trims to "b"; a value with only one quote fails before this point.
            string lineData = param.Value.Substring (startPos, endPos - startPos);

            LineData = lineData.Trim();

            return true;
            }
        }
    }
