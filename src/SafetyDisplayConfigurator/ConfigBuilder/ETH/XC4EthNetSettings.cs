/*
 * Converts the wizard's network settings into set-commands for the ethernet module. Generate
 * clears CmdList, gets parameter objects from NetworkParams filled with wizard values, formats
 * them with the ethernet cmdSet template and wraps them as items. DHCP and DNS are always
 * included, while IP address, subnet and gateway are included only when DHCP is off.
 */
using System;
using System.Collections.Generic;

using SolarDisplayConfigurator;

using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.ETH;

namespace SafetyDisplayConfigurator.ConfigBuilder.ETH
{
    /// <summary>
    /// Proceeds the settings of network configuration for DALNOVAN eth module
    /// </summary>
    internal class XC4EthNetSettings : IXC4SettingsGenerator
    {
        private WizardData _wizardData;
        private EthModuleParamHandler _ethModuleParams;
        /// <summary>
        /// Exposed by reference through CmdList and rebuilt in place by each Generate.
        /// </summary>
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        /// <summary>
        /// Initializes a new instance of the <see Name="XC4EthNetSettings"/> class.
        /// </summary>
        /// <param Name="wizardData">The wizard data.</param>
        /// <param Name="ethModuleParams">The eth module params.</param>
        /// <exception cref="System.ArgumentNullException">
        /// wizardData
        /// or
        /// ethModuleParams
        /// </exception>
        public XC4EthNetSettings(WizardData wizardData, EthModuleParamHandler ethModuleParams)
        {
            // Both inputs are used in NetworkParams without further checks, so nulls are rejected
            // up front.
            if (wizardData == null) throw new ArgumentNullException("wizardData");
            if (ethModuleParams == null) throw new ArgumentNullException("ethModuleParams");

            _wizardData = wizardData;
            _ethModuleParams = ethModuleParams;
        }

        /// <summary>
        /// Gets the command list.
        /// </summary>
        /// <value>
        /// The command list.
        /// </value>
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        /// <summary>
        /// Generates network configuration commands.
        /// </summary>
        public void Generate()
        {
            // Clearing first prevents repeated Generate calls from adding the same settings again.
            _cmdList.Clear();

            List<string> newCmdList = new List<string>();

            XC4ParamConverter.XC4ParamListToSetCmdList(NetworkParams().ToArray(), newCmdList, XC4EthCmdList.cmdSet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(newCmdList));
        }

        /// <summary>
        /// Builds the network parameters.
        /// </summary>
        private List<XC4Parameter> NetworkParams()
        {
            // Parameters are added in command order: DHCP, DNS, then the static addressing values.
            List<XC4Parameter> paramList = new List<XC4Parameter>();
            XC4Parameter parameter;

            parameter = _ethModuleParams.GetSystemParams(EthModuleParamHandler.SystemParams.Dhcp);
            // The DHCP flag is sent as the lowercase text "true" or "false", not as a number.
            parameter.Value = _wizardData.NetworkParameter.Dhcp ? "true" : "false";
            paramList.Add(parameter);

            parameter = _ethModuleParams.GetSystemParams(EthModuleParamHandler.SystemParams.Dns1);
            // DNS is sent whether or not DHCP is on.
            parameter.Value = _wizardData.NetworkParameter.Dns;
            paramList.Add(parameter);

            // With DHCP on, the address, subnet and gateway are left out entirely, so only two
            // parameters are returned. With DHCP off, all five are returned.
            if (!_wizardData.NetworkParameter.Dhcp)
            {
                parameter = _ethModuleParams.GetSystemParams(EthModuleParamHandler.SystemParams.IpAdr);
                parameter.Value = _wizardData.NetworkParameter.IpAdr;
                paramList.Add(parameter);

                parameter = _ethModuleParams.GetSystemParams(EthModuleParamHandler.SystemParams.Subnet);
                parameter.Value = _wizardData.NetworkParameter.SubnetMask;
                paramList.Add(parameter);

                parameter = _ethModuleParams.GetSystemParams(EthModuleParamHandler.SystemParams.Gateway);
                parameter.Value = _wizardData.NetworkParameter.Gateway;
                paramList.Add(parameter);
            }

            // The caller turns this list into an array for the set-command converter.
            return paramList;
        }

    }
}
