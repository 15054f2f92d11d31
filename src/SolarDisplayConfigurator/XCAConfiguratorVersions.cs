/*
 * Builds, once in the static constructor, a list of configurator releases, each paired with the
 * minimum CPU and ETH firmware versions it requires, and exposes it newest first together with the
 * current release. Every entry is inserted at the front, so the list order is the reverse of the
 * construction order and the current release ends up at index 0.
 */
using System.Collections.Generic;
using System.Linq;
using DALNOVAN.Evaluation;

namespace SolarDisplayConfigurator {
    /// <summary>
    /// Stores all known configurator versions as a list.
    /// The list can be fetched via the Versions property.
    /// </summary>
    internal static class XCAConfiguratorVersions {
        /// <summary>
        /// Filled only by the static constructor; readonly fixes the reference, not the contents.
        /// </summary>
        private static readonly List<ConfiguratorVersion> _versions = new List<ConfiguratorVersion>();
        /// <summary>
        /// The same instance is placed at index 0 of _versions and returned by CurrentVersion.
        /// </summary>
        private static readonly ConfiguratorVersion _currentVersion;

        // Add current configurator version information here
        private const string CURRENT_VER = "1.04.000";
        /// <summary>
        /// Shared minimum CPU firmware for the current release and for every entry from 1.01.002
        /// onward; older entries give their own lower values such as 1.00.12 or 1.03.04.
        /// </summary>
        private const string MIN_VER_CPU = "1.03.15";
        /// <summary>
        /// Minimum ETH firmware shared from 1.01.001 onward; entries before it require 1.1.1.
        /// </summary>
        private const string MIN_VER_ETH = "1.2.0";

        // version number default format
        public const string VER_DELIMITER = ".";
        /// <summary>
        /// Part count passed with each entry alongside VER_DELIMITER; every version string here has
        /// three dot-separated parts.
        /// </summary>
        private const int VER_PARTS = 3;

        static XCAConfiguratorVersions() {
            _currentVersion = new ConfiguratorVersion(
                CURRENT_VER,
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);

            
            ConfiguratorVersion version = new ConfiguratorVersion(
                "1.00.000",
                "1.00.12",
                "1.1.1",
                VER_PARTS,
                VER_DELIMITER);
            // Inserting at index 0 pushes earlier entries back, so 1.00.000, added first, ends up
            // last in the list.
            _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.00.001",
                "1.00.12",
                "1.1.1",
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.00.002",
                "1.00.12",
                "1.1.1",
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.01.000",
                "1.03.04",
                "1.1.1",
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);

            // First entry using the shared ETH minimum, while its CPU minimum, 1.03.12, is still
            // its own.
            version = new ConfiguratorVersion(
                "1.01.001",
                "1.03.12",
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.01.002",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.01.003",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.01.004",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.01.005",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.01.006",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.01.007",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);
            version = new ConfiguratorVersion(
                "1.01.008",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);
            version = new ConfiguratorVersion(
                "1.01.009",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);
            version = new ConfiguratorVersion(
                "1.01.010",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
                    _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.02.000",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.03.000",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);

            version = new ConfiguratorVersion(
                "1.03.002",
                MIN_VER_CPU,
                MIN_VER_ETH,
                VER_PARTS,
                VER_DELIMITER);
            _versions.Insert(0, version);
            // Inserted after all older entries so the current release is first; when CURRENT_VER
            // changes, the release it held needs its own entry above this line to stay in the
            // list.
            _versions.Insert(0, _currentVersion);
        }
        
        /// <summary>
        /// Read only property, temporary creates a known versions array
        /// </summary>
        public static ConfiguratorVersion[] Versions {
            get {
                // Returns a new array on each call, so callers cannot reorder or change the
                // internal list, though the entries themselves are the shared objects.
                return _versions.ToArray();
            }
        }

        /// <summary>
        /// Read only property, returns the current configurator version
        /// </summary>
        public static ConfiguratorVersion CurrentVersion {
            get {
                // Same object as Versions[0].
                return _currentVersion;
            }
        }
    }
}
