/*
 * Reads an output-line parameter named "Out<number>" whose value holds quoted text, storing the
 * results in LineNb and LineData. Parse checks the name first and then the value. On failure the
 * properties may keep earlier values, and LineNb can already be updated when only the value fails.
 */
using System;
using DALNOVAN.CmdInterface;

namespace DALNOVAN.IO.Evaluation
{
    class XC4ShowOutParamParser
    {
        public int LineNb { get; private set; }
        public string LineData { get; private set; }

        public XC4ShowOutParamParser()
        {
            LineData = "";
        }

        public bool Parse(DALNOVAN.CmdInterface.XC4Parameter param)
        {
            if (param == null)
            {
                throw new ArgumentNullException("param");
            }

            if (!GetLineNb(param))
            {
                return false;
            }

            if (!GetLineData(param))
            {
                return false;
            }

            return true;
        }

        private bool GetLineNb(DALNOVAN.CmdInterface.XC4Parameter param)
        {
            // The name must start with "Out", case included. The rest is trimmed and parsed, so
            // "Out 3" gives 3 and "OutX" fails.
            if (param.Name.IndexOf("Out", 0) != 0)
            {
                return false;
            }
            int i;
            if (!Int32.TryParse((param.Name.Substring("Out".Length, param.Name.Length - "Out".Length)).Trim(), out i))
            {
                return false;
            }
            this.LineNb = i;
            return true;
        }

        private bool GetLineData(DALNOVAN.CmdInterface.XC4Parameter param)
        {
            // Takes the text between the first two double quotes and trims it, so a quoted value
            // of "  Hi " gives "Hi". A missing closing quote fails.
            int dataBeginIndex = param.Value.IndexOf('"', 0);
            if (dataBeginIndex < 0)
            {
                return false;
            }
            dataBeginIndex++;
            if (param.Value.Length <= dataBeginIndex)
            {
                return false;
            }

            int dataEndIndex = param.Value.IndexOf('"', dataBeginIndex);
            if (dataEndIndex < 0)
            {
                return false;
            }
            string data = param.Value.Substring(dataBeginIndex, dataEndIndex - dataBeginIndex);
            LineData = data.Trim();

            return true;
        }

    }
}
