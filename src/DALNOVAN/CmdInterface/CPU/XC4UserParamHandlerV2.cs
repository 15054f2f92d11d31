/*
 * Builds the table of named configuration parameters for the DALNOVAN CPU and offers typed lookups
 * into it. The constructor checks the requested group sizes, builds dotted header namespaces from
 * keyword fields, then calls one Init method per group or per index. Each Init method registers
 * entries through the base Add*Param helpers into _dictParams. It pairs every keyword path with an
 * enum member name taken by position from Enum.GetNames. The Get*Param methods rebuild the key
 * from the same enum name, enum type and index prefix, so each enum's member order must match the
 * order of the Add calls that consume it.
 */
using System;

namespace DALNOVAN.CmdInterface.CPU
{
    class XC4UserParamHandlerV2 : XC4ParamHandler
    {
        /// <summary>
        /// Upper bounds for the counts passed to the constructor. A larger count throws
        /// ArgumentOutOfRangeException naming that argument before any entry is registered.
        /// </summary>
        public const int MAX_E_FIELDS = 12;
        public const int MAX_D_FIELDS = 10;
        public const int MAX_S0_COUNTERS = 3;
        public const int MAX_CALC_ARITHMETIC_MODULES = 3;
        public const int MAX_CALC_FIX_MODULES = 2;
        public const int MAX_MODBUS_REGISTERS = 4;
        /// <summary>
        /// Handed to the base constructor. The namespace examples in this file's comments show it
        /// as the separator between path elements.
        /// </summary>
        private const string DELIMITER = ".";

        //
        // DALNOVAN Namespace headers
        //
        private readonly String _headerOutField;
        /// <summary>
        /// Each header is assigned once in the constructor and reused as the namespace argument of
        /// many Add*Param calls. Because they are readonly, no other method can rebuild them.
        /// </summary>
        private readonly String _headerEvalField;
        private readonly String _headerRdr;
        private readonly String _headerRdrSynt;
        private readonly String _headerS0;
        private readonly String _headerS0Counter;
        private readonly String _headerS0Pulse;
        private readonly String _headerCalc;
        private readonly String _headerEod;
        private readonly String _headerReflection;
        private readonly String _headerRtc;
        private readonly String _headerModbus;
        private readonly String _headerRdrExternal;
        //
        // DALNOVAN Namespace keywords put in arrays
        //
        private readonly String[] _extScalingNaming;
        /// <summary>
        /// Keyword paths shared by several groups. Init methods loop over them and take one enum
        /// name per element, so an array's length and order decide how many names its loop
        /// consumes.
        /// </summary>
        private readonly String[] _stdScalingNaming;
        private readonly String[] _conversionNaming;
        private readonly String[] _s0ChannelNaming;
        private readonly String[] _eventScalingNaming;
        private readonly String[] _eventNaming;
        //
        // DALNOVAN event definitions
        //
        public enum XC4Event {
            /// <summary>
            /// The values run from 0 to 22 without gaps, 23 members in all. XC4EventTrace relies on
            /// this when it casts each index in that range back to a member.
            /// </summary>
            None                   =  0,
            S0_CHANNEL_0           =  1,
            S0_CHANNEL_1           =  2,
            SECOND_OF_MINUTE       =  3,
            MINUTE_OF_HOUR         =  4,
            HOUR_OF_DAY            =  5,
            DAY_OF_MONTH           =  6,
            MONTH_OF_YEAR          =  7,
            YEAR                   =  8,
            S0_Adjust              =  9,
            RC_A                   = 10,
            RC_B                   = 11,
            RC_C                   = 12,
            RC_D                   = 13,
            Res0                   = 14,
            Res1                   = 15,
            Res2                   = 16,
            Res3                   = 17,
            Res4                   = 18,
            Res5                   = 19,
            Res6                   = 20,
            Res7                   = 21,
            S0_CHANNEL_2           = 22
        }
        //
        // Constant DALNOVAN namespaces
        //
        private readonly string _DALNOVAN                = "DALNOVAN";
        /// <summary>
        /// These keyword fields are instance field initializers, so they already hold their values
        /// when the constructor body reads them to build headers. Some share a string, such as
        /// _enable and _enabled, and only the string reaches the keys.
        /// </summary>
        private readonly string _out                = "Out";
        private readonly string _field              = "Field";
        private readonly string _scf                = "Scf";
        private readonly string _offset             = "Offset";
        private readonly string _shiftNum           = "ShiftNum";
        private readonly string _scaleFactor        = "ScaleFactor";
        //
        private readonly string _display            = "D";
        private readonly string _conversion         = "Conversion";
        private readonly string _intensityMode      = "IntensityMode";
        private readonly string _isLeftAligned      = "IsLeftAligned";
        private readonly string _dotMask            = "DotMask";
        private readonly string _minLength          = "MinLength";
        private readonly string _minNumOfDigits     = "MinNumOfDigits";
        private readonly string _divPow             = "DivPow10";
        private readonly string _inputChannel       = "InputChannel";
        private readonly string _prolog             = "Prolog";
        private readonly string _epilog             = "Epilog";
        private readonly string _txtAttribute       = "TxtAttr";
        private readonly string _comment            = "Comment";
        private readonly string _timeout            = "Timeout";
        private readonly string _noDataTxt          = "NoDataText";
        private readonly string _noDataChar         = "NoDataChar";
        private readonly string _invalidVal         = "InvalidValue";
        private readonly string _defaultVal         = "DefaultValue";

        private readonly string _reader             = "Rdr";
        private readonly string _type               = "Type";
        private readonly string _syntax             = "Syntax";
        private readonly string _checkStart         = "CheckStart";

        /// <summary>
        /// Index prefix for E-field entries, shared by InitEFieldParams and GetEFieldParam.
        /// </summary>
        private readonly string _evaluation         = "E";
        private readonly string _compareFlags       = "compareFlags";
        private readonly string _eventMask          = "EventMask";
        private readonly string _valuePosition      = "ValuePosition";
        private readonly string _textWidth          = "TextWidth";
        private readonly string _fraction           = "Fraction";

        private readonly string _endOfInput         = "EndOfInput";
        private readonly string _startOfInput       = "StartOfInput";
        private readonly string _decimalPoint       = "DecimalPoint";
        private readonly string _ignore             = "Ignore";

        private readonly string _s0Interface        = "S0";
        /// <summary>
        /// Index prefix for per-counter S0 entries, used by InitS0CounterParams and
        /// GetS0CounterParam.
        /// </summary>
        private readonly string _s0Counter          = "C";
        /// <summary>
        /// Index prefix for per-channel pulse entries, used by InitS0PulseParams and
        /// GetS0PulseParam.
        /// </summary>
        private readonly string _s0Pulse            = "P";//Second-level keywork
        private readonly string _counters           = "Counters";
        private readonly string _pulses             = "Pulses";//Leaf keyword
        private readonly string _energyMult         = "EnergyMult";
        private readonly string _latency            = "Latency";
        private readonly string _lo                 = "Lo";
        private readonly string _hi                 = "Hi";

        private readonly string _powerTimeout       = "PowerTimeout";
        private readonly string _updateCycle        = "UpdateCycle";
        private readonly string _inverted           = "Inverted";

        private readonly string _enable             = "Enable";
        private readonly string _invalidate         = "Invalidate";
        private readonly string _events             = "Events";
        private readonly string _count              = "Count";
        private readonly string _reset              = "Reset";
        private readonly string _start              = "Start";
        private readonly string _pause              = "Pause";
        private readonly string _mode               = "Mode";
        private readonly string _reload             = "Reload";
        private readonly string _up                 = "Up";

        private readonly string _channels           = "Channels";
        private readonly string _energy             = "Energy";
        private readonly string _power              = "Power";

        private readonly string _baudRate           = "BaudRates";
        private readonly string _comA               = "COMA";
        private readonly string _comB               = "COMB";
        private readonly string _comC               = "COMC";

        private readonly string _portNum            = "PortNum";

        private readonly string _brightness         = "Brightness";
        private readonly string _autoMode           = "AutoMode";
        private readonly string _lowerThr           = "LowerThr";
        private readonly string _upperThr           = "UpperThr";
        private readonly string _maxIntens          = "MaxIntensity";
        private readonly string _minIntens          = "MinIntensity";
        private readonly string _defIntens          = "DefIntensity";

        private readonly string _simulation         = "Simulation";
        private readonly string _delay              = "Delay";

        private readonly string _enaComACts         = "EnaCOMACTS";
        private readonly string _enaComARts         = "EnaCOMARTS";

        private readonly string _calc               = "Calc";
        /// <summary>
        /// Index prefix for arithmetic Calc modules, used by InitCalcArithmeticParams and
        /// GetCalcArithmeticParam.
        /// </summary>
        private readonly string _add                = "A";
        private readonly string _enabled            = "Enable";
        private readonly string _resultChan         = "Result";
        private readonly string _rightChan          = "Right";
        private readonly string _leftChan           = "Left";
        private readonly string _mathOp             = "MathOp";
        /// <summary>
        /// Index prefix for fixed-value Calc modules, used by InitCalcFixParams and
        /// GetCalcFixParam.
        /// </summary>
        private readonly string _fix                = "F";
        private readonly string _value              = "Value";
        private readonly string _cycle              = "Cycle";

        private readonly string _eod                = "EOD";
        private readonly string _source             = "Source";
        private readonly string _channel            = "Channel";
        private readonly string _event              = "Event";

        private readonly string _reflection         = "Reflection";
        private readonly string _format             = "Format";
        private readonly string _sendCycle          = "SendCycle";

        private readonly string _rtc                = "RTC";
        private readonly string _tzOffset           = "TZ";
        private readonly string _dstOffset          = "DST";
        private readonly string _sec                = "Sec";
        private readonly string _min                = "Min";
        private readonly string _hour               = "Hour";
        private readonly string _day                = "Day";
        private readonly string _month              = "Month";
        private readonly string _year               = "Year";
        private readonly string _time4              = "Time4";
        private readonly string _time6              = "Time6";
        private readonly string _date4              = "Date4";
        private readonly string _date6              = "Date6";
        private readonly string _timeSpan           = "TimeSpan";
        private readonly string _t0                 = "T0";

        private readonly string _modbus             = "Modbus";
        private readonly string _rtu                = "RTU";
        private readonly string _adr                = "Addr";
        private readonly string _frame              = "Frame";
        private readonly string _char               = "Char";
        private readonly string _ascii              = "ASCII";
        private readonly string _register           = "Register";
        private readonly string _translat           = "Translat";
        /// <summary>
        /// Serves both as the index prefix for Modbus register entries and as the first character
        /// of each register name built in InitModbusRegisterParams.
        /// </summary>
        private readonly string _reg                = "R";

        private readonly string _standbyTs          = "StandbyTs";
        private readonly string _standbyTe          = "StandbyTe";

        private readonly string _external         = "External";
        private readonly string _scfs             = "Scfs";
        private readonly string _tscf             = "TScf";
        private readonly string _hscf             = "HScf";
        private readonly string _temperature      = "Temperature";
        private readonly string _humidity         = "Humidity";
        private readonly string _invalid          = "Invalid";
        private readonly string _address          = "Address";
        /// <summary>
        /// Index prefix for external sensor entries, used by InitRdrExtSensorParams and
        /// GetRdrExtSensorParam.
        /// </summary>
        private readonly string _B                = "B";

        //
        //
        // Constructor
        //
        // Parameters:
        //        dFields, eFields - DALNOVAN GUI has the restricted control over D* and E* fields, while the framework has no control at all the number of D* and E* fields should be set here (as well as all the other constants coming from the DALNOVAN CPU).
        //
        public XC4UserParamHandlerV2(int dFields, int eFields, int s0Counters, int calcArithmeticModules, int calcFixModules, int modbusRegisters) : base(DELIMITER)
        {
            // Only upper bounds are checked. A zero or negative count passes, and the matching
            // loop below then runs zero times, so that group gets no entries.
            if (dFields > MAX_D_FIELDS)
            {
                throw new ArgumentOutOfRangeException("dFields");
            }
            if (eFields > MAX_E_FIELDS)
            {
                throw new ArgumentOutOfRangeException("eFields");
            }
            if (s0Counters > MAX_S0_COUNTERS)
            {
                throw new ArgumentOutOfRangeException("s0Counters");
            }
            if (calcArithmeticModules > MAX_CALC_ARITHMETIC_MODULES)
            {
                throw new ArgumentOutOfRangeException("calcArithmeticModules");
            }
            if (calcFixModules > MAX_CALC_FIX_MODULES)
            {
                throw new ArgumentOutOfRangeException("calcFixModules");
            }
            if (modbusRegisters > MAX_MODBUS_REGISTERS)
            {
                throw new ArgumentOutOfRangeException("modbusRegisters");
            }

            // S0Channels and ExtSensors are fixed at 2 whatever the arguments are. They drive the
            // pulse loop and the external sensor loop below.
            DFields = dFields;
            EFields = eFields;
            S0Channels = 2;
            S0Counters = s0Counters;
            CalcArithmeticModules = calcArithmeticModules;
            CalcFixModules = calcFixModules;
            ModbusRegisters = modbusRegisters;
            ExtSensors = 2;

            // There are several parameters with the same name, therefore we add namespace prefixes
            //
            // Headers are created with static path elements of the format: DALNOVAN.Out.Field
            //
            // For readability purposes headers are not combined with lower-level parameter names,
            // because this will cause users to explicitly write DALNOVAN management namespaces,
            // which is a bit out of style (e.g. DALNOVAN.Out.Field.Offset rather than Offset, which is perfectly ok).
            // That is the main reason why header are reused.
            //

            _headerOutField             = ToNameSpace(new String[] { _DALNOVAN, _out, _field });
            // Headers build on each other, so this order matters: _headerRdrSynt needs _headerRdr,
            // and _headerEvalField needs _headerRdrSynt. For example, _headerEvalField comes out
            // as "DALNOVAN.Rdr.Syntax.Field".
            _headerRdr                  = ToNameSpace(new String[] { _DALNOVAN, _reader });
            _headerRdrSynt              = ToNameSpace(new String[] { _headerRdr, _syntax });
            _headerEvalField            = ToNameSpace(new String[] { _headerRdrSynt, _field });
            _headerS0                   = ToNameSpace( new String[] { _headerRdr, _s0Interface });
            _headerS0Counter            = ToNameSpace( new String[] { _headerRdr, _s0Interface, _counters });
            _headerS0Pulse              = ToNameSpace(new String[] { _headerRdr, _s0Interface, _pulses });
            _headerCalc                 = ToNameSpace( new String[] { _headerRdr, _calc });
            // _headerEod nests under _headerCalc, giving "DALNOVAN.Rdr.Calc.EOD", so _headerCalc must
            // be set first.
            _headerEod                  = ToNameSpace( new String[] { _headerCalc, _eod });
            _headerReflection           = ToNameSpace(new String[] { _DALNOVAN, _out, _reflection });
            _headerRtc                  = ToNameSpace(new String[] { _headerRdr, _rtc });
            _headerModbus               = ToNameSpace( new String[] { _headerRdr, _modbus });
            _headerRdrExternal          = ToNameSpace( new String[] { _headerRdr, _external });

            // Naming arrays - groups of keywords that are reused for several D* fields,
            //      and very similar for E* fields (just added Offset) (to save time typing)
            _extScalingNaming           = ExtScalingNaming();
            _stdScalingNaming           = StdScalingNaming();
            _conversionNaming           = ConversionNaming();
            _s0ChannelNaming            = S0ChannelNaming();
            _eventScalingNaming         = EventScalingNaming();
            _eventNaming                = EventNaming();

            //
            // Initializations
            //
            for (int i = 0; i < DFields; ++i)
            {
                // Each digit gets its own full set of 19 D-field entries. For example, DFields = 3
                // registers digits 0 to 2, which is 57 entries.
                InitDFieldParams(i);
            }

            for (int i = 0; i < EFields; ++i)
            {
                InitEFieldParams(i);
            }

            // The shared S0 entries are registered once. Counter entries then follow per counter,
            // and pulse entries per channel.
            InitS0Params();
            for (int i = 0; i < S0Counters; ++i)
            {
                InitS0CounterParams(i);
            }
            for (int i = 0; i < S0Channels; ++i)
            {
                InitS0PulseParams(i);
            }

            InitReaderParams();
            InitBrightnessParams();

            for (int i = 0; i < CalcArithmeticModules; ++i)
            {
                InitCalcArithmeticParams(i);
            }
            for (int i = 0; i < CalcFixModules; ++i)
            {
                InitCalcFixParams(i);
            }
            InitEodParams();
            InitReflectionParams(); 
            InitRtcParams();
            InitRtcTimeSpanParams();
            InitModbusParams();
            // A byte counter is enough because ModbusRegisters is at most 4.
            // InitModbusRegisterParams takes a byte so it can turn the index into a letter.
            for (byte i = 0; i < ModbusRegisters; ++i)
            {
                InitModbusRegisterParams(i);
            }

            InitStandbyParams();

            InitReaderExtParams();
            for (int i = 0; i < ExtSensors; ++i)
            {
                InitRdrExtSensorParams(i);
            }

            // Runs after every group is registered, so the trace sees the complete dictionary.
            DictTrace(_dictParams);

            // Prints the event table to the console after the parameter trace.
            XC4EventTrace();
        }

        /// <summary>
        /// Assigned only in the constructor. The index argument of each indexed getter must stay
        /// below the matching count, since only indices 0 to count-1 were registered.
        /// </summary>
        public int DFields              { get; private set; }
        public int EFields              { get; private set; }
        public int S0Channels           { get; private set; }
        public int CalcArithmeticModules { get; private set; }
        public int CalcFixModules       { get; private set; }
        public int ModbusRegisters      { get; private set; }
        public int S0Counters           { get; private set; }
        public int ExtSensors           { get; private set; }
        //
        //
        //Paramter names corresponding to the 2nd-level namespaces' keywords
        //
        //
        public enum DFieldParams
        {
            /// <summary>
            /// Order matters. InitDFieldParams takes these names by position, so the first eight
            /// pair with the eight conversion keywords and the rest with the keywords that follow.
            /// A new member needs a new Add call at the same position.
            /// </summary>
            Offset, 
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
        public enum EFieldParams
        {
            /// <summary>
            /// Order matches InitEFieldParams: three scaling keywords, then four event scaling
            /// keywords, then ValuePosition, TextWidth, Channel and Fraction, 11 in all.
            /// </summary>
            Offset, 
            ShiftNum, 
            ScaleFactor, 
            CompareFlags, 
            EventMask, 
            LowerThr, 
            UpperThr, 
            ValuePosition, 
            TextWidth, 
            Channel, 
            Fraction
        }
        [Flags]
        public enum CompareFlag
        {
            /// <summary>
            /// Bit values that can be combined. For example, UpperThr | LowerThrChannel gives 0x21.
            /// </summary>
            UpperThr                 = 0x01,
            LowerThr                 = 0x02,
            UpperThrChannel          = 0x10,
            LowerThrChannel          = 0x20,
        }
        public enum ReaderParams {
            /// <summary>
            /// The 13 names pair by position with the 13 AddParam calls in InitReaderParams. The
            /// three BaudRate names pair with COMA, COMB and COMC, and Timeout comes last.
            /// </summary>
            Type, 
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
        public enum BrightnessParams
        {
            /// <summary>
            /// Paired in order with the six keywords under the brightness namespace in
            /// InitBrightnessParams.
            /// </summary>
            AutoMode, 
            LowerThr, 
            UpperThr, 
            MaxIntensity, 
            MinIntensity, 
            DefIntensity
        }
        public enum S0CounterParams
        {
            /// <summary>
            /// Order matches InitS0CounterParams: two channel keywords, two scaling keywords, four
            /// event keywords, then Reload, EnergyMult, Mode, Up and Enable, 13 in all.
            /// </summary>
            ChEnergy, 
            ChPower, 
            ShiftNum, 
            ScaleFactor, 
            EvCount, 
            EvReset, 
            EvStart, 
            EvPause, 
            Reload, 
            EnergyMult, 
            Mode, 
            Up, 
            Enable
        }
        public enum S0PulseParams
        {
            /// <summary>
            /// Low and High pair with the Lo and Hi keywords. SimEnable pairs with the Simulation
            /// keyword, because InitS0PulseParams assigns names by position.
            /// </summary>
            Latency, 
            Low, 
            High, 
            Inverted, 
            SimEnable
        }
        public enum S0Params
        {
            /// <summary>
            /// InitS0Params names each entry with ToString on a specific member rather than by
            /// position, so reordering these members does not change the pairing.
            /// </summary>
            PowerTimeout, 
            UpdateCycle, 
            Invalidate, 
            SimDelay, 
            SimLow, 
            SimHigh
        }
        public enum CalcArithmeticParams
        {
            /// <summary>
            /// Enabled pairs with the Enable keyword. The three channel names pair with the
            /// Channels.Result, Channels.Right and Channels.Left paths, in that order.
            /// </summary>
            Enabled,
            ChResult,
            ChRight,
            ChLeft,
            MathOp
        }
        public enum CalcFixParams
        {
            /// <summary>
            /// Paired by position with the Result, Value and Cycle keywords in InitCalcFixParams.
            /// </summary>
            ChResult,
            Value,
            Cycle
        }
        public enum EodParams
        {
            /// <summary>
            /// Paired by position with the five AddParam calls in InitEodParams.
            /// </summary>
            Source,
            Channel,
            Enable,
            Timeout,
            Event
        }
        public enum ReflectionParams
        {
            /// <summary>
            /// Port pairs with the PortNum keyword under the reflection header, because the names
            /// are taken by position.
            /// </summary>
            Enable, 
            Port, 
            Format, 
            SendCycle
        }
        public enum RtcParams
        {
            /// <summary>
            /// Enable, TZOffset and DSTOffset come first. The ten channel names then follow in the
            /// same order as the Channels paths in InitRtcParams.
            /// </summary>
            Enable,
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
        public enum RtcTimeSpanParams
        {
            /// <summary>
            /// The ten channel names come first because InitRtcTimeSpanParams registers them before
            /// Mode and T0.
            /// </summary>
            ChSec, 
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
        public enum ModbusParams
        {
            /// <summary>
            /// Adr pairs with Addr. The three timeouts pair with Start, Frame and Char under
            /// RTU.Timeout, and the last two pair with Register and Mode under ASCII.
            /// </summary>
            Adr,
            StartTout,
            FrameTout,
            CharTout,
            AsciiRegister,
            AsciiMode
        }
        public enum ModbusRegisterParams
        {
            /// <summary>
            /// Paired by position with the Result, Register and Mode keywords in
            /// InitModbusRegisterParams.
            /// </summary>
            Result,
            RegReference,
            Mode
        }
        public enum StandbyParams
        {
            /// <summary>
            /// StartTime pairs with StandbyTs and EndTime with StandbyTe.
            /// </summary>
            StartTime,
            EndTime
        }
        public enum RdrExtParams
        {
            /// <summary>
            /// ScfTemperature and ScfHumidity pair with the TScf and HScf keywords under Scfs.
            /// </summary>
            Enable,
            Invalid,
            ScfTemperature,
            ScfHumidity
        }
        public enum RdrExtSensorParams
        {
            /// <summary>
            /// Paired by position with Address, Channels.Temperature and Channels.Humidity in
            /// InitRdrExtSensorParams.
            /// </summary>
            Address,
            ChTemperature,
            ChHumidity
        }
        //
        // generic methods
        //
        public XC4Parameter GetDFieldParam(DFieldParams param, int digit)
        {
            // The key is rebuilt from the same parts used at registration: the member name, the
            // enum type, the index prefix and the index. A digit outside the registered range has
            // no entry to find.
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(DFieldParams), _display, digit)];
        }
        public XC4Parameter GetEFieldParam(EFieldParams param, int digit)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(EFieldParams), _evaluation, digit)];
        }
        /// <summary>
        /// Unindexed groups build their key from just the member name and the enum type through
        /// GetParamKey.
        /// </summary>
        public XC4Parameter GetReaderParam(ReaderParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(ReaderParams))];
        }
        public XC4Parameter GetBrightnessParam(BrightnessParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(BrightnessParams))];
        }
        public XC4Parameter GetS0CounterParam(S0CounterParams param, int digit)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(S0CounterParams), _s0Counter, digit)];
        }
        public XC4Parameter GetS0PulseParam(S0PulseParams param, int digit)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(S0PulseParams), _s0Pulse, digit)];
        }
        public XC4Parameter GetS0Param(S0Params param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(S0Params))];
        }
        public XC4Parameter GetCalcArithmeticParam(CalcArithmeticParams param, int digit)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(CalcArithmeticParams), _add, digit)];
        }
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
        public XC4Parameter GetRtcTimeSpanParam(RtcTimeSpanParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(RtcTimeSpanParams))];
        }
        public XC4Parameter GetModbusParam(ModbusParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(ModbusParams))];
        }
        /// <summary>
        /// Overload for the per-register entries. The register index is an int here, while
        /// InitModbusRegisterParams registered it as a byte.
        /// </summary>
        public XC4Parameter GetModbusParam(ModbusRegisterParams param, int register)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(ModbusRegisterParams), _reg, register)];
        }
        public XC4Parameter GetStandbyParam(StandbyParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(StandbyParams))];
        }
        public XC4Parameter GetRdrExtSensorParam(RdrExtSensorParams param, int digit)
        {
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(RdrExtSensorParams), _B, digit)];
        }
        public XC4Parameter GetRdrExtParam(RdrExtParams param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(RdrExtParams))];
        }

        //
        //
        // Param Initializers
        //
        //
        private void InitDFieldParams(int digit)
        {
            // Enumeration items are used to avoid harcoded scalars
            String[] paramNames = Enum.GetNames(typeof(DFieldParams));
            // dx walks through paramNames. Each Add call takes the next name, so after the last
            // call dx equals the enum's member count.
            int      dx         = 0;

            //
            // Eight conversion params under "DALNOVAN.Out.Field.Conversion"
            //
            for (int j = 0; j < _conversionNaming.Length; ++j)
            {
                // For j = 0, the keyword path built from Conversion, Scf and Offset is paired with
                // the name Offset. By j = 7 the name is MinNumOfDigits.
                AddDecIndexParam(_headerOutField, _conversionNaming[j], _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
            }

            //
            // Other params under "DALNOVAN.Out.Field"
            //
            AddDecIndexParam(_headerOutField, _inputChannel, _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
            AddDecIndexParam(_headerOutField, _prolog, _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
            AddDecIndexParam(_headerOutField, _epilog, _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
            AddDecIndexParam(_headerOutField, _txtAttribute, _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
            AddDecIndexParam(_headerOutField, _comment, _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
            AddDecIndexParam(_headerOutField, _timeout, _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
            AddDecIndexParam(_headerOutField, _noDataTxt, _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
            AddDecIndexParam(_headerOutField, _noDataChar, _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
            AddDecIndexParam(_headerOutField, _invalidVal, _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
            AddDecIndexParam(_headerOutField, _defaultVal, _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
            // The last of 19 calls takes DivPow10, leaving dx at 19, the length of DFieldParams.
            AddDecIndexParam(_headerOutField, _divPow, _display, digit, 1, paramNames[dx++], typeof(DFieldParams));
        }
        private void InitEFieldParams(int digit)
        {
            // Same positional pairing as the D fields, but with EFieldParams and the Syntax.Field
            // header.
            String[] paramNames = Enum.GetNames(typeof(EFieldParams));
            int dx = 0;

            //
            // eleven params under "DALNOVAN.Rdr.Syntax.Field"
            //
            for (int j = 0; j < _extScalingNaming.Length; ++j)
            {
                // E fields are registered with AddHexIndexParam, while the other indexed groups
                // here use AddDecIndexParam.
                AddHexIndexParam(_headerEvalField, _extScalingNaming[j], _evaluation, digit, 1, paramNames[dx++], typeof(EFieldParams));
            }
            for (int j = 0; j < _eventScalingNaming.Length; ++j)
            {
                AddHexIndexParam(_headerEvalField, _eventScalingNaming[j], _evaluation, digit, 1, paramNames[dx++], typeof(EFieldParams));
            }
            // After the two loops dx is 3 + 4 = 7, so this call takes ValuePosition.
            AddHexIndexParam(_headerEvalField, _valuePosition, _evaluation, digit, 1, paramNames[dx++], typeof(EFieldParams));
            AddHexIndexParam(_headerEvalField, _textWidth, _evaluation, digit, 1, paramNames[dx++], typeof(EFieldParams));
            AddHexIndexParam(_headerEvalField, _channel, _evaluation, digit, 1, paramNames[dx++], typeof(EFieldParams));
            AddHexIndexParam(_headerEvalField, _fraction, _evaluation, digit, 1, paramNames[dx++], typeof(EFieldParams));
        }
        private void InitReaderParams()
        {
            // Enumeration items are used as parameter names,
            // therefore we enforce the precaution about the correct valued on the Reader side
            String[] paramNames = Enum.GetNames(typeof(ReaderParams));
            // Thirteen calls follow, taking the names in ReaderParams order.
            int dx = 0;

            // DALNOVAN Namespace "DALNOVAN.Rdr.Type"
            AddParam(_headerRdr, _type, paramNames[dx++], typeof(ReaderParams));

            // DALNOVAN Namespace "DALNOVAN.Rdr.PortNum"
            AddParam(_headerRdr, _portNum, paramNames[dx++], typeof(ReaderParams));

            // Syntax
            AddParam(_headerRdrSynt, _checkStart, paramNames[dx++], typeof(ReaderParams));
            AddParam(_headerRdrSynt, _endOfInput, paramNames[dx++], typeof(ReaderParams));
            AddParam(_headerRdrSynt, _startOfInput, paramNames[dx++], typeof(ReaderParams));
            AddParam(_headerRdrSynt, _decimalPoint, paramNames[dx++], typeof(ReaderParams));
            AddParam(_headerRdrSynt, _ignore, paramNames[dx++], typeof(ReaderParams));

            // Gives "DALNOVAN.Rdr.BaudRates". The three COM keywords under it map to BaudRateComA,
            // BaudRateComB and BaudRateComC in that order.
            String ns = ToNameSpace(new String[] { _headerRdr, _baudRate });
            // These three calls take BaudRateComA, BaudRateComB and BaudRateComC.
            AddParam(ns, _comA, paramNames[dx++], typeof(ReaderParams));
            AddParam(ns, _comB, paramNames[dx++], typeof(ReaderParams));
            AddParam(ns, _comC, paramNames[dx++], typeof(ReaderParams));

            // The CTS and RTS switches sit directly under the reader header, not under BaudRates.
            AddParam(_headerRdr, _enaComACts, paramNames[dx++], typeof(ReaderParams));
            AddParam(_headerRdr, _enaComARts, paramNames[dx++], typeof(ReaderParams));

            // The Timeout keyword is reused here under the syntax header. That gives it a
            // different namespace from the D-field, EOD and Modbus timeouts.
            AddParam(_headerRdrSynt, _timeout, paramNames[dx++], typeof(ReaderParams));
        }
        private void InitBrightnessParams()
        {
            String[] paramNames = Enum.GetNames(typeof(BrightnessParams));
            // Brightness sits under the output side, "DALNOVAN.Out.Brightness", not under the reader.
            String ns   = ToNameSpace(new String[] { _DALNOVAN, _out, _brightness });
            int    dx   = 0;

            // dx runs from 0 to 5 across these six calls.
            AddParam(ns, _autoMode,     paramNames[dx++], typeof(BrightnessParams));
            AddParam(ns, _lowerThr,     paramNames[dx++], typeof(BrightnessParams));
            AddParam(ns, _upperThr,     paramNames[dx++], typeof(BrightnessParams));
            AddParam(ns, _maxIntens,    paramNames[dx++], typeof(BrightnessParams));
            AddParam(ns, _minIntens,    paramNames[dx++], typeof(BrightnessParams));
            AddParam(ns, _defIntens,    paramNames[dx++], typeof(BrightnessParams));
        }
        private void InitS0CounterParams(int digit)
        {
            // Registered once per counter index, with the C prefix.
            String[] paramNames = Enum.GetNames(typeof(S0CounterParams));
            int      dx         = 0;

            // two channel params under "DALNOVAN.Rdr.S0.Counters.Channels"
            for (int j = 0; j < _s0ChannelNaming.Length; ++j)
            {
                AddDecIndexParam(_headerS0Counter, _s0ChannelNaming[j], _s0Counter, digit, 1, paramNames[dx++], typeof(S0CounterParams));
            }

            // two scaling params under "DALNOVAN.Rdr.S0.Counters.Scf"
            for (int j = 0; j < _stdScalingNaming.Length; ++j)
            {
                AddDecIndexParam(_headerS0Counter, _stdScalingNaming[j], _s0Counter, digit, 1, paramNames[dx++], typeof(S0CounterParams));
            }

            // The four Events paths pair with EvCount, EvReset, EvStart and EvPause. Before this
            // loop dx is 4.
            for (int j = 0; j < _eventNaming.Length; ++j)
            {
                AddDecIndexParam(_headerS0Counter, _eventNaming[j], _s0Counter, digit, 1, paramNames[dx++], typeof(S0CounterParams));
            }
            // The channel, scaling and event loops leave dx at 8, so Reload takes the ninth name.
            AddDecIndexParam(_headerS0Counter, _reload, _s0Counter, digit, 1, paramNames[dx++], typeof(S0CounterParams));
            AddDecIndexParam(_headerS0Counter, _energyMult, _s0Counter, digit, 1, paramNames[dx++], typeof(S0CounterParams));
            AddDecIndexParam(_headerS0Counter, _mode, _s0Counter, digit, 1, paramNames[dx++], typeof(S0CounterParams));
            AddDecIndexParam(_headerS0Counter, _up, _s0Counter, digit, 1, paramNames[dx++], typeof(S0CounterParams));
            AddDecIndexParam(_headerS0Counter, _enable, _s0Counter, digit, 1, paramNames[dx++], typeof(S0CounterParams));
       }
        private void InitS0PulseParams(int digit)
        {
            // Registered once per S0 channel, with the P prefix.
            String[] paramNames = Enum.GetNames(typeof(S0PulseParams));
            int dx = 0;

            // The Lo and Hi keywords in the next two calls take the names Low and High.
            AddDecIndexParam(_headerS0Pulse, _latency, _s0Pulse, digit, 1, paramNames[dx++], typeof(S0PulseParams));
            AddDecIndexParam(_headerS0Pulse, _lo, _s0Pulse, digit, 1, paramNames[dx++], typeof(S0PulseParams));
            AddDecIndexParam(_headerS0Pulse, _hi, _s0Pulse, digit, 1, paramNames[dx++], typeof(S0PulseParams));
            AddDecIndexParam(_headerS0Pulse, _inverted, _s0Pulse, digit, 1, paramNames[dx++], typeof(S0PulseParams));
            // The Simulation keyword takes the name SimEnable.
            AddDecIndexParam(_headerS0Pulse, _simulation, _s0Pulse, digit, 1, paramNames[dx++], typeof(S0PulseParams));
        }
        private void InitS0Params()
        {
            // These names come from ToString on explicit members, so no dx counter is needed.
            AddParam(_headerS0, _powerTimeout, S0Params.PowerTimeout.ToString(), typeof(S0Params));
            AddParam(_headerS0, _updateCycle, S0Params.UpdateCycle.ToString(), typeof(S0Params));
            AddParam(_headerS0, _invalidate, S0Params.Invalidate.ToString(), typeof(S0Params));

            // Gives "DALNOVAN.Rdr.S0.Simulation". Its Lo and Hi are shared values, separate from the
            // per-channel Lo and Hi in the pulse entries.
            String ns = ToNameSpace(new String[] { _headerS0, _simulation });
            AddParam(ns, _delay, S0Params.SimDelay.ToString(), typeof(S0Params));
            AddParam(ns, _lo, S0Params.SimLow.ToString(), typeof(S0Params));
            AddParam(ns, _hi, S0Params.SimHigh.ToString(), typeof(S0Params));
        }
        private void InitCalcArithmeticParams(int digit)
        {
            // Registered once per arithmetic module, with the A prefix.
            String[] paramNames = Enum.GetNames(typeof(CalcArithmeticParams));
            int dx = 0;

            // Uses _enabled, whose value is "Enable", and takes the name Enabled.
            AddDecIndexParam(_headerCalc, _enabled, _add, digit, 1, paramNames[dx++], typeof(CalcArithmeticParams));

            // The keyword here is the relative path made from Channels and Result. It is placed
            // under the Calc header and indexed like a plain keyword.
            String ns = ToNameSpace(new String[] { _channels, _resultChan });
            AddDecIndexParam(_headerCalc, ns, _add, digit, 1, paramNames[dx++], typeof(CalcArithmeticParams));

            ns = ToNameSpace(new String[] { _channels, _rightChan });
            AddDecIndexParam(_headerCalc, ns, _add, digit, 1, paramNames[dx++], typeof(CalcArithmeticParams));

            ns = ToNameSpace(new String[] { _channels, _leftChan });
            AddDecIndexParam(_headerCalc, ns, _add, digit, 1, paramNames[dx++], typeof(CalcArithmeticParams));

            AddDecIndexParam(_headerCalc, _mathOp, _add, digit, 1, paramNames[dx++], typeof(CalcArithmeticParams));
        }
        private void InitCalcFixParams(int digit)
        {
            String[] paramNames = Enum.GetNames(typeof(CalcFixParams));
            int dx = 0;

            // Unlike the arithmetic modules, the Result keyword here sits directly under the Calc
            // header, not under Channels.
            AddDecIndexParam(_headerCalc, _resultChan, _fix, digit, 1, paramNames[dx++], typeof(CalcFixParams));
            AddDecIndexParam(_headerCalc, _value, _fix, digit, 1, paramNames[dx++], typeof(CalcFixParams));
            AddDecIndexParam(_headerCalc, _cycle, _fix, digit, 1, paramNames[dx++], typeof(CalcFixParams));
        }
        private void InitEodParams()
        {
            // Registered once, not per module, because _headerEod carries no index.
            String[] paramNames = Enum.GetNames(typeof(EodParams));
            int dx = 0;

            // One unindexed set of EOD entries under "DALNOVAN.Rdr.Calc.EOD", in the same order as
            // EodParams.
            AddParam(_headerEod, _source, paramNames[dx++], typeof(EodParams));
            AddParam(_headerEod, _channel, paramNames[dx++], typeof(EodParams));
            AddParam(_headerEod, _enable, paramNames[dx++], typeof(EodParams));
            AddParam(_headerEod, _timeout, paramNames[dx++], typeof(EodParams));
            AddParam(_headerEod, _event, paramNames[dx++], typeof(EodParams));
        }
        private void InitReflectionParams()
        {
            // Four entries under the reflection header, named in ReflectionParams order.
            String[] paramNames = Enum.GetNames(typeof(ReflectionParams));
            int dx = 0;

            AddParam(_headerReflection, _enable, paramNames[dx++], typeof(ReflectionParams));
            // Reuses the reader's "PortNum" keyword, but under "DALNOVAN.Out.Reflection", so it maps to
            // ReflectionParams.Port.
            AddParam(_headerReflection, _portNum, paramNames[dx++], typeof(ReflectionParams));
            AddParam(_headerReflection, _format, paramNames[dx++], typeof(ReflectionParams));
            AddParam(_headerReflection, _sendCycle, paramNames[dx++], typeof(ReflectionParams));
        }
        private void InitRtcParams()
        {
            // Thirteen unindexed entries: three settings, then ten channel paths.
            String[] paramNames = Enum.GetNames(typeof(RtcParams));
            int dx = 0;

            AddParam(_headerRtc, _enable, paramNames[dx++], typeof(RtcParams));
            AddParam(_headerRtc, _tzOffset, paramNames[dx++], typeof(RtcParams));
            AddParam(_headerRtc, _dstOffset, paramNames[dx++], typeof(RtcParams));

            String ns;
            // Each channel keyword is a relative path built from Channels and a time part, placed
            // under the RTC header.
            ns = ToNameSpace(new String[] { _channels, _sec });
            AddParam(_headerRtc, ns, paramNames[dx++], typeof(RtcParams));

            ns = ToNameSpace(new String[] { _channels, _min });
            AddParam(_headerRtc, ns, paramNames[dx++], typeof(RtcParams));

            ns = ToNameSpace(new String[] { _channels, _hour });
            AddParam(_headerRtc, ns, paramNames[dx++], typeof(RtcParams));

            ns = ToNameSpace(new String[] { _channels, _day });
            AddParam(_headerRtc, ns, paramNames[dx++], typeof(RtcParams));

            ns = ToNameSpace(new String[] { _channels, _month });
            AddParam(_headerRtc, ns, paramNames[dx++], typeof(RtcParams));

            ns = ToNameSpace(new String[] { _channels, _year });
            AddParam(_headerRtc, ns, paramNames[dx++], typeof(RtcParams));

            ns = ToNameSpace(new String[] { _channels, _time4 });
            AddParam(_headerRtc, ns, paramNames[dx++], typeof(RtcParams));

            ns = ToNameSpace(new String[] { _channels, _time6 });
            AddParam(_headerRtc, ns, paramNames[dx++], typeof(RtcParams));

            ns = ToNameSpace(new String[] { _channels, _date4 });
            AddParam(_headerRtc, ns, paramNames[dx++], typeof(RtcParams));

            ns = ToNameSpace(new String[] { _channels, _date6 });
            AddParam(_headerRtc, ns, paramNames[dx++], typeof(RtcParams));
        }
        private void InitRtcTimeSpanParams()
        {
            // The same time keywords as InitRtcParams, but placed under the TimeSpan branch, so
            // their keys differ.
            String[] paramNames = Enum.GetNames(typeof(RtcTimeSpanParams));
            // ts is "DALNOVAN.Rdr.RTC.TimeSpan" and ns adds ".Channels". Mode and T0 go on ts, the rest
            // on ns.
            String ts = ToNameSpace(new String[] { _headerRtc, _timeSpan });
            String ns = ToNameSpace(new String[] { ts, _channels });
            int dx = 0;

            // These ten calls take the names ChSec through ChDate6.
            AddParam(ns, _sec, paramNames[dx++], typeof(RtcTimeSpanParams));
            AddParam(ns, _min, paramNames[dx++], typeof(RtcTimeSpanParams));
            AddParam(ns, _hour, paramNames[dx++], typeof(RtcTimeSpanParams));
            AddParam(ns, _day, paramNames[dx++], typeof(RtcTimeSpanParams));
            AddParam(ns, _month, paramNames[dx++], typeof(RtcTimeSpanParams));
            AddParam(ns, _year, paramNames[dx++], typeof(RtcTimeSpanParams));
            AddParam(ns, _time4, paramNames[dx++], typeof(RtcTimeSpanParams));
            AddParam(ns, _time6, paramNames[dx++], typeof(RtcTimeSpanParams));
            AddParam(ns, _date4, paramNames[dx++], typeof(RtcTimeSpanParams));
            AddParam(ns, _date6, paramNames[dx++], typeof(RtcTimeSpanParams));

            AddParam(ts, _mode, paramNames[dx++], typeof(RtcTimeSpanParams));
            AddParam(ts, _t0, paramNames[dx++], typeof(RtcTimeSpanParams));
        }
        private void InitModbusParams()
        {
            // Three namespaces are built here: the RTU root, its Timeout child and the ASCII
            // branch.
            String[] paramNames = Enum.GetNames(typeof(ModbusParams));
            // The RTU address and timeouts share the "DALNOVAN.Rdr.Modbus.RTU" root; the timeouts sit
            // one level deeper under "Timeout".
            String ns = ToNameSpace(new String[] { _headerModbus, _rtu });
            String to = ToNameSpace(new String[] { ns, _timeout });
            String nsAscii = ToNameSpace(new String[] { _headerModbus, _ascii });
            int dx = 0;

            
            // The address sits on the RTU root, while the next three calls use the Timeout child.
            AddParam(ns, _adr,      paramNames[dx++], typeof(ModbusParams));
            AddParam(to, _start,    paramNames[dx++], typeof(ModbusParams));
            AddParam(to, _frame,    paramNames[dx++], typeof(ModbusParams));
            AddParam(to, _char,     paramNames[dx++], typeof(ModbusParams));
            // Register and Mode are placed under ASCII and take AsciiRegister and AsciiMode.
            AddParam(nsAscii, _register, paramNames[dx++], typeof(ModbusParams));
            AddParam(nsAscii, _mode,     paramNames[dx++], typeof(ModbusParams));
        }
        private void InitModbusRegisterParams(byte index)
        {
            // All registers share the Modbus Translat namespace. Only the index and the register
            // name set them apart.
            String[] paramNames = Enum.GetNames(typeof(ModbusRegisterParams));
            String ns = ToNameSpace(new String[] { _headerModbus, _translat });
            int dx = 0;

            String prefix = _reg;
            // Adds the index to the ASCII code of "a". For example, index 0 gives "Ra" and index 3
            // gives "Rd", and the limit of 4 registers keeps this within letters.
            byte regNumIncremented = (byte)(index + System.Text.Encoding.ASCII.GetBytes("a")[0]);

            String regname = prefix + System.Text.Encoding.ASCII.GetString(new byte[] { regNumIncremented });
            // AddStringIndexParam receives both the prefix and the full register name, along with
            // the numeric index.
            AddStringIndexParam(ns, _resultChan, prefix, regname, index, paramNames[dx++], typeof(ModbusRegisterParams));
            AddStringIndexParam(ns, _register, prefix, regname, index, paramNames[dx++], typeof(ModbusRegisterParams));
            AddStringIndexParam(ns, _mode, prefix, regname, index, paramNames[dx++], typeof(ModbusRegisterParams));
        }
        private void InitStandbyParams()
        {
            // The standby start and end times sit directly under "DALNOVAN.Out".
            String ns = ToNameSpace(new String[] { _DALNOVAN, _out});
            // Two entries, StartTime and EndTime, taken in order.
            String[] paramNames = Enum.GetNames(typeof(StandbyParams));
            int dx = 0;

            AddParam(ns, _standbyTs, paramNames[dx++], typeof(StandbyParams));
            AddParam(ns, _standbyTe, paramNames[dx++], typeof(StandbyParams));
        }
        private void InitReaderExtParams()
        {
            // Group-wide external sensor settings, registered once.
            String[] paramNames = Enum.GetNames(typeof(RdrExtParams));
            int      dx         = 0;

            // This call and the next take the names Enable and Invalid.
            AddParam(_headerRdrExternal,  _enable,  paramNames[dx++], typeof(RdrExtParams));
            AddParam(_headerRdrExternal,  _invalid, paramNames[dx++], typeof(RdrExtParams));

            // Gives "DALNOVAN.Rdr.External.Scfs", which holds the temperature and humidity scaling
            // shared by all sensors.
            String ns = ToNameSpace(new String[] { _headerRdrExternal, _scfs });
            // TScf takes ScfTemperature and HScf takes ScfHumidity.
            AddParam(ns,  _tscf,  paramNames[dx++], typeof(RdrExtParams));
            AddParam(ns,  _hscf,  paramNames[dx++], typeof(RdrExtParams));
        }
        private void InitRdrExtSensorParams(int digit)
        {
            // Registered once per sensor, with the B prefix. ExtSensors is fixed at 2.
            String[] paramNames = Enum.GetNames(typeof(RdrExtSensorParams));
            int      dx         = 0;
            
            // Address takes the first name, Address.
            AddDecIndexParam(_headerRdrExternal, _address, _B, digit, 1, paramNames[dx++], typeof(RdrExtSensorParams));
            
            // The relative path built from Channels and Temperature takes ChTemperature. The next
            // path takes ChHumidity.
            String ns = ToNameSpace( new String[] { _channels, _temperature });
            AddDecIndexParam(_headerRdrExternal, ns, _B, digit, 1, paramNames[dx++], typeof(RdrExtSensorParams));
            
            ns = ToNameSpace( new String[] { _channels, _humidity });
            AddDecIndexParam(_headerRdrExternal, ns, _B, digit, 1, paramNames[dx++], typeof(RdrExtSensorParams));
        }
        //
        //
        // Helper methods
        //
        //
        private String[] StdScalingNaming()
        {
            // Builds the two scaling paths from Scf with ShiftNum and ScaleFactor. The S0 counters
            // use them, and ExtScalingNaming builds on them.
            int dx = 0;
            String[] stdScalingNaming = new String[2];

            stdScalingNaming[dx++] = ToNameSpace(new String[] { _scf, _shiftNum });
            stdScalingNaming[dx++] = ToNameSpace(new String[] { _scf, _scaleFactor });

            return stdScalingNaming;
        }
        private String[] ExtScalingNaming()
        {
            // Starts with Offset, then copies the standard pair in after it. That gives three
            // elements in Offset, ShiftNum, ScaleFactor order, matching both DFieldParams and
            // EFieldParams.
            int dx = 0;
            String[] stdScalingNaming = StdScalingNaming();

            // Initialize array effectively super(StdScalingNaming) here
            String[] extScalingNaming = new String[stdScalingNaming.Length + 1];
            // Slot 0 is filled first, so Array.Copy starts at index 1.
            extScalingNaming[dx++] = ToNameSpace(new String[] { _scf, _offset });
            // Copies the two standard entries into slots 1 and 2, leaving no unfilled slot.
            Array.Copy(stdScalingNaming, 0, extScalingNaming, dx, stdScalingNaming.Length);

            return extScalingNaming;
        }
        private String[] EventScalingNaming()
        {
            int dx = 0;
            // Four event scaling paths under Scf. Their order matches CompareFlags, EventMask,
            // LowerThr and UpperThr in EFieldParams.
            String[] eventScalingNaming = new String[4];

            eventScalingNaming[dx++] = ToNameSpace(new String[] { _scf, _compareFlags });
            eventScalingNaming[dx++] = ToNameSpace(new String[] { _scf, _eventMask });
            eventScalingNaming[dx++] = ToNameSpace(new String[] { _scf, _lowerThr });
            eventScalingNaming[dx++] = ToNameSpace(new String[] { _scf, _upperThr });

            return eventScalingNaming;
        }
        private String[] EventNaming()
        {
            int dx = 0;
            // Four Events paths whose order matches EvCount through EvPause in S0CounterParams.
            String[] eventNaming = new String[4];

            eventNaming[dx++] = ToNameSpace(new String[] { _events, _count });
            eventNaming[dx++] = ToNameSpace(new String[] { _events, _reset });
            eventNaming[dx++] = ToNameSpace(new String[] { _events, _start });
            eventNaming[dx++] = ToNameSpace(new String[] { _events, _pause });

            return eventNaming;
        }
        private String[] ConversionNaming()
        {
            // Builds its own extended scaling array instead of reading _extScalingNaming. That way
            // it does not depend on that field having been assigned first.
            String[] extScalingNaming = ExtScalingNaming();
            // Three scaling entries plus five display settings gives 8 elements.
            String[] conversionNaming = new String[extScalingNaming.Length + 5];
            int      dx               = 0;

            for (int i = 0; i < extScalingNaming.Length; ++i)
            {
                // Each scaling path gets Conversion in front of it, for example Conversion with
                // Scf.Offset.
                conversionNaming[dx++] = ToNameSpace(new String[] { _conversion, extScalingNaming[i] });
            }
            conversionNaming[dx++] = ToNameSpace(new String[] { _conversion, _intensityMode });
            conversionNaming[dx++] = ToNameSpace(new String[] { _conversion, _isLeftAligned });
            conversionNaming[dx++] = ToNameSpace(new String[] { _conversion, _dotMask });
            conversionNaming[dx++] = ToNameSpace(new String[] { _conversion, _minLength });
            conversionNaming[dx++] = ToNameSpace(new String[] { _conversion, _minNumOfDigits });

            return conversionNaming;
        }
        private String[] S0ChannelNaming()
        {
            // The two channel paths, Channels with Energy and Channels with Power. Their order
            // matches ChEnergy and ChPower.
            int dx = 0;
            String[] schannelNaming = new String[2];

            schannelNaming[dx++] = ToNameSpace(new String[] { _channels, _energy });
            schannelNaming[dx++] = ToNameSpace(new String[] { _channels, _power });

            return schannelNaming;
        }
        private void XC4EventTrace()
        {
            // There are 23 members, so i runs from 0 to 22. Each value in that range names a
            // member because the values have no gaps.
            int xc4EventCount = Enum.GetValues(typeof(XC4Event)).Length;
            for (int i = 0; i < xc4EventCount; ++i)
            {
                // The index is right-aligned in three characters. The G format prints the member
                // name, for example " 22 - S0_CHANNEL_2".
                Console.WriteLine("{0,3} - {1:G}", i, (XC4Event)i);
            }
        }
    }
}
