/*
 * Holds a configurator version together with the minimum CPU and Ethernet versions it needs. The
 * constructor rejects null, a part count below 1, and any version string that does not have
 * exactly that many integer parts.
 */
using System;

namespace DALNOVAN.IO.Evaluation
{
    class ConfiguratorVersion
    {
        public string Version { get; private set; }
        public string MinVerCpu { get; private set; }
        public string MinVerEth { get; private set; }
        public int VerParts { get; private set; }
        public string Delimiter { get; private set; }

        public ConfiguratorVersion(string version, string minVerCpu, string minVerEth, int verParts, string delimiter)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            if (minVerCpu == null)
            {
                throw new ArgumentNullException("minVerCpu");
            }
            if (minVerEth == null)
            {
                throw new ArgumentNullException("minVerEth");
            }
            if (delimiter == null)
            {
                throw new ArgumentNullException("delimiter");
            }
            if (verParts < 1)
            {
                throw new ArgumentOutOfRangeException("verParts");
            }

            // Part count and delimiter are stored first because the three validations below use
            // these properties.
            this.VerParts = verParts;
            this.Delimiter = delimiter;
                
            if (!ValidateVersion(version, VerParts, Delimiter))
            {
                throw new ArgumentException("version");
            }
            if (!ValidateVersion(minVerCpu, VerParts, Delimiter))
            {
                throw new ArgumentException("minVerCpu");
            }
            if (!ValidateVersion(minVerEth, VerParts, Delimiter))
            {
                throw new ArgumentException("minVerEth");
            }
            // The version properties are assigned only after all three strings pass validation.
            this.Version = version;
            this.MinVerCpu = minVerCpu;
            this.MinVerEth = minVerEth;
        }
        
        /// <summary>
        /// Splits on the whole delimiter string and keeps empty entries, so an empty part fails
        /// int.TryParse. With 3 parts and ".", "1.2.3" passes, while "1.2", "1..3" and "1.2.x"
        /// fail.
        /// </summary>
        private bool ValidateVersion(string ver, int parts, string delimiter)
        {
            string[] parsedVers = ver.Split(new string[] { delimiter }, StringSplitOptions.None);
            if (parsedVers.Length != parts)
            {
                return false;
            }
            int i;
            foreach (string v in parsedVers)
            {
                if (!int.TryParse(v, out i))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
