/*
 * Picks the first configurator version, in array order, whose minimum CPU and Ethernet versions
 * are met by the versions a device reports.
 */
using System;

namespace DALNOVAN.IO.Evaluation
{
    class ConfiguratorVersionFinder
    {
        private ConfiguratorVersion[] Versions = new ConfiguratorVersion[0];

        public ConfiguratorVersionFinder(ConfiguratorVersion[] versions)
        {
            if (versions == null)
            {
                throw new ArgumentNullException("versions");
            }
            this.Versions = versions;
        }

        /// <summary>
        /// A candidate passes when the device version compares equal or higher part by part, using
        /// "." as the delimiter. An empty string skips that side's check, so two empty strings
        /// return the first entry. Returns null when no entry fits, including for an empty array.
        /// </summary>
        public ConfiguratorVersion Find(string verCpu, string verEth)
        {
            if (verCpu == null)
            {
                throw new ArgumentNullException("verCpu");
            }
            if (verEth == null)
            {
                throw new ArgumentNullException("verEth");
            }

            XC4VersionChecker vChecker = new XC4VersionChecker(".");

            bool checkCpu = false;
            bool checkEth = false;

            foreach (ConfiguratorVersion v in Versions)
            {
                if (verCpu != "")
                {
                    checkCpu = vChecker.Check(verCpu, v.MinVerCpu);
                }
                else
                {
                    checkCpu = true;
                }

                if (verEth != "")
                {
                    checkEth = vChecker.Check(verEth, v.MinVerEth);
                }
                else
                {
                    checkEth = true;
                }

                if (checkCpu && checkEth)
                {
                    return v;
                }
            }

            return null;
        }
    }
}
