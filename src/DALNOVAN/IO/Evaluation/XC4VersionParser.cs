using System;
using System.Globalization;

namespace DALNOVAN.Evaluation
{
    /// <summary>
    /// Parses CPU version text in the form "DALNOVAN &lt;version words&gt; &lt;Mon&gt; &lt;day&gt;
    /// &lt;year&gt;" into a version string and a date.
    /// </summary>
    class XC4VersionParser
    {
        private const string DELIMITER = " ";
        private const string MANUFACTURER = "Pelmeto";
        private const string DISP_ID = "DALNOVAN";
        private string _versionCpuText;
        private string _versionCpu;
        private string _dateCodeCpu;
        private DateTime _dtDateCodeCpu;
        private string _versionEthCpu;

        public string VersionCpuText
        {
            get { return _versionCpuText; }
        }

        public string VersionCpu
        {
            get { return _versionCpu; }
        }

        public string DateCodeCpu
        {
            get { return _dateCodeCpu; }
        }

        public DateTime DateCodeCpuDT
        {
            get { return _dtDateCodeCpu; }
        }

        public string VersionEthCpu
        {
            get { return _versionEthCpu; }
        }

        public XC4VersionParser()
        {

        }

        public bool ParseCpuVer(string versionText)
        {
            bool ret = false;

            // A null versionText throws NullReferenceException here.
            _versionCpuText = versionText.Trim(DELIMITER.ToCharArray());

            // delete all stuff before DISP_ID
            int dispIdIndex = _versionCpuText.IndexOf(DISP_ID);
            if (dispIdIndex >= 0)
            {
                // Text before the first "DALNOVAN", such as a maker name, is dropped.
                _versionCpuText = _versionCpuText.Substring(dispIdIndex);
            }

            _versionCpu = "";
            string[] parsedVersion = _versionCpuText.Split(DELIMITER.ToCharArray());

            // gets filled with the month, day and year
            string[] dateCode = new string[3];
            int dateCodeItem = 0;

            ParseCpuVerMode mode = ParseCpuVerMode.DispId;
            // parse cpu version looking for DISP_ID and after that collecting the version string until the date come and last parse the date component (day, month, year)
            for (int i = 0; i < parsedVersion.Length; i++)
            {
                if (parsedVersion[i] == "")
                {
                    continue;
                }
                // wait for display ID
                if (mode == ParseCpuVerMode.DispId)
                {
                    if (parsedVersion[i] != DISP_ID)
                    {
                        // Text that does not begin with "DALNOVAN" fails at once and returns false.
                        break;
                    }
                    mode = ParseCpuVerMode.Version;
                }
                // wait for the version number, which starts after the disp id
                else if (mode == ParseCpuVerMode.Version)
                {
                    // still getting version number, in version string there may be no digit at all
                    if (ToMonth(parsedVersion[i]) < 0)
                    {
                        _versionCpu += parsedVersion[i];
                        _versionCpu += " ";
                    }
                    // date code arrived,
                    else
                    {
                        mode = ParseCpuVerMode.DateCode;
                        // The token is handled again in DateCode mode so the month becomes the
                        // first date item.
                        i--;
                    }
                }
                else if (mode == ParseCpuVerMode.DateCode)
                {
                    if (dateCodeItem >= dateCode.Length)
                    {
                        // Tokens after the year are ignored.
                        break;
                    }
                    dateCode[dateCodeItem++] = parsedVersion[i];
                }
            }

            if (mode == ParseCpuVerMode.DateCode && dateCodeItem == dateCode.Length)
            {
                int month = ToMonth(dateCode[0]);

                // The month can only be positive here, because DateCode mode is entered only on a
                // known month token.
                if (month > 0)
                {
                    // Builds month/day/year, for example "Mar 5 2014" gives "3/5/2014"; TryParse
                    // uses the invariant culture, so the result does not depend on the machine's date order.
                    ret = DateTime.TryParse(month.ToString(CultureInfo.InvariantCulture) + "/" + dateCode[1] + "/" + dateCode[2], CultureInfo.InvariantCulture, DateTimeStyles.None, out _dtDateCodeCpu);

                    // DateCodeCpu is set even when the date fails to parse, but the method still
                    // returns false.
                    _dateCodeCpu = "";
                    foreach (string s in dateCode)
                    {
                        _dateCodeCpu += (s + " ");
                    }
                }
            }
            _versionCpu = _versionCpu.Trim();
            return ret;
        }

        public bool ParseEthCpuVer(string verCpu, string verEth)
        {
            if (!ParseCpuVer(verCpu))
            {
                return false;
            }
            // For example CPU "1.5" and Ethernet "2" give "1.5.2".
            this._versionEthCpu = this.VersionCpu + "." + verEth;
            return true;
        }

        private int ToMonth(string monthName)
        {
            // Matching is case-sensitive and needs the English three-letter form; "jan" gives -1.
            switch (monthName)
            {
                case "Jan":
                    {
                        return 1;
                    }
                case "Feb":
                    {
                        return 2;
                    }
                case "Mar":
                    {
                        return 3;
                    }
                case "Apr":
                    {
                        return 4;
                    }
                case "May":
                    {
                        return 5;
                    }
                case "Jun":
                    {
                        return 6;
                    }
                case "Jul":
                    {
                        return 7;
                    }
                case "Aug":
                    {
                        return 8;
                    }
                case "Sep":
                    {
                        return 9;
                    }
                case "Oct":
                    {
                        return 10;
                    }
                case "Nov":
                    {
                        return 11;
                    }
                case "Dec":
                    {
                        return 12;
                    }
                default:
                    {
                        return -1;
                    }
            }
        }

        private enum ParseCpuVerMode
        {
            Manufacturer,
            DispId,
            Version,
            DateCode
        }
    }
}
