/*
 * Reads only the CPU firmware version from the device through the base request flow and turns the
 * version response into CpuVersion; the ETH side is given no command list, so only the CPU result
 * is evaluated.
 */
using System;
using System.Linq;
using System.Resources;
using DALNOVAN.Settings.Builder;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO.Evaluation;

namespace SolarDisplayConfigurator {
    /// <summary>
    /// Requests version information from device
    /// </summary>
    internal class VersionRequester : XC4ParamRequester {
        /// <summary>
        /// Read only property; CPU version read from the device.
        /// </summary>
        public string CpuVersion { get; private set; }
        /// <summary>
        /// Read only property; ETH version read from the device.
        /// </summary>        
        public string EthVersion { get; private set; }
       

        public VersionRequester(ResourceManager rmMessage) : base(rmMessage) {
            // With no virtual parameter object, the base GetVirtualDisplayParams skips every step
            // for virtual devices.
            VirtualDispParams = null;
            CpuVersion = "";
        }

        /// <summary>
        /// Version responses are neither get nor sys replies, so the reader places them in the CPU
        /// command result list that ParseCpuVersion scans.
        /// </summary>
        protected override IXC4SettingsGenerator GetCpuParamsToReadGen() {
            return new ReadCpuVersionGen();
        }
        protected override IXC4SettingsGenerator GetEthParamsToReadGen() {
            // no version request at ethernet board
            return null;
        }

        protected override bool ProcessReadedParams() {
            bool success = true;

            // A false result makes the base DoRequest show the CPU evaluation error and return
            // false.
            if (!ParseCpuVersion()) {
                success = false;
            }

            return success;
        }

        private bool ParseCpuVersion() {
            if (_readCpuCommandsResult == null) {
                throw new InvalidOperationException("readCpuCommandsResult == null");
            }
            XC4ReadParam readVer = null;
            // The loop keeps overwriting readVer, so the last version response wins.
            foreach (XC4ReadParam tmpRead in _readCpuCommandsResult) {
                if (tmpRead.ReadCmd == XC4CpuCmdList.cmdVersion.Name) {
                    readVer = tmpRead;
                }
            }
            if (readVer == null) {
                return false;
            }
            XC4VersionParser vp = new XC4VersionParser();
            bool result = vp.ParseCpuVer(readVer.Value);
            // CpuVersion is taken from the parser even when parsing reports failure.
            CpuVersion = vp.VersionCpu;
            return result;
        }

        private bool ParseEthVersion() {
            if (_readEthCommandsResult == null) {
                throw new InvalidOperationException("readEthCommandsResult == null");
            }
            XC4ReadParam readVer = null;
            foreach (XC4ReadParam tmpRead in _readEthCommandsResult) {
                if (tmpRead.ReadCmd == XC4EthCmdList.cmdVersion.Name) {
                    readVer = tmpRead;
                }
            }
            if (readVer == null) {
                return false;
            }
            // The ETH version is stored as received, without parsing.
            EthVersion = readVer.Value;
            return true;
        }

    }
}
