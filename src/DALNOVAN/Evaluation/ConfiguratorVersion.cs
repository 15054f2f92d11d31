using System;

namespace DALNOVAN.Evaluation
    {
#region ConfigurationVersionClass

    // Stores the information needed to handle a configurator version and the minimum versions of cpu/eth
    // to use this configurator version.
    internal class ConfiguratorVersion
        {
        public string Version       { get; private set; }        // The version of the configurator
        public string MinVerCpu     { get; private set; }        // The minimum version of cpu needed to use the configurator                                                                 // version.
        public string MinVerEth     { get; private set; }        // The minimum version of eth needed.
        public int    VerParts      { get; private set; }         // The number of parts the version consists of (typically 4)
        public string Delimiter     { get; private set; }        // The way the different parts of the version are delimted (typically ".")

        public ConfiguratorVersion (string version, string minVerCpu, string minVerEth, int verParts, string delimiter)
            {
            if (version == null)
                throw new ArgumentNullException ("version");
            if (minVerCpu == null)
                throw new ArgumentNullException ("minVerCpu");
            if (minVerEth == null)
                throw new ArgumentNullException ("minVerEth");
            if (delimiter == null)
                throw new ArgumentNullException ("delimiter");
            if (verParts < 1)
                throw new ArgumentOutOfRangeException ("verParts");

            // These are set before validating, because ValidateVersion reads them.
            VerParts    = verParts;
            Delimiter   = delimiter;

            if (!ValidateVersion (version, VerParts, Delimiter))
                throw new ArgumentException ("version");
            if (!ValidateVersion (minVerCpu, VerParts, Delimiter))
                throw new ArgumentException ("minVerCpu");
            if (!ValidateVersion (minVerEth, VerParts, Delimiter))
                throw new ArgumentException ("minVerEth");

            Version     = version;
            MinVerCpu   = minVerCpu;
            MinVerEth   = minVerEth;
            }

        // Checks if a string is in the correct format
        private bool ValidateVersion (string ver, int parts, string delimiter)
            {
            // An empty part, such as the one in "1..2", fails the int parse, so the version is
            // rejected.
            string[] verNo = ver.Split  (new string[]{ delimiter }, StringSplitOptions.None) ;

            // check format
            if (verNo.Length != parts)
                return false;
            int temp;
            foreach (string part in verNo)
                {							// check if versionsnumbers are numbers
                if (!int.TryParse (part, out temp) )
                    return false;		
                }
            return true;
            }
        }
    #endregion

#region ConfigurationVersionFinderClass
    // This class tryes to find a ConfiguratorVersion class, which matches the available version 
    // of cpu and ethernet. If one is found, this one will be returned.
    internal class ConfiguratorVersionFinder
        {
        // A list of versions to search.
        private ConfiguratorVersion[] Versions = new ConfiguratorVersion[0];

        // Constructor, stores the versions (list) to find.
        public ConfiguratorVersionFinder(ConfiguratorVersion[] versions)
            { 
            if (versions == null)
                throw new System.ArgumentNullException ("versions");
            Versions    = versions;
            }

        // Checks the given cpu and eth version against the complete list, until one versioninfo returns true.
        public ConfiguratorVersion Find (string verCpu, string verEth)
            {
            if (verCpu == null)
                throw new ArgumentNullException ("verCpu");
            if (verEth == null)
                throw new ArgumentNullException ("verEth");

            XC4VersionChecker checker = new XC4VersionChecker (".");
            bool compCpu = false;
            bool compEth = false;

            foreach (ConfiguratorVersion version in Versions)
                {
                // An empty version string counts as compatible, so that side is skipped.
                if (verCpu != "")
                    compCpu = checker.Check (verCpu, version.MinVerCpu);
                else
                    compCpu = true;

                if (verEth != "")
                    compEth = checker.Check (verEth, version.MinVerEth);
                else
                    compEth = true;
                
                // The first entry whose minimums both match wins, so the order of the array sets
                // priority. If nothing matches, the result is null.
                if (compCpu & compEth)
                    return version;
                }
            return null;
            }
        }
    #endregion
    }
