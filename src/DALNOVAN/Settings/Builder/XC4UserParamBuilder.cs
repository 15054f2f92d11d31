/*
 * Turns typed configuration values into lists of device parameters and into formatted command
 * strings. Each list-building method first checks the shared static UserParams handler, then asks
 * it for one XC4Parameter per setting by enum key (plus an index for per-slot groups), writes the
 * value into that parameter's Value as text, and appends it to a new list in a fixed order.
 * Callers must assign UserParams before calling any of these list-building methods, or they throw
 * ArgumentNullException. The command methods work differently: they never touch UserParams, set
 * Args on shared command objects from XC4CpuCmdList, and append each Format() result to a
 * caller-owned string list.
 */
using System.Collections.Generic;
using DALNOVAN.CmdInterface;

namespace DALNOVAN.Settings.Builder
{
	static class XC4UserParamBuilder
	{
		/// <summary>
		/// Shared handler that every list-building method reads parameters from; it stays null
		/// until a caller assigns it, and it is read on every call rather than cached.
		/// </summary>
		public static XC4UserParamHandler UserParams { get; set; }

		/// <summary>
		/// Builds the seven parameters of the evaluation slot at index, in the order scale, shift,
		/// offset, text width, value position, fraction, channel. Integers are written with
		/// ToString, so scaleFactor 100 becomes "100".
		/// </summary>
		public static List<XC4Parameter> EvalParamSettings(
			int index, int scaleFactor, int shiftNum, int offset,
			int textWidth, int valuePosition, int fraction
			)
		{
			// All methods that read UserParams check it first and throw ArgumentNullException
			// naming the property, because a null handler would otherwise fail later on the first
			// Get call.
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;

			// Value is assigned on whatever object the handler returns for this key and index, and
			// that same object is then added to the list.
			prm = UserParams.GetEvaluationParam(XC4UserParamHandler.EvaluationParams.ScaleFactor, index);
			prm.Value = scaleFactor.ToString();
			prmList.Add(prm);

			prm = UserParams.GetEvaluationParam(XC4UserParamHandler.EvaluationParams.ShiftNum, index);
			prm.Value = shiftNum.ToString();
			prmList.Add(prm);

			prm = UserParams.GetEvaluationParam(XC4UserParamHandler.EvaluationParams.Offset, index);
			prm.Value = offset.ToString();
			prmList.Add(prm);

			prm = UserParams.GetEvaluationParam(XC4UserParamHandler.EvaluationParams.TextWidth, index);
			prm.Value = textWidth.ToString();
			prmList.Add(prm);

			prm = UserParams.GetEvaluationParam(XC4UserParamHandler.EvaluationParams.ValuePosition, index);
			prm.Value = valuePosition.ToString();
			prmList.Add(prm);

			prm = UserParams.GetEvaluationParam(XC4UserParamHandler.EvaluationParams.Fraction, index);
			prm.Value = fraction.ToString();
			prmList.Add(prm);

			// The Channel parameter receives the slot index itself rather than a separate
			// argument, so slot 3 is bound to channel "3".
			prm = UserParams.GetEvaluationParam(XC4UserParamHandler.EvaluationParams.Channel, index);
			prm.Value = index.ToString();
			prmList.Add(prm);
			
			return prmList;
		}

		/// <summary>
		/// Builds the seven parameters of the numeric display slot at index. Six come from the
		/// arguments, and the last is a fixed minimum length.
		/// </summary>
		public static List<XC4Parameter> NumDisplayParamSettings(
			int index, int scaleFactor, int shiftNum, int offset, int dotMask,
			int minDigits, int inputChannel
			)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;
	
			prm = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.ScaleFactor, index);
			prm.Value = scaleFactor.ToString();
			prmList.Add(prm);
	
			prm = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.ShiftNum, index);
			prm.Value = shiftNum.ToString();
			prmList.Add(prm);
	
			prm = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.Offset, index);
			prm.Value = offset.ToString();
			prmList.Add(prm);
	
			prm = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.DotMask, index);
			prm.Value = dotMask.ToString();
			prmList.Add(prm);

			prm = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.MinNumOfDigits, index);
			prm.Value = minDigits.ToString();
			prmList.Add(prm);
	
			prm = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.InputChannel, index);
			prm.Value = inputChannel.ToString();
			prmList.Add(prm);

			// MinLength is always written as "1", whatever the caller passes.
			prm = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.MinLength, index);
			prm.Value = "1";
			prmList.Add(prm);
			
			return prmList;
		}

		/// <summary>
		/// Builds the six global reader parameters. None of them take an index, so there is only
		/// one reader configuration.
		/// </summary>
		public static List<XC4Parameter> InitReader(int readerType, bool checkStart,
			string startString, byte endChar, byte decimalPoint, string ignoreChars
			)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;

			prm = UserParams.GetReaderParam(XC4UserParamHandler.ReaderParams.Type);
			prm.Value = readerType.ToString();
			prmList.Add(prm);

			prm = UserParams.GetReaderParam(XC4UserParamHandler.ReaderParams.CheckStart);
			// Booleans and strings go through the handler's Encode helpers instead of ToString, so
			// their text format is whatever those helpers produce.
			prm.Value = XC4UserParamHandler.EncodeBool(checkStart);
			prmList.Add(prm);

			prm = UserParams.GetReaderParam(XC4UserParamHandler.ReaderParams.StartOfInput);
			prm.Value = XC4UserParamHandler.EncodeString(startString);
			prmList.Add(prm);

			prm = UserParams.GetReaderParam(XC4UserParamHandler.ReaderParams.EndOfInput);
			// endChar and decimalPoint are bytes written as decimal numbers, so a byte value of 13
			// becomes "13", not the character it stands for.
			prm.Value = endChar.ToString();
			prmList.Add(prm);

			prm = UserParams.GetReaderParam(XC4UserParamHandler.ReaderParams.DecimalPoint);
			prm.Value = decimalPoint.ToString();
			prmList.Add(prm);

			prm = UserParams.GetReaderParam(XC4UserParamHandler.ReaderParams.Ignore);
			// The ignore set uses EncodeStringEx, while the start string above uses EncodeString,
			// so the two string settings are encoded differently.
			prm.Value = XC4UserParamHandler.EncodeStringEx(ignoreChars);
			prmList.Add(prm);

			return prmList;
		}
		
		/// <summary>
		/// Builds only the reader port and baud-rate parameters the caller wants to change. Any
		/// negative argument leaves its parameter out, so passing -1 for all four returns an empty
		/// list.
		/// </summary>
		public static List<XC4Parameter> InitReaderPort(int port, int baudComA, int baudComB, int baudComC)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;

			// The skip rule uses >= 0, so zero is still sent as a real value.
			if(port >= 0) {
				prm = UserParams.GetReaderParam(XC4UserParamHandler.ReaderParams.PortNum);
				prm.Value = port.ToString();
				prmList.Add(prm);
			}

			// With port 2 and baud rates -1, 9600, -1, the result holds only PortNum "2" and
			// BaudRateComA "9600".
			if(baudComA >= 0) {
				prm = UserParams.GetReaderParam(XC4UserParamHandler.ReaderParams.BaudRateComA);
				prm.Value = baudComA.ToString();
				prmList.Add(prm);
			}

			if(baudComB >= 0) {
				prm = UserParams.GetReaderParam(XC4UserParamHandler.ReaderParams.BaudRateComB);
				prm.Value = baudComB.ToString();
				prmList.Add(prm);
			}

			if(baudComC >= 0) {
				prm = UserParams.GetReaderParam(XC4UserParamHandler.ReaderParams.BaudRateComC);
				prm.Value = baudComC.ToString();
				prmList.Add(prm);
			}

			return prmList;
		}

		/// <summary>
		/// Builds the ten parameters of the S0 counter slot at index. The enable and simulation
		/// flags use EncodeBool, and every other argument is written as its decimal text.
		/// </summary>
		public static List<XC4Parameter> S0ParamSettings(
			int index, bool enable, int powerChannel,
			int energyChannel, int scaleFactor, int shiftNum,
			int energyMult, int countEvent, int resetEvent, int mode, bool enableSim)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;
			
			// The per-slot S0 keys come from S0ChParams with an index, whereas S0SimSettings below
			// uses the global S0Params keys without an index.
			prm = UserParams.GetS0Param(XC4UserParamHandler.S0ChParams.Enable, index);
			prm.Value = XC4UserParamHandler.EncodeBool(enable);
			prmList.Add(prm);

			prm = UserParams.GetS0Param(XC4UserParamHandler.S0ChParams.ChPower, index);
			prm.Value = powerChannel.ToString();
			prmList.Add(prm);
	
			prm = UserParams.GetS0Param(XC4UserParamHandler.S0ChParams.ChEnergy, index);
			prm.Value = energyChannel.ToString();
			prmList.Add(prm);
	
			prm = UserParams.GetS0Param(XC4UserParamHandler.S0ChParams.ScaleFactor, index);
			prm.Value = scaleFactor.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetS0Param(XC4UserParamHandler.S0ChParams.ShiftNum, index);
			prm.Value = shiftNum.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetS0Param(XC4UserParamHandler.S0ChParams.EnergyMult, index);
			prm.Value = energyMult.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetS0Param(XC4UserParamHandler.S0ChParams.CountEvent, index);
			prm.Value = countEvent.ToString();
			prmList.Add(prm);

			prm = UserParams.GetS0Param(XC4UserParamHandler.S0ChParams.ResetEvent, index);
			prm.Value = resetEvent.ToString();
			prmList.Add(prm);

			prm = UserParams.GetS0Param(XC4UserParamHandler.S0ChParams.Mode, index);
			prm.Value = mode.ToString();
			prmList.Add(prm);

			prm = UserParams.GetS0Param(XC4UserParamHandler.S0ChParams.SimEnable, index);
			prm.Value = XC4UserParamHandler.EncodeBool(enableSim);
			prmList.Add(prm);

			return prmList;
		}
		
		/// <summary>
		/// Builds the four global S0 simulation parameters. The list order is delay, enable, low,
		/// high, which differs from the order of the arguments.
		/// </summary>
		public static List<XC4Parameter> S0SimSettings(
			bool enable, int delay, int lowPhase, int highPhase)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;
			
			// Delay, low phase and high phase are plain integers and are not range-checked here.
			prm = UserParams.GetS0Param(XC4UserParamHandler.S0Params.SimDelay);
			prm.Value = delay.ToString();
			prmList.Add(prm);

			prm = UserParams.GetS0Param(XC4UserParamHandler.S0Params.SimEnable);
			prm.Value = XC4UserParamHandler.EncodeBool(enable);
			prmList.Add(prm);

			prm = UserParams.GetS0Param(XC4UserParamHandler.S0Params.SimLow);
			prm.Value = lowPhase.ToString();
			prmList.Add(prm);

			prm = UserParams.GetS0Param(XC4UserParamHandler.S0Params.SimHigh);
			prm.Value = highPhase.ToString();
			prmList.Add(prm);

			return prmList;
		}

		/// <summary>
		/// Builds the four global EOD parameters. The resetEvent argument is stored under the key
		/// named Event.
		/// </summary>
		public static List<XC4Parameter> EodParamSettings(
			bool enable, int channel, int source, int resetEvent)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;

			prm = UserParams.GetEodParam(XC4UserParamHandler.EodParams.Enable);
			prm.Value = XC4UserParamHandler.EncodeBool(enable);
			prmList.Add(prm);

			prm = UserParams.GetEodParam(XC4UserParamHandler.EodParams.Channel);
			prm.Value = channel.ToString();
			prmList.Add(prm);

			prm = UserParams.GetEodParam(XC4UserParamHandler.EodParams.Source);
			prm.Value = source.ToString();
			prmList.Add(prm);

			prm = UserParams.GetEodParam(XC4UserParamHandler.EodParams.Event);
			prm.Value = resetEvent.ToString();
			prmList.Add(prm);

			return prmList;
		}

		/// <summary>
		/// Builds the four brightness parameters from a configurator object, checking that object
		/// before UserParams so a null argument is reported first.
		/// </summary>
		public static List<XC4Parameter> BrightnessSettings(SolarDisplayConfigurator.BrightnessParam brightnessParam)
		{
			if(brightnessParam == null) {
				throw new System.ArgumentNullException("brightnessParam");
			}
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;
			
			prm = UserParams.GetBrightnessParam(XC4UserParamHandler.BrightnessParams.AutoMode);
			// The auto-mode value is the lower-cased enum name, so BrightnessAutoMode.True gives
			// "true".
			if(brightnessParam.AutoBrightness == true) {
				prm.Value = BrightnessAutoMode.True.ToString().ToLower();
			} else {
				// When auto brightness is off but the mode read from the device was rc5, rc5 is
				// written back so that mode is kept; otherwise the value is "false".
				if(brightnessParam.ReadedAutoBrightness != null && brightnessParam.ReadedAutoBrightness == BrightnessAutoMode.rc5) {
					prm.Value = BrightnessAutoMode.rc5.ToString().ToLower();
				} else {
					prm.Value = BrightnessAutoMode.False.ToString().ToLower();
				}
			}
			prmList.Add(prm);

			// Default, maximum and minimum intensities are written as they stand, with no check
			// that min <= default <= max.
			prm = UserParams.GetBrightnessParam(XC4UserParamHandler.BrightnessParams.DefIntensity);
			prm.Value = brightnessParam.DefBrightness.ToString();
			prmList.Add(prm);

			prm = UserParams.GetBrightnessParam(XC4UserParamHandler.BrightnessParams.MaxIntensity);
			prm.Value = brightnessParam.MaxBrightness.ToString();
			prmList.Add(prm);

			prm = UserParams.GetBrightnessParam(XC4UserParamHandler.BrightnessParams.MinIntensity);
			prm.Value = brightnessParam.MinBrightness.ToString();
			prmList.Add(prm);

			return prmList;
		}
		
		/// <summary>
		/// Builds the five parameters of the arithmetic slot at index. The math operator is added
		/// last, after the three channels, even though it is the second argument.
		/// </summary>
		public static List<XC4Parameter> CalcArithmeticSettings(
			int index, bool enable, int mathOp, int resultChan,
			int leftChan, int rightChan)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;

			prm = UserParams.GetCalcArithmeticParam(XC4UserParamHandler.CalcArithmeticParams.Enabled, index);
			prm.Value = XC4UserParamHandler.EncodeBool(enable);
			prmList.Add(prm);
			
			prm = UserParams.GetCalcArithmeticParam(XC4UserParamHandler.CalcArithmeticParams.ChResult, index);
			prm.Value = resultChan.ToString();
			prmList.Add(prm);

			prm = UserParams.GetCalcArithmeticParam(XC4UserParamHandler.CalcArithmeticParams.ChLeft, index);
			prm.Value = leftChan.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetCalcArithmeticParam(XC4UserParamHandler.CalcArithmeticParams.ChRight, index);
			prm.Value = rightChan.ToString();
			prmList.Add(prm);

			// mathOp is written as a plain number, so which operation each value selects is
			// decided by the device, not here.
			prm = UserParams.GetCalcArithmeticParam(XC4UserParamHandler.CalcArithmeticParams.MathOp, index);
			prm.Value = mathOp.ToString();
			prmList.Add(prm);
			
			return prmList;
		}
		
		/// <summary>
		/// Builds the three parameters of the fixed-value slot at index: result channel, value and
		/// cycle.
		/// </summary>
		public static List<XC4Parameter> CalcFixSettings(int index, int resultChan, int value, int cycle)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;

			prm = UserParams.GetCalcFixParam(XC4UserParamHandler.CalcFixParams.ChResult, index);
			prm.Value = resultChan.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetCalcFixParam(XC4UserParamHandler.CalcFixParams.Value, index);
			prm.Value = value.ToString();
			prmList.Add(prm);

			prm = UserParams.GetCalcFixParam(XC4UserParamHandler.CalcFixParams.Cycle, index);
			prm.Value = cycle.ToString();
			prmList.Add(prm);
			
			return prmList;
		}

		/// <summary>
		/// Builds the reflection parameters. Enable is always included, while port and format are
		/// optional.
		/// </summary>
		public static List<XC4Parameter> ReflectionSettings(bool enable, int port, string format)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;

			prm = UserParams.GetReflectionParam(XC4UserParamHandler.ReflectionParams.Enable);
			prm.Value = XC4UserParamHandler.EncodeBool(enable);
			prmList.Add(prm);

			// A negative port leaves the port parameter out, matching the rule in InitReaderPort.
			if(port >= 0) {
				prm = UserParams.GetReflectionParam(XC4UserParamHandler.ReflectionParams.Port);
				prm.Value = port.ToString();
				prmList.Add(prm);
			}
			
			// Format is skipped only when it is null; any non-null string is encoded and sent.
			if(format != null) {
				prm = UserParams.GetReflectionParam(XC4UserParamHandler.ReflectionParams.Format);
				prm.Value = XC4UserParamHandler.EncodeString(format);
				prmList.Add(prm);
			}

			return prmList;
		}

		/// <summary>
		/// Builds the thirteen global RTC parameters: enable, two offsets, then the eleven output
		/// channels in the same order as the arguments.
		/// </summary>
		public static List<XC4Parameter> RtcSettings(
			bool enable, int tzOffset, int dstOffset,
			int secChannel, int minChannel, int hourChannel,
			int dayChannel, int monthChannel, int yearChannel,
			int time4Channel, int time6Channel, int date4Channel, int date6Channel)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;

			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.Enable);
			prm.Value = XC4UserParamHandler.EncodeBool(enable);
			prmList.Add(prm);
			
			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.TZOffset);
			prm.Value = tzOffset.ToString();
			prmList.Add(prm);

			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.DSTOffset);
			prm.Value = dstOffset.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChSec);
			prm.Value = secChannel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChMin);
			prm.Value = minChannel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChHour);
			prm.Value = hourChannel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChDay);
			prm.Value = dayChannel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChMonth);
			prm.Value = monthChannel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChYear);
			prm.Value = yearChannel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChTime4);
			prm.Value = time4Channel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChTime6);
			prm.Value = time6Channel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChDate4);
			prm.Value = date4Channel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcParam(XC4UserParamHandler.RtcParams.ChDate6);
			prm.Value = date6Channel.ToString();
			prmList.Add(prm);

			return prmList;
		}

		/// <summary>
		/// Builds the twelve time-span parameters. The eleven channel keys follow the same order as
		/// RtcSettings, with mode and T0 in place of enable and the two offsets.
		/// </summary>
		public static List<XC4Parameter> RtcTimeSpanSettings(int mode, int t0,
			int secChannel, int minChannel, int hourChannel,
			int dayChannel, int monthChannel, int yearChannel,
			int time4Channel, int time6Channel, int date4Channel, int date6Channel)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;

			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.Mode);
			prm.Value = mode.ToString();
			prmList.Add(prm);

			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.T0);
			prm.Value = t0.ToString();
			prmList.Add(prm);

			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.ChSec);
			prm.Value = secChannel.ToString();
			prmList.Add(prm);

			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.ChMin);
			prm.Value = minChannel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.ChHour);
			prm.Value = hourChannel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.ChDay);
			prm.Value = dayChannel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.ChMonth);
			prm.Value = monthChannel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.ChYear);
			prm.Value = yearChannel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.ChTime4);
			prm.Value = time4Channel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.ChTime6);
			prm.Value = time6Channel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.ChDate4);
			prm.Value = date4Channel.ToString();
			prmList.Add(prm);
			
			prm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandler.RtcTimeSpanParams.ChDate6);
			prm.Value = date6Channel.ToString();
			prmList.Add(prm);

			return prmList;
		}

		/// <summary>
		/// Builds the standby window as two parameters. The values are passed through unchanged,
		/// with no check that the start is before the end.
		/// </summary>
		public static List<XC4Parameter> StandbySettings(int startSecond, int endSecond)
		{
			if(UserParams == null) {
				throw new System.ArgumentNullException("UserParams");
			}
			List<XC4Parameter> prmList = new List<XC4Parameter>();
			XC4Parameter prm;

			prm = UserParams.GetStandbyParam(XC4UserParamHandler.StandbyParams.StartTime);
			prm.Value = startSecond.ToString();
			prmList.Add(prm);

			prm = UserParams.GetStandbyParam(XC4UserParamHandler.StandbyParams.EndTime);
			prm.Value = endSecond.ToString();
			prmList.Add(prm);

			return prmList;
		}

		/// <summary>
		/// Appends one formatted S0 energy-reset command. It does not use UserParams, so it works
		/// before the handler is set.
		/// </summary>
		public static void ClearS0Counter(List<string> cmdList)
		{
			if(cmdList == null) {
				throw new System.ArgumentNullException("cmdList");
			}

			// Args is stored on a shared command object and stays there after the call, so Format
			// must run right after it, before anything else changes cmdS0.Args.
			XC4CpuCmdList.cmdS0.Args = new string[] { "energy", "reset", "" };
			cmdList.Add(XC4CpuCmdList.cmdS0.Format());
		}
		
		/// <summary>
		/// Appends one formatted time command. The time text is passed through without any check on
		/// its format.
		/// </summary>
		public static void SetTime(string time, List<string> cmdList)
		{
			if(cmdList == null) {
				throw new System.ArgumentNullException("cmdList");
			}
			if(time == null) {
				throw new System.ArgumentNullException("time");
			}
			
			// Same rule as the other command methods: Args is set on the shared cmdTime object,
			// then Format is called at once.
			XC4CpuCmdList.cmdTime.Args = new string[] { time };
			cmdList.Add(XC4CpuCmdList.cmdTime.Format());
		}

		/// <summary>
		/// Appends one formatted date command. Only null is rejected; the date text is not
		/// validated.
		/// </summary>
		public static void SetDate(string date, List<string> cmdList)
		{
			if(cmdList == null) {
				throw new System.ArgumentNullException("cmdList");
			}
			if(date == null) {
				throw new System.ArgumentNullException("date");
			}
			
			XC4CpuCmdList.cmdDate.Args = new string[] { date };
			cmdList.Add(XC4CpuCmdList.cmdDate.Format());
		}

		/// <summary>
		/// Appends three commands in this order: an admin command, the S0 counter command with the
		/// given offset, and admin "off". The counter command is therefore placed between the two
		/// admin commands.
		/// </summary>
		public static void SetS0Counter0(int offset, List<string> cmdList)
		{
			if(cmdList == null) {
				throw new System.ArgumentNullException("cmdList");
			}

			// The admin command object is reused for both the first and the third entry, and each
			// entry is formatted before its Args are replaced.
			XC4CpuCmdList.cmdAdmin.Args = new string[]{"<admin-password>"};
			cmdList.Add(XC4CpuCmdList.cmdAdmin.Format());

			// The offset is written as decimal text, so 500 gives the argument "500".
			XC4CpuCmdList.cmdS0.Args = new string[]{"counter", offset.ToString(), "" };
			cmdList.Add(XC4CpuCmdList.cmdS0.Format());

			// This closes the admin step opened above, so the list always ends with admin "off".
			XC4CpuCmdList.cmdAdmin.Args = new string[]{"off"};
			cmdList.Add(XC4CpuCmdList.cmdAdmin.Format());
		}

		/// <summary>
		/// Appends one S0 setup command for the given slot and offset, without any admin wrapping.
		/// </summary>
		public static void SetS0Setup(int index, int offset, List<string> cmdList)
		{
			if(cmdList == null) {
				throw new System.ArgumentNullException("cmdList");
			}

			// Both the index and the offset are passed as decimal text in a three-argument setup
			// command.
			XC4CpuCmdList.cmdS0.Args = new string[] {"setup", index.ToString(), offset.ToString() };
			cmdList.Add(XC4CpuCmdList.cmdS0.Format());
		}
	}
}
