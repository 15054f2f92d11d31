/*
 * Builds a fixed registry of named device parameters on top of XC4ParamHandler and returns single
 * entries by enum value. The constructor checks the requested instance counts, composes the header
 * paths for each area, builds shared keyword name arrays, then calls one Init method per area,
 * repeating the indexed areas once per instance. Each Init method pairs keyword paths with enum
 * member names by position, and the Get methods later rebuild the matching key from the enum name,
 * its type and, for indexed areas, a one-letter tag plus the instance number. Static helpers at
 * the end convert booleans and strings to and from their stored text and recognise 0x-prefixed hex
 * literals.
 */
#region Using Directives

using System;
using DALNOVAN.Resources;
using System.Windows.Forms;
using System.Text.RegularExpressions;

#endregion

namespace DALNOVAN.CmdInterface
{
    /// <summary>
    /// Every entry is registered inside the constructor and nothing in this class adds entries
    /// afterwards, so the set of valid keys is fixed by the five counts passed in.
    /// </summary>
    class XC4UserParamHandler : XC4ParamHandler
    {
        #region Constants

        // instance counter limits
        public const int MAX_E_FIELDS = 12;   // output fields configured by E
        public const int MAX_D_FIELDS = 10;   // number fields to be printed (configured by D00, D01, ...)
        public const int MAX_S0_CHANNELS = 2;   // restricted by the number of SDS commands
        /// <summary>
        /// Upper bounds the constructor enforces for the calculation module counts; a larger count
        /// throws ArgumentOutOfRangeException before any header or entry is built.
        /// </summary>
        public const int MAX_CALC_ARITHMETIC_MODULES = 3;
        public const int MAX_CALC_FIX_MODULES = 2;

        // reader module constants
        public const int READER_TYPE_S0 = 0;
        public const int READER_TYPE_FIXED_VALUE_POSITION = 1;
        public const int READER_TYPE_S0_FIXED = 3;
        /// <summary>
        /// 0xFF is 255, the largest value one byte can hold.
        /// </summary>
        public const int DOT_POSITION_NONE = 0xFF;
        public const int DOT_MASK_NO_DOT = 0;

        // general constants
        public const int DEF_EXT_BAUDRATE = 9600;
        public const int DEF_INT_BAUDRATE = 38400;
        public const int RS232_PORT = 0;
        public const int RS485_PORT1 = 1;
        public const int RS485_PORT2 = 2;
        public const int INTERNAL_SER_PORT = 3;
        public const int DEF_ENERGY_MULT = 1000;
        /// <summary>
        /// VAL_FALSE and VAL_TRUE are the exact texts EncodeBool returns, and DecodeBool compares
        /// input against them ignoring case.
        /// </summary>
        public const string VAL_FALSE = "false";
        public const string VAL_TRUE = "true";
        /// <summary>
        /// Written in the form IsHexVal accepts, 0x followed by hex digits, so IsHexVal returns
        /// true for this constant.
        /// </summary>
        public const string VAL_NOT_DEF = "0x80000000";
        public const int CHANNEL_UNDEF = -1;

        /// <summary>
        /// STRING_TOKEN is the double quote that EncodeStringEx wraps around a value and
        /// DecodeStringEx trims off; it differs from QUOTE, the single quote EncodeString uses for
        /// empty values.
        /// </summary>
        public const string STRING_TOKEN = "\"";
        /// <summary>
        /// Same single-quote text as the private QUOTE constant.
        /// </summary>
        public const string READER_IGNORE = "'";

        // RTC constants
        public const int EVENT_NONE = 0;
        /// <summary>
        /// The event codes run consecutively from EVENT_NONE = 0 to EVENT_YEAR = 8 with no gaps.
        /// </summary>
        public const int EVENT_S0_CHANNEL_0 = 1;
        public const int EVENT_S0_CHANNEL_1 = 2;
        public const int EVENT_SECOND_OF_MINUTE = 3;
        public const int EVENT_MINUTE_OF_HOUR = 4;
        public const int EVENT_HOUR_OF_DAY = 5;
        public const int EVENT_DAY_OF_MONTH = 6;
        public const int EVENT_MONTH_OF_YEAR = 7;
        public const int EVENT_YEAR = 8;

        // S0 constants
        public const int S0_COUNTER_MODE_BOTH = 0;
        public const int S0_COUNTER_MODE_ENERGY_BIAS = 1;
        public const int S0_COUNTER_MODE_POWER = 2;
        public const int S0_COUNTER_MODE_ENERGY = 3;
        /// <summary>
        /// Time-span modes 0 to 2, a separate code set from the S0 counter modes 0 to 3 above.
        /// </summary>
        public const int TS_MODE_NONE = 0;
        public const int TS_MODE_COUNTDOWN_TO_0 = 1;
        public const int TS_MODE_COUNTDOWN_FROM_0 = 2;

        // display output constants
        public const int TXT_ATTRB_BRIGHTNESS_0 = 0;
        /// <summary>
        /// Text attribute codes run from 0 to 9 without gaps; the last one is not a brightness
        /// level.
        /// </summary>
        public const int TXT_ATTRB_BRIGHTNESS_1 = 1;
        public const int TXT_ATTRB_BRIGHTNESS_2 = 2;
        public const int TXT_ATTRB_BRIGHTNESS_3 = 3;
        public const int TXT_ATTRB_BRIGHTNESS_PULSE_0 = 4;
        public const int TXT_ATTRB_BRIGHTNESS_PULSE_1 = 5;
        public const int TXT_ATTRB_BRIGHTNESS_FLASH_0 = 6;
        public const int TXT_ATTRB_BRIGHTNESS_FLASH_1 = 7;
        public const int TXT_ATTRB_BRIGHTNESS_FLASH_2 = 8;
        public const int TXT_ATTRB_PROLOG_EPILOG_OFF = 9;

        // calc arithmetic constants
        public const int MATHOP_ADD = 0;
        /// <summary>
        /// Arithmetic operation codes 0 to 7.
        /// </summary>
        public const int MATHOP_SUB = 1;
        public const int MATHOP_MULT = 2;
        public const int MATHOP_DIV = 3;
        public const int MATHOP_ADD_WEAK = 4;
        public const int MATHOP_SUB_WEAK = 5;
        public const int MATHOP_MIN = 6;
        public const int MATHOP_MAX = 7;

        #endregion

        #region Enumeration Constants

        /// <summary>
        /// Member order matters: InitNumDisplayParams takes Enum.GetNames and hands out names by
        /// position, so the first eight members must line up with the eight entries of
        /// _conversionNaming and the remaining eleven with the explicit calls after that loop. A
        /// member inserted out of place gets attached to another keyword path.
        /// </summary>
        public enum NumDisplayParams
        {
            /// <summary>
            /// Starting at 0 with the rest implicit keeps values consecutive, so Enum.GetNames
            /// returns the names in declaration order, which every positional Init method relies
            /// on.
            /// </summary>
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
        /// Seven members for seven registrations per E field: the three extended-scaling names
        /// Offset, ShiftNum, ScaleFactor, then ValuePosition, TextWidth, Channel and Fraction in
        /// that order.
        /// </summary>
        public enum EvaluationParams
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
        /// Thirteen members in InitReaderParams call order; Type, PortNum and the two COMA flags
        /// sit under the reader header, CheckStart through Ignore and Timeout under the syntax
        /// header, and the three baud rates under BaudRates.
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
        /// Six members paired one to one, in order, with the six brightness keywords.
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
        /// Fourteen members: ChEnergy and ChPower come from _s0ChannelNaming, ShiftNum and
        /// ScaleFactor from _stdScalingNaming (no Offset for S0 channels), and the other ten from
        /// explicit calls.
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
        /// InitS0Params names each member explicitly through ToString, so the order of this enum
        /// does not affect which path gets which name.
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
        /// Five members in call order; Enabled pairs with the keyword text Enable.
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
        /// Three members paired with Result, Value and Cycle, with no Channels prefix.
        /// </summary>
        public enum CalcFixParams
        {
            ChResult = 0,
            Value,
            Cycle
        }

        /// <summary>
        /// Five members, all registered directly under the EOD header.
        /// </summary>
        public enum EodParams
        {
            Source = 0,
            Channel,
            Enable,
            Timeout,
            Event
        }

        /// <summary>
        /// Four members; Port pairs with the PortNum keyword.
        /// </summary>
        public enum ReflectionParams
        {
            Enable = 0,
            Port,
            Format,
            SendCycle
        }

        /// <summary>
        /// Thirteen members: Enable, TZOffset and DSTOffset, then ten channel entries each under a
        /// Channels prefix.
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
        /// Twelve members: the first ten go under the TimeSpan Channels header, Mode and T0
        /// directly under the TimeSpan header.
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
        /// Two members paired with StandbyTs and StandbyTe.
        /// </summary>
        public enum StandbyParams
        {
            StartTime = 0,
            EndTime
        }

        #endregion

        #region Class Members

        // DALNOVAN name space parts
        private const string DELIMITER = ".";
        /// <summary>
        /// Used only by EncodeString, which returns two of these for an empty value.
        /// </summary>
        private const string QUOTE = "'";

        #region Namespaces: Persistent Storage Tree

        /// <summary>
        /// Readonly paths assigned once in the constructor; every Init method reads them, so they
        /// must be assigned before the first Init call.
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

        #endregion

        #region Keywords

        /// <summary>
        /// Keyword parts that ToNameSpace combines into parameter paths; editing one string changes
        /// the path of every entry built from it.
        /// </summary>
        private readonly string _DALNOVAN = "DALNOVAN";
        private readonly string _out = "Out";
        private readonly string _field = "Field";
        private readonly string _scf = "Scf";
        private readonly string _offset = "Offset";
        private readonly string _shiftNum = "ShiftNum";
        private readonly string _scaleFactor = "ScaleFactor";
        /// <summary>
        /// The one-letter keywords D, E, C, A and F are the instance tags passed both to the
        /// indexed Add calls and to the matching Get methods; a getter only finds its entry if it
        /// passes the same tag as the Init method that registered it.
        /// </summary>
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
        /// <summary>
        /// Lo and Hi are the per-channel S0 keywords; Low and High further down are the distinct
        /// spellings used under the S0 Simulation header.
        /// </summary>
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
        /// Holds the same text as _enable; InitCalcArithmeticParams uses this field while the other
        /// areas use _enable.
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
        /// <summary>
        /// TZ and DST are the keywords InitRtcParams pairs with TZOffset and DSTOffset.
        /// </summary>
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
        /// <summary>
        /// Registered by InitStandbyParams directly under the DALNOVAN Out header, not under a
        /// subheader.
        /// </summary>
        private readonly string _standbyTs = "StandbyTs";
        private readonly string _standbyTe = "StandbyTe";

        #endregion

        #region Internal Arrays Initialized with Keywords

        /// <summary>
        /// Built once by the constructor and reused for every instance, so each indexed Init call
        /// walks the same name sequence.
        /// </summary>
        private readonly string[] _extScalingNaming;
        private readonly string[] _stdScalingNaming;
        private readonly string[] _conversionNaming;
        private readonly string[] _s0ChannelNaming;

        #endregion

        #endregion

        #region Class Interface

        /// <summary>
        /// Only upper bounds are checked; a zero or negative count is accepted, the matching loop
        /// then registers nothing, and every getter for that area finds no key.
        /// </summary>
        public XC4UserParamHandler(int dFields, int eFields, int s0Channels, int calcArithmeticModules, int calcFixModules)
            : base(DELIMITER)
        {
            if (dFields > MAX_D_FIELDS) throw new System.ArgumentOutOfRangeException("dFields");
            if (eFields > MAX_E_FIELDS) throw new System.ArgumentOutOfRangeException("eFields");
            if (s0Channels > MAX_S0_CHANNELS) throw new System.ArgumentOutOfRangeException("s0Channels");
            if (calcArithmeticModules > MAX_CALC_ARITHMETIC_MODULES) throw new System.ArgumentOutOfRangeException("calcArithmeticModules");
            if (calcFixModules > MAX_CALC_FIX_MODULES) throw new System.ArgumentOutOfRangeException("calcFixModules");

            // Stored before the loops because each loop reads its bound back through these
            // properties.
            DFields = dFields;
            EFields = eFields;
            S0Channels = s0Channels;
            CalcArithmeticModules = calcArithmeticModules;
            CalcFixModules = calcFixModules;

            // Headers are assigned in dependency order: _headerRdrSynt extends _headerRdr,
            // _headerEvalField extends _headerRdrSynt, and _headerEod extends _headerCalc. As a
            // result, E fields sit under the reader syntax tree while D fields sit under the
            // output tree.
            _headerOutField = ToNameSpace(_DALNOVAN, _out, _field);
            _headerRdr = ToNameSpace(_DALNOVAN, _reader);
            _headerRdrSynt = ToNameSpace(_headerRdr, _syntax);
            _headerEvalField = ToNameSpace(_headerRdrSynt, _field);
            _headerS0 = ToNameSpace(_headerRdr, _s0Interface);
            _headerCalc = ToNameSpace(_headerRdr, _calc);
            _headerEod = ToNameSpace(_headerCalc, _eod);
            // Reflection sits under the output tree, beside Field, not under the reader.
            _headerReflection = ToNameSpace(_DALNOVAN, _out, _reflection);
            _headerRtc = ToNameSpace(_headerRdr, _rtc);

            // The arrays must exist before the loops: InitNumDisplayParams reads
            // _conversionNaming, InitEvaluationParams _extScalingNaming, and InitS0ChParams both
            // _s0ChannelNaming and _stdScalingNaming; an unassigned array would throw
            // NullReferenceException at its Length.
            _extScalingNaming = ExtScalingNaming();
            _stdScalingNaming = StdScalingNaming();
            _conversionNaming = ConversionNaming();
            _s0ChannelNaming = S0ChannelNaming();

            // One full set of 19 display entries per D field; with dFields = 3 this registers
            // fields 0, 1 and 2, 57 entries in all.
            for (int i = 0; i < DFields; i++)
            {
                InitNumDisplayParams(i);
            }

            // Seven evaluation entries per E field, registered with the E tag.
            for (int i = 0; i < EFields; i++)
            {
                InitEvaluationParams(i);
            }

            // The seven shared S0 settings are registered once, then fourteen per-channel settings
            // for each channel.
            InitS0Params();

            for (int i = 0; i < S0Channels; i++)
            {
                InitS0ChParams(i);
            }

            // Areas without instance numbers are registered exactly once each.
            InitReaderParams();
            InitBrightnessParams();

            for (int i = 0; i < CalcArithmeticModules; i++)
            {
                InitCalcArithmeticParams(i);
            }

            for (int i = 0; i < CalcFixModules; i++)
            {
                InitCalcFixParams(i);
            }

            InitEodParams();
            InitReflectionParams();
            InitRtcParams();
            InitRtcTimeSpanParams();
            InitStandbyParams();

            // Runs last so it sees every entry registered above.
            DictTrace(_dictParams);
        }

        /// <summary>
        /// Set only by the constructor and never above the matching MAX_ constant; the constructor
        /// registers indexes 0 to count − 1, so these also bound the digit accepted by the indexed
        /// getters.
        /// </summary>
        public int DFields { get; private set; }
        public int EFields { get; private set; }
        public int S0Channels { get; private set; }
        public int CalcArithmeticModules { get; private set; }
        public int CalcFixModules { get; private set; }

        /// <summary>
        /// Rebuilds the key from the member name, the enum type, the D tag and the field number,
        /// the same parts InitNumDisplayParams passed when registering; a digit of DFields or more,
        /// or below zero, was never registered.
        /// </summary>
        public XC4Parameter GetNumDisplayParam(NumDisplayParams param, int digit)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(NumDisplayParams), _display, digit)];
        }

        /// <summary>
        /// E-field lookup with the E tag; the valid digit range is 0 to EFields − 1.
        /// </summary>
        public XC4Parameter GetEvaluationParam(EvaluationParams param, int digit)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(EvaluationParams), _evaluation, digit)];
        }

        /// <summary>
        /// Single-instance lookup, so only the member name and enum type form the key.
        /// </summary>
        public XC4Parameter GetReaderParam(ReaderParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(ReaderParams))];
        }

        public XC4Parameter GetBrightnessParam(BrightnessParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(BrightnessParams))];
        }

        /// <summary>
        /// Per-channel overload: uses the C tag and a channel number from 0 to S0Channels − 1.
        /// </summary>
        public XC4Parameter GetS0Param(S0ChParams param, int digit)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(S0ChParams), _s0Channel, digit)];
        }

        /// <summary>
        /// Overload for the shared S0 settings, which take no channel number.
        /// </summary>
        public XC4Parameter GetS0Param(S0Params param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(S0Params))];
        }

        /// <summary>
        /// Arithmetic modules are tagged A, matching InitCalcArithmeticParams.
        /// </summary>
        public XC4Parameter GetCalcArithmeticParam(CalcArithmeticParams param, int digit)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(CalcArithmeticParams), _add, digit)];
        }

        /// <summary>
        /// Calculation modules of CalcFixParams are tagged F, matching InitCalcFixParams.
        /// </summary>
        public XC4Parameter GetCalcFixParam(CalcFixParams param, int digit)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(CalcFixParams), _fix, digit)];
        }

        public XC4Parameter GetEodParam(EodParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(EodParams))];
        }

        public XC4Parameter GetReflectionParam(ReflectionParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(ReflectionParams))];
        }

        public XC4Parameter GetRtcParam(RtcParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(RtcParams))];
        }

        /// <summary>
        /// RtcParams and RtcTimeSpanParams share names such as ChSec and ChDate6, so the enum type
        /// passed here is the only argument that differs from the matching GetRtcParam call.
        /// </summary>
        public XC4Parameter GetRtcTimeSpanParam(RtcTimeSpanParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(RtcTimeSpanParams))];
        }

        public XC4Parameter GetStandbyParam(StandbyParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(StandbyParams))];
        }

        #endregion

        #region Class Implementation

        #region Initialization

        /// <summary>
        /// Registers one D field: the eight conversion paths, then eleven direct keywords, all
        /// under the output field header with tag D. Each call consumes the next enum name, so
        /// after the last call paramNamesIndex equals 19, the member count; one more call would
        /// throw IndexOutOfRangeException.
        /// </summary>
        private void InitNumDisplayParams(int digit)
        {
            string[] paramNames = Enum.GetNames(typeof(NumDisplayParams));
            int paramNamesIndex = 0;
            // The same minimum instance count of 1 is passed to every indexed add in every Init
            // method of this class.
            int minInstCnt = 1;

            // Example: at i = 0 the path Conversion, Scf, Offset is paired with the name Offset;
            // at i = 7 Conversion and MinNumOfDigits are paired with MinNumOfDigits.
            for (int i = 0; i < _conversionNaming.Length; i++)
            {
                AddDecIndexParam(_headerOutField, _conversionNaming[i], _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                    typeof(NumDisplayParams));
            }

            // The loop leaves paramNamesIndex at 8, so this call takes InputChannel.
            AddDecIndexParam(_headerOutField, _inputChannel, _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(NumDisplayParams));
            AddDecIndexParam(_headerOutField, _prolog, _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(NumDisplayParams));
            AddDecIndexParam(_headerOutField, _epilog, _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(NumDisplayParams));
            AddDecIndexParam(_headerOutField, _txtAttribute, _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(NumDisplayParams));
            AddDecIndexParam(_headerOutField, _comment, _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(NumDisplayParams));
            AddDecIndexParam(_headerOutField, _timeout, _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(NumDisplayParams));
            AddDecIndexParam(_headerOutField, _noDataTxt, _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(NumDisplayParams));
            AddDecIndexParam(_headerOutField, _noDataChar, _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(NumDisplayParams));
            AddDecIndexParam(_headerOutField, _invalidVal, _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(NumDisplayParams));
            AddDecIndexParam(_headerOutField, _defaultVal, _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(NumDisplayParams));
            // DivPow10 is both the last enum member and the last call, which keeps the pairing
            // aligned.
            AddDecIndexParam(_headerOutField, _divPow, _display, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(NumDisplayParams));
        }

        /// <summary>
        /// Registers one E field under the reader syntax field header through the hex-index variant
        /// of the add, unlike the decimal variant used by the other indexed areas.
        /// </summary>
        private void InitEvaluationParams(int digit)
        {
            string[] paramNames = Enum.GetNames(typeof(EvaluationParams));
            int paramNamesIndex = 0;
            int minInstCnt = 1;

            // The three extended-scaling names go in without the Conversion prefix that display
            // fields add.
            for (int i = 0; i < _extScalingNaming.Length; i++)
            {
                AddHexIndexParam(_headerEvalField, _extScalingNaming[i], _evaluation, digit, minInstCnt, paramNames[paramNamesIndex++],
                    typeof(EvaluationParams));
            }

            AddHexIndexParam(_headerEvalField, _valuePosition, _evaluation, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(EvaluationParams));
            AddHexIndexParam(_headerEvalField, _textWidth, _evaluation, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(EvaluationParams));
            AddHexIndexParam(_headerEvalField, _channel, _evaluation, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(EvaluationParams));
            AddHexIndexParam(_headerEvalField, _fraction, _evaluation, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(EvaluationParams));

        }

        /// <summary>
        /// Reader entries are split between the reader header, the syntax header and a local
        /// BaudRates header, but they are still taken in strict enum order.
        /// </summary>
        private void InitReaderParams()
        {
            string[] paramNames = Enum.GetNames(typeof(ReaderParams));
            int paramNamesIndex = 0;

            AddParam(_headerRdr, _type, paramNames[paramNamesIndex++], typeof(ReaderParams));
            AddParam(_headerRdr, _portNum, paramNames[paramNamesIndex++], typeof(ReaderParams));
            AddParam(_headerRdrSynt, _checkStart, paramNames[paramNamesIndex++], typeof(ReaderParams));
            AddParam(_headerRdrSynt, _endOfInput, paramNames[paramNamesIndex++], typeof(ReaderParams));
            AddParam(_headerRdrSynt, _startOfInput, paramNames[paramNamesIndex++], typeof(ReaderParams));
            AddParam(_headerRdrSynt, _decimalPoint, paramNames[paramNamesIndex++], typeof(ReaderParams));
            AddParam(_headerRdrSynt, _ignore, paramNames[paramNamesIndex++], typeof(ReaderParams));

            // The BaudRates header is built here rather than stored, since only these three
            // entries use it.
            string headerBaudRates = ToNameSpace(_headerRdr, _baudRate);
            AddParam(headerBaudRates, _comA, paramNames[paramNamesIndex++], typeof(ReaderParams));
            AddParam(headerBaudRates, _comB, paramNames[paramNamesIndex++], typeof(ReaderParams));
            AddParam(headerBaudRates, _comC, paramNames[paramNamesIndex++], typeof(ReaderParams));

            // Positions 10 to 12: the two COMA flags return to the reader header and Timeout goes
            // under the syntax header.
            AddParam(_headerRdr, _enaComACts, paramNames[paramNamesIndex++], typeof(ReaderParams));
            AddParam(_headerRdr, _enaComARts, paramNames[paramNamesIndex++], typeof(ReaderParams));
            AddParam(_headerRdrSynt, _timeout, paramNames[paramNamesIndex++], typeof(ReaderParams));
        }

        private void InitBrightnessParams()
        {
            string[] paramNames = Enum.GetNames(typeof(BrightnessParams));
            // Built locally from DALNOVAN, Out and Brightness because no other area uses it.
            string headerBrightness = ToNameSpace(_DALNOVAN, _out, _brightness);

            int paramNamesIndex = 0;
            AddParam(headerBrightness, _autoMode, paramNames[paramNamesIndex++], typeof(BrightnessParams));
            AddParam(headerBrightness, _lowerThr, paramNames[paramNamesIndex++], typeof(BrightnessParams));
            AddParam(headerBrightness, _upperThr, paramNames[paramNamesIndex++], typeof(BrightnessParams));
            AddParam(headerBrightness, _maxIntens, paramNames[paramNamesIndex++], typeof(BrightnessParams));
            AddParam(headerBrightness, _minIntens, paramNames[paramNamesIndex++], typeof(BrightnessParams));
            AddParam(headerBrightness, _defIntens, paramNames[paramNamesIndex++], typeof(BrightnessParams));
        }

        /// <summary>
        /// Registers one S0 channel under the S0 header with tag C: two channel names, two scaling
        /// names, then ten direct keywords, 14 in all.
        /// </summary>
        private void InitS0ChParams(int digit)
        {
            string[] paramNames = Enum.GetNames(typeof(S0ChParams));
            int paramNamesIndex = 0;
            int minInstCnt = 1;
            // Holds the two-part Events paths one after the other.
            string NAMESPACE;

            for (int i = 0; i < _s0ChannelNaming.Length; i++)
            {
                AddDecIndexParam(_headerS0, _s0ChannelNaming[i], _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                    typeof(S0ChParams));
            }

            // Only ShiftNum and ScaleFactor; S0 channels take no Offset entry.
            for (int i = 0; i < _stdScalingNaming.Length; i++)
            {
                AddDecIndexParam(_headerS0, _stdScalingNaming[i], _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                    typeof(S0ChParams));
            }

            AddDecIndexParam(_headerS0, _energyMult, _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(S0ChParams));
            AddDecIndexParam(_headerS0, _latency, _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(S0ChParams));
            AddDecIndexParam(_headerS0, _lo, _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(S0ChParams));
            AddDecIndexParam(_headerS0, _hi, _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(S0ChParams));
            AddDecIndexParam(_headerS0, _inverted, _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(S0ChParams));
            AddDecIndexParam(_headerS0, _enable, _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(S0ChParams));

            // Events with Count is paired with CountEvent at index 10, and Events with Reset with
            // ResetEvent at index 11.
            NAMESPACE = ToNameSpace(_events, _count);
            AddDecIndexParam(_headerS0, NAMESPACE, _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(S0ChParams));

            NAMESPACE = ToNameSpace(_events, _reset);
            AddDecIndexParam(_headerS0, NAMESPACE, _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(S0ChParams));

            AddDecIndexParam(_headerS0, _mode, _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(S0ChParams));
            // SimEnable is paired with the bare Simulation keyword, with no Enable part after it.
            AddDecIndexParam(_headerS0, _simulation, _s0Channel, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(S0ChParams));
        }

        /// <summary>
        /// Uses explicit member names instead of a running index, so these calls can be reordered
        /// without changing which path gets which name.
        /// </summary>
        private void InitS0Params()
        {
            AddParam(_headerS0, _powerTimeout, S0Params.PowerTimeout.ToString(), typeof(S0Params));
            AddParam(_headerS0, _updateCycle, S0Params.UpdateCycle.ToString(), typeof(S0Params));
            AddParam(_headerS0, _invalidate, S0Params.Invalidate.ToString(), typeof(S0Params));

            // Simulation subheader holding Enable, Delay, Low and High.
            string headerSim = ToNameSpace(_headerS0, _simulation);
            AddParam(headerSim, _enable, S0Params.SimEnable.ToString(), typeof(S0Params));
            AddParam(headerSim, _delay, S0Params.SimDelay.ToString(), typeof(S0Params));
            AddParam(headerSim, _low, S0Params.SimLow.ToString(), typeof(S0Params));
            AddParam(headerSim, _high, S0Params.SimHigh.ToString(), typeof(S0Params));
        }

        /// <summary>
        /// Registers one arithmetic module under the calc header with tag A: Enable, three Channels
        /// paths and MathOp.
        /// </summary>
        private void InitCalcArithmeticParams(int digit)
        {
            string[] paramNames = Enum.GetNames(typeof(CalcArithmeticParams));
            int paramNamesIndex = 0;
            int minInstCnt = 1;
            string nameSpace;

            AddDecIndexParam(_headerCalc, _enabled, _add, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(CalcArithmeticParams));

            // Result, Right and Left are each placed under a Channels prefix.
            nameSpace = ToNameSpace(_channels, _resultChan);
            AddDecIndexParam(_headerCalc, nameSpace, _add, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(CalcArithmeticParams));

            nameSpace = ToNameSpace(_channels, _rightChan);
            AddDecIndexParam(_headerCalc, nameSpace, _add, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(CalcArithmeticParams));

            nameSpace = ToNameSpace(_channels, _leftChan);
            AddDecIndexParam(_headerCalc, nameSpace, _add, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(CalcArithmeticParams));

            AddDecIndexParam(_headerCalc, _mathOp, _add, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(CalcArithmeticParams));
        }

        /// <summary>
        /// Registers one calculation module with tag F; Result here has no Channels prefix, unlike
        /// the arithmetic modules.
        /// </summary>
        private void InitCalcFixParams(int digit)
        {
            string[] paramNames = Enum.GetNames(typeof(CalcFixParams));
            int paramNamesIndex = 0;
            int minInstCnt = 1;

            AddDecIndexParam(_headerCalc, _resultChan, _fix, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(CalcFixParams));
            AddDecIndexParam(_headerCalc, _value, _fix, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(CalcFixParams));
            AddDecIndexParam(_headerCalc, _cycle, _fix, digit, minInstCnt, paramNames[paramNamesIndex++],
                typeof(CalcFixParams));
        }

        /// <summary>
        /// Five single entries under the EOD header, which itself lies under the calc header.
        /// </summary>
        private void InitEodParams()
        {
            string[] paramNames = Enum.GetNames(typeof(EodParams));
            int paramNamesIndex = 0;

            AddParam(_headerEod, _source, paramNames[paramNamesIndex++], typeof(EodParams));
            AddParam(_headerEod, _channel, paramNames[paramNamesIndex++], typeof(EodParams));
            AddParam(_headerEod, _enable, paramNames[paramNamesIndex++], typeof(EodParams));
            AddParam(_headerEod, _timeout, paramNames[paramNamesIndex++], typeof(EodParams));
            AddParam(_headerEod, _event, paramNames[paramNamesIndex++], typeof(EodParams));
        }

        /// <summary>
        /// Four single entries under the output Reflection header; Port uses the PortNum keyword.
        /// </summary>
        private void InitReflectionParams()
        {
            string[] paramNames = Enum.GetNames(typeof(ReflectionParams));
            int paramNamesIndex = 0;

            AddParam(_headerReflection, _enable, paramNames[paramNamesIndex++], typeof(ReflectionParams));
            AddParam(_headerReflection, _portNum, paramNames[paramNamesIndex++], typeof(ReflectionParams));
            AddParam(_headerReflection, _format, paramNames[paramNamesIndex++], typeof(ReflectionParams));
            AddParam(_headerReflection, _sendCycle, paramNames[paramNamesIndex++], typeof(ReflectionParams));
        }

        /// <summary>
        /// Registers the RTC entries; Enable, TZ and DST sit directly under the RTC header.
        /// </summary>
        private void InitRtcParams()
        {
            string[] paramNames = Enum.GetNames(typeof(RtcParams));
            int paramNamesIndex = 0;

            AddParam(_headerRtc, _enable, paramNames[paramNamesIndex++], typeof(RtcParams));
            AddParam(_headerRtc, _tzOffset, paramNames[paramNamesIndex++], typeof(RtcParams));
            AddParam(_headerRtc, _dstOffset, paramNames[paramNamesIndex++], typeof(RtcParams));

            // Each channel path is built from Channels plus one time part, then paired with the
            // next name, ChSec through ChDate6.
            string nameSpace = ToNameSpace(_channels, _sec);
            AddParam(_headerRtc, nameSpace, paramNames[paramNamesIndex++], typeof(RtcParams));

            nameSpace = ToNameSpace(_channels, _min);
            AddParam(_headerRtc, nameSpace, paramNames[paramNamesIndex++], typeof(RtcParams));

            nameSpace = ToNameSpace(_channels, _hour);
            AddParam(_headerRtc, nameSpace, paramNames[paramNamesIndex++], typeof(RtcParams));

            nameSpace = ToNameSpace(_channels, _day);
            AddParam(_headerRtc, nameSpace, paramNames[paramNamesIndex++], typeof(RtcParams));

            nameSpace = ToNameSpace(_channels, _month);
            AddParam(_headerRtc, nameSpace, paramNames[paramNamesIndex++], typeof(RtcParams));

            nameSpace = ToNameSpace(_channels, _year);
            AddParam(_headerRtc, nameSpace, paramNames[paramNamesIndex++], typeof(RtcParams));

            nameSpace = ToNameSpace(_channels, _time4);
            AddParam(_headerRtc, nameSpace, paramNames[paramNamesIndex++], typeof(RtcParams));

            nameSpace = ToNameSpace(_channels, _time6);
            AddParam(_headerRtc, nameSpace, paramNames[paramNamesIndex++], typeof(RtcParams));

            nameSpace = ToNameSpace(_channels, _date4);
            AddParam(_headerRtc, nameSpace, paramNames[paramNamesIndex++], typeof(RtcParams));

            nameSpace = ToNameSpace(_channels, _date6);
            AddParam(_headerRtc, nameSpace, paramNames[paramNamesIndex++], typeof(RtcParams));
        }

        /// <summary>
        /// Two local headers: TimeSpan under RTC, and Channels under TimeSpan for the first ten
        /// entries.
        /// </summary>
        private void InitRtcTimeSpanParams()
        {
            string headerTimeSpan = ToNameSpace(_headerRtc, _timeSpan);
            string channels = ToNameSpace(headerTimeSpan, _channels);
            string[] paramNames = Enum.GetNames(typeof(RtcTimeSpanParams));
            int paramNamesIndex = 0;

            AddParam(channels, _sec, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));
            AddParam(channels, _min, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));
            AddParam(channels, _hour, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));
            AddParam(channels, _day, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));
            AddParam(channels, _month, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));
            AddParam(channels, _year, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));
            AddParam(channels, _time4, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));
            AddParam(channels, _time6, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));
            AddParam(channels, _date4, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));
            AddParam(channels, _date6, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));

            // After the ten channels, paramNamesIndex is 10, so Mode and T0 take the last two
            // names.
            AddParam(headerTimeSpan, _mode, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));
            AddParam(headerTimeSpan, _t0, paramNames[paramNamesIndex++], typeof(RtcTimeSpanParams));
        }

        private void InitStandbyParams()
        {
            string headerOut = ToNameSpace(_DALNOVAN, _out);  // output area includes standby
            string[] paramNames = Enum.GetNames(typeof(StandbyParams));
            int paramNamesIndex = 0;

            AddParam(headerOut, _standbyTs, paramNames[paramNamesIndex++], typeof(StandbyParams));
            AddParam(headerOut, _standbyTe, paramNames[paramNamesIndex++], typeof(StandbyParams));
        }

        #endregion

        #region Auxiliary Methods

        /// <summary>
        /// Returns a standard scaling name space. I.e. a factor is first subtracted and then
        /// the result is multiplied by the scale factor => (W-shiftNum)*scaleFactor. 
        /// </summary>
        /// <returns>standard scaling name set</returns>
        private string[] StdScalingNaming()
        {
            // ShiftNum before ScaleFactor is the order S0ChParams expects at positions 2 and 3.
            int i = 0;
            string[] names = new string[2];

            names[i++] = ToNameSpace(_scf, _shiftNum);
            names[i++] = ToNameSpace(_scf, _scaleFactor);

            return names;
        }

        /// <summary>
        /// Returns an extended scaling name space. I.e. a factor is first subtracted and then
        /// the result is multiplied by the scale factor and added to the offset =>
        /// (W-shiftNum)*scaleFactor+offset. 
        /// </summary>
        /// <returns>extended scaling name set</returns>
        private string[] ExtScalingNaming()
        {
            // Offset is placed first and the standard pair copied after it, giving Offset,
            // ShiftNum, ScaleFactor, the order of the first three members of NumDisplayParams and
            // EvaluationParams.
            int i = 0;
            string[] stdScalingNames = StdScalingNaming();
            // One extra slot at the front for Offset.
            string[] extScalingNames = new string[stdScalingNames.Length + 1];

            extScalingNames[i++] = ToNameSpace(_scf, _offset);
            Array.Copy(stdScalingNames, 0, extScalingNames, i, stdScalingNames.Length);

            return extScalingNames;
        }

        /// <summary>
        /// Builds the eight display conversion paths; the array length is three scaling names plus
        /// 5, and that 5 must equal the number of direct assignments below, or an
        /// IndexOutOfRangeException or a null trailing entry results.
        /// </summary>
        private string[] ConversionNaming()
        {
            string[] extScalingNames = ExtScalingNaming();
            string[] conversionNames = new string[extScalingNames.Length + 5];
            int i = 0;

            for (int j = 0; j < extScalingNames.Length; j++)
            {
                // Each extended scaling name gets a Conversion prefix, so Scf with Offset becomes
                // Conversion, Scf, Offset.
                conversionNames[i++] = ToNameSpace(_conversion, extScalingNames[j]);
            }

            conversionNames[i++] = ToNameSpace(_conversion, _intensityMode);
            conversionNames[i++] = ToNameSpace(_conversion, _isLeftAligned);
            conversionNames[i++] = ToNameSpace(_conversion, _dotMask);
            conversionNames[i++] = ToNameSpace(_conversion, _minLength);
            conversionNames[i++] = ToNameSpace(_conversion, _minNumOfDigits);

            return conversionNames;
        }

        /// <summary>
        /// Energy then Power, the order of ChEnergy and ChPower at the head of S0ChParams.
        /// </summary>
        private string[] S0ChannelNaming()
        {
            int i = 0;
            string[] names = new string[2];

            names[i++] = ToNameSpace(_channels, _energy);
            names[i++] = ToNameSpace(_channels, _power);

            return names;
        }

        // - string conversion
        public static bool DecodeBool(string boolVal, out bool decodedVal)
        {
            // Both sides are lower-cased, so TRUE and True decode to true with a true return; any
            // other text such as yes or an empty string leaves decodedVal false and returns false,
            // which lets callers tell a failed parse from a real false. A null boolVal throws
            // NullReferenceException at ToLower.
            decodedVal = false;
            bool convOk = true;

            if (boolVal.ToLower() == VAL_TRUE.ToLower())
            {
                decodedVal = true;
            }
            else if (boolVal.ToLower() == VAL_FALSE.ToLower())
            {
                decodedVal = false;
            }
            else
            {
                convOk = false;
            }

            return convOk;
        }

        /// <summary>
        /// Returns exactly the texts DecodeBool accepts, so passing the result to DecodeBool gives
        /// back the same value.
        /// </summary>
        public static string EncodeBool(bool boolVal)
        {
            if (boolVal) return VAL_TRUE;
            else return VAL_FALSE;
        }

        /// <summary>
        /// Non-empty strings pass through unquoted; only null or empty becomes two single quotes,
        /// so the result is never empty.
        /// </summary>
        public static string EncodeString(string strVal)
        {
            string encStr;

            if (strVal == null || strVal.Length == 0)
            {
                encStr = QUOTE + QUOTE;   // 2*QUOTE
            }
            else
            {
                encStr = strVal;
            }

            return encStr;
        }

        /// <summary>
        /// Always wraps the value in double quotes: abc becomes "abc", and null or empty becomes
        /// two double quotes. Quotes inside the value are kept as they are.
        /// </summary>
        public static string EncodeStringEx(string strVal)
        {
            string encStr;

            if (strVal == null || strVal.Length == 0)
            {
                encStr = STRING_TOKEN + STRING_TOKEN;   // 2*STRING_TOKEN
            }
            else
            {
                encStr = STRING_TOKEN + strVal + STRING_TOKEN;
            }

            return encStr;
        }

        /// <summary>
        /// Trim removes every leading and trailing double quote, not just one pair: ""a"" becomes
        /// a, and two bare quotes become an empty string. A value that starts or ends with a double
        /// quote therefore comes back from EncodeStringEx and DecodeStringEx without that quote.
        /// </summary>
        public static string DecodeStringEx(string strVal)
        {
            if (strVal == null) return string.Empty;
            return strVal.Trim(STRING_TOKEN.ToCharArray());
        }

        /// <summary>
        /// Null returns false before the regex runs. The anchored pattern needs 0x or 0X followed
        /// by at least one hex digit and nothing else: 0x1F and VAL_NOT_DEF match, while 0x, 1F and
        /// 0x1F with a leading space do not. The .NET $ anchor also accepts a single trailing
        /// newline.
        /// </summary>
        public static bool IsHexVal(string val)
        {
            if (val == null) return false;
            return Regex.IsMatch(val, "^0[xX][\\da-fA-F]+$");
        }

        public static readonly char[] READER_DEF_IGNORE = { '0', ' ' };

        #endregion

        #endregion
    }
}
