/*
 * Reads the CPU software version from a display by plugging into the XC4 parameter request flow of
 * its base class. It supplies a generator that asks the CPU for its version and none for the ETH
 * side. Once the base has gathered the read results, it picks out the version reply and parses it,
 * exposing the outcome as CpuVersion, which starts empty.
 */
using System;
using DALNOVAN.Config;
using DALNOVAN.CmdInterface;
using SafetyDisplayConfigurator.Communication.Handler;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.CmdInterface.ETH;
using DALNOVAN.Config.Builder;
using SafetyDisplayConfigurator.ConfigBuilder.CPU;
using System.Windows.Forms;
using System.Resources;
using DALNOVAN.Evaluation;

namespace SafetyDisplayConfigurator.Communication
{
    class VersionRequester : XC4ParamRequester
    {

        protected override IXC4SettingsGenerator GetCpuParamsToReadGen() {
            return new ReadCpuVersionGen();
        }

        protected override IXC4SettingsGenerator GetEthParamsToReadGen() {
			// Returning null means no ETH parameters are requested in this flow.
			return null;
		}

        /// <summary>
        /// The result depends only on whether the CPU version reply was found and parsed.
        /// </summary>
        protected override bool ProcessReadedParams() {
            bool retValue = true;
            if (!ParseCpuVersion()) {
                retValue = false;
            }
            return retValue;
        }

        private bool ParseCpuVersion() {
            // A null result list throws instead of returning false, so this method must run after
            // the base class has stored the CPU read results.
            if (_readCpuCommandsResult == null)
                throw new InvalidOperationException("readCpuCommandsResult == null");
            XC4ReadParam foundParam = null;
            // The loop does not stop at the first match, so if the version command appears more
            // than once, the last reply is used.
            foreach (XC4ReadParam oneParam in _readCpuCommandsResult) {
                if (oneParam.ReadCmd == XC4CpuCmdList.cmdVersion.Name)
                    foundParam = oneParam;
            }
            if (foundParam == null)
                return false;
            var sysVersionParser = new XC4VersionParser();
            bool retValue = sysVersionParser.ParseCpuVer(foundParam.Value);
            // CpuVersion is taken from the parser even when parsing fails, so its value can change
            // on a false return.
            CpuVersion = sysVersionParser.VersionCpu;   
            return retValue;
        }

        private bool ParseEthVersion() {
            if (_readEthCommandsResult == null)
                throw new InvalidOperationException("readEthCommandsResult == null");
            XC4ReadParam foundParam = null;
            foreach (XC4ReadParam oneParam in _readEthCommandsResult) {
                if (oneParam.ReadCmd == XC4EthCmdList.cmdVersion.Name)
                    foundParam = oneParam;
            }
            if (foundParam == null)
                return false;
            EthVersion = foundParam.Value;
            return true;
        }
        /// <summary>
        /// Версия ПО на CPU
        /// </summary>
        public string CpuVersion { get; private set; }

        /// <summary>
        /// Версия ПО на ETH
        /// </summary>
        public string EthVersion { get; private set; }

        public VersionRequester(System.Resources.ResourceManager rmMessage) : base(rmMessage) {
            // No virtual display parameters are used, and CpuVersion starts as an empty string
            // rather than null, so callers can read it before any request.
            VirtualDispParams = null;
            CpuVersion = "";
        }
    }
}
