using System;

namespace DALNOVAN.Evaluation
{
    /// <summary>
    /// Compares dotted numeric versions part by part.
    /// </summary>
    class XC4VersionChecker
    {
        private string _delimiter;

        public XC4VersionChecker(string Delimiter)
        {
            this._delimiter = Delimiter;
        }

        /// <summary>
        /// True when the version equals or exceeds the minimum.
        /// </summary>
        public bool Check(string version, string minVersion)
        {
            if (Compare(version, minVersion) < 0)
            {
                return false;
            }
            return true;
        }

        private int Compare(string version, string minVersion)
        {
            if (_delimiter == null)
            {
                throw new ArgumentNullException("Delimiter");
            }
            if (version == null)
            {
                throw new ArgumentNullException("Version");
            }
            if (minVersion == null)
            {
                throw new ArgumentNullException("MinVersion");
            }
            // split version string into its parts
            string[] splittedVersion = version.Split(_delimiter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] splittedMinVersion = minVersion.Split(_delimiter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            // an empty version is treated as less than the min version
            if (splittedVersion.Length == 0)
            {
                return -1;
            }

            // delete everything what comes after the minor number including blanks. E.g. 1.5.3 Dev Test -> 1.5.3
            splittedVersion[splittedVersion.Length - 1] = splittedVersion[splittedVersion.Length - 1].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[0];

            // comparing version with minimum version, part by part over the parts both have
            int max = Math.Min(splittedMinVersion.Length, splittedVersion.Length);
            for (int i = 0; i < max; i++)
            {
                int actualVersionPart;

                if (int.TryParse(splittedVersion[i], out actualVersionPart) == false)
                {
                    return -1;
                }

                // int.Parse throws FormatException if the minimum is not numeric.
                int minVersionPart = int.Parse(splittedMinVersion[i]);

                // if version number is less than the minimum return -1
                if (actualVersionPart < minVersionPart)
                {
                    return -1;
                }
                // if version number is greater than minimum return 1
                else if (actualVersionPart > minVersionPart)
                {
                    return 1;
                }
            }

            // actual version number is smaller then the minimum version
            if (splittedMinVersion.Length > splittedVersion.Length)
            {
                return -1;
            }
            else if (splittedMinVersion.Length < splittedVersion.Length)
            {
                return 1;
            }
            // version number is equal to minimum version number
            else
            {
                return 0;
            }
        }
    }
}
