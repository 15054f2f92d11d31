/*
 * Generates the command list for one CPU variant from wizard data, by running a fixed series of
 * steps that each append commands to the inherited _cmdList. The steps here build parameter lists
 * through the V1 builder, turn them into set commands, and wrap those through
 * ComSourceItemBuilder. The S0 step chooses its second counter based on which display source
 * channels are in use.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using SolarDisplayConfigurator;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU.V1
{
	class XC4CpuSettingsXCAV1 : XC4CpuSettingsXCABaseV1
	{
		public XC4CpuSettingsXCAV1(WizardData wizardData, XC4UserParamHandlerV1 userParams)
			: base(wizardData, userParams)
		{ }

		/// <summary>
		/// The list is cleared first, so calling Generate again rebuilds it instead of adding to
		/// it. The steps then run in a fixed order, with module disabling first.
		/// </summary>
		public override void Generate()
		{
			_cmdList.Clear();
			DisableModules();

			ClearS0Counter();
			ClockSettings();
			ReaderSettings();
			S0Settings();
			SourceSettings();
			DisplaySettings();
		}
		
		private void S0Settings()
		{
			// The same mode value is passed for every counter built here.
			const int mode = 1;
			
			List<string> cmdList = new List<string>(); // output command list
			
			// Counter index 1 is always configured; only the second counter depends on the display
			// sources.
			XC4ParamConverter.XC4ParamListToSetCmdList(
				XC4UserParamBuilderV1.S0ParamSettings(
					XCACpuParamsDef.CounterIndex(1), true, -1,
					1, 1, 0, 1000, XC4UserParamHandlerV1.EVENT_DAY_OF_MONTH, XC4UserParamHandlerV1.EVENT_S0_CHANNEL_0, mode, false).ToArray(),
				cmdList, XC4CpuCmdList.cmdSet);

			// If display source channel 2 is used, counter 2 is added with the channel-1 reset
			// event; otherwise counter 0 is added with no reset event.
			if(HasDispSourceChannel(2)) {
				XC4ParamConverter.XC4ParamListToSetCmdList(
					XC4UserParamBuilderV1.S0ParamSettings(
						XCACpuParamsDef.CounterIndex(2), true, -1,
						2, 1, 0, 1000, XC4UserParamHandlerV1.EVENT_DAY_OF_MONTH, XC4UserParamHandlerV1.EVENT_S0_CHANNEL_1, mode, false).ToArray(),
					cmdList, XC4CpuCmdList.cmdSet);
				// Using channels 2 and 0 together throws. This happens before AddRange, so none of
				// this step's commands reach _cmdList, but commands from earlier steps remain
				// there.
				if(HasDispSourceChannel(0)) {
					throw new InvalidOperationException("Not enough S0 resources!");
				}
			} else {
				XC4ParamConverter.XC4ParamListToSetCmdList(
					XC4UserParamBuilderV1.S0ParamSettings(
						XCACpuParamsDef.CounterIndex(0), true, -1,
						0, 1, 0, 1000, XC4UserParamHandlerV1.EVENT_DAY_OF_MONTH, XC4UserParamHandlerV1.EVENT_NONE, mode, false).ToArray(),
					cmdList, XC4CpuCmdList.cmdSet);
			}
			_cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
		}
				
		private void SourceSettings()
		{
			int scale, shift, offset;
			
			List<string> cmdList = new List<string>(); // output command list
			
			// Source: EnergyPower
			for(int i = 0; i < _userParams.EFields; i++) {
				// Only E-fields 0, 1 and 2 are configured, each with scale 1, shift 0 and offset
				// 0. Higher indices are skipped, and if EFields is less than 3, fewer fields are
				// written.
				if(i == 0 || i == 1 || i == 2)
				{
					scale = 1;
					shift = 0;
					offset = 0;
					
					XC4ParamConverter.XC4ParamListToSetCmdList(
						XC4UserParamBuilderV1.EFieldSettings(
							i, scale, shift, offset, 0, 0, 0).ToArray(),
						cmdList, XC4CpuCmdList.cmdSet);
				}
			}
			
			_cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList));
		}

	}
}
