/*
 * Builds a table of named device parameters in the inherited _dictParams when the object is
 * constructed, and hands out entries from it by enum. The constructor checks the requested module
 * counts against the MAX_ constants. It then composes dotted namespace headers from fixed text
 * segments, builds the shared name arrays, and runs one Init method per group, repeating the
 * indexed groups once per index. Each Init method pairs a path with an enum member name by walking
 * Enum.GetNames in step with its calls, so the call order must follow the enum order. The Get
 * methods rebuild the key from the member, its enum type and any prefix and index.
 */
using System;
using System.Text;

namespace DALNOVAN.CmdInterface.CPU
{
	/// <summary>
	/// Its own state is the six count properties and the header and naming strings. The parameter
	/// entries themselves go into the inherited _dictParams during construction, so the Get methods
	/// can find only groups and indices that the constructor registered.
	/// </summary>
	internal class XC4UserParamHandlerV1 : XC4ParamHandler
	{
		#region modul maximums
		/// <summary>
		/// Upper limits checked by the constructor. S0 is the exception: its count is not a
		/// constructor argument and is always set to MAX_S0_CHANNELS.
		/// </summary>
		public const int MAX_E_FIELDS = 12;
		public const int MAX_D_FIELDS = 10;

		public const int MAX_S0_CHANNELS = 2;
		public const int MAX_CALC_ARITHMETIC_MODULES = 3;
		public const int MAX_CALC_FIX_MODULES = 2;
		public const int MAX_MODBUS_REGISTERS = 4;
		#endregion

		#region event code
		/// <summary>
		/// Event codes run from EVENT_NONE at 0 to EVENT_YEAR at 8 and are exposed as plain int
		/// constants rather than as an enum.
		/// </summary>
		public const int EVENT_NONE = 0;
		public const int EVENT_S0_CHANNEL_0 = 1;
		public const int EVENT_S0_CHANNEL_1 = 2;
		public const int EVENT_SECOND_OF_MINUTE = 3;
		public const int EVENT_MINUTE_OF_HOUR = 4;
		public const int EVENT_HOUR_OF_DAY = 5;
		public const int EVENT_DAY_OF_MONTH = 6;
		public const int EVENT_MONTH_OF_YEAR = 7;
		public const int EVENT_YEAR = 8;
		#endregion

		#region namespace member
		/// <summary>
		/// Separator handed to the base constructor. ToNameSpace joins segments with it, which
		/// turns segments such as DALNOVAN, Out and Field into a dotted path like
		/// DALNOVAN.Out.Field.
		/// </summary>
		private const string DELIMITER = ".";
		#endregion

		#region params string
		/// <summary>
		/// Namespace prefixes composed once in the constructor. Several are built from others, so
		/// _headerRdr must be set before _headerRdrSynt, _headerS0, _headerCalc, _headerRtc and
		/// _headerModbus, and _headerCalc before _headerEod.
		/// </summary>
		private readonly string _headerOutField;
		private readonly string _headerEvalField;
		private readonly string _headerRdr;
		private readonly string _headerRdrSynt;
		private readonly string _headerS0;
		private readonly string _headerCalc;
		private readonly string _headerEod;
		private readonly string _headerReflection;
		private readonly string _headerRtc;
		private readonly string _headerModbus;

        /// <summary>
        /// Relative name arrays produced by the naming methods at the end of the class. Each
        /// per-index Init call reuses them instead of rebuilding the strings.
        /// </summary>
        private readonly string[] _extScalingNaming;
        private readonly string[] _stdScalingNaming;
		private readonly string[] _conversionNaming;
		private readonly string[] _s0ChannelNaming;

        /// <summary>
        /// Path segments and index prefixes. The prefixes _display, _evaluation, _s0Channel, _add,
        /// _fix and _reg must be the same in an Init method and its matching Get method, or the key
        /// a getter builds will not match the key that was registered.
        /// </summary>
        private readonly string _DALNOVAN = "DALNOVAN";
        private readonly string _out = "Out";
        private readonly string _field = "Field";
        private readonly string _scf = "Scf";
        private readonly string _offset = "Offset";
        private readonly string _shiftNum = "ShiftNum";
        private readonly string _scaleFactor = "ScaleFactor";
        private readonly string _display = "D";
        private readonly string _conversion = "Conversion";
        private readonly string _intensityMode = "IntensityMode";
        private readonly string _isLeftAligned = "IsLeftAligned";
        private readonly string _dotMask = "DotMask";
        private readonly string _minLength = "MinLength";
        private readonly string _minNumOfDigits = "MinNumOfDigits";
        private readonly string _divPow = "DivPow10";
        private readonly string _inputChannel = "InputChannel";
        private readonly string _prolog = "Prolog";
        private readonly string _epilog = "Epilog";
        private readonly string _txtAttribute = "TxtAttr";
        private readonly string _comment = "Comment";
        private readonly string _timeout = "Timeout";
        private readonly string _noDataTxt = "NoDataText";
        private readonly string _noDataChar = "NoDataChar";
        private readonly string _invalidVal = "InvalidValue";
        private readonly string _defaultVal = "DefaultValue";
        private readonly string _reader = "Rdr";
        private readonly string _type = "Type";
        private readonly string _syntax = "Syntax";
        private readonly string _checkStart = "CheckStart";
        private readonly string _evaluation = "E";
        private readonly string _valuePosition = "ValuePosition";
        private readonly string _textWidth = "TextWidth";
        private readonly string _fraction = "Fraction";
        private readonly string _endOfInput = "EndOfInput";
        private readonly string _startOfInput = "StartOfInput";
        private readonly string _decimalPoint = "DecimalPoint";
        private readonly string _ignore = "Ignore";
        private readonly string _s0Interface = "S0";
        private readonly string _s0Channel = "C";
        private readonly string _energyMult = "EnergyMult";
        private readonly string _latency = "Latency";
        private readonly string _lo = "Lo";
        private readonly string _hi = "Hi";
        private readonly string _powerTimeout = "PowerTimeout";
        private readonly string _updateCycle = "UpdateCycle";
        private readonly string _inverted = "Inverted";
        private readonly string _enable = "Enable";
        private readonly string _invalidate = "Invalidate";
        private readonly string _events = "Events";
        private readonly string _count = "Count";
        private readonly string _reset = "Reset";
        private readonly string _mode = "Mode";
        private readonly string _channels = "Channels";
        private readonly string _energy = "Energy";
        private readonly string _power = "Power";
        private readonly string _baudRate = "BaudRates";
        private readonly string _comA = "COMA";
        private readonly string _comB = "COMB";
        private readonly string _comC = "COMC";
        private readonly string _portNum = "PortNum";
        private readonly string _brightness = "Brightness";
        private readonly string _autoMode = "AutoMode";
        private readonly string _lowerThr = "LowerThr";
        private readonly string _upperThr = "UpperThr";
        private readonly string _maxIntens = "MaxIntensity";
        private readonly string _minIntens = "MinIntensity";
        private readonly string _defIntens = "DefIntensity";
        private readonly string _simulation = "Simulation";
        private readonly string _low = "Low";
        private readonly string _high = "High";
        private readonly string _delay = "Delay";
        private readonly string _enaComACts = "EnaCOMACTS";
        private readonly string _enaComARts = "EnaCOMARTS";
        private readonly string _calc = "Calc";
        private readonly string _add = "A";
        /// <summary>
        /// Holds the same text as _enable. The arithmetic modules register with _enabled, while S0,
        /// EOD, reflection and RTC register with _enable.
        /// </summary>
        private readonly string _enabled = "Enable";
        private readonly string _resultChan = "Result";
        private readonly string _rightChan = "Right";
        private readonly string _leftChan = "Left";
        private readonly string _mathOp = "MathOp";
        private readonly string _fix = "F";
        private readonly string _value = "Value";
        private readonly string _cycle = "Cycle";
        private readonly string _eod = "EOD";
        private readonly string _source = "Source";
        private readonly string _channel = "Channel";
        private readonly string _event = "Event";
        private readonly string _reflection = "Reflection";
        private readonly string _format = "Format";
        private readonly string _sendCycle = "SendCycle";
        private readonly string _rtc = "RTC";
        private readonly string _tzOffset = "TZ";
        private readonly string _dstOffset = "DST";
        private readonly string _sec = "Sec";
        private readonly string _min = "Min";
        private readonly string _hour = "Hour";
        private readonly string _day = "Day";
        private readonly string _month = "Month";
        private readonly string _year = "Year";
        private readonly string _time4 = "Time4";
        private readonly string _time6 = "Time6";
        private readonly string _date4 = "Date4";
        private readonly string _date6 = "Date6";
        private readonly string _timeSpan = "TimeSpan";
        private readonly string _t0 = "T0";
        private readonly string _modbus = "Modbus";
        private readonly string _rtu = "RTU";
        private readonly string _adr = "Addr";
        private readonly string _start = "Start";
        private readonly string _frame = "Frame";
        private readonly string _char = "Char";
        private readonly string _ascii = "ASCII";
        private readonly string _register = "Register";
        private readonly string _translat = "Translat";
        /// <summary>
        /// Prefix for Modbus register entries. InitModbusRegisterParams appends a letter to it to
        /// form the register name.
        /// </summary>
        private readonly string _reg = "R";
        private readonly string _standbyTs = "StandbyTs";
        private readonly string _standbyTe = "StandbyTe";
		#endregion

		#region ctor
		/// <summary>
		/// Only the upper bound of each count is checked. A count of zero or below passes and
		/// registers no entries for that group, so the Get methods of that group then have nothing
		/// to find. Example: dFields 11 throws ArgumentOutOfRangeException because MAX_D_FIELDS is
		/// 10.
		/// </summary>
		public XC4UserParamHandlerV1(int dFields, int eFields, int calcArithmeticModules, int calcFixModules, int modbusRegisters)
			: base(DELIMITER)
		{
			if(dFields > MAX_D_FIELDS)
			{ throw new ArgumentOutOfRangeException("dFields"); }
			if(eFields > MAX_E_FIELDS)
			{ throw new ArgumentOutOfRangeException("eFields"); }
			if(calcArithmeticModules > MAX_CALC_ARITHMETIC_MODULES)
			{ throw new ArgumentOutOfRangeException("calcArithmeticModules"); }
			if(calcFixModules > MAX_CALC_FIX_MODULES)
			{ throw new ArgumentOutOfRangeException("calcFixModules"); }
			if(modbusRegisters > MAX_MODBUS_REGISTERS)
			{ throw new ArgumentOutOfRangeException("modbusRegisters"); }

			// The counts are stored before the loops below because those loops read the
			// properties, not the arguments.
			DFields = dFields;
			EFields = eFields;
			S0Channels = MAX_S0_CHANNELS;
			CalcArithmeticModules = calcArithmeticModules;
			CalcFixModules = calcFixModules;
			ModbusRegisters = modbusRegisters;

			// Headers are composed before any Init call because every Init method reads them. For
			// example, _headerEvalField becomes DALNOVAN.Rdr.Syntax.Field by chaining _headerRdr
			// and then _headerRdrSynt.
			_headerOutField = ToNameSpace(_DALNOVAN, _out, _field);
			_headerRdr = ToNameSpace(_DALNOVAN, _reader);
			_headerRdrSynt = ToNameSpace(_headerRdr, _syntax);
			_headerEvalField = ToNameSpace(_headerRdrSynt, _field);
			_headerS0 = ToNameSpace(_headerRdr, _s0Interface);
			_headerCalc = ToNameSpace(_headerRdr, _calc);
			_headerEod = ToNameSpace(_headerCalc, _eod);
			_headerReflection = ToNameSpace(_DALNOVAN, _out, _reflection);
			_headerRtc = ToNameSpace(_headerRdr, _rtc);
			_headerModbus = ToNameSpace(_headerRdr, _modbus);

			// Built after the segment strings they use and before the Init loops that index into
			// them. ExtScalingNaming and ConversionNaming rebuild their inner arrays instead of
			// reading these fields, so their order among themselves does not matter.
			_extScalingNaming = ExtScalingNaming();
			_stdScalingNaming = StdScalingNaming();
			_conversionNaming = ConversionNaming();
			_s0ChannelNaming = S0ChannelNaming();

			// D field initialization
			for(int i = 0; i < DFields; i++)
			{ InitDFieldParams(i); }

			// E field initialization
			for(int i = 0; i < EFields; i++)
			{ InitEFieldParams(i); }

			// S0 initialization
			InitS0Params();

			// S0 channels initialization
			for(int i = 0; i < S0Channels; i++)
			{ InitS0ChParams(i); }

			// Rdr initialization
			InitReaderParams();

			// brightness parameters
			InitBrightnessParams();

			// ALU arithmetic initialization
			for(int i = 0; i < CalcArithmeticModules; i++)
			{ InitCalcArithmeticParams(i); }

			// ALU fix initialization
			for(int i = 0; i < CalcFixModules; i++)
			{ InitCalcFixParams(i); }

			// EOD  initialization
			InitEodParams();

			// Reflection  initialization
			InitReflectionParams();

			// RTC  initialization
			InitRtcParams();

			// RTC stopwatch initialization
			InitRtcTimeSpanParams();

			// Modbus initialization
			InitModbusParams();

			// The loop variable is a byte because InitModbusRegisterParams takes a byte index.
			// ModbusRegisters is at most 4, so the variable stays small.
			for(byte i = 0; i < ModbusRegisters; i++)
			{ InitModbusRegisterParams(i); }

			// standby initialization
			InitStandbyParams();

			// Passes the finished dictionary to DictTrace once every group has been registered.
			DictTrace(this._dictParams);
		}
		#endregion

		#region property
		/// <summary>
		/// Counts fixed at construction. They bound the indices that the indexed Get methods can
		/// find, for example digits 0 to DFields minus 1.
		/// </summary>
		public int DFields { get; private set; }

		public int EFields { get; private set; }

		public int S0Channels { get; private set; }

		public int CalcArithmeticModules { get; private set; }

		public int CalcFixModules { get; private set; }

		public int ModbusRegisters { get; private set; }
		#endregion

		#region enums
		/// <summary>
		/// Member order is the registration order in InitDFieldParams. The first eight members take
		/// the conversion names and the last eleven take the explicit calls, so inserting or moving
		/// a member shifts every later name onto the wrong path.
		/// </summary>
		public enum DFieldParams
		{
			Offset = 0,
			ShiftNum,
			ScaleFactor,
			IntensityMode,
			IsLeftAligned,
			DotMask,
			MinLength,
			MinNumOfDigits,
			InputChannel,
			Prolog,
			Epilog,
			TxtAttrib,
			Comment,
			Timeout,
			NoDataTxt,
			NoDataChar,
			InvalidVal,
			DefaultVal,
			DivPow10
		}

		/// <summary>
		/// Seven members in InitEFieldParams order: three from the extended scaling array, then
		/// ValuePosition, TextWidth, Channel and Fraction.
		/// </summary>
		public enum EFieldParams
		{
			Offset = 0,
			ShiftNum,
			ScaleFactor,
			ValuePosition,
			TextWidth,
			Channel,
			Fraction
		}

		/// <summary>
		/// Thirteen members in InitReaderParams order, spread over Rdr, Rdr.Syntax and
		/// Rdr.BaudRates. Timeout comes last here but is registered under Rdr.Syntax.
		/// </summary>
		public enum ReaderParams
		{
			Type = 0,
			PortNum,
			CheckStart,
			EndOfInput,
			StartOfInput,
			DecimalPoint,
			Ignore,
			BaudRateComA,
			BaudRateComB,
			BaudRateComC,
			EnaComACts,
			EnaComARts,
			Timeout
		}

		/// <summary>
		/// Six members, in the order InitBrightnessParams registers them.
		/// </summary>
		public enum BrightnessParams
		{
			AutoMode = 0,
			LowerThr,
			UpperThr,
			MaxIntensity,
			MinIntensity,
			DefIntensity
		}

		/// <summary>
		/// Fourteen members: two channel names, two standard scaling names, then the explicit
		/// entries. Low, High, CountEvent, ResetEvent and SimEnable are the names stored for the
		/// Lo, Hi, Events.Count, Events.Reset and Simulation segments.
		/// </summary>
		public enum S0ChParams
		{
			ChEnergy = 0,
			ChPower,
			ShiftNum,
			ScaleFactor,
			EnergyMult,
			Latency,
			Low,
			High,
			Inverted,
			Enable,
			CountEvent,
			ResetEvent,
			Mode,
			SimEnable
		}

		/// <summary>
		/// InitS0Params names each member directly with ToString, so this order is not tied to the
		/// call order there.
		/// </summary>
		public enum S0Params
		{
			PowerTimeout = 0,
			UpdateCycle,
			Invalidate,
			SimEnable,
			SimDelay,
			SimLow,
			SimHigh
		}

		/// <summary>
		/// Five members per arithmetic module. ChResult, ChRight and ChLeft map to the
		/// Channels.Result, Channels.Right and Channels.Left segments.
		/// </summary>
		public enum CalcArithmeticParams
		{
			Enabled = 0,
			ChResult,
			ChRight,
			ChLeft,
			MathOp
		}

		/// <summary>
		/// Three members per CalcFixParams module, registered under the F prefix.
		/// </summary>
		public enum CalcFixParams
		{
			ChResult = 0,
			Value,
			Cycle
		}

		/// <summary>
		/// Five members registered once under the EOD header.
		/// </summary>
		public enum EodParams
		{
			Source = 0,
			Channel,
			Enable,
			Timeout,
			Event
		}

		public enum ReflectionParams
		{
			Enable = 0,
			Port,
			Format,
			SendCycle
		}

		/// <summary>
		/// Thirteen members. The nine Ch members map to Channels segments under the RTC header, for
		/// example ChTime4 to Channels.Time4.
		/// </summary>
		public enum RtcParams
		{
			Enable = 0,
			TZOffset,
			DSTOffset,
			ChSec,
			ChMin,
			ChHour,
			ChDay,
			ChMonth,
			ChYear,
			ChTime4,
			ChTime6,
			ChDate4,
			ChDate6
		}

		/// <summary>
		/// Uses the same channel names as RtcParams but is registered under RTC.TimeSpan.Channels,
		/// with Mode and T0 directly under RTC.TimeSpan. The separate enum type is what keeps these
		/// entries apart from RtcParams during lookup.
		/// </summary>
		public enum RtcTimeSpanParams
		{
			ChSec = 0,
			ChMin,
			ChHour,
			ChDay,
			ChMonth,
			ChYear,
			ChTime4,
			ChTime6,
			ChDate4,
			ChDate6,
			Mode,
			T0
		}

		/// <summary>
		/// Maps in order to RTU.Addr, RTU.Timeout.Start, RTU.Timeout.Frame, RTU.Timeout.Char,
		/// ASCII.Register and ASCII.Mode under the Modbus header.
		/// </summary>
		public enum ModbusParams
		{
			Adr = 0,
			StartTout,
			FrameTout,
			CharTout,
			AsciiRegister,
			AsciiMode
		}

		/// <summary>
		/// Three members per translation register, looked up with the R prefix and the register
		/// index.
		/// </summary>
		public enum ModbusRegisterParams
		{
			Result = 0,
			RegReference,
			Mode
		}

		public enum StandbyParams
		{
			StartTime = 0,
			EndTime
		}
		#endregion

		#region methods
		/// <summary>
		/// Builds the key from the member name, the enum type, the D prefix and the digit, then
		/// indexes _dictParams directly. A digit the constructor never registered has no entry to
		/// return.
		/// </summary>
		public XC4Parameter GetDFieldParam(DFieldParams param, int digit)
		{ return _dictParams[GetIndexParamKey(param.ToString(), typeof(DFieldParams), _display, digit)]; }

		public XC4Parameter GetEFieldParam(EFieldParams param, int digit)
		{ return _dictParams[GetIndexParamKey(param.ToString(), typeof(EFieldParams), _evaluation, digit)]; }

		/// <summary>
		/// Non-indexed groups are looked up by member name and enum type only. So
		/// GetReaderParam(ReaderParams.Timeout) finds the entry registered under Rdr.Syntax.Timeout
		/// without the caller knowing the path.
		/// </summary>
		public XC4Parameter GetReaderParam(ReaderParams param)
		{ return _dictParams[GetParamKey(param.ToString(), typeof(ReaderParams))]; }

		public XC4Parameter GetBrightnessParam(BrightnessParams param)
		{ return _dictParams[GetParamKey(param.ToString(), typeof(BrightnessParams))]; }

		/// <summary>
		/// Overloaded on the enum type. S0ChParams with an index selects one of the two channels
		/// through the C prefix, while S0Params without an index selects the shared S0 settings.
		/// </summary>
		public XC4Parameter GetS0Param(S0ChParams param, int digit)
		{ return _dictParams[GetIndexParamKey(param.ToString(), typeof(S0ChParams), _s0Channel, digit)]; }

		/// <summary>
		/// S0Params.SimEnable and S0ChParams.SimEnable share a member name. The enum type passed
		/// here is what separates them.
		/// </summary>
		public XC4Parameter GetS0Param(S0Params param)
		{ return _dictParams[GetParamKey(param.ToString(), typeof(S0Params))]; }

		public XC4Parameter GetCalcArithmeticParam(CalcArithmeticParams param, int digit)
		{ return _dictParams[GetIndexParamKey(param.ToString(), typeof(CalcArithmeticParams), _add, digit)]; }

		public XC4Parameter GetCalcFixParam(CalcFixParams param, int digit)
		{ return _dictParams[GetIndexParamKey(param.ToString(), typeof(CalcFixParams), _fix, digit)]; }

		public XC4Parameter GetEodParam(EodParams param)
		{ return _dictParams[GetParamKey(param.ToString(), typeof(EodParams))]; }

		public XC4Parameter GetReflectionParam(ReflectionParams param)
		{ return _dictParams[GetParamKey(param.ToString(), typeof(ReflectionParams))]; }

		public XC4Parameter GetRtcParam(RtcParams param)
		{ return _dictParams[GetParamKey(param.ToString(), typeof(RtcParams))]; }

		/// <summary>
		/// Passing RtcTimeSpanParams rather than RtcParams is what separates, for example, the
		/// stopwatch ChSec from the clock ChSec.
		/// </summary>
		public XC4Parameter GetRtcTimeSpanParam(RtcTimeSpanParams param)
		{ return _dictParams[GetParamKey(param.ToString(), typeof(RtcTimeSpanParams))]; }

		public XC4Parameter GetModbusParam(ModbusParams param)
		{ return _dictParams[GetParamKey(param.ToString(), typeof(ModbusParams))]; }

		/// <summary>
		/// register is the zero-based index, the same value passed as a byte to
		/// InitModbusRegisterParams. The letter name is not needed for lookup.
		/// </summary>
		public XC4Parameter GetModbusParam(ModbusRegisterParams param, int register)
		{ return _dictParams[GetIndexParamKey(param.ToString(), typeof(ModbusRegisterParams), _reg, register)]; }

		public XC4Parameter GetStandbyParam(StandbyParams param)
		{ return _dictParams[GetParamKey(param.ToString(), typeof(StandbyParams))]; }
		#endregion

		#region initialization params
		/// <summary>
		/// Registers the nineteen entries of one D field under DALNOVAN.Out.Field with prefix D and
		/// this digit. dDigitNumber walks the enum names in step with the calls, so the eight
		/// conversion names become Offset through MinNumOfDigits, and the explicit calls continue
		/// at InputChannel.
		/// </summary>
		private void InitDFieldParams(int digit)
		{
			// Enum.GetNames returns members in value order. Here that equals declaration order,
			// because the values start at 0 and count upward.
			string[] dDigitNames = Enum.GetNames(typeof(DFieldParams));
				int dDigitNumber = 0;

				for(int i = 0; i < _conversionNaming.Length; i++)
				{ AddDecIndexParam(_headerOutField, _conversionNaming[i], _display, digit, 1, dDigitNames[dDigitNumber++], typeof(DFieldParams)); }

				AddDecIndexParam(_headerOutField, _inputChannel, _display, digit, 1, dDigitNames[dDigitNumber++], typeof(DFieldParams));
				AddDecIndexParam(_headerOutField, _prolog, _display, digit, 1, dDigitNames[dDigitNumber++], typeof(DFieldParams));
				AddDecIndexParam(_headerOutField, _epilog, _display, digit, 1, dDigitNames[dDigitNumber++], typeof(DFieldParams));
				AddDecIndexParam(_headerOutField, _txtAttribute, _display, digit, 1, dDigitNames[dDigitNumber++], typeof(DFieldParams));
				AddDecIndexParam(_headerOutField, _comment, _display, digit, 1, dDigitNames[dDigitNumber++], typeof(DFieldParams));
				AddDecIndexParam(_headerOutField, _timeout, _display, digit, 1, dDigitNames[dDigitNumber++], typeof(DFieldParams));
				AddDecIndexParam(_headerOutField, _noDataTxt, _display, digit, 1, dDigitNames[dDigitNumber++], typeof(DFieldParams));
				AddDecIndexParam(_headerOutField, _noDataChar, _display, digit, 1, dDigitNames[dDigitNumber++], typeof(DFieldParams));
				AddDecIndexParam(_headerOutField, _invalidVal, _display, digit, 1, dDigitNames[dDigitNumber++], typeof(DFieldParams));
				AddDecIndexParam(_headerOutField, _defaultVal, _display, digit, 1, dDigitNames[dDigitNumber++], typeof(DFieldParams));
				// The last call reads the counter without incrementing it. At this point the
				// counter is 18, the index of DivPow10, and the name array has 19 entries.
				AddDecIndexParam(_headerOutField, _divPow, _display, digit, 1, dDigitNames[dDigitNumber], typeof(DFieldParams));
		}

		/// <summary>
		/// Registers one E field's seven entries under DALNOVAN.Rdr.Syntax.Field with prefix E. It
		/// uses AddHexIndexParam, whereas D fields and S0 channels use AddDecIndexParam.
		/// </summary>
		private void InitEFieldParams(int digit)
		{
			string[] eDigitNames = Enum.GetNames(typeof(EFieldParams));
				int eDigitNumber = 0;

				for(int i = 0; i < _extScalingNaming.Length; i++)
				{ AddHexIndexParam(_headerEvalField, _extScalingNaming[i], _evaluation, digit, 1, eDigitNames[eDigitNumber++], typeof(EFieldParams)); }

				AddHexIndexParam(_headerEvalField, _valuePosition, _evaluation, digit, 1, eDigitNames[eDigitNumber++], typeof(EFieldParams));
				AddHexIndexParam(_headerEvalField, _textWidth, _evaluation, digit, 1, eDigitNames[eDigitNumber++], typeof(EFieldParams));
				AddHexIndexParam(_headerEvalField, _channel, _evaluation, digit, 1, eDigitNames[eDigitNumber++], typeof(EFieldParams));
				AddHexIndexParam(_headerEvalField, _fraction, _evaluation, digit, 1, eDigitNames[eDigitNumber], typeof(EFieldParams));
		}

		/// <summary>
		/// Registers the single set of reader settings. The header changes between calls: Type and
		/// PortNum go under Rdr, the syntax entries and Timeout under Rdr.Syntax, and the three
		/// baud rates under Rdr.BaudRates.
		/// </summary>
		private void InitReaderParams()
		{
			string[] rdrParamNames = Enum.GetNames(typeof(ReaderParams));
			int rdrParamNumber = 0;

			AddParam(_headerRdr, _type, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));
			AddParam(_headerRdr, _portNum, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));
			AddParam(_headerRdrSynt, _checkStart, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));
			AddParam(_headerRdrSynt, _endOfInput, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));
			AddParam(_headerRdrSynt, _startOfInput, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));
			AddParam(_headerRdrSynt, _decimalPoint, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));
			AddParam(_headerRdrSynt, _ignore, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));

			string baudRateNS = ToNameSpace(_headerRdr, _baudRate);
				AddParam(baudRateNS, _comA, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));
				AddParam(baudRateNS, _comB, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));
				AddParam(baudRateNS, _comC, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));

			// After the baud-rate block, the CTS and RTS switches go back under the plain reader
			// header.
			AddParam(_headerRdr, _enaComACts, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));
			AddParam(_headerRdr, _enaComARts, rdrParamNames[rdrParamNumber++], typeof(ReaderParams));
			AddParam(_headerRdrSynt, _timeout, rdrParamNames[rdrParamNumber], typeof(ReaderParams));
		}

		private void InitBrightnessParams()
		{
			// The order must match BrightnessParams. All six entries sit under DALNOVAN.Out.Brightness.
			string[] brightnessParamNames = Enum.GetNames(typeof(BrightnessParams));
			string brightnessNS = ToNameSpace(_DALNOVAN, _out, _brightness);
			int brightnessParamNumber = 0;

			AddParam(brightnessNS, _autoMode, brightnessParamNames[brightnessParamNumber++], typeof(BrightnessParams));
			AddParam(brightnessNS, _lowerThr, brightnessParamNames[brightnessParamNumber++], typeof(BrightnessParams));
			AddParam(brightnessNS, _upperThr, brightnessParamNames[brightnessParamNumber++], typeof(BrightnessParams));
			AddParam(brightnessNS, _maxIntens, brightnessParamNames[brightnessParamNumber++], typeof(BrightnessParams));
			AddParam(brightnessNS, _minIntens, brightnessParamNames[brightnessParamNumber++], typeof(BrightnessParams));
			AddParam(brightnessNS, _defIntens, brightnessParamNames[brightnessParamNumber], typeof(BrightnessParams));
		}

		/// <summary>
		/// Registers one S0 channel's fourteen entries under DALNOVAN.Rdr.S0 with prefix C. Channel
		/// naming comes first, then only the standard scaling pair, so S0 channels get no Offset
		/// entry, unlike D and E fields.
		/// </summary>
		private void InitS0ChParams(int digit)
		{
			string[] s0ParamNames = Enum.GetNames(typeof(S0ChParams));
			int s0ParamNumber = 0;

			for(int i = 0; i < _s0ChannelNaming.Length; i++)
			{ AddDecIndexParam(_headerS0, _s0ChannelNaming[i], _s0Channel, digit, 1, s0ParamNames[s0ParamNumber++], typeof(S0ChParams)); }

			for(int i = 0; i < _stdScalingNaming.Length; i++)
			{ AddDecIndexParam(_headerS0, _stdScalingNaming[i], _s0Channel, digit, 1, s0ParamNames[s0ParamNumber++], typeof(S0ChParams)); }

			AddDecIndexParam(_headerS0, _energyMult, _s0Channel, digit, 1, s0ParamNames[s0ParamNumber++], typeof(S0ChParams));
			AddDecIndexParam(_headerS0, _latency, _s0Channel, digit, 1, s0ParamNames[s0ParamNumber++], typeof(S0ChParams));
			AddDecIndexParam(_headerS0, _lo, _s0Channel, digit, 1, s0ParamNames[s0ParamNumber++], typeof(S0ChParams));
			AddDecIndexParam(_headerS0, _hi, _s0Channel, digit, 1, s0ParamNames[s0ParamNumber++], typeof(S0ChParams));
			AddDecIndexParam(_headerS0, _inverted, _s0Channel, digit, 1, s0ParamNames[s0ParamNumber++], typeof(S0ChParams));
			AddDecIndexParam(_headerS0, _enable, _s0Channel, digit, 1, s0ParamNames[s0ParamNumber++], typeof(S0ChParams));

			// Events.Count and Events.Reset are passed as relative name segments, so they sit
			// below the S0 header alongside the other channel entries.
			string eventsNamespace = ToNameSpace(_events, _count);
				AddDecIndexParam(_headerS0, eventsNamespace, _s0Channel, digit, 1, s0ParamNames[s0ParamNumber++], typeof(S0ChParams));
			eventsNamespace = ToNameSpace(_events, _reset);
				AddDecIndexParam(_headerS0, eventsNamespace, _s0Channel, digit, 1, s0ParamNames[s0ParamNumber++], typeof(S0ChParams));

			AddDecIndexParam(_headerS0, _mode, _s0Channel, digit, 1, s0ParamNames[s0ParamNumber++], typeof(S0ChParams));
			AddDecIndexParam(_headerS0, _simulation, _s0Channel, digit, 1, s0ParamNames[s0ParamNumber], typeof(S0ChParams));
		}

		/// <summary>
		/// Registers the channel-independent S0 settings once. The simulation entries go one level
		/// deeper, under S0.Simulation, and reuse the Enable segment.
		/// </summary>
		private void InitS0Params()
		{
			AddParam(_headerS0, _powerTimeout, S0Params.PowerTimeout.ToString(), typeof(S0Params));
			AddParam(_headerS0, _updateCycle, S0Params.UpdateCycle.ToString(), typeof(S0Params));
			AddParam(_headerS0, _invalidate, S0Params.Invalidate.ToString(), typeof(S0Params));

			string simNamespace = ToNameSpace(_headerS0, _simulation);
			AddParam(simNamespace, _enable, S0Params.SimEnable.ToString(), typeof(S0Params));
			AddParam(simNamespace, _delay, S0Params.SimDelay.ToString(), typeof(S0Params));
			AddParam(simNamespace, _low, S0Params.SimLow.ToString(), typeof(S0Params));
			AddParam(simNamespace, _high, S0Params.SimHigh.ToString(), typeof(S0Params));
		}

		/// <summary>
		/// Registers one arithmetic module under DALNOVAN.Rdr.Calc with prefix A: an enable switch,
		/// the result, right and left channel paths, and MathOp.
		/// </summary>
		private void InitCalcArithmeticParams(int digit)
		{
			string[] calcArithmeticParamNames = Enum.GetNames(typeof(CalcArithmeticParams));
			int calcArithmeticParamNum = 0;

			AddDecIndexParam(_headerCalc, _enabled, _add, digit, 1, calcArithmeticParamNames[calcArithmeticParamNum++], typeof(CalcArithmeticParams));

			string chNS = ToNameSpace(_channels, _resultChan);
			AddDecIndexParam(_headerCalc, chNS, _add, digit, 1, calcArithmeticParamNames[calcArithmeticParamNum++], typeof(CalcArithmeticParams));
			chNS = ToNameSpace(_channels, _rightChan);
			AddDecIndexParam(_headerCalc, chNS, _add, digit, 1, calcArithmeticParamNames[calcArithmeticParamNum++], typeof(CalcArithmeticParams));
			chNS = ToNameSpace(_channels, _leftChan);
			AddDecIndexParam(_headerCalc, chNS, _add, digit, 1, calcArithmeticParamNames[calcArithmeticParamNum++], typeof(CalcArithmeticParams));

			AddDecIndexParam(_headerCalc, _mathOp, _add, digit, 1, calcArithmeticParamNames[calcArithmeticParamNum], typeof(CalcArithmeticParams));
		}

		/// <summary>
		/// Registers one CalcFixParams module under the same Calc header with prefix F. Result here
		/// is a plain segment, not placed under Channels as in the arithmetic modules.
		/// </summary>
		private void InitCalcFixParams(int digit)
		{
			string[] calcFixParamNames = Enum.GetNames(typeof(CalcFixParams));
			int calcFixParamNum = 0;

			AddDecIndexParam(_headerCalc, _resultChan, _fix, digit, 1, calcFixParamNames[calcFixParamNum++], typeof(CalcFixParams));
			AddDecIndexParam(_headerCalc, _value, _fix, digit, 1, calcFixParamNames[calcFixParamNum++], typeof(CalcFixParams));
			AddDecIndexParam(_headerCalc, _cycle, _fix, digit, 1, calcFixParamNames[calcFixParamNum], typeof(CalcFixParams));
		}

		/// <summary>
		/// Registers the single EOD group under DALNOVAN.Rdr.Calc.EOD, in EodParams order.
		/// </summary>
		private void InitEodParams()
		{
			string[] eodParamNames = Enum.GetNames(typeof(EodParams));
			int eodParamNum = 0;

			AddParam(_headerEod, _source, eodParamNames[eodParamNum++], typeof(EodParams));
			AddParam(_headerEod, _channel, eodParamNames[eodParamNum++], typeof(EodParams));
			AddParam(_headerEod, _enable, eodParamNames[eodParamNum++], typeof(EodParams));
			AddParam(_headerEod, _timeout, eodParamNames[eodParamNum++], typeof(EodParams));
			AddParam(_headerEod, _event, eodParamNames[eodParamNum], typeof(EodParams));
		}

		private void InitReflectionParams()
		{
			// ReflectionParams.Port is registered with the PortNum segment, the same one the
			// reader uses, but under DALNOVAN.Out.Reflection.
			string[] reflectionParamNames = Enum.GetNames(typeof(ReflectionParams));
			int reflectionParamNum = 0;

			AddParam(_headerReflection, _enable, reflectionParamNames[reflectionParamNum++], typeof(ReflectionParams));
			AddParam(_headerReflection, _portNum, reflectionParamNames[reflectionParamNum++], typeof(ReflectionParams));
			AddParam(_headerReflection, _format, reflectionParamNames[reflectionParamNum++], typeof(ReflectionParams));
			AddParam(_headerReflection, _sendCycle, reflectionParamNames[reflectionParamNum], typeof(ReflectionParams));
		}

		/// <summary>
		/// Registers the clock settings under DALNOVAN.Rdr.RTC. chNS is rebuilt before each channel
		/// call, so every Ch member gets its own Channels path.
		/// </summary>
		private void InitRtcParams()
		{
			string[] rtcParamNames = Enum.GetNames(typeof(RtcParams));
			int rtcParamNum = 0;

			AddParam(_headerRtc, _enable, rtcParamNames[rtcParamNum++], typeof(RtcParams));
			AddParam(_headerRtc, _tzOffset, rtcParamNames[rtcParamNum++], typeof(RtcParams));
			AddParam(_headerRtc, _dstOffset, rtcParamNames[rtcParamNum++], typeof(RtcParams));

			string chNS = ToNameSpace(_channels, _sec);
			AddParam(_headerRtc, chNS, rtcParamNames[rtcParamNum++], typeof(RtcParams));
			chNS = ToNameSpace(_channels, _min);
			AddParam(_headerRtc, chNS, rtcParamNames[rtcParamNum++], typeof(RtcParams));
			chNS = ToNameSpace(_channels, _hour);
			AddParam(_headerRtc, chNS, rtcParamNames[rtcParamNum++], typeof(RtcParams));
			chNS = ToNameSpace(_channels, _day);
			AddParam(_headerRtc, chNS, rtcParamNames[rtcParamNum++], typeof(RtcParams));
			chNS = ToNameSpace(_channels, _month);
			AddParam(_headerRtc, chNS, rtcParamNames[rtcParamNum++], typeof(RtcParams));
			chNS = ToNameSpace(_channels, _year);
			AddParam(_headerRtc, chNS, rtcParamNames[rtcParamNum++], typeof(RtcParams));
			chNS = ToNameSpace(_channels, _time4);
			AddParam(_headerRtc, chNS, rtcParamNames[rtcParamNum++], typeof(RtcParams));
			chNS = ToNameSpace(_channels, _time6);
			AddParam(_headerRtc, chNS, rtcParamNames[rtcParamNum++], typeof(RtcParams));
			chNS = ToNameSpace(_channels, _date4);
			AddParam(_headerRtc, chNS, rtcParamNames[rtcParamNum++], typeof(RtcParams));
			chNS = ToNameSpace(_channels, _date6);
			AddParam(_headerRtc, chNS, rtcParamNames[rtcParamNum], typeof(RtcParams));
		}

		/// <summary>
		/// Builds both RTC.TimeSpan and RTC.TimeSpan.Channels. The ten channel entries use the
		/// second path, and Mode and T0 use the first. The counter runs across all twelve names, so
		/// Mode and T0 must stay after ChDate6 in the enum.
		/// </summary>
		private void InitRtcTimeSpanParams()
		{
			string[] rtcTsParamNames = Enum.GetNames(typeof(RtcTimeSpanParams));

			string timeSpanNS = ToNameSpace(_headerRtc, _timeSpan);
			string chNS = ToNameSpace(timeSpanNS, _channels);

			int rtcTsParamNum = 0;
			AddParam(chNS, _sec, rtcTsParamNames[rtcTsParamNum++], typeof(RtcTimeSpanParams));
			AddParam(chNS, _min, rtcTsParamNames[rtcTsParamNum++], typeof(RtcTimeSpanParams));
			AddParam(chNS, _hour, rtcTsParamNames[rtcTsParamNum++], typeof(RtcTimeSpanParams));
			AddParam(chNS, _day, rtcTsParamNames[rtcTsParamNum++], typeof(RtcTimeSpanParams));
			AddParam(chNS, _month, rtcTsParamNames[rtcTsParamNum++], typeof(RtcTimeSpanParams));
			AddParam(chNS, _year, rtcTsParamNames[rtcTsParamNum++], typeof(RtcTimeSpanParams));
			AddParam(chNS, _time4, rtcTsParamNames[rtcTsParamNum++], typeof(RtcTimeSpanParams));
			AddParam(chNS, _time6, rtcTsParamNames[rtcTsParamNum++], typeof(RtcTimeSpanParams));
			AddParam(chNS, _date4, rtcTsParamNames[rtcTsParamNum++], typeof(RtcTimeSpanParams));
			AddParam(chNS, _date6, rtcTsParamNames[rtcTsParamNum++], typeof(RtcTimeSpanParams));

			AddParam(timeSpanNS, _mode, rtcTsParamNames[rtcTsParamNum++], typeof(RtcTimeSpanParams));
			AddParam(timeSpanNS, _t0, rtcTsParamNames[rtcTsParamNum], typeof(RtcTimeSpanParams));
		}

		/// <summary>
		/// Registers the Modbus settings: Addr under Modbus.RTU, three timeouts under
		/// Modbus.RTU.Timeout, and Register and Mode under Modbus.ASCII.
		/// </summary>
		private void InitModbusParams()
		{
			string[] mbParamNames = Enum.GetNames(typeof(ModbusParams));

			string rtuNS = ToNameSpace(_headerModbus, _rtu);
			string timeoutNS = ToNameSpace(rtuNS, _timeout);
			string asciiNS = ToNameSpace(_headerModbus, _ascii);
			int mbParamNum = 0;

			AddParam(rtuNS, _adr, mbParamNames[mbParamNum++], typeof(ModbusParams));
			AddParam(timeoutNS, _start, mbParamNames[mbParamNum++], typeof(ModbusParams));
			AddParam(timeoutNS, _frame, mbParamNames[mbParamNum++], typeof(ModbusParams));
			AddParam(timeoutNS, _char, mbParamNames[mbParamNum++], typeof(ModbusParams));

			AddParam(asciiNS, _register, mbParamNames[mbParamNum++], typeof(ModbusParams));
			AddParam(asciiNS, _mode, mbParamNames[mbParamNum], typeof(ModbusParams));
		}

		/// <summary>
		/// Registers the three entries of one translation register under
		/// DALNOVAN.Rdr.Modbus.Translat.
		/// </summary>
		private void InitModbusRegisterParams(byte index)
		{
			string[] mbParamNames = Enum.GetNames(typeof(ModbusRegisterParams));

			string translatNS = ToNameSpace(_headerModbus, _translat);

			string prefix = _reg;
			// Adds the index to the ASCII code of 'a', so index 0 gives 'a' and registers 0 to 3
			// are named Ra, Rb, Rc and Rd. Both the letter name and the numeric index go to
			// AddStringIndexParam.
			byte regLetter = (byte)(index + ASCIIEncoding.ASCII.GetBytes("a")[0]);
			string regName = prefix + ASCIIEncoding.ASCII.GetString(new byte[1] { regLetter });
			int mbParamNum = 0;

			AddStringIndexParam(translatNS, _resultChan, prefix, regName, index, mbParamNames[mbParamNum++], typeof(ModbusRegisterParams));
			AddStringIndexParam(translatNS, _register, prefix, regName, index, mbParamNames[mbParamNum++], typeof(ModbusRegisterParams));
			AddStringIndexParam(translatNS, _mode, prefix, regName, index, mbParamNames[mbParamNum], typeof(ModbusRegisterParams));
		}

		private void InitStandbyParams()
		{
			// Standby start and end sit directly under DALNOVAN.Out, with no sub-namespace of their
			// own.
			string standbyNS = ToNameSpace(_DALNOVAN, _out);

			string[] standbyParamNames = Enum.GetNames(typeof(StandbyParams));
			int standbyParamNum = 0;

			AddParam(standbyNS, _standbyTs, standbyParamNames[standbyParamNum++], typeof(StandbyParams));
			AddParam(standbyNS, _standbyTe, standbyParamNames[standbyParamNum], typeof(StandbyParams));
		}
		#endregion

		#region parameter naming
		/// <summary>
		/// Returns the two scaling names shared by every scaled group, Scf.ShiftNum followed by
		/// Scf.ScaleFactor.
		/// </summary>
		private string[] StdScalingNaming()
		{
			int i = 0;

			string[] names = new string[2];
			names[i++] = ToNameSpace(_scf, _shiftNum);
			names[i++] = ToNameSpace(_scf, _scaleFactor);

			return names;
		}

		/// <summary>
		/// Puts Scf.Offset in front of a fresh copy of the standard pair, giving Offset, ShiftNum,
		/// ScaleFactor. That is the order the first three members of DFieldParams and EFieldParams
		/// expect.
		/// </summary>
		private string[] ExtScalingNaming()
		{
			int i = 0;
			string[] stdScalingNaming = StdScalingNaming();

			string[] names = new string[stdScalingNaming.Length + 1];
			names[i++] = ToNameSpace(_scf, _offset);
			// Copies into slot 1 onward, after the offset name written at slot 0.
			Array.Copy(stdScalingNaming, 0, names, i, stdScalingNaming.Length);

			return names;
		}

		/// <summary>
		/// Prefixes each extended scaling name with Conversion and appends five display settings,
		/// eight names in all. The first is Conversion.Scf.Offset and the last is
		/// Conversion.MinNumOfDigits.
		/// </summary>
		private string[] ConversionNaming()
		{
			string[] extScalingNaming = ExtScalingNaming();
				// The 5 must equal the number of explicit appends below. Otherwise the array is
				// too short or ends with a null slot.
				string[] names = new string[extScalingNaming.Length + 5];

				int i = 0;
				for(int j = 0; j < extScalingNaming.Length; j++)
				{ names[i++] = ToNameSpace(_conversion, extScalingNaming[j]); }

				names[i++] = ToNameSpace(_conversion, _intensityMode);
				names[i++] = ToNameSpace(_conversion, _isLeftAligned);
				names[i++] = ToNameSpace(_conversion, _dotMask);
				names[i++] = ToNameSpace(_conversion, _minLength);
				names[i++] = ToNameSpace(_conversion, _minNumOfDigits);

			return names;
		}

		/// <summary>
		/// Returns the two channel paths, Channels.Energy and Channels.Power. InitS0ChParams stores
		/// them as ChEnergy and ChPower.
		/// </summary>
		private string[] S0ChannelNaming()
		{
			int i = 0;
			string[] names = new string[2];

			names[i++] = ToNameSpace(_channels, _energy);
			names[i++] = ToNameSpace(_channels, _power);

			return names;
		}
		#endregion
	}
}
